/*
 * Reads the checked import files line by line and builds them into a DriveList of drives and their
 * drive points, which Parse returns. Only lines containing '#' are used, and the text after it is
 * split on ';' into fields found by the position constants. A line whose IZ field is 19 starts a
 * drive for its car, and one whose IZ is 18 ends it. Other lines with OK equal to 1 add points to
 * the car's open drive. Open drives, the count of drives still lacking a start position, and
 * driveList itself carry over from one file to the next, and drives still open after the last file
 * are closed at their last point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KnihaJizd.Interface;
using KnihaJizd.Model;
using System.Windows.Forms;
using System.IO;
using KnihaJizd.Properties;

namespace KnihaJizd.Controller {
    class Parser:IParser {
        #region Attributes
        /// <summary>
        /// Read once when the Parser is created; each file name is joined to it with a backslash.
        /// </summary>
        private string importPath = Settings.Default.ImportPath;
        /// <summary>
        /// Filled by Parse, closeDrive and createNewDrivePoint, then returned by Parse; it is
        /// created once per Parser, so a second Parse call on the same instance adds to the drives
        /// of the first.
        /// </summary>
        private DriveList driveList = new DriveList();
        #endregion
        #region Params
        /// <summary>
        /// Zero-based positions of the fields after '#'. TIME is passed whole to parseDate, while
        /// every other field is read from the text after its '='.
        /// </summary>
        private const int TIME = 0;
        private const int CAR = 1;
        private const int IZ = 2;
        private const int LT = 3;
        private const int LD = 4;
        private const int SP = 5;
        private const int HD = 6;
        private const int OK = 7;
        private const int NS = 8;
        private const int T1 = 9;
        private const int T2 = 10;
        private const int UN = 11;
        private const int I = 12;
        private const int O = 13;
        #endregion

        /// <summary>
        /// Every selected line needs at least eight fields, because IZ, OK and CAR are read before
        /// any check, and a line that becomes a drive point needs all fourteen.
        /// </summary>
        public DriveList Parse(CheckedListBox.CheckedItemCollection filesToImport) { 
            string line;
            string[] param;
            int id, isOpenDrive, carId;
            int lastInsertedDrive = -1;
            // Number of drives started from a line with OK other than 1 whose start time and place
            // have not yet been filled in from a later line with OK equal to 1.
            int unClosedDrive = 0;
            int lastCarId = -1;
            foreach(string fileName in filesToImport) {
                using(TextReader reader = File.OpenText(importPath + "\\" + fileName)) {
                    while((line = reader.ReadLine()) != null) {
                        if(!selectCorrectLines(line)) continue;
                        param = line.Substring(line.IndexOf('#') + 1).Split(';');
                        id = parseInt(param[IZ]);
                        isOpenDrive = parseInt(param[OK]);
                        carId = parseInt(param[CAR]);
                        #region unClosedDrive logic
                        // The first line with OK equal to 1 for a car whose open drive still has
                        // EmptyStart false supplies that drive's start position and time;
                        // UpdateStart sets EmptyStart to true, so a drive is filled only once.
                        // This runs before the IZ check, so on a start line it fills the car's
                        // previous drive just before that drive is closed.
                        if(unClosedDrive > 0 && isOpenDrive == 1) {
                            int driveId = driveList.GetDriveIdFromOpen(carId);
                            if(driveId != -1) { 
                                Drive d = driveList.GetDrive(carId, driveId);
                                if(!d.EmptyStart) {
                                    d.UpdateStart(parseCoordinates(param[LT]), parseCoordinates(param[LD]), parseDate(param[TIME]), true);
                                    unClosedDrive--;
                                }
                                lastCarId = carId;
                            }
                        }
                        #endregion

                        #region Start Drive
                        // A start line for a car that already has an open drive closes that drive
                        // first, ending it at its last recorded point.
                        if(id == 19) {
                            if(isOpenDrive == 1) {
                                if(!driveList.CarList.Contains(carId))
                                    driveList.CarList.Add(carId);
                                lastInsertedDrive = driveList.GetNewDriveId();
                                // Built with EmptyStart true because this line already gives the
                                // start position, so this drive never enters the unClosedDrive
                                // count.
                                Drive drive = new Drive(lastInsertedDrive, parseInt(param[CAR]), parseDate(param[TIME]), parseCoordinates(param[LT]), parseCoordinates(param[LD]),true);
                                driveList.AddDrive(lastInsertedDrive, drive);
                                // The new drive is not yet in the open list here, so closeDrive
                                // finds the car's earlier open drive; if that drive had no start
                                // position, the block above has already filled it from this same
                                // line and lowered the count.
                                if(driveList.CheckOpenDrive(carId)) {
                                    Drive closedDrive = closeDrive(carId, null, 0);
                                    driveList.RemoveOpenDrive(closedDrive);
                                }
                                driveList.AddOpenDrive(new OpenDrive(lastInsertedDrive, carId, true));
                                // The start line also becomes the first drive point of the new
                                // drive.
                                createNewDrivePoint(lastInsertedDrive, param);
                                lastCarId = carId;
                                
                            } else {
                                if(!driveList.CarList.Contains(carId))
                                    driveList.CarList.Add(carId);
                                lastInsertedDrive = driveList.GetNewDriveId();
                                // This line gives no position: -1, -1 makes the constructor skip
                                // the place lookup, and EmptyStart false marks the start as still
                                // to be filled.
                                Drive drive = new Drive(lastInsertedDrive, parseInt(param[CAR]), parseDate(param[TIME]),-1,-1, false);
                                driveList.AddDrive(lastInsertedDrive, drive);
                                if(driveList.CheckOpenDrive(carId)) {
                                    Drive closedDrive = closeDrive(carId, null, 0);
                                    driveList.RemoveOpenDrive(closedDrive);
                                    // A replaced drive whose start was never filled leaves the
                                    // count here, because this line has OK other than 1 and so did
                                    // not fill it above.
                                    if(!closedDrive.EmptyStart) unClosedDrive--;
                                }
                                driveList.AddOpenDrive(new OpenDrive(lastInsertedDrive, carId, false));
                                unClosedDrive++;
                                lastCarId = carId;
                            }
                        #endregion
                        } else if(driveList.OpenDriveList.Count > 0) {
                        #region End Drive
                            // With OK equal to 1 the end line itself becomes the last point and
                            // end position; otherwise the drive ends at its last recorded point.
                            if(id == 18) {
                                Drive d = closeDrive(carId, param, isOpenDrive);
                                if(d != null) {
                                    // A drive ended before any line filled its start is taken off
                                    // the count; d is taken off the open list even when closeDrive
                                    // has already deleted it as too short.
                                    if(!d.EmptyStart)
                                        unClosedDrive--;
                                    driveList.RemoveOpenDrive(d);
                                }
                            #endregion
                            } else if(isOpenDrive == 1) {
                                // Any other line with OK equal to 1 becomes a point of its car's
                                // open drive. Lines with another IZ and OK not 1, and lines for a
                                // car with no open drive, are dropped.
                                int driveId = driveList.GetDriveIdFromOpen(carId);
                                if(driveId != -1) {
                                    createNewDrivePoint(driveId, param);
                                    lastCarId = carId;
                                    lastInsertedDrive = driveId;
                                }
                                
                            }
                        }
                    }
                }
            }
            if(driveList.OpenDriveList.Count > 0) {
                // The open drives are copied into an array first, because RemoveOpenDrive changes
                // OpenDriveList and removing inside the loop would shift the indexes.
                Drive[] closeList = new Drive[driveList.OpenDriveList.Count];
                for(int i = 0; i < driveList.OpenDriveList.Count; i++) { 
                    closeList[i] = closeDrive(driveList.OpenDriveList[i].CarId, null, 0);
                }
                foreach(Drive cl in closeList) { driveList.RemoveOpenDrive(cl); }
            }
            return driveList;
        }

        /// <summary>
        /// Ends the car's open drive and returns it, or returns null when the car has none. The
        /// returned drive may already be deleted from driveList for having no points or a DriveKm
        /// under 0.01, and the caller still has to take it off the open list. splitParametr is read
        /// only when okParam is 1.
        /// </summary>
        private Drive closeDrive(int carId, string[] splitParametr, int okParam) {
            Drive drive = null;
            List<DrivePoint> drivePointList = new List<DrivePoint>();
            DrivePoint dp;
            int driveId = driveList.GetDriveIdFromOpen(carId);
            if(driveId != -1) {
                drive = driveList.GetDrive(carId, driveId);
                if(okParam == 1) {
                        createNewDrivePoint(driveId, splitParametr);
                        drive.UpdateEnd(parseCoordinates(splitParametr[LT]), parseCoordinates(splitParametr[LD]), parseDate(splitParametr[TIME]));
                        drivePointList = drive.GetDrivePoints(driveId, driveList.DrivePointList);
                        drive.UpdateKm(drivePointList);
                        // A drive whose points all share one position sums to 0 and is deleted
                        // here.
                        if(drive.DriveKm < 0.01) {
                            driveList.RemoveDrive(drive.DriveId);
                        }
                } else { 
                    dp = driveList.FindLastDrivePoint(driveId);
                    // A drive with no points, such as one started without a position that never
                    // got a line with OK equal to 1, is deleted and gets no end.
                    if(dp == null)
                        driveList.RemoveDrive(driveId);
                    else {
                        drive.UpdateEnd(dp.LT, dp.LD, dp.Date);
                        drivePointList = drive.GetDrivePoints(driveId, driveList.DrivePointList);
                        drive.UpdateKm(drivePointList);
                        if(drive.DriveKm < 0.01) {
                            driveList.RemoveDrive(drive.DriveId);
                        }
                    }
                }
            }
            return drive;
        }

        /// <summary>
        /// Turns one line's fourteen fields into a DrivePoint belonging to driveId, the drive
        /// chosen by the caller, and passes it to driveList.AddDrivePoint.
        /// </summary>
        private void createNewDrivePoint( int driveId, string[] splitParametr) {
            DateTime date = parseDate(splitParametr[TIME]);
            int carId = parseInt(splitParametr[CAR]);
            int n = parseInt(splitParametr[IZ]);
            double lt = parseCoordinates(splitParametr[LT]);
            double ld = parseCoordinates(splitParametr[LD]);
            int sp = parseInt(splitParametr[SP]);
            int hd = parseInt(splitParametr[HD]);
            // The NS field holds two numbers separated by '/', so it is parsed twice, once for
            // each part.
            int ns1 = parseNS(splitParametr[NS],true);
            int ns2 = parseNS(splitParametr[NS],false);
            double t1 = parseDouble(splitParametr[T1]);
            double t2 = parseDouble(splitParametr[T2]);
            double un = parseDouble(splitParametr[UN]);
            int i = parseInt(splitParametr[I]);
            int o = parseInt(splitParametr[O]);
            driveList.AddDrivePoint( new DrivePoint(driveId, carId, date, n, lt, ld, sp, hd, ns1, ns2, t1, t2 , un, i , o));
        }

        /// <summary>
        /// Returns the part before or after the '/' in the value after '='; for "3/7" the two calls
        /// give 3 and 7. If either part is missing or is not a whole number, both calls return -1.
        /// A field without '=' throws, because parseString runs outside the try.
        /// </summary>
        private int parseNS(string sn, bool firstParametr) {
            string s = parseString(sn);
            string[] ns = s.Split('/');
            int ns1 = -1, ns2 = -1;
            try {
                ns1 = int.Parse(ns[0]);
                ns2 = int.Parse(ns[1]);
            } catch(Exception) {
                return -1;
            }
            return firstParametr ? ns1 : ns2;
        }

        /// <summary>
        /// Same rule as parseInt, but for a double parsed in the current culture: on any failure,
        /// including a field without '=', the result is -1.
        /// </summary>
        private double parseDouble(string param) {
            string[] split = param.Split('=');
            try {
                return double.Parse(split[1].Trim(' '));
            } catch(Exception) {
                return -1;
            }
        }

        /// <summary>
        /// Takes an eight-digit value after '=': the first two digits are whole units, and the last
        /// six are divided by 0.6, rounded and added in millionths. For 50123456 this gives 50 +
        /// round(123456 / 0.6) / 1000000 = 50 + 205760 / 1000000 = 50.20576. Any other length gives
        /// 0, and non-digit text or a missing '=' throws.
        /// </summary>
        private double parseCoordinates(string coordinate) {
            int x1;
            double r = 0;
            double x;
            string s = parseString(coordinate);
           
            if(s.Length == 8) {
                x1 = int.Parse(s.Substring(0, 2));
                x = double.Parse(s.Substring(2));
                r = Math.Round(x / 0.6);
                r /= 1000000;
                r += x1;
            }
            return r;
        }

        /// <summary>
        /// The text is parsed in the current culture, marked as UTC and converted to local time;
        /// text that does not parse gives DateTime.MinValue.
        /// </summary>
        private DateTime parseDate(string time) {
            try {
                return DateTime.SpecifyKind(DateTime.Parse(time),
                    DateTimeKind.Utc).ToLocalTime();
            } catch(Exception) {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Parses the text between the first '=' and any second '=', with spaces trimmed, so "a=
        /// 45" gives 45. A field without '=' or with non-numeric text gives -1.
        /// </summary>
        private int parseInt(string param) {
            string[] split = param.Split('=');
            try {
                return int.Parse(split[1].Trim(' '));
            } catch(Exception) {
                return -1;
            }
        }

        /// <summary>
        /// Unlike parseInt it has no fallback: a value without '=' throws IndexOutOfRangeException
        /// to its caller.
        /// </summary>
        private string parseString(string param) {
            string[] split = param.Split('=');
            return split[1].Trim(' ');
        }

        /// <summary>
        /// Parse then ignores everything up to and including the first '#'.
        /// </summary>
        private bool selectCorrectLines(string line) {
            return line.Contains("#");
        }
    }
}

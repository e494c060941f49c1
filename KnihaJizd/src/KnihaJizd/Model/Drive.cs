/*
 * Holds one drive of a car: its start and end times, start and end place names, length, duration
 * and average speed. Place names come from GoogleReverseGeocoding.getReverse, which is given the
 * coordinates as strings. A drive is created at its start and may get its start later through
 * UpdateStart. It is finished by UpdateEnd followed by UpdateKm on the points that GetDrivePoints
 * picks from a shared point list.
 */
using System;
using System.Collections.Generic;
using KnihaJizd.Controller;

namespace KnihaJizd.Model {
    public class Drive {
        #region Attributes
        private int driveId;
        private int carId;
        private DateTime dateStart;
        private DateTime dateEnd;
        private string locationStart;
        private string locationEnd;
        private double driveKm;
        private TimeSpan driveTime;
        private double driveAvgSpeed;
        private bool emptyStart;
        #endregion

        #region Properties
        public int DriveId {
            get { return driveId; }
            private set { driveId = value; }
        }

        public int CarId {
            get { return carId; }
            set { carId = value; }
        }

        public DateTime DateStart {
            get { return dateStart; }
            set { dateStart = value; }
        }

        public DateTime DateEnd {
            get { return dateEnd; }
            set { dateEnd = value; }
        }

        public string LocationStart {
            get { return locationStart; }
            set { locationStart = value; }
        }

        public string LocationEnd {
            get { return locationEnd; }
            set { locationEnd = value; }
        }

        public double DriveKm {
            get { return driveKm; }
            set { driveKm = value; }
        }

        public TimeSpan DriveTime {
            get { return driveTime; }
            set { driveTime = value; }
        }

        public double DriveAvgSpeed {
            get { return driveAvgSpeed; }
            set { driveAvgSpeed = value; }
        }

        /// <summary>
        /// True once the drive has a start position, from the constructor argument or UpdateStart;
        /// Parser uses false to mean the start place is still to be filled.
        /// </summary>
        public bool EmptyStart {
            get { return emptyStart; }
            private set { emptyStart = value; }
        }
        #endregion

        #region Constructors
        public Drive() {}

        /// <summary>
        /// Looks up the start place only when neither coordinate is -1; otherwise LocationStart
        /// stays null until UpdateStart.
        /// </summary>
        public Drive(int driveId, int carId, DateTime dateStart, double lt, double ld, bool emptyStart) {
            DriveId = driveId;
            CarId = carId;
            DateStart = dateStart;
            EmptyStart = emptyStart;
            if(lt != -1 && ld != -1)
                LocationStart = GoogleReverseGeocoding.getReverse(lt.ToString(), ld.ToString());
        }
        #endregion

        /// <summary>
        /// DriveTime is not recomputed here, so it matches the new start only after the next
        /// UpdateEnd.
        /// </summary>
        public void UpdateStart(double lt, double ld, DateTime date, bool emptyStart) {
            DateStart = date;
            EmptyStart = emptyStart;
            LocationStart = GoogleReverseGeocoding.getReverse(lt.ToString(), ld.ToString());
        }

        /// <summary>
        /// DriveTime is end minus start, so an end earlier than the start gives a negative time.
        /// </summary>
        public void UpdateEnd(double lt, double ld, DateTime date) {
            DateEnd = date;
            LocationEnd = GoogleReverseGeocoding.getReverse(lt.ToString(), ld.ToString());
            DriveTime = DateEnd - DateStart;
        }

        /// <summary>
        /// Sums the legs between consecutive points in list order, so the list must be in time
        /// order. Fewer than two points gives 0 km. Call this after UpdateEnd, because the average
        /// speed divides by DriveTime; a drive of no duration gets the average speed 0.
        /// </summary>
        public void UpdateKm(List<DrivePoint> drivePointList) {
            double lat1, lat2, lon1, lon2;
            double result = 0;
            for (int i = 0; i < drivePointList.Count - 1; i++) {
                lat1 = drivePointList[i].LT;
                lon1 = drivePointList[i].LD;
                lat2 = drivePointList[i + 1].LT;
                lon2 = drivePointList[i + 1].LD;
                result += distanceGPS(lat1, lon1, lat2, lon2);
            }
            DriveKm = result;
            DriveAvgSpeed = DriveTime.TotalHours > 0 ? DriveKm / DriveTime.TotalHours : 0;
        }

        /// <summary>
        /// Uses the spherical law of cosines in the form cos c = (cos(a−b)(1+cos Δ) −
        /// cos(a+b)(1−cos Δ)) / 2, which equals sin a sin b + cos a cos b cos Δ, and scales the
        /// angle c in radians by d. Two points one degree apart with the same LD give acos(cos 1°)
        /// × 6378.388 = 0.017453 × 6378.388 ≈ 111.32.
        /// </summary>
        private double distanceGPS(double lat1, double lon1, double lat2, double lon2) {
            double d = 6378.388;
            lat1 = (lat1 * Math.PI) / 180;
            lon1 = (lon1 * Math.PI) / 180;
            lat2 = (lat2 * Math.PI) / 180;
            lon2 = (lon2 * Math.PI) / 180;

            double result = Math.Acos(((Math.Cos(lat1 - lat2)) * (1 + (Math.Cos(lon1 - lon2))) - (Math.Cos(lat1 + lat2)) * (1 - (Math.Cos(lon1 - lon2)))) / 2) * d;
            // Rounding can put the cosine just above 1 for equal or very close points, where Acos
            // returns NaN; such legs count as 0.
            return Double.IsNaN(result) ? 0 : result;
        }

        /// <summary>
        /// Computes the same angle as distanceGPS, from the dot product of the two points' unit
        /// vectors.
        /// </summary>
        private double distanceGPS2(double lt1, double ld1, double lt2, double ld2) {
            double d = 6378.388;
            lt1 = (lt1 * Math.PI) / 180;
            ld1 = (ld1 * Math.PI) / 180;
            lt2 = (lt2 * Math.PI) / 180;
            ld2 = (ld2 * Math.PI) / 180;
            double result = Math.Acos(Math.Cos(lt1) * Math.Cos(ld1) * Math.Cos(lt2) * Math.Cos(ld2) +
                                      Math.Cos(lt1) * Math.Sin(ld1) * Math.Cos(lt2) * Math.Sin(ld2) +
                                      Math.Sin(lt1) * Math.Sin(lt2)) * d;

            return Double.IsNaN(result) ? 0 : result;
        }

        /// <summary>
        /// Uses the driveId argument, not this drive's own id, and keeps the order of list, which
        /// is the order UpdateKm sums in.
        /// </summary>
        public List<DrivePoint> GetDrivePoints(int driveId, List<DrivePoint> list) {
            List<DrivePoint> newList = new List<DrivePoint>();
            foreach(DrivePoint dp in list) {
                if(driveId == dp.DriveId) newList.Add(dp);
            }
            return newList;
        }
    }
}

/*
 * Imports drives read from files into the database. CheckFiles lists the file names found in the
 * import folder. ImportData first lets the user add each missing car that has drives, through
 * CreateCarDialog and CarManagement.ImportCar. It then keeps only the drives whose car now exists,
 * and inserts them with their points inside one SqlTransaction that is committed at the end or
 * rolled back on any error. All SQL runs on the shared DBConnection.Instance connection, which a
 * Queries block opens for the duration of the work. Errors are shown through MyMessage and turn
 * into a false return.
 */
namespace KnihaJizd.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Windows.Forms;
    using KnihaJizd.Interface;
    using KnihaJizd.Model;
    using KnihaJizd.View;

    class Import : IImport
    {
        /// <summary>
        /// Names of the files in the import folder, sorted. A missing folder is told to the user
        /// and gives an empty list.
        /// </summary>
        public List<string> CheckFiles(string importPath)
        {
            List<string> files = new List<string>();
            try
            {
                // Directory.GetFiles gives full paths, so only the file name is kept. A missing or
                // unreadable folder throws here and is reported below.
                foreach (string file in Directory.GetFiles(importPath))
                    files.Add(Path.GetFileName(file));
                // Ordinal, case-insensitive order: "b.txt", "A.txt" and "C.txt" sort to "A.txt",
                // "b.txt", "C.txt".
                files.Sort(StringComparer.OrdinalIgnoreCase);
            }
            catch (Exception e)
            {
                MyMessage.ShowError("Nelze načíst soubory ze složky pro import (" + importPath + ").\n" + e.Message);
            }
            return files;
        }

        /// <summary>
        /// Stores the drives and their points in one transaction. Cars missing in the database are
        /// first offered in CreateCarDialog and stored; the drives of a car the user does not add
        /// are left out. Returns true when the drives were stored.
        /// </summary>
        public bool ImportData(DriveList driveList)
        {
            List<Drive> drives = new List<Drive>();
            try
            {
                // The dialog reads users over the same connection, so it is created while no
                // reader of this method is open.
                foreach (int carId in newCars(driveList))
                {
                    using (CreateCarDialog dialog = new CreateCarDialog(carId))
                    {
                        // A cancelled dialog stores nothing, so the car stays missing and the
                        // filter below drops its drives.
                        if (dialog.ShowDialog() != DialogResult.OK)
                            continue;
                        // Queries opens the shared connection if it is closed, so that ImportCar
                        // can run on it. Dispose closes it again only if this block opened it.
                        using (Queries queries = new Queries())
                        {
                            CarManagement.ImportCar(carId, dialog.CarName, dialog.Users, DBConnection.Instance.GetConnection());
                        }
                    }
                }
                // Every car is checked again against the table, so both cars that already existed
                // and cars just added by the dialog pass.
                List<int> cars = new List<int>();
                using (Queries queries = new Queries())
                {
                    foreach (int carId in driveList.CarList)
                        if (carExists(carId))
                            cars.Add(carId);
                }
                // A drive whose CarId is not in CarList is dropped as well, because the cars list
                // is built only from CarList.
                foreach (Drive drive in driveList.DriveDict.Values)
                    if (cars.Contains(drive.CarId))
                        drives.Add(drive);
            }
            catch (Exception e)
            {
                // Any exception in the car steps lands here, including the existence checks. In
                // that case no drive has been written yet.
                MyMessage.ShowError("Nepodařilo se uložit nové vozidlo.\n" + e.Message);
                return false;
            }
            // Empty when, for example, the user cancelled the dialog for every new car.
            if (drives.Count == 0)
            {
                MyMessage.ShowError("Žádná jízda nebyla uložena.");
                return false;
            }

            using (Queries queries = new Queries())
            {
                // This is a local transaction on the shared connection. Every command run on that
                // connection until Commit or Rollback must carry it, or SqlClient refuses to
                // execute the command.
                SqlTransaction sqlTransaction = queries.BeginTransaction();
                try
                {
                    foreach (Drive drive in drives)
                    {
                        // The stored id comes from the database and differs from drive.DriveId.
                        // The points are still selected by the drive's own DriveId, but they are
                        // stored under the new id.
                        int driveId = insertDrive(drive, sqlTransaction);
                        foreach (DrivePoint dp in drive.GetDrivePoints(drive.DriveId, driveList.DrivePointList))
                            insertDrivePoint(driveId, dp, sqlTransaction);
                    }
                    // The commit runs only after every drive and point was inserted, so the import
                    // is all or nothing.
                    sqlTransaction.Commit();
                    return true;
                }
                catch (Exception e)
                {
                    // Rollback can itself fail, for example on a broken connection. That failure
                    // is ignored so the user sees the original error.
                    try
                    {
                        sqlTransaction.Rollback();
                    }
                    catch (Exception)
                    {
                    }
                    MyMessage.ShowError("Jízdy se nepodařilo uložit do databáze.\n" + e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Cars of the list that have drives to store and are not in table car.
        /// </summary>
        private List<int> newCars(DriveList driveList)
        {
            // The result contains each car of CarList that has at least one drive in DriveDict and
            // no row in table car.
            List<int> ret = new List<int>();
            // The Queries block keeps the shared connection open for the carExists calls.
            using (Queries queries = new Queries())
            {
                foreach (int carId in driveList.CarList)
                {
                    bool hasDrive = false;
                    foreach (Drive drive in driveList.DriveDict.Values)
                        if (drive.CarId == carId)
                            hasDrive = true;
                    if (hasDrive && !carExists(carId))
                        ret.Add(carId);
                }
            }
            return ret;
        }

        private bool carExists(int carId)
        {
            // The command runs on the shared connection without a transaction, so the caller must
            // have the connection open and no transaction pending.
            SqlCommand command = DBConnection.Instance.GetConnection().CreateCommand();
            command.CommandText = "select count(*) from car where car_id = @car_id";
            command.Parameters.Add("@car_id", SqlDbType.Int).Value = carId;
            return Convert.ToInt32(command.ExecuteScalar()) > 0;
        }

        /// <summary>
        /// The database gives the new drive_id; the drive time is stored as the TimeSpan text.
        /// </summary>
        private int insertDrive(Drive drive, SqlTransaction sqlTransaction)
        {
            SqlCommand command = DBConnection.Instance.GetConnection().CreateCommand();
            command.Transaction = sqlTransaction;
            // The next id is the current maximum plus one, and 1 on an empty table: a maximum of
            // 41 gives 42. Because the command runs inside the transaction, the next drive of the
            // same import sees this insert and gets 43.
            command.CommandText = "select coalesce(max(drive_id), 0) + 1 from drive";
            int driveId = Convert.ToInt32(command.ExecuteScalar());

            // The same command object is reused. The parameters are added only after the id query,
            // which needs none.
            command.CommandText = "insert into drive (drive_id, drive_car, drive_start, drive_end, drive_location_start, drive_location_end, drive_km, drive_time, drive_avg_speed, drive_empty_start) "
                + "values (@drive_id, @drive_car, @drive_start, @drive_end, @drive_location_start, @drive_location_end, @drive_km, @drive_time, @drive_avg_speed, @drive_empty_start)";
            command.Parameters.Add("@drive_id", SqlDbType.Int).Value = driveId;
            command.Parameters.Add("@drive_car", SqlDbType.Int).Value = drive.CarId;
            command.Parameters.Add("@drive_start", SqlDbType.DateTime).Value = drive.DateStart;
            command.Parameters.Add("@drive_end", SqlDbType.DateTime).Value = drive.DateEnd;
            // A null parameter value would count as not supplied, so a missing location is sent as
            // DBNull to store NULL.
            command.Parameters.Add("@drive_location_start", SqlDbType.NVarChar, 200).Value = (object)drive.LocationStart ?? DBNull.Value;
            command.Parameters.Add("@drive_location_end", SqlDbType.NVarChar, 200).Value = (object)drive.LocationEnd ?? DBNull.Value;
            command.Parameters.Add("@drive_km", SqlDbType.Float).Value = drive.DriveKm;
            // For example, 1 h 5 min 30 s is stored as "01:05:30", and 1 day 2 h is stored as
            // "1.02:00:00".
            command.Parameters.Add("@drive_time", SqlDbType.NVarChar, 20).Value = drive.DriveTime.ToString();
            command.Parameters.Add("@drive_avg_speed", SqlDbType.Float).Value = drive.DriveAvgSpeed;
            command.Parameters.Add("@drive_empty_start", SqlDbType.Bit).Value = drive.EmptyStart;
            command.ExecuteNonQuery();
            return driveId;
        }

        /// <summary>
        /// The database gives the new drive_point_id.
        /// </summary>
        private void insertDrivePoint(int driveId, DrivePoint dp, SqlTransaction sqlTransaction)
        {
            SqlCommand command = DBConnection.Instance.GetConnection().CreateCommand();
            command.Transaction = sqlTransaction;
            // An aggregate without GROUP BY always yields exactly one row. The select therefore
            // inserts one point whose id is the maximum plus one, or 1 when drive_point is empty.
            command.CommandText = "insert into drive_point (drive_point_id, drive_point_drive, drive_point_car, drive_point_date, drive_point_iz, drive_point_lt, drive_point_ld, drive_point_sp, drive_point_hd, drive_point_s1, drive_point_s2, drive_point_t1, drive_point_t2, drive_point_un, drive_point_i, drive_point_o) "
                + "select coalesce(max(drive_point_id), 0) + 1, @drive, @car, @date, @iz, @lt, @ld, @sp, @hd, @s1, @s2, @t1, @t2, @un, @i, @o from drive_point";
            command.Parameters.Add("@drive", SqlDbType.Int).Value = driveId;
            command.Parameters.Add("@car", SqlDbType.Int).Value = dp.CarId;
            command.Parameters.Add("@date", SqlDbType.DateTime).Value = dp.Date;
            command.Parameters.Add("@iz", SqlDbType.Int).Value = dp.IZ;
            command.Parameters.Add("@lt", SqlDbType.Float).Value = dp.LT;
            command.Parameters.Add("@ld", SqlDbType.Float).Value = dp.LD;
            command.Parameters.Add("@sp", SqlDbType.Int).Value = dp.SP;
            command.Parameters.Add("@hd", SqlDbType.Int).Value = dp.HD;
            command.Parameters.Add("@s1", SqlDbType.Int).Value = dp.S1;
            command.Parameters.Add("@s2", SqlDbType.Int).Value = dp.S2;
            command.Parameters.Add("@t1", SqlDbType.Float).Value = dp.T1;
            command.Parameters.Add("@t2", SqlDbType.Float).Value = dp.T2;
            command.Parameters.Add("@un", SqlDbType.Float).Value = dp.UN;
            command.Parameters.Add("@i", SqlDbType.Int).Value = dp.I;
            command.Parameters.Add("@o", SqlDbType.Int).Value = dp.O;
            command.ExecuteNonQuery();
        }
    }
}

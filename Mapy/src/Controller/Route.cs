/*
 * Turns a message listing drives as car and start-time pairs into Drive objects and their recorded
 * GPS points, with two queries per listed drive over the shared connection. Results go to three
 * outputs kept aligned: the returned list and driveLatLng get one entry per drive that exists and
 * has points, while drivePoints collects all those points in one flat list. Any exception stops
 * the loop, shows an error and returns what was gathered so far.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using GMap.NET;
using KnihaJizd;
using KnihaJizd.Controller;
using KnihaJizd.Model;

namespace Mapy.Controller
{
    /// <summary>
    /// Načítá jízdy, které poslala Kniha jízd, a jejich body z databáze.
    /// </summary>
    public static class Route
    {
        /// <summary>
        /// Načte jízdy ze zprávy a jejich body. Zpráva má za každou jízdu "vozidlo;začátek" (začátek ve formátu "s"),
        /// oddělené '|'. Jízda, která v databázi není nebo nemá body, se vynechá.
        /// </summary>
        /// <param name="message">Zpráva od Knihy jízd.</param>
        /// <param name="drivePoints">Sem se přidají body všech jízd v pořadí jízd.</param>
        /// <param name="driveLatLng">Sem se přidají souřadnice bodů, jeden seznam za jízdu.</param>
        /// <returns>Jízdy ve stejném pořadí jako seznamy v driveLatLng.</returns>
        public static List<Drive> GetRoute(string message, List<DrivePoint> drivePoints, List<List<PointLatLng>> driveLatLng)
        {
            List<Drive> ret = new List<Drive>();
            try
            {
                using (Queries queries = new Queries())
                {
                    SqlConnection connection = DBConnection.Instance.GetConnection();
                    // An empty message still yields one empty item, whose int.Parse throws, so the
                    // result is an empty list after the error message.
                    foreach (string item in message.Split('|'))
                    {
                        string[] parts = item.Split(';');
                        int carId = int.Parse(parts[0]);
                        // Stays -1 unless the lookup finds a row, which marks a drive missing from
                        // the database.
                        int driveId = -1;
                        Drive drive = new Drive();

                        SqlCommand command = new SqlCommand("select drive_id, drive_start, drive_end, drive_location_start, drive_location_end, drive_km, drive_time, drive_avg_speed "
                            + "from drive where drive_car = @car and drive_start = @start", connection);
                        command.Parameters.Add("@car", SqlDbType.Int).Value = carId;
                        // The start must be in the sortable "s" pattern with the invariant
                        // culture; any other text throws and ends the whole load.
                        command.Parameters.Add("@start", SqlDbType.DateTime).Value = DateTime.ParseExact(parts[1], "s", CultureInfo.InvariantCulture);
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            // If several rows share the car and start, only the first one read is
                            // used.
                            if (reader.Read())
                            {
                                driveId = Convert.ToInt32(reader["drive_id"]);
                                drive.CarId = carId;
                                drive.DateStart = Convert.ToDateTime(reader["drive_start"]);
                                drive.DateEnd = Convert.ToDateTime(reader["drive_end"]);
                                drive.LocationStart = reader["drive_location_start"].ToString();
                                drive.LocationEnd = reader["drive_location_end"].ToString();
                                drive.DriveKm = Convert.ToDouble(reader["drive_km"]);
                                drive.DriveTime = TimeSpan.Parse(reader["drive_time"].ToString());
                                drive.DriveAvgSpeed = Convert.ToDouble(reader["drive_avg_speed"]);
                            }
                        }
                        if (driveId == -1) continue;

                        List<DrivePoint> points = new List<DrivePoint>();
                        List<PointLatLng> latLng = new List<PointLatLng>();
                        command = new SqlCommand("select drive_point_date, drive_point_iz, drive_point_lt, drive_point_ld, drive_point_sp, drive_point_hd, drive_point_s1, drive_point_s2, "
                            + "drive_point_t1, drive_point_t2, drive_point_un, drive_point_i, drive_point_o from drive_point where drive_point_drive = @drive order by drive_point_id", connection);
                        command.Parameters.Add("@drive", SqlDbType.Int).Value = driveId;
                        // Each reader is disposed before the next command runs, since SqlClient
                        // allows only one open reader per connection unless multiple active result
                        // sets are enabled.
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Reader columns are taken by position, so the select list order
                                // must match the constructor arguments.
                                DrivePoint point = new DrivePoint(driveId, carId, Convert.ToDateTime(reader[0]), Convert.ToInt32(reader[1]),
                                    Convert.ToDouble(reader[2]), Convert.ToDouble(reader[3]), Convert.ToInt32(reader[4]), Convert.ToInt32(reader[5]),
                                    Convert.ToInt32(reader[6]), Convert.ToInt32(reader[7]), Convert.ToDouble(reader[8]), Convert.ToDouble(reader[9]),
                                    Convert.ToDouble(reader[10]), Convert.ToInt32(reader[11]), Convert.ToInt32(reader[12]));
                                points.Add(point);
                                // PointLatLng takes latitude first, so LT is used as latitude and
                                // LD as longitude.
                                latLng.Add(new PointLatLng(point.LT, point.LD));
                            }
                        }
                        // A drive with no points is dropped entirely, and its Drive is not added
                        // either.
                        if (points.Count == 0) continue;

                        // The three outputs are only appended here, together, so ret[i] pairs with
                        // driveLatLng[i]. For example, with two listed drives of which the first
                        // is missing, both hold one entry, for the second drive.
                        ret.Add(drive);
                        drivePoints.AddRange(points);
                        driveLatLng.Add(latLng);
                    }
                }
            }
            catch (Exception e)
            {
                // Drives finished before the failure remain in all three outputs.
                MyMessage.ShowError("Nelze načíst trasu z databáze.\n" + e.Message);
            }
            return ret;
        }
    }
}

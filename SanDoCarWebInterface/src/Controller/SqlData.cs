/*
 * Runs the site's database queries. RefreshDatabase loads the drives of one car into a DataSet
 * kept in the current user's session, and GetUser checks login credentials and collects the cars
 * that user may view. The session-backed Database and CarId properties carry a query result from
 * Create.aspx.cs to Index.aspx.cs across the redirect between them. Both methods open the
 * per-thread connection from DBConnection before querying and close it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Web;
using SanDoCarWebInterface.Model;

namespace SanDoCarWebInterface.Controller
{
    public class SqlData
    {
        /// <summary>
        /// Stored under the session key "database", so each visitor keeps their own last result; it
        /// is null until RefreshDatabase has run in that session.
        /// </summary>
        public static DataSet Database
        {//třída pro uchování a práci s databázi
            private set { HttpContext.Current.Session["database"] = value; }
            get { return HttpContext.Current.Session["database"] as DataSet; }
        }

        /// <summary>
        /// Car whose drives Database holds; reads as 0 before any refresh in the session.
        /// </summary>
        public static int CarId
        {
            private set { HttpContext.Current.Session["carId"] = value; }
            get
            {
                object value = HttpContext.Current.Session["carId"];
                return value == null ? 0 : (int)value;
            }
        }

        public static void RefreshDatabase(DateTime? dateStart, DateTime? dateEnd, int carId)
        {
            CarId = carId;
            DBConnection connection = DBConnection.Instance;
            // The where clause depends on which dates are given: none gives every drive of the
            // car, a start alone gives drives starting on that day, and both give drives starting
            // on or after the start day and ending before the day after the end day.
            string sqlRequest = "select * from drive_view where ";

            connection.Connect();
            // The session's DataSet is replaced before filling, so if Fill throws, the session
            // holds an empty result rather than the previous one.
            Database = new DataSet();
            SqlDataAdapter adapter = new SqlDataAdapter();
            if (dateStart == null)
                sqlRequest += "drive_car = @carId";
            else if (dateEnd == null)
                sqlRequest += "drive_car=@carId and Začátek >=  @dateFrom and Začátek < @dateTo";
            else
                sqlRequest += "drive_car=@carId and Začátek >=  @dateFrom and Konec < @dateTo";

            adapter.SelectCommand = new SqlCommand(sqlRequest, connection.GetConnection());
            adapter.SelectCommand.Parameters.AddWithValue("@carId", carId);
            if (dateStart != null)
            {
                adapter.SelectCommand.Parameters.AddWithValue("@dateFrom", dateStart.Value.Date);
                // The upper bound is midnight after the last day so that whole day counts: a start
                // day D alone gives the range D to D+1, an end day E ends it at E+1. Date drops
                // any time of day from the inputs.
                adapter.SelectCommand.Parameters.AddWithValue("@dateTo", (dateEnd ?? dateStart).Value.Date.AddDays(1));
            }
            try
            {
                adapter.Fill(Database);
            }
            finally
            {
                // Fill errors still reach the caller, but only after the connection is closed.
                connection.Disconnect();
            }
        }

        /// <summary>
        /// Returns the matching user with the ids and names of the cars they may see, or null when
        /// the lookup fails.
        /// </summary>
        public User GetUser(string login, string password)
        {
            SqlCommand sqlCars;
            User user = null;
            string role = string.Empty;
            Dictionary<int, string> cars = new Dictionary<int, string>();
            DBConnection connection = DBConnection.Instance;
            SqlCommand sqlUser = new SqlCommand("select [user].user_id as id, role.role_type as role from [user] inner join role on [user].user_role = role.role_id where [user].user_login = @login and [user].user_password = @password", connection.GetConnection());
            sqlUser.Parameters.AddWithValue("@login", login);
            // The password column is compared with the lowercase hex SHA-1 of the UTF-8 password,
            // not with the text as typed.
            sqlUser.Parameters.AddWithValue("@password", Sha1.CalculateSHA1(password,Encoding.UTF8));

            connection.Connect();
            try
            {
                SqlDataReader reader = sqlUser.ExecuteReader();
                // If several rows match, the last one read is kept.
                while (reader.Read())
                {
                    role = reader["role"].ToString();
                    user = new User((int)reader["id"], login, role, null);
                }

                // Admins get every car; any other role gets only cars linked to that user in
                // user_car.
                if (role == "admin") //rozhodnutí o typu přihlášení - admin má přístup k celému přehledu
                    sqlCars = new SqlCommand("select car_id, car_name from car", connection.GetConnection());
                else
                {
                    sqlCars = new SqlCommand("select user_car_car, car_name from user_car inner join car on user_car_car=car_id where user_car_user = @userId", connection.GetConnection());
                    sqlCars.Parameters.AddWithValue("@userId", user.UserId);
                }

                // The first reader is closed before the second command runs, because a connection
                // without multiple active result sets allows one open reader at a time.
                reader.Close();
                reader = sqlCars.ExecuteReader();
                while (reader.Read())
                {
                    // Keys are car ids; a repeated id makes Add throw, which also ends in the null
                    // result.
                    cars.Add((int)reader[0], reader[1].ToString());
                }
                user.Cars = cars;
                return user;
            }
            catch (Exception)
            {
                // Any exception in either query or while building the user yields null, which
                // Login.aspx.cs reports as a wrong name or password.
                return null;
            }
            finally
            {
                connection.Disconnect();
            }
        }
    }
}

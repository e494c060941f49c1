/*
 * Represents an application user with id, login, role, email and a list of car ids, and loads
 * users and their cars from the database. GetUser reads one user row joined with the role table.
 * It returns an empty user with id -1 when no row matches or the query fails. GetUserCar returns
 * every car id for the role "admin" and otherwise only the ids linked to the user in user_car.
 * Both methods open a Queries object in a using block and report database errors through MyMessage
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using KnihaJizd.Controller;

namespace KnihaJizd.Model
{
    public class User
    {
        private int userId;
        private string userName;
        private string userRole;
        private string userEmail;
        private List<int> cars;

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }
        public string UserRole
        {
            get { return userRole; }
            set { userRole = value; }
        }
        public string UserEmail
        {
            get { return userEmail; }
            set { userEmail = value; }
        }
        public List<int> Cars 
        {
            get { return cars; }
            set { cars = value; }
        }

        /// <summary>
        /// Konstruktor pro novyho uzivatele
        /// </summary>
        /// <param name="userId">ID uzivatele</param>
        /// <param name="userName">Jmeno uzivatele</param>
        /// <param name="userRole">Uroven prav uzivatele</param>
        /// <param name="userEmail">e-mail uzivatele</param>
        public User(int userId, string userName, string userRole, string userEmail)
        {
            UserId = userId;
            UserName = userName;
            UserRole = userRole;
            UserEmail = userEmail;
            Cars = new List<int>();
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="user">Parametry uzivatele</param>
        public User(User user)
        {
            UserId = user.UserId;
            UserName = user.UserName;
            UserRole = user.UserRole;
            UserEmail = user.UserEmail;
            // Only the reference is copied, so both users share one list and adding a car to
            // either changes both.
            Cars = user.Cars;
        }
        
        /// <summary>
        /// Konstruktor
        /// </summary>
        public User()
        {
            // An id of -1 and empty strings mark a user that was not found. GetUser returns this
            // when no row matches or the query fails.
            UserId = -1;
            UserName = String.Empty;
            UserRole = String.Empty;
            UserEmail = String.Empty;
            Cars = new List<int>();
        }

        /// <summary>
        /// Metoda vraci uzivatele se zadanym ID
        /// </summary>
        /// <param name="userId">ID vyhledavaneho uzivatele</param>
        /// <returns>Vraci nalezeneho vyhledavaneho uzivatele</returns>
        public static User GetUser(int userId)
        {
            User ret = new User();
            using (KnihaJizd.Controller.Queries queries = new KnihaJizd.Controller.Queries())
            {
                try
                {
                    SqlDataReader reader = queries.GetQueryReader("select [user].user_id as id, user_login as login, role.role_type as role, [user].user_email as email from [user] inner join role on [user].user_role = role.role_id where [user].user_id = " + userId);
                    // If several rows come back, the last one read wins, because each pass
                    // replaces ret.
                    while (reader.Read())
                    {
                        // The login, role and email columns go through ToString, so a database
                        // null becomes an empty string.
                        ret = new User((int)reader["id"], reader["login"].ToString(), reader["role"].ToString(), reader["email"].ToString());
                    }
                }
                catch (Exception e)
                {
                    MyMessage.ShowError("Nelze se připojit k databázi.\n" + e.Message);
                }
            }

            return ret;
        }

        /// <summary>
        /// Metoda vraci list vozu dostupnych uzivateli
        /// </summary>
        /// <param name="user">Uzivatel, ktereho zajimaji jeho vozy</param>
        /// <returns>Vraci list vozu dostupnych uzivateli</returns>
        public static List<int> GetUserCar(User user)
        {
            List<int> ret = new List<int>();
            using (KnihaJizd.Controller.Queries queries = new KnihaJizd.Controller.Queries())
            {
                try
                {
                    // The role is compared exactly with "admin". Any other text, including a
                    // different case or added spaces, takes the per-user query.
                    SqlDataReader reader;
                    //respect role type

                    if (user.UserRole == "admin")
                        reader = queries.GetQueryReader("select car_id from car");
                    else
                        reader = queries.GetQueryReader("select user_car_car from user_car where user_car_user =" + user.UserId);

                    while (reader.Read())
                    {
                        // The column is read by position, so both queries must return the car id
                        // as their first column.
                        ret.Add((int)reader[0]);
                    }
                }
                catch (Exception e)
                {
                    MyMessage.ShowError("Nelze se připojit k databázi.\n" + e.Message);
                }
            }

            // If an error occurs, the list holds the ids read before the failure, which may be
            // none.
            return ret;
        }
    }
}

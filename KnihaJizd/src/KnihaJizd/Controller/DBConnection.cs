using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using KnihaJizd.Controller;

namespace KnihaJizd.Controller
{
    /// <summary>
    /// One shared connection object for the whole application, created from the ConString setting.
    /// Creating it does not open it; Connect and Disconnect open and close that same connection.
    /// </summary>
    public class DBConnection
    {
        private static DBConnection instance;
        private SqlConnection sqlConnection;

        /// <summary>
        /// Metoda vytvoří připojení k de databázi
        /// </summary>
        private DBConnection()
        {
            sqlConnection = new SqlConnection(KnihaJizd.Properties.Settings.Default.ConString);
        }

        /// <summary>
        /// Metoda která vrací objekt připojení k databázi
        /// </summary>
        public static DBConnection Instance
        {
            get
            {
                // The first access creates the instance, and every later access returns that same
                // object.
                if (instance == null)
                {
                    instance = new DBConnection();
                }
                return instance;
            }
        }

        /// <summary>
        /// Metoda která je připojena k databázi
        /// </summary>
        public void Connect()
        {
            if (instance != null)
                sqlConnection.Open();
        }

        /// <summary>
        /// Metoda odpojuje od databáze
        /// </summary>
        public void Disconnect()
        {
            if (instance != null)
                sqlConnection.Close();
        }

        /// <summary>
        /// Vrací objekt - připojení
        /// </summary>
        /// <returns>Vrací objekt připojení</returns>
        public SqlConnection GetConnection()
        {
            return sqlConnection;
        }

        /// <summary>
        /// Checks a connection string by opening and closing a throwaway connection. Any exception,
        /// including one from a malformed string, gives false instead of propagating.
        /// </summary>
        public static bool Test(string connectionString)
        {
            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                conn.Open();
                conn.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}

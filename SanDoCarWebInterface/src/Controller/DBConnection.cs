using System.Data.SqlClient;

namespace SanDoCarWebInterface.Controller
{
    public class DBConnection//třída pro práci s databázi
    { // Singleton pro každé vlákno: souběžné požadavky nesdílí jedno spojení
        [System.ThreadStatic]
        private static DBConnection instance;
        private SqlConnection sqlConnection;
  
        private DBConnection() //privátní konstruktor nastaví připojení k databázi
        {
            // If the "SanDoCar" connection string is missing, the indexer returns null and this
            // line throws.
            sqlConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["SanDoCar"].ConnectionString);
        }

        public static DBConnection Instance
        {//vráti existující instanci
            get
            {
                if (instance == null)
                {
                    instance = new DBConnection();
                }
                return instance;
            }
        }

        /// <summary>
        /// Open on a connection that is already open throws, so each Connect must be matched by a
        /// Disconnect before the next Connect on the same thread.
        /// </summary>
        public void Connect()
        {
            if (instance != null)
                sqlConnection.Open();
        }

        public void Disconnect()
        {
            if (instance != null)
                sqlConnection.Close();
        }

        public SqlConnection GetConnection()
        {
            return sqlConnection;
        }
    }
}

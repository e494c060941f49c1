// Náhrada SMO (Microsoft.SqlServer.Management.Common), protože skutečné SMO potřebuje Windows a skutečný SQL Server.
// Obsahuje jen členy, které volá KnihaJizd/Controller/BackupDatabase.cs; příkazy posílá přes SqlClient.
using System.Data.SqlClient;

namespace Microsoft.SqlServer.Management.Common
{
    public class ServerConnection
    {
        private SqlConnection connection;

        public string ServerInstance { get; private set; }

        public ServerConnection(string serverInstance)
        {
            ServerInstance = serverInstance;
        }

        /// <summary>
        /// Připojí se k serveru (spojení zůstane otevřené do Disconnect); když server neodpovídá, vyhodí výjimku.
        /// </summary>
        public void Connect()
        {
            connection = Open();
        }

        /// <summary>
        /// Zavře spojení otevřené v Connect.
        /// </summary>
        public void Disconnect()
        {
            if (connection != null) connection.Close();
            connection = null;
        }

        /// <summary>
        /// Provede příkaz na spojení z Connect (bez něj se nejdřív připojí).
        /// </summary>
        public void ExecuteNonQuery(string sql, params SqlParameter[] parameters)
        {
            if (connection == null) Connect();
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                command.CommandTimeout = 120;
                command.Parameters.AddRange(parameters);
                command.ExecuteNonQuery();
            }
        }

        private SqlConnection Open()
        {
            SqlConnection connection = new SqlConnection("Data Source=" + ServerInstance + ";User ID=sa;Password=;Connect Timeout=5;Pooling=false");
            connection.Open();
            return connection;
        }
    }
}

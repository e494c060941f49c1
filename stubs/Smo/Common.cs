// Náhrada SMO (Microsoft.SqlServer.Management.Common), protože skutečné SMO potřebuje Windows a skutečný SQL Server.
// Obsahuje jen členy, které volá KnihaJizd/Controller/BackupDatabase.cs; příkazy posílá přes SqlClient.
using System.Data.SqlClient;

namespace Microsoft.SqlServer.Management.Common
{
    public class ServerConnection
    {
        public string ServerInstance { get; private set; }

        public ServerConnection(string serverInstance)
        {
            ServerInstance = serverInstance;
        }

        /// <summary>
        /// Ověří, že server odpovídá; jinak vyhodí výjimku.
        /// </summary>
        public void Connect()
        {
            using (SqlConnection connection = Open()) { }
        }

        public void ExecuteNonQuery(string sql, params SqlParameter[] parameters)
        {
            using (SqlConnection connection = Open())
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

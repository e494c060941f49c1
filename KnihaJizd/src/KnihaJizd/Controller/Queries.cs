namespace KnihaJizd.Controller
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Dotazy nad jedinym pripojenim DBConnection.Instance. Pripojeni se otevre v konstruktoru
    /// a zavre v Dispose; bylo-li uz otevrene, necha ho otevrene vnejsimu uzivateli.
    /// </summary>
    public class Queries : IDisposable
    {
        private DBConnection connection = DBConnection.Instance;
        private bool opened;

        /// <summary>
        /// Konstruktor - pripoji se k databazi
        /// </summary>
        public Queries()
        {
            if (connection.GetConnection().State != ConnectionState.Open)
            {
                connection.Connect();
                opened = true;
            }
        }

        /// <summary>
        /// Metoda vrati ctecku vysledku dotazu
        /// </summary>
        /// <param name="sql">SQL dotaz</param>
        public SqlDataReader GetQueryReader(string sql)
        {
            return new SqlCommand(sql, connection.GetConnection()).ExecuteReader();
        }

        /// <summary>
        /// Metoda vrati prvni hodnotu vysledku dotazu
        /// </summary>
        /// <param name="sql">SQL dotaz</param>
        public object GetQueryScalar(string sql)
        {
            return new SqlCommand(sql, connection.GetConnection()).ExecuteScalar();
        }

        /// <summary>
        /// Metoda provede prikaz update nebo delete
        /// </summary>
        /// <param name="sql">SQL prikaz</param>
        public int UpdateDeleteQuery(string sql)
        {
            return new SqlCommand(sql, connection.GetConnection()).ExecuteNonQuery();
        }

        /// <summary>
        /// Metoda provede prikaz update nebo delete v transakci
        /// </summary>
        /// <param name="sql">SQL prikaz</param>
        /// <param name="sqlTransaction">Transakce</param>
        public int UpdateDeleteQuery(string sql, SqlTransaction sqlTransaction)
        {
            return new SqlCommand(sql, connection.GetConnection(), sqlTransaction).ExecuteNonQuery();
        }

        /// <summary>
        /// Metoda zahaji transakci
        /// </summary>
        public SqlTransaction BeginTransaction()
        {
            return connection.GetConnection().BeginTransaction();
        }

        /// <summary>
        /// Odpoji se od databaze
        /// </summary>
        public void Dispose()
        {
            if (opened)
                connection.Disconnect();
        }
    }
}

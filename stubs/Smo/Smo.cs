// Náhrada SMO (Microsoft.SqlServer.Management.Smo), protože skutečné SMO potřebuje Windows a skutečný SQL Server.
// Obsahuje jen členy, které volá KnihaJizd/Controller/BackupDatabase.cs; zálohu a obnovu posílá serveru
// jako příkazy BACKUP DATABASE / RESTORE DATABASE.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Smo
{
    public enum DeviceType { File }
    public enum BackupActionType { Database }
    public enum RestoreActionType { Database }
    public enum BackupTruncateLogType { Truncate }

    public class Server
    {
        public ServerConnection ConnectionContext { get; private set; }
        public DatabaseCollection Databases { get; private set; }

        public Server(ServerConnection serverConnection)
        {
            ConnectionContext = serverConnection;
            Databases = new DatabaseCollection(this);
        }
    }

    public class DatabaseCollection
    {
        private readonly Server server;

        internal DatabaseCollection(Server server)
        {
            this.server = server;
        }

        public Database this[string name]
        {
            // Unlike SMO, which gives null for a name not on the server, this always returns a new
            // Database.
            get { return new Database(server, name); }
        }
    }

    public class Database
    {
        public string Name { get; set; }

        public Database() { }

        public Database(Server server, string name)
        {
            Name = name;
        }
    }

    public class BackupDeviceItem
    {
        public string Name { get; set; }
        public DeviceType DeviceType { get; set; }

        public BackupDeviceItem(string name, DeviceType deviceType)
        {
            Name = name;
            DeviceType = deviceType;
        }
    }

    public abstract class BackupRestoreBase
    {
        public string Database { get; set; }
        public List<BackupDeviceItem> Devices { get; private set; }

        protected BackupRestoreBase()
        {
            Devices = new List<BackupDeviceItem>();
        }

        protected string Disks(List<SqlParameter> parameters)
        {
            List<string> disks = new List<string>();
            foreach (BackupDeviceItem device in Devices)
            {
                disks.Add("DISK = @disk" + parameters.Count);
                parameters.Add(new SqlParameter("@disk" + parameters.Count, device.Name));
            }
            return string.Join(", ", disks);
        }
    }

    public class Backup : BackupRestoreBase
    {
        public BackupActionType Action { get; set; }
        public string BackupSetDescription { get; set; }
        public string BackupSetName { get; set; }
        public bool Incremental { get; set; }
        public DateTime ExpirationDate { get; set; }
        public BackupTruncateLogType LogTruncation { get; set; }

        public void SqlBackup(Server server)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Incremental, ExpirationDate, LogTruncation and the set name and description are
            // ignored. INIT always overwrites the file, where SMO appends unless Initialize is
            // set.
            server.ConnectionContext.ExecuteNonQuery("BACKUP DATABASE [" + Database + "] TO " + Disks(parameters) + " WITH INIT", parameters.ToArray());
        }
    }

    public class Restore : BackupRestoreBase
    {
        public RestoreActionType Action { get; set; }
        public bool ReplaceDatabase { get; set; }

        public void SqlRestore(Server server)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            server.ConnectionContext.ExecuteNonQuery("RESTORE DATABASE [" + Database + "] FROM " + Disks(parameters) + (ReplaceDatabase ? " WITH REPLACE" : ""), parameters.ToArray());
        }
    }
}

/*
 * Backs up and restores the SQL Server database named by the DBName setting through SQL Server
 * Management Objects, writing to or reading from a file path the caller gives. Both public methods
 * first call checkServerConnection, which opens a new connection to the local sqlexpress instance
 * and keeps it in the server field. They then run the SMO operation on that server and disconnect
 * at the end. Errors are shown to the user through MyMessage instead of being thrown, so callers
 * get no result back.
 */
using System;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;

namespace KnihaJizd.Controller
{
    class BackupDatabase
    {
        ServerConnection serverConnection;
        Server server;
        Database database;
        BackupDeviceItem bdi;
        /// <summary>
        /// Read once when the object is created, so a later change to the DBName setting does not
        /// affect an instance that already exists.
        /// </summary>
        string dbName=KnihaJizd.Properties.Settings.Default.DBName;

        public void Backup(string fileName)
        {
            // Without a connection there is no server to work on, so the method stops after
            // showing the error.
            if (!checkServerConnection())
            {
                MyMessage.ShowError("Nepodařilo se připojit k serveru.");
                return;
            }
            this.database = new Database();
            Backup backup;
            Database db = new Database(server, dbName);
            this.database = server.Databases[dbName];

            backup = new Backup();
            backup.Action = BackupActionType.Database;
            backup.BackupSetDescription = "Full backup of " + dbName;
            backup.BackupSetName = dbName + "_backup";
            backup.Database = db.Name;
            this.bdi = new BackupDeviceItem(fileName, DeviceType.File);
            backup.Devices.Add(bdi);
            backup.Incremental = false;
            // The backup set expires 365 days after today's date at midnight.
            backup.ExpirationDate = DateTime.Today.AddDays(365);
            backup.LogTruncation = BackupTruncateLogType.Truncate;

            try
            {
                backup.SqlBackup(server);
                MyMessage.ShowInfo("Databáze je zazálohována.");
                // The last-backup time is stored and saved only when SqlBackup returned without
                // throwing.
                KnihaJizd.Properties.Settings.Default.LastBackup = DateTime.Now;
                KnihaJizd.Properties.Settings.Default.Save();
            }
            catch (Exception e)
            {
                MyMessage.ShowError("Databázi se nepodařilo zálohovat.\n" + e.Message);
            }
            // Runs after both the success path and the error path, because the catch does not
            // rethrow.
            this.server.ConnectionContext.Disconnect();
        }

        private bool checkServerConnection()
        {
            bool connectionCheck = false;
            // Each call creates a new ServerConnection and Server, so each Backup or Restore works
            // on its own connection.
            this.serverConnection = new ServerConnection(@".\sqlexpress");
            try
            {
                this.server = new Server(serverConnection);
                this.server.ConnectionContext.Connect();
                connectionCheck = true;
            }
            catch (Exception)
            {
                connectionCheck = false;
            }
            return connectionCheck;
        }

        public void Restore(string fileName)
        {
            Restore res = new Restore();
            res.Database = dbName;
            res.Action = RestoreActionType.Database;
            BackupDeviceItem device = new BackupDeviceItem(fileName, DeviceType.File);
            res.Devices.Add(device);

            if (!checkServerConnection())
            {
                MyMessage.ShowError("Nepodařilo se připojit k serveru.");
                return;
            }

            // Lets the restore overwrite an existing database of the same name.
            res.ReplaceDatabase = true;

            try
            {
                res.SqlRestore(server);
                MyMessage.ShowInfo("Databáze byla obnovena.");
            }
            catch (Exception e)
            {
                MyMessage.ShowError("Databázi nelze obnovit.\n" + e.Message);
            }
            this.server.ConnectionContext.Disconnect();
        }

    }
}

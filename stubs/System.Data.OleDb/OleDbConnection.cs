/*
 * Stand-in for System.Data.OleDb's OleDbConnection with the Access (ACE) engine, which only runs on
 * Windows. Here an Access database (.bda, .mdb) is an SQLite file holding the same tables, and the
 * connection string's Data Source is its path; Provider and the other keys are accepted and left
 * unused. As with Access, a missing file is an error when the connection opens, not a new database.
 */
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : DbConnection
    {
        internal SqliteConnection Sqlite { get; } = new SqliteConnection();
        private string connectionString = "";

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get => connectionString;
            set
            {
                connectionString = value ?? "";
                var claves = new DbConnectionStringBuilder { ConnectionString = connectionString };
                var sqlite = new SqliteConnectionStringBuilder { Mode = SqliteOpenMode.ReadWrite };
                if (claves.TryGetValue("Data Source", out var ruta))
                {
                    sqlite.DataSource = ruta.ToString();
                }
                Sqlite.ConnectionString = sqlite.ToString();
            }
        }

        public override string Database => Sqlite.Database;
        public override string DataSource => Sqlite.DataSource;
        public override string ServerVersion => Sqlite.ServerVersion;
        public override ConnectionState State => Sqlite.State;

        public override void Open() => Sqlite.Open();
        public override void Close() => Sqlite.Close();
        public override void ChangeDatabase(string databaseName) => Sqlite.ChangeDatabase(databaseName);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Sqlite.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new OleDbCommand(null, this);

        protected override void Dispose(bool disposing)
        {
            if (disposing) Sqlite.Dispose();
            base.Dispose(disposing);
        }
    }
}

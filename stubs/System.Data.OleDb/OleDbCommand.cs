/*
 * Stand-in for System.Data.OleDb's OleDbCommand: runs the given Access SQL on the SQLite file of
 * its OleDbConnection. The text is kept as written; only the Access forms SQLite lacks are
 * rewritten (see Traduce), and the reader gives back columns typed as Access gives them.
 */
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : DbCommand
    {
        private readonly SqliteCommand sqlite = new SqliteCommand();
        private OleDbConnection connection;

        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            this.connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get => sqlite.CommandTimeout; set => sqlite.CommandTimeout = value; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get => connection;
            set => connection = (OleDbConnection)value;
        }

        protected override DbParameterCollection DbParameterCollection => sqlite.Parameters;

        protected override DbTransaction DbTransaction
        {
            get => sqlite.Transaction;
            set => sqlite.Transaction = (SqliteTransaction)value;
        }

        public override void Cancel() => sqlite.Cancel();
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() => sqlite.CreateParameter();

        /// <summary>
        /// The SQLite command that carries this one's text, connection and parameters.
        /// </summary>
        private SqliteCommand Prepara()
        {
            if (CommandType != CommandType.Text)
            {
                throw new NotSupportedException("Only CommandType.Text is supported.");
            }
            sqlite.Connection = connection?.Sqlite;
            sqlite.CommandText = Traduce(CommandText);
            return sqlite;
        }

        public override int ExecuteNonQuery() => Prepara().ExecuteNonQuery();
        public override object ExecuteScalar() => Prepara().ExecuteScalar();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => new OleDbDataReader(Prepara().ExecuteReader(behavior));

        /// <summary>
        /// Rewrites the Access forms that SQLite does not read: #date# literals become ISO text,
        /// the AUTOINCREMENT column type becomes INTEGER (with the table's primary key it numbers
        /// rows the same way), WITH IGNORE NULL is dropped (SQLite's unique indexes already let
        /// nulls repeat) and "drop column X type" loses the type. Quoted text is left untouched.
        /// </summary>
        internal static string Traduce(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            var texto = new StringBuilder();
            var partes = Regex.Split(sql, "('(?:[^']|'')*')");
            foreach (var parte in partes)
            {
                if (parte.StartsWith("'"))
                {
                    texto.Append(parte);
                    continue;
                }
                var p = Regex.Replace(parte, @"#([^#]+)#", m =>
                    DateTime.TryParse(m.Groups[1].Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var fecha)
                        ? "'" + fecha.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'"
                        : m.Value);
                p = Regex.Replace(p, @"(?<!\bKEY\s+)\bAUTOINCREMENT\b", "INTEGER", RegexOptions.IgnoreCase);
                p = Regex.Replace(p, @"\s+WITH\s+IGNORE\s+NULL\b", "", RegexOptions.IgnoreCase);
                p = Regex.Replace(p, @"(\bdrop\s+column\s+\w+)\s+\w+", "$1", RegexOptions.IgnoreCase);
                texto.Append(p);
            }
            return texto.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) sqlite.Dispose();
            base.Dispose(disposing);
        }
    }
}

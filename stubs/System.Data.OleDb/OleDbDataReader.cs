/*
 * Stand-in for System.Data.OleDb's OleDbDataReader over an SQLite reader. SQLite keeps a value's
 * kind per row, so each column's type is taken from its declared Access type instead (Yes/No, Long,
 * Double, Date/Time, Text...) and values are converted to it: bool, int, double, DateTime and
 * string, as Access gives them. Dates may be stored as text or as Access day numbers.
 */
using System.Collections;
using System.Data.Common;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Wraps an SQLite reader and reports each column as the .NET type named by its declared type,
    /// or the SQLite field type when the name maps to none; these types are worked out when the
    /// reader is built and again for each further result set. GetValue converts each stored value
    /// to its column's type, and the indexers and most typed getters go through GetValue.
    /// </summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqliteDataReader sqlite;
        private Type[] tipos;

        internal OleDbDataReader(SqliteDataReader sqlite)
        {
            this.sqlite = sqlite;
            LeeTipos();
        }

        private void LeeTipos()
        {
            tipos = new Type[sqlite.FieldCount];
            for (int i = 0; i < tipos.Length; i++)
            {
                tipos[i] = TipoAccess(sqlite.GetDataTypeName(i)) ?? sqlite.GetFieldType(i);
            }
        }

        /// <summary>
        /// The .NET type Access gives for a declared column type; null when the name is not one.
        /// </summary>
        internal static Type TipoAccess(string declarado)
        {
            var t = (declarado ?? "").ToUpperInvariant();
            if (t.Contains("BOOL") || t.Contains("BIT") || t.Contains("YESNO") || t.Contains("LOGICAL")) return typeof(bool);
            if (t.Contains("DATE") || t.Contains("TIME")) return typeof(DateTime);
            if (t.Contains("CHAR") || t.Contains("TEXT") || t.Contains("MEMO") || t.Contains("CLOB") || t.Contains("STRING")) return typeof(string);
            if (t.Contains("INT") || t.Contains("LONG") || t.Contains("SHORT") || t.Contains("BYTE") || t.Contains("COUNTER")) return typeof(int);
            if (t.Contains("REAL") || t.Contains("FLOA") || t.Contains("DOUB") || t.Contains("SINGLE") || t.Contains("NUM") || t.Contains("DEC") || t.Contains("CURRENCY") || t.Contains("MONEY")) return typeof(double);
            return null;
        }

        /// <summary>
        /// Converts a stored SQLite value to the column's Access type; null type keeps it as stored.
        /// </summary>
        internal static object ValorAccess(object valor, Type tipo)
        {
            if (valor is DBNull || tipo == null || tipo == valor.GetType()) return valor;
            if (tipo == typeof(bool))
            {
                if (valor is string s) return bool.TryParse(s, out var b) ? b : double.Parse(s, CultureInfo.InvariantCulture) != 0;
                return Convert.ToDouble(valor, CultureInfo.InvariantCulture) != 0;
            }
            if (tipo == typeof(DateTime))
            {
                if (valor is string s) return DateTime.Parse(s, CultureInfo.InvariantCulture);
                return DateTime.FromOADate(Convert.ToDouble(valor, CultureInfo.InvariantCulture));
            }
            return Convert.ChangeType(valor, tipo, CultureInfo.InvariantCulture);
        }

        public override object GetValue(int ordinal) => ValorAccess(sqlite.GetValue(ordinal), tipos[ordinal]);

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override Type GetFieldType(int ordinal) => tipos[ordinal];
        /// <summary>
        /// Gives the declared SQLite column type, such as INTEGER or TEXT, unlike OleDb, which
        /// gives DBTYPE_ names.
        /// </summary>
        public override string GetDataTypeName(int ordinal) => sqlite.GetDataTypeName(ordinal);
        public override string GetName(int ordinal) => sqlite.GetName(ordinal);
        public override int GetOrdinal(string name) => sqlite.GetOrdinal(name);
        public override bool IsDBNull(int ordinal) => sqlite.IsDBNull(ordinal);

        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));

        /// <summary>
        /// These getters convert the value with Convert, so a Long column read by GetBoolean gives
        /// true or false; OleDb does no conversion here and throws InvalidCastException when the
        /// column's type differs.
        /// </summary>
        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal));
        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal));
        public override char GetChar(int ordinal) => Convert.ToChar(GetValue(ordinal));
        public override DateTime GetDateTime(int ordinal) => Convert.ToDateTime(GetValue(ordinal));
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal));
        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal));
        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal));
        public override Guid GetGuid(int ordinal) => sqlite.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal));
        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal));
        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal));
        public override string GetString(int ordinal) => Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => sqlite.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => sqlite.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

        public override int FieldCount => sqlite.FieldCount;
        public override bool HasRows => sqlite.HasRows;
        public override bool IsClosed => sqlite.IsClosed;
        public override int RecordsAffected => sqlite.RecordsAffected;
        public override int Depth => sqlite.Depth;

        public override bool Read() => sqlite.Read();

        public override bool NextResult()
        {
            var hay = sqlite.NextResult();
            if (hay) LeeTipos();
            return hay;
        }

        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
        public override void Close() => sqlite.Close();

        protected override void Dispose(bool disposing)
        {
            if (disposing) sqlite.Dispose();
            base.Dispose(disposing);
        }
    }
}

/*
 * Stand-in for System.Data.OleDb's OleDbDataAdapter: fills DataSets from an OleDbCommand over the
 * SQLite file, so the DataTable columns take the Access types the reader gives.
 */
using System.Data.Common;

namespace System.Data.OleDb
{
    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }
    }
}

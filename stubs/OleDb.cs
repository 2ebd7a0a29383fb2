// Stand-in for the Access OLE DB provider, which runs on Windows only. It holds only the
// System.Data.OleDb members that the data tier calls, and hands the same SQL to a SQLite file
// through Microsoft.Data.Sqlite; the connection string is "Data Source=<file>".
using System.Data;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb {
    /// <summary>
    /// Parameter types that the data tier binds
    /// </summary>
    public enum OleDbType {
        VarWChar
    }

    /// <summary>
    /// Connection to the database file
    /// </summary>
    public class OleDbConnection : SqliteConnection {
        public OleDbConnection(string connectionString)
            : base(connectionString) {
        }
    }

    /// <summary>
    /// SQL command with parameters bound by name
    /// </summary>
    public class OleDbCommand : SqliteCommand {
        public OleDbCommand(string sql, OleDbConnection connection)
            : base(sql, connection) {
            this.Parameters = new OleDbParameterCollection(base.Parameters);
        }

        public new OleDbParameterCollection Parameters { get; }
    }

    /// <summary>
    /// Parameters of a command
    /// </summary>
    public class OleDbParameterCollection {
        private readonly SqliteParameterCollection parameters;

        internal OleDbParameterCollection(SqliteParameterCollection parameters) {
            this.parameters = parameters;
        }

        /// <summary>
        /// Adds a text parameter; a longer value is cut to size when bound
        /// </summary>
        public SqliteParameter Add(string name, OleDbType type, int size) {
            return this.parameters.Add(name, SqliteType.Text, size);
        }
    }

    /// <summary>
    /// Fills a DataSet table with the rows of a command
    /// </summary>
    public class OleDbDataAdapter {
        private readonly OleDbCommand command;

        public OleDbDataAdapter(OleDbCommand command) {
            this.command = command;
        }

        /// <summary>
        /// Adds the command's rows to the named table, opening and closing the
        /// connection when it was closed
        /// </summary>
        /// <returns>Number of rows added</returns>
        public int Fill(DataSet dataSet, string srcTable) {
            SqliteConnection connection = this.command.Connection;
            bool wasClosed = connection.State != ConnectionState.Open;
            if (wasClosed) {
                connection.Open();
            }
            try {
                DataTable table = dataSet.Tables.Contains(srcTable) ? dataSet.Tables[srcTable] : dataSet.Tables.Add(srcTable);
                int before = table.Rows.Count;
                using (SqliteDataReader reader = this.command.ExecuteReader()) {
                    table.Load(reader);
                }
                return table.Rows.Count - before;
            }
            finally {
                if (wasClosed) {
                    connection.Close();
                }
            }
        }
    }
}

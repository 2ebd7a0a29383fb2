using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

namespace Topos.TPDataTier {
    /// <summary>
    /// Base of the classes that read a table of the
    /// instrument's Access database through OLE DB
    /// </summary>
    public class MSAccessOLE {

        /// <summary>
        /// Ctor, keeps the connection
        /// </summary>
        /// <param name="connection">Connection to the database</param>
        public MSAccessOLE(OleDbConnection connection) {
            this.Connection = connection;
        }

        /// <summary>
        /// Connection to the database
        /// </summary>
        public OleDbConnection Connection { get; }

        /// <summary>
        /// Name of the DataSet table that is filled
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// Primary key of the table
        /// </summary>
        public string PrimaryKey { get; set; }

        /// <summary>
        /// LoadDataSet, fills the DataSet table named TableName
        /// with the rows of the command
        /// </summary>
        /// <param name="dataSet">DataSet to fill</param>
        /// <param name="command">Command to run</param>
        protected void LoadDataSet(DataSet dataSet, OleDbCommand command) {
            try {
                new OleDbDataAdapter(command).Fill(dataSet, this.TableName);
            }
            catch (DbException e) {
                throw new DataTierException("Failed Loading " + this.TableName, e);
            }
        }
    }
}

using System;
using System.Text;
using System.Data;
using System.Data.OleDb;

using Topos.TPDataTier;
using Sherpa.DataTierInterface;
using Sherpa.BSTierInterface;


namespace TSpecWIN.Data {
    /// <summary>
    /// Gets the replicate readings of a sample
    /// from its element repeat table.
    /// </summary>
    public class DBaseRepeat : MSAccessOLE, IGetData {

        /// <summary>
        /// Ctor, all "setting" in Ctor
        /// </summary>
        /// <param name="connection"></param>
        public DBaseRepeat(OleDbConnection connection)
            : base(connection) {
            this.TableName = "RepeatsTmp";
            this.PrimaryKey = "RepID";
        }

        #region IGetData Members

        /// <summary>
        /// GetSessionData, loads the repeat readings of the
        /// requested element link into a DataSet
        /// </summary>
        /// <param name="dataSet">DataSet to bring back</param>
        /// <param name="brParam">Request Parameter object</param>
        public void GetSessionData(DataSet dataSet, ISetupParams brParam) {

            SampleBrowserParam sbParam = (SampleBrowserParam)brParam;


            // Nothing is loaded unless a sample list was set by DBaseSample.GetSessionData and an
            // element table name is given.
            if ((sbParam.ManualWhereList != null) && (sbParam.ElemDBName != null)) {


                StringBuilder sql = new StringBuilder("SELECT `REPSLINK`");
                // The column list grows with NumRep, which gives four columns per replicate. With
                // NumRep 2 the query reads REPSLINK, REP1, INT1, BKG1, FLAG1, REP2, INT2, BKG2,
                // FLAG2. With NumRep 0 or less it reads only REPSLINK.
                for (int i = 1; i <= sbParam.NumRep; i++) {
                    sql.AppendFormat(", `REP{0}`",i);
                    sql.AppendFormat(", `INT{0}`",i);
                    sql.AppendFormat(", `BKG{0}`",i);
                    sql.AppendFormat(", `FLAG{0}`",i);
                }
                // The table name is ElemDBName with a "0" in front, and any "]" is removed so the
                // name cannot close the bracketed identifier.
                sql.AppendFormat(" FROM [0{0}] R", sbParam.ElemDBName.Replace("]", ""));
                sql.Append(" WHERE R.REPSLINK >= @StartRepLink and R.REPSLINK <= @EndRepLink ");

                OleDbCommand oleDbCommand = new OleDbCommand(sql.ToString(), this.Connection);
                // Repeat links are the element link followed by a three-digit element number. The
                // range starts at element 001.
                oleDbCommand.Parameters.Add("@StartRepLink", OleDbType.VarWChar, 17).Value = sbParam.ElemLink + "001";

                // The end suffix is zero-padded to three digits: NumEle 7 gives "007" and NumEle
                // 12 gives "012". A value of 100 or more would give four digits, and a string
                // comparison would then end the range in the wrong place.
                if (sbParam.NumEle < 10) {
                    oleDbCommand.Parameters.Add("@EndRepLink", OleDbType.VarWChar, 17).Value = sbParam.ElemLink + "00" + sbParam.NumEle;
                }
                else {
                    oleDbCommand.Parameters.Add("@EndRepLink", OleDbType.VarWChar, 17).Value = sbParam.ElemLink + "0" + sbParam.NumEle;
                }

                try {
                    this.LoadDataSet(dataSet, oleDbCommand);

                }
                catch (DataTierException dte) {
                    throw new DataTierException
                        ("Failed Loading Repeat Data", dte);
                }
            }


        }




        /// <summary>
        /// GetBrowserData, does nothing for repeat data
        /// </summary>
        /// <param name="dataSet">DataSet to bring back</param>
        /// <param name="brParam">Request Parameter object</param>
        public void GetBrowserData(DataSet dataSet, ISetupParams brParam) {

        }

  



        /// <summary>
        /// DeleteBrowser, does nothing for repeat data
        /// </summary>
        /// <param name="dataSet">DataSet to bring back</param>
        /// <param name="brParam">Request Parameter object</param>
        public void DeleteBrowser(DataSet dataSet, ISetupParams brParam) {          
            
        }

        /// <summary>
        /// DeleteData, does nothing for repeat data
        /// </summary>
        /// <param name="dataSet">DataSet to bring back</param>
        /// <param name="brParam">Request Parameter object</param>
        public void DeleteData(DataSet dataSet, ISetupParams brParam) {
        }

        #endregion
    }
}

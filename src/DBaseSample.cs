using System;
using System.Text;
using System.Data;
using System.Data.OleDb;

using Topos.TPDataTier;
using Sherpa.DataTierInterface;
using Sherpa.BSTierInterface;

namespace TSpecWIN.Data {
    /// <summary>
    /// Gets Sample data from the Samples table
    /// </summary>
    public class DBaseSample : MSAccessOLE, IGetData {

        /// <summary>
        /// Ctor, all "setting" in Ctor
        /// </summary>
        /// <param name="connection"></param>
        public DBaseSample(OleDbConnection connection)
            : base(connection) {
            this.TableName = "Samples";
            this.PrimaryKey = "SmplID";
        }

        /// <summary>
        /// GetSessionData, loads the samples whose element links
        /// are listed in the request into a DataSet
        /// </summary>
        /// <param name="dataSet">DataSet to bring back</param>
        /// <param name="brParam">Request Parameter object</param>
        public void GetSessionData(DataSet dataSet, ISetupParams brParam) {

            SampleBrowserParam myBrowserParam = (SampleBrowserParam)brParam;

            // This is cleared first so that, with no sample IDs, no list from an earlier request
            // stays on the shared parameter object. DBaseRepeat reads ManualWhereList and skips
            // its query when it is null.
            myBrowserParam.ManualWhereList = null;

            // With no IDs nothing is queried and the DataSet is left as it came in.
            if (myBrowserParam.SampleIDs.Count > 0) {

                // The whole list is stored on the parameter, not only used here.
                // DBaseRepeat.GetSessionData uses it later as its signal that samples were chosen.
                myBrowserParam.ManualWhereList = AddInUtils.BuildWhereListText(myBrowserParam.SampleIDs);

                StringBuilder sql = new StringBuilder(
                    "SELECT `SAMPLENAME` AS [SampleName], `METHODNAME`AS [Method], `DATESTAMP` AS [DateStamp], `TIME` AS [Time], `DATE` AS [AcquireDate], ");
                sql.Append(
                    "`FILENAME` AS [FileName], `SAMPLETYPE` AS [SampleType], `OPERID` AS [UserName], `CUSTID` AS [Custom1], `CUSTSMPL` AS [Custom2], `LABID` AS [Custom3], `COMMENT` AS [Comment], ");
                sql.Append(
                    "`MODE` AS [Mode], `CORRFACT` AS [CorrectionFactor], ");
                sql.Append(
                    "`SAMPWT` AS [SampleWgt], `NOMWT` AS [NominalWgt], `INITVOL` AS [InitialVolume], `FINALVOL` AS [FinalVolume], `ADJFACT` AS [AdjustmentFactor], ");
                sql.Append(
                    "`NUMELEMS` AS [NumElems], `NUMREPS` AS [NumReps], `NUMIS` AS [NumIntStds], ");
                sql.Append(
                    "`ELEMLINK` ");
                sql.Append(" FROM Samples S");
                // The IDs are matched against ELEMLINK, not the SmplID primary key. The list is
                // built as quoted text, so ELEMLINK is compared as a string.
                sql.Append(" WHERE S.ELEMLINK IN " + myBrowserParam.ManualWhereList);


                OleDbCommand oleDbCommand = new OleDbCommand(sql.ToString(),
                    this.Connection);
                try {
                    this.LoadDataSet(dataSet, oleDbCommand);

                }
                catch (DataTierException dte) {
                    throw new DataTierException
                        ("Failed Loading Sample Data", dte);
                }
            }
        }

        /// <summary>
        /// GetBrowserData, loads the samples within the requested
        /// date range and filters into a DataSet
        /// </summary>
        /// <param name="dataSet">DataSet to bring back</param>
        /// <param name="brParam">Request Parameter object</param>
        public void GetBrowserData(DataSet dataSet, ISetupParams brParam) {

            SampleBrowserParam sbParam = (SampleBrowserParam)brParam;
            

            StringBuilder sql = new StringBuilder(
                "SELECT `SAMPLENAME` AS [SampleName], `METHODNAME`AS [Method], `DATESTAMP` AS [DateStamp], `TIME` AS [Time], `DATE` AS [AcquireDate], ");
            sql.Append(
                "`FILENAME` AS [FileName], `SAMPLETYPE` AS [SampleType], `OPERID` AS [UserName], `CUSTID` AS [Custom1], `CUSTSMPL` AS [Custom2], `LABID` AS [Custom3], `COMMENT` AS [Comment], ");
            sql.Append(
                "`MODE` AS [Mode], `CORRFACT` AS [CorrectionFactor], `NUMELEMS` AS [NumElems], `NUMREPS` AS [NumReps], `NUMIS` AS [NumIntStds], ");
            sql.Append(
                "`ELEMLINK` ");
            sql.Append(" FROM Samples S");
            // DATESTAMP is compared as text, so the bounds must use the same fixed-width
            // yyyyMMddHHmmss form. Only then does string order equal time order.
            sql.Append(" WHERE S.DATESTAMP >= @StartDate and S.DATESTAMP <= @EndDate and S.FILENAME = @ElemDBName ");

            // Each optional filter is skipped when its list is null or empty, so an empty list
            // means no restriction, not no rows. Values within one filter are ORed, and the
            // filters are ANDed together.
            if (sbParam.MethodList != null && sbParam.MethodList.Count > 0) {
                sql.Append(" AND (");
                sql.AppendFormat("S.METHODNAME = '{0}'", AddInUtils.EscapeText(sbParam.MethodList[0]));
                for (int i = 1; i < sbParam.MethodList.Count; i++) {
                    // Each OR term has no leading space and relies on the closing quote of the
                    // term before it, as in "'A'OR S.METHODNAME = 'B'". Keep the quote if you
                    // change the format.
                    sql.AppendFormat("OR S.METHODNAME = '{0}'", AddInUtils.EscapeText(sbParam.MethodList[i]));
                }
                sql.Append(")");
            }

            if (sbParam.OperatorList != null && sbParam.OperatorList.Count > 0) {
                sql.Append(" AND (");
                sql.AppendFormat("S.OPERID = '{0}'", AddInUtils.EscapeText(sbParam.OperatorList[0]));
                for (int i = 1; i < sbParam.OperatorList.Count; i++) {
                    sql.AppendFormat("OR S.OPERID = '{0}'", AddInUtils.EscapeText(sbParam.OperatorList[i]));
                }
                sql.Append(")");
            }

            if (sbParam.SampleTypeList != null && sbParam.SampleTypeList.Count > 0) {
                sql.Append(" AND (");
                // The list holds display names such as "Recovery", but the table stores codes such
                // as "RQC", so each entry is translated before matching.
                string sampleType = AddInUtils.TranslateSmptyp(sbParam.SampleTypeList[0].ToString());
                sql.AppendFormat("S.SAMPLETYPE = '{0}'", AddInUtils.EscapeText(sampleType));
                for (int i = 1; i < sbParam.SampleTypeList.Count; i++) {
                    sampleType = AddInUtils.TranslateSmptyp(sbParam.SampleTypeList[i].ToString());
                    sql.AppendFormat("OR S.SAMPLETYPE = '{0}'", AddInUtils.EscapeText(sampleType));
                }
                sql.Append(")");
            }

            if (sbParam.ModeList != null && sbParam.ModeList.Count > 0) {
                sql.Append(" AND (");
                sql.AppendFormat("S.MODE = '{0}'", AddInUtils.EscapeText(sbParam.ModeList[0]));
                for (int i = 1; i < sbParam.ModeList.Count; i++) {
                    sql.AppendFormat("OR S.MODE = '{0}'", AddInUtils.EscapeText(sbParam.ModeList[i]));
                }
                sql.Append(")");
            }

            OleDbCommand oleDbCommand = new OleDbCommand(sql.ToString(),
                this.Connection);

            // OLE DB binds these parameters by position, not by name. They must be added in the
            // same order as the placeholders appear in the WHERE clause: start, end, then file
            // name.
            // For example, 5 March 2014 at 09:07:02 gives "20140305090702", which is 14 characters
            // and matches the parameter size.
            oleDbCommand.Parameters.Add("@StartDate", OleDbType.VarWChar, 14).Value = sbParam.StartDate.ToString("yyyyMMddHHmmss");
            oleDbCommand.Parameters.Add("@EndDate", OleDbType.VarWChar, 14).Value = sbParam.EndDate.ToString("yyyyMMddHHmmss");
            // The size is 8, so a longer ElemDBName may be cut to 8 characters when bound.
            oleDbCommand.Parameters.Add("@ElemDBName", OleDbType.VarWChar, 8).Value = sbParam.ElemDBName;

            try {
                this.LoadDataSet(dataSet, oleDbCommand);
            }
            catch (DataTierException dte) {
                throw new DataTierException
                    ("Failed Loading Sample Data", dte);
            }
        }

        /// <summary>
        /// DeleteBrowser, does nothing for sample data
        /// </summary>
        /// <param name="dataSet">DataSet to bring back</param>
        /// <param name="brParam">Request Parameter object</param>
        public void DeleteBrowser(DataSet dataSet, ISetupParams brParam) {
        }

        /// <summary>
        /// DeleteData, does nothing for sample data
        /// </summary>
        /// <param name="dataSet">DataSet to bring back</param>
        /// <param name="brParam">Request Parameter object</param>
        public void DeleteData(DataSet dataSet, ISetupParams brParam) {
        }
    }
}

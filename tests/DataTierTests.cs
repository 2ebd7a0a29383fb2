/*
 * Runs DBaseSample, DBaseRepeat and AddInUtils against a new SQLite file for each test. The
 * constructor builds the schema and seeds five samples, four of them in element file RUN1, along
 * with RUN1's repeat table [0RUN1]. The tests pin down filtering by date, method and sample type
 * name, the IN list kept in ManualWhereList, and the 1 to NumEle element range of repeat rows.
 * They also cover error wrapping and the list and type-name helpers.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Topos.TPDataTier;
using TSpecWIN.Data;
using Xunit;

namespace TSpecWIN.Data.Tests {
    /// <summary>
    /// Runs the data tier on a SQLite file made from stubs/schema.sql, as a caller does
    /// </summary>
    public class DataTierTests : IDisposable {
        /// <summary>
        /// A GUID-named file gives each test instance its own database, so tests never see each
        /// other's rows.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private readonly OleDbConnection connection;

        public DataTierTests() {
            this.connection = new OleDbConnection("Data Source=" + this.file);
            this.connection.Open();
            // D falls outside every 2014 range and E belongs to RUN2. L2 has 12 elements, but
            // repeat rows exist only for L2001, L2010, L2012 and L2013, which lets the tests check
            // the NumEle cut-off.
            new SqliteCommand(File.ReadAllText("schema.sql") + @"
                INSERT INTO Samples (SAMPLENAME, METHODNAME, DATESTAMP, FILENAME, SAMPLETYPE, NUMELEMS, NUMREPS, ELEMLINK) VALUES
                    ('A', 'Metals', '20140305090702', 'RUN1', 'Unk', 2, 2, 'L1'),
                    ('B', 'Anions', '20140306100000', 'RUN1', 'RQC', 12, 1, 'L2'),
                    ('C', 'Other', '20140307100000', 'RUN1', 'Std', 1, 1, 'L3'),
                    ('D', 'Metals', '20131231235959', 'RUN1', 'Unk', 1, 1, 'L4'),
                    ('E', 'Metals', '20140305090702', 'RUN2', 'Unk', 1, 1, 'L5');
                INSERT INTO [0RUN1] (REPSLINK, REP1, INT1, BKG1, FLAG1, REP2, INT2, BKG2, FLAG2) VALUES
                    ('L1001', 1, 10, 1, '', 2, 20, 1, ''), ('L1002', 3, 30, 1, 'H', 4, 40, 1, ''), ('L1003', 5, 50, 1, '', 6, 60, 1, ''),
                    ('L2001', 1, 10, 1, '', 0, 0, 0, ''), ('L2010', 1, 10, 1, '', 0, 0, 0, ''), ('L2012', 1, 10, 1, '', 0, 0, 0, ''),
                    ('L2013', 1, 10, 1, '', 0, 0, 0, '');", this.connection).ExecuteNonQuery();
            // The connection is left closed so each Fill opens and closes it itself.
            this.connection.Close();
        }

        public void Dispose() {
            // Releasing pooled SQLite handles lets the file be deleted.
            SqliteConnection.ClearAllPools();
            File.Delete(this.file);
        }

        /// <summary>
        /// RUN1 through 2014 matches A, B and C.
        /// </summary>
        private static SampleBrowserParam Range() {
            return new SampleBrowserParam {
                ElemDBName = "RUN1", StartDate = new DateTime(2014, 1, 1), EndDate = new DateTime(2014, 12, 31)
            };
        }

        private static string Column(DataSet dataSet, string table, string column) {
            return string.Join(",", dataSet.Tables[table].Rows.Cast<DataRow>().Select(r => r[column]));
        }

        private string Browse(SampleBrowserParam param) {
            DataSet dataSet = new DataSet();
            new DBaseSample(this.connection).GetBrowserData(dataSet, param);
            return Column(dataSet, "Samples", "ELEMLINK");
        }

        [Fact]
        public void BrowserData_ReturnsElementFileSamplesInDateRange() {
            // D is excluded by its 2013 date and E by its RUN2 file.
            Assert.Equal("L1,L2,L3", this.Browse(Range()));
        }

        [Fact]
        public void BrowserData_FiltersOnEitherMethodAndOnSampleTypeName() {
            SampleBrowserParam param = Range();
            // Samples matching either method pass, so C ("Other") drops out.
            param.MethodList = new ArrayList { "Metals", "Anions" };
            Assert.Equal("L1,L2", this.Browse(param));

            // The filter takes the display name: "Recovery" matches the stored RQC, and combined
            // with the method filter only L2 remains.
            param.SampleTypeList = new ArrayList { "Recovery" };
            Assert.Equal("L2", this.Browse(param));
        }

        [Fact]
        public void SessionData_LoadsChosenSamplesAndKeepsTheirList() {
            SampleBrowserParam param = Range();
            param.SampleIDs.AddRange(new[] { "L1", "L4" });
            DataSet dataSet = new DataSet();
            new DBaseSample(this.connection).GetSessionData(dataSet, param);

            Assert.Equal("A,D", Column(dataSet, "Samples", "SampleName"));
            // D is loaded by its ID even though its date is outside the range. The list is quoted
            // text with a trailing space.
            Assert.Equal("('L1','L4') ", param.ManualWhereList);
        }

        [Fact]
        public void SessionData_WithNoIdsClearsTheListAndLoadsNothing() {
            SampleBrowserParam param = Range();
            // A stale list left from an earlier call must be reset to null.
            param.ManualWhereList = "('L1') ";
            DataSet dataSet = new DataSet();
            new DBaseSample(this.connection).GetSessionData(dataSet, param);

            Assert.Null(param.ManualWhereList);
            Assert.Empty(dataSet.Tables);
        }

        [Theory]
        [InlineData("L1", 2, "L1001,L1002")]
        [InlineData("L2", 12, "L2001,L2010,L2012")]
        public void RepeatData_LoadsElementsOneToNumEleOfTheSample(string elemLink, int numEle, string expected) {
            SampleBrowserParam param = Range();
            param.SampleIDs.Add(elemLink);
            // The session load runs first because it sets ManualWhereList; without it the repeat
            // load returns nothing, as the next test shows.
            new DBaseSample(this.connection).GetSessionData(new DataSet(), param);
            param.ElemLink = elemLink;
            // With NumEle 2, L1003 is left out; with 12, L2013 is left out, and the absent element
            // numbers simply yield no rows.
            param.NumEle = numEle;
            param.NumRep = 2;
            DataSet dataSet = new DataSet();
            new DBaseRepeat(this.connection).GetSessionData(dataSet, param);

            Assert.Equal(expected, Column(dataSet, "RepeatsTmp", "REPSLINK"));
            // Every column of the repeat table comes back, in table order.
            Assert.Equal("REPSLINK,REP1,INT1,BKG1,FLAG1,REP2,INT2,BKG2,FLAG2",
                string.Join(",", dataSet.Tables["RepeatsTmp"].Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
        }

        [Fact]
        public void RepeatData_WithNoChosenSamplesLoadsNothing() {
            SampleBrowserParam param = Range();
            param.ElemLink = "L1";
            param.NumEle = 2;
            DataSet dataSet = new DataSet();
            new DBaseRepeat(this.connection).GetSessionData(dataSet, param);

            Assert.Empty(dataSet.Tables);
        }

        [Fact]
        public void FailingQuery_IsDataTierExceptionWithTheDatabaseErrorInside() {
            SampleBrowserParam param = Range();
            param.SampleIDs.Add("L1");
            // This call sets ManualWhereList so the repeat query reaches the database. NOFILE then
            // points it at a repeat table that does not exist.
            new DBaseSample(this.connection).GetSessionData(new DataSet(), param);
            param.ElemDBName = "NOFILE";
            param.ElemLink = "L1";
            DataTierException e = Assert.Throws<DataTierException>(
                () => new DBaseRepeat(this.connection).GetSessionData(new DataSet(), param));
            Assert.Equal("Failed Loading Repeat Data", e.Message);
            // The database error sits two levels down, under the DataTierException's inner
            // exception.
            Assert.Contains("no such table", Assert.IsAssignableFrom<DbException>(e.InnerException.InnerException).Message);

            // Opening a missing path creates an empty file with no Samples table, and that file is
            // removed at the end.
            OleDbConnection empty = new OleDbConnection("Data Source=" + this.file + ".empty");
            e = Assert.Throws<DataTierException>(() => new DBaseSample(empty).GetBrowserData(new DataSet(), Range()));
            Assert.Equal("Failed Loading Sample Data", e.Message);
            Assert.IsAssignableFrom<DbException>(e.InnerException.InnerException);
            File.Delete(this.file + ".empty");
        }

        [Fact]
        public void WhereLists_AreParenthesisedQuotedWhenTextAndNullWhenEmpty() {
            // Numbers stay unquoted, text is single-quoted with apostrophes doubled, and an empty
            // list gives null rather than "() ".
            Assert.Equal("(1,2,3) ", AddInUtils.BuildWhereList(new ArrayList { 1, 2, 3 }));
            Assert.Equal("('a','O''Brien') ", AddInUtils.BuildWhereListText(new ArrayList { "a", "O'Brien" }));
            Assert.Null(AddInUtils.BuildWhereList(new ArrayList()));
            Assert.Null(AddInUtils.BuildWhereListText(new ArrayList()));
        }

        [Fact]
        public void SampleTypes_TranslateEachWayAndPassUnknownThrough() {
            // Each pair must translate both ways, and an unknown code such as Xyz passes through
            // unchanged in both directions.
            string[,] pairs = { { "Std", "Standard" }, { "Cal", "Calib Standard" }, { "QC", "QC" },
                { "RQC", "Recovery" }, { "Blank", "Blank" }, { "Unk", "Unknown" }, { "Xyz", "Xyz" } };
            for (int i = 0; i < pairs.GetLength(0); i++) {
                Assert.Equal(pairs[i, 1], AddInUtils.TranslateSampleType(pairs[i, 0]));
                Assert.Equal(pairs[i, 0], AddInUtils.TranslateSmptyp(pairs[i, 1]));
            }
        }
    }
}

/*
 * Turns the command-line arguments into a SampleBrowserParam, browses the element file's samples
 * in the date range, and prints each one. It collects each sample's ELEMLINK into SampleIDs, then
 * loads those samples' session data and, for each one, its replicate readings. DBaseSample and
 * DBaseRepeat share one connection and one param object. The browse must therefore run before the
 * session load, and each repeat load reads the ElemLink, NumEle and NumRep set just before it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;

using Sherpa.DataTierInterface;
using TSpecWIN.Data;

namespace TSpecWIN.Example {
    /// <summary>
    /// The sample browser's flow from the caller's side: browses the samples
    /// of an element file, then loads them with their replicate readings
    /// </summary>
    public static class Program {

        /// <summary>
        /// Main, args: database file, element file, start, end, sample type names
        /// </summary>
        public static int Main(string[] args) {
            if (args.Length < 4) {
                Console.WriteLine("usage: Example <database file> <element file> <start> <end> [sample type name ...]");
                return 1;
            }

            SampleBrowserParam param = new SampleBrowserParam();
            param.ElemDBName = args[1];
            param.StartDate = DateTime.Parse(args[2]);
            param.EndDate = DateTime.Parse(args[3]);
            // The type names run from args[4] onward; with exactly four arguments the list is
            // empty rather than null.
            param.SampleTypeList = new ArrayList();
            for (int i = 4; i < args.Length; i++) {
                param.SampleTypeList.Add(args[i]);
            }

            OleDbConnection connection = new OleDbConnection("Data Source=" + args[0]);
            IGetData samples = new DBaseSample(connection);
            IGetData repeats = new DBaseRepeat(connection);

            DataSet browser = new DataSet();
            samples.GetBrowserData(browser, param);
            DataTable found = browser.Tables["Samples"];
            // Stopping here matters: with no IDs the session load creates no tables, as the tests
            // show, so session.Tables["Samples"] below would be null.
            if (found.Rows.Count == 0) {
                Console.WriteLine("No samples found.");
                return 0;
            }
            foreach (DataRow row in found.Rows) {
                Console.WriteLine("{0}  {1}  {2}  {3}  {4}", row["SampleName"], row["Method"], row["DateStamp"],
                    AddInUtils.TranslateSampleType(row["SampleType"].ToString()), row["ELEMLINK"]);
                param.SampleIDs.Add(row["ELEMLINK"]);
            }

            DataSet session = new DataSet();
            samples.GetSessionData(session, param);
            foreach (DataRow sample in session.Tables["Samples"].Rows) {
                // These three values describe the current sample and must be set before the repeat
                // load, which reads them from the shared param.
                param.ElemLink = sample["ELEMLINK"].ToString();
                param.NumEle = Convert.ToInt32(sample["NumElems"]);
                param.NumRep = Convert.ToInt32(sample["NumReps"]);
                // A fresh DataSet per sample is needed because Fill appends rows to an existing
                // table, so reusing one would accumulate earlier samples' readings.
                DataSet readings = new DataSet();
                repeats.GetSessionData(readings, param);
                Console.WriteLine("Replicates of {0}:", sample["SampleName"]);
                foreach (DataRow reading in readings.Tables["RepeatsTmp"].Rows) {
                    Console.WriteLine("  " + string.Join("  ", reading.ItemArray));
                }
            }
            return 0;
        }
    }
}

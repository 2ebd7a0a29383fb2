using System;
using System.Collections;

using Sherpa.BSTierInterface;

namespace TSpecWIN.Data {
    /// <summary>
    /// Request of the sample browser, filled by the caller
    /// </summary>
    public class SampleBrowserParam : ISetupParams {

        /// <summary>
        /// Element file name; its repeat table is "0" followed by it
        /// </summary>
        public string ElemDBName { get; set; }

        /// <summary>
        /// Element link of the sample whose repeats are loaded
        /// </summary>
        public string ElemLink { get; set; }

        /// <summary>
        /// IN list of the chosen samples, set by DBaseSample.GetSessionData
        /// </summary>
        public string ManualWhereList { get; set; }

        /// <summary>
        /// Number of elements of the sample
        /// </summary>
        public int NumEle { get; set; }

        /// <summary>
        /// Number of replicates of the sample
        /// </summary>
        public int NumRep { get; set; }

        /// <summary>
        /// Start of the date range
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// End of the date range
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Element links of the chosen samples
        /// </summary>
        public ArrayList SampleIDs { get; set; } = new ArrayList();

        /// <summary>
        /// Method names to filter on, or null
        /// </summary>
        public ArrayList MethodList { get; set; }

        /// <summary>
        /// Operator IDs to filter on, or null
        /// </summary>
        public ArrayList OperatorList { get; set; }

        /// <summary>
        /// Sample type display names to filter on, or null
        /// </summary>
        public ArrayList SampleTypeList { get; set; }

        /// <summary>
        /// Modes to filter on, or null
        /// </summary>
        public ArrayList ModeList { get; set; }
    }
}

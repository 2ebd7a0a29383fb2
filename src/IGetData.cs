using System.Data;

using Sherpa.BSTierInterface;

namespace Sherpa.DataTierInterface {
    /// <summary>
    /// Data tier calls that the business tier makes
    /// </summary>
    public interface IGetData {

        /// <summary>
        /// Loads the data of the chosen items
        /// </summary>
        void GetSessionData(DataSet dataSet, ISetupParams brParam);

        /// <summary>
        /// Loads the items to browse
        /// </summary>
        void GetBrowserData(DataSet dataSet, ISetupParams brParam);

        /// <summary>
        /// Deletes browsed items
        /// </summary>
        void DeleteBrowser(DataSet dataSet, ISetupParams brParam);

        /// <summary>
        /// Deletes loaded data
        /// </summary>
        void DeleteData(DataSet dataSet, ISetupParams brParam);
    }
}

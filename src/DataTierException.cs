using System;

namespace Topos.TPDataTier {
    /// <summary>
    /// A failure of the data tier, with the database's error inside
    /// </summary>
    public class DataTierException : Exception {

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="message">What failed</param>
        /// <param name="innerException">The failure underneath</param>
        public DataTierException(string message, Exception innerException)
            : base(message, innerException) {
        }
    }
}

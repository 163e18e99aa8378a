namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    /// <summary>
    /// Defines constants for interacting with the SmartReader Request API
    /// </summary>
    class RequestInfo
    {
        #region Constants

        /// <summary>
        /// The name of the subdirectory where SmartReader Request files are stored
        /// </summary>
        public const string Subdirectory = "Requests";

        /// <summary>
        /// The extension of SmartReader Request files
        /// </summary>
        public const string Extension = ".xml";

        #endregion
    }
}

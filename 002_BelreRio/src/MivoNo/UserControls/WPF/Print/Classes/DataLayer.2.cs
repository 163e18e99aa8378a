namespace MivoNo.UserControls.WPF.Print.Classes
{
    using System.Collections.Generic;
    using System.Printing;
    using MivoNo.UserControls.WPF.Print.BusinessObjects;

    /// <summary>
    /// Data Layer.Defines the <see cref="DataLayer" />.
    /// </summary>
    internal class DataLayer
    {
        /// <summary>
        /// Defines the dataOperations.
        /// </summary>
        private DataOperations dataOperations;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataLayer" /> class.
        /// </summary>
        public DataLayer()
        {
            // Every DataLayer loads, and if needed creates, the preferences file when it is
            // constructed.
            this.dataOperations = new DataOperations();
            this.dataOperations.Initialize();
        }

        /// <summary>
        /// The SaveApplicationPrintPreferences.
        /// </summary>
        internal void SaveApplicationPrintPreferences(string applicationId, string applicationName)
        {
            // The settings to save come from Conversion, not from a parameter. They are tagged
            // with the id and the name so that GetXMLElementByApplicationAttributes can find them
            // later.
            PrintingPreferences printPreferences = Conversion.ConvertToPrintingPreference();
            PrintingPreferencesData printingPreferenceData = Conversion.ConvertToPrintingPreferenceData(printPreferences, applicationId, applicationName);
            this.dataOperations.WriteApplicationPrintSetting(printingPreferenceData, applicationId, applicationName);
        }

        /// <summary>
        /// The GetApplicationPrintPreferences.
        /// </summary>
        /// <returns>The <see cref="PrintingPreferences"/>.</returns>
        internal PrintingPreferences GetApplicationPrintPreferences(string applicationId, string applicationName)
        {
            // If no Application element matches, a null element is passed on to Conversion.
            PrintingPreferencesData printerData = this.dataOperations.ReadApplicationPrintSetting(applicationId, applicationName);

            return Conversion.ConvertToPrintingPreferences(printerData);
        }

        /// <summary>
        /// Defines the <see cref="GetPreferredPaperSize" />.
        /// </summary>
        /// <returns>The paper sizes.</returns>
        internal List<PageMediaSize> GetPreferredPaperSize()
        {
            return this.dataOperations.GetPreferredPaperSizes();
        }

        /// <summary>
        /// The GetNorthAmericaPaperSizes.
        /// </summary>
        /// <returns>The paper sizes.</returns>
        internal List<PageMediaSize> GetNorthAmericaPaperSizes()
        {
            return this.dataOperations.GetNorthAmericaPaperSizes();
        }
    }
}

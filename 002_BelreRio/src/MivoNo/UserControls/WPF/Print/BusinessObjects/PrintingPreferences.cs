/*
 * Holds one application's print settings as a plain bag of properties, each stored exactly as
 * given with no checks. Conversion fills it from the printer and ticket the wizard last chose, or
 * from the string form read from the preferences file, and turns it back into strings for saving.
 */
using System.Printing;

namespace MivoNo.UserControls.WPF.Print.BusinessObjects
{
    /// <summary>
    /// Typed twin of PrintingPreferencesData: the same preferences with the print ticket's own
    /// types. Conversion turns one into the other; a value that is not set stays null.
    /// </summary>
    internal class PrintingPreferences
    {
        /// <summary>
        /// Set only when the preferences come from the string form; ConvertToPrintingPreference
        /// leaves both null, and ConvertToPrintingPreferenceData takes the id and name as arguments
        /// instead.
        /// </summary>
        private string _applicationName;
        public string ApplicationName { get { return _applicationName; } set { _applicationName = value; } }
        private string _applicationId;
        public string ApplicationId { get { return _applicationId; } set { _applicationId = value; } }
        private string _printer;
        public string Printer { get { return _printer; } set { _printer = value; } }
        private PageOrientation? _printOrientation;
        public PageOrientation? Orientation { get { return _printOrientation; } set { _printOrientation = value; } }
        /// <summary>
        /// A class rather than a nullable struct, so null means "not set". Only its name is written
        /// out, so a size read back is rebuilt from the name alone, without width or height.
        /// </summary>
        private PageMediaSize _paperSize;
        public PageMediaSize PaperMediaSize { get { return _paperSize; } set { _paperSize = value; } }
        private InputBin? _paperSource;
        public InputBin? PaperSource { get { return _paperSource; } set { _paperSource = value; } }
        private OutputQuality? _quality;
        public OutputQuality? PrintQuality { get { return _quality; } set { _quality = value; } }
        private PageMediaType? _paperType;
        public PageMediaType? PaperType { get { return _paperType; } set { _paperType = value; } }
        private Stapling? _finishing;
        public Stapling? Finishing { get { return _finishing; } set { _finishing = value; } }
        /// <summary>
        /// Comes from the ticket's CopyCount and is written in the invariant culture, so "2" reads
        /// back as 2 on any machine.
        /// </summary>
        private int? _printCopies;
        public int? PrintCopies { get { return _printCopies; } set { _printCopies = value; } }
    }
}

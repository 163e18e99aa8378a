/*
 * Holds one set of print preferences as plain string properties over private fields: application
 * name and id, printer, orientation, paper size, source and type, quality, finishing and copy
 * count. There is no validation and there are no defaults, so every value starts as null.
 */
using System;

namespace MivoNo.UserControls.WPF.Print.BusinessObjects
{
    internal class PrintingPreferencesData
    {
        private string _applicationName;
        public string ApplicationName { get { return _applicationName; } set { _applicationName = value; } }
        private string _applicationId;
        public string ApplicationId { get { return _applicationId; } set { _applicationId = value; } }
        private string _printer;
        public string Printer { get { return _printer; } set { _printer = value; } }
        private string _printOrientation;
        public string Orientation { get { return _printOrientation; } set { _printOrientation = value; } }
        private string _paperSize;
        public string PaperMediaSize { get { return _paperSize; } set { _paperSize = value; } }
        private string _paperSource;
        public string PaperSource { get { return _paperSource; } set { _paperSource = value; } }
        private string _quality;
        public string PrintQuality { get { return _quality; } set { _quality = value; } }
        private string _paperType;
        public string PaperType { get { return _paperType; } set { _paperType = value; } }
        private string _finishing;
        public string Finishing { get { return _finishing; } set { _finishing = value; } }
        /// <summary>
        /// The copy count is kept as text, so parsing it and checking its range are left to whoever
        /// reads it.
        /// </summary>
        private string _printCopies;
        public string PrintCopies { get { return _printCopies; } set { _printCopies = value; } }
    }
}

namespace MivoNo.UserControls.WPF.Print.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Printing;
    using System.Xml;
    using MivoNo.UserControls.WPF.Print.BusinessObjects;

    /// <summary>
    /// Converts the printing preferences between their typed form, their string form and the
    /// elements of the preferences file.Defines the <see cref="Conversion" />.
    /// </summary>
    internal static class Conversion
    {
        /// <summary>
        /// The printer the print wizard last printed to; ConvertToPrintingPreference reads it.
        /// </summary>
        internal static string SelectedPrinter;

        /// <summary>
        /// The ticket the print wizard last printed with; ConvertToPrintingPreference reads it.
        /// </summary>
        internal static PrintTicket SelectedPrintTicket;

        /// <summary>
        /// Takes the printer and the ticket the wizard last chose as the preferences to keep.
        /// </summary>
        /// <returns>The <see cref="PrintingPreferences"/>.</returns>
        internal static PrintingPreferences ConvertToPrintingPreference()
        {
            PrintingPreferences preferences = new PrintingPreferences();
            preferences.Printer = SelectedPrinter;
            if (SelectedPrintTicket != null)
            {
                preferences.Orientation = SelectedPrintTicket.PageOrientation;
                preferences.PaperMediaSize = SelectedPrintTicket.PageMediaSize;
                preferences.PaperSource = SelectedPrintTicket.InputBin;
                preferences.PrintQuality = SelectedPrintTicket.OutputQuality;
                preferences.PaperType = SelectedPrintTicket.PageMediaType;
                preferences.Finishing = SelectedPrintTicket.Stapling;
                preferences.PrintCopies = SelectedPrintTicket.CopyCount;
            }

            return preferences;
        }

        /// <summary>
        /// Writes the preferences as strings, tagged with the application's id and name. A paper
        /// size is kept by its name.
        /// </summary>
        internal static PrintingPreferencesData ConvertToPrintingPreferenceData(PrintingPreferences preferences, string applicationId, string applicationName)
        {
            PrintingPreferencesData preferencesData = new PrintingPreferencesData();
            preferencesData.ApplicationId = applicationId;
            preferencesData.ApplicationName = applicationName;
            preferencesData.Printer = preferences.Printer;
            preferencesData.Orientation = ToText(preferences.Orientation);
            preferencesData.PaperMediaSize = preferences.PaperMediaSize != null ? ToText(preferences.PaperMediaSize.PageMediaSizeName) : null;
            preferencesData.PaperSource = ToText(preferences.PaperSource);
            preferencesData.PrintQuality = ToText(preferences.PrintQuality);
            preferencesData.PaperType = ToText(preferences.PaperType);
            preferencesData.Finishing = ToText(preferences.Finishing);
            preferencesData.PrintCopies = preferences.PrintCopies.HasValue ? preferences.PrintCopies.Value.ToString(CultureInfo.InvariantCulture) : null;
            return preferencesData;
        }

        /// <summary>
        /// Reads the string form back into the typed form. No data gives no preferences, and a
        /// value that does not parse stays null.
        /// </summary>
        internal static PrintingPreferences ConvertToPrintingPreferences(PrintingPreferencesData preferencesData)
        {
            if (preferencesData == null)
            {
                return null;
            }

            PrintingPreferences preferences = new PrintingPreferences();
            preferences.ApplicationId = preferencesData.ApplicationId;
            preferences.ApplicationName = preferencesData.ApplicationName;
            preferences.Printer = preferencesData.Printer;
            preferences.Orientation = ToEnum<PageOrientation>(preferencesData.Orientation);
            PageMediaSizeName? paperSizeName = ToEnum<PageMediaSizeName>(preferencesData.PaperMediaSize);
            preferences.PaperMediaSize = paperSizeName.HasValue ? new PageMediaSize(paperSizeName.Value) : null;
            preferences.PaperSource = ToEnum<InputBin>(preferencesData.PaperSource);
            preferences.PrintQuality = ToEnum<OutputQuality>(preferencesData.PrintQuality);
            preferences.PaperType = ToEnum<PageMediaType>(preferencesData.PaperType);
            preferences.Finishing = ToEnum<Stapling>(preferencesData.Finishing);
            int copies;
            if (int.TryParse(preferencesData.PrintCopies, NumberStyles.Integer, CultureInfo.InvariantCulture, out copies))
            {
                preferences.PrintCopies = copies;
            }

            return preferences;
        }

        /// <summary>
        /// Builds the PreferredPaperSizes element, one PaperSize a size, with the numbers written
        /// in the invariant culture.
        /// </summary>
        internal static XmlElement ConvertToXmlElement(ref XmlDocument xmlDocument, List<PageMediaSize> paperSizes)
        {
            XmlElement paperSizesList = xmlDocument.CreateElement("PreferredPaperSizes");
            foreach (PageMediaSize paperSize in paperSizes)
            {
                XmlElement paperSizeElement = xmlDocument.CreateElement("PaperSize");
                paperSizeElement.SetAttribute("Name", ToText(paperSize.PageMediaSizeName));
                paperSizeElement.SetAttribute("Width", paperSize.Width.GetValueOrDefault().ToString("R", CultureInfo.InvariantCulture));
                paperSizeElement.SetAttribute("Height", paperSize.Height.GetValueOrDefault().ToString("R", CultureInfo.InvariantCulture));
                paperSizesList.AppendChild(paperSizeElement);
            }

            return paperSizesList;
        }

        /// <summary>
        /// Builds the Application element: Id and Name always, each other value as an attribute
        /// of its own name when it is set.
        /// </summary>
        internal static XmlElement ConvertToXmlElement(ref XmlDocument xmlDocument, PrintingPreferencesData preferencesData)
        {
            XmlElement applicationElement = xmlDocument.CreateElement("Application");
            applicationElement.SetAttribute("Id", preferencesData.ApplicationId ?? string.Empty);
            applicationElement.SetAttribute("Name", preferencesData.ApplicationName ?? string.Empty);
            SetAttribute(applicationElement, "Printer", preferencesData.Printer);
            SetAttribute(applicationElement, "Orientation", preferencesData.Orientation);
            SetAttribute(applicationElement, "PaperMediaSize", preferencesData.PaperMediaSize);
            SetAttribute(applicationElement, "PaperSource", preferencesData.PaperSource);
            SetAttribute(applicationElement, "PrintQuality", preferencesData.PrintQuality);
            SetAttribute(applicationElement, "PaperType", preferencesData.PaperType);
            SetAttribute(applicationElement, "Finishing", preferencesData.Finishing);
            SetAttribute(applicationElement, "PrintCopies", preferencesData.PrintCopies);
            return applicationElement;
        }

        /// <summary>
        /// Reads an Application element back; no element gives no data, a missing attribute null.
        /// </summary>
        internal static PrintingPreferencesData ConvertToPrintingPreferencesData(XmlElement applicationElement)
        {
            if (applicationElement == null)
            {
                return null;
            }

            PrintingPreferencesData preferencesData = new PrintingPreferencesData();
            preferencesData.ApplicationId = GetAttribute(applicationElement, "Id");
            preferencesData.ApplicationName = GetAttribute(applicationElement, "Name");
            preferencesData.Printer = GetAttribute(applicationElement, "Printer");
            preferencesData.Orientation = GetAttribute(applicationElement, "Orientation");
            preferencesData.PaperMediaSize = GetAttribute(applicationElement, "PaperMediaSize");
            preferencesData.PaperSource = GetAttribute(applicationElement, "PaperSource");
            preferencesData.PrintQuality = GetAttribute(applicationElement, "PrintQuality");
            preferencesData.PaperType = GetAttribute(applicationElement, "PaperType");
            preferencesData.Finishing = GetAttribute(applicationElement, "Finishing");
            preferencesData.PrintCopies = GetAttribute(applicationElement, "PrintCopies");
            return preferencesData;
        }

        private static void SetAttribute(XmlElement element, string name, string value)
        {
            if (value != null)
            {
                element.SetAttribute(name, value);
            }
        }

        private static string GetAttribute(XmlElement element, string name)
        {
            return element.HasAttribute(name) ? element.GetAttribute(name) : null;
        }

        private static string ToText<T>(T? value) where T : struct
        {
            return value.HasValue ? value.Value.ToString() : null;
        }

        private static T? ToEnum<T>(string text) where T : struct
        {
            T value;
            if (!string.IsNullOrEmpty(text) && Enum.TryParse(text, out value))
            {
                return value;
            }

            return null;
        }
    }
}

/*
 * Keeps printing preferences and two paper-size lists in one XML file under the machine-wide
 * application data folder, holding the parsed document in memory for the life of each instance.
 * Initialize must run first, because every other member reads or edits the xmlDocument field it
 * sets up. Writes replace or append an Application element under the DataRoot root and save the
 * whole document back to disk at once. The paper-size getters read their list element, or rebuild
 * it from the built-in collections and save it when it is missing, then turn each PaperSize
 * element into a PageMediaSize.
 */
namespace MivoNo.UserControls.WPF.Print.Classes
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Printing;
    using System.Xml;
    using MivoNo.UserControls.WPF.Print.BusinessObjects;

    /// <summary>
    /// Data Operations that operates on the printing preferences data file.Defines the <see cref="DataOperations" />.
    /// </summary>
    internal class DataOperations
    {
        /// <summary>
        /// Defines the dataFileLocation.
        /// </summary>
        private static string dataFileLocation = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PelnoRexData\\Smart Printing\\Data\\XML";

        /// <summary>
        /// Defines the dataFileName.
        /// </summary>
        private static string dataFileName = "PrintingPreferences.xml";

        /// <summary>
        /// Defines the xmlDocument.
        /// </summary>
        private XmlDocument xmlDocument;

        /// <summary>
        /// Defines the dataLocationFullPath.
        /// </summary>
        private string dataLocationFullPath = DataOperations.dataFileLocation + Path.DirectorySeparatorChar + DataOperations.dataFileName;

        /// <summary>
        /// Default preferred sizes, written to the file when it is first created or when its
        /// preferred-size element is missing; each entry passes name, width and height to
        /// PageMediaSize in that order.
        /// </summary>
        private List<PageMediaSize> preferredPaperSizeCollection = new List<PageMediaSize>
        {
            new PageMediaSize(PageMediaSizeName.NorthAmerica4x6, 384.00d, 576.00d), // 0 4x6 Photo
            new PageMediaSize(PageMediaSizeName.NorthAmerica5x7, 480.00d, 672.00d), // 1 5x7 Inches
            new PageMediaSize(PageMediaSizeName.ISOA4, 793.7007874015748d, 1122.5196850393702d), // 2 A4
            new PageMediaSize(PageMediaSizeName.NorthAmericaLetter, 816.00d, 1056.00d), //3 Letter
        };

        /// <summary>
        /// Each entry is "Name#$#Width#$#Height" and is split on "#$#"; the name must match a
        /// PageMediaSizeName member, or GetPaperSizes drops the entry on reading, and numbers use
        /// '.' as the decimal mark because they are parsed with the invariant culture.
        /// </summary>
        private List<string> northAmericanPaperSizeCollection = new List<string>
        {
            // Letter sizes
            "NorthAmericaLetter#$#816#$#1056", // 0 Letter
            "NorthAmericaLetterExtra#$#912#$#1152", // 1 LetterExtra
            "NorthAmericaLetterPlus#$#816#$#1218.14173228346", // 2 LetterPlus
            "NorthAmericaLetterRotated#$#1056#$#816", // 3 LetterRotated
            "NorthAmericaLegal#$#816#$#1344", // 4 Legal
            "NorthAmericaLegalExtra#$#912#$#1440", // 5 LegalExtra
            "NorthAmericaTabloid#$#1056#$#1632", // 6 Tabloid
            "NorthAmericaTabloidExtra#$#1123#$#1728", // 7 TabloidExtra

            // Letter-related sizes
            "NorthAmericaExecutive#$#695.811023622047#$#1008", // 8 Executive
            "NorthAmericaStatement#$#528#$#816", // 9 Statement
            "NorthAmericaQuarto#$#812.59842519685#$#1039.37007874016", // 10 Quarto
            "NorthAmericaNote#$#816#$#1056", // 11 Note

            // ANSI sizes
            "NorthAmericaSuperA#$#857.952755905512#$#1345.51181102362", // 12 SuperA
            "NorthAmericaSuperB#$#1152.75590551181#$#1840.62992125984", // 13 SuperB

            // Photo sizes
            "NorthAmerica4x6#$#384#$#576", // 14 Photo_4x6Inches
            "NorthAmerica4x8#$#384#$#768", // 15 Photo_4x8Inches
            "NorthAmerica5x7#$#480#$#672", // 16 Photo_5x7Inches
            "NorthAmerica8x10#$#768#$#960", // 17 Photo_8x10Inches
            "NorthAmerica9x11#$#864#$#1056", // 18 Photo_9x11Inches
            "NorthAmerica10x12#$#960#$#1152", // 19 Photo_10x12Inches
            "NorthAmerica10x11#$#960#$#1056", // 20 Photo_10x11Inches
            "NorthAmerica10x14#$#960#$#1344", // 21 Photo_10x14Inches
            "NorthAmerica11x17#$#1056#$#1632", // 22 Photo_11x17Inches
            "NorthAmerica14x17#$#1344#$#1632", // 23 Photo_14x17Inches

            // ANSI sheet sizes
            "NorthAmericaCSheet#$#1632#$#2112", // 24 CSheet
            "NorthAmericaDSheet#$#2112#$#3264", // 25 DSheet
            "NorthAmericaESheet#$#3264#$#4224", // 26 ESheet

            // ENVELOPE sizes
            "NorthAmericaNumber9Envelope#$#371.905511811024#$#851.905511811024", // 27 Number9Envelope
            "NorthAmericaNumber10Envelope#$#395.716535433071#$#912", // 28 Number10Envelope
            "NorthAmericaNumber10EnvelopeRotated#$#912#$#395.716535433071", // 29 Number10EnvelopeRotated
            "NorthAmericaNumber11Envelope#$#432#$#995.905511811024", // 30 Number11Envelope
            "NorthAmericaNumber12Envelope#$#455.811023622047#$#1056", // 31 Number12Envelope
            "NorthAmericaNumber14Envelope#$#480#$#1104", // 32 Number14Envelope
            "NorthAmericaMonarchEnvelope#$#371.905511811024#$#720", // 33 MonarchEnvelope
            "NorthAmericaPersonalEnvelope#$#347.716535433071#$#624", // 34 PersonalEnvelope

            // FANFOLD sizes
            "NorthAmericaGermanStandardFanfold#$#816#$#1152", // 35 GermanStandardFanfold
            "NorthAmericaGermanLegalFanfold#$#816#$#1248", // 36 GermanLegalFanfold

            // ARCH Sizes
            "NorthAmericaArchitectureESheet#$#3456#$#4608", // 37 ArchESheet
            "NorthAmericaArchitectureDSheet#$#2304#$#3456", // 38 ArchDSheet
            "NorthAmericaArchitectureCSheet#$#1728#$#2304", // 39 ArchCSheet
            "NorthAmericaArchitectureBSheet#$#1152#$#1728", // 40 ArchBSheet
            "NorthAmericaArchitectureASheet#$#864#$#1152", // 41 ArchASheet
        };

        /// <summary>
        /// Initializes the data store.
        /// </summary>
        internal void Initialize()
        {
            // Starts from an empty document, so every path below that does not load successfully
            // leaves a document with no root element.
            this.xmlDocument = new XmlDocument();

            if (File.Exists(this.dataLocationFullPath))
            {
                try
                {
                    // LoadXML swaps in a newly loaded document, so on success the empty one made
                    // above is discarded.
                    this.LoadXML();
                }
                catch (Exception ex)
                {
                    // Resets the field in case a failed load left a partly built document; for
                    // exceptions that are not XmlException nothing more is done and the document
                    // stays without a root.
                    this.xmlDocument = new XmlDocument();

                    if (ex is XmlException)
                    {
                        // Only malformed XML leads to deletion; the reader was already closed in
                        // LoadXML's finally block, so the file is not held open here. The file is
                        // rebuilt with the defaults and loaded again, which drops any saved
                        // application preferences.
                        File.Delete(this.dataLocationFullPath);
                        this.CreateFreshXML();
                        this.LoadXML();
                    }
                }
            }
            else
            {
                // No file yet: build the default content, save it, then load it back so the
                // in-memory document matches what is on disk.
                this.CreateFreshXML();
                this.LoadXML();
            }
        }

        /// <summary>
        /// Builds into the current xmlDocument field, which Initialize has just replaced with an
        /// empty document before each call.
        /// </summary>
        private void CreateFreshXML()
        {
            // The folder is created before Save, since saving to a path whose folder does not
            // exist fails.
            if (!Directory.Exists(dataFileLocation))
            {
                Directory.CreateDirectory(dataFileLocation);
            }

            XmlDeclaration xmldecl = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", "yes");
            XmlElement rootNode = xmlDocument.CreateElement("DataRoot");
            rootNode.SetAttribute("Version", "1.0");

            xmlDocument.AppendChild(xmldecl);
            xmlDocument.AppendChild(rootNode);

            // Both size lists go under DataRoot, next to the Application elements that
            // WriteApplicationPrintSetting adds later.
            XmlElement preferredPaperSizeList = Conversion.ConvertToXmlElement(ref xmlDocument, this.preferredPaperSizeCollection);
            XmlElement northAmericanPaperSizeList = this.GetXmlElementForNorthAmericanPaperSizes(ref xmlDocument);
            rootNode.AppendChild(preferredPaperSizeList);
            rootNode.AppendChild(northAmericanPaperSizeList);

            xmlDocument.Save(dataLocationFullPath);
        }

        /// <summary>
        /// Example: "NorthAmericaLegal#$#816#$#1344" becomes PaperSize with Name
        /// "NorthAmericaLegal", Width "816" and Height "1344". The values are copied as text, so
        /// the file holds exactly the strings in the collection.
        /// </summary>
        private XmlElement GetXmlElementForNorthAmericanPaperSizes(ref XmlDocument xmlDocument)
        {
            XmlElement northAmericanPaperSizesList = xmlDocument.CreateElement("NorthAmericanPaperSizes");
            foreach (string keyValuePairString in this.northAmericanPaperSizeCollection)
            {
                // StringSplitOptions.None keeps empty pieces, so an entry with fewer than two
                // separators would make the index reads below throw.
                string[] paperSizeValues = keyValuePairString.Split(new string[] { "#$#" }, StringSplitOptions.None);
                XmlAttribute nameAttribute = xmlDocument.CreateAttribute("Name");
                nameAttribute.Value = paperSizeValues[0];
                XmlAttribute widthAttribute = xmlDocument.CreateAttribute("Width");
                widthAttribute.Value = paperSizeValues[1];
                XmlAttribute heightAttribute = xmlDocument.CreateAttribute("Height");
                heightAttribute.Value = paperSizeValues[2];
                XmlElement paperSize = xmlDocument.CreateElement("PaperSize");
                paperSize.Attributes.Append(nameAttribute);
                paperSize.Attributes.Append(widthAttribute);
                paperSize.Attributes.Append(heightAttribute);
                northAmericanPaperSizesList.AppendChild(paperSize);
            }

            return northAmericanPaperSizesList;
        }

        private void LoadXML()
        {
            XmlTextReader reader = new XmlTextReader(this.dataLocationFullPath);
            // With no resolver the reader does not fetch external resources, such as a DTD, that
            // the file refers to.
            reader.XmlResolver = null;
            try
            {
                this.xmlDocument = new XmlDataDocument();
                this.xmlDocument.Load(reader);
            }
            finally
            {
                // Closing in finally releases the file even when Load throws, so Initialize can
                // then delete it.
                reader.Close();
            }
        }

        /// <summary>
        /// The new element is built before the lookup; an existing matching element is replaced
        /// where it stands, otherwise the new one is appended after the current children.
        /// </summary>
        internal void WriteApplicationPrintSetting(PrintingPreferencesData preferences, string applicationId, string applicationName)
        {
            XmlElement applicationPreferenceNode = Conversion.ConvertToXmlElement(ref xmlDocument, preferences);

            XmlElement preferenceElement = this.GetXMLElementByApplicationAttributes(applicationId, applicationName);

            // When no root was loaded, nothing is added and nothing is saved.
            if (this.xmlDocument != null && this.xmlDocument.DocumentElement != null)
            {
                if (preferenceElement != null)
                {
                    this.xmlDocument.DocumentElement.ReplaceChild(applicationPreferenceNode, preferenceElement);
                }
                else
                {
                    this.xmlDocument.DocumentElement.AppendChild(applicationPreferenceNode);
                }

                // Each write saves the whole document, so every change made since loading goes to
                // disk together.
                this.xmlDocument.Save(dataLocationFullPath);
            }
        }

        /// <summary>
        /// When no matching Application element exists, null is passed on to
        /// Conversion.ConvertToPrintingPreferencesData.
        /// </summary>
        internal PrintingPreferencesData ReadApplicationPrintSetting(string applicationId, string applicationName)
        {
            XmlElement preferenceElement = this.GetXMLElementByApplicationAttributes(applicationId, applicationName);

            return Conversion.ConvertToPrintingPreferencesData(preferenceElement);
        }

        /// <summary>
        /// Finds the first Application child of DataRoot whose Id and Name attributes both equal
        /// the arguments, with a null argument compared as an empty string. Elements missing either
        /// attribute never match, later duplicates are ignored, and null is returned when none
        /// match.
        /// </summary>
        private XmlElement GetXMLElementByApplicationAttributes(string applicationId, string applicationName)
        {
            XmlElement printingPreferenceElement = null;
            if (this.xmlDocument != null && this.xmlDocument.DocumentElement != null)
            {
                foreach (XmlNode applicationNode in this.xmlDocument.DocumentElement.SelectNodes("/DataRoot/Application"))
                {
                    XmlElement applicationElement = applicationNode as XmlElement;
                    if (applicationElement != null
                        && applicationElement.HasAttribute("Id") && applicationElement.GetAttribute("Id") == (applicationId ?? string.Empty)
                        && applicationElement.HasAttribute("Name") && applicationElement.GetAttribute("Name") == (applicationName ?? string.Empty))
                    {
                        printingPreferenceElement = applicationElement;
                        break;
                    }
                }
            }

            return printingPreferenceElement;
        }

        internal List<PageMediaSize> GetPreferredPaperSizes()
        {
            List<PageMediaSize> paperSize = new List<PageMediaSize>();
            // An XPath that begins with "/" is evaluated from the document root, whatever node it
            // is run on.
            XmlElement preferredpaperSizesListElement = this.xmlDocument.DocumentElement.SelectSingleNode("/DataRoot/PreferredPaperSizes") as XmlElement;
            if (preferredpaperSizesListElement != null)
            {
                // This absolute path selects PaperSize children of every PreferredPaperSizes
                // element under DataRoot, not only the one found above.
                XmlNodeList paperSizeList = preferredpaperSizesListElement.SelectNodes("/DataRoot/PreferredPaperSizes/PaperSize");
                paperSize = this.GetPaperSizes(paperSizeList);
            }
            else
            {
                // The list element is missing, so the defaults are added and saved, then looked up
                // again with the same path; if that lookup still finds nothing, an empty list is
                // returned.
                XmlElement preferredPaperSizesListXmlElement = Conversion.ConvertToXmlElement(ref xmlDocument, this.preferredPaperSizeCollection);
                xmlDocument.DocumentElement.AppendChild(preferredPaperSizesListXmlElement);
                xmlDocument.Save(this.dataLocationFullPath);

                preferredpaperSizesListElement = this.xmlDocument.DocumentElement.SelectSingleNode("/DataRoot/PreferredPaperSizes") as XmlElement;
                if (preferredpaperSizesListElement != null)
                {
                    XmlNodeList paperSizeList = preferredpaperSizesListElement.SelectNodes("/DataRoot/PreferredPaperSizes/PaperSize");
                    paperSize = this.GetPaperSizes(paperSizeList);
                }
            }

            return paperSize;
        }

        internal List<PageMediaSize> GetNorthAmericaPaperSizes()
        {
            List<PageMediaSize> paperSize = new List<PageMediaSize>();
            // Same read-or-rebuild steps as GetPreferredPaperSizes, but the missing list is
            // rebuilt from the "#$#" strings instead of PageMediaSize objects.
            XmlElement northAmericanpaperSizesListElement = this.xmlDocument.DocumentElement.SelectSingleNode("/DataRoot/NorthAmericanPaperSizes") as XmlElement;
            if (northAmericanpaperSizesListElement != null)
            {
                XmlNodeList paperSizeList = northAmericanpaperSizesListElement.SelectNodes("/DataRoot/NorthAmericanPaperSizes/PaperSize");
                paperSize = this.GetPaperSizes(paperSizeList);
            }
            else
            {
                XmlElement northAmericanPaperSizesListXmlElement = this.GetXmlElementForNorthAmericanPaperSizes(ref xmlDocument);
                xmlDocument.DocumentElement.AppendChild(northAmericanPaperSizesListXmlElement);
                xmlDocument.Save(this.dataLocationFullPath);

                northAmericanpaperSizesListElement = this.xmlDocument.DocumentElement.SelectSingleNode("/DataRoot/NorthAmericanPaperSizes") as XmlElement;
                if (northAmericanpaperSizesListElement != null)
                {
                    XmlNodeList paperSizeList = northAmericanpaperSizesListElement.SelectNodes("/DataRoot/NorthAmericanPaperSizes/PaperSize");
                    paperSize = this.GetPaperSizes(paperSizeList);
                }
            }

            return paperSize;
        }

        /// <summary>
        /// Turns PaperSize elements into PageMediaSize objects in document order. Example: Name
        /// "NorthAmericaLetter", Width "816", Height "1056" gives PageMediaSize(NorthAmericaLetter,
        /// 816, 1056). A null list gives an empty result.
        /// </summary>
        private List<PageMediaSize> GetPaperSizes(XmlNodeList paperSizeList)
        {
            List<PageMediaSize> paperSize = new List<PageMediaSize>();
            if (paperSizeList != null)
            {
                foreach (XmlElement paperSizeElement in paperSizeList)
                {
                    try
                    {
                        string name = paperSizeElement.GetAttribute("Name");
                        string width = paperSizeElement.GetAttribute("Width");
                        string height = paperSizeElement.GetAttribute("Height");

                        double widthValue = Convert.ToDouble(width, System.Globalization.CultureInfo.InvariantCulture);
                        double heightValue = Convert.ToDouble(height, System.Globalization.CultureInfo.InvariantCulture);
                        // Sizes of zero or less are left out, so "0" or "-5" as a width drops the
                        // entry without raising an error.
                        if (widthValue > 0 && heightValue > 0)
                        {
                            // The name is matched to a PageMediaSizeName member ignoring case, so
                            // "northamericaletter" is accepted; an unknown name throws and the
                            // entry is skipped.
                            PageMediaSizeName pageMediaSizeName = (PageMediaSizeName)Enum.Parse(typeof(PageMediaSizeName), name, true);
                            PageMediaSize currentPageMediaSize = new PageMediaSize(pageMediaSizeName, widthValue, heightValue);
                            paperSize.Add(currentPageMediaSize);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return paperSize;
        }
    }
}

/*
 * Watches the theme data folder and reports the background picture named in its Theme.xml to
 * listeners of ThemeChanged. The constructor starts a FileSystemWatcher. Each create or change
 * event under the folder rereads Theme.xml, and ApplyTheme can also be called directly. Errors are
 * written to the exception log rather than thrown.
 */
using System;
using System.IO;
using System.Xml;
using BelreRio.DAL.Common;
using LorvoVan.Common;

namespace BelreRio.Classes
{
    /// <summary>
    /// ThemeData class
    /// </summary>
    public class ThemeData
    {
        #region Delegates
        /// <summary>
        /// Receives the background image path from Theme.xml, or an empty string when the entry is
        /// blank.
        /// </summary>
        public delegate void ThemeChangeHandler(string strThemeDataPath);
        public event ThemeChangeHandler ThemeChanged;
        #endregion

        private CommonDataFunctions common = CommonDataFunctions.Instance;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ThemeData()
        {
            // The watcher starts at construction, so subscribers added later still get the next
            // file change.
            AddThemeWatcher();
        }

        /// <summary>
        /// Watch for changes in themes
        /// </summary>
        public void AddThemeWatcher()
        {
            try
            {
                // The check is on the XML folder, but the watcher watches the lower-cased theme
                // data folder and its subfolders. When the XML folder is missing, nothing is
                // watched.
                if (Directory.Exists(CommonDataFunctions.strXMLPath))
                {
                    FileSystemWatcher chkXmlThemesFiles = new FileSystemWatcher();
                    chkXmlThemesFiles = new FileSystemWatcher(CommonDataFunctions.strThemeDataPath.ToLower());
                    chkXmlThemesFiles.IncludeSubdirectories = true;
                    chkXmlThemesFiles.EnableRaisingEvents = true;
                    // Watcher events fire on a thread-pool thread, so ThemeChanged subscribers
                    // that reach it through these handlers are not called on the UI thread.
                    chkXmlThemesFiles.Changed += new FileSystemEventHandler(this.chkXmlThemesFiles_Changed);
                    chkXmlThemesFiles.Created += new System.IO.FileSystemEventHandler(this.chkXmlThemesFiles_Created);
                }

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void chkXmlThemesFiles_Created(object sender, System.IO.FileSystemEventArgs e)
        {
            this.ApplyTheme();
        }

        private void chkXmlThemesFiles_Changed(object sender, System.IO.FileSystemEventArgs e)
        {
            this.ApplyTheme();
        }

        /// <summary>
        /// If Theme.xml loads and has a BackgroundPicture element, this raises ThemeChanged exactly
        /// once. A document without that element raises nothing.
        /// </summary>
        public void ApplyTheme()
        {
            try
            {
                CommonDataFunctions objCommonFunctions = CommonDataFunctions.Instance;
                string strBackgroundImagePath;
                XmlDocument xmlDoc = objCommonFunctions.LoadXMLFile(CommonDataFunctions.strThemeDataPath + "\\Theme.xml");
                if (xmlDoc != null)
                {
                    XmlElement xmlRoot = xmlDoc.DocumentElement;
                    XmlElementEx xelEexRoot = new XmlElementEx(xmlRoot);
                    if (objCommonFunctions.CheckTagExists("BackgroundPicture", xelEexRoot) == true)
                    {
                        strBackgroundImagePath = xelEexRoot.GetFirstElementByTagName("BackgroundPicture").InnerText;
                        // The untrimmed text is passed on. A value of spaces only counts as blank
                        // and is sent as string.Empty in the next check.
                        if (strBackgroundImagePath.Trim() != string.Empty)
                        {
                            if ( ThemeChanged != null)
                            {
                                ThemeChanged(strBackgroundImagePath);
                            }
                        }
                        if (strBackgroundImagePath.Trim() == string.Empty)
                        {
                            if (ThemeChanged != null)
                            {
                                ThemeChanged(string.Empty);
                            }
                        }
                    }
                    xmlDoc = null;
                }

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
    }
}

/*
 * Recreates the application's XML data files under the local application data folder when they are
 * missing, and reports when the notes file had to be dealt with. A single shared instance is
 * created on first use; its constructor starts a FileSystemWatcher on the data folder, and deletes
 * or renames there lead into CheckAllDataFiles, which raises DataRestored when the affected file
 * was xml\notes.xml. Callers pick which file set to guard through GetInstance, which stores the
 * choice in static state read by every later check; until a mode is set, checks do nothing. Each
 * missing file is written from built-in default XML by GetFileData at the path from GetFilePath,
 * and the user and provider files then go through in-place XML upgrades.
 */
using LorvoVan.Common;
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using BelreRio.DAL.Common;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Data;

namespace BelreRio.CommonControls
{
    /// <summary>
    /// Restoring the Data Files when it has been deleted
    /// </summary>
    public class RestoreData
    {
        #region VariableDeclaration
        /// <summary>
        /// The one instance handed out by Instance and GetInstance; it is built during type
        /// initialization, so the watcher is set up the first time the class is touched, not when a
        /// mode is chosen.
        /// </summary>
        private static RestoreData restoreData = new RestoreData();
        /// <summary>
        /// Chooses which file set CheckAllDataFiles guards. It is static and overwritten by each
        /// GetInstance call, so the latest caller's filter applies to every check, including those
        /// started by watcher events. Unset makes CheckAllDataFiles return false without touching
        /// the disk.
        /// </summary>
        private static fileFilter _fileCreationMode = fileFilter.Unset;
        /// <summary>
        /// Retry count for CheckFileDeletion; as an instance field it is shared by every watcher
        /// event, and it is reset to 0 after each run that finishes or gives up.
        /// </summary>
        private int intCounter = 0;
        #endregion

        #region Properties
        //Switch case
        public enum StrFileType
        {
            /// <summary>
            /// Each value names one XML data file; GetFilePath maps it to a path and GetFileData to
            /// its default content.
            /// </summary>
            CalendarsFile,
            EventAssignedUserFile,
            EventsEmailFile,
            EventsFile,
            EventTypesFile,
            ListAssignedUserFile,
            ListsEmailFile,
            ListItemFile,
            NotesAssignedUserFile,
            NotesEmailFile,
            NotesFile,
            ProviderSettingsFile,
            ToDoListFile,
            UsersFile,
            UsersEmailFile,
            DeletedEventsFile,
            TimeZoneFile
        }

        /// <summary>
        /// Which group of files a check restores: Notes covers the list, to-do and note files plus
        /// the media folders, Calendar covers the calendar, event, provider, email and time zone
        /// files, and both restore the users file.
        /// </summary>
        public enum fileFilter
        {
            Unset,
            Notes,
            Calendar
        }

        //invokes the event on file deletetion
        public delegate void DataRestoreHandler();
        /// <summary>
        /// Raised only after a delete or rename of xml\notes.xml is followed by a check that
        /// returns true; handlers run on the FileSystemWatcher's callback thread, not the UI
        /// thread.
        /// </summary>
        public event DataRestoreHandler DataRestored;
        
                #region Constructor
        /// <summary>
        /// Private so the static field is the only instance; the watcher is attached here only if
        /// the data folder already exists, otherwise CheckAllDataFiles attaches it after creating
        /// the folder.
        /// </summary>
        private RestoreData()
        {
            AddFileWatcher();
        }
        #endregion

        #endregion
       
        #region Events

        /// <summary>
        /// Deleted handler for the data-folder watcher; e.Name is the path relative to the watched
        /// folder, such as xml\notes.xml for a file in its xml subfolder.
        /// </summary>
        private void chkXmlFiles_Deleted(object sender, FileSystemEventArgs e)
        {
            CheckFileDeletion(e.Name);
        }

        /// <summary>
        /// Runs a restore check for a delete with a bounded retry: on an exception it logs, bumps
        /// intCounter, waits 500 ms and calls itself. Trace: the first attempt fails (counter 1),
        /// the second fails (counter 2), and the third call skips the work because 2 is not below 2
        /// and resets the counter to 0, so there are at most two attempts. A successful attempt
        /// also resets the counter.
        /// </summary>
        private void CheckFileDeletion(string strFileName)
        {
            try
            {
                if (intCounter < 2)
                {
                    System.Threading.Thread.Sleep(1000);
                    bool blnRestore = CheckAllDataFiles();
                    // The check runs for any deleted file, but the event fires only when the
                    // deleted path, lowercased, is exactly xml\notes.xml and a handler is
                    // attached.
                    if (DataRestored != null && strFileName.ToLower() == @"xml\notes.xml")
                    {
                        if (blnRestore == true)
                            DataRestored();
                    }
                }
                intCounter = 0;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                intCounter++;
                System.Threading.Thread.Sleep(500);
                CheckFileDeletion(strFileName);
            } 
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Same object on every call; reading it does not change the file filter, so a caller that
        /// needs a particular set must go through GetInstance.
        /// </summary>
        public static RestoreData Instance { get { return restoreData; } }
        /// <summary>
        /// Sets the shared file filter and returns the one instance. For example,
        /// GetInstance(fileFilter.Notes) followed by CheckAllDataFiles restores the notes files,
        /// and a later GetInstance(fileFilter.Calendar) from elsewhere switches all subsequent
        /// checks, watcher-triggered ones included, to the calendar files.
        /// </summary>
        public static RestoreData GetInstance(fileFilter FileFilter)
        {
            _fileCreationMode = FileFilter;
            return Instance;
        }

        #region FileWatcher

        /// <summary>
        /// Raising watch event of FileSystemWatcher
        /// </summary>
        public void AddFileWatcher()
        {
            try
            {
                // The watched root is the PelnoRexData folder under local application data; when
                // it does not exist nothing is watched and the method returns quietly.
                string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\PelnoRexData";
                if (System.IO.Directory.Exists(appDataFolder))
                {
                    FileSystemWatcher chkXmlFilesDataFolder = new FileSystemWatcher();
                    chkXmlFilesDataFolder = new FileSystemWatcher(appDataFolder.ToLower());

                    // Including subdirectories lets deletes inside the xml subfolder reach the
                    // handlers; event names then carry the subfolder prefix.
                    chkXmlFilesDataFolder.IncludeSubdirectories = true;
                    chkXmlFilesDataFolder.EnableRaisingEvents = true;
                    // Renames are handled like deletes, since a renamed data file no longer exists
                    // under its expected name.
                    chkXmlFilesDataFolder.Renamed += new RenamedEventHandler(chkXmlFiles_Renamed);
                    chkXmlFilesDataFolder.Deleted += new FileSystemEventHandler(chkXmlFiles_Deleted);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Renamed handler: unlike the delete path it checks at once, without the one-second wait
        /// or the retry, and it matches the file's old name, so renaming xml\notes.xml away counts
        /// as losing it.
        /// </summary>
        void chkXmlFiles_Renamed(object sender, RenamedEventArgs e)
        {
            bool blnRestore = CheckAllDataFiles();
            if (DataRestored != null && e.OldName.ToLower() == @"xml\notes.xml")
            {
                if (blnRestore == true)
                    DataRestored();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the default content for a missing file as an XML string. Most types get an empty
        /// DataRoot element; the calendar, provider and users files get seeded records, the notes
        /// file copies the application's sample notes resource, and the time zone file comes from
        /// CommonDataFunctions.GetTimeZoneData.
        /// </summary>
        private string GetFileData(StrFileType File)
        {
            StringBuilder Data = new StringBuilder();
            string dateFormat;
            XmlDataProvider notesProvider;
            switch (File)
            {
                case StrFileType.CalendarsFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot>");
                    // Both LastAppUpdated and LastCalUpdated start at the earliest date the
                    // current culture's calendar supports, written in en-US format so the text
                    // does not depend on the user's locale; for the Gregorian calendar that is
                    // 1/1/0001 12:00:00 AM.
                    DateTime minDT = System.Globalization.CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
                    dateFormat = minDT.ToString(new System.Globalization.CultureInfo("en-US"));
                    //Google
                    Data.Append("<Calendar Id=\"1\" Provider=\"Google\"><Name>IXVEVO BelreRio</Name><URI>www.belrerio.example</URI><LastAppUpdated>" + dateFormat + "</LastAppUpdated><LastCalUpdated>" + dateFormat + "</LastCalUpdated></Calendar>");
                    //Windows
                    Data.Append("<Calendar Id=\"2\" Provider=\"Windows\"><Name>IXVEVO BelreRio</Name><URI>www.belrerio.example</URI><LastAppUpdated>" + dateFormat + "</LastAppUpdated><LastCalUpdated>" + dateFormat + "</LastCalUpdated></Calendar>");
                    Data.Append("</DataRoot>");
                    break;

                case StrFileType.EventAssignedUserFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot></DataRoot>"); ;
                    break;

                case StrFileType.EventsEmailFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot></DataRoot>"); ;
                    break;

                case StrFileType.EventsFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot>");
                    Data.Append("</DataRoot>");
                    break;

                case StrFileType.EventTypesFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot></DataRoot>"); ;
                    break;

                case StrFileType.ListAssignedUserFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot></DataRoot>"); ;
                    break;

                case StrFileType.ListItemFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot></DataRoot>"); ;
                    break;

                case StrFileType.ListsEmailFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot></DataRoot>"); ;
                    break;

                case StrFileType.NotesAssignedUserFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot></DataRoot>"); ;
                    break;

                case StrFileType.NotesEmailFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot></DataRoot>"); ;
                    break;

                case StrFileType.NotesFile:
                    // FindResource throws when the key is not in the application's resources, and
                    // the cast needs the resource to be an XmlDataProvider; a provider whose
                    // Document is null leaves the string empty, so an empty notes file is written.
                    notesProvider = (XmlDataProvider)System.Windows.Application.Current.FindResource("Notes_SampleContent");
                    if (notesProvider != null && notesProvider.Document != null)
                    {
                        Data.Append(notesProvider.Document.InnerXml);
                    }
                    // The relative res path resolves against the process's current directory; the
                    // sample recording overwrites any existing copy and needs AudioPath to exist,
                    // which CheckAllDataFiles ensures before restoring notes in Notes mode.
                    if (System.IO.File.Exists("res/Voice_7.wav"))
                    {
                        System.IO.File.Copy("res/Voice_7.wav", CommonDataFunctions.AudioPath + "\\Voice_7.wav", true);
                    }
                    break;
                case StrFileType.ProviderSettingsFile:                    
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot>");
                    // Seeds provider Ids 1 (Google, with the Gmail SMTP host, used for email
                    // settings) and 2 (Windows, marked for sync); GetUpdatedDataForProvider looks
                    // providers up by these Ids, so changing them here changes what that upgrade
                    // finds.
                    Data.Append("<Provider Id=\"1\" Name=\"Google\" SMTPProvider=\"smtp.gmail.com\" UseForIntCal=\"True\" UserForEmailSetting=\"True\" RequireAuthenication=\"True\" IsDefault=\"True\" IsEnabled=\"True\" IsSynchUse=\"False\"/>");
                    Data.Append("<Provider Id=\"2\" Name=\"Windows\" SMTPProvider=\"\" UseForIntCal=\"True\" UserForEmailSetting=\"False\" RequireAuthenication=\"False\" IsDefault=\"True\" IsEnabled=\"True\" IsSynchUse=\"True\" />");
                    // The "File" choice of the settings screen: sync with an .ics file the user picks.
                    Data.Append("<Provider Id=\"3\" Name=\"File\" SMTPProvider=\"\" UseForIntCal=\"True\" UserForEmailSetting=\"False\" RequireAuthenication=\"False\" IsDefault=\"False\" IsEnabled=\"True\" IsSynchUse=\"False\" />");
                    Data.Append("</DataRoot>");
                    break;
                case StrFileType.ToDoListFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot></DataRoot>"); ;
                    break;
                case StrFileType.UsersFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot>");
                    Data.Append("<User Id=\"1001\" isSameAsIntCal=\"False\" Version=\"2.3.0.1\">");
                    Data.Append("<IsSelected>True</IsSelected>");
                    Data.Append("<UserName></UserName>");
                    Data.Append("<UserpenBrushColor>#FFAB5B00</UserpenBrushColor>");
                    Data.Append("<UserPenSize>10.53</UserPenSize>");
                    Data.Append("<UserPenBrushColor>Blue</UserPenBrushColor>");
                    Data.Append("<UserFont>Segoe Script</UserFont>");
                    Data.Append("<UserNoteBackgroundColor>cars.jpg</UserNoteBackgroundColor>");
                    Data.Append("<UserEmail></UserEmail>");
                    Data.Append("<DefaultWebCam></DefaultWebCam>");
                    Data.Append("<IsFamily>True</IsFamily>");
                    Data.Append("<UserIconImage></UserIconImage>");
                    Data.Append("<EmailSettings>");
                    Data.Append("<EmailSettingsForCalendar isCalSettingEnable=\"True\" isCalSSLEnable=\"True\">");
                    // Both email blocks start with blank provider and credentials and port 587.
                    Data.Append("<Provider></Provider><UserName></UserName><Password></Password><Port>587</Port>");
                    Data.Append("</EmailSettingsForCalendar>");
                    Data.Append("<EmailSettingsForNotes isEmailSettingEnable=\"True\" isSSLEnable=\"True\" isSameAsCalendar=\"False\">");
                    Data.Append("<Provider></Provider><UserName></UserName><Password></Password><Port>587</Port>");
                    Data.Append("</EmailSettingsForNotes></EmailSettings>");
                    Data.Append("<CalendarSettings isSameAsCal=\"False\" isSettingsChanged=\"False\">");
                    Data.Append("<Calendar></Calendar><CalendarUserName></CalendarUserName><CalendarPassword></CalendarPassword>");
                    Data.Append("</CalendarSettings></User>");
                    Data.Append("</DataRoot>");
                    break;
                case StrFileType.UsersEmailFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot></DataRoot>"); ;
                    break;
                
                case StrFileType.DeletedEventsFile:
                    Data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataRoot></DataRoot>"); ;
                    break;

                case StrFileType.TimeZoneFile:
                    // The builder is replaced by the one GetTimeZoneData returns rather than
                    // appended to.
                    Data = CommonDataFunctions.GetTimeZoneData();
                    break; 

            }
            return Data.ToString();
        }

        /// <summary>
        /// Retunn true/false based on whether or not the file was deleted or not
        /// </summary>
        public bool CheckAllDataFiles()
        {
            try
            {
                // Without a chosen filter nothing is created or checked and the call reports
                // false, which also keeps watcher events from restoring anything before
                // GetInstance has run.
                if (_fileCreationMode == fileFilter.Unset)
                    return false;
                    
                bool blnRestore = false;
                //Check for the existance of LC Data Folder
                //LC Xml Path
                string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\PelnoRexData";

                // Each of the first three folders has its own try, so a failure there logs only
                // the message and the later steps still run. Creating the root folder also starts
                // the watcher, since the constructor skips it when the folder was missing.
                try
                {
                    if (!System.IO.Directory.Exists(appDataFolder))
                    {
                        System.IO.Directory.CreateDirectory(appDataFolder);
                        AddDirectorySecurity(appDataFolder);
                        AddFileWatcher();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLogger.AppendToLog(ex.Message);
                }

                try
                {
                    if (!System.IO.Directory.Exists(BelreRio.DAL.Common.CommonDataFunctions.strBelreRioXmlPath))
                    {
                        System.IO.Directory.CreateDirectory(BelreRio.DAL.Common.CommonDataFunctions.strBelreRioXmlPath);
                        AddDirectorySecurity(BelreRio.DAL.Common.CommonDataFunctions.strBelreRioXmlPath);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLogger.AppendToLog(ex.Message);
                }

                try
                {
                    if (!System.IO.Directory.Exists(BelreRio.DAL.Common.CommonDataFunctions.strAppDataPath))
                    {
                        System.IO.Directory.CreateDirectory(BelreRio.DAL.Common.CommonDataFunctions.strAppDataPath);
                        AddDirectorySecurity(BelreRio.DAL.Common.CommonDataFunctions.strAppDataPath);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLogger.AppendToLog(ex.Message);
                }

                //Xml Folder
                if (!System.IO.Directory.Exists(BelreRio.DAL.Common.CommonDataFunctions.strXMLPath))
                {
                    // The xml folder has no try of its own: a failure here reaches the outer
                    // catch, and the whole check returns false without restoring any file.
                    System.IO.Directory.CreateDirectory(BelreRio.DAL.Common.CommonDataFunctions.strXMLPath);
                    AddDirectorySecurity(BelreRio.DAL.Common.CommonDataFunctions.strXMLPath);
                }

                // Notes mode creates the media folders before the notes file because restoring
                // that file copies a recording into AudioPath.
                if (_fileCreationMode == fileFilter.Notes)
                {
                    if (!System.IO.Directory.Exists(CommonDataFunctions.ImagesPath))
                    {
                        System.IO.Directory.CreateDirectory(CommonDataFunctions.ImagesPath);
                        AddDirectorySecurity(CommonDataFunctions.ImagesPath);
                    }
                    if (!System.IO.Directory.Exists(CommonDataFunctions.VideosPath))
                    {
                        System.IO.Directory.CreateDirectory(CommonDataFunctions.VideosPath);
                        AddDirectorySecurity(CommonDataFunctions.VideosPath);
                    }
                    if (!System.IO.Directory.Exists(CommonDataFunctions.AudioPath))
                    {
                        System.IO.Directory.CreateDirectory(CommonDataFunctions.AudioPath);
                        AddDirectorySecurity(CommonDataFunctions.AudioPath);
                    }
                    //Notes
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.ListAssignedUserFile);
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.ListItemFile);
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.NotesAssignedUserFile);
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.NotesFile);
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.ToDoListFile);
                }
                else
                {
                    //Events
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.CalendarsFile);
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.EventAssignedUserFile);
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.EventsFile);
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.EventTypesFile);
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.DeletedEventsFile);
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.ProviderSettingsFile);
                    // This sees only the provider-settings step's own result, which is true both
                    // when the file was already present and when it was just written, so the
                    // provider upgrade runs unless that step threw.
                    if (blnRestore)
                    { 
                        GetUpdatedDataForProvider();
                    }
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.EventsEmailFile);
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.UsersEmailFile);
                    blnRestore = RestoreDataFileIfNotExist(StrFileType.TimeZoneFile);
                    
                }
                // Both modes restore the users file last, and the users upgrade runs whenever this
                // step succeeds, whether or not the file had been missing.
                blnRestore = RestoreDataFileIfNotExist(StrFileType.UsersFile);
                if (blnRestore) {
                    GetUpdatedUsersData();
                }

                // blnRestore is overwritten by every call, so the result is that of the users-file
                // step alone: true when the users file existed or was written, false only if that
                // step threw.
                return blnRestore;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        // Update user element for included attribute version and element calendarsettings frm 2.3
        private void GetUpdatedUsersData()
        {
            CommonDataFunctions commonData = null;

            try
            {
                commonData = CommonDataFunctions.Instance;

                XmlDocument xmlDocument = commonData.LoadXMLFile(CommonDataFunctions.UsersFile);
                if (xmlDocument != null)
                {
                    XmlElement xmlDocElement = xmlDocument.DocumentElement;

                    // The XPath is built by concatenating familyID inside single quotes, so the
                    // match is on the Id attribute's text.
                    XmlElement currentUser = (XmlElement)xmlDocElement.SelectSingleNode("/DataRoot/User[@Id='" +
                        CommonDataFunctions.familyID + "']");
                    if (currentUser != null)
                    {
                        XmlElementEx calenderEx;
                        bool blnVersionExists = false;
                        XmlElementEx XmlDocEx = new XmlElementEx(xmlDocElement);
                        // CheckTagExists is given the document root, not currentUser, so a
                        // CalendarSettings element anywhere in the file lets the upgrade go ahead.
                        if (commonData.CheckTagExists("CalendarSettings", XmlDocEx))
                        {

                            /***************************************
                            * Check for version attribute existance * 
                            ***************************************/
                            if (currentUser.HasAttribute("Version"))
                            {
                                // Check for the value of the version attriute whether [2.3.0.1]
                                string versionValue = currentUser.GetAttribute("Version");
                                blnVersionExists = true;
                                if (versionValue != "2.3.0.1")
                                {
                                    blnVersionExists = false;
                                }
                            }
                            else
                            {
                                XmlAttribute version = xmlDocument.CreateAttribute("Version");
                                version.Value = "2.3.0.1";
                                currentUser.Attributes.Append(version);
                                blnVersionExists = false;

                                // A leading slash makes the XPath search from the document root
                                // even though it is called on currentUser.
                                XmlElement userCalendarSettings = (XmlElement)currentUser.SelectSingleNode("/DataRoot/User[@Id='" +
                                   CommonDataFunctions.familyID + "']/CalendarSettings");
                                calenderEx = new XmlElementEx(userCalendarSettings);
                                if (userCalendarSettings.HasAttribute("isSameAsCal"))
                                {
                                    blnVersionExists = true;
                                    xmlDocument.Save(CommonDataFunctions.UsersFile);
                                }
                            }

                            if (!blnVersionExists)
                            {
                                
                                XmlElement calendarSettings = (XmlElement)currentUser.SelectSingleNode("/DataRoot/User[@Id='" +
                                   CommonDataFunctions.familyID + "']/CalendarSettings");
                                calenderEx = new XmlElementEx(calendarSettings);
                                // The stored calendar password is decrypted with
                                // CommonDataFunctions.key and re-encoded with ProtectData; an
                                // empty password is written back unchanged.
                                string calPassWord = calenderEx.GetFirstElementByTagName("CalendarPassword").InnerText;
                                if (!string.IsNullOrEmpty(calPassWord))
                                    calPassWord = CommonDataFunctions.ProtectData(CommonDataFunctions.DecryptData(CommonDataFunctions.key, calPassWord));
                                calenderEx.GetFirstElementByTagName("CalendarPassword").InnerText = calPassWord;

                                // isSameAsIntCal on the user is added as False only when missing,
                                // whereas isSameAsCal on CalendarSettings is set below in every
                                // case, because Attributes.Append replaces an attribute of the
                                // same name.
                                if (!currentUser.HasAttribute("isSameAsIntCal"))
                                {
                                    XmlAttribute isSameAsCal = xmlDocument.CreateAttribute("isSameAsIntCal");
                                    isSameAsCal.Value = "False";
                                    currentUser.Attributes.Append(isSameAsCal);
                                }

                                XmlAttribute isSameAsIntCal = xmlDocument.CreateAttribute("isSameAsCal");
                                isSameAsIntCal.Value = "False";
                                calendarSettings.Attributes.Append(isSameAsIntCal);

                                // AppendChild on a node that is already a child moves it to the
                                // end of its parent rather than copying it; the same holds for the
                                // email elements and the user element further down.
                                currentUser.AppendChild(calendarSettings);

                                if (commonData.CheckTagExists("EmailSettings", XmlDocEx))
                                {
                                    XmlElement emailSettings = (XmlElement)currentUser.SelectSingleNode("/DataRoot/User[@Id='" +
                                        CommonDataFunctions.familyID + "']/EmailSettings");
                                    if (emailSettings != null)
                                    {
                                        XmlElement emailSettingsCalendar = (XmlElement)emailSettings.SelectSingleNode("/DataRoot/User[@Id='" +
                                            CommonDataFunctions.familyID + "']/EmailSettings/EmailSettingsForCalendar");
                                        if (emailSettingsCalendar != null)
                                        {
                                            // Convert.ToBoolean needs isSameAsIntCal on
                                            // EmailSettingsForCalendar to read True or False; an
                                            // absent attribute gives an empty string, which throws
                                            // and sends the upgrade to the catch before anything
                                            // is saved.
                                            bool isSame = Convert.ToBoolean(emailSettingsCalendar.GetAttribute("isSameAsIntCal"));
                                            XmlElementEx emailSettingsCalEx = new XmlElementEx(emailSettingsCalendar);
                                            string emailUserName = string.Empty, emailPassword = string.Empty;

                                            emailUserName = emailSettingsCalEx.GetFirstElementByTagName("UserName").InnerText;
                                            emailPassword = emailSettingsCalEx.GetFirstElementByTagName("Password").InnerText;
                                            // With no calendar email credentials at all, the
                                            // calendar account's user name and the Gmail SMTP host
                                            // are copied in and the password stays empty;
                                            // otherwise an existing password is re-protected like
                                            // the calendar password and the user name is left as
                                            // it is.
                                            if (string.IsNullOrEmpty(emailUserName) && string.IsNullOrEmpty(emailPassword))
                                            {
                                                emailUserName = calenderEx.GetFirstElementByTagName("CalendarUserName").InnerText;
                                                emailSettingsCalEx.GetFirstElementByTagName("UserName").InnerText = emailUserName;
                                                emailSettingsCalEx.GetFirstElementByTagName("Provider").InnerText = "smtp.gmail.com";
                                            }
                                            else
                                            {
                                                if (!string.IsNullOrEmpty(emailPassword))
                                                    emailPassword = CommonDataFunctions.ProtectData(CommonDataFunctions.DecryptData(CommonDataFunctions.key, emailPassword));
                                            }
                                            
                                            emailSettingsCalEx.GetFirstElementByTagName("Password").InnerText = emailPassword;
                                            // The old isSameAsIntCal flag on this block is dropped
                                            // and replaced by isCalSettingEnable and
                                            // isCalSSLEnable, both True, matching the layout
                                            // GetFileData writes for a new users file.
                                            emailSettingsCalendar.RemoveAttribute("isSameAsIntCal");
                                            XmlAttribute isCalSettingEnable = xmlDocument.CreateAttribute("isCalSettingEnable");
                                            isCalSettingEnable.Value = "True";
                                            emailSettingsCalendar.Attributes.Append(isCalSettingEnable);
                                            XmlAttribute isCalSSLEnable = xmlDocument.CreateAttribute("isCalSSLEnable");
                                            isCalSSLEnable.Value = "True";
                                            emailSettingsCalendar.Attributes.Append(isCalSSLEnable);
                                            emailSettings.AppendChild(emailSettingsCalendar);
                                        }
                                        XmlElement emailSettingsNotes = (XmlElement)emailSettings.SelectSingleNode("/DataRoot/User[@Id='" +
                                            CommonDataFunctions.familyID + "']/EmailSettings/EmailSettingsForNotes");
                                        if (emailSettingsNotes != null)
                                        {
                                            XmlElementEx emailSettingsNotesEx = new XmlElementEx(emailSettingsNotes);
                                            string emailPassword = emailSettingsNotesEx.GetFirstElementByTagName("Password").InnerText;
                                            // The notes email password is re-protected only when
                                            // present; isEmailSettingEnable and isSSLEnable are
                                            // then set to True, replacing any earlier values.
                                            if (!string.IsNullOrEmpty(emailPassword))
                                            {
                                                emailPassword = CommonDataFunctions.ProtectData(CommonDataFunctions.DecryptData(CommonDataFunctions.key, emailPassword));
                                                emailSettingsNotesEx.GetFirstElementByTagName("Password").InnerText = emailPassword;
                                            }
                                            
                                            XmlAttribute isEmailSettingEnable = xmlDocument.CreateAttribute("isEmailSettingEnable");                                            
                                            isEmailSettingEnable.Value = "True";
                                            emailSettingsNotes.Attributes.Append(isEmailSettingEnable);
                                            XmlAttribute isSSLEnable = xmlDocument.CreateAttribute("isSSLEnable");
                                            isSSLEnable.Value = "True";
                                            emailSettingsNotes.Attributes.Append(isSSLEnable);
                                            emailSettings.AppendChild(emailSettingsNotes);
                                            
                                        }

                                        currentUser.AppendChild(emailSettings);
                                        xmlDocElement.AppendChild(currentUser);
                                    }
                                }
                                // The file is saved here only after the full migration; the early
                                // save above covers records that needed just the Version stamp.
                                xmlDocument.Save(CommonDataFunctions.UsersFile);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Update the Provider Settings with the Synchronization required!!
        /// </summary>
        private void GetUpdatedDataForProvider()
        {
            // Adds the Windows provider to a settings file that lacks Provider Id 2. The Google
            // provider (Id 1) gets IsEnabled True and IsSynchUse False, replacing any earlier
            // values, and is moved to the end; then a new Id 2 element with the same attributes as
            // GetFileData's default Windows entry is appended and the file saved. A file that
            // already has Id 2, such as one just written from the defaults, is left untouched.
            CommonDataFunctions commonData = null;
            try
            {
                commonData = CommonDataFunctions.Instance;

                XmlDocument xmlDocument = commonData.LoadXMLFile(CommonDataFunctions.ProviderSettingsFile);
                if (xmlDocument != null)
                {
                    string provider = "2";
                    XmlElement xmlDocElement = xmlDocument.DocumentElement;
                    XmlElement windowsProvider = (XmlElement)xmlDocElement.SelectSingleNode("/DataRoot/Provider[@Id='" + provider + "']");
                    if (windowsProvider == null)
                    {
                        provider = "1";
                        // This expects a Google entry to be present; without one GoogleProvider is
                        // null, and the exception is logged by the catch below with nothing saved.
                        XmlElement GoogleProvider = (XmlElement)xmlDocElement.SelectSingleNode("/DataRoot/Provider[@Id='" + provider + "']");
                        XmlAttribute isEnabled = xmlDocument.CreateAttribute("IsEnabled");
                        isEnabled.Value = "True";
                        GoogleProvider.Attributes.Append(isEnabled);

                        XmlAttribute isSynch = xmlDocument.CreateAttribute("IsSynchUse");
                        isSynch.Value = "False";
                        GoogleProvider.Attributes.Append(isSynch);

                        xmlDocElement.AppendChild(GoogleProvider);

                        XmlNode winProvider = xmlDocument.CreateElement("Provider");
                        XmlAttribute id = xmlDocument.CreateAttribute("Id");
                        id.Value = "2";
                        winProvider.Attributes.Append(id);

                        XmlAttribute name = xmlDocument.CreateAttribute("Name");
                        name.Value = "Windows";
                        winProvider.Attributes.Append(name);

                        XmlAttribute smtpProvider = xmlDocument.CreateAttribute("SMTPProvider");
                        smtpProvider.Value = string.Empty;
                        winProvider.Attributes.Append(smtpProvider);

                        XmlAttribute useForInt = xmlDocument.CreateAttribute("UseForIntCal");
                        useForInt.Value = "True";
                        winProvider.Attributes.Append(useForInt);

                        XmlAttribute userEmail = xmlDocument.CreateAttribute("UserForEmailSetting");
                        userEmail.Value = "False";
                        winProvider.Attributes.Append(userEmail);

                        XmlAttribute authenicate = xmlDocument.CreateAttribute("RequireAuthenication");
                        authenicate.Value = "False";
                        winProvider.Attributes.Append(authenicate);

                        XmlAttribute isDefault = xmlDocument.CreateAttribute("IsDefault");
                        isDefault.Value = "True";
                        winProvider.Attributes.Append(isDefault);

                        XmlAttribute isEnb = xmlDocument.CreateAttribute("IsEnabled");
                        isEnb.Value = "True";
                        winProvider.Attributes.Append(isEnb);

                        XmlAttribute isSynch1 = xmlDocument.CreateAttribute("IsSynchUse");
                        isSynch1.Value = "True";
                        winProvider.Attributes.Append(isSynch1);

                        xmlDocElement.AppendChild(winProvider);

                        xmlDocument.Save(CommonDataFunctions.ProviderSettingsFile);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Adding the Director Security if it does not exist
        /// </summary>
        /// <param name="FileName"></param>
        private void AddDirectorySecurity(string FileName)
        {
            try
            {
                // Grants the current Windows user an Allow rule for FullControl on the given path.
                // The rule is added only when the existing rules are in canonical order, otherwise
                // the ACL is left as it is; the three-argument rule carries no inheritance flags,
                // so it is not inherited by the folder's contents. RestoreDataFileIfNotExist also
                // passes a file path here, and any failure is only logged.
                IdentityReference account = WindowsIdentity.GetCurrent().User;
                System.Security.AccessControl.FileSystemRights rights = System.Security.AccessControl.FileSystemRights.FullControl;
                System.Security.AccessControl.AccessControlType controlType = System.Security.AccessControl.AccessControlType.Allow;
                DirectoryInfo dInfo = new DirectoryInfo(FileName);
                DirectorySecurity dSecurity = dInfo.GetAccessControl();
                if (dSecurity.AreAccessRulesCanonical)
                {
                    dSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(account, rights, controlType));
                    dInfo.SetAccessControl(dSecurity);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Restore the file, it it does not exist & returns value as true
        /// Otherwise  returns false
        /// </summary>
        private bool RestoreDataFileIfNotExist(StrFileType File)
        {
            // Returns true both when the file was already there and when it was written, and false
            // only when something threw, so callers learn about failures rather than restores.
            // Failures are also passed to Common.HandleError.
            bool blnRestore = true;
            try
            {
                if (CheckFilePath(GetFilePath(File)))
                {

                    string _fileName = GetFilePath(File);
                    // Setting the attributes to Normal clears flags such as read-only or hidden on
                    // the existing file.
                    UpdateFilePermissions(_fileName, System.IO.FileAttributes.Normal);
                    // The time zone file is the only one checked for staleness; the test is a
                    // case-sensitive substring match on the full path.
                    if (_fileName.Contains("TimeZone"))
                    {
                        XmlTextReader textDoc = new XmlTextReader(_fileName);
                        // With no resolver, DTDs or external entities referenced by the file are
                        // not fetched while it loads.
                        textDoc.XmlResolver = null;
                        XmlDocument xml = new XmlDocument();
                        xml.Load(textDoc);
                        textDoc.Close();

                        XmlElement xmlDocElement = xml.DocumentElement;
                        // The absolute /DataRoot path finds the root only when the root element is
                        // named DataRoot; any other root makes the file count as stale.
                        xmlDocElement = (XmlElement)xmlDocElement.SelectSingleNode("/DataRoot");
                        if (xmlDocElement != null)
                        {
                            string value = xmlDocElement.GetAttribute("Version").ToString();
                            // A file whose DataRoot lacks Version (GetAttribute gives an empty
                            // string) or carries any value other than
                            // CommonDataFunctions.strVersion is deleted. It is not rewritten in
                            // this call and the method still returns true; a later check with the
                            // Calendar filter, such as one the watcher starts for this delete,
                            // writes it again from GetTimeZoneData.
                            if (value == string.Empty || value != CommonDataFunctions.strVersion)
                            {
                                System.IO.File.Delete(_fileName);
                            }
                        }
                        else
                        {
                            System.IO.File.Delete(_fileName);
                        }
                    }
                }
                else
                {
                    // FileMode.Create makes a new file, truncating one that appeared in the
                    // meantime; StreamWriter writes the text as UTF-8 without a byte-order mark.
                    FileStream fStream = new FileStream(GetFilePath(File), FileMode.Create); //FileOpen FileStream to Write
                    StreamWriter sWriter = new StreamWriter(fStream);
                    sWriter.Write(GetFileData(File));
                    sWriter.Close();
                    fStream.Close();
                    sWriter.Dispose();
                    fStream.Dispose();
                    // The new file then gets the same full-control rule for the current user,
                    // through the helper used for folders.
                    AddDirectorySecurity(GetFilePath(File));
                }
                
                blnRestore = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                blnRestore = false;
                Common.HandleError(ex, String.Empty, this, true, false, false);
            }
            return blnRestore;
        }

        /// <summary>
        /// Check for the Existance of file in the Directory
        /// </summary>
        /// <param name="Path"></param>
        /// <returns>Returns true if the file exists in the specified path</returns>
        private bool CheckFilePath(string Path)
        {
            // File.Exists returns false for a null or empty path, a directory or a path that
            // cannot be accessed, so each of those counts as a missing file.
            if (System.IO.File.Exists(Path))
                return true;
            return false;
        }

        /// <summary>
        /// Set Access to allow all
        /// </summary>
        public void UpdateFilePermissions(string FileName, System.IO.FileAttributes NewPermissions)
        {
            // Replaces the file's attribute flags, such as read-only or hidden, with the given
            // set; it does not touch the access control list, skips a missing file and only logs
            // errors.
            try
            {
                if (CheckFilePath(FileName))
                {
                    System.IO.File.SetAttributes(FileName, NewPermissions);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Get the File Path for the given Type
        /// </summary>
        /// <param name="FileType"></param>
        /// <returns></returns>
        private string GetFilePath(StrFileType FileType)
        {
            // Maps each file type to a path held by CommonDataFunctions; a type with no case here,
            // such as ListsEmailFile or NotesEmailFile, gets null.
            string _filePath = null;
            switch (FileType)
            {
                case StrFileType.CalendarsFile:
                    _filePath = CommonDataFunctions.CalendarsFile;
                    break;
                case StrFileType.EventAssignedUserFile:
                    _filePath = CommonDataFunctions.EventsAssignedUserFile;
                    break;
                case StrFileType.EventsEmailFile:
                    _filePath = CommonDataFunctions.EventsEmailFile;
                    break;
                case StrFileType.EventsFile:
                    _filePath = CommonDataFunctions.EventsFile;
                    break;
                case StrFileType.EventTypesFile:
                    _filePath = CommonDataFunctions.EventTypeFile;
                    break;
                case StrFileType.ListAssignedUserFile:
                    _filePath = CommonDataFunctions.ListAssignedUserFile;
                    break;
                case StrFileType.ListItemFile:
                    _filePath = CommonDataFunctions.ListItemFile;
                    break;
                case StrFileType.NotesAssignedUserFile:
                    _filePath = CommonDataFunctions.NotesAssignedUserFile;
                    break;
                case StrFileType.NotesFile:
                    _filePath = CommonDataFunctions.NotesFile;
                    break;
                case StrFileType.ProviderSettingsFile:
                    _filePath = CommonDataFunctions.ProviderSettingsFile;
                    break;
                case StrFileType.ToDoListFile:
                    _filePath = CommonDataFunctions.ListFile;
                    break;
                case StrFileType.UsersFile:
                    _filePath = CommonDataFunctions.UsersFile;
                    break;
                case StrFileType.UsersEmailFile:
                    _filePath = CommonDataFunctions.UsersEmailFile;
                    break;
                case StrFileType.DeletedEventsFile:
                    _filePath = CommonDataFunctions.DeletedEventsFile;
                    break;
                case StrFileType.TimeZoneFile:
                    _filePath = CommonDataFunctions.TimeZoneFile;
                    break;
            }
            return _filePath;
        }

        #endregion
        #endregion
    }
}

/*
 * Reads and writes the XML files that hold provider settings, users, user e-mail addresses and
 * each user's mail and calendar settings, all through one shared instance. Each public method
 * loads a fresh XmlDocument through the shared CommonDataFunctions helper, finds nodes under
 * /DataRoot, edits them and saves the whole file back, so nothing is cached between calls.
 * Exceptions are caught and logged through ExceptionLogger, and the method then returns false,
 * null or nothing. GetUserDetails calls GetProviderSettings to list the calendars to sync with,
 * and that call can itself rewrite the provider file. The mail and calendar setters all act on the
 * user whose Id is CommonDataFunctions.familyID, and stored passwords pass through ProtectData on
 * write and UnprotectData on read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BelreRio.Objects;
using BelreRio.DAL.Common;
using System.Windows.Media;
using LorvoVan.BLL;
using LorvoVan.Common;
using System.Threading;

namespace BelreRio.DAL.User
{
    /// <summary>
    /// Holds no document state: its only fields are the shared instance and the helper, so every
    /// method works from what is on disk at the moment it is called.
    /// </summary>
    public class UserInteraction
    {
        /// <summary>
        /// Created by the static initializer, so Instance never returns null and no second object
        /// can exist because the constructor is private.
        /// </summary>
        private static UserInteraction userInteraction = new UserInteraction();
        /// <summary>
        /// Helper that loads the XML files and checks for child tags; every method below goes
        /// through it, and it is captured once when the singleton is built.
        /// </summary>
        CommonDataFunctions common = CommonDataFunctions.Instance;

        private UserInteraction()
        {
        }

        /// <summary>
        /// Returns the object built by the static initializer, so no locking is needed here.
        /// </summary>
        public static UserInteraction Instance
        {
            get
            {
                return userInteraction;
            }
        }

        /// <summary>
        /// Reads a True/False attribute; a missing or empty one reads as false.
        /// </summary>
        private static bool ReadBoolAttribute(XmlElement elem, string name)
        {
            // GetAttribute returns an empty string, never null, for an absent attribute, and
            // IsNullOrEmpty catches that before Convert.ToBoolean; any other text that is not True
            // or False (in any case, surrounding spaces allowed) throws FormatException to the
            // caller.
            string value = elem.GetAttribute(name);
            return !string.IsNullOrEmpty(value) && Convert.ToBoolean(value);
        }


        #region ProviderSettings



        /// <summary>
        /// Builds one ProviderSettingsObject per /DataRoot/Provider element, in document order. Id
        /// must be an integer and each boolean attribute must hold True or False, because
        /// Convert.ToBoolean throws FormatException on an empty string; one bad entry makes the
        /// whole call log and return null. Reading can also write: a disabled provider whose name
        /// contains Google is reported as enabled and triggers a save of the provider file.
        /// </summary>
        public List<ProviderSettingsObject> GetProviderSettings()
        {
            try
            {
                // A null document from LoadXMLFile gives the caller null, not an empty list.
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.ProviderSettingsFile);
                if (doc == null)
                    return null;

                bool updateProviders = false;
                XmlElement root = doc.DocumentElement;

                // The XPath is absolute, so it matches Provider elements directly under a DataRoot
                // document element no matter which node it is called on.
                XmlNodeList nl = root.SelectNodes("/DataRoot/Provider");
                // No Provider elements also gives null, so callers must treat null as "no
                // providers" in every case.
                if (nl != null && nl.Count > 0)
                {
                    List<ProviderSettingsObject> lstProvider = new List<ProviderSettingsObject>();
                    for (int i = 0; i < nl.Count; i++)
                    {
                        ProviderSettingsObject obj = new ProviderSettingsObject();
                        XmlElement xelm = (XmlElement)nl.Item(i);
                        obj.ProviderId = Convert.ToInt32(xelm.GetAttribute("Id"));
                        obj.ProviderName = xelm.GetAttribute("Name");
                        obj.ProviderSMTPSetting = xelm.GetAttribute("SMTPProvider");
                        // Attribute names must match the file exactly as spelled here, including
                        // UserForEmailSetting and RequireAuthenication.
                        obj.UseForEmailSetting = Convert.ToBoolean(xelm.GetAttribute("UserForEmailSetting"));
                        obj.UseForIntCal = Convert.ToBoolean(xelm.GetAttribute("UseForIntCal"));
                        obj.RequireAuthenication = Convert.ToBoolean(xelm.GetAttribute("RequireAuthenication"));
                        obj.IsDefault = Convert.ToBoolean(xelm.GetAttribute("IsDefault"));
                        obj.IsEnabled = Convert.ToBoolean(xelm.GetAttribute("IsEnabled"));

                        // Contains is ordinal and case-sensitive, so only names containing Google
                        // with that capital G are forced on. The returned object shows IsEnabled
                        // true at once, and updateProviders records that the file still says
                        // False.
                        if (obj.IsEnabled == false && obj.ProviderName.Contains("Google"))
                        {
                            obj.IsEnabled = true;
                            updateProviders = true;
                        }

                        obj.IsSynchUse = Convert.ToBoolean(xelm.GetAttribute("IsSynchUse"));
                        obj.ProviderFilePath = xelm.GetAttribute("MappedFilePath");
                        obj.ProviderPhysicalFilePath = xelm.GetAttribute("FilePath");
                        lstProvider.Add(obj);
                    }
                    // The write happens after the loop, so the file is saved once however many
                    // entries were forced on. doc is dropped because
                    // EnableGoogleCalendarSynchronization loads and saves its own copy; the list
                    // already built is not reread.
                    if (updateProviders)
                    {
                        doc = null;
                        EnableGoogleCalendarSynchronization();

                    }

                    return lstProvider;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Any conversion or load failure ends here, so a single malformed Provider element
                // hides every provider from callers.
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Reloads the provider file, sets IsEnabled to True on the Provider element whose Id
        /// attribute is 1, and saves. Nothing happens when the file or that element is absent. A
        /// failed save is logged by its message only and not rethrown, so GetProviderSettings still
        /// returns its list.
        /// </summary>
        private void EnableGoogleCalendarSynchronization()
        {
            XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.ProviderSettingsFile);
            if (doc != null)
            {
                string id = "1";
                XmlElement root = doc.DocumentElement;
                // The Id is compared as text inside the XPath predicate, so the attribute must
                // read exactly 1 (not 01) to match.
                XmlElement selxml = (XmlElement)root.SelectSingleNode("/DataRoot/Provider[@Id='" + id + "']");
                if (selxml != null)
                {
                    selxml.SetAttribute("IsEnabled", "True");

                    try
                    {
                        doc.Save(CommonDataFunctions.ProviderSettingsFile);
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.AppendToLog(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the Provider Setings of internet calender already added to a file. The Provider to be udpated is determined based on given ProviderId
        /// </summary>
        /// <param name="ProviderId"></param>
        /// <returns>Returns Boolean value if Provider is successfully updated or not</returns>
        public bool UpdateProviderSetting(int ProviderId, bool IsSynchEnable)
        {
            try
            {
                // Walks every child of the document element and rewrites IsSynchUse on each, so
                // only elements with the chosen Id can keep sync on. Example with Ids 1, 2, 3: (2,
                // true) leaves 2 True and 1 and 3 False; (2, false) or (0, anything) leaves all
                // False. A null document, a child that is not an element (the as cast yields null)
                // or a non-integer Id throws, and the method logs and returns false without
                // saving.
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.ProviderSettingsFile);
                XmlElement root = doc.DocumentElement;

                foreach (XmlNode node in root)
                {
                    XmlElement elm = node as XmlElement;
                    XmlElementEx eEx = new XmlElementEx(elm);
                    if (ProviderId == 0)
                        elm.SetAttribute("IsSynchUse", false.ToString());
                    else if (Convert.ToInt32(elm.GetAttribute("Id")) == ProviderId)
                        elm.SetAttribute("IsSynchUse", IsSynchEnable.ToString());
                    else
                        elm.SetAttribute("IsSynchUse", false.ToString());
                }

                // All flags are written in one save, and only after every element was updated.
                doc.Save(CommonDataFunctions.ProviderSettingsFile);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Updates the provider as the two-argument form does, then stores the calendar file's
        /// physical path and the path the file browser shows for it on that provider.
        /// </summary>
        /// <returns>Returns Boolean value if Provider is successfully updated or not</returns>
        public bool UpdateProviderSetting(int ProviderId, bool IsSynchEnable, string FilePath, string MappedFilePath)
        {
            // Runs the two-argument update first, which loads and saves the file itself, then
            // loads it again to add the paths, so the file is written twice; if the first step
            // fails nothing more is written and false comes back.
            try
            {
                if (!UpdateProviderSetting(ProviderId, IsSynchEnable))
                    return false;
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.ProviderSettingsFile);
                // When no Provider has this Id, the sync flags from the first step stay saved, no
                // paths are stored, and the method still returns true.
                XmlElement elm = (XmlElement)doc.DocumentElement.SelectSingleNode("/DataRoot/Provider[@Id='" + ProviderId + "']");
                if (elm != null)
                {
                    // SetAttribute escapes the values itself, so path text is stored exactly as
                    // given.
                    elm.SetAttribute("FilePath", FilePath);
                    elm.SetAttribute("MappedFilePath", MappedFilePath);
                    doc.Save(CommonDataFunctions.ProviderSettingsFile);
                }
                return true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }
        #endregion


        #region User

        /// <summary>
        /// Appends a new User element with the given Id and nine child elements built as one markup
        /// string, then saves the users file; returns false when the file does not load or objUser
        /// is null. Nothing here checks for an existing User with the same Id; UpdateUserDetails
        /// calls this only when its own lookup finds none. UserFont is not written, so
        /// GetUserDetails falls back to Arial for a new user.
        /// </summary>
        public bool AddUser(UserObject objUser)
        {
            try
            {
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.UsersFile);
                if (doc != null && objUser != null)
                {
                    XmlElement root = doc.DocumentElement;
                    XmlElement xltUser = doc.CreateElement("User");
                    XmlAttribute attr = doc.CreateAttribute("Id");
                    // The Id is stored as given; readers format an integer into their XPath and
                    // compare it as text, so only a plain decimal form such as 5 is found again.
                    attr.Value = objUser.Id;
                    xltUser.SetAttributeNode(attr);
                    // ImageSource.ToString gives the text that GetUserDetails later hands to
                    // ImageSourceConverter to rebuild the icon; a null icon is stored as an empty
                    // element.
                    string UserIcon = (objUser.Icon == null ? string.Empty : objUser.Icon.ToString());
                    // Values are joined into InnerXml; the name and e-mail are escaped first so
                    // that they stay plain text.
                    xltUser.InnerXml = "<IsSelected>" + objUser.IsSelected.ToString() + "</IsSelected>" +
                                        "<UserName>" + System.Security.SecurityElement.Escape(objUser.Name) + "</UserName>" +
                                        "<UserpenBrushColor>" + objUser.PenBrushColor + "</UserpenBrushColor>" +
                                        "<UserPenSize>" + objUser.PenSize + "</UserPenSize>" +
                                        "<UserNoteBackgroundColor>" + objUser.NoteBackground + "</UserNoteBackgroundColor>" +
                                        "<UserEmail>" + System.Security.SecurityElement.Escape(objUser.Email) + "</UserEmail>" +
                                        "<DefaultWebCam>" + objUser.DefaultWebCam + "</DefaultWebCam>" +
                                        "<IsFamily>" + objUser.IsFamily.ToString() + "</IsFamily>" +
                                        "<UserIconImage>" + UserIcon + "</UserIconImage>";

                    // The new user goes last among DataRoot's children. The file is saved only
                    // after the markup parsed, so a value that does not parse throws earlier,
                    // leaves the file untouched and returns false.
                    root.AppendChild(xltUser);
                    doc.Save(CommonDataFunctions.UsersFile);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }

        }

        /// <summary>
        /// Rebuilds a UserObject from the User element with this Id, returning null when the file
        /// does not load, no such user exists or any step throws. Each child value falls back to a
        /// default when its tag is absent: empty strings, false, pen size 10.0 and font Arial. It
        /// also calls GetProviderSettings, so reading a user may rewrite the provider file, then
        /// reads CalendarSettings, the first calendar and notes mail entries, and the icon. Stored
        /// passwords go through UnprotectData before being returned.
        /// </summary>
        public UserObject GetUserDetails(int UserId)
        {
            try
            {
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.UsersFile);
                if (doc == null)
                    return null;

                XmlElement root = doc.DocumentElement;

                // UserId is formatted into the predicate and compared as text with the Id
                // attribute, so 7 matches Id="7" but not Id="07".
                XmlNode user = root.SelectSingleNode("/DataRoot/User[@Id='" + UserId + "']");
                XmlElement userElement = (XmlElement)user;
                if (userElement != null)
                {
                    XmlElementEx eExUserElement = new XmlElementEx(userElement);
                    UserObject objUser = new UserObject();
                    objUser.Id = userElement.GetAttribute("Id");
                    // Each nested conditional has the same shape: if the tag exists and its text
                    // is non-null, use the converted text, else the default. An element's
                    // InnerText is never null, so the default applies only when the tag is absent
                    // or, for the booleans, when the text is empty; other non-boolean text throws.
                    objUser.IsSelected = common.CheckTagExists("IsSelected", eExUserElement) ? eExUserElement.GetFirstElementByTagName("IsSelected").InnerText != null ? (eExUserElement.GetFirstElementByTagName("IsSelected").InnerText != null && eExUserElement.GetFirstElementByTagName("IsSelected").InnerText != string.Empty ? Convert.ToBoolean(eExUserElement.GetFirstElementByTagName("IsSelected").InnerText) : false) : false : false;
                    objUser.Name = common.CheckTagExists("UserName", eExUserElement) ? eExUserElement.GetFirstElementByTagName("UserName").InnerText != null ? eExUserElement.GetFirstElementByTagName("UserName").InnerText : string.Empty : string.Empty;
                    objUser.PenBrushColor = common.CheckTagExists("UserpenBrushColor", eExUserElement) ? eExUserElement.GetFirstElementByTagName("UserpenBrushColor").InnerText != null ? eExUserElement.GetFirstElementByTagName("UserpenBrushColor").InnerText : string.Empty : string.Empty;
                    // ConvertStringToPosition turns the stored text, as written by AddUser or
                    // SaveUserNoteColorSettings, into the double pen size; 10.0 is used only when
                    // the tag is absent.
                    objUser.PenSize = common.CheckTagExists("UserPenSize", eExUserElement) ? eExUserElement.GetFirstElementByTagName("UserPenSize").InnerText != null ? common.ConvertStringToPosition(eExUserElement.GetFirstElementByTagName("UserPenSize").InnerText) : 10.0 : 10.0;
                    // No other method in this class but SaveUserNoteColorSettings writes UserFont,
                    // so users show Arial until it has run.
                    objUser.FontFamily = common.CheckTagExists("UserFont", eExUserElement) ? eExUserElement.GetFirstElementByTagName("UserFont").InnerText != null ? eExUserElement.GetFirstElementByTagName("UserFont").InnerText : "Arial" : "Arial";
                    objUser.NoteBackground = common.CheckTagExists("UserNoteBackgroundColor", eExUserElement) ? eExUserElement.GetFirstElementByTagName("UserNoteBackgroundColor").InnerText != null ? eExUserElement.GetFirstElementByTagName("UserNoteBackgroundColor").InnerText : string.Empty : string.Empty;
                    objUser.DefaultWebCam = common.CheckTagExists("DefaultWebCam", eExUserElement) ? eExUserElement.GetFirstElementByTagName("DefaultWebCam").InnerText != null ? eExUserElement.GetFirstElementByTagName("DefaultWebCam").InnerText : string.Empty : string.Empty;
                    objUser.IsFamily = common.CheckTagExists("IsFamily", eExUserElement) ? eExUserElement.GetFirstElementByTagName("IsFamily").InnerText != null && eExUserElement.GetFirstElementByTagName("IsFamily").InnerText != "" ? Convert.ToBoolean(eExUserElement.GetFirstElementByTagName("IsFamily").InnerText) : false : false;
                    
                    // For web calendar settings
                    List<string> lstProviders = new List<string>();
                    List<ProviderSettingsObject> lstUserProvider = new List<ProviderSettingsObject>();
                    // Only providers that are both enabled and marked IsSynchUse are named in
                    // CalendarsToSyncWith; after UpdateProviderSetting has run, only providers
                    // with the Id it was given can qualify. A null provider list yields an empty
                    // list here, not null.
                    lstUserProvider = GetProviderSettings();
                    if (lstUserProvider != null && lstUserProvider.Count > 0)
                    {
                        foreach (ProviderSettingsObject obj in lstUserProvider)
                        {
                            if (obj.IsEnabled && obj.IsSynchUse)
                            {
                                lstProviders.Add(obj.ProviderName);
                            }
                        }
                    }
                    objUser.CalendarsToSyncWith = lstProviders;

                    // When CalendarSettings exists, its isSameAsCal attribute must hold True or
                    // False: an absent attribute reads as an empty string, Convert.ToBoolean
                    // throws, and the whole call returns null. isSettingsChanged, by contrast,
                    // falls back to false when empty.
                    if (common.CheckTagExists("CalendarSettings", eExUserElement))
                    {
                        XmlElement elemcSettings = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + UserId + "']/CalendarSettings");
                        objUser.IsSameAsInternetCalendar = Convert.ToBoolean(elemcSettings.GetAttribute("isSameAsCal"));

                        if (!string.IsNullOrEmpty(elemcSettings.GetAttribute("isSettingsChanged").ToString()))
                            objUser.IsSettingsChanged = Convert.ToBoolean(elemcSettings.GetAttribute("isSettingsChanged"));
                        else
                            objUser.IsSettingsChanged = false;

                        objUser.InternetCalendar = common.CheckTagExists("Calendar", eExUserElement) ? eExUserElement.GetFirstElementByTagName("Calendar").InnerText != null && eExUserElement.GetFirstElementByTagName("Calendar").InnerText != string.Empty ? eExUserElement.GetFirstElementByTagName("Calendar").InnerText : string.Empty : string.Empty;
                        objUser.InternetCalUserName = common.CheckTagExists("CalendarUserName", eExUserElement) ? eExUserElement.GetFirstElementByTagName("CalendarUserName").InnerText != null && eExUserElement.GetFirstElementByTagName("CalendarUserName").InnerText != string.Empty ? eExUserElement.GetFirstElementByTagName("CalendarUserName").InnerText : string.Empty : string.Empty;
                        objUser.InternetCalPassword = common.CheckTagExists("CalendarPassword", eExUserElement) ? eExUserElement.GetFirstElementByTagName("CalendarPassword").InnerText != null && eExUserElement.GetFirstElementByTagName("CalendarPassword").InnerText != string.Empty ? eExUserElement.GetFirstElementByTagName("CalendarPassword").InnerText : string.Empty : string.Empty;
                        // An empty stored password stays empty; only non-empty text goes through
                        // UnprotectData, matching SaveCalendarSettings, which protects only
                        // non-empty input.
                        if (!string.IsNullOrEmpty(objUser.InternetCalPassword))
                        {
                            objUser.InternetCalPassword = CommonDataFunctions.UnprotectData(objUser.InternetCalPassword);
                        }
                    }
                    else
                    {
                        // Without CalendarSettings the calendar values are cleared;
                        // IsSameAsInternetCalendar is not set in this branch and keeps the value
                        // UserObject starts with.
                        objUser.InternetCalendar = string.Empty;
                        objUser.InternetCalPassword = string.Empty;
                        objUser.InternetCalUserName = string.Empty;
                        objUser.IsSettingsChanged = false;
                    }

                    // The two flags below make the first EmailSettingsForCalendar and the first
                    // EmailSettingsForNotes win, and later entries of the same name are ignored.
                    // Every child is cast to XmlElement before its name is checked.
                    XmlElement eEmail = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + UserId + "']/EmailSettings");
                    if (eEmail != null)
                    {
                        XmlNodeList nlEmail = eEmail.ChildNodes;
                        if (nlEmail != null && nlEmail.Count > 0)
                        {
                            bool isCalendarEmailExist = false;
                            bool isUserEmailExist = false;
                            for (int i = 0; i < nlEmail.Count; i++)
                            {
                                XmlElement elemEmail = (XmlElement)nlEmail.Item(i);
                                XmlElementEx eExEmail = new XmlElementEx(elemEmail);
                                if (elemEmail.Name == "EmailSettingsForCalendar")
                                {
                                    if (!isCalendarEmailExist)
                                    {
                                        isCalendarEmailExist = true;
                                        objUser.CalendarUserNameforMail = common.CheckTagExists("UserName", eExEmail) ? eExEmail.GetFirstElementByTagName("UserName").InnerText != null && eExEmail.GetFirstElementByTagName("UserName").InnerText != string.Empty ? eExEmail.GetFirstElementByTagName("UserName").InnerText : string.Empty : string.Empty;
                                        objUser.CalendarUserPassword = common.CheckTagExists("Password", eExEmail) ? eExEmail.GetFirstElementByTagName("Password").InnerText != null && eExEmail.GetFirstElementByTagName("Password").InnerText != string.Empty ? eExEmail.GetFirstElementByTagName("Password").InnerText : string.Empty : string.Empty;
                                        objUser.CalendarProvider = common.CheckTagExists("Provider", eExEmail) ? eExEmail.GetFirstElementByTagName("Provider").InnerText != null && eExEmail.GetFirstElementByTagName("Provider").InnerText != string.Empty ? eExEmail.GetFirstElementByTagName("Provider").InnerText : string.Empty : string.Empty;
                                        objUser.CalendarPort = common.CheckTagExists("Port", eExEmail) ? eExEmail.GetFirstElementByTagName("Port").InnerText != null && eExEmail.GetFirstElementByTagName("Port").InnerText != string.Empty ? eExEmail.GetFirstElementByTagName("Port").InnerText : string.Empty : string.Empty;

                                        // Both attributes are optional: SaveCalendarSettings
                                        // writes isCalSSLEnable and SetEnableFieldForCalendar
                                        // writes isCalSettingEnable, and ReadBoolAttribute reads
                                        // each as false until it is written.
                                        objUser.IsCalEmailSettingEnable = ReadBoolAttribute(elemEmail, "isCalSettingEnable");
                                        objUser.IsCalSSLEnable = ReadBoolAttribute(elemEmail, "isCalSSLEnable");
                                        if (!string.IsNullOrEmpty(objUser.CalendarUserPassword))
                                        {
                                            objUser.CalendarUserPassword = CommonDataFunctions.UnprotectData(objUser.CalendarUserPassword);
                                        }
                                    }
                                }

                                if (elemEmail.Name == "EmailSettingsForNotes")
                                {
                                    if (!isUserEmailExist)
                                    {
                                        isUserEmailExist = true;
                                        objUser.UserNameForMail = common.CheckTagExists("UserName", eExEmail) ? eExEmail.GetFirstElementByTagName("UserName").InnerText != null && eExEmail.GetFirstElementByTagName("UserName").InnerText != string.Empty ? eExEmail.GetFirstElementByTagName("UserName").InnerText : string.Empty : string.Empty;
                                        objUser.Password = common.CheckTagExists("Password", eExEmail) ? eExEmail.GetFirstElementByTagName("Password").InnerText != null && eExEmail.GetFirstElementByTagName("Password").InnerText != string.Empty ? eExEmail.GetFirstElementByTagName("Password").InnerText : string.Empty : string.Empty;
                                        objUser.Provider = common.CheckTagExists("Provider", eExEmail) ? eExEmail.GetFirstElementByTagName("Provider").InnerText != null && eExEmail.GetFirstElementByTagName("Provider").InnerText != string.Empty ? eExEmail.GetFirstElementByTagName("Provider").InnerText : string.Empty : string.Empty;
                                        objUser.Port = common.CheckTagExists("Port", eExEmail) ? eExEmail.GetFirstElementByTagName("Port").InnerText != null && eExEmail.GetFirstElementByTagName("Port").InnerText != string.Empty ? eExEmail.GetFirstElementByTagName("Port").InnerText : string.Empty : string.Empty;

                                        // SaveUserEmailSettings writes only isSameAsCalendar, so
                                        // isEmailSettingEnable and isSSLEnable read as false
                                        // unless the file already holds them.
                                        objUser.IsSameAsCalendarSetting = ReadBoolAttribute(elemEmail, "isSameAsCalendar");
                                        objUser.IsNotesEmailSettingEnable = ReadBoolAttribute(elemEmail, "isEmailSettingEnable");
                                        objUser.IsSSLEnable = ReadBoolAttribute(elemEmail, "isSSLEnable");

                                        if (!string.IsNullOrEmpty(objUser.Password))
                                        {
                                            objUser.Password = CommonDataFunctions.UnprotectData(objUser.Password);
                                        }
                                    }
                                }

                            }

                            // These resets run only when EmailSettings has children; with no
                            // EmailSettings at all the properties keep the values UserObject
                            // starts with. An absent calendar mail entry also resets
                            // IsSameAsInternetCalendar, which was read from CalendarSettings
                            // above.
                            if (!isCalendarEmailExist)
                            {
                                objUser.CalendarUserNameforMail = string.Empty;
                                objUser.CalendarUserPassword = string.Empty;
                                objUser.CalendarProvider = string.Empty;
                                objUser.CalendarPort = string.Empty;
                                objUser.IsSameAsInternetCalendar = false;
                            }
                            if (!isUserEmailExist)
                            {
                                objUser.UserNameForMail = string.Empty;
                                objUser.Password = string.Empty;
                                objUser.Provider = string.Empty;
                                objUser.Port = string.Empty;
                                objUser.IsSameAsCalendarSetting = false;
                            }
                        }
                    }

                    ImageSourceConverter convert = new ImageSourceConverter();
                    // The icon text, written by AddUser or UpdateUserDetails from
                    // ImageSource.ToString, is handed to ImageSourceConverter; blank text gives a
                    // null icon, and if the converter throws the whole call returns null.
                    if (common.CheckTagExists("UserIconImage", eExUserElement) && eExUserElement.GetFirstElementByTagName("UserIconImage").InnerText != null)
                    {
                        objUser.Icon = null;
                        if (eExUserElement.GetFirstElementByTagName("UserIconImage").InnerText.Trim() != string.Empty)
                        {
                            objUser.Icon = (ImageSource)convert.ConvertFrom(eExUserElement.GetFirstElementByTagName("UserIconImage").InnerText);
                        }
                    }
                    else
                    {
                        objUser.Icon = null;
                    }

                    return objUser;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }


        /// <summary>
        /// Updates only the UserName and UserIconImage children of an existing user, creating
        /// either child when absent, and leaves every other stored setting alone. When no User has
        /// this Id it falls back to AddUser, which writes the full element from the object. User.Id
        /// must parse as an integer, otherwise Convert.ToInt32 throws and false is returned.
        /// </summary>
        public bool UpdateUserDetails(UserObject User)
        {
            try
            {
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.UsersFile);
                if (doc != null && User != null)
                {
                    XmlElement root = doc.DocumentElement;
                    XmlNode user = root.SelectSingleNode("/DataRoot/User[@Id='" + Convert.ToInt32(User.Id) + "']");
                    XmlElement userElement = (XmlElement)user;
                    XmlElementEx eExUserElement = new XmlElementEx(userElement);
                    if (userElement != null)
                    {
                        // UserName is set through InnerText, so the DOM escapes the name and it
                        // stays text; the icon below goes through InnerXml as in AddUser.
                        if (common.CheckTagExists("UserName", eExUserElement))
                            eExUserElement.GetFirstElementByTagName("UserName").InnerText = User.Name;
                        else
                        {
                            XmlNode node = doc.CreateElement("UserName");
                            node.InnerText = User.Name;
                            userElement.AppendChild(node);
                        }


                        // A null icon leaves an empty element, which GetUserDetails reads back as
                        // a null icon.
                        if (common.CheckTagExists("UserIconImage", eExUserElement))
                            eExUserElement.GetFirstElementByTagName("UserIconImage").InnerXml = (User.Icon == null ? string.Empty : User.Icon.ToString());
                        else
                        {
                            XmlNode iconNode = doc.CreateElement("UserIconImage");
                            iconNode.InnerXml = (User.Icon == null ? string.Empty : User.Icon.ToString());
                            userElement.AppendChild(iconNode);
                        }

                        doc.Save(CommonDataFunctions.UsersFile);

                        return true;
                    }

                    // Reached only when the lookup found nothing; AddUser loads the file again
                    // itself, so this copy of the document is discarded unsaved.
                    return AddUser(User);
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }

        }

        /// <summary>
        /// Stores the four note appearance values on an existing user, creating each child that is
        /// absent, and saves once. Returns false when the user is not found; a file that fails to
        /// load makes DocumentElement throw, which also ends in false. Each value is assigned as
        /// InnerXml and so parsed as markup; plain colour names or numbers such as 3.5 pass through
        /// unchanged.
        /// </summary>
        public bool SaveUserNoteColorSettings(int UserId, string PenColor, string PenSize, string NoteBackground, string Font)
        {
            try
            {
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.UsersFile);
                XmlElement root = doc.DocumentElement;
                XmlNode user = root.SelectSingleNode("/DataRoot/User[@Id='" + UserId + "']");
                XmlElement userElement = (XmlElement)user;
                if (userElement != null)
                {
                    XmlElementEx eExUserElement = new XmlElementEx(userElement);

                    if (common.CheckTagExists("UserpenBrushColor", eExUserElement))
                        eExUserElement.GetFirstElementByTagName("UserpenBrushColor").InnerXml = PenColor;
                    else
                    {
                        XmlNode node = doc.CreateElement("UserpenBrushColor");
                        node.InnerXml = PenColor;
                        userElement.AppendChild(node);
                    }

                    if (common.CheckTagExists("UserPenSize", eExUserElement))
                        eExUserElement.GetFirstElementByTagName("UserPenSize").InnerXml = PenSize;
                    else
                    {
                        XmlNode node = doc.CreateElement("UserPenSize");
                        node.InnerXml = PenSize;
                        userElement.AppendChild(node);
                    }

                    if (common.CheckTagExists("UserNoteBackgroundColor", eExUserElement))
                        eExUserElement.GetFirstElementByTagName("UserNoteBackgroundColor").InnerXml = NoteBackground;
                    else
                    {
                        XmlNode node = doc.CreateElement("UserNoteBackgroundColor");
                        node.InnerXml = NoteBackground;
                        userElement.AppendChild(node);
                    }

                    // No other method in this class writes UserFont, so this is where it first
                    // appears for a user.
                    if (common.CheckTagExists("UserFont", eExUserElement))
                        eExUserElement.GetFirstElementByTagName("UserFont").InnerXml = Font;
                    else
                    {
                        XmlNode node = doc.CreateElement("UserFont");
                        node.InnerXml = Font;
                        userElement.AppendChild(node);
                    }


                    // All four children are saved in a single write after every change succeeded.
                    doc.Save(CommonDataFunctions.UsersFile);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Removes the user with this Id from the users file and returns true, or false when there
        /// is no such user or anything throws. If the removed user was the selected one, selection
        /// first moves to the user whose Id is CommonDataFunctions.familyID. E-mail addresses kept
        /// for this Id in the separate user e-mail file are not touched.
        /// </summary>
        public bool DeleteUser(int UserId)
        {
            try
            {
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.UsersFile);
                XmlElement root = doc.DocumentElement;
                XmlElement user = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + UserId + "']");
                if (user != null)
                {
                    // IsSelected is a child element written with bool.ToString ("True").
                    if (user["IsSelected"] != null && user["IsSelected"].InnerText.ToLower() == "true")
                    {
                        // If the family user is absent or has no IsSelected child, the indexer
                        // yields null and the assignment throws, so nothing is removed or saved.
                        // Deleting the family user itself marks it selected and then removes it.
                        XmlElement defaultUser = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + CommonDataFunctions.familyID + "']");
                        defaultUser["IsSelected"].InnerText = bool.TrueString;
                    }
                    root.RemoveChild(user);
                    doc.Save(CommonDataFunctions.UsersFile);
                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }

        }

        /// <summary>
        /// Lists the Email values of one user from the separate user e-mail file, in document
        /// order. It returns null, not an empty list, when the file does not load, the user has no
        /// entry or the entry holds no Email elements. GetElementsByTagName searches all
        /// descendants of the user element, not only direct children.
        /// </summary>
        public List<string> GetEmailAddresses(int UserId)
        {
            try
            {
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.UsersEmailFile);
                if (doc == null)
                    return null;

                XmlElement root = doc.DocumentElement;
                XmlElement user = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + UserId + "']");
                List<string> lst = new List<string>();
                if (user != null)
                {
                    string strEmail = string.Empty;
                    XmlNodeList nl = user.GetElementsByTagName("Email");
                    if (nl.Count > 0)
                    {
                        for (int i = 0; i < nl.Count; i++)
                        {
                            strEmail = nl.Item(i).InnerText;
                            lst.Add(strEmail);
                        }

                        return lst;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }

        }

        public bool DeleteEmailAddress(string strEmailAddress, int UserId)
        {
            try
            {
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.UsersEmailFile);
                XmlElement root = doc.DocumentElement;
                bool isUserRemoved = false;

                XmlElement usernode = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + UserId + "']");
                if (usernode != null)
                {
                    string strEmail = string.Empty;

                    XmlNodeList nl = usernode.GetElementsByTagName("Email");
                    if (nl.Count > 0)
                    {
                        for (int i = 0; i < nl.Count; i++)
                        {
                            XmlElement email = (XmlElement)nl.Item(i);
                            strEmail = email.InnerText;
                            if (strEmailAddress.CompareTo(strEmail) == 0)
                            {
                                usernode.RemoveChild(email);
                                // An IOException on save is logged and the save is tried once more
                                // after a two-second wait; a second failure reaches the outer
                                // catch and the method returns false although the node was already
                                // removed in memory.
                                try
                                {
                                    doc.Save(CommonDataFunctions.UsersEmailFile);
                                }
                                catch (System.IO.IOException ex)
                                {
                                    ExceptionLogger.AppendToLog("Error Writing File" + ex.ToString());

                                    Thread.Sleep(2000);

                                    doc.Save(CommonDataFunctions.UsersEmailFile);
                                }
                                isUserRemoved = true;
                                break;
                            }
                        }

                        return isUserRemoved;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }

        }

        /// <summary>
        /// Adds strEmail to this user's list in the user e-mail file, creating the User entry if
        /// needed. Returns true when the address was added, and false when it was already there,
        /// strEmail is empty, UserId is 0, the file does not load or the save fails twice. Example:
        /// a user holding a@x and b@x who saves b@x finds the match, adds nothing, still saves the
        /// file and gets false; saving c@x appends a third Email and returns true.
        /// </summary>
        public bool SaveEmailaddress(string strEmail, int UserId)
        {
            try
            {
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.UsersEmailFile);

                // UserId 0 is refused, so no User with Id 0 is ever created here.
                if (doc != null && strEmail != string.Empty && UserId != 0)
                {
                    bool isWriteRequired = true;

                    XmlElement root = doc.DocumentElement;
                    XmlElement userelement;
                    userelement = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + UserId + "']");

                    if (userelement != null)
                    {
                        XmlElementEx eExUserelement = new XmlElementEx(userelement);
                        string strEmailAddress = string.Empty;

                        XmlNodeList emailnode = userelement.GetElementsByTagName("Email");
                        for (int i = 0; i < emailnode.Count; i++)
                        {
                            XmlElement email = (XmlElement)emailnode.Item(i);
                            strEmailAddress = email.InnerText;
                            // Same culture-sensitive, case-sensitive comparison as
                            // DeleteEmailAddress, so an address differing only in case is added as
                            // a separate entry.
                            if (strEmail.CompareTo(strEmailAddress) == 0)
                            {
                                isWriteRequired = false;
                                break;
                            }
                        }

                        if (isWriteRequired)
                        {
                            XmlNode emailaddress = doc.CreateElement("Email");
                            // InnerText escapes the address; the new-user branch below escapes it
                            // explicitly because it builds markup.
                            emailaddress.InnerText = strEmail;
                            userelement.AppendChild(emailaddress);
                        }
                    }
                    else
                    {
                        // A new user is appended at the end of DataRoot with the address as its
                        // only Email; isWriteRequired stays true, so this path returns true.
                        root = doc.DocumentElement;
                        userelement = doc.CreateElement("User");
                        XmlAttribute attr = doc.CreateAttribute("Id");
                        attr.Value = UserId.ToString();
                        userelement.SetAttributeNode(attr);
                        userelement.InnerXml = "<Email>" + System.Security.SecurityElement.Escape(strEmail) + "</Email>";
                        root.AppendChild(userelement);
                    }

                    // The file is saved in both branches, even when nothing changed, with the same
                    // single retry after two seconds as DeleteEmailAddress.
                    try
                    {
                        doc.Save(CommonDataFunctions.UsersEmailFile);
                    }
                    catch (System.IO.IOException ex)
                    {
                        ExceptionLogger.AppendToLog("Error Writing File" + ex.ToString());

                        Thread.Sleep(2000);

                        doc.Save(CommonDataFunctions.UsersEmailFile);
                    }
                    return isWriteRequired;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }

        }


        #region Webcalendar settings

        /// <summary>
        /// Stores the notes mail account for the family user (CommonDataFunctions.familyID) in
        /// EmailSettings/EmailSettingsForNotes, creating either element when absent, and saves.
        /// Returns false when familyID is 0, the file does not load or that user is absent. When
        /// boolUseCalendarSettings is true and the entry exists, only isSameAsCalendar changes and
        /// the stored account fields stay; a new entry always receives all four fields. A non-empty
        /// password goes through ProtectData before it is written.
        /// </summary>
        public bool SaveUserEmailSettings(bool boolUseCalendarSettings, string strUserName, string strPassword, string strProvider, string strPort)
        {
            try
            {
                int userid = CommonDataFunctions.familyID;
                if (userid != 0)
                {
                    XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.UsersFile);
                    if (doc != null)
                    {
                        XmlElement root = doc.DocumentElement;
                        XmlElement userelement;
                        userelement = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + userid + "']");

                        if (userelement != null)
                        {
                            XmlElementEx eExUserelement = new XmlElementEx(userelement);

                            if (common.CheckTagExists("EmailSettings", eExUserelement))
                            {
                                XmlNodeList emailnode = userelement.GetElementsByTagName("EmailSettings");
                                if (emailnode != null)
                                {
                                    // Only the first EmailSettings element is searched, and each
                                    // of its children is cast to XmlElement.
                                    XmlNodeList xnl = emailnode[0].ChildNodes;
                                    bool isUserEmailSettingFound = false;
                                    for (int i = 0; i < xnl.Count; i++)
                                    {
                                        XmlElement email = (XmlElement)xnl.Item(i);
                                        if (email.Name == "EmailSettingsForNotes")
                                        {
                                            isUserEmailSettingFound = true;
                                            email.SetAttribute("isSameAsCalendar", boolUseCalendarSettings.ToString());

                                            // Breaking out here leaves the stored provider, user
                                            // name, password and port unchanged in the file.
                                            if (boolUseCalendarSettings)
                                                break;

                                            if (!string.IsNullOrEmpty(strPassword))
                                            {
                                                strPassword = CommonDataFunctions.ProtectData(strPassword);
                                            }

                                            XmlElementEx eExemail = new XmlElementEx(email);
                                            // The user name goes through InnerText and is escaped;
                                            // provider, password and port go through InnerXml and
                                            // are parsed as markup, as in the new-entry branches
                                            // where only the user name is escaped.
                                            eExemail.GetFirstElementByTagName("Provider").InnerXml = strProvider;
                                            eExemail.GetFirstElementByTagName("UserName").InnerText = strUserName;
                                            eExemail.GetFirstElementByTagName("Password").InnerXml = strPassword;
                                            eExemail.GetFirstElementByTagName("Port").InnerXml = strPort;
                                            break;
                                        }
                                    }
                                    if (!isUserEmailSettingFound)
                                    {
                                        // The new entry joins the existing EmailSettings, and
                                        // appending that EmailSettings to the user again moves it
                                        // to be the user's last child, since AppendChild first
                                        // removes a node already in the tree.
                                        XmlElement emailsetting = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + userid + "']/EmailSettings");
                                        XmlElement childNode = doc.CreateElement("EmailSettingsForNotes");

                                        XmlAttribute attr = doc.CreateAttribute("isSameAsCalendar");
                                        attr.Value = boolUseCalendarSettings.ToString();
                                        childNode.SetAttributeNode(attr);
                                        if (!string.IsNullOrEmpty(strPassword))
                                        {
                                            strPassword = CommonDataFunctions.ProtectData(strPassword);
                                        }
                                        // The new entry gets only isSameAsCalendar; GetUserDetails
                                        // reads the absent isEmailSettingEnable and isSSLEnable as
                                        // false.
                                        childNode.InnerXml = "<Provider>" + strProvider + "</Provider><UserName>" + System.Security.SecurityElement.Escape(strUserName) + "</UserName><Password>" + strPassword + "</Password><Port>" + strPort + "</Port>";
                                        emailsetting.AppendChild(childNode);
                                        userelement.AppendChild(emailsetting);
                                    }
                                }
                            }
                            else
                            {
                                // With no EmailSettings yet, a fresh container holding just the
                                // notes entry is appended to the user.
                                XmlElement emailsetting = doc.CreateElement("EmailSettings");
                                XmlElement childNode = doc.CreateElement("EmailSettingsForNotes");

                                XmlAttribute attr = doc.CreateAttribute("isSameAsCalendar");
                                attr.Value = boolUseCalendarSettings.ToString();
                                childNode.SetAttributeNode(attr);
                                if (!string.IsNullOrEmpty(strPassword))
                                {
                                    strPassword = CommonDataFunctions.ProtectData(strPassword);
                                }
                                childNode.InnerXml = "<Provider>" + strProvider + "</Provider><UserName>" + System.Security.SecurityElement.Escape(strUserName) + "</UserName><Password>" + strPassword + "</Password><Port>" + strPort + "</Port>";
                                emailsetting.AppendChild(childNode);
                                userelement.AppendChild(emailsetting);
                            }

                            // Every path that reaches here saves once, including the early break
                            // when only isSameAsCalendar changed.
                            doc.Save(CommonDataFunctions.UsersFile);
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Saves the calendar mail account and the internet calendar settings for the family user
        /// in one write. The first half fills EmailSettings/EmailSettingsForCalendar, always
        /// replacing all four fields and setting isCalSSLEnable; the second half fills
        /// CalendarSettings. Both passwords go through ProtectData when non-empty. Returns false
        /// when familyID is 0, the file does not load or the family user is absent;
        /// isCalSettingEnable is left to SetEnableFieldForCalendar.
        /// </summary>
        public bool SaveCalendarSettings(string strInternetCalendar, string strInternetCalUserName, string strInternetCalPassword, bool boolIsSameAsCalendar, string strUserName, string strPassword, string strProvider, string strPort, bool boolIsSSLEnable, bool boolSettingsChanged)
        {
            try
            {
                int userid = CommonDataFunctions.familyID;
                if (userid != 0)
                {
                    XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.UsersFile);
                    if (doc != null)
                    {
                        XmlElement root = doc.DocumentElement;
                        XmlElement userelement;
                        userelement = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + userid + "']");

                        if (userelement != null)
                        {
                            // For Email Account Setting

                            XmlElementEx eExUserelement = new XmlElementEx(userelement);
                            if (common.CheckTagExists("EmailSettings", eExUserelement))
                            {
                                XmlNodeList emailnode = userelement.GetElementsByTagName("EmailSettings");
                                if (emailnode != null)
                                {
                                    XmlNodeList xnl = emailnode[0].ChildNodes;
                                    bool isCalendarEmailSettingFound = false;
                                    for (int i = 0; i < xnl.Count; i++)
                                    {
                                        XmlElement email = (XmlElement)xnl.Item(i);
                                        if (email.Name == "EmailSettingsForCalendar")
                                        {
                                            isCalendarEmailSettingFound = true;
                                            email.SetAttribute("isCalSSLEnable", boolIsSSLEnable.ToString());
                                            XmlElementEx eExemail = new XmlElementEx(email);
                                            // strPassword is protected in whichever branch runs,
                                            // and the loop breaks after the one match, so it is
                                            // never protected twice.
                                            if (!string.IsNullOrEmpty(strPassword))
                                            {
                                                strPassword = CommonDataFunctions.ProtectData(strPassword);
                                            }
                                            eExemail.GetFirstElementByTagName("Provider").InnerXml = strProvider;
                                            eExemail.GetFirstElementByTagName("UserName").InnerText = strUserName;
                                            eExemail.GetFirstElementByTagName("Password").InnerXml = strPassword;
                                            eExemail.GetFirstElementByTagName("Port").InnerXml = strPort;
                                            break;
                                        }
                                    }
                                    // As in SaveUserEmailSettings, the new entry joins the
                                    // existing container and the container is moved to the end of
                                    // the user's children.
                                    if (!isCalendarEmailSettingFound)
                                    {
                                        XmlElement emailsetting = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + userid + "']/EmailSettings");
                                        XmlElement childNode = doc.CreateElement("EmailSettingsForCalendar");
                                        if (!string.IsNullOrEmpty(strPassword))
                                        {
                                            strPassword = CommonDataFunctions.ProtectData(strPassword);
                                        }


                                        XmlAttribute attr = doc.CreateAttribute("isCalSSLEnable");
                                        attr.Value = boolIsSSLEnable.ToString();
                                        childNode.SetAttributeNode(attr);

                                        childNode.InnerXml = "<Provider>" + strProvider + "</Provider><UserName>" + System.Security.SecurityElement.Escape(strUserName) + "</UserName><Password>" + strPassword + "</Password><Port>" + strPort + "</Port>";
                                        emailsetting.AppendChild(childNode);
                                        userelement.AppendChild(emailsetting);
                                    }

                                }
                            }
                            else
                            {
                                XmlElement emailsetting = doc.CreateElement("EmailSettings");
                                XmlElement childNode = doc.CreateElement("EmailSettingsForCalendar");
                                if (!string.IsNullOrEmpty(strPassword))
                                {
                                    strPassword = CommonDataFunctions.ProtectData(strPassword);
                                }

                                XmlAttribute attr = doc.CreateAttribute("isCalSSLEnable");
                                attr.Value = boolIsSSLEnable.ToString();
                                childNode.SetAttributeNode(attr);

                                childNode.InnerXml = "<Provider>" + strProvider + "</Provider><UserName>" + System.Security.SecurityElement.Escape(strUserName) + "</UserName><Password>" + strPassword + "</Password><Port>" + strPort + "</Port>";
                                emailsetting.AppendChild(childNode);
                                userelement.AppendChild(emailsetting);
                            }

                            // For Calendar Setting
                            if (!string.IsNullOrEmpty(strInternetCalPassword))
                            {
                                strInternetCalPassword = CommonDataFunctions.ProtectData(strInternetCalPassword);
                            }
                            // The presence of CalendarSettings on the family user decides between
                            // updating it and creating it.
                            if (common.CheckTagExists("CalendarSettings", eExUserelement))
                            {
                                XmlElement calsetting = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + userid + "']/CalendarSettings");
                                // bool.ToString writes True or False, the only values
                                // GetUserDetails can read back for isSameAsCal.
                                calsetting.SetAttribute("isSameAsCal", boolIsSameAsCalendar.ToString());
                                calsetting.SetAttribute("isSettingsChanged", boolSettingsChanged.ToString());
                                // When the calendar is marked the same, the stored calendar, user
                                // name and password stay as they were and only the two flags
                                // change. Example: isSameAsCal false writes all three values; true
                                // writes none of them.
                                if (!boolIsSameAsCalendar)
                                {
                                    eExUserelement.GetFirstElementByTagName("Calendar").InnerText = strInternetCalendar;
                                    eExUserelement.GetFirstElementByTagName("CalendarUserName").InnerText = strInternetCalUserName;
                                    eExUserelement.GetFirstElementByTagName("CalendarPassword").InnerXml = strInternetCalPassword;
                                }
                            }
                            else
                            {
                                // A new CalendarSettings always receives all three values, even
                                // when boolIsSameAsCalendar is true.
                                XmlElement calsetting = doc.CreateElement("CalendarSettings");
                                XmlAttribute attr = doc.CreateAttribute("isSameAsCal");
                                attr.Value = boolIsSameAsCalendar.ToString();
                                calsetting.SetAttributeNode(attr);

                                XmlAttribute attr1 = doc.CreateAttribute("isSettingsChanged");
                                attr1.Value = boolSettingsChanged.ToString();
                                calsetting.SetAttributeNode(attr1);

                                // This is built as InnerXml; the calendar and user name are
                                // escaped so that they stay plain text.
                                calsetting.InnerXml = "<Calendar>" + System.Security.SecurityElement.Escape(strInternetCalendar) + "</Calendar><CalendarUserName>" + System.Security.SecurityElement.Escape(strInternetCalUserName) + "</CalendarUserName><CalendarPassword>" + strInternetCalPassword + "</CalendarPassword>";
                                userelement.AppendChild(calsetting);
                            }

                            // The e-mail half and the calendar half are saved together, so an
                            // exception in either leaves the file as it was.
                            doc.Save(CommonDataFunctions.UsersFile);
                            return true;
                        }

                        return false;
                    }

                    return false;
                }

                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Sets isCalSettingEnable on the family user's first EmailSettingsForCalendar entry, the
        /// flag GetUserDetails reads as IsCalEmailSettingEnable. The file is saved and true
        /// returned even when the user, EmailSettings or that entry is absent and nothing changed;
        /// false comes only when familyID is 0, the file does not load, or something throws.
        /// </summary>
        public bool SetEnableFieldForCalendar(bool IsEnabled)
        {
            try
            {
                int userid = CommonDataFunctions.familyID;
                if (userid != 0)
                {
                    XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.UsersFile);
                    if (doc != null)
                    {
                        XmlElement root = doc.DocumentElement;
                        XmlElement userelement;
                        userelement = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + userid + "']");

                        if (userelement != null)
                        {
                            XmlElementEx eExUserelement = new XmlElementEx(userelement);
                            if (common.CheckTagExists("EmailSettings", eExUserelement))
                            {
                                XmlNodeList emailnode = userelement.GetElementsByTagName("EmailSettings");
                                if (emailnode != null)
                                {
                                    XmlNodeList xnl = emailnode[0].ChildNodes;

                                    for (int i = 0; i < xnl.Count; i++)
                                    {
                                        XmlElement email = (XmlElement)xnl.Item(i);
                                        if (email.Name == "EmailSettingsForCalendar")
                                        {
                                            // Stored as True or False, which ReadBoolAttribute
                                            // parses.
                                            email.SetAttribute("isCalSettingEnable", IsEnabled.ToString());
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // Saved even when no calendar entry was found, leaving the file as loaded.
                        doc.Save(CommonDataFunctions.UsersFile);
                        return true;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes isSettingsChanged on the family user's CalendarSettings, the same flag
        /// SaveCalendarSettings sets and GetUserDetails reads as IsSettingsChanged. There is no
        /// return value: a zero familyID or unloadable file does nothing, an absent
        /// CalendarSettings still saves the unchanged file, and errors are only logged.
        /// </summary>
        public void SetSettingsChangedParameter(bool HasSettingChanged)
        {
            try
            {
                int userid = CommonDataFunctions.familyID;
                if (userid != 0)
                {

                    XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.UsersFile);
                    if (doc != null)
                    {
                        XmlElement root = doc.DocumentElement;
                        XmlElement calsetting;
                        calsetting = (XmlElement)root.SelectSingleNode("/DataRoot/User[@Id='" + userid + "']/CalendarSettings");
                        if (calsetting != null)
                            calsetting.SetAttribute("isSettingsChanged", HasSettingChanged.ToString());

                        doc.Save(CommonDataFunctions.UsersFile);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }


        #endregion

        #endregion
    }
}

/*
 * Holds one mail or calendar provider's settings as a data record and passes reads and updates of
 * those records to the UserInteraction data-layer singleton. ProviderSettingsClass adds only error
 * handling: each method logs any exception and answers null or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using LorvoVan.Common;

namespace LorvoVan.BLL
{
    /// <summary>
    /// Flags say whether the provider serves the internet calendar, email sending, authentication,
    /// default choice, enabled state and synchronisation; nothing here keeps them consistent with
    /// each other.
    /// </summary>
    public class ProviderSettingsObject
    {
        private int _providerId;
        private string _providerName;
        private string _providerSMTPSetting;
        private bool _useForIntCal;
        private bool _userForEmailSetting;
        private bool _requireAuthenication;
        private bool _isDefault;
        private bool _isEnabled;
        private bool _isSynchUse;
        private string _providerFilePath;
        private string _providerPhysicalFilePath;

        public int ProviderId
        {
            get { return _providerId; }
            set { _providerId = value; }
        }

        public string ProviderName
        {
            get { return _providerName; }
            set { _providerName = value; }
        }

        public string ProviderSMTPSetting
        {
            get { return _providerSMTPSetting; }
            set { _providerSMTPSetting = value; }
        }

        public bool UseForIntCal
        {
            get { return _useForIntCal; }
            set { _useForIntCal = value; }
        }

        public bool UseForEmailSetting
        {
            // Backed by _userForEmailSetting, the one field whose name differs from its property.
            get { return _userForEmailSetting; }
            set { _userForEmailSetting = value; }
        }

        public bool RequireAuthenication
        {
            get { return _requireAuthenication; }
            set { _requireAuthenication = value; }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { _isDefault = value; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

        public bool IsSynchUse
        {
            get { return _isSynchUse; }
            set { _isSynchUse = value; }
        }

        /// <summary>
        /// The calendar file of the "File" provider, as the file browser shows its path.
        /// </summary>
        public string ProviderFilePath
        {
            get { return _providerFilePath; }
            set { _providerFilePath = value; }
        }

        /// <summary>
        /// The physical path of the same file (a library's file lies in its save folder).
        /// </summary>
        public string ProviderPhysicalFilePath
        {
            get { return _providerPhysicalFilePath; }
            set { _providerPhysicalFilePath = value; }
        }
    }

    public class ProviderSettingsClass
    {
        /// <summary>
        /// Obtained once per instance from the data layer's shared Instance.
        /// </summary>
        private BelreRio.DAL.User.UserInteraction objUser = BelreRio.DAL.User.UserInteraction.Instance;

        /// <summary>
        /// Returns null when the data layer throws, so callers can tell a failure from an empty
        /// provider list; the list built first is replaced by the data layer's result.
        /// </summary>
        public List<ProviderSettingsObject> GetProviderSettings()
        {
            try
            {
                List<ProviderSettingsObject> lstProviderSettings = new List<ProviderSettingsObject>();
                lstProviderSettings = objUser.GetProviderSettings();
                return lstProviderSettings;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// False means either that the data layer reported no update or that it threw; the caller
        /// cannot tell the two apart.
        /// </summary>
        public Boolean UpdateProviderSetting(int Id , bool IsSynchEnable)
        {
            try
            {
                return objUser.UpdateProviderSetting(Id, IsSynchEnable);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// As the two-argument form, and stores the calendar file's physical and shown paths on
        /// the provider.
        /// </summary>
        public Boolean UpdateProviderSetting(int Id, bool IsSynchEnable, string path, string mappedPath)
        {
            try
            {
                // Both paths go to the data layer together with the sync flag in one call; errors
                // are logged and reported as false, as in the shorter form.
                return objUser.UpdateProviderSetting(Id, IsSynchEnable, path, mappedPath);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }
    }

}

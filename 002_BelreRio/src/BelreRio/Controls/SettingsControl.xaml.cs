/*
 * Drives a settings screen whose controls come from its control template: on the first Loaded it
 * looks each named part up, wires its handlers, reads the stored user and provider settings into
 * the fields and builds the sync-provider combo box. Each edit of an email or calendar credential
 * field reruns a check that compares the text with the loaded UserObject and sets shared
 * authentication flags, and those flags decide whether the login and Done buttons are enabled. The
 * login buttons queue an SMTP login check on the dispatcher and report the result through the
 * shared error control. An advanced overlay edits server, port and SSL and copies its values back
 * to the main fields. Done saves settings and the provider choice and raises SettingDone_Clicked,
 * Cancel rolls back an unsaved file choice and raises SettingCancel_Clicked, and both then clear
 * the form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Threading;
using System.Globalization;
using System.Resources;
using System.Windows.Input;
using System.Windows.Controls;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Reflection.Emit;

using BelreRio.Classes;
using BelreRio.DAL.Common;
using BelreRio.CommonControls;
using BelreRio.Objects;
using LorvoVan.Common;
using LorvoVan.BLL;

namespace BelreRio.Controls
{
    public partial class SettingsControl : UserControl
    {

        #region private Variables

        public delegate void SettingDone();
        public delegate void SettingCancel();
        /// <summary>
        /// Both events are raised near the end of btnDone_Click and btnCancel_Click, after
        /// Common.IsSettingsOpened is cleared and before ClearControls empties the fields, so a
        /// subscriber still sees the values that were on screen.
        /// </summary>
        public event SettingDone SettingDone_Clicked;
        public event SettingCancel SettingCancel_Clicked;

        /// <summary>
        /// Supplies the provider list to both combo boxes and to FillDetails for the file path, and
        /// receives the chosen provider on Done through UpdateProviderSetting.
        /// </summary>
        private ProviderSettingsClass objProviderClass = new ProviderSettingsClass();
        /// <summary>
        /// Created in InitializeControls, not here, so it stays null until the first Loaded has
        /// run; FillDetails loads objUser through it and btnDone_Click saves calendar and email
        /// settings through it.
        /// </summary>
        private UserClass objUserClass;
        /// <summary>
        /// Runs the SMTP login check for both the calendar and the email account, given server,
        /// port, address and password; it is also created in InitializeControls.
        /// </summary>
        private MailToGoogle objSendMailClass;
        private CommonDataFunctions objCommon = CommonDataFunctions.Instance;
        /// <summary>
        /// Snapshot of the stored settings: FillDetails replaces it and ClearControls swaps in an
        /// empty object. The change checks compare field text against it, and credentials that
        /// still equal the stored ones count as authenticated without a new login.
        /// _btnDoneAdvance_Click also writes the chosen server and SSL flag into it, and
        /// btnDone_Click saves them from here.
        /// </summary>
        private UserObject objUser = new UserObject();

        private Button _btnDone, _btnCancel, _btnGoogleLogin, _btnLogin;
        /// <summary>
        /// Each flag is set while a field shows a stored or just-verified user name. The first edit
        /// that moves that name away clears the matching password, and the flag then drops to false
        /// so that later edits keep whatever password is typed.
        /// </summary>
        private bool _IsCalSettingChangeFirstTime,_IsEmailSettingChangeFirstTime, _IsEmailSettingChangeFirstTimeAdvance;
        /// <summary>
        /// True while stored email credentials are incomplete or the form was just cleared.
        /// ChecksForEmailLogin reads it, together with _IsChbCheckedByUser, to decide whether it
        /// may tick 'same as' on its own; a user click on the checkbox sets it to false.
        /// </summary>
        private bool _IsSettingLoadedFirstTime = true;
        private TextBox _txtCalUserName, _txtEmailUserName, _txtEmailPort,_txtFocus;
        public ErrorMessage _uc_ErrorControl;
        private CustomizedPasswordBox _pbxCalPassword, _pbxEmailPassword;
        private Grid _grdMain;
        private CheckBox _chbSameAsIntCal;
        /// <summary>
        /// Default port, used when a port field is left empty or rejected;
        /// PerformGoogleAuthenication also parses it with Convert.ToInt32 for the calendar login.
        /// googleDomain is appended to a calendar user name that has no '@'.
        /// </summary>
        private string googlePort = "587";
        private string googleDomain = "@gmail.com";
        private ComboBox _cmbSynchOption;
        private StackPanel _spnlCheckForWindowsSynch, _spnlCheck;
        private Grid _grdContainerGoogle, _grdContainerEmail;
        private CheckBox _chbSynchWithWindows;
        /// <summary>
        /// Each flag holds when its credentials are empty, equal the stored ones, or passed the
        /// last login check, and the Done buttons are enabled from them. Calendar and both email
        /// flags start true, so a form opened on stored values can be confirmed before anything is
        /// typed.
        /// </summary>
        private bool _IsAuthenticationSucceededForCal = true, _IsChbCheckedByUser, _IsAuthenticationSuceededForEmail = true, _IsAuthenticationSuceededForAdvanceEmail = true;
        private TextBlock _tblCredentials;
        private Window _wnd;
        
        /// <summary>
        /// Set by a failed email login and cleared by a failed calendar login, so that
        /// Common_HandleOkOnError knows which user name field should get focus back after the
        /// message is dismissed.
        /// </summary>
        private bool _IsAuthenticationFailsForEmail = false;
        /// <summary>
        /// While false, EnableDisableCalControls won't copy email credentials into empty calendar
        /// fields. Unchecking 'same as' clears it and a user click on the checkbox sets it again.
        /// </summary>
        private bool _IsCalSettingLoad = true;
        /// <summary>
        /// Makes Settings_Loaded run its setup once per load. Settings_Unloaded removes the
        /// handlers and resets this flag, so the next Loaded looks the parts up and subscribes
        /// again.
        /// </summary>
        private bool hasLoaded;

        #endregion

        #region About Window Parameters

        private Button _btnOk, btnAbout;
        private TextBlock _tblVersion;
        public Grid _grdContainerAbouts;
        public Rectangle _TransparentBG;
        public ContentControl _conAbout;

        #endregion

        #region Advance Setting

        private Button _btnAdvance;
        public Rectangle _TransparentBGAdvance;
        public ContentControl _conAdvanceSetting;
        private Button _btnDoneAdvance, _btnCancelAdvance;
        private ComboBox _cmbAdvanceSetting;
        private TextBlock _tblEmailGoogleDesc;
            
        
        //advance setting controls
        private TextBox _txtEmailUsernameAdvance,_txtPort;
        private Button _btnUseDefault;
        private CustomizedPasswordBox _pbxEmailPasswordAdvance;
        private TextBox _txtSMTP;
        private Button _btnAdvanceLogin;
        private CheckBox _chbSSL;
        private TextBlock _tblEmailDesc;
        private Grid _grdHeadingGoogle, _grdHeadingEmail;
        private Border _brdEmail, _brdContainerBorder;
        #endregion

        #region Advanced File Setting

        private TextBlock _tblAdvanceHeading;
        /// <summary>
        /// Embedded folder picker that btnBrowse_Click shows in the space of the file fields; its
        /// static OnCloseFileBrowser event hands the chosen path back to
        /// FileBrowser_OnCloseFileBrowser.
        /// </summary>
        public FileBrowser uc_FileBrowser;
        private Border brdFile;
        private TextBlock tblLocation;
        private Button btnBrowse;
        private TextBlock tblFilePath;
        private Grid grdContainer;
        private TextBlock tblFileInstText;
        private Grid grdFile;

        #endregion

        #region Constructor

        /// <summary>
        /// <para>Class constructor.</para>
        /// <remarks>This function is used to initilize the component.</remarks>
        /// </summary>
        public SettingsControl()
        {
            InitializeComponent();
            // Wiring waits for Loaded and is undone on Unloaded, so handlers on the static Common
            // and FileBrowser events and on the host window are attached only while the screen is
            // in the visual tree.
            this.Loaded += new RoutedEventHandler(Settings_Loaded);
            this.Unloaded += new RoutedEventHandler(Settings_Unloaded);
        }

        #endregion

        #region Settings Control methods

        /// <summary>
        /// <para>This function is called when control is loaded.</para>
        /// </summary>
        /// <param name="sender">Object which raises the event.</param>
        /// <param name="e">Arguments of the event.</param>
        private void Settings_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!hasLoaded)
                {
                    // Window.GetWindow finds a window only once the control sits in a window's
                    // tree, which holds by the time Loaded fires; SetHandles subscribes to
                    // _wnd.KeyUp, so _wnd has to be set before it runs.
                    _wnd = Window.GetWindow(this);
                    // Controls come from the control template, so they can only be looked up once
                    // the template has been applied. The host places the screen Collapsed, and a
                    // collapsed control is loaded without being measured, so it is applied here.
                    ApplyTemplate();
                    // Each lookup result goes into a field; a part missing from the template, or
                    // of another type, leaves its field null.
                    InitializeControls();

                    // The null checks inside SetHandles skip any part the template lacks, but the
                    // handlers themselves expect the named parts to exist.
                    SetHandles(true);
                    //To set font style acording to Culture
                    if (_tblEmailGoogleDesc != null)
                    {
                        // Russian and Turkish UI cultures get upright text and every other
                        // language gets italics. Only _tblEmailGoogleDesc is tested for null, so
                        // the template must contain tblEmailDesc whenever it contains
                        // tblEmailGoogleDesc.
                        if ((CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLowerInvariant() == "ru") || (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLowerInvariant() == "tr"))
                        {
                            _tblEmailGoogleDesc.FontStyle = FontStyles.Normal;
                            _tblEmailDesc.FontStyle = FontStyles.Normal;
                        }
                        else
                        {
                            _tblEmailGoogleDesc.FontStyle = FontStyles.Italic;
                            _tblEmailDesc.FontStyle = FontStyles.Italic;
                        }
                    }
                    if (_tblAdvanceHeading != null)
                    {
                        if ((CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLowerInvariant() == "ru") || (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLowerInvariant() == "tr"))
                        {
                            _tblAdvanceHeading.FontStyle = FontStyles.Normal;
                        }
                        else
                        {
                            _tblAdvanceHeading.FontStyle = FontStyles.Italic;
                        }
                    }

                    // FillDetails runs after the handlers are attached, so every text it writes
                    // fires the TextChanged checks, and those checks set the authentication flags
                    // and button states as the fields fill.
                    FillDetails();
                    // Stays false if anything above throws, so the next Loaded runs the whole
                    // setup again.
                    hasLoaded = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This function is called when control is unloaded.
        /// </summary>
        /// <param name="sender">Object which raises the event.</param>
        /// <param name="e">Arguments of the event.</param>
        private void Settings_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removing the handlers also releases the static Common and FileBrowser events,
                // which would otherwise keep this instance reachable and running its handlers
                // after it leaves the tree.
                SetHandles(false);
                hasLoaded = false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }


        /// <summary>
        /// Function to set the handlers of the page.
        /// </summary>
        /// <param name="flag">Specifies a flag.</param>
        private void SetHandles(bool flag)
        {
            // The two branches mirror each other: every handler added under true is removed under
            // false. A fresh delegate instance removes the earlier one because delegate equality
            // compares target and method. A handler added without its twin would pile up one more
            // subscription on each load.
            if (flag)
            {
                if (_btnDone != null)
                {
                    _btnDone.Click += new RoutedEventHandler(btnDone_Click);
                }
                if (_btnCancel != null)
                {
                    _btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
                }
                if (_btnLogin != null)
                {
                    _btnLogin.Click += new RoutedEventHandler(_btnLogin_Click);
                }
                if (_btnGoogleLogin != null)
                {
                    _btnGoogleLogin.Click += new RoutedEventHandler(_btnGoogleLogin_Click);
                }
                if (_grdMain != null)
                {
                    _grdMain.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(_grdMain_PreviewMouseLeftButtonUp);
                }
                if (_chbSameAsIntCal != null)
                {
                    _chbSameAsIntCal.Click += new RoutedEventHandler(_chbSameAsIntCal_Click);
                    // Click is raised by user clicks, not by setting IsChecked from code, while
                    // Unchecked is raised by both. So _chbSameAsIntCal_Click handles deliberate
                    // choices and reloads the calendar fields, and _chbSameAsIntCal_Unchecked also
                    // runs when code unticks the box.
                    _chbSameAsIntCal.Unchecked += new RoutedEventHandler(_chbSameAsIntCal_Unchecked);
                }
                if (_pbxCalPassword != null)
                {
                    // CustomizedPasswordBox exposes TextChanged and a Text property; the code
                    // reads and writes the password value through Text throughout.
                    _pbxCalPassword.TextChanged += new TextChangedEventHandler(_pbxCalPassword_PasswordChanged);
                }
                if (_txtCalUserName != null)
                {
                    _txtCalUserName.TextChanged += new TextChangedEventHandler(_txtCalUserName_TextChanged);
                }
                if (_txtEmailUserName != null)
                {
                    _txtEmailUserName.TextChanged += new TextChangedEventHandler(_txtEmailUserName_TextChanged);
                }
                if (_pbxEmailPassword != null)
                {
                    _pbxEmailPassword.TextChanged += new TextChangedEventHandler(_pbxEmailPassword_PasswordChanged);
                }
                if (_txtEmailPort != null)
                {
                    _txtEmailPort.TextChanged += new TextChangedEventHandler(_txtEmailPort_TextChanged);
                }
                if (btnAbout != null)
                {
                    btnAbout.Click += new RoutedEventHandler(btnAbout_Click);
                }
                if (_btnOk != null)
                {
                    _btnOk.Click += new RoutedEventHandler(_btnOk_Click);
                }
                if (_cmbSynchOption != null)
                {
                    _cmbSynchOption.SelectionChanged += new SelectionChangedEventHandler(_cmbSynchOption_SelectionChanged);
                }
                if (_btnAdvance != null)
                {
                    _btnAdvance.Click += new RoutedEventHandler(_btnAdvance_Click);
                }
                if (_btnDoneAdvance != null)
                {
                    _btnDoneAdvance.Click += new RoutedEventHandler(_btnDoneAdvance_Click);
                    _btnDoneAdvance.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(_btnDoneAdvance_LostKeyboardFocus);
                }
                if (_btnCancelAdvance != null)
                {
                    _btnCancelAdvance.Click += new RoutedEventHandler(_btnCancelAdvance_Click);
                    _btnCancelAdvance.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(_btnCancelAdvance_LostKeyboardFocus);
                }

                if (_cmbAdvanceSetting != null)
                {
                    _cmbAdvanceSetting.SelectionChanged += new SelectionChangedEventHandler(_cmbAdvanceSetting_SelectionChanged);
                }

                if (_btnUseDefault != null)
                {
                    _btnUseDefault.Click += new RoutedEventHandler(_btnUseDefault_Click);
                }
                if (_btnAdvanceLogin != null)
                {
                    _btnAdvanceLogin.Click += new RoutedEventHandler(_btnAdvanceLogin_Click);
                }
                if (_txtEmailUsernameAdvance != null)
                {
                    _txtEmailUsernameAdvance.TextChanged += new TextChangedEventHandler(_txtEmailUsernameAdvance_TextChanged);
                }
                if (_pbxEmailPasswordAdvance != null)
                {
                    _pbxEmailPasswordAdvance.TextChanged += new TextChangedEventHandler(_pbxEmailPasswordAdvance_PasswordChanged);
                }
                if (_txtSMTP != null)
                {
                    _txtSMTP.TextChanged += new TextChangedEventHandler(_txtSMTP_TextChanged);
                }
                if (_txtPort != null)
                {
                    _txtPort.TextChanged += new TextChangedEventHandler(_txtPort_TextChanged);
                }
                if (_chbSSL != null)
                {
                    _chbSSL.Click += new RoutedEventHandler(_chbSSL_Click);
                }

                if (btnBrowse != null)
                {
                    btnBrowse.Click += new RoutedEventHandler(btnBrowse_Click);
                }

                // Static event handled by Common_HandleOkOnError, which hides the error control
                // and puts focus back; being static, it keeps this instance subscribed until the
                // false branch removes it.
                Common.HandleOkOnError += new Common.handleOkOnError(Common_HandleOkOnError);
                // KeyUp on the whole window lets a Tab press anywhere pull focus back into an open
                // message or About panel.
                _wnd.KeyUp += new KeyEventHandler(_wnd_KeyUp);
                FileBrowser.OnCloseFileBrowser += new FileBrowser.CloseFileBrowser(FileBrowser_OnCloseFileBrowser);
            }
            else
            {
                if (_btnDone != null)
                {
                    _btnDone.Click -= new RoutedEventHandler(btnDone_Click);
                }
                if (_btnCancel != null)
                {
                    _btnCancel.Click -= new RoutedEventHandler(btnCancel_Click);
                }
                if (_btnLogin != null)
                {
                    _btnLogin.Click -= new RoutedEventHandler(_btnLogin_Click);
                }
                if (_btnGoogleLogin != null)
                {
                    _btnGoogleLogin.Click -= new RoutedEventHandler(_btnGoogleLogin_Click);
                }
                if (_grdMain != null)
                {
                    _grdMain.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(_grdMain_PreviewMouseLeftButtonUp);
                }
                if (_chbSameAsIntCal != null)
                {
                    _chbSameAsIntCal.Click -= new RoutedEventHandler(_chbSameAsIntCal_Click);
                    _chbSameAsIntCal.Unchecked -= new RoutedEventHandler(_chbSameAsIntCal_Unchecked);
                }
                if (_pbxCalPassword != null)
                {
                    _pbxCalPassword.TextChanged -= new TextChangedEventHandler(_pbxCalPassword_PasswordChanged);
                }
                if (_txtCalUserName != null)
                {
                    _txtCalUserName.TextChanged -= new TextChangedEventHandler(_txtCalUserName_TextChanged);
                }
                if (_txtEmailUserName != null)
                {
                    _txtEmailUserName.TextChanged -= new TextChangedEventHandler(_txtEmailUserName_TextChanged);
                }
                if (_pbxEmailPassword != null)
                {
                    _pbxEmailPassword.TextChanged -= new TextChangedEventHandler(_pbxEmailPassword_PasswordChanged);
                }
                if (_txtEmailPort != null)
                {
                    _txtEmailPort.TextChanged -= new TextChangedEventHandler(_txtEmailPort_TextChanged);
                }
                if (btnAbout != null)
                {
                    btnAbout.Click -= new RoutedEventHandler(btnAbout_Click);
                }
                if (_btnOk != null)
                {
                    _btnOk.Click -= new RoutedEventHandler(_btnOk_Click);
                }
                if (_cmbSynchOption != null)
                {
                    _cmbSynchOption.SelectionChanged -= new SelectionChangedEventHandler(_cmbSynchOption_SelectionChanged);
                }
                if (_btnAdvance != null)
                {
                    _btnAdvance.Click -= new RoutedEventHandler(_btnAdvance_Click);
                }
                if (_btnDoneAdvance != null)
                {
                    _btnDoneAdvance.Click -= new RoutedEventHandler(_btnDoneAdvance_Click);
                    _btnDoneAdvance.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(_btnDoneAdvance_LostKeyboardFocus);
                }
                if (_btnCancelAdvance != null)
                {
                    _btnCancelAdvance.Click -= new RoutedEventHandler(_btnCancelAdvance_Click);
                    _btnCancelAdvance.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(_btnCancelAdvance_LostKeyboardFocus);
                }

                if (_cmbAdvanceSetting != null)
                {
                    _cmbAdvanceSetting.SelectionChanged -= new SelectionChangedEventHandler(_cmbAdvanceSetting_SelectionChanged);
                }

                if (_btnUseDefault != null)
                {
                    _btnUseDefault.Click -= new RoutedEventHandler(_btnUseDefault_Click);
                }
                if (_btnAdvanceLogin != null)
                {
                    _btnAdvanceLogin.Click -= new RoutedEventHandler(_btnAdvanceLogin_Click);
                }
                if (_txtEmailUsernameAdvance != null)
                {
                    _txtEmailUsernameAdvance.TextChanged -= new TextChangedEventHandler(_txtEmailUsernameAdvance_TextChanged);
                }
                if (_pbxEmailPasswordAdvance != null)
                {
                    _pbxEmailPasswordAdvance.TextChanged -= new TextChangedEventHandler(_pbxEmailPasswordAdvance_PasswordChanged);
                }
                if (_txtSMTP != null)
                {
                    _txtSMTP.TextChanged -= new TextChangedEventHandler(_txtSMTP_TextChanged);
                }
                if (_txtPort != null)
                {
                    _txtPort.TextChanged -= new TextChangedEventHandler(_txtPort_TextChanged);
                }
                if (_chbSSL != null)
                {
                    _chbSSL.Click -= new RoutedEventHandler(_chbSSL_Click);
                }

                if (btnBrowse != null)
                {
                    btnBrowse.Click -= new RoutedEventHandler(btnBrowse_Click);
                }
                Common.HandleOkOnError -= new Common.handleOkOnError(Common_HandleOkOnError);
                FileBrowser.OnCloseFileBrowser -= new FileBrowser.CloseFileBrowser(FileBrowser_OnCloseFileBrowser);

                _wnd.KeyUp -= new KeyEventHandler(_wnd_KeyUp);
            }
        }

        /// <summary>
        /// Function to browse a file.
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The picker opens only when it is Hidden, so a second click while it is open does
                // nothing.
                if (uc_FileBrowser != null && uc_FileBrowser.Visibility == Visibility.Hidden)
                {
                    // The file fields are hidden while the picker takes their place;
                    // FileBrowser_OnCloseFileBrowser shows them again.
                    tblLocation.Visibility = Visibility.Collapsed;
                    tblFileInstText.Visibility = Visibility.Collapsed;
                    brdFile.Visibility = Visibility.Hidden;
                    grdFile.Visibility = Visibility.Hidden;

                    uc_FileBrowser.Visibility = Visibility.Visible;

                    if (tblFilePath != null)
                    {
                        // An empty path field starts browsing at Common.FilePath, otherwise at the
                        // path already shown. If tblFilePath is null the picker opens without
                        // loading a location.
                        if (String.IsNullOrEmpty(tblFilePath.Text))
                        {
                            uc_FileBrowser.LoadFileBrowser(Common.FilePath);
                        }
                        else
                        {
                            uc_FileBrowser.LoadFileBrowser(tblFilePath.Text);
                        }
                    }
                    uc_FileBrowser.tvwDirectory.Focus();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Event that is raised when file browser is closed.
        /// </summary>
        /// <param name="FilePath">Specifies the selected file path.</param>
        private void FileBrowser_OnCloseFileBrowser(string FilePath)
        {
            try
            {
                // Undoes btnBrowse_Click and also hides the shared transparent backdrop.
                tblLocation.Visibility = Visibility.Visible;
                tblFileInstText.Visibility = Visibility.Visible;
                brdFile.Visibility = Visibility.Visible;
                grdFile.Visibility = Visibility.Visible;
                _TransparentBG.Visibility = Visibility.Hidden;

                uc_FileBrowser.Visibility = Visibility.Hidden;
                // A null or empty path means nothing was chosen, so the shown path stays. A new
                // path only goes on screen here; btnDone_Click is what stores it in
                // Common.MappedFilePath.
                if (!String.IsNullOrEmpty(FilePath))
                {
                    tblFilePath.Text = FilePath;

                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Event that occurs when the button cancel of Advanced Setting loses its focus. 
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _btnCancelAdvance_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // When Done is disabled, focus leaving Cancel is sent back to the provider combo box,
            // so tabbing cycles inside the overlay.
            if (!_btnDoneAdvance.IsEnabled)
            {
                _cmbAdvanceSetting.Focus();
            }
        }

        /// <summary>
        /// Event that occurs when the button done of Advanced Setting loses its focus. 
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _btnDoneAdvance_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Every time Done loses keyboard focus, focus is moved to the provider combo box,
            // whatever control received it.
            _cmbAdvanceSetting.Focus();
        }
        /// <summary>
        /// Event raised when chbSSL checkbox is clicked. 
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _chbSSL_Click(object sender, RoutedEventArgs e)
        {
            // The advanced login is enabled only when server, user name and password all have
            // text. Unlike ChecksForAdvanceEmailLogin, this handler doesn't look at the port and
            // leaves the authentication flag and the advanced Done button unchanged.
            if ((String.IsNullOrEmpty(_txtSMTP.Text)) || (String.IsNullOrEmpty(_txtEmailUsernameAdvance.Text)) || (String.IsNullOrEmpty(_pbxEmailPasswordAdvance.Text)))
            {
                _btnAdvanceLogin.IsEnabled = false;

            }
            else
            {
                _btnAdvanceLogin.IsEnabled = true;
            }
        }

        /// <summary>
        /// Event raised when text of txtPort textbox is changed.
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _txtPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ChecksForAdvanceEmailLogin();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when text of Text_SMTP is changed
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _txtSMTP_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ChecksForAdvanceEmailLogin();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when password in Password_Advance is changed
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _pbxEmailPasswordAdvance_PasswordChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ChecksForAdvanceEmailLogin();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when Text in Email_Username_Advance is changed. 
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _txtEmailUsernameAdvance_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ChecksForAdvanceEmailLogin();
                if (_IsEmailSettingChangeFirstTimeAdvance)
                {
                    _pbxEmailPasswordAdvance.Text = string.Empty;
                    _IsEmailSettingChangeFirstTimeAdvance = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when login button of the advance setting is clicked.
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _btnAdvanceLogin_Click(object sender, RoutedEventArgs e)
        {
            // The port is trimmed in the field itself, so the trimmed text is what validation, the
            // login check and the later copy to the main port see.
            _txtPort.Text = _txtPort.Text.Trim();
            bool boolIsPortValueEntered = objCommon.ValidateEventObjectProperty(_txtPort.Text);


            try
            {
                bool flag = true;
                // Port field is not mandatory
                if (boolIsPortValueEntered)
                {
                    bool boolIsNumber = false;

                    //Checks whether the number is a natural number or not
                    boolIsNumber = IsNaturalNumber(_txtPort.Text);

                    if (boolIsNumber)
                    {
                        //Checks whether it is int value or not
                        flag = IsIntValue(_txtPort.Text);

                    }
                    else
                    {
                        flag = false;

                    }

                }
                else
                {
                    _txtPort.Text = googlePort;
                }

                if (flag)
                {
                    _btnAdvanceLogin.IsEnabled = false;
                    _txtFocus.Focus();
                    // Set before the check, whatever its result, so the next edit of the advanced
                    // user name clears the advanced password.
                    _IsEmailSettingChangeFirstTimeAdvance = true;

                    _uc_ErrorControl.Visibility = Visibility.Visible;
                    _uc_ErrorControl.Focus();
                    //start the thread and open the message box
                    _uc_ErrorControl.Open(FindResource("ERR_Verifying").ToString(), this, false, true);
                    // BeginInvoke at Background priority runs PerformEmailAuthentication later on
                    // this same UI thread, after higher-priority work such as rendering, so the
                    // verifying message can be drawn before the login check blocks. Because the
                    // advanced backdrop is visible, that method checks the advanced fields.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(PerformEmailAuthentication));
                }
                else
                {
                    _uc_ErrorControl.Visibility = Visibility.Visible;
                    _uc_ErrorControl.Open(FindResource("ERR_Port").ToString(), this, true, true);
                    // A rejected port is replaced by the main screen's port, not by the default.
                    _txtPort.Text = _txtEmailPort.Text;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when the button use default of the Advance Setting is clicked. 
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _btnUseDefault_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProviderComboBoxItem SelectedItem = _cmbAdvanceSetting.SelectedItem as ProviderComboBoxItem;

                if ((SelectedItem != null))
                {
                    // The test uses Content, which FillAdvanceSettingsComboBox sets to the
                    // provider name, not the SMTP host. An item whose name is 'google' in any case
                    // gets googlePort, and every other item, None included, gets 25.
                    if (SelectedItem.Content.ToString().ToLowerInvariant() == "google")
                    {
                        _txtPort.Text = googlePort;// "587";
                    }
                    else
                    {
                        _txtPort.Text = "25";
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when selection is changed in combobox of advance setting.
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _cmbAdvanceSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ProviderComboBoxItem SelectedItem = _cmbAdvanceSetting.SelectedItem as ProviderComboBoxItem;

                if ((SelectedItem != null))
                {
                    // FillAdvanceDetails re-enables the fields and fills them for the Gmail host.
                    // Choosing None then blanks and disables them, and the final check sets the
                    // login and Done buttons, with Done left enabled for None.
                    FillAdvanceDetails();
                    if (SelectedItem.ItemProvider.ToString().ToLowerInvariant() == "none")
                    {
                        _txtEmailUsernameAdvance.Text = string.Empty;
                        _pbxEmailPasswordAdvance.Text = string.Empty;
                        _txtPort.Text = string.Empty;
                        _chbSSL.IsChecked = false;
                        _txtSMTP.Text = string.Empty;
                        EnableDisableAdvanceCalControls(false);
                    }
                    ChecksForAdvanceEmailLogin();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when Cancel_Advance button clicked
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _btnCancelAdvance_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The overlay closes without copying anything back, and the advanced fields keep
                // their text until they are filled again.
                _TransparentBGAdvance.Visibility = Visibility.Collapsed;
                _conAdvanceSetting.Visibility = Visibility.Hidden;

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Function that occurs when Done_Advance button is clicked
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _btnDoneAdvance_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The overlay closes first. The rest copies the choice into the main fields and
                // into objUser in memory; nothing is written to storage until the main Done
                // button.
                _TransparentBGAdvance.Visibility = Visibility.Collapsed;
                _conAdvanceSetting.Visibility = Visibility.Hidden;
                ProviderComboBoxItem SelectedItem = _cmbAdvanceSetting.SelectedItem as ProviderComboBoxItem;

                if ((SelectedItem != null))
                {
                    if (SelectedItem.ItemProvider.ToString().ToLowerInvariant() == "none")
                    {
                        // None turns the email setting off and blanks the main email fields. The
                        // checkbox and the description are reset, and the 'same as' row returns if
                        // the calendar column is shown.
                        objUser.IsCalEmailSettingEnable = false;
                        _txtEmailUserName.Text = string.Empty;
                        _pbxEmailPassword.Text = string.Empty;
                        _chbSameAsIntCal.IsChecked = false;
                        _tblEmailDesc.Visibility = Visibility.Visible;
                        _tblCredentials.Text = FindResource("SC_SubHeading").ToString();
                        if (_grdContainerGoogle.Visibility == Visibility.Visible)
                        {
                            _spnlCheck.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        // Only the Gmail host can be shared with the calendar, so any other server
                        // unticks 'same as' before the credentials are copied.
                        if (_txtSMTP.Text != "smtp.gmail.com")
                        {
                            _chbSameAsIntCal.IsChecked = false;
                        }
                        // The name is copied before the password because the name's TextChanged
                        // handler may clear the password on a first edit; writing the password
                        // next restores it. While 'same as' stays ticked, that handler also copies
                        // the name into the calendar field.
                        _txtEmailUserName.Text = _txtEmailUsernameAdvance.Text;
                        _pbxEmailPassword.Text = _pbxEmailPasswordAdvance.Text;
                        if (_chbSameAsIntCal.IsChecked.Value)
                        {
                            _pbxCalPassword.Text = _pbxEmailPassword.Text;
                        }

                        // Start for Offline Change
                        _txtEmailPort.Text = _txtPort.Text;
                        // Server, SSL flag and the enabled flag are kept on objUser so that
                        // btnDone_Click can pass them to SaveCalendarSettings.
                        objUser.CalendarProvider = _txtSMTP.Text;
                        objUser.IsCalSSLEnable = _chbSSL.IsChecked.Value;
                        objUser.IsCalEmailSettingEnable = true;
                        // The copies above fire ChecksForEmailLogin, which may have marked the
                        // email as unverified. Setting the flag afterwards marks it verified,
                        // since the advanced Done button is enabled only for None, for credentials
                        // equal to the stored ones, or after a successful login there.
                        _IsAuthenticationSuceededForEmail = true;

                        // The 'same as' row and the email description are shown for the Gmail host
                        // and hidden for any other, and only while the calendar column is visible.
                        if (_grdContainerGoogle.Visibility == Visibility.Visible)
                        {
                            if (objUser.CalendarProvider.ToLowerInvariant() == "smtp.gmail.com")
                            {
                                _tblCredentials.Text = FindResource("SC_SubHeading").ToString();
                                _spnlCheck.Visibility = Visibility.Visible;
                                _tblEmailDesc.Visibility = Visibility.Visible;

                            }
                            else
                            {
                                _spnlCheck.Visibility = Visibility.Hidden;
                                _tblEmailDesc.Visibility = Visibility.Hidden;
                            }
                        }
                        // With 'same as' ticked, Done depends on the email result alone; otherwise
                        // the calendar result must also hold.
                        if (_chbSameAsIntCal.IsChecked.Value)
                        {
                            if (_IsAuthenticationSuceededForEmail)
                            {
                                _btnDone.IsEnabled = true;
                            }
                            else
                            {
                                _btnDone.IsEnabled = false;
                            }
                        }
                        else
                        {
                            if (_IsAuthenticationSuceededForEmail && _IsAuthenticationSucceededForCal)
                            {
                                _btnDone.IsEnabled = true;
                            }
                            else
                            {
                                _btnDone.IsEnabled = false;
                            }
                        }
                        // End for Offline Change
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when the button advance of email settings is to be clicked
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _btnAdvance_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _TransparentBGAdvance.Visibility = Visibility.Visible;
                _conAdvanceSetting.Visibility = Visibility.Visible;
                _cmbAdvanceSetting.Focus();
                // The combo is rebuilt each time the overlay opens. Building it selects the stored
                // server, or None, which fires SelectionChanged; FillAdvanceSettingsDetails then
                // moves a None selection to the first entry and fills the fields.
                FillAdvanceSettingsComboBox();
                FillAdvanceSettingsDetails();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that  occurs when the chb_same_as_int_Cal button is unchecked.
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _chbSameAsIntCal_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing _IsCalSettingLoad stops EnableDisableCalControls from copying the email
                // credentials straight back into the calendar fields; a user click on the checkbox
                // sets it again.
                _IsCalSettingLoad = false;
                ProviderComboBoxItem SelectedItem = _cmbSynchOption.SelectedItem as ProviderComboBoxItem;

                // The calendar fields are re-enabled only when the selected option's displayed
                // text is 'google' in any case.
                if ((SelectedItem != null) && (Convert.ToBoolean(SelectedItem.Content.ToString().ToLowerInvariant() == "google")))
                {
                    _txtCalUserName.IsEnabled = true;
                    _pbxCalPassword.IsEnabled = true;
                }
            }
            catch (Exception e1)
            {
                ExceptionLogger.AppendToLog(e1);
            }

        }

        /// <summary>
        /// Function that occurs when selection is changed in combobox of synchronized with
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _cmbSynchOption_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ProviderComboBoxItem SelectedItem = _cmbSynchOption.SelectedItem as ProviderComboBoxItem;

                if ((SelectedItem != null))
                {
                    // Windows (matched on the displayed text), None and File (matched on the
                    // provider name) need no calendar credentials. 'Same as' is unticked, the
                    // calendar fields are cleared and disabled, and the calendar side counts as
                    // authenticated so that it doesn't hold Done back.
                    if ((SelectedItem.Content.ToString().ToLowerInvariant() == "windows") || (SelectedItem.ItemProvider.ToString().ToLowerInvariant() == "none") || (SelectedItem.ItemProvider.ToString().ToLowerInvariant() == "file"))
                    {
                        _chbSameAsIntCal.IsChecked = false;
                        _txtCalUserName.Text = string.Empty;
                        _pbxCalPassword.Text = string.Empty;
                        EnableDisableCalControls(false);
                        // File swaps the credential grid for the path row, preloaded with the
                        // saved mapped path; Windows and None show the credential grid and hide
                        // the file row.
                        if (SelectedItem.ItemProvider.ToString().ToLowerInvariant() == "file")
                        {
                            tblFilePath.Text = Common.MappedFilePath;
                            tblFileInstText.Visibility = Visibility.Visible;
                            grdContainer.Visibility = Visibility.Hidden;
                            grdFile.Visibility = Visibility.Visible;
                            tblLocation.Visibility = Visibility.Visible;
                            brdFile.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            tblFileInstText.Visibility = Visibility.Collapsed;
                            grdContainer.Visibility = Visibility.Visible;
                            tblLocation.Visibility = Visibility.Collapsed;
                            brdFile.Visibility = Visibility.Hidden;
                            grdFile.Visibility = Visibility.Hidden;
                        }
                        _IsAuthenticationSucceededForCal = true;
                    }
                    else
                    {
                        // The 'same as' row is offered only while the credentials heading holds
                        // the SC_SubHeading resource text. A stored calendar user name brings back
                        // the stored 'same as' choice; otherwise an email name already typed ticks
                        // 'same as', and an empty one loads the stored calendar account unlinked.
                        if (_tblCredentials.Text == FindResource("SC_SubHeading").ToString())
                        {
                            _TransparentBG.Visibility = Visibility.Hidden;
                            uc_FileBrowser.Visibility = Visibility.Hidden;
                            _spnlCheck.Visibility = Visibility.Visible;
                            grdContainer.Visibility = Visibility.Visible;
                            tblFileInstText.Visibility = Visibility.Collapsed;
                            tblLocation.Visibility = Visibility.Collapsed;
                            brdFile.Visibility = Visibility.Hidden;
                            grdFile.Visibility = Visibility.Hidden;

                            if (!string.IsNullOrEmpty(objUser.InternetCalUserName.Trim()))
                            {
                                FillGoogleSynchInformation(objUser.IsSameAsInternetCalendar);
                                _chbSameAsIntCal.IsChecked = objUser.IsSameAsInternetCalendar;
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(_txtEmailUserName.Text))
                                {
                                    FillGoogleSynchInformation(true);
                                    _chbSameAsIntCal.IsChecked = true;
                                }
                                else
                                {
                                    FillGoogleSynchInformation(false);
                                    _chbSameAsIntCal.IsChecked = false;
                                }
                            }
                        }
                        else
                        {
                            FillGoogleSynchInformation(false);
                            _spnlCheck.Visibility = Visibility.Hidden;

                        }
                        // Enabling runs after the fields are filled, so EnableDisableCalControls
                        // can lock them again when 'same as' ended up ticked.
                        EnableDisableCalControls(true);

                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Function that enables or disables the controls.
        /// </summary>
        /// <param name="boolIsEnabled">Specifies if controls are enabled or not.</param>

        private void EnableDisableCalControls(bool boolIsEnabled)
        {
            try
            {
                _pbxCalPassword.IsEnabled = boolIsEnabled;
                _txtCalUserName.IsEnabled = boolIsEnabled;
                // The calendar login is offered only when both calendar fields have text, and the
                // later steps can still turn it off.
                if (!String.IsNullOrEmpty(_txtCalUserName.Text) && !String.IsNullOrEmpty(_pbxCalPassword.Text))
                {
                    _btnGoogleLogin.IsEnabled = boolIsEnabled;
                }
                else
                {
                    _btnGoogleLogin.IsEnabled = false;

                }
                _chbSameAsIntCal.IsEnabled = boolIsEnabled;

                if (String.IsNullOrEmpty(_txtEmailUserName.Text) && String.IsNullOrEmpty(_pbxEmailPassword.Text))
                {
                    _btnGoogleLogin.IsEnabled = false;
                    _chbSameAsIntCal.IsEnabled = false;
                }
                else
                {
                    ProviderComboBoxItem SelectedItem = _cmbSynchOption.SelectedItem as ProviderComboBoxItem;
                    if (SelectedItem != null && SelectedItem.Content.ToString().ToLowerInvariant() == "google" && objUser.CalendarProvider == "smtp.gmail.com" && _IsCalSettingLoad)
                    {
                        _chbSameAsIntCal.IsEnabled = true;
                        if (_txtCalUserName.Text == string.Empty && _pbxCalPassword.Text == string.Empty)
                        {
                            _pbxCalPassword.Text = _pbxEmailPassword.Text;
                            _txtCalUserName.Text = _txtEmailUserName.Text;
                            _chbSameAsIntCal.IsChecked = true;
                            _btnGoogleLogin.IsEnabled = false;
                        }
                    }

                }
                // A ticked 'same as' overrides the enabling above: the calendar fields mirror the
                // email fields and can't be edited or tested on their own.
                if (_chbSameAsIntCal.IsChecked.Value)
                {
                    _pbxCalPassword.IsEnabled = false;
                    _txtCalUserName.IsEnabled = false;
                    _btnGoogleLogin.IsEnabled = false;
                }

                // This method can enable Done but doesn't disable it, so a disabled Done keeps the
                // state other checks gave it.
                if (_IsAuthenticationSuceededForEmail)
                {
                    _btnDone.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when  btnAbout is clicked
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _TransparentBG.Visibility = Visibility.Visible;
                _grdContainerAbouts.Visibility = Visibility.Visible;
                _conAbout.Visibility = Visibility.Visible;
                // The version line is the localized SC_Version label, a space and the application
                // assembly version.
                _tblVersion.Text = FindResource("SC_Version").ToString() + " " + CommonDataFunctions.ApplicationAssemblyVersion.ToString();
                _btnOk.Focus();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when  _btnOk is clicked
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _TransparentBG.Visibility = Visibility.Hidden;
                _grdContainerAbouts.Visibility = Visibility.Hidden;
                _conAbout.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Funciton that occurs when key is up.
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _wnd_KeyUp(object sender, KeyEventArgs e)
        {
            // On Tab, focus is pulled back to the message's OK button or the About OK button while
            // those panels are open, undoing a Tab that moved it to a field underneath.
            if (e.Key == Key.Tab)
            {
                if (_uc_ErrorControl.Visibility == Visibility.Visible)
                {
                    _uc_ErrorControl.SetFocusToOkButton();
                }

                if (_grdContainerAbouts.Visibility == Visibility.Visible)
                {
                    _btnOk.Focus();
                }
            }
        }

        #endregion

        #region Controls Initializtion and Handlers/Methods

        /// <summary>
        /// Function to initialize the UI controls.
        /// </summary>
        private void InitializeControls()
        {
            // The helpers are created here, on the first load, so objUserClass and
            // objSendMailClass don't exist until Loaded has run once.
            objUserClass = new UserClass();
            objSendMailClass = new MailToGoogle();
            // FindName resolves x:Name values inside the applied template and is case-sensitive,
            // so each string must match the template exactly (the About OK button is 'btnOK', its
            // panel 'grdContainerAbout'). The as-casts leave a field null when the name is missing
            // or the element has another type.
            _btnDone = Template.FindName("btnDone", this) as Button;
            _btnCancel = Template.FindName("btnCancel", this) as Button;
            _btnGoogleLogin = Template.FindName("btnGoogleLogin", this) as Button;
            _btnLogin = Template.FindName("btnLogin", this) as Button;
            _txtCalUserName = Template.FindName("txtCalUsername", this) as TextBox;
            _pbxCalPassword = Template.FindName("pbxCalPassword", this) as CustomizedPasswordBox;
            _txtEmailUserName = Template.FindName("txtEmailUsername", this) as TextBox;
            _txtEmailPort = Template.FindName("txtEmailPort", this) as TextBox;
            _pbxEmailPassword = Template.FindName("pbxEmailPassword", this) as CustomizedPasswordBox;
            _txtFocus = Template.FindName("txtFocus", this) as TextBox;
            _grdMain = Template.FindName("grdMain", this) as Grid;
            _chbSameAsIntCal = Template.FindName("chbSameAsIntCal", this) as CheckBox;
            _uc_ErrorControl = Template.FindName("uc_ErrorControl", this) as ErrorMessage;
            // Controls for aboutBelreRio
            _grdContainerAbouts = Template.FindName("grdContainerAbout", this) as Grid;
            _conAbout = Template.FindName("conAbout", this) as ContentControl;
            btnAbout = Template.FindName("btnAbout", this) as Button;
            _btnAdvance = Template.FindName("btnAdvance", this) as Button;
            _tblCredentials = Template.FindName("tblCredentials", this) as TextBlock;
            _tblEmailGoogleDesc = Template.FindName("tblEmailGoogleDesc", this) as TextBlock;
            _btnOk = Template.FindName("btnOK", this) as Button;
            _tblVersion = Template.FindName("tblVersion", this) as TextBlock;
            _TransparentBG = Template.FindName("TransparentBG", this) as Rectangle;
            _cmbSynchOption = Template.FindName("cmbSynchronizedWith", this) as ComboBox;
            _spnlCheckForWindowsSynch = Template.FindName("spnlCheckForWindowsSynch", this) as StackPanel;
            _spnlCheck = Template.FindName("spnlCheck", this) as StackPanel;
            _grdContainerEmail = Template.FindName("grdContainerEmail", this) as Grid;
            _grdContainerGoogle = Template.FindName("grdContainerGoogle", this) as Grid;
            _grdHeadingGoogle = Template.FindName("grdHeadingGoogle", this) as Grid;
            _grdHeadingEmail = Template.FindName("grdHeadingEmail", this) as Grid;
            _brdEmail = Template.FindName("brdEmail", this) as Border;
            _brdContainerBorder = Template.FindName("brdContainerBorder", this) as Border;
            _chbSynchWithWindows = Template.FindName("chbSynchWithWindows", this) as CheckBox;

            //Controls of Advance Setting

            _TransparentBGAdvance = Template.FindName("TransparentBGAdvance", this) as Rectangle;
            _conAdvanceSetting = Template.FindName("conAdvanceSetting", this) as ContentControl;
            _btnDoneAdvance = Template.FindName("btnDoneAdvance", this) as Button;
            _btnCancelAdvance = Template.FindName("btnCancelAdvance", this) as Button;
            _cmbAdvanceSetting = Template.FindName("cmbAdvanceSetting", this) as ComboBox;
            _txtEmailUsernameAdvance = Template.FindName("txtEmailUsernameAdvance", this) as TextBox;
            _txtPort = Template.FindName("txtPort", this) as TextBox;
            _btnUseDefault = Template.FindName("btnUseDefault", this) as Button;
            _pbxEmailPasswordAdvance = Template.FindName("pbxEmailPasswordAdvance", this) as CustomizedPasswordBox;
            _txtSMTP = Template.FindName("txtSMTP", this) as TextBox;
            _btnAdvanceLogin = Template.FindName("btnAdvanceLogin", this) as Button;
            _chbSSL = Template.FindName("chbSSL", this) as CheckBox;
            _tblEmailDesc = Template.FindName("tblEmailDesc", this) as TextBlock;
            _tblAdvanceHeading = Template.FindName("tblAdvanceHeading", this) as TextBlock;

            uc_FileBrowser = Template.FindName("uc_FileBrowser", this) as FileBrowser;
            brdFile = Template.FindName("brdFile", this) as Border;
            tblLocation = Template.FindName("tblLocation", this) as TextBlock;
            btnBrowse = Template.FindName("btnBrowse", this) as Button;
            tblFilePath = Template.FindName("tblFilePath", this) as TextBlock;
            grdContainer = Template.FindName("grdContainer", this) as Grid;
            tblFileInstText = Template.FindName("tblFileInstText", this) as TextBlock;
            grdFile = Template.FindName("grdFile", this) as Grid;

        }

        /// <summary>
        /// Function to set the IsTabStop property of the controls.
        /// </summary>
        /// <param name="boolSetTab">Specifies the Property value.</param>
        private void SetTab(bool boolSetTab)
        {
            // Takes the main fields and buttons out of the tab order while a verification message
            // is shown; _btnGoogleLogin_Click and _btnLogin_Click pass false, and
            // Common_HandleOkOnError passes true once the message is dismissed.
            _btnDone.IsTabStop = boolSetTab;
            _btnCancel.IsTabStop = boolSetTab;
            _btnGoogleLogin.IsTabStop = boolSetTab;
            _btnLogin.IsTabStop = boolSetTab;
            _txtCalUserName.IsTabStop = boolSetTab;
            _pbxCalPassword.IsTabStop = boolSetTab;
            _txtEmailUserName.IsTabStop = boolSetTab;
            _txtEmailPort.IsTabStop = boolSetTab;
            _pbxEmailPassword.IsTabStop = boolSetTab;
            _chbSameAsIntCal.IsTabStop = boolSetTab;

        }

        #endregion

        #region Control Handler Methods

        /// <summary>
        /// Function that occurs when the PasswordChanged event of the _pbxEmailPassword control is fired.
        /// </summary>
        /// <param name="sernder">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _pbxEmailPassword_PasswordChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The password is mirrored into the calendar password only while 'same as' is
                // ticked and the email box is enabled; the check that follows recomputes the email
                // result and the buttons.
                if (_chbSameAsIntCal.IsChecked.Value && _pbxEmailPassword.IsEnabled)
                {
                    _pbxCalPassword.Text = _pbxEmailPassword.Text;
                }
                ChecksForEmailLogin();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when the TextChanged event of the _txtEmailUserName control is fired.
        /// </summary>
        /// <param name="sernder">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _txtEmailUserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // While 'same as' is ticked, the calendar user name follows the email user name.
                if (_chbSameAsIntCal.IsChecked.Value)
                {
                    _txtCalUserName.Text = _txtEmailUserName.Text;
                }
                if ((_IsEmailSettingChangeFirstTime) && (_txtEmailUserName.Text != objUser.CalendarUserNameforMail))
                {
                    _pbxEmailPassword.Text = string.Empty;
                    _IsEmailSettingChangeFirstTime = false;
                }
                ChecksForEmailLogin();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }

        }

        /// <summary>
        /// Function that occurs when the TextChanged event of the _txtEMailPort control is fired.
        /// </summary>
        /// <param name="sernder">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _txtEmailPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                // The port is part of the stored-match test in ChecksForEmailLogin, so changing it
                // alone can mark the email as unverified.
                ChecksForEmailLogin();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when the TextChanged event of the _txtCalUserName control is fired.
        /// </summary>
        /// <param name="sernder">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _txtCalUserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Same first-edit rule as the email name, compared with the stored calendar user
                // name.
                if ((_IsCalSettingChangeFirstTime) && (_txtCalUserName.Text != objUser.InternetCalUserName))
                {
                    _pbxCalPassword.Text = string.Empty;
                    _IsCalSettingChangeFirstTime = false;
                }
                ChecksForGoogleLogin();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }


        }

        /// <summary>
        /// Function that occurs when the PasswordChanged event of the _pbxCalPassword control is fired.
        /// </summary>
        /// <param name="sernder">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _pbxCalPassword_PasswordChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ChecksForGoogleLogin();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when the google login control is clicked.
        /// </summary>
        /// <param name="sernder">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _btnGoogleLogin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _txtFocus.Focus();
                _uc_ErrorControl.Visibility = Visibility.Visible;
                _uc_ErrorControl.Focus();
                SetTab(false);
                //start the thread and open the message box
                _uc_ErrorControl.Open(FindResource("ERR_Verifying").ToString(), this, false, true);
                // Queued at Background priority on the UI thread, so the verifying message can be
                // drawn before PerformGoogleAuthenication blocks on the login check.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(PerformGoogleAuthenication));
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

/// <summary>
/// Function that occurs when the _btnLogin control(Calendar Setting) is clicked.
/// </summary>
/// <param name="sernder">Specifies the object which raised the event.</param>
/// <param name="e">Specifies the arguments of the event.</param>
        private void _btnLogin_Click(object sender, RoutedEventArgs e)
        {
            // Same port rule as the advanced login: trimmed in place, empty replaced by
            // googlePort, otherwise digits with a non-zero digit that fit in an Int32.
            _txtEmailPort.Text = _txtEmailPort.Text.Trim();
            bool boolIsPortValueEntered = objCommon.ValidateEventObjectProperty(_txtEmailPort.Text);
            try
            {
                bool flag = true;
                // Port field is not mandatory
                if (boolIsPortValueEntered)
                {
                    bool boolIsNumber = false;

                    //Checks whether the number is a natural number or not
                    boolIsNumber = IsNaturalNumber(_txtEmailPort.Text);

                    if (boolIsNumber)
                    {
                        //Checks whether it is int value or not
                        flag = IsIntValue(_txtEmailPort.Text);

                    }
                    else
                    {
                        flag = false;

                    }

                }
                else
                {
                    _txtEmailPort.Text = googlePort;
                }

                if (flag)
                {
                    _txtFocus.Focus();
                    SetTab(false);
                    _uc_ErrorControl.Visibility = Visibility.Visible;
                    _uc_ErrorControl.Focus();
                    //start the thread and open the message box
                    _uc_ErrorControl.Open(FindResource("ERR_Verifying").ToString(), this, false, true);
                    // Before the check is queued, the advanced fields are loaded from the main
                    // ones and from the stored server, because PerformEmailAuthentication takes
                    // the domain suffix from _txtSMTP whichever pane is active.
                    _txtSMTP.Text = objUser.CalendarProvider;
                    _txtPort.Text = _txtEmailPort.Text;
                    _txtEmailUsernameAdvance.Text = _txtEmailUserName.Text;
                    _pbxEmailPasswordAdvance.Text = _pbxEmailPassword.Text;
                    _chbSSL.IsChecked = objUser.IsCalSSLEnable;
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(PerformEmailAuthentication));
                }
                else
                {
                    _uc_ErrorControl.Visibility = Visibility.Visible;
                    _uc_ErrorControl.Open(FindResource("ERR_Port").ToString(), this, true, true);
                    // A rejected port is replaced by googlePort here, while the advanced login
                    // restores the main port instead.
                    _txtEmailPort.Text = googlePort;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when mouse left button up is done.
        /// </summary>
        /// <param name="sender">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _grdMain_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a click whose source is exactly a Grid, since the full type name is
                // compared, counts as a click on the background. It moves focus from a credential
                // field to Cancel, so that field loses focus.
                if (e.Source.GetType().ToString() == "System.Windows.Controls.Grid")
                {
                    if (_txtEmailUserName.IsFocused || _pbxEmailPassword.IsFocused || _txtCalUserName.IsFocused || _pbxCalPassword.IsFocused || _txtEmailPort.IsFocused)
                    {
                        _btnCancel.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that occurs when the HandleOkOnError event of the Common class is fired.
        /// </summary>
        /// <param name="sernder">Specifies the object which raised the event.</param>
        private void Common_HandleOkOnError(object sender)
        {
            try
            {
                // The static event is shared, so this handler does nothing while Common reports
                // the printer settings as visible.
                if (!Common.IsPrinterSettingVisible)
                {
                    if (_uc_ErrorControl.Visibility == Visibility.Visible)
                    {
                        _uc_ErrorControl.Visibility = Visibility.Hidden;
                    }
                    // Focus goes to Done if it is enabled, else to Cancel, and the tab order is
                    // restored. A failed field then takes focus: the advanced user name if the
                    // overlay is open and unverified, else the email name after an email failure,
                    // else the calendar name after a calendar failure.
                    if (_btnDone.IsEnabled)
                    {
                        _btnDone.Focus();
                    }
                    else
                    {
                        _btnCancel.Focus();
                    }
                    SetTab(true);
                    if(_conAdvanceSetting.Visibility==Visibility.Visible && !_IsAuthenticationSuceededForAdvanceEmail)
                    {
                        _txtEmailUsernameAdvance.Focus();
                    }
                    else if (!_IsAuthenticationSuceededForEmail && _IsAuthenticationFailsForEmail)
                    {
                        _txtEmailUserName.Focus();
                    }
                    else if (!_IsAuthenticationSucceededForCal && !_IsAuthenticationFailsForEmail)
                    {
                        _txtCalUserName.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Function that occurs when the _btnDone control is clicked.
        /// </summary>
        /// <param name="sernder">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void btnDone_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.IsSettingsOpened = false;
                // With neither email field holding a value the port is cleared too, so the email
                // account is saved entirely blank.
                if (!objCommon.ValidateEventObjectProperty(_txtEmailUserName.Text) && !objCommon.ValidateEventObjectProperty(_pbxEmailPassword.Text))
                {
                    _txtEmailPort.Text = string.Empty;
                }

                bool boolChanged = false;

                if (objUser != null)
                {
                    if (((ProviderComboBoxItem)_cmbSynchOption.SelectedItem).ItemProvider == "File")
                    {
                        if (tblFilePath.Text != Common.MappedFilePath)
                        {
                            boolChanged = true;
                        }
                    }
                    else if (objUser.IsSameAsInternetCalendar != _chbSameAsIntCal.IsChecked.Value)
                    {
                        boolChanged = true;
                    }
                    else if (_chbSameAsIntCal.IsChecked.Value == false)
                    {
                        if (_txtCalUserName.Text != objUser.InternetCalUserName || _pbxCalPassword.Text != objUser.InternetCalPassword)
                        {
                            boolChanged = true;
                        }
                        else
                        {
                            boolChanged = false;
                        }
                    }
                    else
                    {
                        if (_txtEmailUserName.Text != objUser.CalendarUserNameforMail || _pbxEmailPassword.Text != objUser.CalendarUserPassword)
                        {
                            boolChanged = true;
                        }
                        else
                        {
                            boolChanged = false;
                        }
                    }
                }
                // The calendar server is fixed to the Gmail host; the email server and SSL flag
                // come from objUser, as loading or the advanced overlay left them, and the port
                // from the main field.
                objUserClass.SaveCalendarSettings("smtp.gmail.com", _txtCalUserName.Text, _pbxCalPassword.Text, _chbSameAsIntCal.IsChecked.Value, _txtEmailUserName.Text, _pbxEmailPassword.Text,
                                                    objUser.CalendarProvider, _txtEmailPort.Text, objUser.IsCalSSLEnable, boolChanged);
                // IsCalEmailSettingEnable is set whenever both email fields have text, and it is
                // stored only when objUser holds a non-null Password.
                if (!string.IsNullOrEmpty(_txtEmailUserName.Text) && !string.IsNullOrEmpty(_pbxEmailPassword.Text))
                {
                    objUser.IsCalEmailSettingEnable = true;
                }
                if (objUser.Password != null)
                {
                    objUserClass.SetEnableFieldForCalendar(objUser.IsCalEmailSettingEnable);
                }

                if ((objCommon.ValidateEventObjectProperty(_txtCalUserName.Text) && objCommon.ValidateEventObjectProperty(_pbxCalPassword.Text) && _chbSameAsIntCal.IsChecked.Value) ||
                    ((!_chbSameAsIntCal.IsChecked.Value) && (objCommon.ValidateEventObjectProperty(_txtEmailUserName.Text) && objCommon.ValidateEventObjectProperty(_pbxEmailPassword.Text)
                       && objCommon.ValidateEventObjectProperty(_txtEmailPort.Text))))
                {
                    Common.IsSettingSetForCal = true;
                }
                else
                {
                    Common.IsSettingSetForCal = false;
                }

                // With no stored mail name, password or provider on objUser and email credentials
                // entered, SaveUserEmailSettings gets true and empty strings. With both email
                // fields empty it gets false and the values objUser already holds.
                if (string.IsNullOrEmpty(objUser.UserNameForMail) && (string.IsNullOrEmpty(objUser.Password)) && string.IsNullOrEmpty(objUser.Provider) && objCommon.ValidateEventObjectProperty(_txtEmailUserName.Text) && objCommon.ValidateEventObjectProperty(_pbxEmailPassword.Text))
                {
                    objUserClass.SaveUserEmailSettings(true, string.Empty, string.Empty, string.Empty, string.Empty);
                }

                if (string.IsNullOrEmpty(_txtEmailUserName.Text) && string.IsNullOrEmpty(_pbxEmailPassword.Text))
                {
                    objUserClass.SaveUserEmailSettings(false, objUser.UserNameForMail, objUser.Password, objUser.Provider, objUser.Port);
                }

                ProviderComboBoxItem SelectedItem = _cmbSynchOption.SelectedItem as ProviderComboBoxItem;

                // The mapped path is kept only for a non-empty file choice. Another file starts
                // with a full sync, so the old file's sync dates and ids don't remove the events
                // it lacks.
                if (SelectedItem.ItemProvider.ToString().ToLowerInvariant() == "file" && !String.IsNullOrEmpty(tblFilePath.Text))
                {
                    if (Common.MappedFilePath != tblFilePath.Text)
                    {
                        new WCalServiceClass().ResetCalendarUpdateDate();
                    }
                    Common.MappedFilePath = tblFilePath.Text;
                }
                if (SelectedItem.ItemProvider.ToString().ToLowerInvariant() == "windows")
                {
                    // Windows points both paths at an .ics file named after the application inside
                    // the CommonDataFunctions.strWCalPath folder.
                    Common.FilePath = CommonDataFunctions.strWCalPath + CommonDataFunctions.strAppName + ".ics";
                    Common.MappedFilePath = Common.FilePath;
                }

                if (SelectedItem.ItemProvider.ToString().ToLowerInvariant() == "none")
                {
                    // None writes provider id 0 with sync off.
                    objProviderClass.UpdateProviderSetting(0, false, string.Empty, string.Empty);
                }
                // With the calendar column shown, google is written enabled by its id only when
                // 'same as' is ticked or a calendar name exists, and File only with a path;
                // otherwise id 0 with sync off is written. Any other selected item is written
                // enabled by its own id. With the column hidden, provider id 2 is written with the
                // Windows-sync checkbox value.
                if ((_grdContainerGoogle.Visibility == Visibility.Visible) && SelectedItem != null)
                {
                    if (SelectedItem.ItemProvider.ToString().ToLowerInvariant() == "google")
                    {
                        if (_chbSameAsIntCal.IsChecked.Value == false && (String.IsNullOrEmpty(_txtCalUserName.Text)))
                        {
                            objProviderClass.UpdateProviderSetting(0, false, string.Empty, string.Empty);

                        }
                        else
                        {
                            objProviderClass.UpdateProviderSetting(SelectedItem.ItemId, true, string.Empty, string.Empty);
                        }
                    }
                    else if (SelectedItem.ItemProvider.ToString().ToLowerInvariant() == "file")
                    {
                        if (String.IsNullOrEmpty(tblFilePath.Text))
                        {
                            objProviderClass.UpdateProviderSetting(0, false, string.Empty, string.Empty);
                        }
                        else
                        {
                            objProviderClass.UpdateProviderSetting(SelectedItem.ItemId, true, Common.FilePath, tblFilePath.Text);
                        }
                    }
                    else
                    {
                        objProviderClass.UpdateProviderSetting(SelectedItem.ItemId, true, string.Empty, string.Empty);
                    }

                }
                else if (_grdContainerGoogle.Visibility == Visibility.Hidden)
                {
                    objProviderClass.UpdateProviderSetting(2, _chbSynchWithWindows.IsChecked.Value, string.Empty, string.Empty);
                }
                // A calendar to sync with is set: the large layout watches its sync dates.
                if (SelectedItem != null && SelectedItem.ItemProvider.ToString().ToLowerInvariant() != "none")
                {
                    Common.CallAddWatcherForCalendarXml();
                }

                // Raised before ClearControls, so subscribers still see the filled fields.
                if (SettingDone_Clicked != null)
                {
                    SettingDone_Clicked();
                }
                ClearControls();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }

        }

        /// <summary>
        /// Function that occurs when the _btnCancel control is clicked.
        /// </summary>
        /// <param name="sernder">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If a path is shown that differs from the saved one (Common.MappedFilePath),
                // Cancel deletes the file the browser chose (Common.FilePath) only when the browser
                // made it, and takes the saved paths back. Failures to delete are ignored so the
                // cancel itself always completes.
                if (!String.IsNullOrEmpty(tblFilePath.Text) && (Common.MappedFilePath != tblFilePath.Text) && File.Exists(Common.FilePath))
                {
                    try
                    {
                        if (Common.FilePath == uc_FileBrowser.CreatedFilePath)
                        {
                            File.Delete(Common.FilePath);
                        }
                    }
                    catch (Exception) { }
                    Common.SetDefaultCalendarSynchFilePath();
                }
                // Cleared on both Done and Cancel before the host is notified.
                Common.IsSettingsOpened = false;
                if (SettingCancel_Clicked != null)
                {
                    SettingCancel_Clicked();
                }
                ClearControls();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }

        }

        /// <summary>
        /// Function that occurs when the _chbSamaAsIntCal control is clicked.
        /// </summary>
        /// <param name="sernder">Specifies the object which raised the event.</param>
        /// <param name="e">Specifies the arguments of the event.</param>
        private void _chbSameAsIntCal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A user click ends the automatic linking: with both flags now false,
                // ChecksForEmailLogin ticks 'same as' by itself only while the checkbox is
                // disabled. _IsCalSettingLoad lets EnableDisableCalControls copy email credentials
                // again.
                _IsSettingLoadedFirstTime = false;
                _IsChbCheckedByUser = true;
                _IsCalSettingLoad = true;

                // Fills the calendar fields from the email fields when ticked, or from the stored
                // calendar account when unticked, before they are locked or unlocked.
                FillGoogleSynchInformation(_chbSameAsIntCal.IsChecked.Value);

                if (_chbSameAsIntCal.IsChecked.Value)
                {
                    _txtCalUserName.IsEnabled = false;
                    _pbxCalPassword.IsEnabled = false;
                }
                else
                {
                    _txtCalUserName.IsEnabled = true;
                    _pbxCalPassword.IsEnabled = true;
                }
               
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            
        }

        /// <summary>
        /// Function that clears the complete form.
        /// </summary>
        public void ClearControls()
        {
            // Setting these texts fires the TextChanged checks, which still compare with the old
            // objUser because it is replaced last.
            _pbxCalPassword.Text = String.Empty;
            _txtCalUserName.Text = String.Empty;
            _IsSettingLoadedFirstTime = true;
            _pbxEmailPassword.Text = String.Empty;
            _txtEmailPort.Text = String.Empty;
            _txtEmailUserName.Text = String.Empty;
            _uc_ErrorControl.Visibility = Visibility.Collapsed;
            objUser = new UserObject();

        }

        #endregion

        #region Method to fill the class objects

        /// <summary>
        /// Method to fill the control of the form.
        /// </summary>
        public void FillDetails()
        {
            try
            {
                // Loads the stored user for the current family id. A stored email server other
                // than the Gmail host is dropped in memory: server, name and password are blanked
                // and the port set to googlePort, so the form loads Gmail credentials or none.
                int intFamilyID = CommonDataFunctions.familyID;

                //Added for getting records to class
                objUser = objUserClass.GetUserDetails(intFamilyID);
                if ((objUser != null) && (!String.IsNullOrEmpty(objUser.CalendarProvider)) && (objUser.CalendarProvider.ToLowerInvariant() != "smtp.gmail.com"))
                {
                    objUser.CalendarProvider = string.Empty;
                    objUser.CalendarUserNameforMail = string.Empty;
                    objUser.CalendarUserPassword = string.Empty;
                    objUser.CalendarPort = googlePort;
                }
                // _IsSettingLoadedFirstTime is false only when the stored email name and password
                // both have values.
                if (objCommon.ValidateEventObjectProperty(objUser.CalendarUserNameforMail) && objCommon.ValidateEventObjectProperty(objUser.CalendarUserPassword))
                {
                    _IsSettingLoadedFirstTime = false;
                }
                else
                {
                    _IsSettingLoadedFirstTime = true;
                }
                // IsSettingSetForCal is raised here when server, name and password are all stored,
                // and this method never lowers it.
                if (objCommon.ValidateEventObjectProperty(objUser.CalendarProvider) && objCommon.ValidateEventObjectProperty(objUser.CalendarUserNameforMail) && objCommon.ValidateEventObjectProperty(objUser.CalendarUserPassword))
                {
                    Common.IsSettingSetForCal = true;
                }

                // When File is among CalendarsToSyncWith, the path comes from the File provider
                // row that has sync in use, with the last such row winning, and account details
                // are filled only when stored email credentials exist; without File they are
                // filled anyway.
                if (objUser.CalendarsToSyncWith.Contains("File"))
                {
                    List<LorvoVan.BLL.ProviderSettingsObject> listProvider = new List<ProviderSettingsObject>();
                    listProvider = objProviderClass.GetProviderSettings();

                    for (int i = 0; i < listProvider.Count; i++)
                    {
                        if (listProvider[i].IsSynchUse && (listProvider[i].ProviderName == "File"))
                        {
                            tblFilePath.Text = listProvider[i].ProviderFilePath;
                        }
                    }

                    if (!string.IsNullOrEmpty(objUser.CalendarUserNameforMail) && !string.IsNullOrEmpty(objUser.CalendarUserPassword))
                    {
                        FillCalendarDetails();
                    }
                }
                else
                {
                    FillCalendarDetails();
                }

                // Buttons and checkbox are set from the filled fields before the sync combo is
                // rebuilt, and building the combo can then disable the calendar controls for
                // Windows or File.
                EnableDisableDoneButton();
                EnableDisableCheckBox();
                FillSynchronizationComboBox();

                ProviderComboBoxItem SelectedItem = _cmbSynchOption.SelectedItem as ProviderComboBoxItem;

                // 'Same as' is unavailable without email text, or when the selection is Windows or
                // None by displayed text or File by provider name.
                if (String.IsNullOrEmpty(_txtEmailUserName.Text) && String.IsNullOrEmpty(_pbxEmailPassword.Text))
                {
                    _chbSameAsIntCal.IsEnabled = false;

                }
                else if ((SelectedItem != null) && (Convert.ToBoolean(SelectedItem.Content.ToString().ToLowerInvariant() == "windows") || Convert.ToBoolean(SelectedItem.Content.ToString().ToLowerInvariant() == "none" || Convert.ToBoolean(SelectedItem.ItemProvider.ToLowerInvariant() == "file"))))
                {
                    _chbSameAsIntCal.IsEnabled = false;
                }
                else
                {
                    _chbSameAsIntCal.IsEnabled = true;
                }
                _txtEmailUserName.Focus();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function to fill the email account and calendar account details of the user.
        /// </summary>
        private void FillCalendarDetails()
        {
            try
            {
                // With the email setting off, the calendar fields are emptied and then reloaded
                // from the stored calendar account through FillGoogleSynchInformation(false).
                if (!objUser.IsCalEmailSettingEnable)
                {
                    _txtCalUserName.Text = string.Empty;
                    _pbxCalPassword.Text = string.Empty;
                    _chbSameAsIntCal.IsChecked = false;
                    _btnLogin.IsEnabled = false;
                    FillGoogleSynchInformation(false);
                }
                else
                {
                    // On a fresh load all four fields are empty, so boolSameAsCal is true. Then,
                    // with no stored email name and password the email fields are blanked;
                    // otherwise they are filled from objUser (name, password, port) and the email
                    // side is marked authenticated.
                    bool boolSameAsCal = _txtEmailUserName.Text.CompareTo(_txtCalUserName.Text) == 0 && _pbxEmailPassword.Text.CompareTo(_pbxCalPassword.Text) == 0;

                    if (!objCommon.ValidateEventObjectProperty(objUser.CalendarUserNameforMail) && !objCommon.ValidateEventObjectProperty(objUser.CalendarUserPassword) && boolSameAsCal)
                    {
                        _txtEmailUserName.Text = string.Empty;
                        _pbxEmailPassword.Text = string.Empty;
                        _txtEmailPort.Text = string.Empty;
                    }
                    else if (boolSameAsCal || (!objCommon.ValidateEventObjectProperty(_txtEmailUserName.Text) && (!objCommon.ValidateEventObjectProperty(_pbxEmailPassword.Text) || objCommon.ValidateEventObjectProperty(_txtEmailPort.Text))))
                    {
                        _txtEmailUserName.Text = objUser.CalendarUserNameforMail;
                        _pbxEmailPassword.Text = objUser.CalendarUserPassword;
                        _txtEmailPort.Text = objUser.CalendarPort;
                        _IsAuthenticationSuceededForEmail = true;
                    }
                    // When the shown name is the stored one, its first edit will clear the
                    // password.
                    if (!string.IsNullOrEmpty(_txtEmailUserName.Text) && _txtEmailUserName.Text == objUser.CalendarUserNameforMail)
                    {
                        _IsEmailSettingChangeFirstTime = true;
                    }
                    if (!objCommon.ValidateEventObjectProperty(_pbxEmailPassword.Text) && !objCommon.ValidateEventObjectProperty(_txtEmailUserName.Text))
                    {
                        _txtEmailUserName.Text = string.Empty;
                    }
                    if (!objCommon.ValidateEventObjectProperty(_txtEmailPort.Text) && objCommon.ValidateEventObjectProperty(_pbxEmailPassword.Text) && objCommon.ValidateEventObjectProperty(_txtEmailUserName.Text))
                    {
                        _txtEmailPort.Text = googlePort;
                    }
                    EnableDisableEmailLogin();

                    // An empty stored server is taken as the Gmail host. FillDetails already
                    // blanks any other host, so on load this branch sets it to smtp.gmail.com; for
                    // another host the 'same as' row and description are hidden and the calendar
                    // account is loaded unlinked.
                    if (string.IsNullOrEmpty(objUser.CalendarProvider))
                    {
                        objUser.CalendarProvider = "smtp.gmail.com";
                    }
                    if (objUser.CalendarProvider != "smtp.gmail.com")
                    {
                        _tblEmailDesc.Visibility = Visibility.Hidden;
                        _spnlCheck.Visibility = Visibility.Hidden;
                        FillGoogleSynchInformation(false);
                    }
                    else
                    {
                        FillGoogleSynchInformation(objUser.IsSameAsInternetCalendar);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function that fills the synchronization combobox.
        /// </summary>
        private void FillSynchronizationComboBox()
        {
            try
            {
                bool boolIsEnabled = false;
                bool boolIsGoogle = false, boolIsSelected = false;

                if (_cmbSynchOption != null)
                {
                    // The combo is rebuilt on every fill; only providers that are enabled and
                    // marked for internet-calendar use get an item.
                    _cmbSynchOption.Items.Clear();
                }

                List<LorvoVan.BLL.ProviderSettingsObject> listProvider = new List<ProviderSettingsObject>();
                listProvider = objProviderClass.GetProviderSettings();

                if ((listProvider != null) && (listProvider.Count > 0))
                {
                    if (_cmbSynchOption != null)
                    {
                        ProviderComboBoxItem comboboxitem;
                        for (int i = 0; i < listProvider.Count; i++)
                        {
                            if (listProvider[i].IsEnabled && listProvider[i].UseForIntCal)
                            {
                                boolIsEnabled = true;
                                comboboxitem = new ProviderComboBoxItem(listProvider[i].ProviderId,listProvider[i].ProviderName.ToString());
                                comboboxitem.ItemId = listProvider[i].ProviderId;
                                comboboxitem.ItemProvider = listProvider[i].ProviderName.ToString();
                                comboboxitem.Content = listProvider[i].ProviderName.ToString();
                                // A google provider keeps the calendar column; without one the
                                // layout switches to email only further down.
                                if (comboboxitem.ItemProvider.ToString().ToLowerInvariant() == "google")
                                {
                                    boolIsGoogle = true;
                                }
                                // Windows and File both write their sync flag into the
                                // Windows-sync checkbox, so whichever comes later in the list sets
                                // it; one that is in use also disables the calendar credentials.
                                if (comboboxitem.ItemProvider.ToString().ToLowerInvariant() == "windows")
                                {
                                    _chbSynchWithWindows.IsChecked = listProvider[i].IsSynchUse;
                                    if (listProvider[i].IsSynchUse)
                                    {
                                        EnableDisableCalControls(false);
                                        boolIsSelected = true;
                                    }
                                }
                                if (comboboxitem.ItemProvider.ToString().ToLowerInvariant() == "file")
                                {
                                    _chbSynchWithWindows.IsChecked = listProvider[i].IsSynchUse;
                                    if (listProvider[i].IsSynchUse)
                                    {
                                        EnableDisableCalControls(false);
                                        boolIsSelected = true;

                                    }
                                    // File shows the localized SC_File text, while ItemProvider
                                    // keeps 'File' for the comparisons elsewhere.
                                    comboboxitem.Content = FindResource("SC_File") as string;
                                }

                                // Items with sync in use are marked selected, which makes the
                                // combo open on the provider that is currently in use.
                                if (listProvider[i].IsSynchUse)
                                {
                                    comboboxitem.IsSelected = true;
                                    boolIsSelected = true;
                                }

                                _cmbSynchOption.Items.Add(comboboxitem);
                            }
                        }
                        // None is appended last with id Count + 1 and is selected when no provider
                        // was in use. Example: three providers give None the id 4.
                        comboboxitem = new ProviderComboBoxItem(listProvider.Count + 1, "None");
                        comboboxitem.ItemId = listProvider.Count + 1;
                        comboboxitem.ItemProvider = "None";
                        comboboxitem.Content =  FindResource("SC_None") as string;
                        _cmbSynchOption.Items.Add(comboboxitem);
                        if (!boolIsSelected)
                        {
                            comboboxitem.IsSelected = true;
                        }
                    }
                    // Without a google provider the calendar column and its heading are hidden,
                    // and the email column and heading span three grid columns with margins of 320
                    // left and 200 right; the Windows-sync row is shown in place of 'same as'.
                    if (!boolIsGoogle)
                    {
                        _spnlCheck.Visibility = Visibility.Hidden;
                        _spnlCheckForWindowsSynch.Visibility = Visibility.Visible;
                        _grdContainerGoogle.Visibility = Visibility.Hidden;
                        _grdContainerEmail.Margin = new Thickness(320, 0, 200, 0);
                        Grid.SetColumnSpan(_grdContainerEmail, 3);
                        _grdHeadingGoogle.Visibility = Visibility.Hidden;
                        _grdHeadingEmail.Margin = new Thickness(320, 0, 200, 0);
                        Grid.SetColumnSpan(_grdHeadingEmail, 3);
                        _brdEmail.Visibility = Visibility.Visible;
                        _brdContainerBorder.Visibility = Visibility.Hidden;
                    }
                    // When no provider qualified for the combo, the Windows-sync row is hidden
                    // again.
                    if (!boolIsEnabled)
                    {
                        _spnlCheckForWindowsSynch.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // An empty or null provider list gives the same email-only layout without the
                    // Windows-sync row, and the combo stays empty, without even a None item.
                    _spnlCheckForWindowsSynch.Visibility = Visibility.Hidden;
                    _spnlCheck.Visibility = Visibility.Hidden;
                    _grdContainerGoogle.Visibility = Visibility.Hidden;
                    _grdContainerEmail.Margin = new Thickness(320, 0, 200, 0);
                    Grid.SetColumnSpan(_grdContainerEmail, 3);
                    _grdHeadingGoogle.Visibility = Visibility.Hidden;
                    _grdHeadingEmail.Margin = new Thickness(320, 0, 200, 0);
                    Grid.SetColumnSpan(_grdHeadingEmail, 3);
                    _brdEmail.Visibility = Visibility.Visible;
                    _brdContainerBorder.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function to load the Google Sync Information
        /// </summary>
        private void FillGoogleSynchInformation(bool boolIsSameAsEmail)
        {
            try
            {
                // Setting IsChecked from code raises Checked or Unchecked but not Click, so
                // _chbSameAsIntCal_Unchecked can run here and clear _IsCalSettingLoad.
                _chbSameAsIntCal.IsChecked = boolIsSameAsEmail;
                if (boolIsSameAsEmail)
                {
                    // Linked, the calendar fields copy the email fields. Unlinked, they get the
                    // stored calendar account, password clearing on the first name edit is armed
                    // when a name was stored, and the calendar side counts as authenticated
                    // because it shows stored values.
                    _txtCalUserName.Text = _txtEmailUserName.Text;
                    _pbxCalPassword.Text = _pbxEmailPassword.Text;
                }
                else
                {
                    _txtCalUserName.Text = objUser.InternetCalUserName;
                    _pbxCalPassword.Text = objUser.InternetCalPassword;
                    if ((!string.IsNullOrEmpty(_txtCalUserName.Text)) && (_txtCalUserName.Text == objUser.InternetCalUserName))
                    {
                        _IsCalSettingChangeFirstTime = true;
                    }
                    _IsAuthenticationSucceededForCal = true;
                }
                EnableDisableTestGoogleLogin();
                EnableDisableDoneButton();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// <para>Method to check whether it is natural number or not.</para>
        /// <para>Natural number is a number greater than 0.</para>
        /// </summary>
        /// <param name="strNumber">Contains the number to be checked.</param>
        /// <returns>Returns a true if it is a natural number and false if it is not</returns>
        private bool IsNaturalNumber(string strNumber)
        {
            // The first pattern rejects any character other than 0 to 9, including spaces and
            // signs; the second needs a non-zero digit somewhere. Examples: '0587' gives true,
            // while '000', '-5' and the empty string give false.
            Regex objNotNaturalPattern = new Regex("[^0-9]");
            Regex objNaturalPattern = new Regex("0*[1-9][0-9]*");
            return !objNotNaturalPattern.IsMatch(strNumber) && objNaturalPattern.IsMatch(strNumber);
        }


        /// <summary>
        /// Returns a true if the int value if strNumber.
        /// </summary>
        /// <param name="strNumber">Integer as string</param>
        /// <returns></returns>
        private bool IsIntValue(string strNumber)
        {
            try
            {
                // Convert.ToInt32 throws FormatException or OverflowException, and either is
                // logged and read as false. Example: '2147483648' overflows and gives false. A
                // null string converts to 0 and gives true.
                int i = Convert.ToInt32(strNumber);
                return true;
            }
            catch(Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        #endregion

        #region Advance Filling Method

        /// <summary>
        /// Method to fill advance Setting Combobox.
        /// </summary>
        private void FillAdvanceSettingsComboBox()
        {
            try
            {
                bool boolIsSelected = false;
                List<LorvoVan.BLL.ProviderSettingsObject> listProvider = new List<ProviderSettingsObject>();
                listProvider = objProviderClass.GetProviderSettings();

                // With an empty provider list nothing is cleared or added, so earlier items stay.
                if ((listProvider != null) && (listProvider.Count > 0) && (_cmbAdvanceSetting != null))
                {
                    _cmbAdvanceSetting.Items.Clear();
                    int intItemNumber = listProvider.Count + 1;
                    ProviderComboBoxItem comboboxitem;
                    for (int i = 0; i < listProvider.Count; i++)
                    {
                        // Items here carry the SMTP host in ItemProvider and the provider name as
                        // Content. The stored host is preselected, compared case-insensitively,
                        // only while the email setting is enabled; otherwise None, with id Count +
                        // 1, is selected.
                        if (listProvider[i].UseForEmailSetting)
                        {
                            comboboxitem = new ProviderComboBoxItem(listProvider[i].ProviderId, listProvider[i].ProviderSMTPSetting.ToString());
                            comboboxitem.ItemId = listProvider[i].ProviderId;
                            comboboxitem.ItemProvider = listProvider[i].ProviderSMTPSetting.ToString();
                            comboboxitem.Content = listProvider[i].ProviderName.ToString();
                            _cmbAdvanceSetting.Items.Add(comboboxitem);
                            if (objUser != null && objUser.IsCalEmailSettingEnable && (objUser.CalendarProvider.ToLowerInvariant() == listProvider[i].ProviderSMTPSetting.ToString().ToLowerInvariant()))
                            {
                                comboboxitem.IsSelected = true;
                                boolIsSelected = true;
                            }
                        }
                    }
                    comboboxitem = new ProviderComboBoxItem(intItemNumber, "None");
                    comboboxitem.ItemId = intItemNumber;
                    comboboxitem.ItemProvider = "None";
                    comboboxitem.Content = FindResource("SC_None") as string;
                    _cmbAdvanceSetting.Items.Add(comboboxitem);
                    if (!boolIsSelected)
                    {
                        comboboxitem.IsSelected = true;
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function to fill the details of advance setting control(Combobox).
        /// </summary>
        private void FillAdvanceSettingsDetails()
        {
            try
            {
                ProviderComboBoxItem SelectedItem = _cmbAdvanceSetting.SelectedItem as ProviderComboBoxItem;

                if ((SelectedItem != null))
                {
                    // When None is selected the first entry is chosen instead; that change fires
                    // SelectionChanged, whose handler also runs FillAdvanceDetails, so the fields
                    // are filled twice in that case.
                    if (SelectedItem.ItemProvider.ToString().ToLowerInvariant() == "none")
                    {
                        _cmbAdvanceSetting.SelectedIndex = 0;
                    }
                    FillAdvanceDetails();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function to fill the Email Details and change the layout of the Control.
        /// </summary>
        private void FillAdvanceDetails()
        {
            try
            {
                ProviderComboBoxItem SelectedItem = _cmbAdvanceSetting.SelectedItem as ProviderComboBoxItem;

                if ((SelectedItem != null))
                {
                    // Fields are enabled first. Only the Gmail host is filled here; for other
                    // hosts the fields keep their text.
                    EnableDisableAdvanceCalControls(true);
                    if (SelectedItem.ItemProvider.ToString().ToLowerInvariant() == "smtp.gmail.com")
                    {
                        // With an empty or Gmail stored host the main email fields are copied in,
                        // with the port falling back to googlePort and SSL taken from objUser.
                        // With a different stored host the fields start blank, with port
                        // googlePort and SSL on.
                        if (string.IsNullOrEmpty(objUser.CalendarProvider) || (objUser.CalendarProvider.ToLowerInvariant() == "smtp.gmail.com"))
                        {
                            _txtEmailUsernameAdvance.Text = _txtEmailUserName.Text;
                            _pbxEmailPasswordAdvance.Text = _pbxEmailPassword.Text;
                            _IsEmailSettingChangeFirstTimeAdvance = true;
                            if (!string.IsNullOrEmpty(_txtEmailPort.Text))
                            {
                                _txtPort.Text = _txtEmailPort.Text;
                            }
                            else
                            {
                                _txtPort.Text = googlePort;
                            }
                            _chbSSL.IsChecked = objUser.IsCalSSLEnable;
                            _txtPort.IsEnabled = true;

                        }
                        else
                        {
                            _txtEmailUsernameAdvance.Text = string.Empty;
                            _pbxEmailPasswordAdvance.Text = string.Empty;
                            _txtPort.Text = googlePort;
                            _chbSSL.IsChecked = true;
                        }
                        // The server is fixed to smtp.gmail.com and locked for this entry.
                        _txtSMTP.Text = "smtp.gmail.com";
                        _txtSMTP.IsEnabled = false;
                        _txtPort.IsEnabled = true;
                    }

                    ChecksForAdvanceEmailLogin();
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function to enable and disable the Advance setting Controls.
        /// </summary>
        /// <param name="boolIsEnabled">Enable or Disable the control</param>
        private void EnableDisableAdvanceCalControls(bool boolIsEnabled)
        {
            try
            {
                _txtEmailUsernameAdvance.IsEnabled = boolIsEnabled;
                _pbxEmailPasswordAdvance.IsEnabled = boolIsEnabled;
                _btnUseDefault.IsEnabled = boolIsEnabled;
                _txtPort.IsEnabled = boolIsEnabled;
                _txtSMTP.IsEnabled = boolIsEnabled;
                _chbSSL.IsEnabled = boolIsEnabled;
                _btnUseDefault.IsEnabled = boolIsEnabled;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function to check the advance email settings and enable/disable the advance login.
        /// </summary>
        private void ChecksForAdvanceEmailLogin()
        {
            try
            {
                if (!string.IsNullOrEmpty(_txtEmailUsernameAdvance.Text) && !string.IsNullOrEmpty(_pbxEmailPasswordAdvance.Text) && !string.IsNullOrEmpty(_txtPort.Text) && !string.IsNullOrEmpty(_txtSMTP.Text))
                {
                    _btnAdvanceLogin.IsEnabled = true;
                    if (_txtEmailUsernameAdvance.Text.ToLowerInvariant() == objUser.CalendarUserNameforMail.ToLowerInvariant() && _pbxEmailPasswordAdvance.Text.Trim() == objUser.CalendarUserPassword.Trim() && _txtPort.Text.Trim() == objUser.CalendarPort.Trim() && _txtSMTP.Text.ToLowerInvariant().Trim() == objUser.CalendarProvider.ToLowerInvariant().Trim())
                    {
                        _IsAuthenticationSuceededForAdvanceEmail = true;
                    }
                    else
                    {
                        _IsAuthenticationSuceededForAdvanceEmail = false;
                    }
                }
                else
                {
                    _btnAdvanceLogin.IsEnabled = false;
                    _IsAuthenticationSuceededForAdvanceEmail = false;
                }
                EnableDisableAdvanceDoneButton();

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function to enable/disable the Advance Done button.
        /// </summary>
        private void EnableDisableAdvanceDoneButton()
        {
            try
            {
                // The advanced Done button follows the advanced authentication flag, except that a
                // None selection enables it regardless.
                if (_IsAuthenticationSuceededForAdvanceEmail)
                {
                    _btnDoneAdvance.IsEnabled = true;
                }
                else
                {
                    _btnDoneAdvance.IsEnabled = false;
                }
                ProviderComboBoxItem SelectedItem = _cmbAdvanceSetting.SelectedItem as ProviderComboBoxItem;

                if ((SelectedItem != null) && (SelectedItem.ItemProvider.ToString().ToLowerInvariant() == "none"))
                {
                    _btnDoneAdvance.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        #region PasswordChanged Methods

        /// <summary>
        /// Function to check the email settings and enable/disable the email login.
        /// </summary>
        private void ChecksForEmailLogin()
        {
            bool flag;
            ProviderComboBoxItem SelectedItem;
            // flag starts as the current 'same as' state and becomes true when the Gmail host gets
            // linked below; it then decides whether the stored-match test applies and whether the
            // calendar result copies the email result.
            flag = _chbSameAsIntCal.IsChecked.Value;

            try
            {
                SelectedItem = _cmbSynchOption.SelectedItem as ProviderComboBoxItem;

                if ((SelectedItem != null) && Convert.ToBoolean(SelectedItem.Content.ToString().ToLowerInvariant() == "google"))
                {
                    // For the google option, 'same as' is kept or set when it is ticked already,
                    // or when the automatic rule holds: no user click yet or checkbox disabled,
                    // email setting enabled, both calendar fields empty and some email text
                    // present. Linking also needs _txtSMTP, filled from objUser when empty, to
                    // hold the Gmail host. If the rule fails the box is unticked.
                    if (_chbSameAsIntCal.IsChecked.Value || ((_IsSettingLoadedFirstTime || !_IsChbCheckedByUser || !_chbSameAsIntCal.IsEnabled) && (objUser.IsCalEmailSettingEnable && (string.IsNullOrEmpty(_pbxCalPassword.Text) && string.IsNullOrEmpty(_txtCalUserName.Text) && (!string.IsNullOrEmpty(_txtEmailUserName.Text) || !string.IsNullOrEmpty(_pbxEmailPassword.Text))))))
                    {
                        if (string.IsNullOrEmpty(_txtSMTP.Text))
                        {
                            _txtSMTP.Text = objUser.CalendarProvider;
                        }
                        if (_txtSMTP.Text == "smtp.gmail.com")
                        {
                            FillGoogleSynchInformation(true);
                            flag = true;
                        }
                    }
                    else
                    {
                        _chbSameAsIntCal.IsChecked = false;
                    }
                }
                if (!flag && !String.IsNullOrEmpty(_txtEmailUserName.Text) && !string.IsNullOrEmpty(_pbxEmailPassword.Text) &&
                    (_pbxEmailPassword.Text == objUser.CalendarUserPassword) && (_txtEmailUserName.Text == objUser.CalendarUserNameforMail) && (_txtEmailPort.Text.ToLowerInvariant() == objUser.CalendarPort.ToLowerInvariant()) ||
                    (string.IsNullOrEmpty(_txtEmailUserName.Text) && string.IsNullOrEmpty(_pbxEmailPassword.Text)) && String.IsNullOrEmpty(_txtEmailPort.Text))
                {
                    _IsAuthenticationSuceededForEmail = true;
                }
                else
                {
                    _IsAuthenticationSuceededForEmail = false;
                }

                EnableDisableEmailLogin();
                EnableDisableDoneButton();

                if (flag)
                {
                    // When linked, the calendar result copies the email result and the calendar
                    // fields are locked.
                    _IsAuthenticationSucceededForCal = _IsAuthenticationSuceededForEmail;
                    _txtCalUserName.IsEnabled = false;
                    _pbxCalPassword.IsEnabled = false;
                }

                if ((_txtEmailUserName.Text == string.Empty) && (_pbxEmailPassword.Text == string.Empty))
                {
                    _chbSameAsIntCal.IsChecked = false;
                }

                // Both email fields empty unticks 'same as', and 'same as' is also disabled for
                // any selected option whose text isn't 'google'.
                if (((_txtEmailUserName.Text == string.Empty) && (_pbxEmailPassword.Text == string.Empty)) || ((SelectedItem != null) && (!Convert.ToBoolean(SelectedItem.Content.ToString().ToLowerInvariant() == "google"))))
                {
                    _chbSameAsIntCal.IsEnabled = false;
                }
                else
                {
                    _chbSameAsIntCal.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        #region Thread Methods

        /// <summary>
        /// Function to check the Google authentication of the calendar account.
        /// </summary>
        private void PerformGoogleAuthenication()
        {
            bool boolStatus = false;
            try
            {
                string strCalEmail = _txtCalUserName.Text;
                if (!strCalEmail.Contains("@"))
                {
                    strCalEmail += googleDomain;
                }

                // An address that fails Common.ValidateEmail skips the login and is reported as a
                // failure.
                if (Common.ValidateEmail(strCalEmail))
                {
                    // The check runs against the Gmail server on googlePort, on the UI thread, so
                    // the window doesn't respond until it returns.
                    boolStatus = objSendMailClass.AuthenicateUser("smtp.gmail.com", Convert.ToInt32(googlePort), strCalEmail, _pbxCalPassword.Text);
                }

                _uc_ErrorControl.Visibility = Visibility.Visible;
                if (boolStatus)
                {
                    _btnGoogleLogin.IsEnabled = false;
                    _uc_ErrorControl.Open(FindResource("ERR_Authentication_Success").ToString(), this, true, true);
                    _txtCalUserName.Text = strCalEmail;
                    // After success the shown name is treated as stored, so the next name edit
                    // clears the password.
                    _IsCalSettingChangeFirstTime = true;

                }
                else
                {
                    _uc_ErrorControl.Open(FindResource("ERR_Authentication_Failure").ToString(), this, true, true);
                    _uc_ErrorControl.Visibility = Visibility.Collapsed;
                    // Clearing this makes Common_HandleOkOnError focus the calendar name after a
                    // failed calendar login.
                    _IsAuthenticationFailsForEmail = false;

                }
                // The result is stored after the name write-back, whose TextChanged check would
                // otherwise leave the calendar marked unverified.
                _IsAuthenticationSucceededForCal = boolStatus;
                EnableDisableDoneButton();

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function to check the authentication of the email account.
        /// </summary>
        private void PerformEmailAuthentication()
        {

            try
            {
                bool boolStatus = false;

                string domain = _txtSMTP.Text;
                // The suffix is everything after the first dot of the server: 'smtp.gmail.com'
                // gives '@gmail.com'. A server without a dot gives IndexOf -1, so the whole host
                // is used: 'mailhost' gives '@mailhost'.
                domain = "@" + domain.Substring(domain.IndexOf('.') + 1, domain.Length - (domain.IndexOf('.') + 1));

                string Email = string.Empty;
                // The advanced fields are checked while the advanced backdrop is visible, the main
                // ones otherwise. The password is saved and written back after the name change
                // because the name's TextChanged handler may clear it on a first edit.
                if (_TransparentBGAdvance.Visibility == Visibility.Visible)
                {

                    string strEmail = _pbxEmailPasswordAdvance.Text;
                    if (!_txtEmailUsernameAdvance.Text.Contains("@"))
                    {
                        _txtEmailUsernameAdvance.Text = _txtEmailUsernameAdvance.Text + domain;
                        _pbxEmailPasswordAdvance.Text = strEmail;
                    }
                    Email = _txtEmailUsernameAdvance.Text;
                }
                else
                {
                    string strEmail = _pbxEmailPassword.Text;
                    if (!_txtEmailUserName.Text.Contains("@"))
                    {
                        _txtEmailUserName.Text = _txtEmailUsernameAdvance.Text + domain;
                        _pbxEmailPassword.Text = strEmail;
                    }

                    Email = _txtEmailUserName.Text;

                }


                _uc_ErrorControl.Open(FindResource("ERR_Authentication_Failure").ToString(), this, true, true);
                _uc_ErrorControl.Visibility = Visibility.Collapsed;
                if (Common.ValidateEmail(Email))
                {
                    // The advanced login uses the typed server and port, the main login the Gmail
                    // server with the main port; both ports were checked by the login click, so
                    // Convert.ToInt32 can parse them.
                    if (_TransparentBGAdvance.Visibility == Visibility.Visible)
                    {
                        boolStatus = objSendMailClass.AuthenicateUser(_txtSMTP.Text, Convert.ToInt32(_txtPort.Text), _txtEmailUsernameAdvance.Text, _pbxEmailPasswordAdvance.Text);
                        // In the overlay, the advanced Done button follows the login result
                        // directly.
                        _btnDoneAdvance.IsEnabled = boolStatus;
                    }
                    else
                    {
                        boolStatus = objSendMailClass.AuthenicateUser("smtp.gmail.com", Convert.ToInt32(_txtEmailPort.Text), _txtEmailUserName.Text, _pbxEmailPassword.Text);
                    }

                }
                else
                {
                    _uc_ErrorControl.Open(FindResource("ERR_Authentication_Failure").ToString(), this, true, true);
                    _uc_ErrorControl.Visibility = Visibility.Visible;
                }


                // Success disables the main login and arms password clearing on the next name
                // edit. Failure resets the main port to googlePort and marks the email as the
                // failed side for the OK handler.
                if (boolStatus)
                {
                    _btnLogin.IsEnabled = false;
                    _uc_ErrorControl.Open(FindResource("ERR_Authentication_Success").ToString(), this, true, true);
                    _uc_ErrorControl.Visibility = Visibility.Visible;
                    _IsEmailSettingChangeFirstTime = true;

                }
                else
                {
                    _txtEmailPort.Text = googlePort;
                    _IsAuthenticationFailsForEmail = true;
                }


                // Only a main-screen check updates the email flag, and the calendar flag when
                // linked; an overlay check changes only the advanced Done button.
                if ((_TransparentBGAdvance.Visibility) != Visibility.Visible)
                {
                    _IsAuthenticationSuceededForEmail = boolStatus;
                    if (_chbSameAsIntCal.IsChecked.Value)
                    {
                        _IsAuthenticationSucceededForCal = _IsAuthenticationSuceededForEmail;
                    }
                }


                EnableDisableDoneButton();

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }

        }

        #endregion

        #region Google Login

        /// <summary>
        /// Function to check the calendar account settings and enable/disable the calendar login.
        /// </summary>
        private void ChecksForGoogleLogin()
        {
            try
            {

                if ((objCommon.ValidateEventObjectProperty(_txtCalUserName.Text) && objCommon.ValidateEventObjectProperty(_pbxCalPassword.Text) && _pbxCalPassword.Text.ToLowerInvariant() == objUser.InternetCalPassword.ToLowerInvariant() && _txtCalUserName.Text.ToLowerInvariant() == objUser.InternetCalUserName.ToLowerInvariant()) || (!objCommon.ValidateEventObjectProperty(_txtCalUserName.Text) && !objCommon.ValidateEventObjectProperty(_pbxCalPassword.Text)))
                {
                    _IsAuthenticationSucceededForCal = true;
                }
                else
                {
                    _IsAuthenticationSucceededForCal = false;
                }

                EnableDisableTestGoogleLogin();
                EnableDisableDoneButton();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        #region Enable Disable Methods

        /// <summary>
        /// Function to Enable/Disable Calendar Login Control.
        /// </summary>
        private void EnableDisableTestGoogleLogin()
        {
            // The calendar login is offered only when unlinked and both calendar fields have text;
            // if either field is disabled the button keeps its current state.
            if (!_chbSameAsIntCal.IsChecked.Value && !string.IsNullOrEmpty(_pbxCalPassword.Text) && !string.IsNullOrEmpty(_txtCalUserName.Text))
            {
                if (_pbxCalPassword.IsEnabled && _txtCalUserName.IsEnabled)
                {
                    _btnGoogleLogin.IsEnabled = true;
                }
            }
            else
            {
                _btnGoogleLogin.IsEnabled = false;
            }
        }

        /// <summary>
        /// Function to Enable/Disable the Done button.
        /// </summary>
        private void EnableDisableDoneButton()
        {
            try
            {
                // When linked, the calendar flag first takes the email flag's value.
                if (_chbSameAsIntCal.IsChecked.Value)
                {
                    _IsAuthenticationSucceededForCal = _IsAuthenticationSuceededForEmail;
                }
                // Done is enabled when the email is verified with both fields set and the calendar
                // is linked, empty or verified with both fields; or when the calendar is verified
                // with both fields and the email is verified or empty; or when all four fields are
                // empty. Example: email verified, calendar name typed with an empty password gives
                // disabled.
                if (_IsAuthenticationSuceededForEmail && objCommon.ValidateEventObjectProperty(_txtEmailUserName.Text) && objCommon.ValidateEventObjectProperty(_pbxEmailPassword.Text))
                {
                    if (_chbSameAsIntCal.IsChecked.Value || (String.IsNullOrEmpty(_txtCalUserName.Text) && String.IsNullOrEmpty(_pbxCalPassword.Text)))
                    {
                        _btnDone.IsEnabled = true;
                    }
                    else if (!(_chbSameAsIntCal.IsChecked.Value) && _IsAuthenticationSucceededForCal && objCommon.ValidateEventObjectProperty(_txtCalUserName.Text) && objCommon.ValidateEventObjectProperty(_pbxCalPassword.Text))
                    {
                        _btnDone.IsEnabled = true;
                    }
                    else
                    {
                        _btnDone.IsEnabled = false;
                    }
                }
                else if (!(_chbSameAsIntCal.IsChecked.Value) && _IsAuthenticationSucceededForCal && objCommon.ValidateEventObjectProperty(_txtCalUserName.Text) && objCommon.ValidateEventObjectProperty(_pbxCalPassword.Text))
                {
                    if (_IsAuthenticationSuceededForEmail && objCommon.ValidateEventObjectProperty(_txtEmailUserName.Text) && objCommon.ValidateEventObjectProperty(_pbxEmailPassword.Text))
                    {
                        _btnDone.IsEnabled = true;
                    }
                    else if (String.IsNullOrEmpty(_txtEmailUserName.Text) && String.IsNullOrEmpty(_pbxEmailPassword.Text))
                    {
                        _btnDone.IsEnabled = true;
                    }
                    else
                    {
                        _btnDone.IsEnabled = false;
                    }
                }
                else if (String.IsNullOrEmpty(_txtEmailUserName.Text) && String.IsNullOrEmpty(_pbxEmailPassword.Text) && String.IsNullOrEmpty(_txtCalUserName.Text) && String.IsNullOrEmpty(_pbxCalPassword.Text))
                {
                    _btnDone.IsEnabled = true;

                }
                else
                {
                    _btnDone.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function to Enable/Disable Email Authentication Control.
        /// </summary>
        private void EnableDisableEmailLogin()
        {
            try
            {
                // The email login needs a name and a password; the port may stay empty because the
                // login click fills in googlePort.
                if (!String.IsNullOrEmpty(_txtEmailUserName.Text) && !string.IsNullOrEmpty(_pbxEmailPassword.Text))
                {
                    _btnLogin.IsEnabled = true;
                }
                else
                {
                    _btnLogin.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This function is used to enable/disable the check box control.
        /// </summary>

        private void EnableDisableCheckBox()
        {
            try
            {
                if (!_cmbSynchOption.HasItems)
                {
                    return;
                }
                int intSelectedIndex = _cmbSynchOption.SelectedIndex;
                if (intSelectedIndex == -1)
                {
                    intSelectedIndex = 0;
                }
                // The test reads the first combo item: 'same as' is enabled when either email
                // field has a value and that item's text is 'google'.
                ProviderComboBoxItem comboboxitem = _cmbSynchOption.Items[0] as ProviderComboBoxItem;
                if ((objCommon.ValidateEventObjectProperty(_pbxEmailPassword.Text) || objCommon.ValidateEventObjectProperty(_txtEmailUserName.Text)) &&
                       (Convert.ToBoolean(comboboxitem.Content.ToString().ToLowerInvariant() == "google")))
                {

                    _chbSameAsIntCal.IsEnabled = true;

                }
                else
                {
                    _chbSameAsIntCal.IsEnabled = false;
                }

                // Both email fields blank after trimming also untick 'same as'.
                if (string.IsNullOrEmpty(_pbxEmailPassword.Text.Trim()) && string.IsNullOrEmpty(_txtEmailUserName.Text.Trim()))
                {
                    _chbSameAsIntCal.IsChecked = false;
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        #region ProviderComboBoxItem

        /// <summary>
        /// Class for ComboBoxItem
        /// </summary>
        private class ProviderComboBoxItem : ComboBoxItem
        {
        
            public ProviderComboBoxItem(int IdItem, string ProviderItem)
            {
                // ItemId and ItemProvider are dependency properties registered below, so the
                // values live in each item's property store; the combo builders set them again
                // after construction.
                ItemId = IdItem;
                ItemProvider = ProviderItem;
            }

            /// <summary>
            /// Property for ProviderItem.
            /// </summary>
            public String ItemProvider
            {
                get
                {
                    // ItemProvider holds a provider name in the sync combo and an SMTP host in the
                    // advanced combo; None items hold 'None' in both.
                    return (string)GetValue(Provider);
                }
                set
                {
                    SetValue(Provider, value);
                }
            }

            /// <summary>
            /// Property for ItemId.
            /// </summary>
            public int ItemId
            {
                get
                {
                    // The cast also works before a value is set, because an int property
                    // registered without metadata defaults to 0.
                    return (int)GetValue(Id);
                }
                set
                {
                    SetValue(Id, value);
                }
            }

            /// <summary>
            /// Property for Provider
            /// </summary>
            public static readonly DependencyProperty Provider = DependencyProperty.Register("ItemProvider", typeof(String), typeof(ProviderComboBoxItem));

            /// <summary>
            /// Property for Id
            /// </summary>
            public static readonly DependencyProperty Id = DependencyProperty.Register("ItemId", typeof(int), typeof(ProviderComboBoxItem));

        }



        #endregion
    }
}

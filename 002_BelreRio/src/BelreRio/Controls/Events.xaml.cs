/*
 * Drives the large layout's event editing panel. Its template parts are looked up once, wired on
 * Loaded and unwired on Unloaded, and OpenEventKiosk copies an EventObject into them. Title and
 * start-day edits reach the day view's block at once, while Save reads every field back through
 * ReadControls, writes the event through EventClass and mails its address list. Delete asks for
 * confirmation and mails a cancellation, and when mail is needed but no calendar provider is set,
 * onEmailControlClicked hands the work to the layout instead of sending. The inline editor reaches
 * the same save and delete paths through Common.OnInlineEvent_Changed, but only while the panel is
 * closed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BelreRio.Classes;
using BelreRio.CommonControls;
using BelreRio.DAL.Common;
using BelreRio.Objects;
using LorvoVan.Common;
using VELLELOR.CalendarAndNotes.Controls;

namespace BelreRio.Controls
{
    /// <summary>
    /// The large layout's event panel ("event kiosk"): edits one event's title, dates, times,
    /// all-day flag, repeat, reminder, type, description and e-mail list, and saves, deletes or
    /// e-mails it.
    /// </summary>
    public partial class Events : UserControl
    {
        #region Delegates and Events

        public delegate void EnabledWeatherControl();
        /// <summary>
        /// Raised last when the panel closes, after onCloseEventKiosk.
        /// </summary>
        public event EnabledWeatherControl EnabledWeatherControl_Clicked;

        public delegate void CloseEventKiosk();
        /// <summary>
        /// Raised by ClosePanel after Common.CallEventKioskClosed, once the date selector, lists
        /// and spinner popups are shut.
        /// </summary>
        public event CloseEventKiosk onCloseEventKiosk;

        public delegate void TitleOutOfFocus();
        /// <summary>
        /// Raised when the title box loses focus, after its text is copied to EventElement; never
        /// raised while EventElement is null.
        /// </summary>
        public event TitleOutOfFocus onTitleOutOfFocus;

        public delegate void CancelClick(EventObjectUI EventObjectUI);
        /// <summary>
        /// Raised by Cancel with EventElement once its title is back to the value the panel opened
        /// with, before the day view redraw is asked for.
        /// </summary>
        public event CancelClick onCancelClick;

        public delegate void EventDateChanged(EventObjectUI EventObjectUI);
        /// <summary>
        /// Raised by the date selector's Done only when the start day changed, after EventForEdit
        /// already holds the new start and end.
        /// </summary>
        public event EventDateChanged onEventDateChanged;

        public delegate void DisableButtonsOnLargeLayout(bool boolEnable);
        /// <summary>
        /// Raised with true when OpenEventKiosk fills the panel.
        /// </summary>
        public event DisableButtonsOnLargeLayout DisableButtons_OnLargeLayout;

        /// <summary>
        /// Raised when mail is asked for and no mail account is set: the layout opens the
        /// settings, then sends (IsMailToBeSend) or reopens the e-mail list.
        /// </summary>
        public delegate void EmailControlClicked(bool IsMailToBeSend, SendMail.ObjectStatus Status, bool RefreshDayView);
        public event EmailControlClicked onEmailControlClicked;

        #endregion

        #region Public Fields

        /// <summary>
        /// The event being edited. ReadControls writes into this same object, and the inline editor
        /// path replaces it with the event it reports.
        /// </summary>
        public EventObject EventForEdit;
        /// <summary>
        /// The day view block for the event, or null; title, type and colour changes are copied to
        /// it as they happen.
        /// </summary>
        public EventObjectUI EventElement;
        /// <summary>
        /// Who opened the panel; passed on as the source of the kiosk events.
        /// </summary>
        public string EventOrignatedSource;
        /// <summary>
        /// True when the panel was opened by the Add event button.
        /// </summary>
        public bool IsButtonOrginated;
        /// <summary>
        /// Start and end being edited; the date buttons set the date and the spinners the time.
        /// </summary>
        public DateTime EventStartTime;
        public DateTime EventEndTime;
        /// <summary>
        /// Spinners found inside the two TimeSpinnerMain templates; ShowDates writes them and
        /// ReadSpinnerTimes reads them back.
        /// </summary>
        public TimeSpinner objTimeSpinnerStart;
        public TimeSpinner objTimeSpinnerEnd;

        #endregion

        #region Variables

        /// <summary>
        /// Reads and writes stored events, event types and e-mail lists.
        /// </summary>
        EventClass objEventClass = new EventClass();
        /// <summary>
        /// Shared instance, used here only to look up an event type's text colour.
        /// </summary>
        CommonDataFunctions objCommonDataFunc = CommonDataFunctions.Instance;

        /// <summary>
        /// Template parts, found by name in InitializeControls; the public members call it first,
        /// and the handlers are only wired after it.
        /// </summary>
        TextBox _txtTitle;
        TextBox _txtDescription;
        TextBox _txtEmail;
        TextBlock _tblMessage;
        Button _btnStartDate;
        Button _btnEndDate;
        Button _btnEventType;
        Button _btnNewEventType;
        Button _btnSave;
        Button _btnDelete;
        Button _btnCancel;
        Button _btnYes;
        Button _btnNo;
        Button _btnAddEmail;
        Button _btnSendMail;
        CheckBox _chkAllDay;
        ComboBox _cmbRepeat;
        ComboBox _cmbReminder;
        ListBox _lbxEmail;
        Grid _grdEditor;
        Grid _grdMessage;
        Grid _grdEmail;
        Grid _grdDateSelector;
        TimeSpinnerMain _tsmStartTime;
        TimeSpinnerMain _tsmEndTime;
        /// <summary>
        /// uc_EventTypes is the event type list; uc_EmailEventType holds the two radio buttons that
        /// switch to the e-mail list or the type list.
        /// </summary>
        EventTypes uc_EventTypes;
        EmailEventTypeControl uc_EmailEventType;
        /// <summary>
        /// Created anew for each date pick by OpenDateSelector and dropped by CloseDateSelector;
        /// null while no selector is shown.
        /// </summary>
        DateSelector uc_DateSelector;

        /// <summary>
        /// Copy of the event as it was opened, so Cancel can put back what was changed in place.
        /// </summary>
        EventObject _eventOriginal;
        /// <summary>
        /// Which date button opened the selector; chooses whether its first month comes from the
        /// start or the end.
        /// </summary>
        bool _isStartDateSelecting;
        /// <summary>
        /// Set while the e-mail control's colour picker is open for a new type asked for here.
        /// </summary>
        bool _isNewEventTypeRequested;
        /// <summary>
        /// True while the type list is open; keeps rdbEventType_Checked from opening it again and
        /// tells HideSidePanels to cancel it.
        /// </summary>
        bool _isEventTypesOpen;
        /// <summary>
        /// Keeps the handlers from being wired twice when Loaded fires again without an Unloaded in
        /// between.
        /// </summary>
        bool hasLoaded;

        #endregion

        public Events()
        {
            InitializeComponent();
            // The handlers go on with Loaded and off with Unloaded, so the static Common events
            // hold no reference to the control and do not reach it while it is out of the visual
            // tree.
            this.Loaded += new RoutedEventHandler(Events_Loaded);
            this.Unloaded += new RoutedEventHandler(Events_Unloaded);
        }

        #region Properties

        /// <summary>
        /// True while the panel is open in the layout.
        /// </summary>
        public bool Show { get; set; }

        #endregion

        #region Loading

        void Events_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If finding or wiring the parts throws, the error is logged and hasLoaded stays
                // false, so the next Loaded tries again.
                if (!hasLoaded)
                {
                    // Returns at once when a public method already found the parts, so only the
                    // wiring is new here.
                    InitializeControls();
                    SetHandles(true);
                    hasLoaded = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void Events_Unloaded(object sender, RoutedEventArgs e)
        {
            // Also unwires the static Common events; hasLoaded is reset so the next Loaded wires
            // everything again.
            SetHandles(false);
            hasLoaded = false;
        }

        private void InitializeControls()
        {
            // _txtTitle stands for all parts: once it is set, the lookups and the combo fills are
            // done, so later calls cost nothing.
            if (_txtTitle != null)
            {
                return;
            }
            // Template.FindName finds nothing until the template is applied, and the public
            // methods may run before the control has loaded.
            this.ApplyTemplate();
            _txtTitle = Template.FindName("txtTitle", this) as TextBox;
            _txtDescription = Template.FindName("txtDescription", this) as TextBox;
            _txtEmail = Template.FindName("txtEmail", this) as TextBox;
            _tblMessage = Template.FindName("tblMessage", this) as TextBlock;
            _btnStartDate = Template.FindName("btnStartDate", this) as Button;
            _btnEndDate = Template.FindName("btnEndDate", this) as Button;
            _btnEventType = Template.FindName("btnEventType", this) as Button;
            _btnNewEventType = Template.FindName("btnNewEventType", this) as Button;
            _btnSave = Template.FindName("btnSave", this) as Button;
            _btnDelete = Template.FindName("btnDelete", this) as Button;
            _btnCancel = Template.FindName("btnCancel", this) as Button;
            _btnYes = Template.FindName("btnYes", this) as Button;
            _btnNo = Template.FindName("btnNo", this) as Button;
            _btnAddEmail = Template.FindName("btnAddEmail", this) as Button;
            _btnSendMail = Template.FindName("btnSendMail", this) as Button;
            _chkAllDay = Template.FindName("chkAllDay", this) as CheckBox;
            _cmbRepeat = Template.FindName("cmbRepeat", this) as ComboBox;
            _cmbReminder = Template.FindName("cmbReminder", this) as ComboBox;
            _lbxEmail = Template.FindName("lbxEmail", this) as ListBox;
            _grdEditor = Template.FindName("grdEditor", this) as Grid;
            _grdMessage = Template.FindName("grdMessage", this) as Grid;
            _grdEmail = Template.FindName("grdEmail", this) as Grid;
            _grdDateSelector = Template.FindName("grdDateSelector", this) as Grid;
            _tsmStartTime = Template.FindName("tsmStartTime", this) as TimeSpinnerMain;
            _tsmEndTime = Template.FindName("tsmEndTime", this) as TimeSpinnerMain;
            uc_EventTypes = Template.FindName("uc_EventTypes", this) as EventTypes;
            uc_EmailEventType = Template.FindName("uc_EmailEventType", this) as EmailEventTypeControl;

            // The spinners inside the two TimeSpinnerMain parts exist once their templates apply.
            _tsmStartTime.ApplyTemplate();
            _tsmEndTime.ApplyTemplate();
            objTimeSpinnerStart = _tsmStartTime.Template.FindName("TestNonMilitaryTimeSpinner", _tsmStartTime) as TimeSpinner;
            objTimeSpinnerEnd = _tsmEndTime.Template.FindName("TestNonMilitaryTimeSpinner", _tsmEndTime) as TimeSpinner;

            // Filled once here; OpenEventKiosk then selects items by their stored names.
            FillOptions(_cmbRepeat, "EK_RepeatOptions");
            FillOptions(_cmbReminder, "EK_ReminderOptions");
        }

        /// <summary>
        /// Fills a combo box from a resource of "StoredName,Label;..." pairs; each item keeps the
        /// stored name in its Tag.
        /// </summary>
        private void FillOptions(ComboBox cmbOptions, string strResourceKey)
        {
            // Clearing first keeps a second fill from doubling the items.
            cmbOptions.Items.Clear();
            foreach (string strOption in this.FindResource(strResourceKey).ToString().Split(';'))
            {
                string[] arrOption = strOption.Split(',');
                ComboBoxItem item = new ComboBoxItem();
                item.Tag = arrOption[0].Trim();
                // The first part is the stored name and the last the label, so "A, Alpha" gives
                // Tag "A" and Content "Alpha", and an entry without a comma uses the same text for
                // both.
                item.Content = arrOption[arrOption.Length - 1].Trim();
                cmbOptions.Items.Add(item);
            }
        }

        private void SetHandles(bool ToSetHandle)
        {
            try
            {
                if (ToSetHandle)
                {
                    _txtTitle.LostFocus += new RoutedEventHandler(txtTitle_LostFocus);
                    _btnStartDate.Click += new RoutedEventHandler(btnStartDate_Click);
                    _btnEndDate.Click += new RoutedEventHandler(btnEndDate_Click);
                    _btnEventType.Click += new RoutedEventHandler(btnEventType_Click);
                    _btnNewEventType.Click += new RoutedEventHandler(btnNewEventType_Click);
                    _btnSave.Click += new RoutedEventHandler(btnSave_Click);
                    _btnDelete.Click += new RoutedEventHandler(btnDelete_Click);
                    _btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
                    _btnYes.Click += new RoutedEventHandler(btnYes_Click);
                    _btnNo.Click += new RoutedEventHandler(btnNo_Click);
                    _btnAddEmail.Click += new RoutedEventHandler(btnAddEmail_Click);
                    // The Send button of the e-mail list runs the same handler as Save.
                    _btnSendMail.Click += new RoutedEventHandler(btnSave_Click);
                    _chkAllDay.Click += new RoutedEventHandler(chkAllDay_Click);
                    uc_EventTypes.EventTypesDone_Clicked += new EventTypes.EventTypesDoneClicked(uc_EventTypes_EventTypesDone_Clicked);
                    uc_EventTypes.EventTypesCancel_Clicked += new EventTypes.EventTypesCancelClicked(uc_EventTypes_EventTypesCancel_Clicked);
                    uc_EmailEventType.rdbEmail.Checked += new RoutedEventHandler(rdbEmail_Checked);
                    uc_EmailEventType.rdbEventType.Checked += new RoutedEventHandler(rdbEventType_Checked);
                    // Static events shared across the application: inline edits from the day view
                    // and the shared colour picker's Done and Cancel.
                    Common.OnInlineEvent_Changed += new Common.InlineEventChange(Common_OnInlineEvent_Changed);
                    Common.onColorPickerDoneClick += new Common.ColorPickerDoneClick(Common_onColorPickerDoneClick);
                    Common.onColorPickerCancelClick += new Common.EventKioskClosed(Common_onColorPickerCancelClick);
                }
                else
                {
                    // New delegate instances still remove the earlier ones, since delegates with
                    // the same target and method compare equal.
                    _txtTitle.LostFocus -= new RoutedEventHandler(txtTitle_LostFocus);
                    _btnStartDate.Click -= new RoutedEventHandler(btnStartDate_Click);
                    _btnEndDate.Click -= new RoutedEventHandler(btnEndDate_Click);
                    _btnEventType.Click -= new RoutedEventHandler(btnEventType_Click);
                    _btnNewEventType.Click -= new RoutedEventHandler(btnNewEventType_Click);
                    _btnSave.Click -= new RoutedEventHandler(btnSave_Click);
                    _btnDelete.Click -= new RoutedEventHandler(btnDelete_Click);
                    _btnCancel.Click -= new RoutedEventHandler(btnCancel_Click);
                    _btnYes.Click -= new RoutedEventHandler(btnYes_Click);
                    _btnNo.Click -= new RoutedEventHandler(btnNo_Click);
                    _btnAddEmail.Click -= new RoutedEventHandler(btnAddEmail_Click);
                    _btnSendMail.Click -= new RoutedEventHandler(btnSave_Click);
                    _chkAllDay.Click -= new RoutedEventHandler(chkAllDay_Click);
                    uc_EventTypes.EventTypesDone_Clicked -= new EventTypes.EventTypesDoneClicked(uc_EventTypes_EventTypesDone_Clicked);
                    uc_EventTypes.EventTypesCancel_Clicked -= new EventTypes.EventTypesCancelClicked(uc_EventTypes_EventTypesCancel_Clicked);
                    uc_EmailEventType.rdbEmail.Checked -= new RoutedEventHandler(rdbEmail_Checked);
                    uc_EmailEventType.rdbEventType.Checked -= new RoutedEventHandler(rdbEventType_Checked);
                    Common.OnInlineEvent_Changed -= new Common.InlineEventChange(Common_OnInlineEvent_Changed);
                    Common.onColorPickerDoneClick -= new Common.ColorPickerDoneClick(Common_onColorPickerDoneClick);
                    Common.onColorPickerCancelClick -= new Common.EventKioskClosed(Common_onColorPickerCancelClick);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fills the panel from the event to edit.
        /// </summary>
        public void OpenEventKiosk(EventObject objEvent)
        {
            try
            {
                InitializeControls();
                EventForEdit = objEvent;
                // Kept because the title and dates are changed on EventForEdit during editing;
                // Cancel restores from it and ReadControls reads its repeat and opened start.
                _eventOriginal = objEvent.Clone() as EventObject;
                // For an all-day event stored from day D 00:00 to day D+1 00:00, the start shows D
                // and the end becomes D 23:59, so both date buttons show D.
                EventStartTime = objEvent.Date_From;
                // An all-day event ends at 00:00 after its last day; the panel shows that last day.
                EventEndTime = objEvent.IsAllDay ? objEvent.Date_To.AddMinutes(-1) : objEvent.Date_To;

                _txtTitle.Text = objEvent.Title;
                _txtDescription.Text = objEvent.Description;
                _chkAllDay.IsChecked = objEvent.IsAllDay;
                // Matched against the items' Tags case-insensitively; with no match the first item
                // stays selected.
                SelectOption(_cmbRepeat, objEvent.Repeat.ToString());
                // An empty reminder selects the None option rather than falling back to the first
                // item.
                SelectOption(_cmbReminder, string.IsNullOrEmpty(objEvent.Reminder) ? EventObject.ReminderBefore.None.ToString() : objEvent.Reminder);
                // The text colour comes from the stored event type; it is empty when the type is
                // not found, and ShowEventType then uses the inverse of the background.
                ShowEventType(objEvent.EventType, objEvent.EventColor, GetEventTypeTextColor(objEvent.EventTypeId));
                // Must follow setting the all-day box, because ShowDates enables or disables the
                // spinners from it.
                ShowDates();
                // Reads the stored list by EventForEdit.Id, so EventForEdit must be set first.
                FillEmailList();

                _grdMessage.Visibility = Visibility.Collapsed;
                // A new event has nothing stored to delete yet.
                _btnDelete.IsEnabled = IsStoredEvent(objEvent);
                // Closes any date selector, e-mail list or type list left open from an earlier
                // event.
                HideSidePanels();
                uc_EmailEventType.rdbEmail.IsChecked = false;
                uc_EmailEventType.rdbEventType.IsChecked = false;
                // With the message hidden, this enables the editor and gives it Tab cycling.
                EnableDisableKeyboardNavigation();
                if (DisableButtons_OnLargeLayout != null)
                {
                    DisableButtons_OnLargeLayout(true);
                }
                // The title gets focus with its text selected, so typing replaces it.
                _txtTitle.Focus();
                _txtTitle.SelectAll();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Empties the fields when the panel closes. The event itself is kept, since a mail or
        /// delete asked for before the settings screen opened still works on it.
        /// </summary>
        public void ClearControls()
        {
            try
            {
                InitializeControls();
                _txtTitle.Text = string.Empty;
                _txtDescription.Text = string.Empty;
                _txtEmail.Text = string.Empty;
                _chkAllDay.IsChecked = false;
                // -1 leaves both combos empty until OpenEventKiosk selects again.
                _cmbRepeat.SelectedIndex = -1;
                _cmbReminder.SelectedIndex = -1;
                _lbxEmail.Items.Clear();
                _grdMessage.Visibility = Visibility.Collapsed;
                HideSidePanels();
                uc_EmailEventType.rdbEmail.IsChecked = false;
                uc_EmailEventType.rdbEventType.IsChecked = false;
                // Shuts the shared colour picker in case a new type was being made.
                Common.CallColorPickerCancelClick();
                HideSpinners();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// While the confirm message shows only its buttons take the keyboard; otherwise the
        /// editing fields do, with Tab cycling inside the panel.
        /// </summary>
        public void EnableDisableKeyboardNavigation()
        {
            try
            {
                InitializeControls();
                // Message shown: editor gets None and is disabled, message gets Cycle. Message
                // hidden: editor gets Cycle and is enabled, message gets None.
                bool isMessageShown = _grdMessage.Visibility == Visibility.Visible;
                KeyboardNavigation.SetTabNavigation(_grdEditor, isMessageShown ? KeyboardNavigationMode.None : KeyboardNavigationMode.Cycle);
                KeyboardNavigation.SetTabNavigation(_grdMessage, isMessageShown ? KeyboardNavigationMode.Cycle : KeyboardNavigationMode.None);
                // Disabling the editor also keeps mouse input off the fields behind the message.
                _grdEditor.IsEnabled = !isMessageShown;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Shows the event's e-mail list, or asks the layout for the mail settings first.
        /// </summary>
        public void ShowEmailControl()
        {
            try
            {
                InitializeControls();
                // Configured means the family's user record has a calendar provider.
                if (!IsMailConfigured())
                {
                    // Unchecked again so the radio does not show the list as open.
                    uc_EmailEventType.rdbEmail.IsChecked = false;
                    if (onEmailControlClicked != null)
                    {
                        // false with Unknown: only the list is wanted after the settings, and
                        // nothing is sent.
                        onEmailControlClicked(false, SendMail.ObjectStatus.Unknown, false);
                    }
                    return;
                }
                // Closes the date selector and cancels an open type list before the e-mail list
                // shows.
                HideSidePanels();
                _grdEmail.Visibility = Visibility.Visible;
                // Checked only after the grid is visible, so rdbEmail_Checked sees it visible and
                // does not call back in here.
                uc_EmailEventType.rdbEmail.IsChecked = true;
                _txtEmail.Focus();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Mails the event to each address of its list; the addresses marked for it get the
        /// event as an .ics attachment.
        /// </summary>
        public void SendEMail(SendMail.ObjectStatus Status)
        {
            try
            {
                // Without an event, or with an empty list or one reading none, nothing is sent.
                if (EventForEdit == null || !HasEmailList(EventForEdit))
                {
                    return;
                }
                LorvoVan.BLL.WCalServiceClass objWCalService = new LorvoVan.BLL.WCalServiceClass();
                List<string> lstWithAttachment = new List<string>();
                if (!string.IsNullOrEmpty(EventForEdit.UserEmailListWithAttachment))
                {
                    // Empty entries from doubled or trailing semicolons are dropped.
                    lstWithAttachment.AddRange(EventForEdit.UserEmailListWithAttachment.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                }
                string[] arrEmails = EventForEdit.UserEmailList.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < arrEmails.Length; i++)
                {
                    // Stays empty for addresses that get no attachment. A file name is made from
                    // the event id and the address index, so for id 42 the third address gets
                    // "42_2".
                    string strAttachmentPath = string.Empty;
                    if (lstWithAttachment.Contains(arrEmails[i]))
                    {
                        // One file for each mail: the sending thread deletes its attachment
                        // when done.
                        strAttachmentPath = objWCalService.CreateEvent(EventForEdit, EventForEdit.Id + "_" + i);
                    }
                    // One sender for each mail: each sends on its own thread with its own client.
                    new MailToGoogle().SendEmail(arrEmails[i].Trim(), EventForEdit, Status, SendMail.ObjectType.Event, strAttachmentPath);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Removes the event from Events.xml, after mailing the cancellation when asked, and
        /// redraws the views.
        /// </summary>
        public void DeleteEventFromXML(bool IsMailToBeSent)
        {
            try
            {
                // Nothing is mailed or deleted without an event.
                if (EventForEdit == null)
                {
                    return;
                }
                if (IsMailToBeSent)
                {
                    // The cancellation is mailed from EventForEdit before the event is removed
                    // from the store.
                    SendEMail(SendMail.ObjectStatus.EventStatusCancelled);
                }
                // The stored copy holds the ids that the syncs remove the event by.
                EventObject objStored = objEventClass.GetEventById(EventForEdit.Id);
                // The deleted-events record is written only when DeleteEvent reports success, and
                // it uses the stored copy read just before the delete.
                if (objEventClass.DeleteEvent(EventForEdit))
                {
                    objEventClass.InsertDeletedEvent(objStored);
                }
                Common.EventInEditMode = null;
                RefreshViews();
                // The inline editor path arrives here with the panel closed, and then ClosePanel
                // is not called.
                if (Show)
                {
                    ClosePanel();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        #region Event Handlers

        void txtTitle_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The day view's blocks show the new title at once; Cancel puts the old one back.
                if (EventElement != null)
                {
                    // The block shows the new text at once; the stored event is untouched until
                    // Save.
                    EventElement.EventTitle = _txtTitle.Text;
                    if (onTitleOutOfFocus != null)
                    {
                        onTitleOutOfFocus();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void chkAllDay_Click(object sender, RoutedEventArgs e)
        {
            // Runs before ShowDates updates the spinners' enabled state. Turning all day on still
            // reads the times typed; turning it off skips the disabled spinners and keeps the
            // earlier times.
            ReadSpinnerTimes();
            ShowDates();
        }

        void btnStartDate_Click(object sender, RoutedEventArgs e)
        {
            // true: the selector edits the start and opens on its month.
            OpenDateSelector(true);
        }

        void btnEndDate_Click(object sender, RoutedEventArgs e)
        {
            OpenDateSelector(false);
        }

        void uc_DateSelector_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The selector keeps the range of its last use when it loads; it is set to the
                // event's range here, after that.
                DateSelector._StartDate = DateSelector._currentStartDate = EventStartTime.Date;
                DateSelector._EndDate = DateSelector._currentEndDate = EventEndTime.Date;
                // Opens on the first of the month that holds the date being picked; a start on the
                // 17th shows that month from its 1st.
                DateTime dateShown = _isStartDateSelecting ? EventStartTime : EventEndTime;
                uc_DateSelector.BindDaysList(new DateTime(dateShown.Year, dateShown.Month, 1));
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void uc_DateSelector_DateSelectorDone_Clicked()
        {
            try
            {
                // Done leaves the picked range in _StartDate/_EndDate, Cancel the range it opened
                // with.
                ReadSpinnerTimes();
                // Kept to tell whether the start moved to another day.
                DateTime dateOldStart = EventStartTime;
                // Only the day comes from the selector and the time read from the spinners stays,
                // so a 14:30 start with the 5th picked becomes the 5th at 14:30.
                EventStartTime = DateSelector._StartDate.Date + EventStartTime.TimeOfDay;
                EventEndTime = DateSelector._EndDate.Date + EventEndTime.TimeOfDay;
                // Also unhooks this selector's handlers and removes it from the grid.
                CloseDateSelector();
                ShowDates();
                // An end-only change, or no EventElement or event, leaves the block where it is.
                if (EventStartTime.Date != dateOldStart.Date && EventElement != null && EventForEdit != null)
                {
                    // The day view follows the event to its new day.
                    EventForEdit.Date_From = EventStartTime;
                    EventForEdit.Date_To = EventEndTime;
                    if (onEventDateChanged != null)
                    {
                        onEventDateChanged(EventElement);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void btnEventType_Click(object sender, RoutedEventArgs e)
        {
            OpenEventTypes();
        }

        void rdbEventType_Checked(object sender, RoutedEventArgs e)
        {
            // OpenEventTypes checks this radio itself, which raises Checked again; the flag stops
            // a second open.
            if (!_isEventTypesOpen)
            {
                OpenEventTypes();
            }
        }

        void rdbEmail_Checked(object sender, RoutedEventArgs e)
        {
            // ShowEmailControl checks this radio after the grid is visible, so that second Checked
            // stops here.
            if (_grdEmail.Visibility != Visibility.Visible)
            {
                ShowEmailControl();
            }
        }

        void uc_EventTypes_EventTypesDone_Clicked(EventTypeItem lbitem)
        {
            try
            {
                // Done with no item chosen, or with no event, only resets the list state.
                if (lbitem != null && EventForEdit != null)
                {
                    ApplyEventType(lbitem.Content.ToString(), lbitem.ItemId, lbitem.ItemColor, lbitem.ItemTextColor);
                }
                _isEventTypesOpen = false;
                // Unchecked so the radio can raise Checked again the next time.
                uc_EmailEventType.rdbEventType.IsChecked = false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void uc_EventTypes_EventTypesCancel_Clicked()
        {
            _isEventTypesOpen = false;
            uc_EmailEventType.rdbEventType.IsChecked = false;
        }

        void btnNewEventType_Click(object sender, RoutedEventArgs e)
        {
            // The e-mail control shows its colour picker for the new type.
            _isNewEventTypeRequested = true;
            Common.CallShowColorPicker();
        }

        void Common_onColorPickerDoneClick(string NewTitleValue, string NewColorValue, string NewTextColorValue)
        {
            try
            {
                // Pickers opened elsewhere (the event types list has its own) are left alone.
                if (!_isNewEventTypeRequested)
                {
                    return;
                }
                _isNewEventTypeRequested = false;
                // The id is taken before inserting; the type is stored even when no event is being
                // edited.
                long newID = objEventClass.GetNewEventTypeID();
                EventTypeObject newEventType = new EventTypeObject();
                newEventType.Id = newID.ToString();
                newEventType.Title = NewTitleValue;
                newEventType.EventColor = NewColorValue;
                newEventType.EventTextColor = NewTextColorValue;
                newEventType.Status = EventTypeObject.EventTypeStatus.ACTIVE;
                newEventType.IsDefault = false;
                // The event takes the new type only when the insert succeeded, so it never carries
                // an id that was not written.
                if (objEventClass.InsertEventType(newEventType) && EventForEdit != null)
                {
                    ApplyEventType(NewTitleValue, newID, NewColorValue, NewTextColorValue);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void Common_onColorPickerCancelClick()
        {
            // A cancelled picker ends the request, so a later Done from another picker is not
            // taken as a new type here.
            _isNewEventTypeRequested = false;
        }

        void btnAddEmail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strEmail = _txtEmail.Text.Trim();
                // Invalid text shows the message and stays in the box to be corrected.
                if (!Common.ValidateEmail(strEmail))
                {
                    Common.HandleError(new Exception(this.FindResource("ERR_InvalidEmail").ToString()), string.Empty, this, true, false, false);
                    return;
                }
                foreach (object item in _lbxEmail.Items)
                {
                    // Duplicates are found case-insensitively; an address already listed in other
                    // letter case is ignored without a message.
                    if (((EmailObject)item).Content.ToString().ToLowerInvariant() == strEmail.ToLowerInvariant())
                    {
                        return;
                    }
                }
                EmailObject objEmail = new EmailObject();
                objEmail.Content = strEmail;
                _lbxEmail.Items.Add(objEmail);
                // A new address gets the event as an attachment until its box is cleared.
                objEmail.IsSelected = true;
                _txtEmail.Text = string.Empty;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Save, and Send in the e-mail list: stores the event and mails it to its list.
        /// </summary>
        void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ReadControls shows its own message for a bad range; nothing is saved then.
                if (EventForEdit == null || !ReadControls())
                {
                    return;
                }
                // Decided before saving, while a new event is still absent from the store: a
                // stored event is mailed as a change, a new one as Unknown.
                SendMail.ObjectStatus status = IsStoredEvent(EventForEdit) ? SendMail.ObjectStatus.EventStatusChange : SendMail.ObjectStatus.Unknown;
                if (!SaveEventToXML(EventForEdit))
                {
                    return;
                }
                Common.IsEventSavedFromEventPanel = true;
                if (EventElement != null)
                {
                    // The block takes the saved values before the views redraw.
                    Common.UpdateEventKioskEvent(EventElement, EventForEdit, this);
                }
                RefreshViews();
                // Mail goes only after a successful save, so a failed save mails nothing.
                if (HasEmailList(EventForEdit))
                {
                    if (!IsMailConfigured())
                    {
                        // The layout closes the panel once the settings are done.
                        Common.EventInEditMode = null;
                        if (onEmailControlClicked != null)
                        {
                            onEmailControlClicked(true, status, true);
                        }
                        return;
                    }
                    SendEMail(status);
                }
                // Reached after the mail is sent, or when there is no list to mail.
                ClosePanel();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Shows the confirm message; the editor is disabled while it is up.
            _tblMessage.Text = this.FindResource("ERR_DeleteEvent").ToString();
            _grdMessage.Visibility = Visibility.Visible;
            EnableDisableKeyboardNavigation();
            // No takes the focus as the default answer.
            _btnNo.Focus();
        }

        void btnNo_Click(object sender, RoutedEventArgs e)
        {
            _grdMessage.Visibility = Visibility.Collapsed;
            EnableDisableKeyboardNavigation();
            // Back to the title once the message is gone.
            _txtTitle.Focus();
        }

        void btnYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _grdMessage.Visibility = Visibility.Collapsed;
                // Hidden first, so the editor comes back whichever way the delete goes.
                EnableDisableKeyboardNavigation();
                // Everyone the event was mailed to is told of the cancellation.
                bool IsMailToBeSent = HasEmailList(EventForEdit);
                // Without mail settings the delete waits: the layout opens the settings, and
                // EventForEdit is kept for the delete that follows.
                if (IsMailToBeSent && !IsMailConfigured())
                {
                    Common.EventInEditMode = null;
                    if (onEmailControlClicked != null)
                    {
                        onEmailControlClicked(true, SendMail.ObjectStatus.EventStatusCancelled, true);
                    }
                    return;
                }
                DeleteEventFromXML(IsMailToBeSent);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the title and both dates are put back on the event.
                if (EventForEdit != null && _eventOriginal != null)
                {
                    EventForEdit.Title = _eventOriginal.Title;
                    EventForEdit.Date_From = _eventOriginal.Date_From;
                    EventForEdit.Date_To = _eventOriginal.Date_To;
                }
                if (EventElement != null && _eventOriginal != null)
                {
                    EventElement.EventTitle = _eventOriginal.Title;
                    if (onCancelClick != null)
                    {
                        onCancelClick(EventElement);
                    }
                }
                // A new event's block, or a copy moved to another day, goes away with the redraw.
                Common.CallDayViewRefereshEvent();
                ClosePanel();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Saves and deletes made in the day view's inline editor, while the panel is closed.
        /// </summary>
        void Common_OnInlineEvent_Changed(object EventUI, EventObject objEvent, string strOperation, bool IsMailToBeSent)
        {
            try
            {
                // Ignored while the panel is open, or without an event or operation name.
                if (objEvent == null || Show || string.IsNullOrEmpty(strOperation))
                {
                    return;
                }
                EventForEdit = objEvent;
                // A UI object that is not an EventObjectUI gives null, which only skips the block
                // updates.
                EventElement = EventUI as EventObjectUI;
                // The operation name is matched case-insensitively; any other name does nothing.
                if (strOperation.ToLowerInvariant() == "save")
                {
                    // Read before saving, as in Save: the mail status depends on whether the event
                    // was stored before.
                    bool isStored = IsStoredEvent(objEvent);
                    if (SaveEventToXML(objEvent))
                    {
                        // The save ends the inline edit, as a delete does: the days drop their
                        // edit state and every view redraws the stored event.
                        Common.EventInEditMode = null;
                        Common.CallEventKioskClosed();
                        RefreshViews();
                        if (IsMailToBeSent)
                        {
                            // false: the layout need not redraw the day view, since RefreshViews
                            // just did.
                            MailEvent(isStored ? SendMail.ObjectStatus.EventStatusChange : SendMail.ObjectStatus.Unknown, false);
                        }
                    }
                }
                else if (strOperation.ToLowerInvariant() == "delete")
                {
                    // Mail needed but not set up: the layout opens the settings, with EventForEdit
                    // and EventElement already set for the delete.
                    if (IsMailToBeSent && HasEmailList(objEvent) && !IsMailConfigured())
                    {
                        if (onEmailControlClicked != null)
                        {
                            onEmailControlClicked(true, SendMail.ObjectStatus.EventStatusCancelled, false);
                        }
                        return;
                    }
                    // Show is false on this path, so DeleteEventFromXML does not close the panel.
                    DeleteEventFromXML(IsMailToBeSent);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies the fields into the event; false, with a message, when the end is before the start.
        /// </summary>
        private bool ReadControls()
        {
            // Takes the spinners' times unless all day is on.
            ReadSpinnerTimes();
            bool isAllDay = _chkAllDay.IsChecked == true;
            DateTime dateStart = isAllDay ? EventStartTime.Date : EventStartTime;
            // All day covers whole days: start 09:30 on day D and end on day D+2 give D 00:00 to
            // D+3 00:00. A timed event from 10:00 to 09:00 the same day fails the check below, and
            // equal times fail too.
            DateTime dateEnd = isAllDay ? EventEndTime.Date.AddDays(1) : EventEndTime;
            if (dateEnd <= dateStart)
            {
                Common.HandleError(new Exception(this.FindResource("ERR_EventEndBeforeStart").ToString()), string.Empty, this, true, false, false);
                return false;
            }
            // If the series is stored from day S and the panel opened its occurrence on S+7,
            // intDays is -7; moving that occurrence to S+8 saves the series from S+1.
            if (_eventOriginal.Repeat != EventObject.Repetition.NONE)
            {
                // An occurrence comes with its own day: the series keeps its stored start,
                // moved only by the days the user changed.
                int intDays = objEventClass.GetEventById(EventForEdit.Id).Date_From.Date.Subtract(_eventOriginal.Date_From.Date).Days;
                dateStart = dateStart.AddDays(intDays);
                dateEnd = dateEnd.AddDays(intDays);
            }

            // A blank or whitespace-only title gets the default title from the resources.
            EventForEdit.Title = _txtTitle.Text.Trim().Length > 0 ? _txtTitle.Text.Trim() : this.FindResource("Common_EventTittle").ToString();
            EventForEdit.Description = _txtDescription.Text;
            EventForEdit.IsAllDay = isAllDay;
            EventForEdit.Date_From = dateStart;
            EventForEdit.Date_To = dateEnd;
            // 24-hour text such as 14:05; an all-day event gives 00:00 for both.
            EventForEdit.Time_From = dateStart.ToString("HH:mm");
            EventForEdit.Time_To = dateEnd.ToString("HH:mm");
            // All day is checked first, because its end always falls on the next day and would
            // otherwise count as multi-day.
            if (isAllDay)
            {
                EventForEdit.EventUIType = EventObject.EventUITypes.AllDayEvent;
            }
            else if (dateStart.Date != dateEnd.Date)
            {
                EventForEdit.EventUIType = EventObject.EventUITypes.MUltiDayEvent;
            }
            else
            {
                EventForEdit.EventUIType = EventObject.EventUITypes.SingleDayEvent;
            }
            if (_cmbRepeat.SelectedItem != null)
            {
                // The Tag is parsed case-insensitively; with no selection the event keeps its
                // repeat.
                EventForEdit.Repeat = (EventObject.Repetition)Enum.Parse(typeof(EventObject.Repetition), ((ComboBoxItem)_cmbRepeat.SelectedItem).Tag.ToString(), true);
            }
            EventForEdit.IsRecurring = EventForEdit.Repeat != EventObject.Repetition.NONE;
            // A repeating event repeats on the weekday and day of month it starts on.
            EventForEdit.ByWeekDay = (EventObject.WeekDays)(int)dateStart.DayOfWeek;
            // DayOfWeek's number, Sunday 0 to Saturday 6, is cast to WeekDays unchanged above;
            // this is the start's day of month, after any series shift.
            EventForEdit.ByMonthDay = dateStart.Day;
            if (_cmbReminder.SelectedItem != null)
            {
                EventForEdit.Reminder = ((ComboBoxItem)_cmbReminder.SelectedItem).Tag.ToString();
            }
            // The e-mail list is read last, from the list box, into the event.
            ReadEmailList(EventForEdit);
            // Updated uses local time.
            EventForEdit.Updated = DateTime.Now;
            return true;
        }

        /// <summary>
        /// Puts the e-mail list into the event: every address, and separately those that get
        /// the attachment (the ticked ones).
        /// </summary>
        private void ReadEmailList(EventObject objEvent)
        {
            string strEmails = string.Empty;
            string strWithAttachment = string.Empty;
            foreach (object item in _lbxEmail.Items)
            {
                EmailObject objEmail = (EmailObject)item;
                // Addresses a and b with only b ticked give "a;b" and "b".
                strEmails += (strEmails.Length > 0 ? ";" : string.Empty) + objEmail.Content.ToString();
                if (objEmail.IsSelected)
                {
                    strWithAttachment += (strWithAttachment.Length > 0 ? ";" : string.Empty) + objEmail.Content.ToString();
                }
            }
            // An empty list stores CommonDataFunctions.strDefaultValue rather than an empty
            // string, and the attachment list then stays empty.
            objEvent.UserEmailList = strEmails.Length > 0 ? strEmails : CommonDataFunctions.strDefaultValue;
            objEvent.UserEmailListWithAttachment = strWithAttachment;
        }

        private void FillEmailList()
        {
            _lbxEmail.Items.Clear();
            _txtEmail.Text = string.Empty;
            // Looked up by EventForEdit.Id; a null result leaves the list empty.
            List<EmailObject> lstEmail = objEventClass.GetEmailAddresses(EventForEdit.Id);
            if (lstEmail != null)
            {
                foreach (EmailObject objEmail in lstEmail)
                {
                    // Each item's attachment flag is read before it joins the list and written
                    // back after, so the list shows the stored choice.
                    bool isSelected = objEmail.IsSelected;
                    _lbxEmail.Items.Add(objEmail);
                    objEmail.IsSelected = isSelected;
                }
            }
        }

        /// <summary>
        /// Inserts a new event or updates the stored one (WriteToXML does either by Id), marked
        /// for the Google and the calendar file syncs.
        /// </summary>
        private bool SaveEventToXML(EventObject objEvent)
        {
            int intRecordsNotUpdated;
            // Both sync flags are set on every save, new or changed.
            objEvent.SyncToGCalNeeded = true;
            objEvent.SyncToWinCalNeeded = true;
            // Success needs the write to return true and to report no record left not updated.
            bool isSaved = objEventClass.WriteToXML(new List<EventObject>() { objEvent }, out intRecordsNotUpdated) && intRecordsNotUpdated == 0;
            if (isSaved)
            {
                // Only a successful save marks the event as saved.
                objEvent.EventState = EventObject.EventStates.SavedEvent;
            }
            return isSaved;
        }

        private bool IsStoredEvent(EventObject objEvent)
        {
            // Stored means the store returns an event for this Id.
            return objEventClass.GetEventById(objEvent.Id) != null;
        }

        private static bool HasEmailList(EventObject objEvent)
        {
            // Null, empty, or "none" in any letter case count as no list.
            return objEvent != null && !string.IsNullOrEmpty(objEvent.UserEmailList) && objEvent.UserEmailList.ToLowerInvariant() != "none";
        }

        private bool IsMailConfigured()
        {
            // Read on each call, so mail settings saved meanwhile count at once.
            UserObject objUser = new UserClass().GetUserDetails(CommonDataFunctions.familyID);
            return objUser != null && !string.IsNullOrEmpty(objUser.CalendarProvider);
        }

        /// <summary>
        /// Mails the event now, or has the layout ask for the mail settings first.
        /// </summary>
        private void MailEvent(SendMail.ObjectStatus status, bool boolRefreshDayView)
        {
            if (IsMailConfigured())
            {
                SendEMail(status);
            }
            else if (onEmailControlClicked != null)
            {
                onEmailControlClicked(true, status, boolRefreshDayView);
            }
        }

        /// <summary>
        /// Redraws the views that show the saved or deleted event: the day view re-reads its
        /// days, and the hidden week and month views would otherwise keep their old drawing.
        /// </summary>
        private void RefreshViews()
        {
            Common.CallDayViewRefereshEvent();
            Common.CallWeekViewRefereshEvent();
            Common.CallMonthViewRefereshEvent();
        }

        private void ClosePanel()
        {
            // Side panels and spinner popups are shut first; the shared edit marker is then
            // cleared and the closing is announced through Common, before the panel's own events.
            HideSidePanels();
            uc_EmailEventType.rdbEmail.IsChecked = false;
            uc_EmailEventType.rdbEventType.IsChecked = false;
            Common.CallColorPickerCancelClick();
            HideSpinners();
            Common.EventInEditMode = null;
            Common.CallEventKioskClosed();
            if (onCloseEventKiosk != null)
            {
                onCloseEventKiosk();
            }
            if (EnabledWeatherControl_Clicked != null)
            {
                EnabledWeatherControl_Clicked();
            }
        }

        private void ApplyEventType(string strTitle, long lngId, string strColor, string strTextColor)
        {
            EventForEdit.EventType = strTitle;
            EventForEdit.EventTypeId = lngId;
            // ColorConverter throws a FormatException for a string it cannot read, and both
            // callers log it.
            EventForEdit.EventColor = (Color)ColorConverter.ConvertFromString(strColor);
            if (EventElement != null)
            {
                EventElement.EventType = strTitle;
                EventElement.EventColor = EventForEdit.EventColor;
            }
            ShowEventType(strTitle, EventForEdit.EventColor, strTextColor);
        }

        private string GetEventTypeTextColor(long lngEventTypeId)
        {
            EventTypeObject objEventType = objCommonDataFunc.GetEventTypeObject(lngEventTypeId.ToString());
            // Empty for a type id that is not found.
            return objEventType != null ? objEventType.EventTextColor : string.Empty;
        }

        /// <summary>
        /// The type button shows the type's name in its colours.
        /// </summary>
        private void ShowEventType(string strTitle, Color color, string strTextColor)
        {
            _btnEventType.Content = strTitle;
            _btnEventType.Background = new SolidColorBrush(color);
            // An empty text colour falls back to the inverse of the background.
            _btnEventType.Foreground = new SolidColorBrush(string.IsNullOrEmpty(strTextColor) ? Common.GetInverseColor(color) : (Color)ColorConverter.ConvertFromString(strTextColor));
        }

        /// <summary>
        /// Takes the spinners' times into the start and end being edited.
        /// </summary>
        private void ReadSpinnerTimes()
        {
            // Disabled spinners mean all day, and their times are not taken; both spinners are
            // enabled together, so the start's state stands for both.
            if (_tsmStartTime.IsEnabled)
            {
                // Only the time of day is taken; the day stays the one set by the date selector.
                EventStartTime = EventStartTime.Date + objTimeSpinnerStart.Time.TimeOfDay;
                EventEndTime = EventEndTime.Date + objTimeSpinnerEnd.Time.TimeOfDay;
            }
        }

        private void ShowDates()
        {
            _btnStartDate.Content = EventStartTime.ToShortDateString();
            _btnEndDate.Content = EventEndTime.ToShortDateString();
            // Writing the spinners replaces anything typed there, which is why callers read them
            // first.
            objTimeSpinnerStart.Time = EventStartTime;
            objTimeSpinnerEnd.Time = EventEndTime;
            bool isAllDay = _chkAllDay.IsChecked == true;
            _tsmStartTime.IsEnabled = !isAllDay;
            _tsmEndTime.IsEnabled = !isAllDay;
        }

        private static void SelectOption(ComboBox cmbOptions, string strStoredName)
        {
            // The first item is the fallback when no Tag matches.
            cmbOptions.SelectedIndex = 0;
            foreach (ComboBoxItem item in cmbOptions.Items)
            {
                // Case-insensitive; a null stored name would throw here, which is why
                // OpenEventKiosk swaps an empty reminder for None.
                if (item.Tag.ToString().ToLowerInvariant() == strStoredName.ToLowerInvariant())
                {
                    cmbOptions.SelectedItem = item;
                    break;
                }
            }
        }

        private void OpenEventTypes()
        {
            // An already open type list is cancelled and closed here first, then opened again.
            HideSidePanels();
            // Set before the radio is checked, so rdbEventType_Checked does not open the list a
            // second time.
            _isEventTypesOpen = true;
            uc_EmailEventType.rdbEventType.IsChecked = true;
            uc_EventTypes.OpenEventEtype();
            if (EventForEdit != null)
            {
                // The list marks the event's current type as selected.
                uc_EventTypes.SelectItem(EventForEdit.EventTypeId);
            }
        }

        private void OpenDateSelector(bool isStartDate)
        {
            try
            {
                // Removes the previous selector first, so only the new one is in the grid.
                HideSidePanels();
                _isStartDateSelecting = isStartDate;
                uc_DateSelector = new DateSelector(isStartDate ? EventStartTime : EventEndTime, isStartDate ? "Select a Start Date" : "Select an End Date");
                uc_DateSelector.Loaded += new RoutedEventHandler(uc_DateSelector_Loaded);
                uc_DateSelector.DateSelectorDone_Clicked += new DateSelector.DateSelectorDoneClicked(uc_DateSelector_DateSelectorDone_Clicked);
                // Once the selector is in the tree, its Loaded handler sets the event's range and
                // month.
                _grdDateSelector.Children.Add(uc_DateSelector);
                _grdDateSelector.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        private void CloseDateSelector()
        {
            if (uc_DateSelector != null)
            {
                // Unhooked so the dropped selector no longer calls back into the panel.
                uc_DateSelector.Loaded -= new RoutedEventHandler(uc_DateSelector_Loaded);
                uc_DateSelector.DateSelectorDone_Clicked -= new DateSelector.DateSelectorDoneClicked(uc_DateSelector_DateSelectorDone_Clicked);
                _grdDateSelector.Children.Remove(uc_DateSelector);
                uc_DateSelector = null;
            }
            // Collapsed even when no selector was open.
            _grdDateSelector.Visibility = Visibility.Collapsed;
        }

        private void HideSidePanels()
        {
            CloseDateSelector();
            _grdEmail.Visibility = Visibility.Collapsed;
            if (_isEventTypesOpen)
            {
                // Left without Done: the types added or deleted meanwhile are put back.
                _isEventTypesOpen = false;
                uc_EventTypes.CancelClicked();
                uc_EventTypes.CloseEventType();
            }
        }

        private void HideSpinners()
        {
            // The spinners are null until InitializeControls finds them; any open popup is closed
            // so none stays on screen after the panel closes.
            if (objTimeSpinnerStart != null && objTimeSpinnerStart.SpinnerPopupHolder.IsOpen)
            {
                objTimeSpinnerStart.SpinnerClose();
            }
            if (objTimeSpinnerEnd != null && objTimeSpinnerEnd.SpinnerPopupHolder.IsOpen)
            {
                objTimeSpinnerEnd.SpinnerClose();
            }
        }

        #endregion
    }
}

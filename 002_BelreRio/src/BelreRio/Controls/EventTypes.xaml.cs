/*
 * Lets the user pick an event type from a scrolling list, add new types through a colour picker,
 * and delete types that are not defaults. Each add or delete is written to storage through
 * EventClass at once, and is also recorded in _eventsToAdd or _eventsToDelete. Cancel can
 * therefore undo the session: it deletes the added types and re-inserts the deleted ones. Done
 * keeps the changes and raises EventTypesDone_Clicked with the selected entry. On the first Loaded
 * after each Unloaded, the control finds its template parts, wires the handlers and fills the
 * list. _oldEventID follows the last selected or added id and decides where the selection falls
 * back after a delete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Markup;
using System.Windows.Automation.Peers;

using LorvoVan.Common;
using BelreRio.Classes;

namespace BelreRio.Controls
{
    /// <summary>
    /// Interaction logic for EventTypes.xaml
    /// </summary>
    public partial class EventTypes : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Raised after Done has kept the session's changes and started the close animation. The
        /// argument is the selected entry, or null if the selection is not an EventTypeItem.
        /// </summary>
        public delegate void EventTypesDoneClicked(EventTypeItem lbitem);
        public event EventTypesDoneClicked EventTypesDone_Clicked;

        /// <summary>
        /// Raised after Cancel has reverted the session's changes and refilled the list.
        /// </summary>
        public delegate void EventTypesCancelClicked();
        public event EventTypesCancelClicked EventTypesCancel_Clicked;

        static EventTypes ()
        {
            // Makes the control take the style keyed by its own type. That style's template holds
            // the named parts that InitializeControls finds.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata (typeof (EventTypes), new FrameworkPropertyMetadata (typeof (EventTypes)));
        }

        #region Variables

        Button _btnDone;
        Button _btnCancel;
        Button _btnAddNewEvent;
        Button _btnDeleteEvent;

        Border _brdMainBG;

        Grid _grdContainer;
        Grid _grdColorPicker;
        Grid _grdControlContainer;

        /// <summary>
        /// Storage for event types, shared by every read, insert and delete in this control.
        /// </summary>
        Classes.EventClass objEventClass = new Classes.EventClass ();

        ListBox _lbxEventType;
        /// <summary>
        /// Both fields hold the same selected entry, one typed as a plain list item and one as an
        /// EventTypeItem.
        /// </summary>
        ListBoxItem _lbitem;
        EventTypeItem _lbEventItem;

        /// <summary>
        /// Types deleted in the current session. Cancel re-inserts them, and Done deletes them
        /// again before clearing.
        /// </summary>
        List<Objects.EventTypeObject> _eventsToDelete = new List<Objects.EventTypeObject> ();
        /// <summary>
        /// Types inserted in the current session. Cancel deletes them. Both lists are emptied on
        /// load, cancel and done.
        /// </summary>
        List<Objects.EventTypeObject> _eventsToAdd = new List<Objects.EventTypeObject> ();

        /// <summary>
        /// Id of the last selected or added type. 0 means none is tracked, and SelectItem ignores
        /// 0.
        /// </summary>
        long _oldEventID = 0;
        /// <summary>
        /// A new picker is created on each add click and placed in _grdColorPicker.
        /// </summary>
        ColorPicker uc_ColorPicker;

        TouchVerticalScroller scvMainTS;

        /// <summary>
        /// Guards against a second Loaded rewiring the handlers. Unloaded resets it.
        /// </summary>
        bool hasLoaded;

        #endregion Variables

        public EventTypes()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(EventTypes_Loaded);
            this.Unloaded += new RoutedEventHandler(EventTypes_Unloaded);
        }
        
        void EventTypes_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Template parts must be found before handlers can be attached and the list
                // filled. Clearing the pending lists afterwards starts a fresh session.
                if (!hasLoaded)
                {
                    InitializeControls();
                    SetHandles(true);
                    FillListBox();

                    _eventsToAdd.Clear();
                    _eventsToDelete.Clear();


                    hasLoaded = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        private void InitializeControls()
        {
            // Each part is looked up only while its field is still null, so a reload after
            // Unloaded reuses the cached references.
            if (_btnDone == null)
            {
                _btnDone = this.Template.FindName("btnDone", this) as Button;
            }
            if (_btnCancel == null)
            {
                _btnCancel = this.Template.FindName("btnCancel", this) as Button;
            }
            if (_btnAddNewEvent == null)
            {
                _btnAddNewEvent = this.Template.FindName("btnAddNewEvent", this) as Button;
            }
            if (_btnDeleteEvent == null)
            {
                _btnDeleteEvent = this.Template.FindName("btnDeleteEvent", this) as Button;
            }

            if (scvMainTS == null)
            {
                scvMainTS = this.Template.FindName("scvMainTS", this) as TouchVerticalScroller;
                // Gives the scroller a fixed 400-wide, 1,200,000-high content area and a scroll
                // step height of 300.
                scvMainTS.ChildSize = new Size(400, 1200 * 1000);
                scvMainTS.ScrollHeight = 300;
            }

            if (_lbxEventType == null)
            {
                _lbxEventType = this.Template.FindName("lbxEventType", this) as ListBox;
            }
            if (_grdContainer == null)
            {
                _grdContainer = this.Template.FindName("grdContainer", this) as Grid;
            }
            if (_grdColorPicker == null)
            {
                _grdColorPicker = this.Template.FindName("grdColorPicker", this) as Grid;
            }
            if (_grdControlContainer == null)
            {
                _grdControlContainer = this.Template.FindName("grdControlContainer", this) as Grid;
            }
            if (_brdMainBG == null)
            {
                _brdMainBG = this.Template.FindName("brdMainBG", this) as Border;
            }
        }

        /// <summary>
        /// With true it attaches the button and list handlers; with false it detaches them. Parts
        /// that were not found are skipped.
        /// </summary>
        private void SetHandles(bool SetHandler)
        {
            try
            {
                if (SetHandler)
                {
                    if (_btnCancel != null)
                    {
                        _btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
                    }
                    if (_btnDone != null)
                    {
                        _btnDone.Click += new RoutedEventHandler(_btnDone_Click);
                    }
                    if (_btnAddNewEvent != null)
                    {
                        _btnAddNewEvent.Click += new RoutedEventHandler(_btnAddNewEvent_Click);
                    }
                    if (_btnDeleteEvent != null)
                    {
                        _btnDeleteEvent.Click += new RoutedEventHandler(btnDeleteEvent_Click);
                    }
                    if (_lbxEventType != null)
                    {
                        _lbxEventType.SelectionChanged += new SelectionChangedEventHandler(_lbxEventType_SelectionChanged);
                        _lbxEventType.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(_lbxEventType_PreviewMouseLeftButtonUp);
                    }
                }
                else
                {
                    // Removal works with fresh delegate instances because delegates compare equal
                    // when they share the same target and method.
                    if (_btnCancel != null)
                    {
                        _btnCancel.Click -= new RoutedEventHandler(btnCancel_Click);
                    }
                    if (_btnDone != null)
                    {
                        _btnDone.Click -= new RoutedEventHandler(_btnDone_Click);
                    }
                    if (_btnAddNewEvent != null)
                    {
                        _btnAddNewEvent.Click -= new RoutedEventHandler(_btnAddNewEvent_Click);
                    }
                    if (_btnDeleteEvent != null)
                    {
                        _btnDeleteEvent.Click -= new RoutedEventHandler(btnDeleteEvent_Click);
                    }
                    if (_lbxEventType != null)
                    {
                        _lbxEventType.SelectionChanged -= new SelectionChangedEventHandler(_lbxEventType_SelectionChanged);
                        _lbxEventType.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(_lbxEventType_PreviewMouseLeftButtonUp);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void EventTypes_Unloaded(object sender, RoutedEventArgs e)
        {
            SetHandles(false);
            // The next Loaded then rewires the handlers and refills the list. The cached template
            // parts are kept.
            hasLoaded = false;
        }

        void _lbxEventType_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A mouse-up that ends a scroll drag does not change the selection.
                if(scvMainTS.HasScrolled)
                {
                    return;
                }
                // Compares the exact runtime type name, so only EventTypeItem itself matches, not
                // a subclass, and the Path line at the bottom of the list is ignored.
                if (e.Source.GetType().ToString() == "BelreRio.Controls.EventTypeItem")
                {
                    _lbitem = e.Source as ListBoxItem;
                    _lbEventItem = e.Source as EventTypeItem;
                    _lbEventItem.IsSelected = true;


                    if (_lbEventItem != null)
                    {
                        // Default types cannot be deleted, so the delete button follows the
                        // IsDefault flag of the clicked entry.
                        if (_lbEventItem.IsDefault)
                        {
                            _btnDeleteEvent.IsEnabled = false;
                        }
                        else
                        {
                            _btnDeleteEvent.IsEnabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The pending lists are reverted in storage first, and FillListBox then rebuilds the
            // list from storage so it matches the reverted state.
            CancelClicked();
            FillListBox();
            CloseEventType();
            if (EventTypesCancel_Clicked != null)
            {
                EventTypesCancel_Clicked();
            }

        }

        public void CancelClicked()
        {
            // Set when a deleted type was also added in this session. It is reset after each
            // deleted item is checked.
            bool IsMatched = false;
            try
            {
                //Cancel all the newly added events
                foreach (Objects.EventTypeObject item in _eventsToAdd)
                {
                    // Types added in this session are removed from storage again.
                    objEventClass.DeleteEventType(item);
                }

                foreach (Objects.EventTypeObject item in _eventsToDelete)
                {
                    // A type that was both added and deleted in this session is not re-inserted.
                    // For example, add id 5 and then delete it: both lists hold 5, the loop above
                    // deletes it, and here the match skips the restore.
                    foreach (Objects.EventTypeObject item2 in _eventsToAdd)
                    {
                        if (item.Id == item2.Id)
                        {
                            IsMatched = true;
                            break;
                        }
                    }

                    if (!IsMatched)
                    {
                        // Restores the deleted type under its original id. This also appends it to
                        // _eventsToAdd, which is cleared just below.
                        AddNewEventType(item);
                    }
                    else
                    {
                        IsMatched = false;
                    }
                }

                _eventsToAdd.Clear();
                _eventsToDelete.Clear();

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void btnDeleteEvent_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The selection is cast directly, so a selected item that is not an EventTypeItem
                // throws here, and the exception is logged.
                EventTypeItem eTypeItem = (EventTypeItem)_lbxEventType.SelectedItem;

                if (eTypeItem != null)
                {
                    // Rebuilds the stored record from the entry so that Cancel can insert it
                    // again. The list entry has no status, so text colour and status are copied
                    // from the stored record with the same id.
                    Objects.EventTypeObject eventTypeObject = new Objects.EventTypeObject();

                    eventTypeObject.EventColor = eTypeItem.ItemColor;
                    eventTypeObject.Id = eTypeItem.ItemId.ToString();
                    eventTypeObject.Title = eTypeItem.Content.ToString();
                    eventTypeObject.IsDefault = eTypeItem.IsDefault;

                    List<Objects.EventTypeObject> storedTypes = objEventClass.GetEventType();
                    if (storedTypes != null)
                    {
                        foreach (Objects.EventTypeObject stored in storedTypes)
                        {
                            if (Convert.ToInt64(stored.Id) == eTypeItem.ItemId)
                            {
                                eventTypeObject.EventTextColor = stored.EventTextColor;
                                eventTypeObject.Status = stored.Status;
                                break;
                            }
                        }
                    }

                    // The type is recorded before the storage call, so it is queued for restore on
                    // Cancel even if the delete below fails.
                    _eventsToDelete.Add(eventTypeObject);

                    bool bIsDeleted = objEventClass.DeleteEventType(eventTypeObject);

                    if (bIsDeleted)
                    {
                        _lbxEventType.Items.Remove(eTypeItem);

                        // The selection returns to the previously tracked type unless that type is
                        // the one just removed. Otherwise it falls back to id 7.
                        if (_oldEventID != 0 && _oldEventID != eTypeItem.ItemId)
                        {
                            SelectItem(_oldEventID);
                        }
                        else
                        {
                            SelectItem(7);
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
        /// Rebuilds the list from storage. Each type becomes an EventTypeItem with its title as
        /// content and its colour as background, and a styled Path is appended as the last row. If
        /// storage returns null, the list is not cleared but may still get a Path.
        /// </summary>
        private void FillListBox()
        {
            try
            {
                List<Objects.EventTypeObject> lstObject = new List<Objects.EventTypeObject>();
                lstObject = objEventClass.GetEventType();

                if (lstObject != null)
                {
                    _lbxEventType.Items.Clear();

                    for (int i = 0; i < lstObject.Count; i++)
                    {
                        EventTypeItem li = new EventTypeItem(lstObject[i].IsDefault,
                                Convert.ToInt64(lstObject[i].Id),
                                lstObject[i].EventColor,
                                lstObject[i].EventTextColor);

                        li.Content = lstObject[i].Title;

                        // ColorConverter accepts names and hex forms. A string it cannot parse
                        // throws, which stops the fill at that type and is logged.
                        Color backColor = (Color)ColorConverter.ConvertFromString(lstObject[i].EventColor);
                        SolidColorBrush brush = new SolidColorBrush(backColor);
                        li.Background = brush;

                        li.Style = this.FindResource("etListBoxItemStyle") as Style;
                        _lbxEventType.Items.Add(li);
                    }
                }

                // The Path row follows every list that has items, so it is the last entry whenever
                // the list is non-empty. SelectItem relies on this.
                if (_lbxEventType.Items.Count > 0)
                {
                    System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();

                    path.Style = this.FindResource("pathBottomLine") as Style;
                    _lbxEventType.Items.Add(path);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void _lbxEventType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Only selections of EventTypeItem entries update the cached items and the delete
                // button. The Path row leaves them unchanged.
                if (_lbxEventType.SelectedValue != null)
                {
                    _lbitem = _lbxEventType.SelectedItem as ListBoxItem;

                    _lbEventItem = _lbxEventType.SelectedItem as EventTypeItem;

                    if (_lbEventItem != null)
                    {
                        if (_lbEventItem.IsDefault)
                        {
                            _btnDeleteEvent.IsEnabled = false;
                        }
                        else
                        {
                            _btnDeleteEvent.IsEnabled = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void _btnAddNewEvent_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The main panel is hidden while the picker grid is shown. CloseColorPicker
                // reverses this.
                _brdMainBG.Visibility = Visibility.Hidden;
                _grdColorPicker.Visibility = Visibility.Visible;

                // A new picker is created and added to the grid on every click. CloseColorPicker
                // only hides the grid and does not remove the picker.
                uc_ColorPicker = new ColorPicker();

                uc_ColorPicker.ColorPickerDone_Clicked += new ColorPicker.ColorPickerDoneClicked(uc_ColorPicker_ColorPickerDone_Clicked);
                uc_ColorPicker.ColorPickerCancel_Clicked += new ColorPicker.ColorPickerCancelClicked(uc_ColorPicker_ColorPickerCancel_Clicked);

                // The new type starts as blue with black text unless the user changes the colours.
                uc_ColorPicker.Color = Colors.Blue;
                uc_ColorPicker.ForeColor = Colors.Black;
                _grdColorPicker.Children.Add(uc_ColorPicker);

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void uc_ColorPicker_ColorPickerCancel_Clicked()
        {
            CloseColorPicker();
        }

        void uc_ColorPicker_ColorPickerDone_Clicked(string strNewEventTitle)
        {
            try
            {
                // The picker is hidden before the insert, and its colours are still read
                // afterwards. Color.ToString gives the #AARRGGBB form that FillListBox can parse
                // back.
                CloseColorPicker();
                
                AddNewEventType(strNewEventTitle, 
                    uc_ColorPicker.Color.ToString(),
                    uc_ColorPicker.ForeColor.ToString()
                    );
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Inserts a brand-new type under the next id from storage, then refills the list and
        /// selects the new entry.
        /// </summary>
        private void AddNewEventType(string Title, string BGColor, string FGColor)
        {
            try
            {
                long newID = objEventClass.GetNewEventTypeID();

                // A result of -1 from GetNewEventTypeID is replaced with id 1.
                if (newID == -1)
                {
                    newID = 1;
                }

                Objects.EventTypeObject newEventType = new Objects.EventTypeObject();
                newEventType.Id = newID.ToString();
                newEventType.Title = Title;
                newEventType.EventColor = BGColor;
                newEventType.EventTextColor = FGColor;
                newEventType.Status = Objects.EventTypeObject.EventTypeStatus.ACTIVE;
                newEventType.IsDefault = false;

                // The type is recorded before the insert, so Cancel tries to delete it even if the
                // insert fails.
                _eventsToAdd.Add(newEventType);

                bool Result = objEventClass.InsertEventType(newEventType);

                if (Result)
                {
                    // FillListBox clears the list again itself. The new entry is then found by id,
                    // and its index is selected. If it is not found, index 0 is selected.
                    _lbxEventType.Items.Clear();
                    FillListBox();

                    EventTypeItem li; int itemIndex = 0;

                    for (int i = 0; i < _lbxEventType.Items.Count; i++)
                    {
                        li = _lbxEventType.Items[i] as EventTypeItem;
                        if (li.ItemId == newID)
                        {
                            itemIndex = i;
                            break;
                        }
                    }

                    // The new type becomes the tracked id, so a later delete of another type
                    // returns the selection here.
                    _oldEventID = newID;
                    _lbxEventType.SelectedIndex = itemIndex;

                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Inserts an existing type record under its own id. Cancel uses it to restore deleted
        /// types, and the list refresh and selection follow the same steps as the overload above.
        /// </summary>
        private void AddNewEventType(Objects.EventTypeObject newEventType)
        {
            try
            {
                long newID = Convert.ToInt64(newEventType.Id);

                _eventsToAdd.Add(newEventType);

                bool Result = objEventClass.InsertEventType(newEventType);

                if (Result)
                {
                    _lbxEventType.Items.Clear();
                    FillListBox();

                    EventTypeItem li; int itemIndex = 0;

                    for (int i = 0; i < _lbxEventType.Items.Count; i++)
                    {
                        li = _lbxEventType.Items[i] as EventTypeItem;
                        if (li.ItemId == newID)
                        {
                            itemIndex = i;
                            break;
                        }
                    }

                    _oldEventID = newID;
                    _lbxEventType.SelectedIndex = itemIndex;

                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        public void CloseColorPicker()
        {
            try
            {
                // This checks the picker control's own Visibility, not that of the grid, before
                // the main panel is shown again.
                if (uc_ColorPicker != null && uc_ColorPicker.Visibility == Visibility.Visible)
                {
                    _brdMainBG.Visibility = Visibility.Visible;
                    _grdColorPicker.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        public void CloseEventType()
        {
            try
            {
                if (_grdControlContainer != null)
                {
                    // Plays the close storyboard on the container as controllable. The scroller
                    // then stops rendering its content until OpenEventEtype binds it again.
                    Storyboard StoryBoard = (Storyboard)this.FindResource("OnEventTypeToCloseClick");
                    StoryBoard.Begin(_grdControlContainer, true);
                }

                if (scvMainTS != null)
                {
                    scvMainTS.ReleaseContentRendring();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        public void OpenEventEtype()
        {
            try
            {
                // Makes the control visible before the open storyboard plays on the container and
                // the scroller resumes rendering.
                this.Visibility = Visibility.Visible;
                // Types added since the list was filled (the event panel adds them through its
                // own colour picker) are read in again.
                FillListBox();

                if (_grdControlContainer != null)
                {
                    Storyboard StoryBoard = (Storyboard)this.FindResource("OnEventTypeToOpenClick");
                    StoryBoard.Begin(_grdControlContainer, true);
                }

                if (scvMainTS != null)
                {
                    scvMainTS.BindContentRendring();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        private void _btnDone_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pending deletes are settled first, because that may move the selection. The
                // entry reported below is read only afterwards.
                DoneClicked();

                _lbitem = _lbxEventType.SelectedItem as ListBoxItem;

                _lbEventItem = _lbxEventType.SelectedItem as EventTypeItem;

                CloseEventType();

                if (EventTypesDone_Clicked != null)
                {
                    // The entry may be null when nothing or the Path row is selected.
                    EventTypesDone_Clicked(_lbEventItem);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Keeps the session's changes and empties both pending lists. Deleted types are deleted
        /// from storage again, and if the tracked type was among them, the selection is moved.
        /// </summary>
        public void DoneClicked()
        {
            try
            {
                bool isCurrentStatusDeleted = false;
                bool isSucceeded;
                foreach (Objects.EventTypeObject item in _eventsToDelete)
                {
                    isSucceeded = objEventClass.DeleteEventType(item);

                    if (isSucceeded)
                    {
                        // A successful delete of the tracked type clears _oldEventID and marks the
                        // selection for replacement.
                        if (_oldEventID == Convert.ToInt64(item.Id))
                        {
                            _oldEventID = 0;
                            isCurrentStatusDeleted = true;
                        }
                    }
                }

                if (_eventsToDelete.Count > 0)
                {
                    if (isCurrentStatusDeleted)
                    {
                        // Because the deleted tracked id was set to 0 above, the selection in that
                        // case goes to id 7.
                        if (_oldEventID != 0)
                        {
                            SelectItem(_oldEventID);
                        }
                        else
                        {
                            SelectItem(7);
                        }
                    }
                }

                _eventsToDelete.Clear();
                _eventsToAdd.Clear();

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        public void UnSelectItems()
        {
            if (_lbxEventType != null)
            {
                _lbxEventType.UnselectAll();
            }
        }

        public void SelectItem(long EventTypeId)
        {
            try
            {
                // Id 0 is treated as "no type" and ignored.
                if (EventTypeId != 0 && _lbxEventType != null)
                {
                    EventTypeItem li = null;

                    for (int i = 0; i < _lbxEventType.Items.Count; i++)
                    {
                        li = _lbxEventType.Items[i] as EventTypeItem;

                        if (li != null && li.ItemId == EventTypeId)
                        {
                            _lbxEventType.SelectedIndex = i;
                            _oldEventID = li.ItemId;
                            break;
                        }
                    }

                    // After a full pass with no match, li holds the last row, which is the Path
                    // row when the list has items, and so is null. For example, an unknown id 42
                    // falls through to selecting by the title stored in the ET_DefaultEventType
                    // resource. An empty list reaches the same fallback.
                    if (li == null)
                    {
                        SelectItem(this.FindResource("ET_DefaultEventType").ToString());
                    }

                    // Keeps the cached entries in step with whatever ended up selected, even when
                    // no match was found.
                    if (_lbxEventType.SelectedItem != null)
                    {
                        _lbEventItem = _lbxEventType.SelectedItem as EventTypeItem;
                        _lbitem = _lbxEventType.SelectedItem as ListBoxItem;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Selects the first EventTypeItem whose content text equals the title, ignoring case, and
        /// tracks its id. A null or empty title does nothing.
        /// </summary>
        public void SelectItem(string strTitle)
        {
            try
            {
                if (!string.IsNullOrEmpty(strTitle) && _lbxEventType != null)
                {
                    EventTypeItem li = null;

                    for (int i = 0; i < _lbxEventType.Items.Count; i++)
                    {
                        li = _lbxEventType.Items[i] as EventTypeItem;

                        if (li != null && li.Content.ToString().ToLowerInvariant() == (strTitle.ToLowerInvariant()))
                        {
                            _lbxEventType.SelectedIndex = i;
                            // Selecting by title also updates the tracked id, so later delete
                            // fallbacks return to this type.
                            _oldEventID = li.ItemId;
                            break;
                        }
                    }

                    if (_lbxEventType.SelectedItem != null)
                    {
                        _lbEventItem = _lbxEventType.SelectedItem as EventTypeItem;
                        _lbitem = _lbxEventType.SelectedItem as ListBoxItem;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
    }
}

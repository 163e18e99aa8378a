/*
 * Shows a scrollable list of calendar events for one month, grouped by day. Each day has a heading
 * row followed by that day's events, sorted by start time. On load the control finds its template
 * parts, attaches pointer handlers and fills the list. RefreshList fetches per-day events,
 * FillListBoxItems and FillItemsInListBox build the rows and their vertical positions, and
 * BringItemInView scrolls to the chosen day. The pointer handlers share start-point and travel
 * fields to tell a tap from a leftward swipe: a tap looks up the event and raises OpenEventPanel,
 * while a swipe or the close arrow raises OnHideAnimation. Callers set DateCurrentLoadedMonth (and
 * optionally DateCurrentLoadedDay), then call FillListBox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ixvevo.BRANEREX.UI.Controls;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;
using System.Threading;
using BelreRio.DAL.Common;
using BelreRio.Objects;
using BelreRio.Classes;
using BelreRio.CommonControls;
using EvlaRix.Objects;

namespace BelreRio.Controls
{
    /// <summary>
    /// Interaction logic for EventsList.xaml
    /// </summary>

    public partial class EventsList : UserControl
    {
        /// <summary>
        /// Month whose events are requested. The parameterless constructor sets it to the first day
        /// of the current month, and RefreshList reads its year and month to build the date range.
        /// </summary>
        private DateTime dateCurrentLoadedMonth;
        public DateTime DateCurrentLoadedMonth { get { return dateCurrentLoadedMonth; } set { dateCurrentLoadedMonth = value; } }


        /// <summary>
        /// Copy of DateCurrentLoadedMonth taken at the start of each RefreshList. FillListBox
        /// compares the two to decide whether a reload is needed.
        /// </summary>
        private DateTime dateCurrentLoadedEventsInList;
        public DateTime DateCurrentLoadedEventsInList { get { return dateCurrentLoadedEventsInList; } set { dateCurrentLoadedEventsInList = value; } }

        /// <summary>
        /// Day that BringItemInView scrolls to. While it still holds DateTime.MinValue,
        /// BringItemInView replaces it with the current date and time.
        /// </summary>
        private DateTime dateCurrentLoadedDay;
        public DateTime DateCurrentLoadedDay { get { return dateCurrentLoadedDay; } set { dateCurrentLoadedDay = value; } }

        private string strCurrentLoadedView;
        public string CurrentLoadedView { get { return strCurrentLoadedView; } set { strCurrentLoadedView = value; } }

        /// <summary>
        /// Pointer position relative to grdEvents or to lbxAllEvents, depending on which handler
        /// set it. The grid's move handler advances it to each new position.
        /// </summary>
        double startX;
        double startY;
        bool boolIsMouseDown;
        /// <summary>
        /// Static, so every EventsList instance reads and overwrites the same per-day lists.
        /// FillItemsInListBox also sorts those lists in place.
        /// </summary>
        static List<EventPerDates> lstEventsPerDate;
        /// <summary>
        /// Row heights used for item positions and for the total list height. They are static, and
        /// each FillListBoxItems reassigns them from IsInteractiveLayout (30/35 when interactive,
        /// 40/40 otherwise).
        /// </summary>
        private static double itemSize = 30;
        private static double itemHeadingSize = 35;
        /// <summary>
        /// Number of heading rows added since the last clear. Positions and heights count headings
        /// at itemHeadingSize and every other row at itemSize.
        /// </summary>
        int intTotalHeadingCount;
        #region Delegates & Events

        public delegate void OpenEventKiosk(EventObject objEvent);

        /// <summary>
        /// Raised with the looked-up event when a row is tapped. Common.EventToDelete is set to a
        /// clone of that event just before it is raised.
        /// </summary>
        public event OpenEventKiosk OpenEventPanel;

        public delegate void ShowAnimation();

        /// <summary>
        /// Raised through ShowHideEventList on a qualifying leftward swipe or a release on the
        /// close arrow. The control plays no animation itself.
        /// </summary>
        public event ShowAnimation OnHideAnimation;
        #endregion

        #region Patch : Mouse or touch specific Button Sizes and other UI Binding

        /// <summary>
        /// Selects swipe-aware handling on grdEvents or plain tap handling, and it also selects the
        /// row sizes. SetHandlers reads it when the control loads and again when it unloads.
        /// </summary>
        public static readonly DependencyProperty IsInteractiveLayoutProperty = DependencyProperty.Register("IsInteractiveLayout", typeof(bool), typeof(EventsList));

        public bool IsInteractiveLayout
        {
            get { return (bool)GetValue(IsInteractiveLayoutProperty); }
            set { SetValue(IsInteractiveLayoutProperty, value); }
        }
        #endregion

        #region Variables
        private string timeformat = "h:mm tt";
        /// <summary>
        /// Public and static, so all instances share it. The list's press, move and tap handlers
        /// set it to false, and nothing here sets it to true.
        /// </summary>
        public static bool boolIsEventListMinimized;
        /// <summary>
        /// Before each day is added, timeformat is refreshed from this shared instance. The
        /// instance also resolves event type ids to titles and colours.
        /// </summary>
        CommonDataFunctions objCommonDataFunc = CommonDataFunctions.Instance;
        LorvoVan.BLL.CalendarDesign objCalendarDesign = new LorvoVan.BLL.CalendarDesign();

        private Grid grdEvents;

        private Border brdCloseEventListFromArrow;
        public DirectManipulationListSelector lbxAllEvents;

        /// <summary>
        /// Pointer travel accumulated since the press on grdEvents. A release with both totals
        /// exactly zero counts as a tap; otherwise they decide whether the gesture was a leftward
        /// swipe.
        /// </summary>
        private double offsetLeft;
        private double offsetTop;
        #endregion
        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public EventsList()
        {
            DateCurrentLoadedMonth = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 1);
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(EventsList_Loaded);
            this.Unloaded += new RoutedEventHandler(EventsList_Unloaded);
        }

        /// <summary>
        /// To load the list box for this date given
        /// </summary>
        /// <param name="date"></param>
        public EventsList(DateTime date)
        {
            DateCurrentLoadedMonth = date;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(EventsList_Loaded);
            this.Unloaded += new RoutedEventHandler(EventsList_Unloaded);
        }
        #endregion
        #region Event handlers

        /// <summary>
        /// Detaches the handlers attached on load, so the grid and arrow stop calling into this
        /// control once it leaves the tree.
        /// </summary>
        private void EventsList_Unloaded(object sender, RoutedEventArgs e)
        {
            SetHandlers(false);
        }

        /// <summary>
        /// Template parts must be resolved before handlers can be attached to them, and the list
        /// must exist before it is filled, hence this order.
        /// </summary>
        private void EventsList_Loaded(object sender, RoutedEventArgs e)
        {
            IntializeControls();
            SetHandlers(true);
            RefreshEventList();
        }
        /// <summary>
        /// Looks up each template part by name only while its field is still null. FindName yields
        /// null when no element has that name, and the as-cast yields null for an element of the
        /// wrong type.
        /// </summary>
        void IntializeControls()
        {
            if (grdEvents == null)
            {
                grdEvents = this.Template.FindName("grdEvents", this) as Grid;
            }
            if (brdCloseEventListFromArrow == null)
            {
                brdCloseEventListFromArrow = this.Template.FindName("brdCloseEventListFromArrow", this) as Border;
            }
            if (lbxAllEvents == null)
            {
                lbxAllEvents = this.Template.FindName("lbxAllEvents", this) as DirectManipulationListSelector;
            }
        }
        #endregion

        public void RefreshEventList()
        {
            RefreshList();
         }

        private void RefreshList()
        {
            try
            {
                DateCurrentLoadedEventsInList = DateCurrentLoadedMonth;
                DateTime dateTo = new DateTime(DateCurrentLoadedMonth.Year, DateCurrentLoadedMonth.Month, DateTime.DaysInMonth(DateCurrentLoadedMonth.Year, DateCurrentLoadedMonth.Month));
                // When the loaded month is the current month and today plus 15 days falls in the
                // next month, the range extends 15 days past month end. Example: on the 20th of a
                // 30-day month, 20+15 lands in the next month, so dateTo becomes the 15th of that
                // month.
                if (DateCurrentLoadedMonth.Year == System.DateTime.Now.Year)
                {
                    if (DateCurrentLoadedMonth.Month == System.DateTime.Now.Month)
                    {
                        if (System.DateTime.Now.AddDays(15).Month != System.DateTime.Now.Month)
                        {
                            dateTo = dateTo.AddDays(15).Date;
                        }
                    }
                }

                // Replaces the shared per-day lists, rebuilds the rows, then scrolls.
                // BringItemInView relies on the heading count and row sizes set during the
                // rebuild.
                lstEventsPerDate = objCalendarDesign.GetEventsInteractiveMonthView(DateCurrentLoadedMonth, dateTo);
                FillListBoxItems();

                BringItemInView();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// If a template part was not found, the += on it throws NullReferenceException. That
        /// exception is logged, and later handlers in the same branch are not attached.
        /// </summary>
        private void SetHandlers(bool setHandlers)
        {
            try
            {
                // Detaching uses new delegate instances, which works because delegates compare
                // equal when their target and method match.
                if (setHandlers)
                {
                    if (IsInteractiveLayout)
                    {
                        grdEvents.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(grdEvents_PreviewMouseLeftButtonDown);
                        brdCloseEventListFromArrow.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(brdCloseEventListFromArrow_PreviewMouseLeftButtonUp);
                        grdEvents.PreviewMouseMove += new MouseEventHandler(grdEvents_PreviewMouseMove);
                    }
                    grdEvents.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(grdEvents_PreviewMouseLeftButtonUp);
                }
                else
                {
                    if (IsInteractiveLayout)
                    {
                        grdEvents.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(grdEvents_PreviewMouseLeftButtonDown);
                        grdEvents.PreviewMouseMove -= new MouseEventHandler(grdEvents_PreviewMouseMove);
                        brdCloseEventListFromArrow.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(brdCloseEventListFromArrow_PreviewMouseLeftButtonUp);
                    }
                    grdEvents.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(grdEvents_PreviewMouseLeftButtonUp);
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void brdCloseEventListFromArrow_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ShowHideEventList();
        }

        /// <summary>
        /// Each move adds the step since the last position to the running totals, then makes the
        /// current position the new reference. The resets below can therefore clear the travel seen
        /// so far without losing later steps.
        /// </summary>
        private void grdEvents_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (boolIsMouseDown)
                {
                    // Opacity 0 is treated as the list being hidden, so no gesture is tracked.
                    if (grdEvents.Opacity != 0)
                    {
                        offsetLeft += Mouse.GetPosition(grdEvents).X - startX;
                        offsetTop += Mouse.GetPosition(grdEvents).Y - startY;
                        startX = Mouse.GetPosition(grdEvents).X;
                        startY = Mouse.GetPosition(grdEvents).Y;
                        // Leaving the grid vertically discards the travel so far, so a later
                        // release counts only the movement made after that point.
                        if (startY < 0 || startY > grdEvents.ActualHeight)
                        {
                            offsetTop = 0;
                            offsetLeft = 0;
                        }
                        // Once vertical travel passes 30, horizontal travel is zeroed on every
                        // move, so mostly vertical scrolling cannot end as a leftward swipe.
                        if (Math.Abs(offsetTop) > 30)
                        {
                            offsetLeft = 0;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void grdEvents_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            try
            {

                InteractiveListBoxItem listboxItem = null;
                if (IsInteractiveLayout)
                {
                    if (grdEvents.Opacity != 0)
                    {
                        boolIsMouseDown = false;

                        // Adds the last step since the final move. Example: a press at X=100, Y=50
                        // and moves ending at X=60, Y=52 give offsetLeft -40 and offsetTop 2.
                        // Releasing there adds nothing, and if 40 exceeds the system drag distance
                        // it also exceeds 2, so ShowHideEventList runs.
                        offsetLeft += Mouse.GetPosition(grdEvents).X - startX;
                        offsetTop += Mouse.GetPosition(grdEvents).Y - startY;
                        // Only an exact zero counts as a tap. Any travel that fails the swipe test
                        // makes the release neither a tap nor a swipe.
                        if (offsetLeft == 0 && offsetTop == 0)
                        {
                            // The event source is matched case-insensitively by the text of its
                            // type name before the as-cast.
                            if (e.Source.ToString().ToLower(CultureInfo.InvariantCulture).Contains("BelreRio.Controls.InteractiveListBoxItem".ToLower(CultureInfo.InvariantCulture)))
                            {
                                listboxItem = e.Source as InteractiveListBoxItem;
                            }
                        }
                        else if (offsetLeft < 0 && Math.Abs(offsetLeft) > SystemParameters.MinimumHorizontalDragDistance && Math.Abs(offsetLeft) > Math.Abs(offsetTop))
                        {
                            ShowHideEventList();
                        }
                    }
                }
                else
                {
                    // Without the interactive layout no travel is measured, so any release on an
                    // item is treated as a tap.
                    if (e.Source.ToString().ToLower(CultureInfo.InvariantCulture).Contains("BelreRio.Controls.InteractiveListBoxItem".ToLower(CultureInfo.InvariantCulture)))
                    {
                        listboxItem = e.Source as InteractiveListBoxItem;
                    }
                }

                if (listboxItem != null)
                {
                    string strId = listboxItem.EventID;
                    // Rows whose EventID is empty open nothing.
                    if (strId.Length > 0)
                    {
                        EventObject objEventTo = new EventObject();
                        EventClass objEvent = new EventClass();
                        objEventTo = objEvent.GetEventById(strId);
                        if (objEventTo != null)
                        {
                            // CurrentEditEventDate is set even when no handler is subscribed to
                            // OpenEventPanel.
                            Common.CurrentEditEventDate = objEventTo.Date_From;
                            if (OpenEventPanel != null)
                            {
                                if (objEventTo != null)
                                {
                                    // The clone is stored before the event is raised, so
                                    // subscribers already find it in Common.EventToDelete. The
                                    // handler receives the original, not the clone.
                                    Common.EventToDelete = objEventTo.Clone() as EventObject;

                                    OpenEventPanel(objEventTo);
                                }

                            }

                        }

                    }

                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Starts a new gesture by recording the press point and zeroing the travel totals that the
        /// move and release handlers accumulate.
        /// </summary>
        private void grdEvents_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (grdEvents.Opacity != 0)
                {
                    boolIsMouseDown = true;
                    startX = Mouse.GetPosition(grdEvents).X;
                    startY = Mouse.GetPosition(grdEvents).Y;
                    offsetTop = 0;
                    offsetLeft = 0;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Unlike the grid handlers, the list handlers measure travel only from the press point to
        /// the current point. Clearing boolIsMouseDown stops further move checks, and the release
        /// handler repeats the swipe test on its own.
        /// </summary>
        private void lbxAllEvents_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (boolIsMouseDown)
                {
                    boolIsEventListMinimized = false;
                    double offsetX = Mouse.GetPosition(lbxAllEvents).X - startX;
                    double offsetY = Mouse.GetPosition(lbxAllEvents).Y - startY;
                    // The vertical limit compares the signed offset, so it bounds downward
                    // movement only.
                    if (offsetX < 0 && Math.Abs(offsetX) > SystemParameters.MinimumHorizontalDragDistance && offsetY < 20)
                    {
                        boolIsMouseDown = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void ShowHideEventList()
        {
            try
            {
                if (OnHideAnimation != null)
                {
                    OnHideAnimation();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// A release is a tap when the release point equals the press point exactly. No empty-id
        /// check is made before the lookup here.
        /// </summary>
        private void lbxAllEvents_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                boolIsMouseDown = false;

                double offsetX = Mouse.GetPosition(lbxAllEvents).X - startX;
                double offsetY = Mouse.GetPosition(lbxAllEvents).Y - startY;

                if (offsetX == 0 && offsetY == 0)
                {
                    boolIsEventListMinimized = false;
                    if (e.Source.ToString().ToLower(CultureInfo.InvariantCulture).Contains("BelreRio.Controls.InteractiveListBoxItem".ToLower(CultureInfo.InvariantCulture)))
                    {
                        InteractiveListBoxItem listboxItem = e.Source as InteractiveListBoxItem;
                        if (listboxItem != null)
                        {
                            string strId = listboxItem.EventID;
                            EventObject objEventTo = new EventObject();
                            EventClass objEvent = new EventClass();
                            objEventTo = objEvent.GetEventById(strId);
                            if (objEventTo != null)
                            {
                                Common.CurrentEditEventDate = objEventTo.Date_From;
                                if (OpenEventPanel != null)
                                {
                                    if (objEventTo != null)
                                    {
                                        Common.EventToDelete = objEventTo.Clone() as EventObject;
                                        OpenEventPanel(objEventTo);
                                    }

                                }
                            }
                        }
                    }
                }
                else if (offsetX < 0 && Math.Abs(offsetX) > SystemParameters.MinimumHorizontalDragDistance && offsetY < 20)
                {
                    ShowHideEventList();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Records the press point relative to the list for the list's move and release handlers.
        /// These handlers do not use the accumulated travel totals.
        /// </summary>
        private void lbxAllEvents_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                boolIsEventListMinimized = false;

                boolIsMouseDown = true;
                startX = Mouse.GetPosition(lbxAllEvents).X;
                startY = Mouse.GetPosition(lbxAllEvents).Y;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Entry point after a caller changes DateCurrentLoadedMonth. It compares date parts and
        /// reloads if the list holds a different month; otherwise it only scrolls, for example to a
        /// newly set DateCurrentLoadedDay.
        /// </summary>
        public void FillListBox()
        {
            try
            {
                DateTime date = DateCurrentLoadedEventsInList;
                if (date.Date.CompareTo(DateCurrentLoadedMonth.Date) != 0)
                {
                    RefreshList();
                }
                else
                {
                    BringItemInView();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }


        /// <summary>
        /// Scrolls so the first heading dated on or after DateCurrentLoadedDay sits at the top. The
        /// position is clamped so the view does not run past the end of the content.
        /// </summary>
        public void BringItemInView()
        {
            try
            {
                if (dateCurrentLoadedDay.Date.CompareTo(DateTime.MinValue.Date) == 0)
                {
                    dateCurrentLoadedDay = System.DateTime.Now;
                }
                // With one row or fewer there is nothing to scroll.
                if (lbxAllEvents != null && lbxAllEvents.Items.Count > 1)
                {
                    // Example in the interactive layout: 10 rows, 3 of them headings, give 7*30 +
                    // 3*35 = 315.
                    double totalHeight = ((lbxAllEvents.Items.Count - intTotalHeadingCount) * itemSize) + (intTotalHeadingCount * itemHeadingSize);
                    double offset = 0;
                    double maxOffset = lbxAllEvents.ActualHeight;

                    // ActualHeight is 0 before the list has been laid out, so 237 is used as the
                    // viewport height in that case.
                    if (maxOffset == 0)
                    {
                        maxOffset = 237;
                    }

                    // If all rows fit in the viewport, no scrolling is done.
                    if (totalHeight > maxOffset)
                    {
                        // The foreach casts every row to InteractiveListBoxItem, which holds for
                        // all rows this control adds. Each heading is scrolled to in turn, and the
                        // loop stops at the first one dated on or after the target day. If none
                        // qualifies, the view ends at the last heading.
                        foreach (InteractiveListBoxItem item in lbxAllEvents.Items)
                        {
                            offset = 0;
                            if (item.IsHeading)
                            {
                                // item.Height serves as the heading's vertical position. If the
                                // content below it is shorter than the viewport, the shortfall is
                                // subtracted. Example: total 315, viewport 237, heading at 200:
                                // 315-200=115 < 237, so offset is 122 and the list scrolls to 78,
                                // which equals 315-237.
                                if ((totalHeight - item.Height) < maxOffset)
                                {
                                    offset = maxOffset - (totalHeight - item.Height);
                                }

                                lbxAllEvents.ScrollToPosition(item.Height - offset);
                                if (item.EventDate.Date.CompareTo(dateCurrentLoadedDay.Date) >= 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }


        private void FillListBoxItems()
        {
            try
            {
               
                // Returns without touching the list when the current thread has one of these
                // names, compared case-insensitively. A thread without a name continues.
                if (Thread.CurrentThread.Name != null && (Thread.CurrentThread.Name.ToLower(CultureInfo.InvariantCulture) == "GCAlSync".ToLower(CultureInfo.InvariantCulture) || Thread.CurrentThread.Name.ToLower(CultureInfo.InvariantCulture) == "WCAlSync".ToLower(CultureInfo.InvariantCulture) || (Thread.CurrentThread.Name.ToLower(CultureInfo.InvariantCulture) == "HPTS Reminder Service".ToLower(CultureInfo.InvariantCulture))))
                    return;

                // Sizes are set before any row is positioned, so row positions and
                // BringItemInView's total height use the same values.
                if (IsInteractiveLayout)
                {
                    itemSize = 30;
                    itemHeadingSize = 35;
                }
                else
                {
                    itemSize = 40;
                    itemHeadingSize = 40;
                }

                if (lbxAllEvents == null)
                {
                    lbxAllEvents = this.Template.FindName("lbxAllEvents", this) as DirectManipulationListSelector;
                }

                if (lbxAllEvents != null)
                {
                    // Selection is cleared together with the rows, so no selection refers to a
                    // removed item.
                    if (lbxAllEvents.HasItems)
                    {
                        lbxAllEvents.Items.Clear();
                        lbxAllEvents.SelectedItem = null;
                        lbxAllEvents.SelectedIndex = -1;
                        lbxAllEvents.UpdateLayout();
                    }
                    // Must be reset before any rows are added, because each row's position is
                    // computed from this count.
                    intTotalHeadingCount = 0;
                    if (lstEventsPerDate != null)
                    {
                        for (int eachDay = 0; eachDay < lstEventsPerDate.Count; eachDay++)
                        {
                            // Days with no events add no heading.
                            if (lstEventsPerDate[eachDay].lstEvents != null && lstEventsPerDate[eachDay].lstEvents.Count > 0)
                            {
                                FillItemsInListBox(lstEventsPerDate[eachDay]);
                            }
                        }
                    }

                    // An empty list gets a single heading-style row showing the localized
                    // no-events text, dated now.
                    if(lbxAllEvents.Items.Count == 0)
                    {
                        string tempText = this.FindResource("IL_NoScheduledevents").ToString();
                        InteractiveListBoxItem newItem = new InteractiveListBoxItem(true, false, tempText, string.Empty, System.DateTime.Now, string.Empty, Colors.Transparent, Colors.Black, 0);
                        newItem.Content = tempText;
                        SolidColorBrush myBrush = new SolidColorBrush(Colors.Transparent);
                        newItem.Background = myBrush;
                        newItem.Tag = string.Empty;
                        newItem.Foreground = new SolidColorBrush(Colors.White);
                        lbxAllEvents.Items.Add(newItem);

                    }
                    
                }
                
            }
            catch (Exception ex)
            {
                // A missing resource key makes FindResource throw
                // ResourceReferenceKeyNotFoundException. That exception is swallowed without
                // logging, and the rows added so far remain.
                if (!(ex is ResourceReferenceKeyNotFoundException))
                {
                    // Ignore Exception when Exception type is ResourceReferenceKeyNotFoundException
                    LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                }
            }
        }

        /// <summary>
        /// Appends one day: a heading row, then that day's events. An exception stops only this
        /// day; rows already added remain, and FillListBoxItems moves on to the next day.
        /// </summary>
        private void FillItemsInListBox(EventPerDates EventsPerDate)
        {
            try
            {
                if (Thread.CurrentThread.Name != null && (Thread.CurrentThread.Name.ToLower(CultureInfo.InvariantCulture) == "GCAlSync".ToLower(CultureInfo.InvariantCulture) || Thread.CurrentThread.Name.ToLower(CultureInfo.InvariantCulture) == "WCAlSync".ToLower(CultureInfo.InvariantCulture) || (Thread.CurrentThread.Name.ToLower(CultureInfo.InvariantCulture) == "HPTS Reminder Service".ToLower(CultureInfo.InvariantCulture))))
                    return;
                timeformat = objCommonDataFunc.timeformat; 
                string strMinutes = string.Empty;
                string strDayHalf = string.Empty;
                double itemPosition;
                // Today and tomorrow get localized resource texts as headings, and other days show
                // the current culture's weekday name. Each heading's Tag holds the short date
                // string.
                if (EventsPerDate.EventDate.Date.CompareTo(System.DateTime.Now.Date) == 0)
                {
                    ///* New listbox item for displaying the name of the day */
                    itemPosition = ((lbxAllEvents.Items.Count - intTotalHeadingCount) * itemSize) + (intTotalHeadingCount * itemHeadingSize);
                    InteractiveListBoxItem newItem = new InteractiveListBoxItem(true, false, this.FindResource("Common_tblHeading").ToString(), string.Empty, EventsPerDate.EventDate, string.Empty, Colors.Transparent, Colors.White, itemPosition);
                    newItem.Content = this.FindResource("Common_tblHeading").ToString();
                    SolidColorBrush myBrush = new SolidColorBrush(Colors.Transparent);
                    newItem.Background = myBrush;
                    newItem.Tag = EventsPerDate.EventDate.Date.ToShortDateString();
                    newItem.Foreground = new SolidColorBrush(Colors.White);
                    lbxAllEvents.Items.Add(newItem);
                    // The count rises only after the position is computed, so a heading's own
                    // position does not include itself.
                    intTotalHeadingCount++;

                }
                else if (EventsPerDate.EventDate.Date.CompareTo(System.DateTime.Now.AddDays(1).Date) == 0)
                {
                    // Example: after one heading and two event rows in the interactive layout, the
                    // next position is (3-1)*30 + 1*35 = 95.
                    itemPosition = ((lbxAllEvents.Items.Count - intTotalHeadingCount) * itemSize) + (intTotalHeadingCount * itemHeadingSize);
                    ///* New listbox item for displaying the name of the day */
                    InteractiveListBoxItem newItem = new InteractiveListBoxItem(true, false, this.FindResource("Common_tblInactiveHeading").ToString(), string.Empty, EventsPerDate.EventDate, string.Empty, Colors.Transparent, Colors.White, itemPosition);
                    SolidColorBrush myBrush = new SolidColorBrush(Colors.Transparent);
                    newItem.Content = this.FindResource("Common_tblInactiveHeading").ToString();
                    newItem.Background = myBrush;
                    newItem.Tag = EventsPerDate.EventDate.Date.ToShortDateString();
                    newItem.Foreground = new SolidColorBrush(Colors.White);
                    lbxAllEvents.Items.Add(newItem);
                    intTotalHeadingCount++;
                }
                else
                {
                    itemPosition = ((lbxAllEvents.Items.Count - intTotalHeadingCount) * itemSize) + (intTotalHeadingCount * itemHeadingSize);
                    ///* New listbox item for displaying the name of the day */
                    InteractiveListBoxItem newItem = new InteractiveListBoxItem(true, false, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(EventsPerDate.EventDate.DayOfWeek), string.Empty, EventsPerDate.EventDate, string.Empty, Colors.Transparent, Colors.White, itemPosition);
                    newItem.Content = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(EventsPerDate.EventDate.DayOfWeek);
                    SolidColorBrush myBrush = new SolidColorBrush(Colors.Transparent);
                    newItem.Background = myBrush;
                    newItem.Tag = EventsPerDate.EventDate.Date.ToShortDateString();
                    newItem.Foreground = new SolidColorBrush(Colors.White);
                    lbxAllEvents.Items.Add(newItem);
                    intTotalHeadingCount++;
                }

                List<EventObject> lstEvents = EventsPerDate.lstEvents;

                // Sorts, in place, the list held by the shared lstEventsPerDate: by start time,
                // with ties broken by String.Compare on titles.
                lstEvents.Sort(delegate(EventObject objEvent1, EventObject objEvent2)
                {
                    return (DateTime.Compare(objEvent1.Date_From, objEvent2.Date_From) != 0) ? DateTime.Compare(objEvent1.Date_From, objEvent2.Date_From) : String.Compare(objEvent1.Title, objEvent2.Title);
                });

                for (int eachEvent = 0; eachEvent < lstEvents.Count; eachEvent++)
                {
                    EventObject objEvent = lstEvents[eachEvent];
                    strMinutes = string.Empty;
                    strDayHalf = string.Empty;
                    // Splits the formatted start time at spaces. With "h:mm tt", a 9:05 PM start
                    // gives "9:05" and "PM"; "tt h:mm" gives the same parts in reverse order. Any
                    // other format keeps only the first space-separated token and leaves the
                    // day-half empty.
                    if (timeformat.CompareTo("h:mm tt") == 0)
                    {
                        strMinutes = objEvent.Date_From.ToString(timeformat).Split(' ')[0];
                        strDayHalf = objEvent.Date_From.ToString(timeformat).Split(' ')[1];
                    }
                    else if (timeformat.CompareTo("tt h:mm") == 0)
                    {
                        strMinutes = objEvent.Date_From.ToString(timeformat).Split(' ')[1];
                        strDayHalf = objEvent.Date_From.ToString(timeformat).Split(' ')[0];
                    }
                    else
                    {
                        strMinutes = objEvent.Date_From.ToString(timeformat).Split(' ')[0];
                    }
                    EventTypeObject objEventType = new EventTypeObject();
                    objEventType = objCommonDataFunc.GetEventTypeObject(objEvent.EventTypeId.ToString());
                    // An unknown type id falls back to type "7". The event itself is rewritten
                    // with id 7 and the localized default type name, so the change persists in the
                    // shared lists.
                    if (objEventType == null)
                    {
                        objEventType = new EventTypeObject();
                        objEventType = objCommonDataFunc.GetEventTypeObject("7");
                        objEvent.EventTypeId = 7;
                        objEvent.EventType = this.FindResource("ET_DefaultEventType").ToString();
                        // ColorConverter.ConvertFromString throws for a colour string it cannot
                        // parse, which ends this day's rows.
                        objEvent.EventColor = (Color)ColorConverter.ConvertFromString(objEventType.EventColor);
                    }
                    else
                    {
                        objEvent.EventType = objEventType.Title;
                        objEvent.EventColor = (Color)ColorConverter.ConvertFromString(objEventType.EventColor);
                    }
                    InteractiveListBoxItem listboxItem;
                    // Only the day's last event is created with the second flag set. Every event
                    // row reuses the heading's itemPosition.
                    if (eachEvent == lstEvents.Count - 1)
                    {

                        listboxItem = new InteractiveListBoxItem(false, true, objEvent.Title, objEvent.Id, objEvent.Date_From, strDayHalf, objEvent.EventColor, objEvent.EventTextColor, itemPosition);
                    }
                    else
                    {
                        listboxItem = new InteractiveListBoxItem(false, false, objEvent.Title, objEvent.Id, objEvent.Date_From, strDayHalf, objEvent.EventColor, objEvent.EventTextColor, itemPosition);
                    }
                    listboxItem.Content = objEvent.Title;
                    SolidColorBrush myBrush = new SolidColorBrush(objEvent.EventColor);
                    listboxItem.Background = myBrush;
                    // Tag holds the time text, while the day-half goes to the item constructor.
                    listboxItem.Tag = strMinutes;
                    listboxItem.Foreground = new SolidColorBrush(Colors.White);
                    lbxAllEvents.Items.Add(listboxItem);
                }
            }
            catch (Exception ex)
            {
                if (!(ex is ResourceReferenceKeyNotFoundException))
                {
                    // Ignore Exception when Exception type is ResourceReferenceKeyNotFoundException
                    LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                }
            }
        }


    }
}

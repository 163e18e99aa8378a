using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using BelreRio.Objects;
using LorvoVan.Common;

namespace BelreRio.Controls
{
    /// <summary>
    /// The block that draws one event in a calendar grid. Its look comes from the type-keyed style
    /// in Themes/Generic.xaml; the parts brdDragEvent (drag to move) and clickbutton_Copy (drag to
    /// resize) are found in the template. In the day grid each row is a quarter of an hour, so
    /// moving or resizing by one row changes the times by 15 minutes.
    /// </summary>
    public class EventObjectUI : Control
    {
        #region Enums

        /// <summary>
        /// The view the block is drawn in.
        /// </summary>
        public enum EventParentUIView { DayView, WeekView, MonthView }

        /// <summary>
        /// Where a block of an event that spans several days stands: Start continues after this
        /// day, End began before it, Middle does both and Composite lies within it.
        /// </summary>
        public enum MultiRowEventUIPlace { None, Start, Middle, End, Composite }

        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty EventTitleProperty =
            DependencyProperty.Register("EventTitle", typeof(string), typeof(EventObjectUI), new PropertyMetadata(string.Empty, OnEventTitleChanged));
        public static readonly DependencyProperty EventTypeProperty =
            DependencyProperty.Register("EventType", typeof(string), typeof(EventObjectUI), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty EventDescriptionProperty =
            DependencyProperty.Register("EventDescription", typeof(string), typeof(EventObjectUI), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty EventColorProperty =
            DependencyProperty.Register("EventColor", typeof(Color), typeof(EventObjectUI), new PropertyMetadata(Colors.White, OnEventColorChanged));
        public static readonly DependencyProperty IsRepeatedProperty =
            DependencyProperty.Register("IsRepeated", typeof(bool), typeof(EventObjectUI), new PropertyMetadata(false));
        public static readonly DependencyProperty IsReminderProperty =
            DependencyProperty.Register("IsReminder", typeof(bool), typeof(EventObjectUI), new PropertyMetadata(false));
        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(EventObjectUI), new PropertyMetadata(false));
        public static readonly DependencyProperty EventStartTimeProperty =
            DependencyProperty.Register("EventStartTime", typeof(string), typeof(EventObjectUI), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty EventEndTimeProperty =
            DependencyProperty.Register("EventEndTime", typeof(string), typeof(EventObjectUI), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty PrintTitleProperty =
            DependencyProperty.Register("PrintTitle", typeof(string), typeof(EventObjectUI), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty EventPlaceProperty =
            DependencyProperty.Register("EventPlace", typeof(MultiRowEventUIPlace), typeof(EventObjectUI), new PropertyMetadata(MultiRowEventUIPlace.None));

        #endregion

        #region Fields

        /// <summary>
        /// The title as typed in the inline title box; follows EventTitle.
        /// </summary>
        public string _Title = string.Empty;
        /// <summary>
        /// The full start and end of the event as edited here. EventStartTime and EventEndTime may
        /// show other times, e.g. a late event moved up to 23:00 while it is edited.
        /// </summary>
        public DateTime _orignalStartTime;
        public DateTime _orignalEndTime;
        public DateTime _eventInEditOriginalDate;

        private EventObject _event;
        private Border _brdDragEvent;
        private Ellipse _elpResize;
        private bool _isMoving;
        private bool _isResizing;
        private Point _pressPoint;
        private int _pressRow;
        private double _pressHeight;
        private DateTime _pressFrom;
        private DateTime _pressTo;

        #endregion

        #region Ctor

        static EventObjectUI()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EventObjectUI), new FrameworkPropertyMetadata(typeof(EventObjectUI)));
        }

        public EventObjectUI()
        {
            EventView = EventParentUIView.DayView;
            Background = new SolidColorBrush(EventColor);
            Foreground = EventTextColor;
        }

        /// <summary>
        /// Takes title, type, colour, times and date of the block from the event.
        /// </summary>
        public EventObjectUI(EventObject objEvent)
            : this()
        {
            _event = objEvent;
            if (objEvent != null)
            {
                EventTitle = objEvent.Title;
                EventType = objEvent.EventType;
                EventDescription = objEvent.Description;
                EventColor = objEvent.EventColor;
                IsRepeated = objEvent.IsRecurring;
                EventUIType = objEvent.EventUIType;
                _orignalStartTime = objEvent.Date_From;
                _orignalEndTime = objEvent.Date_To;
                _eventInEditOriginalDate = objEvent.Date_From;
                EventStartTime = objEvent.Date_From.ToString("HH:mm");
                EventEndTime = objEvent.Date_To.ToString("HH:mm");
                EventDate = objEvent.Date_From.ToShortDateString();
                // Timed events within one date, or ending at 00:00 the next day, stand in the
                // time grid.
                IsSingleDayEvent = !objEvent.IsAllDay && (objEvent.Date_From.Date == objEvent.Date_To.Date ||
                    (objEvent.Date_To.Date.Subtract(objEvent.Date_From.Date).Days == 1 && objEvent.Date_To.ToString("HHmm") == "0000"));
            }
        }

        #endregion

        #region Properties

        public EventObject Event
        {
            get { return _event; }
            set { _event = value; }
        }

        public string EventTitle
        {
            get { return (string)GetValue(EventTitleProperty); }
            set { SetValue(EventTitleProperty, value); }
        }

        public string EventType
        {
            get { return (string)GetValue(EventTypeProperty); }
            set { SetValue(EventTypeProperty, value); }
        }

        public string EventDescription
        {
            get { return (string)GetValue(EventDescriptionProperty); }
            set { SetValue(EventDescriptionProperty, value); }
        }

        /// <summary>
        /// The block's colour; Background and Foreground follow it.
        /// </summary>
        public Color EventColor
        {
            get { return (Color)GetValue(EventColorProperty); }
            set { SetValue(EventColorProperty, value); }
        }

        /// <summary>
        /// Text brush readable on EventColor.
        /// </summary>
        public Brush EventTextColor
        {
            get { return new SolidColorBrush(BelreRio.CommonControls.Common.GetInverseColor(EventColor)); }
        }

        public bool IsRepeated
        {
            get { return (bool)GetValue(IsRepeatedProperty); }
            set { SetValue(IsRepeatedProperty, value); }
        }

        public bool IsReminder
        {
            get { return (bool)GetValue(IsReminderProperty); }
            set { SetValue(IsReminderProperty, value); }
        }

        /// <summary>
        /// Shows the inline title box and the resize handle, and lets the block be moved.
        /// </summary>
        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        /// <summary>
        /// Start and end time shown on the block, as "HH:mm".
        /// </summary>
        public string EventStartTime
        {
            get { return (string)GetValue(EventStartTimeProperty); }
            set { SetValue(EventStartTimeProperty, value); }
        }

        public string EventEndTime
        {
            get { return (string)GetValue(EventEndTimeProperty); }
            set { SetValue(EventEndTimeProperty, value); }
        }

        /// <summary>
        /// Number shown on the block in a printout.
        /// </summary>
        public string PrintTitle
        {
            get { return (string)GetValue(PrintTitleProperty); }
            set { SetValue(PrintTitleProperty, value); }
        }

        public MultiRowEventUIPlace EventPlace
        {
            get { return (MultiRowEventUIPlace)GetValue(EventPlaceProperty); }
            set { SetValue(EventPlaceProperty, value); }
        }

        /// <summary>
        /// The date the block stands for, as a short date string.
        /// </summary>
        public string EventDate { get; set; }

        public DateTime EventInEditOriginalDate
        {
            get { return _eventInEditOriginalDate; }
            set { _eventInEditOriginalDate = value; }
        }

        public EventObject.EventUITypes EventUIType { get; set; }

        public EventParentUIView EventView { get; set; }

        public bool IsSingleDayEvent { get; set; }

        /// <summary>
        /// Set once the user changed the length of the event by resizing it.
        /// </summary>
        public bool HaveUserResizedtheEvent { get; set; }

        /// <summary>
        /// Set when the pointer moved on the block while pressed, so the release is no tap.
        /// </summary>
        public bool IsDragged { get; set; }

        /// <summary>
        /// Set while the pointer is pressed on the block.
        /// </summary>
        public bool IsMouseClicked { get; set; }

        /// <summary>
        /// Cleared by the day view when a tap puts the block in edit mode; the block keeps the
        /// size it is given.
        /// </summary>
        public bool resetEventHeight { get; set; }

        /// <summary>
        /// Margin of the block before edit mode widened it.
        /// </summary>
        public Thickness DisplayMargin { get; set; }

        #endregion

        #region Property Callbacks

        private static void OnEventTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventObjectUI)d)._Title = e.NewValue as string;
        }

        private static void OnEventColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            EventObjectUI objEventUI = (EventObjectUI)d;
            objEventUI.Background = new SolidColorBrush((Color)e.NewValue);
            objEventUI.Foreground = objEventUI.EventTextColor;
        }

        #endregion

        #region Template

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (_brdDragEvent != null)
            {
                _brdDragEvent.MouseLeftButtonDown -= brdDragEvent_MouseLeftButtonDown;
                _brdDragEvent.MouseMove -= Part_MouseMove;
                _brdDragEvent.MouseLeftButtonUp -= Part_MouseLeftButtonUp;
            }
            if (_elpResize != null)
            {
                _elpResize.MouseLeftButtonDown -= elpResize_MouseLeftButtonDown;
                _elpResize.MouseMove -= Part_MouseMove;
                _elpResize.MouseLeftButtonUp -= Part_MouseLeftButtonUp;
            }
            _brdDragEvent = Template.FindName("brdDragEvent", this) as Border;
            _elpResize = Template.FindName("clickbutton_Copy", this) as Ellipse;
            if (_brdDragEvent != null)
            {
                _brdDragEvent.MouseLeftButtonDown += brdDragEvent_MouseLeftButtonDown;
                _brdDragEvent.MouseMove += Part_MouseMove;
                _brdDragEvent.MouseLeftButtonUp += Part_MouseLeftButtonUp;
            }
            if (_elpResize != null)
            {
                _elpResize.MouseLeftButtonDown += elpResize_MouseLeftButtonDown;
                _elpResize.MouseMove += Part_MouseMove;
                _elpResize.MouseLeftButtonUp += Part_MouseLeftButtonUp;
            }
        }

        #endregion

        #region Drag and Resize

        /// <summary>
        /// Only a timed block of the day grid in edit mode is moved or resized.
        /// </summary>
        private bool CanEditInGrid
        {
            get { return IsInEditMode && EventView == EventParentUIView.DayView && IsSingleDayEvent && _event != null && Parent is Grid; }
        }

        private void BeginPress(MouseButtonEventArgs e)
        {
            IsMouseClicked = true;
            IsDragged = false;
            if (Parent is Grid)
            {
                _pressPoint = e.GetPosition((Grid)Parent);
            }
            _pressRow = Grid.GetRow(this);
            _pressHeight = ActualHeight;
            if (_event != null)
            {
                _pressFrom = _event.Date_From;
                _pressTo = _event.Date_To;
            }
        }

        void brdDragEvent_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                BeginPress(e);
                if (CanEditInGrid)
                {
                    _isMoving = true;
                    BelreRio.CommonControls.Common.IsEventResizingActive = true;
                    _brdDragEvent.CaptureMouse();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void elpResize_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                BeginPress(e);
                if (CanEditInGrid)
                {
                    _isResizing = true;
                    BelreRio.CommonControls.Common.IsEventResizingActive = true;
                    _elpResize.CaptureMouse();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void Part_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                Grid grdParent = Parent as Grid;
                if (!IsMouseClicked || e.LeftButton != MouseButtonState.Pressed || grdParent == null)
                {
                    return;
                }
                double dblMoved = e.GetPosition(grdParent).Y - _pressPoint.Y;
                if (Math.Abs(dblMoved) > 5)
                {
                    IsDragged = true;
                }
                double dblRowHeight = GetRowHeight(grdParent);
                if (_isMoving)
                {
                    // The block moves by whole rows and keeps its length; it stays within the
                    // rows of the day (1 is 00:00, 96 is 23:45).
                    int intNewRow = Math.Min(Math.Max(_pressRow + (int)Math.Round(dblMoved / dblRowHeight), 1), 96);
                    int intRows = intNewRow - _pressRow;
                    Grid.SetRow(this, intNewRow);
                    SetTimes(_pressFrom.AddMinutes(intRows * 15), _pressTo.AddMinutes(intRows * 15));
                }
                else if (_isResizing)
                {
                    double dblHeight = Math.Max(dblRowHeight - 1, _pressHeight + dblMoved);
                    int intQuarters = Math.Max(1, (int)Math.Round(dblHeight / dblRowHeight));
                    Height = dblHeight;
                    Grid.SetRowSpan(this, intQuarters + 1);
                    SetTimes(_pressFrom, _pressFrom.AddMinutes(intQuarters * 15));
                    HaveUserResizedtheEvent = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void Part_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                bool boolChanged = IsDragged && (_isMoving || _isResizing);
                if (_isResizing)
                {
                    // The height snaps to the rows the new length covers.
                    Grid grdParent = Parent as Grid;
                    double dblRowHeight = GetRowHeight(grdParent);
                    Height = Math.Max(1, (int)Math.Round(ActualHeight / dblRowHeight)) * dblRowHeight - 1;
                }
                ReleaseMouseDown();
                if (boolChanged)
                {
                    SetEventDurationForMultiTouch();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Ends a press on the block: the pointer is released and no move or resize goes on.
        /// </summary>
        public void ReleaseMouseDown()
        {
            if (_brdDragEvent != null && _brdDragEvent.IsMouseCaptured)
            {
                _brdDragEvent.ReleaseMouseCapture();
            }
            if (_elpResize != null && _elpResize.IsMouseCaptured)
            {
                _elpResize.ReleaseMouseCapture();
            }
            if (_isMoving || _isResizing)
            {
                BelreRio.CommonControls.Common.IsEventResizingActive = false;
            }
            _isMoving = false;
            _isResizing = false;
            IsMouseClicked = false;
        }

        /// <summary>
        /// Stretches the block between two touch points given in the coordinates of the day grid;
        /// the times follow the rows it covers.
        /// </summary>
        public void MultiTouchScaling(double firstPoint, double secondPoint, double diff, object objMultitouch)
        {
            try
            {
                Grid grdParent = Parent as Grid;
                if (grdParent == null || !CanEditInGrid)
                {
                    return;
                }
                int intStartRow = Math.Min(Math.Max(GetRowAt(grdParent, Math.Min(firstPoint, secondPoint)), 1), 96);
                int intEndRow = Math.Min(Math.Max(GetRowAt(grdParent, Math.Max(firstPoint, secondPoint)), intStartRow), 96);
                int intQuarters = intEndRow - intStartRow + 1;
                Grid.SetRow(this, intStartRow);
                Grid.SetRowSpan(this, intQuarters + 1);
                Height = intQuarters * GetRowHeight(grdParent) - 1;
                DateTime dateDay = _event.Date_From.Date;
                SetTimes(dateDay.AddMinutes((intStartRow - 1) * 15), dateDay.AddMinutes((intStartRow - 1 + intQuarters) * 15));
                HaveUserResizedtheEvent = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Hands the times set by touch or drag on: to the event panel and to the view, which
        /// moves its inline toolbar.
        /// </summary>
        public void SetEventDurationForMultiTouch()
        {
            try
            {
                if (_event == null)
                {
                    return;
                }
                BelreRio.CommonControls.Common.UpdateEventKioskTime(true, _event.Date_From);
                BelreRio.CommonControls.Common.UpdateEventKioskTime(false, _event.Date_To);
                BelreRio.CommonControls.Common.CallDragDropEvent(this);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        private void SetTimes(DateTime dateFrom, DateTime dateTo)
        {
            _event.Date_From = dateFrom;
            _event.Date_To = dateTo;
            _event.Time_From = dateFrom.ToString("HH:mm");
            _event.Time_To = dateTo.ToString("HH:mm");
            _orignalStartTime = dateFrom;
            _orignalEndTime = dateTo;
            EventStartTime = _event.Time_From;
            EventEndTime = _event.Time_To;
        }

        /// <summary>
        /// Height of one quarter-hour row of the grid (row 0 is the heading).
        /// </summary>
        private static double GetRowHeight(Grid grdParent)
        {
            if (grdParent != null && grdParent.RowDefinitions.Count > 1 && grdParent.RowDefinitions[1].ActualHeight > 0)
            {
                return grdParent.RowDefinitions[1].ActualHeight;
            }
            return 20.7;
        }

        private static int GetRowAt(Grid grdParent, double dblY)
        {
            for (int i = 0; i < grdParent.RowDefinitions.Count; i++)
            {
                RowDefinition rd = grdParent.RowDefinitions[i];
                if (dblY < rd.Offset + rd.ActualHeight)
                {
                    return i;
                }
            }
            return grdParent.RowDefinitions.Count - 1;
        }

        #endregion
    }
}

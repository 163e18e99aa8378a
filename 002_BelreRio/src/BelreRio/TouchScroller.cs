namespace BelreRio
{
    #region Using Directives

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using BelreRio.CommonControls;
    using BelreRio.Controls;
    using BelreRio.DAL.Common;
    using FM = System.Windows.FrameworkPropertyMetadata;
    using FMO = System.Windows.FrameworkPropertyMetadataOptions;
    #endregion

    /// <summary>
    /// Panel that lays its children (the previous, current and next day, week, month or year pane)
    /// out as a horizontal loop of ChildSize.Width slots around the selected pane, follows a drag or
    /// flick of mouse or stylus, and glides until one pane rests at the centre. A pane that leaves
    /// one end goes to the other end with its date moved on by the number of panes.
    /// </summary>
    public class TouchScroller : Panel
    {
        #region Events

        /// <summary>
        /// Raised with the date of the pane that comes to the centre, and that pane.
        /// </summary>
        public delegate void DateChanged(DateTime date, object source);
        public event DateChanged onDayChanged;

        /// <summary>
        /// Raised in the interactive layout when another pane comes to the centre, with the loaded
        /// view, so that the events list follows the navigation date.
        /// </summary>
        public delegate void RefreshEventLisiIntercativeView(string View);
        public static event RefreshEventLisiIntercativeView CallRefreshEventLisiIntercativeView;

        #endregion

        #region Variables

        private int _selectedItem = -1;
        /// <summary>
        /// How far the panes are moved right of their resting places; kept within half a slot, as
        /// the selection steps once the offset passes that.
        /// </summary>
        private double _offset;
        /// <summary>
        /// Remaining glide after release, or towards a pane set as SelectedItem.
        /// </summary>
        private double _distanceToTravel;
        private Point _pressLocation;
        private Point _previousLocation;
        /// <summary>
        /// X change of the last move, so a positive value means the pointer moved right; on release
        /// its size tells a flick from a drag.
        /// </summary>
        private double _mouseMoveDiff;
        private bool _mouseDown;
        private bool _mouseMoved;
        /// <summary>
        /// Set when a press travelled mostly up or down, so a vertical scroll inside a pane doesn't
        /// move the panes.
        /// </summary>
        private bool _ignorePress;
        private bool isBindingActive = true;
        private bool _handlerAssigned;
        private readonly EventHandler CompositionTarget_RenderingHandler;

        #endregion

        #region Constructors

        static TouchScroller()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TouchScroller),
                                                          new FM(typeof(TouchScroller)));
        }

        public TouchScroller()
        {
            CompositionTarget_RenderingHandler = new EventHandler(CompositionTarget_Rendering);
            // A transparent background lets the gaps between the panes get hit tests, so a drag
            // can start there.
            Background = Brushes.Transparent;
            ClipToBounds = true;

            PreviewMouseDown += new MouseButtonEventHandler(TouchScroller_MouseDown);
            PreviewMouseMove += new MouseEventHandler(TouchScroller_MouseMove);
            PreviewMouseUp += new MouseButtonEventHandler(TouchScroller_MouseUp);
            StylusDown += new StylusDownEventHandler(TouchScroller_StylusDown);
            StylusMove += new StylusEventHandler(TouchScroller_StylusMove);
            StylusUp += new StylusEventHandler(TouchScroller_StylusUp);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Index of the pane at the centre. Setting another index glides that pane to the centre.
        /// </summary>
        public int SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (InternalChildren.Count > 0 && value != _selectedItem)
                {
                    // Out-of-range values wrap around, so Count selects the first pane and -1 the
                    // last.
                    int newSelection = (value % InternalChildren.Count + InternalChildren.Count) % InternalChildren.Count;
                    _distanceToTravel = -GetSlot(newSelection) * ChildSize.Width - _offset;
                    StartGlide();
                }
            }
        }

        /// <summary>
        /// Sets the pane that rests at the centre before the panes are laid out, without a glide.
        /// </summary>
        public void SetIntialSelectedItemIndex(int index)
        {
            _selectedItem = index;
            _offset = 0;
            InvalidateArrange();
        }

        /// <summary>
        /// Whether the scroller shows the months of the wide interactive layout.
        /// </summary>
        public bool IsInteractiveView { get; set; }

        public static readonly DependencyProperty ChildSizeProperty
            = DependencyProperty.Register("ChildSize", typeof(Size), typeof(TouchScroller),
                new FM(new Size(200, 200), FMO.AffectsMeasure));

        public Size ChildSize
        {
            get { return (Size)GetValue(ChildSizeProperty); }
            set { SetValue(ChildSizeProperty, value); }
        }

        /// <summary>
        /// Pixels the resting place of the centre pane is moved left from the true middle.
        /// </summary>
        public static readonly DependencyProperty CenterOffsetProperty =
            DependencyProperty.Register("CenterOffset", typeof(int), typeof(TouchScroller),
                new FM(0, FMO.AffectsMeasure));

        public int CenterOffset
        {
            get { return (int)GetValue(CenterOffsetProperty); }
            set { SetValue(CenterOffsetProperty, value); }
        }

        /// <summary>
        /// Width the panel takes as visible; the centre pane rests in its middle.
        /// </summary>
        public static readonly DependencyProperty VisibleWidthOfPanelProperty =
            DependencyProperty.Register("VisibleWidthOfPanel", typeof(double), typeof(TouchScroller),
                new FM(1400.0, FMO.AffectsMeasure));

        public double VisibleWidthOfPanel
        {
            get { return (double)GetValue(VisibleWidthOfPanelProperty); }
            set { SetValue(VisibleWidthOfPanelProperty, value); }
        }

        /// <summary>
        /// Share of the remaining glide used in each rendered frame.
        /// </summary>
        public static readonly DependencyProperty FrictionAfterReleaseProperty =
            DependencyProperty.Register("FrictionAfterRelease", typeof(double), typeof(TouchScroller),
                new FM(0.2));

        public double FrictionAfterRelease
        {
            get { return (double)GetValue(FrictionAfterReleaseProperty); }
            set { SetValue(FrictionAfterReleaseProperty, value); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Stops any glide and puts the selected pane back at the centre.
        /// </summary>
        public void Refresh()
        {
            StopGlide();
            _offset = 0;
            InvalidateMeasure();
        }

        /// <summary>
        /// Lets the panes glide again once the view shows.
        /// </summary>
        public void BindContentRendring()
        {
            if (!isBindingActive)
            {
                isBindingActive = true;
                if (_distanceToTravel != 0)
                {
                    StartGlide();
                }
            }
        }

        /// <summary>
        /// Stops the per-frame updates while the view is hidden; a glide in progress resumes on
        /// BindContentRendring.
        /// </summary>
        public void ReleaseContentRendring()
        {
            isBindingActive = false;
            DetachHandler();
        }

        #endregion

        #region Layout

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement element in InternalChildren)
            {
                element.Measure(ChildSize);
            }
            return new Size(VisibleWidthOfPanel, ChildSize.Height);
        }

        /// <summary>
        /// Places the selected pane at the centre and every other pane by its slot around it.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            double centerOffset = VisibleWidthOfPanel * 0.5 - ChildSize.Width * 0.5 - CenterOffset;
            if (InternalChildren.Count == 1)
            {
                centerOffset = 0;
            }

            for (int i = 0; i < InternalChildren.Count; i++)
            {
                double x = centerOffset + GetSlot(i) * ChildSize.Width + _offset;
                InternalChildren[i].Arrange(new Rect(new Point(x, 0), ChildSize));
            }
            return finalSize;
        }

        /// <summary>
        /// Slots from the selected pane, wrapping around: with 3 panes and selection 1, pane 2 is
        /// at +1 and pane 0 at -1; with selection 2, pane 0 is at +1.
        /// </summary>
        private int GetSlot(int index)
        {
            int count = InternalChildren.Count;
            int selected = Math.Max(0, Math.Min(_selectedItem, count - 1));
            int slot = (index - selected + count) % count;
            return slot > count / 2 ? slot - count : slot;
        }

        #endregion

        #region Scrolling

        /// <summary>
        /// Moves the panes by the given distance; each time the offset passes half a slot the
        /// neighbouring pane becomes the selected one.
        /// </summary>
        private void MovePanes(double distance)
        {
            double width = ChildSize.Width;
            _offset += distance;

            if (InternalChildren.Count > 1)
            {
                while (_offset < -width * 0.5)
                {
                    _offset += width;
                    StepSelection(1);
                }
                while (_offset > width * 0.5)
                {
                    _offset -= width;
                    StepSelection(-1);
                }
            }
            InvalidateArrange();
        }

        /// <summary>
        /// Moves the selection one pane forward (1) or back (-1). The pane that wraps from one end
        /// to the other gets its date moved by the number of panes, so the strip stays
        /// consecutive; the new centre pane is marked centred and announced.
        /// </summary>
        private void StepSelection(int direction)
        {
            int count = InternalChildren.Count;
            if (_selectedItem < 0 || _selectedItem >= count)
            {
                _selectedItem = 0;
            }
            _selectedItem = (_selectedItem + direction + count) % count;

            // Forward, the pane now at the last slot came from the first; back, the other way.
            int wrapSlot = direction > 0 ? count / 2 : -((count - 1) / 2);
            int wrapped = (_selectedItem + wrapSlot + count) % count;
            MovePaneDate(InternalChildren[wrapped], direction * count);

            for (int i = 0; i < count; i++)
            {
                if (i != _selectedItem)
                {
                    SetPaneCentered(InternalChildren[i], false);
                }
            }
            UIElement centered = InternalChildren[_selectedItem];
            SetPaneCentered(centered, true);

            if (onDayChanged != null)
            {
                onDayChanged(GetPaneDate(centered), centered);
            }
            if (IsInteractiveView && CallRefreshEventLisiIntercativeView != null)
            {
                CallRefreshEventLisiIntercativeView(Common.CurrentLoadedView);
            }
        }

        private void StartGlide()
        {
            CommonDataFunctions.IsTouchScrollerScrolling = true;
            if (isBindingActive && !_handlerAssigned)
            {
                _handlerAssigned = true;
                CompositionTarget.Rendering += CompositionTarget_RenderingHandler;
            }
        }

        private void StopGlide()
        {
            _distanceToTravel = 0;
            CommonDataFunctions.IsTouchScrollerScrolling = false;
            DetachHandler();
        }

        private void DetachHandler()
        {
            if (_handlerAssigned)
            {
                _handlerAssigned = false;
                CompositionTarget.Rendering -= CompositionTarget_RenderingHandler;
            }
        }

        /// <summary>
        /// One glide step per rendered frame; the glide ends with the selected pane at rest.
        /// </summary>
        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            try
            {
                if (Math.Abs(_distanceToTravel) > 0.5)
                {
                    double step = _distanceToTravel * FrictionAfterRelease;
                    _distanceToTravel -= step;
                    MovePanes(step);
                }
                else
                {
                    MovePanes(_distanceToTravel);
                    StopGlide();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                StopGlide();
            }
        }

        #endregion

        #region Mouse and Stylus

        void TouchScroller_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A mouse event promoted from the stylus is handled by the stylus handlers.
            if (e.StylusDevice == null && e.ChangedButton == MouseButton.Left)
            {
                Press(e.GetPosition(this));
            }
        }

        void TouchScroller_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.StylusDevice == null && e.LeftButton == MouseButtonState.Pressed)
            {
                Move(e.GetPosition(this));
            }
        }

        void TouchScroller_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.StylusDevice == null && e.ChangedButton == MouseButton.Left)
            {
                Release(e.OriginalSource as DependencyObject);
            }
        }

        void TouchScroller_StylusDown(object sender, StylusDownEventArgs e)
        {
            Press(e.GetPosition(this));
        }

        void TouchScroller_StylusMove(object sender, StylusEventArgs e)
        {
            if (!e.StylusDevice.InAir)
            {
                Move(e.GetPosition(this));
            }
        }

        void TouchScroller_StylusUp(object sender, StylusEventArgs e)
        {
            Release(e.OriginalSource as DependencyObject);
        }

        /// <summary>
        /// Start of a press: stops a glide and notes the position.
        /// </summary>
        private void Press(Point location)
        {
            StopGlide();
            _mouseDown = true;
            _mouseMoved = false;
            _ignorePress = false;
            _mouseMoveDiff = 0;
            _pressLocation = _previousLocation = location;
            CommonDataFunctions.HasScrolled = false;
        }

        /// <summary>
        /// One drag step. The first 10 px of travel are held back so a tap doesn't move the panes;
        /// a press that goes mostly up or down is left to the pane.
        /// </summary>
        private void Move(Point location)
        {
            if (!_mouseDown || _ignorePress || Common._isEventResizingActive)
            {
                return;
            }

            if (!_mouseMoved)
            {
                Vector travel = location - _pressLocation;
                if (Math.Abs(travel.X) < 10 && Math.Abs(travel.Y) < 10)
                {
                    return;
                }
                if (Math.Abs(travel.Y) > Math.Abs(travel.X))
                {
                    _ignorePress = true;
                    return;
                }
                _mouseMoved = true;
                CommonDataFunctions.HasScrolled = true;
                CommonDataFunctions.IsTouchScrollerScrolling = true;
                CaptureMouse();
            }

            _mouseMoveDiff = location.X - _previousLocation.X;
            _previousLocation = location;
            MovePanes(_mouseMoveDiff);
        }

        /// <summary>
        /// End of a press. A drag glides to rest: a flick (a last step over 5 px) goes on to the
        /// next pane in its direction, a slow drag settles on the pane nearest the centre. A tap on
        /// a side pane glides that pane to the centre.
        /// </summary>
        private void Release(DependencyObject source)
        {
            if (!_mouseDown)
            {
                return;
            }
            _mouseDown = false;

            if (_mouseMoved)
            {
                if (IsMouseCaptured)
                {
                    ReleaseMouseCapture();
                }

                double width = ChildSize.Width;
                // A drag that went past half a pane has already brought the next pane to the
                // selection, so its flick only settles that pane.
                if (_mouseMoveDiff > 5)
                {
                    _distanceToTravel = _offset > 0 ? width - _offset : -_offset;
                }
                else if (_mouseMoveDiff < -5)
                {
                    _distanceToTravel = _offset < 0 ? -width - _offset : -_offset;
                }
                else
                {
                    _distanceToTravel = -_offset;
                }
                StartGlide();
            }
            else
            {
                // The pane tapped is the child of this panel that holds the source.
                while (!_ignorePress && source != null && !(source is Visual && VisualTreeHelper.GetParent(source) == this))
                {
                    source = source is Visual ? VisualTreeHelper.GetParent(source) : LogicalTreeHelper.GetParent(source);
                }
                int index = !_ignorePress && source is UIElement ? InternalChildren.IndexOf((UIElement)source) : -1;
                if (index >= 0 && index != _selectedItem)
                {
                    SelectedItem = index;
                }
                else if (_offset != 0)
                {
                    // A press that stopped a glide half way settles the panes again.
                    _distanceToTravel = -_offset;
                    StartGlide();
                }
            }
        }

        #endregion

        #region Panes

        /// <summary>
        /// Moves the pane's date by days, weeks, months or years; setting the date redraws the
        /// pane.
        /// </summary>
        private static void MovePaneDate(UIElement pane, int count)
        {
            if (pane is CurrentDayView)
            {
                ((CurrentDayView)pane).DayDate = ((CurrentDayView)pane).DayDate.AddDays(count);
            }
            else if (pane is CurrentWeekView)
            {
                ((CurrentWeekView)pane).WeekDate = ((CurrentWeekView)pane).WeekDate.AddDays(7 * count);
            }
            else if (pane is CurrentMonthView)
            {
                ((CurrentMonthView)pane).MonthDate = ((CurrentMonthView)pane).MonthDate.AddMonths(count);
            }
            else if (pane is CurrentYearView)
            {
                ((CurrentYearView)pane).YearDate = ((CurrentYearView)pane).YearDate.AddYears(count);
            }
        }

        private static DateTime GetPaneDate(UIElement pane)
        {
            if (pane is CurrentDayView)
            {
                return ((CurrentDayView)pane).DayDate;
            }
            if (pane is CurrentWeekView)
            {
                return ((CurrentWeekView)pane).WeekDate;
            }
            if (pane is CurrentMonthView)
            {
                return ((CurrentMonthView)pane).MonthDate;
            }
            if (pane is CurrentYearView)
            {
                return ((CurrentYearView)pane).YearDate;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// The panes' IsCentered setters update the navigation date of the loaded view.
        /// </summary>
        private static void SetPaneCentered(UIElement pane, bool value)
        {
            if (pane is CurrentDayView)
            {
                ((CurrentDayView)pane).IsCentered = value;
            }
            else if (pane is CurrentWeekView)
            {
                ((CurrentWeekView)pane).IsCentered = value;
            }
            else if (pane is CurrentMonthView)
            {
                ((CurrentMonthView)pane).IsCentered = value;
            }
            else if (pane is CurrentYearView)
            {
                ((CurrentYearView)pane).IsCentered = value;
            }
        }

        #endregion
    }
}

/*
 * Lays out its children as a vertical, wrap-around column: one selected child rests at a centre
 * offset, the others follow it slot by slot, and any child whose slot would start below the
 * visible height is placed above instead. Each child carries two attached points. ArrangeOverride
 * places the child at ChildLocation, and the motion code moves ChildLocation toward
 * ChildTargetLocation. Mouse and stylus handlers turn a drag into new targets, and on release they
 * either start travel to the tapped child or set a fling distance. A background thread runs
 * CheckScrolling on the UI thread each time an AutoResetEvent is signalled, so the drag, the
 * fling's decay and the snap of the nearest child to the centre advance one step at a time.
 * MeasureOverride sets the centre offset, the visible height and whether scrolling is allowed, and
 * it replaces the initial selected index of -1 with 0.
 */
namespace BelreRio
{
    #region Using Directives

    using System;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Threading;
    using System.Windows.Input;
    using FM = System.Windows.FrameworkPropertyMetadata;
    using FMO = System.Windows.FrameworkPropertyMetadataOptions;
    #endregion
    /// <summary>
    /// Derives from Panel so that it owns the measuring and arranging of its children through
    /// MeasureOverride and ArrangeOverride.
    /// </summary>
    public class TouchVerticalScroller : Panel
    {
        #region Properties

        /// <summary>
        /// Reading returns the index last settled on by MeasureOverride or UpdateCenterElement.
        /// Writing never changes that index. It wraps the value into range and turns the gap
        /// between the chosen child's target and the current child's target into a fling distance.
        /// Later steps consume that distance until UpdateCenterElement finds the chosen child near
        /// the centre.
        /// </summary>
        public int SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem != value)
                {
                    int newSelection = value;
                    // Out-of-range values wrap around the cycle: with 5 children, 5 becomes 0 and
                    // -1 becomes 4. Anything larger, such as 7, also goes to 0, and anything below
                    // zero goes to 4.
                    if (value >= InternalChildren.Count)
                    {
                        newSelection = 0;
                    }
                    else if (value < 0)
                    {
                        newSelection = InternalChildren.Count - 1;
                    }

                    // Only a child whose target has been set locally, by MeasureOverride or the
                    // motion code, yields a distance; otherwise the assignment has no effect.
                    if (InternalChildren[newSelection].ReadLocalValue
                        (ChildTargetLocationProperty) != DependencyProperty.UnsetValue)
                    {
                        double newY, currentY;
                        System.Windows.Point newElement = (Point)InternalChildren[newSelection].ReadLocalValue
                        (ChildTargetLocationProperty);
                        newY = newElement.Y;
                        currentY = ((Point)InternalChildren[_selectedItem].ReadLocalValue
                          (ChildTargetLocationProperty)).Y;
                        // Positive when the chosen child lies below the current one.
                        // UpdateElementPositions subtracts each step from the selected child's Y,
                        // so the content moves up and the chosen child approaches the centre. With
                        // 200-pixel slots, a child two slots down gives 400.
                        _distanceToTravel = newY - currentY;
                        // Only sets the flag; the step loop advances once something signals
                        // eventAdjustVisuals.
                        _animateAfterRelease = true;
                    }
                }
            }
        }
        #endregion
        	/// <summary>
        	/// True once a drag in the current gesture has gone past the 10-pixel dead zone;
        	/// cleared at each press and while the movement stays inside the zone.
        	/// </summary>
        	public bool HasScrolled;
		/// <summary>
		/// Sign of the last drag step: 1 when the pointer moved up, -1 when it moved down. The
		/// release code multiplies the fling's slot count by it.
		/// </summary>
		private int _direction = 1;
		/// <summary>
		/// Set by MeasureOverride. While it is false, UpdateElementPositions returns at once, so
		/// neither drags nor flings move the children.
		/// </summary>
		private bool _allowScrolling;
		/// <summary>
		/// Starts at -1; the first measure pass replaces it with 0.
		/// </summary>
		private int _selectedItem = -1;
		/// <summary>
		/// Height inside which children are laid out; a child whose slot would start below it is
		/// placed above the selected child instead.
		/// </summary>
		private double _visibleHeight;
		/// <summary>
		/// Pointer positions of the previous and current drag step, relative to this panel; both
		/// are null between a release and the next press.
		/// </summary>
		private Point? _previousLoc;
		private Point? _currentLoc;
		/// <summary>
		/// Largest distance a single fling step may move; MeasureOverride sets it to twice the
		/// child height.
		/// </summary>
		private double _terminalVelocity;
		/// <summary>
		/// Y at which the selected child rests, set by MeasureOverride; UpdateCenterElement
		/// compares each child against it to find the one nearest the centre.
		/// </summary>
		private double _centerOffset;
		/// <summary>
		/// Remaining fling distance; each step after release removes a share of it until its
		/// magnitude is 1 or less.
		/// </summary>
		private double _distanceToTravel;

		//MouseTouch
		public double VerticalOffset = 50;
		/// <summary>
		/// Element the press landed on, taken from the event source; on release its ChildLocation X
		/// is reset to 0.
		/// </summary>
		private UIElement _itemMouseIsOver;
		/// <summary>
		/// Y change of the last drag step, computed as previous minus current, so it is positive
		/// when the pointer moved up; its size at release picks the fling length.
		/// </summary>
		private double _mouseMoveDiff;
		/// <summary>
		/// True once the gesture has moved beyond the dead zone; a release while it is false counts
		/// as a tap.
		/// </summary>
		private bool _mouseMoved;
		/// <summary>
		/// Background thread running AdjustVisuals; the loop continues only while this field holds
		/// that thread.
		/// </summary>
		Thread adjustViewThread;

		/// <summary>
		/// Creates the step event unsignalled, so the animation thread's first wait blocks until a
		/// measure pass or a handler signals it. Also hooks Loaded and Unloaded, which start and
		/// stop that thread.
		/// </summary>
		public TouchVerticalScroller()
		{
            CompositionTarget_RenderingHandler = new EventHandler(CompositionTarget_Rendering);
            eventAdjustVisuals = new AutoResetEvent(false);
            
            this.Loaded += new RoutedEventHandler(TouchVerticalScroller_Loaded);
            this.Unloaded += new RoutedEventHandler(TouchVerticalScroller_Unloaded);
		}
		// Pushing Events
		#region Defining Events and RoutedEvents
        
        private void TouchVerticalScroller_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Runs a drag step for each move made with the left button down, unless a resize is in
            // progress. Clearing IsTouchScrolling here lets CheckScrolling act again after stylus
            // use, since it skips all work while that flag is set.
            if (e.LeftButton == MouseButtonState.Pressed && !BelreRio.CommonControls.Common._isEventResizingActive)
            {
                IsTouchScrolling = false;
                CheckScrolling();
            }
        }

        /// <summary>
        /// Animation loop on a background thread: it runs one CheckScrolling step on the UI thread,
        /// pauses 50 ms, then blocks until some code sets eventAdjustVisuals. Each step that still
        /// has motion sets the event again, so a glide keeps going on its own and stops when a step
        /// leaves the event unset. The loop ends once adjustViewThread no longer holds this thread.
        /// </summary>
        private void AdjustVisuals()
        {
            while (adjustViewThread == Thread.CurrentThread)
            {
                // Invoke blocks until CheckScrolling finishes on the UI thread, where the children
                // and their dependency properties must be touched; the call is queued at Render
                // priority.
                this.Dispatcher.Invoke(DispatcherPriority.Render, new ThreadStart(CheckScrolling));
                Thread.Sleep(50);
                // An AutoResetEvent releases one wait and then resets itself, so several Set calls
                // made during one step still lead to only one further step.
                System.Threading.WaitHandle[] waitHandles = new System.Threading.WaitHandle[] { this.eventAdjustVisuals};
                System.Threading.WaitHandle.WaitAll(waitHandles);
            }
        }

        /// <summary>
        /// Attaches the input handlers, starts the step thread if none is running, and sizes
        /// ScrollHeight from the rendered height.
        /// </summary>
        private void TouchVerticalScroller_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                SetHandles(true);

                // One animation thread runs while the panel is loaded; Unloaded ends it, and
                // reloading starts a new one.
                if (adjustViewThread == null)
                {
                    adjustViewThread = new Thread(AdjustVisuals);
                    // As a background thread it does not keep the process alive at exit, and it is
                    // given a single-threaded apartment before it starts.
                    adjustViewThread.IsBackground = true;
                    adjustViewThread.SetApartmentState(ApartmentState.STA);
                    adjustViewThread.Start();
                }

                // A transparent brush, unlike a null background, makes the whole panel area
                // hit-testable, so presses between or beside children still reach the handlers.
                this.Background = Brushes.Transparent;
                this.UpdateLayout();

                // After this measure, ScrollHeight takes the panel's rendered height, which
                // MeasureOverride uses as the visible height. For example, a panel rendered 480
                // high centres a 200-high child at 140.
                this.Measure(new Size(200, 200));

                // fill in the properties for ScrollHeight
                ScrollHeight = RenderSize.Height;
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, as in the other handlers, so no exception
                // leaves the event handler.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);

            }
        }
        #region ScrollListBox

        private void TouchVerticalScroller_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching here pairs with the attach in Loaded, so a panel that is loaded again
            // holds only one set of handlers.
            SetHandles(false);
            // Ends the loop while the panel is not in the tree, waking it so that it sees the
            // cleared field; Loaded starts a new one.
            adjustViewThread = null;
            eventAdjustVisuals.Set();
        }

        /// <summary>
        /// Attaches or detaches the same eight mouse and stylus handlers. The detach branch works
        /// with freshly created delegates because delegates with the same target and method compare
        /// equal.
        /// </summary>
        void SetHandles(bool ToSetHandle)
        {
            try
            {
                if (ToSetHandle)
                {
                    this.PreviewMouseDown += new MouseButtonEventHandler(TouchVerticalScroller_MouseDown);
                    this.PreviewMouseUp += new MouseButtonEventHandler(TouchVerticalScroller_MouseUp);
                    this.PreviewMouseMove += new MouseEventHandler(TouchVerticalScroller_PreviewMouseMove);
                    this.MouseLeave += new MouseEventHandler(TouchVerticalScroller_MouseLeave);

                    this.StylusMove += new StylusEventHandler(TouchVerticalScroller_StylusMove);
                    this.StylusDown += new StylusDownEventHandler(TouchVerticalScroller_StylusDown);
                    this.StylusUp += new StylusEventHandler(TouchVerticalScroller_StylusUp);
                    this.StylusLeave += new StylusEventHandler(TouchVerticalScroller_StylusLeave);
                }
                else
                {
                    this.PreviewMouseDown -= new MouseButtonEventHandler(TouchVerticalScroller_MouseDown);
                    this.PreviewMouseUp -= new MouseButtonEventHandler(TouchVerticalScroller_MouseUp);
                    this.PreviewMouseMove -= new MouseEventHandler(TouchVerticalScroller_PreviewMouseMove);
                    this.MouseLeave -= new MouseEventHandler(TouchVerticalScroller_MouseLeave);
                    this.StylusMove -= new StylusEventHandler(TouchVerticalScroller_StylusMove);
                    this.StylusDown -= new StylusDownEventHandler(TouchVerticalScroller_StylusDown);
                    this.StylusUp -= new StylusEventHandler(TouchVerticalScroller_StylusUp);
                    this.StylusLeave -= new StylusEventHandler(TouchVerticalScroller_StylusLeave);
                }
            }

            catch (Exception ac)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ac);

            }
        }

        /// <summary>
        /// A stylus that leaves the panel while still touching the surface ends the gesture as if
        /// it had been lifted.
        /// </summary>
        void TouchVerticalScroller_StylusLeave(object sender, StylusEventArgs e)
        {
            if (!e.StylusDevice.InAir)
            {
                TouchVerticalScroller_StylusUp(null, null);
            }
        }

        /// <summary>
        /// Stylus counterpart of TouchVerticalScroller_MouseUp. A release without a drag starts
        /// travel to the touched child. Otherwise the nearest child becomes the selected one and a
        /// fling distance is chosen from the last step.
        /// </summary>
        void TouchVerticalScroller_StylusUp(object sender, StylusEventArgs e)
        {
            try
            {
                // Keeps the pressed element's vertical position and sets its horizontal position
                // to 0.
                if (_itemMouseIsOver != null &&
                _itemMouseIsOver.ReadLocalValue(ChildLocationProperty) != DependencyProperty.UnsetValue)
                {
                    _itemMouseIsOver.SetValue(ChildLocationProperty, new Point(
                      0, ((Point)_itemMouseIsOver.ReadLocalValue(ChildLocationProperty)).Y));
                }
                // A tap is a release with no movement past the dead zone. With a single child, a
                // tap goes to the drag branch instead.
                if (!_mouseMoved && InternalChildren.Count > 1)
                {
                    _mouseDown = false;
                    UIElement ivc = e.Source as UIElement;
                    SetCurrentSelectedItem(ivc);
                }
                else
                {
                    // Settles the selection on the child within half a slot of the centre and
                    // retargets the others, before the fling distance is measured from that child.
                    UpdateCenterElement();
                    _animateAfterRelease = true;
                    IsScrolling = true;
                    Point currentElement = (Point)InternalChildren[SelectedItem].GetValue(ChildLocationProperty);

                    // If the last step moved less than 2 pixels, the release stops without a
                    // fling.
                    if (Math.Abs(_mouseMoveDiff) < 2)
                    {
                        _animateAfterRelease = false;
                        IsScrolling = false;
                    }
                    else if (Math.Abs(_mouseMoveDiff) <= 100)
                    {
                        // Short flicks travel twenty times the last step: a 10-pixel upward step
                        // gives 200 pixels of travel, moving the content up.
                        _distanceToTravel = 20 * _mouseMoveDiff;
                    }
                    else if (Math.Abs(_mouseMoveDiff) <= 165)
                    {
                        // Medium flicks travel half the child count in slots, signed by the
                        // direction. Convert.ToInt32 rounds halves to even, so 7 children give 4
                        // slots and 5 give 2. The selected child's gap from the centre is
                        // subtracted so the travel ends on a slot. With 7 children of 200 pixels,
                        // direction 1, offset 200 and Y 170, travel is 800 - 30 = 770.
                        _distanceToTravel = Convert.ToInt32(_direction * ((InternalChildren.Count) * 0.5)) * ChildSize.Height - (_centerOffset - currentElement.Y);
                    }

                    else
                    {
                        // Fast flicks travel 1.25 times the child count in slots, with the same
                        // rounding and alignment; for example, 8 children give 10 slots.
                        _distanceToTravel = Convert.ToInt32(_direction * InternalChildren.Count * 1.25)
                                     * ChildSize.Height - (_centerOffset - currentElement.Y);
                    }
                    // Wakes the step thread so the fling begins without further input.
                    if (_animateAfterRelease)
                    {
                        eventAdjustVisuals.Set();
                    }
                }
                // Resets the gesture state whichever branch ran, ready for the next press.
                _mouseDown = false;
                _previousLoc = null;
                _currentLoc = null;
                _mouseMoved = false;
                _numRenderingTicks = 0;
                _totalDistance = 0;
                _maxDistance = 0;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Begins a stylus gesture. It records the press point as both previous and current
        /// location, clears the distance and the release flag so a running fling gives way to the
        /// drag, and zeroes the drag counters.
        /// </summary>
        void TouchVerticalScroller_StylusDown(object sender, StylusDownEventArgs e)
        {
            _itemMouseIsOver = e.Source as UIElement;
            _mouseDown = true;
            _distanceToTravel = 0;
            _mouseMoveDiff = 0;
            HasScrolled = false;
            _animateAfterRelease = false;
            _totalDistance = 0;
            _previousLoc = _currentLoc = e.GetPosition(this);

            IsScrolling = false;
        }

        /// <summary>
        /// Only moves made with the stylus touching the surface count as a drag, and not while a
        /// resize is in progress. Setting IsTouchScrolling makes the mouse path's CheckScrolling
        /// steps skip their work.
        /// </summary>
        void TouchVerticalScroller_StylusMove(object sender, StylusEventArgs e)
        {
            if (!e.StylusDevice.InAir && !BelreRio.CommonControls.Common._isEventResizingActive)
            {
                IsTouchScrolling = true;
                CheckStylusScrolling(e);
            }
        }

        bool isBindingActive;
        /// <summary>
        /// Sets isBindingActive; calling it again leaves the flag set.
        /// </summary>
        public void BindContentRendring()
        {
            if (!isBindingActive)
            {
                isBindingActive = true;
            }
        }

        /// <summary>
        /// Clears the flag that BindContentRendring sets.
        /// </summary>
        public void ReleaseContentRendring()
        {
            isBindingActive = false;
        }


        /// <summary>
        /// One drag step for the stylus. It matches CheckScrolling but reads the position from the
        /// stylus event and has no resize or touch guard. When no press is active, it settles the
        /// centre element instead.
        /// </summary>
        void CheckStylusScrolling(StylusEventArgs e)
        {
            try
            {
                if (_mouseDown)
                {
                    _currentLoc = e.GetPosition(this);

                    MouseScrollPosition = e.GetPosition(InternalChildren[SelectedItem]);
                    Point currentElement = (Point)InternalChildren[SelectedItem].GetValue(ChildLocationProperty);
                    // Moving down the screen (Y growing) gives direction -1 and moving up gives 1;
                    // an unchanged Y keeps the previous direction.
                    if (_previousLoc.Value.Y < _currentLoc.Value.Y)
                    {
                        _direction = -1;
                        HasScrolled = true;
                    }
                    else if (_previousLoc.Value.Y > _currentLoc.Value.Y)
                    {
                        _direction = 1;
                        HasScrolled = true;
                    }

                    // _totalDistance is nonzero only after an earlier step in this gesture has
                    // moved, so a second moving step marks the gesture as a drag.
                    if (_totalDistance != 0)
                    {
                        _mouseMoved = true;
                        IsScrolling = true;
                    }
                    // Subtracting this from the selected child's Y makes the content follow the
                    // pointer. A move from Y 300 to 290 gives 10 and a target 10 pixels higher.
                    _mouseMoveDiff = _previousLoc.Value.Y - _currentLoc.Value.Y;

                    Point newTargetLocation = new Point(0, currentElement.Y - _mouseMoveDiff);
                    _totalDistance = _totalDistance + Math.Abs(_mouseMoveDiff);
                    Console.WriteLine(Math.Abs(_totalDistance).ToString());
                    // Dead zone: until 10 pixels of absolute movement add up, the target stays at
                    // the current position and the step counts as no movement, so a slightly shaky
                    // tap still selects.
                    if (Math.Abs(_totalDistance) < 10)
                    {
                        _mouseMoved = false;
                        _mouseMoveDiff = 0;
                        InternalChildren[SelectedItem].SetValue(ChildTargetLocationProperty, currentElement);
                        eventAdjustVisuals.Set();
                        HasScrolled = false;
                    }
                    else
                    {
                        _mouseMoved = true;
                        InternalChildren[SelectedItem].SetValue(ChildTargetLocationProperty, newTargetLocation);
                        eventAdjustVisuals.Set();
                        HasScrolled = true;
                    }
                    _previousLoc = _currentLoc;
                    // _numRenderingTicks counts drag steps and _maxDistance keeps the largest
                    // single step; both are reset on release.
                    _numRenderingTicks++;

                    if (_maxDistance < Math.Abs(_mouseMoveDiff))
                    {
                        _maxDistance = Math.Abs(_mouseMoveDiff);
                    }
                }
                else
                {
                    // With no press active, the step only snaps the nearest child toward the
                    // centre.
                    UpdateCenterElement();
                }
                // Moves the children toward their targets; in the drag case, this is what makes
                // the new target visible.
                UpdateElementPositions();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);

            }
        }

        /// <summary>
        /// Runs one step on the UI thread and is called by both the mouse move handler and the
        /// animation thread. It does nothing while a resize is active or IsTouchScrolling is set.
        /// With the button down, it turns the pointer's movement into a new target for the selected
        /// child; otherwise it settles the centre child. Either way, it then moves the children one
        /// step.
        /// </summary>
        void CheckScrolling()
        {
            try
            {
                if (!BelreRio.CommonControls.Common._isEventResizingActive && !IsTouchScrolling)
                {
                    if (_mouseDown)
                    {
                        // Reads the pointer from the static Mouse class rather than from an event,
                        // since the animation thread calls this method without one.
                        _currentLoc = Mouse.GetPosition(this);

                        MouseScrollPosition = Mouse.GetPosition(InternalChildren[SelectedItem]);
                        Point currentElement = (Point)InternalChildren[SelectedItem].GetValue(ChildLocationProperty);
                        if (_previousLoc.Value.Y < _currentLoc.Value.Y)
                        {
                            _direction = -1;
                            HasScrolled = true;
                        }
                        else if (_previousLoc.Value.Y > _currentLoc.Value.Y)
                        {
                            _direction = 1;
                            HasScrolled = true;
                        }

                        if (_totalDistance != 0)
                        {
                            _mouseMoved = true;
                            IsScrolling = true;
                        }
                        _mouseMoveDiff = _previousLoc.Value.Y - _currentLoc.Value.Y;

                        Point newTargetLocation = new Point(0, currentElement.Y - _mouseMoveDiff);
                        _totalDistance = _totalDistance + Math.Abs(_mouseMoveDiff);

                        // Same 10-pixel dead zone as the stylus path.
                        if (Math.Abs(_totalDistance) < 10)
                        {
                            _mouseMoved = false;
                            _mouseMoveDiff = 0;
                            InternalChildren[SelectedItem].SetValue(ChildTargetLocationProperty, currentElement);
                            eventAdjustVisuals.Set();
                            HasScrolled = false;
                        }
                        else
                        {
                            _mouseMoved = true;
                            InternalChildren[SelectedItem].SetValue(ChildTargetLocationProperty, newTargetLocation);
                            eventAdjustVisuals.Set();
                            HasScrolled = true;
                        }
                        _previousLoc = _currentLoc;
                        _numRenderingTicks++;

                        if (_maxDistance < Math.Abs(_mouseMoveDiff))
                        {
                            _maxDistance = Math.Abs(_mouseMoveDiff);
                        }
                    }
                    else
                    {
                        UpdateCenterElement();
                    }
                    UpdateElementPositions();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Mouse counterpart of the stylus press. It is hooked to the preview event, so the press
        /// is seen even when a child handles the bubbling event.
        /// </summary>
        void TouchVerticalScroller_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _itemMouseIsOver = e.Source as UIElement;
            _mouseDown = true;
            _distanceToTravel = 0;
            _mouseMoveDiff = 0;
            HasScrolled = false;
            _animateAfterRelease = false;
            _totalDistance = 0;
            _previousLoc = _currentLoc = e.MouseDevice.GetPosition(this);

            IsScrolling = false;
        }

        /// <summary>
        /// Ends a mouse gesture with the same tap, snap and fling rules as the stylus release.
        /// </summary>
        void TouchVerticalScroller_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_itemMouseIsOver != null &&
                _itemMouseIsOver.ReadLocalValue(ChildLocationProperty) != DependencyProperty.UnsetValue)
                {
                    _itemMouseIsOver.SetValue(ChildLocationProperty, new Point(
                      0, ((Point)_itemMouseIsOver.ReadLocalValue(ChildLocationProperty)).Y));
                }
                if (!_mouseMoved && InternalChildren.Count > 1)
                {
                    _mouseDown = false;
                    UIElement ivc = e.Source as UIElement;
                    SetCurrentSelectedItem(ivc);
                }
                else
                {
                    UpdateCenterElement();
                    _animateAfterRelease = true;
                    IsScrolling = true;
                    Point currentElement = (Point)InternalChildren[SelectedItem].GetValue(ChildLocationProperty);

                    // Same thresholds as the stylus release: no fling below 2, then up to 100, up
                    // to 165, and above.
                    if (Math.Abs(_mouseMoveDiff) < 2)
                    {
                        _animateAfterRelease = false;
                        IsScrolling = false;
                    }
                    else if (Math.Abs(_mouseMoveDiff) <= 100)
                    {
                        _distanceToTravel = 20 * _mouseMoveDiff;
                    }
                    else if (Math.Abs(_mouseMoveDiff) <= 165)
                    {
                        _distanceToTravel = Convert.ToInt32(_direction * ((InternalChildren.Count) * 0.5)) * ChildSize.Height - (_centerOffset - currentElement.Y);
                    }
                    
                    else
                    {
                        _distanceToTravel = Convert.ToInt32(_direction * InternalChildren.Count * 1.25)
                                     * ChildSize.Height - (_centerOffset - currentElement.Y);
                    }
                    if (_animateAfterRelease)
                    {
                        eventAdjustVisuals.Set();
                    }
                }
                _mouseDown = false;
                _previousLoc = null;
                _currentLoc = null;
                _mouseMoved = false;
                _numRenderingTicks = 0;
                _totalDistance = 0;
                _maxDistance = 0;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Leaving with the left button still pressed ends the gesture as a release, so drag state
        /// is not left set once the pointer is outside.
        /// </summary>
        void TouchVerticalScroller_MouseLeave(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                TouchVerticalScroller_MouseUp(null, null);
            }
        }

        #endregion
		#endregion
		/// <summary>
		/// Starts travel to the given element by its index among the children, only when
		/// CenterUponSelection is true and the element is not null. An element that is not a direct
		/// child gives index -1, which the SelectedItem setter wraps to the last child.
		/// </summary>
		public void SetCurrentSelectedItem(UIElement ivc)
		{
			if (ivc
				!= null && CenterUponSelection)
			{
				SelectedItem = InternalChildren.IndexOf(ivc);
			}
		}

		/// <summary>
		/// Recomputes geometry from ScrollHeight and ChildSize, clamps the selected index and
		/// decides whether scrolling is allowed. It then places every child by slot around the
		/// selected one, setting both location and target, so any motion in flight restarts from
		/// rest. It returns the child width and the resulting visible height.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			_visibleHeight = ScrollHeight;
			// Puts the selected child midway: ScrollHeight 600 with a child height of 200 gives an
			// offset of 200.
			_centerOffset
				= _visibleHeight * 0.5 - ChildSize.Height * 0.5;
			// if we are displaying only one element, then center
			if (InternalChildren.Count == 1)
			{
				_centerOffset = 0;


			}
			// CenterOffset moves the resting point up by that many pixels.
			_centerOffset -= CenterOffset;

			// the changes that will take place if they release my mouse button
			_terminalVelocity = ChildSize.Height * 2;

			// if a child disappears, we need to make sure our current element exists
			if (SelectedItem >= InternalChildren.Count)
			{
				// After children are removed the index moves back to the last remaining child.
				_selectedItem = InternalChildren.Count - 1;
			}
			// A new panel has -1 here, so it starts on the first child.
			if (SelectedItem == -1)
			{
				_selectedItem = 0;
			}

			if (InternalChildren.Count > 0)
			{
				// initial behavior is to allow some scrolling
				int elementsOnScreen
					= (int)(_visibleHeight / ChildSize.Height) + 1;
				// elementsOnScreen counts the slots the visible height can show, plus one. For
				// example, 600 over 200 gives 4, so 4 or more children scroll and 3 or fewer do
				// not.
				if (elementsOnScreen <=
							InternalChildren.Count)
				{
					// needs to scroll
					// ensure that it isn't just due to extremely large elements
					if (InternalChildren.Count == 1)
					{
						// get the child's size
						Size adjSize = InternalChildren[0].DesiredSize;

						// A lone child scrolls only when its own desired height plus
						// VerticalScrolloffset exceeds the visible height.
						if (adjSize.Height + VerticalScrolloffset <=
							_visibleHeight)
						{
							// enough space to display vertically
							_allowScrolling = false;
						}
						else
						{
							_allowScrolling = true;
						}
					}
					else

						_allowScrolling = true;
				}
				else
				{
					_allowScrolling
						= false;
					// With an even count the centre offset ends at 0, so the selected child sits
					// at the top. The visible height then becomes the offset plus half the
					// children's total height: 2 children of 200 give 200, and 3 children with
					// offset 200 give 500.
					if (InternalChildren.Count % 2 == 0)
					{
						_centerOffset -= ChildSize.Height * 0.5;
                        _centerOffset = 0;
                        
					}
					// doesn't need to scroll, set the visible height to take as few as possible
					_visibleHeight = _centerOffset + InternalChildren.Count * ChildSize.Height * 0.5;
				}

				// position the center element AND take care of the wrap around
				Point loc = new Point();
				Point wrapLoc = new Point();
				loc.Y = _centerOffset;
				// Location and target are both set to the centre, so the selected child starts at
				// rest; the signal lets the step thread run.
				InternalChildren[SelectedItem].SetValue(ChildLocationProperty, loc);
				InternalChildren[SelectedItem].SetValue(ChildTargetLocationProperty, loc);
				eventAdjustVisuals.Set();
				// let the first child take up the default size
				InternalChildren[SelectedItem].Measure(ChildSize);

				// position all other children at the port
				for (int i = 0; i < InternalChildren.Count; i++)
				{
					// ignore the selected one
					if (i != SelectedItem)
					{
						// get the i-th item
						UIElement element = InternalChildren[i];

						// determine its number of slots away from the center
						int slots;
						// Slots count forward around the cycle. With 5 children and index 3
						// selected, child 4 is 1 slot away, and children 0, 1 and 2 are 2, 3 and 4
						// slots away.
						if (i > SelectedItem)
						{
							slots = i - SelectedItem;
						}
						else
						{
							slots = InternalChildren.Count - SelectedItem + i;
						}
						double y = loc.Y + slots * ChildSize.Height;

						// determine if we are going off the screen beyond our portal
						if (y > _visibleHeight)
						{
							// A child whose slot would start below the visible height goes Count
							// minus slots places above instead. Continuing the example with offset
							// 200, slots of 200 and visible height 600: child 0 stays at 600,
							// child 1 moves to -200 and child 2 to 0, so from the top the order
							// still reads 1, 2, 3, 4, 0.
							int index = InternalChildren.Count - slots;
							double height = ChildSize.Height * index;
							wrapLoc.Y = loc.Y - height;
							element.SetValue(ChildLocationProperty, wrapLoc);
							element.SetValue(ChildTargetLocationProperty, wrapLoc);
						}
						else
						{
							wrapLoc.Y = y;
							element.SetValue(ChildLocationProperty, wrapLoc);
							element.SetValue(ChildTargetLocationProperty, wrapLoc);
						}

						element.Measure(ChildSize);
					}
				}
			}

			// The width comes only from ChildSize, and the height from the visible height computed
			// above.
			return new Size(ChildSize.Width, _visibleHeight);
		}

		/// <summary>
		/// Places each child at its local ChildLocation. A child whose rendered height fits within
		/// ChildSize.Height gets ChildSize; a taller one keeps its desired size.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
            try
            {
                foreach (UIElement element in this.InternalChildren)
                {
                    if (ChildSize.Height >= element.RenderSize.Height)
                        element.Arrange(new Rect((Point)element.ReadLocalValue(ChildLocationProperty), this.ChildSize));
                    else
                        element.Arrange(new Rect((Point)element.ReadLocalValue(ChildLocationProperty), element.DesiredSize));
                }
            }

            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
			// Returns the offered size unchanged, whatever the children took.
			return finalSize;
		}

		#region Helper Methods

		/// <summary>
		/// Makes the child whose location lies within half a slot of the centre offset the selected
		/// one. It targets that child at the centre and retargets every other child by slot and
		/// wrap around it. Only targets change; the step code then moves locations toward them. If
		/// no child is that close, nothing changes. With a single child, it instead copies that
		/// child's rendered size into ChildSize.
		/// </summary>
		private void UpdateCenterElement()
		{
            try
            {
                if (this.InternalChildren.Count == 1)//if added items are less , then find the height

                {
                    UIElement element1 = this.InternalChildren[0];
                    // After this copy, later measure passes use this child's rendered height as
                    // the slot height.
                    ChildSize = element1.RenderSize;
                    return;
                }

                for (int i = 0; i < this.InternalChildren.Count; i++)
                {
                    // get the i-th item
                    Point currentElement = (Point)this.InternalChildren[i].GetValue(ChildLocationProperty);

                    // determine its number of slots away from the center
                    int slots;
                    double y, adjustmentAmount;

                    // if it is close to centeredness, make it the current one!
                    if (Math.Abs(currentElement.Y - _centerOffset) < this.ChildSize.Height * 0.5)
                    {
                        // Within half a slot means, for 200-pixel slots and an offset of 200, a Y
                        // strictly between 100 and 300.
                        _selectedItem = i;

                        this.InternalChildren[SelectedItem].SetValue(ChildTargetLocationProperty, new System.Windows.Point(0, _centerOffset));

                        Point wrapLocation = new Point(0, 0);
                        for (int x = 0; x < this.InternalChildren.Count; x++)
                        {
                            if (x != this.SelectedItem)
                            {
                                // get the i-th item
                                UIElement element = this.InternalChildren[x];

                                // determine its number of slots away from the center
                                if (x > this.SelectedItem)
                                {
                                    slots = x - this.SelectedItem;
                                }
                                else
                                {
                                    slots = this.InternalChildren.Count - this.SelectedItem + x;
                                }
                                // Same slot and wrap rule as MeasureOverride, but measured from
                                // the centre offset rather than the selected child's current Y, so
                                // these targets describe the layout once the snap has finished.
                                y = this._centerOffset + slots * this.ChildSize.Height;

                                // determine if we are going off the screen beyond our portal
                                if (y > this._visibleHeight)
                                {
                                    int index = this.InternalChildren.Count - slots;
                                    adjustmentAmount = ChildSize.Height * index;
                                    wrapLocation.Y = this._centerOffset - adjustmentAmount;
                                    element.SetValue(ChildTargetLocationProperty, wrapLocation);
                                    eventAdjustVisuals.Set();
                                }
                                else
                                {
                                    wrapLocation.Y = y;
                                    element.SetValue(ChildTargetLocationProperty, wrapLocation);
                                    eventAdjustVisuals.Set();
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
		/// Advances one motion step. During a press, it moves the selected child toward its target
		/// and lays out the others by slot around it. After a release, it moves the selected child
		/// by a share of the remaining fling distance, lays out the others the same way, and
		/// re-signals the step event until the distance drops to 1 or less.
		/// </summary>
		private void UpdateElementPositions()
		{
            try
            {
                if (!_allowScrolling)
                {
                    // no need to scroll!
                    return;
                }

                if (_mouseDown)
                {
                    // as we get closer to the final goal, the adjustment increments
                    // get smaller and smaller giving the appearance that friction has applied

                    // get the selected element and adjust according to the adjustedChange and 
                    // where the mouse pointer is now located
                    Point currentElement = (Point)InternalChildren[SelectedItem].GetValue(ChildLocationProperty);
                    Point newTargetLocation = (Point)InternalChildren[SelectedItem].GetValue(ChildTargetLocationProperty);

                    double adjustmentAmount = Math.Abs(currentElement.Y - newTargetLocation.Y);
                    Point oldLocation = currentElement;
                    // A gap of 1 pixel or less counts as reached.
                    if (adjustmentAmount > 1)
                    {
                        // adjust down
                        if (currentElement.Y > newTargetLocation.Y)
                        {
                            // FrictionBeforeRelease sets the share of the gap closed per step. At
                            // the default 1.0 the child jumps straight to its target; at 0.5 a
                            // 40-pixel gap closes by 20.
                            currentElement.Y -= adjustmentAmount * FrictionBeforeRelease;
                        }
                        else  // adjust up
                        {
                            currentElement.Y += adjustmentAmount * FrictionBeforeRelease;
                        }

                        // A single child behaves like a scroll view rather than a cycle. Moving
                        // down, its top stops at 10, and its bottom edge cannot rise above
                        // VerticalOffset from the panel's bottom. For example, with a panel of
                        // 600, a child of 1000 and an offset of 50, Y stays at or above -450.
                        if (this.InternalChildren.Count == 1)
                        {
                            if (currentElement.Y > 10 && currentElement.Y > oldLocation.Y)
                            {
                                currentElement.Y = 10;
                            }
                            if (currentElement.Y + this.InternalChildren[SelectedItem].DesiredSize.Height + VerticalOffset < this.RenderSize.Height)
                            {
                                currentElement.Y = this.RenderSize.Height - this.InternalChildren[SelectedItem].DesiredSize.Height - VerticalOffset;

                            }
                        }
                        this.InternalChildren[SelectedItem].SetValue(ChildLocationProperty, currentElement);

                        Point wrapLocation = new Point(0, 0);
                        for (int i = 0; i < InternalChildren.Count; i++)
                        {
                            if (i != SelectedItem)
                            {
                                // get the i-th item
                                UIElement element = InternalChildren[i];
                                wrapLocation.X = ((Point)element.ReadLocalValue(ChildLocationProperty)).X;
                                // determine its number of slots away from the center
                                int slots;
                                if (i > SelectedItem)
                                {
                                    slots = i - SelectedItem;
                                }
                                else
                                {
                                    slots = InternalChildren.Count - SelectedItem + i;
                                }
                                // The other children follow the selected child's new location
                                // directly, not their targets. A wrapped child also gets its
                                // target updated; a child that is not wrapped keeps the target
                                // from the last snap.
                                double y = currentElement.Y + slots * this.ChildSize.Height;
                                if (!_allowScrolling && this.InternalChildren.Count % 2 == 0)
                                {
                                    _visibleHeight += ChildSize.Height * 0.5;
                                }
                                // determine if we are going off the screen beyond our portal
                                if (y > _visibleHeight)
                                {
                                    int index = InternalChildren.Count - slots;
                                    adjustmentAmount = ChildSize.Height * index;
                                    wrapLocation.Y = currentElement.Y - adjustmentAmount;
                                    element.SetValue(ChildLocationProperty, wrapLocation);
                                    element.SetValue(ChildTargetLocationProperty, wrapLocation);
                                    eventAdjustVisuals.Set();
                                }
                                else
                                {
                                    wrapLocation.Y = y;
                                    element.SetValue(ChildLocationProperty, wrapLocation);
                                }
                                if (!_allowScrolling && InternalChildren.Count % 2 == 0)
                                {
                                    _visibleHeight -= ChildSize.Height * 0.5;
                                }
                            }
                        }
                    }
                }
                else if (_animateAfterRelease)
                {
                    // Fling phase: each step moves by FrictionAfterRelease times what remains. At
                    // the default 0.2, a distance of 400 moves 80, then 64, then 51.2, shrinking
                    // until 1 or less is left.
                    if (Math.Abs(_distanceToTravel) > 1)
                    {
                        // make sure that we don't exceed a terminal velocity or that we have left a visible space
                        double adjustmentAmount = _distanceToTravel * FrictionAfterRelease;
                        // A step larger than _terminalVelocity is cut to it, and only that much is
                        // taken from the remaining distance.
                        if (adjustmentAmount > _terminalVelocity)
                        {
                            adjustmentAmount = _terminalVelocity;
                            _distanceToTravel -= _terminalVelocity;
                        }
                        else
                        {
                            _distanceToTravel -= adjustmentAmount;
                        }

                        // get the selected element and adjust according to the adjustedChange and 
                        // where the mouse pointer is now located
                        Point currentElement = (Point)InternalChildren[SelectedItem].GetValue(ChildLocationProperty);
                        Point newTargetLocation = (Point)InternalChildren[SelectedItem].GetValue(ChildTargetLocationProperty);

                        // Subtracting moves the content up when the distance is positive.
                        currentElement.Y -= adjustmentAmount;
                        if (this.InternalChildren.Count == 1 && this._allowScrolling)
                        {
                            // Same single-child clamp as during a press, but here the target also
                            // moves to the clamped point.
                            if (currentElement.Y > 10)
                            {
                                currentElement.Y = 10;
                                this.InternalChildren[SelectedItem].SetValue(ChildTargetLocationProperty, currentElement);
                            }
                            if (currentElement.Y + this.InternalChildren[SelectedItem].DesiredSize.Height + VerticalOffset < this.RenderSize.Height)
                            {
                                currentElement.Y = this.RenderSize.Height - this.InternalChildren[SelectedItem].DesiredSize.Height - VerticalOffset;
                                this.InternalChildren[SelectedItem].SetValue(ChildTargetLocationProperty, currentElement);
                            }
                        }
                        if (currentElement.Y != newTargetLocation.Y)
                        {
                            InternalChildren[SelectedItem].SetValue(ChildLocationProperty, currentElement);
                        }
                        // go through all of the elements
                        for (int i = 0; i < InternalChildren.Count; i++)
                        {
                            //ignore the selected one
                            Point wrapped = new Point(0, 0);
                            if (i != SelectedItem)
                            {
                                UIElement element = InternalChildren[i];
                                Point currElement = (Point)InternalChildren[SelectedItem].GetValue(ChildLocationProperty);
                                Point newTargLocation = (Point)InternalChildren[SelectedItem].GetValue(ChildTargetLocationProperty);
                                // The other children are repositioned only while the selected
                                // child's stored location differs from its target.
                                if (currElement.Y != newTargLocation.Y)
                                {
                                    // determine its number of slots away from the center
                                    int slots;
                                    if (i > SelectedItem)
                                    {
                                        slots = i - SelectedItem;
                                    }
                                    else
                                    {
                                        slots = InternalChildren.Count - SelectedItem + i;
                                    }
                                    double y = currentElement.Y + slots * ChildSize.Height;
                                    if (!_allowScrolling && InternalChildren.Count % 2 == 0)
                                    {
                                        _visibleHeight += ChildSize.Height * 0.5;
                                    }

                                    // determine if we are going off the screen beyond our portal
                                    if (y > _visibleHeight)
                                    {
                                        int index = InternalChildren.Count - slots;
                                        adjustmentAmount = ChildSize.Height * index;
                                        wrapped.Y = currentElement.Y - adjustmentAmount;
                                        element.SetValue(ChildLocationProperty, wrapped);
                                        element.SetValue(ChildTargetLocationProperty, wrapped);
                                        eventAdjustVisuals.Set();
                                    }
                                    else
                                    {
                                        wrapped.Y = y;
                                        element.SetValue(ChildLocationProperty, wrapped);
                                        element.SetValue(ChildLocationProperty, wrapped);
                                    }
                                    if (!_allowScrolling && InternalChildren.Count % 2 == 0)
                                    {
                                        _visibleHeight -= ChildSize.Height * 0.5;
                                    }
                                }
                            }
                        }
                        // Re-signals the event so the thread takes another step.
                        eventAdjustVisuals.Set();
                    }
                    else
                    {
                        // A step that finds 1 or less left ends the fling without signalling, so
                        // the loop waits for the next input.
                        _animateAfterRelease = false;
                        IsScrolling = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);

            }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Appends a child at the end of the cycle; the next measure pass works out its place.
		/// </summary>
		public void AddToRight(FrameworkElement ItemToAdd)
		{            
			InternalChildren.Add(ItemToAdd);
		}

		#endregion

		#region Attached Dependency Properties

		/// <summary>
		/// Where ArrangeOverride places a child. AffectsParentArrange makes each change re-run this
		/// panel's arrange, which is how the motion steps become visible.
		/// </summary>
		private static readonly DependencyProperty ChildLocationProperty
			= DependencyProperty.RegisterAttached("ChildLocation", typeof(Point), typeof(TouchVerticalScroller),
				new FrameworkPropertyMetadata(default(Point), FrameworkPropertyMetadataOptions.AffectsParentArrange));

		public static void SetChildLocation(UIElement element, Point point)
		{
			element.SetValue(ChildLocationProperty, point);
		}

		public static Point GetChildLocation(UIElement element)
		{
			return (Point)element.GetValue(ChildLocationProperty);
		}

		/// <summary>
		/// Where a child is heading. It has no layout flags, so setting it moves nothing until a
		/// step moves locations toward it.
		/// </summary>
		private static readonly DependencyProperty ChildTargetLocationProperty
			= DependencyProperty.RegisterAttached("ChildTargetLocation", typeof(Point), typeof(TouchVerticalScroller));

		public static void SetChildTargetLocation(UIElement element, Point point)
		{
			element.SetValue(ChildTargetLocationProperty, point);
		}

		public static Point GetChildTargetLocation(UIElement element)
		{
			return (Point)element.GetValue(ChildTargetLocationProperty);
		}

		#endregion

		#region Dependency Properties
        
		/// <summary>
		/// Height that MeasureOverride uses as the visible height; Loaded overwrites the 600
		/// default with the rendered height. The metadata has no AffectsMeasure flag, so a new
		/// value takes effect at the next measure pass.
		/// </summary>
		public static readonly DependencyProperty ScrollHeightProperty
			= DependencyProperty.Register("ScrollHeight", typeof(double), typeof(TouchVerticalScroller),
				new FrameworkPropertyMetadata(600.0));

		public double ScrollHeight
		{
			get { return (double)GetValue(ScrollHeightProperty); }
			set { SetValue(ScrollHeightProperty, value); }
		}

		/// <summary>
		/// Slot size for every child: its height is the step between neighbours, and its width is
		/// the panel's width.
		/// </summary>
		public static readonly DependencyProperty ChildSizeProperty
			= DependencyProperty.Register("ChildSize", typeof(Size), typeof(TouchVerticalScroller),
				new FrameworkPropertyMetadata(new Size(200, 200)));

		public Size ChildSize
		{
			get { return (Size)GetValue(ChildSizeProperty); }
			set { SetValue(ChildSizeProperty, value); }
		}

		/// <summary>
		/// Pixels subtracted from the computed centre offset; as an int, it allows only whole
		/// pixels.
		/// </summary>
		public static readonly DependencyProperty CenterOffsetProperty =
			DependencyProperty.Register("CenterOffset", typeof(int), typeof(TouchVerticalScroller),
				new FrameworkPropertyMetadata(0));

		public int CenterOffset
		{
			get { return (int)GetValue(CenterOffsetProperty); }
			set { SetValue(CenterOffsetProperty, value); }
		}

		public static readonly DependencyProperty IsScrollingProperty =
			DependencyProperty.Register("IsScrolling", typeof(bool), typeof(TouchVerticalScroller),
				new FrameworkPropertyMetadata(false));

		/// <summary>
		/// The setter also updates the static Scrolling flag and the shared flag in
		/// CommonDataFunctions. A SetValue call or binding on IsScrollingProperty goes around this
		/// setter and updates neither.
		/// </summary>
		public bool IsScrolling
		{
			get { return (bool)GetValue(IsScrollingProperty); }
			set
			{
				SetValue(IsScrollingProperty, value);
				Scrolling = value;
				BelreRio.DAL.Common.CommonDataFunctions.IsTouchScrollerScrolling = value;
			}
		}


		public static readonly DependencyProperty VerticalMotionThresholdProperty =
			DependencyProperty.Register("VerticalMotionThreshold", typeof(double), typeof(TouchVerticalScroller),
				new FrameworkPropertyMetadata(0.0));

		public double VerticalMotionThreshold
		{
			get { return (double)GetValue(VerticalMotionThresholdProperty); }
			set { SetValue(VerticalMotionThresholdProperty, value); }
		}

		public static readonly DependencyProperty HorizontalMotionThresholdProperty =
			DependencyProperty.Register("HorizontalMotionThreshold", typeof(double), typeof(TouchVerticalScroller),
				new FrameworkPropertyMetadata(5.0));

		public double HorizontalMotionThreshold
		{
			get { return (double)GetValue(HorizontalMotionThresholdProperty); }
			set { SetValue(HorizontalMotionThresholdProperty, value); }
		}

		public static readonly DependencyProperty RespondToVerticalMotionProperty =
			DependencyProperty.Register("RespondToVerticalMotion", typeof(bool), typeof(TouchVerticalScroller),
				new FrameworkPropertyMetadata(true));

		public bool RespondToVerticalMotion
		{
			get { return (bool)GetValue(RespondToVerticalMotionProperty); }
			set { SetValue(RespondToVerticalMotionProperty, value); }
		}

		/// <summary>
		/// Share of the remaining fling distance moved in each step after release.
		/// </summary>
		public static readonly DependencyProperty FrictionAfterReleaseProperty =
			DependencyProperty.Register("FrictionAfterRelease", typeof(double), typeof(TouchVerticalScroller),
				new FrameworkPropertyMetadata(0.2));

		public double FrictionAfterRelease
		{
			get { return (double)GetValue(FrictionAfterReleaseProperty); }
			set { SetValue(FrictionAfterReleaseProperty, value); }
		}

		/// <summary>
		/// Share of the gap to the target closed in each drag step.
		/// </summary>
		public static readonly DependencyProperty FrictionBeforeReleaseProperty =
			DependencyProperty.Register("FrictionBeforeRelease", typeof(double), typeof(TouchVerticalScroller),
				new FrameworkPropertyMetadata(1.0));

		public double FrictionBeforeRelease
		{
			get { return (double)GetValue(FrictionBeforeReleaseProperty); }
			set { SetValue(FrictionBeforeReleaseProperty, value); }
		}

		public static readonly DependencyProperty MotionStopThresholdProperty =
			DependencyProperty.Register("MotionStopThreshold", typeof(double), typeof(TouchVerticalScroller),
				new FrameworkPropertyMetadata(1.0));

		public double MotionStopThreshold
		{
			get { return (double)GetValue(MotionStopThresholdProperty); }
			set { SetValue(MotionStopThresholdProperty, value); }
		}
        	/// <summary>
        	/// Extra height that a lone child needs beyond the visible height, on top of its own,
        	/// before MeasureOverride lets it scroll.
        	/// </summary>
        	public double VerticalScrolloffset;
		/// <summary>
		/// SetCurrentSelectedItem acts only while this is true, which is the default.
		/// </summary>
		public static readonly DependencyProperty CenterUponSelectionProperty
			= DependencyProperty.Register("CenterUponSelection", typeof(bool), typeof(TouchVerticalScroller),
				new FrameworkPropertyMetadata(true));

		public bool CenterUponSelection
		{
			get { return (bool)GetValue(CenterUponSelectionProperty); }
			set { SetValue(CenterUponSelectionProperty, value); }
		}
		#endregion

		#region Options
		public int MinimumNumberOfItems
		{
			get { return _minimumNumberOfItems; }
			set { _minimumNumberOfItems = value; }
		}

		public bool ReplaceWithEmpties
		{
			get { return _replaceWithEmpties; }
			set { _replaceWithEmpties = value; }
		}

		/// <summary>
		/// Exposes the press flag. Setting it true from outside makes CheckScrolling treat pointer
		/// moves as a drag, and that path reads _previousLoc, which only a press sets.
		/// </summary>
		public bool MouseIsDown
		{
			get { return _mouseDown; }
			set { _mouseDown = value; }
		}
		#endregion
        #region Rendering

        /// <summary>
        /// Sum of absolute Y movement in the current gesture; the 10-pixel dead zone is checked
        /// against it.
        /// </summary>
        public double _totalDistance;
        private double _maxDistance;

        // number of rendering ticks having moved
        private int _numRenderingTicks;
        /// <summary>
        /// Signalled whenever another step is wanted; AdjustVisuals waits on it between steps.
        /// </summary>
        private AutoResetEvent eventAdjustVisuals;

        void CompositionTarget_Rendering(object sender, EventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// Static, so it is shared by every instance; the IsScrolling setter writes it.
        /// </summary>
        static bool Scrolling = false;

        /// <summary>
        /// Static, so a stylus drag on any instance makes CheckScrolling skip its work in all of
        /// them until a mouse move with the left button clears the flag.
        /// </summary>
        private static bool IsTouchScrolling = false;
        /// <summary>
        /// True while a fling or tap travel is pending; UpdateElementPositions runs its release
        /// branch only while this is set and no press is active.
        /// </summary>
        private bool _animateAfterRelease;
        private readonly EventHandler CompositionTarget_RenderingHandler;
        /// <summary>
        /// Ties the default style key to this type, so a style keyed by TouchVerticalScroller in a
        /// theme applies to it.
        /// </summary>
        static TouchVerticalScroller()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TouchVerticalScroller),
                                                          new FM(typeof(TouchVerticalScroller)));
        }

        private Point MouseScrollPosition;
		private int _minimumNumberOfItems;
		private bool _replaceWithEmpties;

		/// <summary>
		/// True between a press and its release; the drag code and UpdateElementPositions branch on
		/// it.
		/// </summary>
		private bool _mouseDown;
	}
}

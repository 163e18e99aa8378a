/*
 * A WPF panel that lays its children out in one row or column, with the selected child centred;
 * when the children don't fit, they wrap around so the sequence looks endless. A preview mouse
 * press starts a drag and subscribes to CompositionTarget.Rendering. On each frame, once the
 * pointer passes MovementThreshold, the pointer's movement shifts LocationOffset, and
 * SelectedIndex steps whenever the offset passes half an item. On release, TargetOffset gets the
 * distance still to travel, and later frames drain a fraction Inertia of it into LocationOffset
 * until it is tiny. Setting SelectedIndex from outside is turned into such a TargetOffset, so the
 * change is animated rather than immediate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ixvevo.BRANEREX.UI.Controls
{
    public class DirectManipulationInfiniteStackPanel : Panel, IDirectManipulationPanel
    {
        #region Variables
        /// <summary>
        /// Size of one item slot: the largest desired size plus margins seen in any measure. These
        /// values only grow, so a child that shrinks or is removed does not lower them.
        /// </summary>
        private double _w;
        private double _h;
        /// <summary>
        /// Number of forward slots, counted from the selected child, that are placed after it; the
        /// rest are placed before it. -1 means all children fit, so there is no wrapping and
        /// dragging is disabled.
        /// </summary>
        private int _wrapIndex = -1;
        private double _panelWidth;
        private double _panelHeight;
        /// <summary>
        /// Half the panel's extent along the orientation, or half an item when that extent is
        /// unbounded. _offsetCenterPoint is the leading edge at which an item of size _w or _h sits
        /// centred.
        /// </summary>
        private double _centerPoint;
        private double _offsetCenterPoint;
        /// <summary>
        /// Press position, used only to test the movement threshold.
        /// </summary>
        private Point _startPosition;
        /// <summary>
        /// Pointer position at the previous frame; the difference from it is the per-frame drag
        /// delta.
        /// </summary>
        private Point _lastPosition;
        private Vector _speed;
        /// <summary>
        /// Becomes true once the pointer leaves the threshold box, and only then does the drag move
        /// content or capture the mouse.
        /// </summary>
        private bool _moved = false;
        private bool _isDragging = false;
        /// <summary>
        /// True while SelectedIndex is being changed by the panel itself, so that
        /// OnSelectedIndexChanged does not turn that change into another animation.
        /// </summary>
        private bool _internal;
        /// <summary>
        /// Tracks whether the Rendering handler is subscribed, so it is added only once.
        /// </summary>
        private bool _handlerAssigned; 
        /// <summary>
        /// Kept in a field so that every += and -= on CompositionTarget.Rendering uses the same
        /// delegate.
        /// </summary>
        private EventHandler CompositionTarget_RenderingHandler;
        #endregion

        #region Properties

        public Point LocationOffset
        {
            get { return (Point)GetValue(LocationOffsetProperty); }
            set { SetValue(LocationOffsetProperty, value); }
        }

        /// <summary>
        /// Distance still to be moved by the animation. It does not affect arrange; Rendering
        /// drains it into LocationOffset.
        /// </summary>
        public Point TargetOffset
        {
            get { return (Point)GetValue(TargetOffsetProperty); }
            set { SetValue(TargetOffsetProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Fraction of TargetOffset moved on each frame. With the default of 0.12, a target of 100
        /// moves 12 and leaves 88 on the first frame.
        /// </summary>
        public double Inertia
        {
            get { return (double)GetValue(InertiaProperty); }
            set { SetValue(InertiaProperty, value); }
        }

        /// <summary>
        /// Pixels the pointer must move on either axis before a press counts as a drag.
        /// </summary>
        public double MovementThreshold
        {
            get { return (double)GetValue(MovementThresholdProperty); }
            set { SetValue(MovementThresholdProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        #endregion Properties

        #region DependencyProperties

        /// <summary>
        /// Current displacement of the content from its centred position; each change triggers a
        /// new arrange.
        /// </summary>
        public static readonly DependencyProperty LocationOffsetProperty =
        DependencyProperty.Register("LocationOffset", typeof(Point),
        typeof(DirectManipulationInfiniteStackPanel),
        new FrameworkPropertyMetadata(new Point(0, 0), FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty TargetOffsetProperty =
        DependencyProperty.Register("TargetOffset", typeof(Point),
        typeof(DirectManipulationInfiniteStackPanel),
        new FrameworkPropertyMetadata(new Point(0, 0)));

        public static readonly DependencyProperty OrientationProperty =
        DependencyProperty.Register("Orientation", typeof(Orientation),
        typeof(DirectManipulationInfiniteStackPanel),
        new FrameworkPropertyMetadata(Orientation.Vertical, FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty InertiaProperty =
        DependencyProperty.Register("Inertia", typeof(double),
        typeof(DirectManipulationInfiniteStackPanel),
        new FrameworkPropertyMetadata(0.12, FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty MovementThresholdProperty =
        DependencyProperty.Register("MovementThreshold", typeof(double),
        typeof(DirectManipulationInfiniteStackPanel),
        new FrameworkPropertyMetadata(2.0));

        /// <summary>
        /// Starts at -1; MeasureOverride sets it to 0, and the callback skips changes whose old
        /// value is -1.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
        DependencyProperty.Register("SelectedIndex", typeof(int),
        typeof(DirectManipulationInfiniteStackPanel),
        new FrameworkPropertyMetadata(-1, OnSelectedIndexChanged));

        #endregion DependencyProperties

        #region Constructor

        public DirectManipulationInfiniteStackPanel()
        {
            // Preview events tunnel from the root down, so the panel sees the press before its
            // children do.
            this.PreviewMouseLeftButtonDown += DirectManipulationInfiniteStackPanel_MouseLeftButtonDown;
            this.PreviewMouseLeftButtonUp += DirectManipulationInfiniteStackPanel_MouseLeftButtonUp;
            CompositionTarget_RenderingHandler = new EventHandler(CompositionTarget_Rendering);
            // Children placed outside the bounds are hidden, and the transparent background makes
            // empty areas hit-testable so a drag can start there.
            ClipToBounds = true;
            Background = new SolidColorBrush(Colors.Transparent);
        }

        #endregion Constructor

        #region Internal Implementation

        private void DirectManipulationInfiniteStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A drag only starts when the layout wraps; a non-wrapping layout cannot be dragged.
            if (_wrapIndex > -1 && !_isDragging)
            {
                _isDragging = true;
                _startPosition = _lastPosition = Mouse.GetPosition(this);
                _moved = false;

                if (!_handlerAssigned)
                {
                    _handlerAssigned = true;
                    CompositionTarget.Rendering += CompositionTarget_RenderingHandler;
                }
            }
        }

        private void DirectManipulationInfiniteStackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_isDragging)
            {
                _isDragging = false;

                // The mouse is captured only after real movement, so a plain click still reaches
                // the child under it.
                if (IsMouseCaptured)
                {
                    Mouse.Capture(null);
                }

                // A press that never passed the threshold leaves TargetOffset untouched.
                if (_moved)
                {
                    if (_lastPosition.X != Mouse.GetPosition(this).X)
                    {
                        // Snaps the flick to whole items, using ten times the last frame's delta
                        // as momentum. For example, with _w 100, LocationOffset 30 and a 10 px
                        // leftward move, Round(-0.7) gives -1 and the target is 130; the offset
                        // then drains past -50, advancing one item. With a 5 px move, Round(-0.2)
                        // gives 0, the target is 30, and the content settles back. Math.Round
                        // rounds midpoints to even.
                        var deltaX = -_w * Math.Round((LocationOffset.X - ((_lastPosition.X - Mouse.GetPosition(this).X) * 10)) / _w) + LocationOffset.X;

                        TargetOffset = new Point(deltaX, TargetOffset.Y);
                    }
                    else
                    {
                        // With no movement on this axis, the target is the current offset, so the
                        // content glides back to centre.
                        TargetOffset = LocationOffset;
                    }

                    if (_lastPosition.Y != Mouse.GetPosition(this).Y)
                    {
                        var deltaY = -_h * Math.Round((LocationOffset.Y - ((_lastPosition.Y - Mouse.GetPosition(this).Y) * 10)) / _h) + LocationOffset.Y;

                        TargetOffset = new Point(TargetOffset.X, deltaY);
                    }
                    else
                    {
                        TargetOffset = new Point(TargetOffset.X, LocationOffset.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Runs once per rendered frame while subscribed. It either follows the pointer or plays
        /// the settle animation, depending on _isDragging.
        /// </summary>
        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            if (_isDragging)
            {
                var currentPosition = Mouse.GetPosition(this);

                // Tests the distance from the press point rather than from the last frame, so slow
                // creeping still counts once its total passes the threshold.
                if (!_moved)
                {
                    var delta = _startPosition - currentPosition;
                    if (Math.Abs(delta.X) > MovementThreshold || Math.Abs(delta.Y) > MovementThreshold)
                    {
                        _moved = true;
                    }
                }

                if (_moved)
                {
                    // Previous position minus current position; ComputeSelectedIndex subtracts it,
                    // so LocationOffset follows the pointer.
                    _speed = _lastPosition - currentPosition;

                    switch (Orientation)
                    {
                        case Orientation.Horizontal:
                            {
                                ComputeSelectedIndex(_speed.X);
                                break;
                            }
                        case Orientation.Vertical:
                            {
                                ComputeSelectedIndex(_speed.Y);
                                break;
                            }
                    }

                    // After capture, the panel keeps receiving the release even if the pointer
                    // leaves it.
                    if (!IsMouseCaptured)
                    {
                        Mouse.Capture(this);
                    }
                }

                _lastPosition = currentPosition;

            }
            else
            {
                // Only the axis of the current Orientation is animated. Each frame moves
                // LocationOffset by TargetOffset times Inertia and shrinks the target by the same
                // amount, giving an exponential ease-out.
                switch (this.Orientation)
                {
                    case Orientation.Horizontal:
                        {
                            if (TargetOffset.X != 0)
                            {
                                ComputeSelectedIndex(TargetOffset.X * Inertia);
                                TargetOffset = new Point(TargetOffset.X - (TargetOffset.X * Inertia), TargetOffset.Y);

                                // Below 0.1 px, both offsets snap to zero and the handler is
                                // removed until the next press or selection change.
                                if (Math.Abs(this.TargetOffset.X) < 0.1)
                                {
                                    LocationOffset = TargetOffset = new Point(0.0, 0.0);
                                    _handlerAssigned = false;
                                    CompositionTarget.Rendering -= CompositionTarget_RenderingHandler;
                                }
                            }
                            else
                            {
                                // With nothing left to animate, for example after a click without
                                // a drag, the subscription is dropped at once.
                                _handlerAssigned = false;
                                CompositionTarget.Rendering -= CompositionTarget_RenderingHandler;
                            }
                            break;
                        }
                    case Orientation.Vertical:
                        {
                            if (TargetOffset.Y != 0.0)
                            {
                                ComputeSelectedIndex(TargetOffset.Y * Inertia);
                                TargetOffset = new Point(TargetOffset.X, TargetOffset.Y - (TargetOffset.Y * Inertia));

                                if (Math.Abs(this.TargetOffset.Y) < 0.1)
                                {
                                    LocationOffset = TargetOffset = new Point(0.0, 0.0);
                                    _handlerAssigned = false;
                                    CompositionTarget.Rendering -= CompositionTarget_RenderingHandler;
                                }
                            }
                            else
                            {
                                _handlerAssigned = false;
                                CompositionTarget.Rendering -= CompositionTarget_RenderingHandler;
                            }

                            break;
                        }
                }
            }
        }
        
        /// <summary>
        /// Reads the item size from the children, then decides from it whether the layout wraps.
        /// For an unbounded dimension it reports one item's size.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            _panelWidth = availableSize.Width;
            _panelHeight = availableSize.Height;

            if (SelectedIndex == -1)
            {
                SelectedIndex = 0;
            }

            foreach (FrameworkElement element in InternalChildren)
            {
                element.Measure(availableSize);

                // Width plus horizontal margins; the largest value wins, so every child gets the
                // same slot.
                if (_w < element.DesiredSize.Width + element.Margin.Left + element.Margin.Right)
                {
                    _w = element.DesiredSize.Width + element.Margin.Left + element.Margin.Right;
                }

                if (_h < element.DesiredSize.Height + element.Margin.Top + element.Margin.Bottom)
                {
                    _h = element.DesiredSize.Height + element.Margin.Top + element.Margin.Bottom;
                }
            }

            switch (Orientation)
           {
               case Orientation.Horizontal:
                    {
                        // Example: an available width of 600 and _w of 100 give a centre of 300,
                        // so the selected item starts at 250.
                        _centerPoint = (double.IsInfinity(availableSize.Width) ? _w : availableSize.Width) * 0.5;
                        _offsetCenterPoint = _centerPoint - (_w * 0.5);

                        // Wrapping applies only when the row is longer than the space. An
                        // unbounded space never wraps, because infinity is never exceeded. Five
                        // children give _wrapIndex 3, and four give 2.
                        if (InternalChildren.Count * _w > availableSize.Width)
                        {
                            _wrapIndex = (int)Math.Ceiling(InternalChildren.Count * 0.5);
                        }
                        else
                        {
                            _wrapIndex = -1;
                        }

                        break;
                    }
                case Orientation.Vertical:
                    {
                        _centerPoint = (double.IsInfinity(availableSize.Height) ? _h : availableSize.Height) * 0.5;
                        _offsetCenterPoint = _centerPoint - (_h * 0.5);

                         if (InternalChildren.Count * _h > availableSize.Height)
                        {
                            _wrapIndex = (int)Math.Ceiling(InternalChildren.Count * 0.5);
                        }
                        else
                        {
                            _wrapIndex = -1;
                        }
                        break;
                    }
           }

            foreach (UIElement element in InternalChildren)
            {
                element.Measure(availableSize);
            }

            // Infinite sizes are replaced by one item's size, because a panel must not report an
            // infinite desired size.
            if (double.IsInfinity(availableSize.Width))
            {
                availableSize.Width = _panelWidth = _w;
            }

            if (double.IsInfinity(availableSize.Height))
            {
                availableSize.Height = _panelHeight = _h;
            }
            return availableSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            switch (Orientation)
            {
                case Orientation.Horizontal:
                    {
                        if (_wrapIndex > -1)
                        {
                            DoWrappingHorizontalLayout();
                        }
                        else
                        {
                            DoNonWrappingHorizontalLayout();
                        }
                        break;
                    }
                case Orientation.Vertical:
                    {
                        if (_wrapIndex > -1)
                        {
                            DoWrappingVerticalLayout();
                        }
                        else
                        {
                            DoNonWrappingVerticalLayout();
                        }
                        break;
                    }
            }
            return finalSize;
        }

        /// <summary>
        /// Counts the forward steps from SelectedIndex to TrueIndex, wrapping after the last child.
        /// For example, with 5 children and selection 3, index 1 gives 3 (3→4→0→1). TrueIndex must
        /// lie in 0..Count-1, or the loop never ends.
        /// </summary>
        private int ComputeVritualIndex(int TrueIndex)
        {
            int currentIndex = SelectedIndex;
            int vIndex = 0;

            while (currentIndex != TrueIndex)
            {
                vIndex++;

                if (currentIndex >= InternalChildren.Count - 1)
                    currentIndex = 0;
                else
                    currentIndex++;
            }

            return vIndex;
        }

        /// <summary>
        /// The same count as above, starting from a given index instead of SelectedIndex.
        /// </summary>
        private int ComputeVritualIndex(int trueIndex, int selectedIndex)
        {
            int currentIndex = selectedIndex;
            int vIndex = 0;

            while (currentIndex != trueIndex)
            {
                vIndex++;

                if (currentIndex >= InternalChildren.Count - 1)
                    currentIndex = 0;
                else
                    currentIndex++;
            }

            return vIndex;
        }
        private void ComputeSelectedIndex(double value)
        {
            switch (Orientation)
            {
                case Orientation.Horizontal:
                    {
                        ComputeSelectedIndexForHorizontalLayout(value);
                        break;
                    }
                case Orientation.Vertical:
                    {
                        ComputeSelectedIndexForVerticalLayout(value);
                        break;
                    }
            }
        }

        /// <summary>
        /// Moves LocationOffset.X by the per-frame delta. When the result passes half an item, it
        /// steps SelectedIndex and shifts the offset by one item, so the offset stays within about
        /// ±_w/2 of the new selection.
        /// </summary>
        private void ComputeSelectedIndexForHorizontalLayout(double value)
        {
            // Limits one call's step to less than one item width, so at most one index change
            // happens per call.
            var modvalue = value % _w;

            // Example: with _w 100, offset 40 and a delta of -20, the result is 60, which is more
            // than 50. The selection moves back one item (wrapping 0 to the last) and the offset
            // becomes -40.
            if (this.LocationOffset.X - modvalue > _w * 0.5)
            {
                // Set before SelectedIndex changes, because the property callback runs
                // synchronously and must see it.
                _internal = true;

                if (SelectedIndex == 0)
                {
                    SelectedIndex = InternalChildren.Count - 1;
                }
                else
                {
                    SelectedIndex--;
                }
                LocationOffset = new Point(LocationOffset.X - modvalue - _w, LocationOffset.Y);
            }
            else if (this.LocationOffset.X - modvalue < -_w * 0.5)
            {
                _internal = true;

                if (SelectedIndex == InternalChildren.Count - 1)
                {
                    SelectedIndex = 0;
                }
                else
                {
                    SelectedIndex++;
                }

                LocationOffset = new Point(LocationOffset.X - modvalue + _w, LocationOffset.Y);
            }
            else
            {
                _internal = false;
                LocationOffset = new Point(LocationOffset.X - modvalue, LocationOffset.Y);
            }
        }

        /// <summary>
        /// Mirrors the horizontal logic on the Y axis, using _h.
        /// </summary>
        private void ComputeSelectedIndexForVerticalLayout(double value)
        {
            var modvalue = value % _h;

            if (LocationOffset.Y - modvalue > _h * 0.5)
            {
                _internal = true;
                if (SelectedIndex == 0)
                {
                    SelectedIndex = InternalChildren.Count - 1;
                }
                else
                {
                    SelectedIndex--;
                }
                this.LocationOffset = new Point(LocationOffset.X, LocationOffset.Y - modvalue - _h);
            }
            else if (LocationOffset.Y - modvalue < -_h * 0.5)
            {
                _internal = true;
                if (SelectedIndex == InternalChildren.Count - 1)
                {
                    SelectedIndex = 0;
                }
                else
                {
                    SelectedIndex++;
                }

                LocationOffset = new Point(LocationOffset.X, LocationOffset.Y - modvalue + _h);
            }
            else
            {
                _internal = false;
                LocationOffset = new Point(LocationOffset.X, LocationOffset.Y - modvalue);
            }
        }

        /// <summary>
        /// Places the children whose forward distance is under _wrapIndex after the selected one,
        /// and the others before it. For example, with 5 children, selection 1 and _wrapIndex 3,
        /// the order from left to right is 4, 0, 1, 2, 3.
        /// </summary>
        private void DoWrappingHorizontalLayout()
        {
            for (var i = 0; i < InternalChildren.Count; i++)
            {
                var child = InternalChildren[i];
                if (child != null)
                {
                    var vIndex = ComputeVritualIndex(i);

                    if (vIndex >= _wrapIndex)
                    {
                        int current;
                        if (i < SelectedIndex)
                        {
                            // Backward distance from the selection to this child, wrapping around
                            // the end. For example, child 4 with selection 1 and 5 children gives
                            // 1 + 5 - 4 = 2 slots to the left.
                            current = SelectedIndex - i;
                        }
                        else
                        {
                            current = SelectedIndex + (InternalChildren.Count - i);
                        }

                        child.Arrange(new Rect((LocationOffset.X + _offsetCenterPoint) - (current * _w), LocationOffset.Y, _w, _panelHeight));
                    }
                    else
                    {
                        child.Arrange(new Rect(LocationOffset.X + (vIndex * _w) + _offsetCenterPoint, LocationOffset.Y, _w, _panelHeight));
                    }
                }
            }
        }

        /// <summary>
        /// Centres the whole row and ignores LocationOffset. For example, a width of 600 with three
        /// items of 100 starts at 150.
        /// </summary>
        private void DoNonWrappingHorizontalLayout()
        {
            var x = _centerPoint - (InternalChildren.Count * _w * 0.5);
            for (var i = 0; i < InternalChildren.Count; i++)
            {
                var child = InternalChildren[i];
                if (child != null)
                {
                    child.Arrange(new Rect(x + (i * _w), 0, _w, _panelHeight));
                }
            }
        }

        /// <summary>
        /// Unlike the horizontal layout, it places a child above when its slot below would start
        /// beyond the panel's height.
        /// </summary>
        private void DoWrappingVerticalLayout()
        {
            for (var i = 0; i < InternalChildren.Count; i++)
            {
                var child = InternalChildren[i];
                if (child != null)
                {
                    var vIndex = ComputeVritualIndex(i);

                    // Example: with a height of 300, _h 100 and a centre offset of 100, vIndex 2
                    // gives 300, which stays below; vIndex 3 gives 400, which goes above.
                    if (((vIndex * _h) + _offsetCenterPoint) > _panelHeight)
                    {
                        int current;
                        if (i < SelectedIndex)
                        {
                            current = SelectedIndex - i;
                        }
                        else
                        {
                            current = SelectedIndex + (InternalChildren.Count - i);
                        }

                        child.Arrange(new Rect(LocationOffset.X, (LocationOffset.Y + _offsetCenterPoint) - (current * _h), _panelWidth, _h));
                    }
                    else
                    {
                        child.Arrange(new Rect(LocationOffset.X, LocationOffset.Y + (vIndex * _h) + _offsetCenterPoint, _panelWidth, _h));
                    }
                }
            }
        }

        /// <summary>
        /// Stacks the children from top to bottom, centred vertically as a group, and ignores
        /// LocationOffset.
        /// </summary>
        private void DoNonWrappingVerticalLayout()
        {
            var y = _centerPoint - (InternalChildren.Count * _h * 0.5);
            for (var i = 0; i < InternalChildren.Count; i++)
            {
                var child = InternalChildren[i];
                if (child != null)
                {
                    child.Arrange(new Rect(0, y + (i * _h), _panelWidth, _h));
                }
            }
        }

        /// <summary>
        /// Turns an outside change of SelectedIndex into a TargetOffset and restores the old index.
        /// The render loop then steps through the items one by one and lands on the new one.
        /// </summary>
        private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = d as DirectManipulationInfiniteStackPanel;
            var oldValue = (int)e.OldValue;
            var newValue = (int)e.NewValue;

            // Acts only when the layout wraps, the old value is a real in-range index, and the
            // change did not come from the panel itself.
            if (panel._wrapIndex > -1 && oldValue != -1 && oldValue < panel.InternalChildren.Count && oldValue != newValue && !panel._internal)
            {
                // Forward steps from the new index to the old one, used to pick the shorter
                // direction. For example, with 5 children and _wrapIndex 3, going from 1 to 2
                // gives 4, which is more than 3, so the target becomes +1 item and the index moves
                // forward. Going from 1 to 3 gives 3, so the target becomes -3 items and the index
                // steps back through 0 and 4.
                var offsetIndex = panel.ComputeVritualIndex(oldValue, newValue);

                switch (panel.Orientation)
                {
                    case Orientation.Horizontal:
                        {
                            if (panel._wrapIndex == -1)
                            {
                                panel.TargetOffset = new Point(panel.TargetOffset.X, panel.TargetOffset.Y);
                            }
                            else if (offsetIndex > panel._wrapIndex)
                            {
                                panel.TargetOffset = new Point(((panel.InternalChildren.Count - offsetIndex) * panel._w) + panel.TargetOffset.X, panel.TargetOffset.Y);
                            }
                            else
                            {
                                panel.TargetOffset = new Point((-offsetIndex * panel._w) + panel.TargetOffset.X, panel.TargetOffset.Y);
                            }
                            break;
                        }
                    case Orientation.Vertical:
                        {
                            if (panel._wrapIndex == -1)
                            {
                                panel.TargetOffset = new Point(panel.TargetOffset.X, panel.TargetOffset.Y);
                            }
                            else if (offsetIndex > panel._wrapIndex)
                            {
                                panel.TargetOffset = new Point(panel.TargetOffset.X, ((panel.InternalChildren.Count - offsetIndex) * panel._h) + panel.TargetOffset.Y);
                            }
                            else
                            {
                                panel.TargetOffset = new Point(panel.TargetOffset.X, (-offsetIndex * panel._h) + panel.TargetOffset.Y);
                            }
                            break;
                        }
                }

                // Setting the index back re-enters this callback, and _internal stops it there.
                panel._internal = true;
                panel.SelectedIndex = oldValue;

                if (!panel._handlerAssigned)
                {
                    panel._handlerAssigned = true;
                    CompositionTarget.Rendering += panel.CompositionTarget_RenderingHandler;
                }
            }
        }

        #endregion Internal Implementation

        #region IDirectManipulationPanel Members

        public void ScrollToTop()
        {
        }

        public void ScrollToBottom()
        {
        }

        #endregion
    }
}

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ixvevo.BRANEREX.UI.Controls
{
    /// <summary>
    /// Panel that stacks its children from the top and scrolls them vertically by mouse drag,
    /// easing to a stop frame by frame after release. The offset stays between the top and the
    /// bottom of the content.
    /// </summary>
    public class DirectManipulationStackPanel : Panel, IDirectManipulationPanel
    {
        #region Variables
        /// <summary>
        /// How far the content is scrolled up, and the height of the content and of the panel.
        /// </summary>
        private double _offset;
        protected double _extent;
        private double _viewport;
        private Point _startPosition;
        private Point _lastPosition;
        /// <summary>
        /// The distance still to glide after a release.
        /// </summary>
        private double _target;
        private double _speed;
        private bool _moved = false;
        private bool _isDragging = false;
        private bool _handlerAssigned;
        private EventHandler CompositionTarget_RenderingHandler;
        #endregion

        #region Properties

        public double Inertia
        {
            get { return (double)GetValue(InertiaProperty); }
            set { SetValue(InertiaProperty, value); }
        }

        public double MovementThreshold
        {
            get { return (double)GetValue(MovementThresholdProperty); }
            set { SetValue(MovementThresholdProperty, value); }
        }

        /// <summary>
        /// How far the content is scrolled up
        /// </summary>
        protected double Offset
        {
            get { return _offset; }
        }

        public static readonly DependencyProperty InertiaProperty =
        DependencyProperty.Register("Inertia", typeof(double),
        typeof(DirectManipulationStackPanel),
        new FrameworkPropertyMetadata(0.12));

        public static readonly DependencyProperty MovementThresholdProperty =
        DependencyProperty.Register("MovementThreshold", typeof(double),
        typeof(DirectManipulationStackPanel),
        new FrameworkPropertyMetadata(2.0));

        #endregion Properties

        #region Constructor

        public DirectManipulationStackPanel()
        {
            this.PreviewMouseLeftButtonDown += DirectManipulationStackPanel_MouseLeftButtonDown;
            this.PreviewMouseLeftButtonUp += DirectManipulationStackPanel_MouseLeftButtonUp;
            CompositionTarget_RenderingHandler = new EventHandler(CompositionTarget_Rendering);
            ClipToBounds = true;
            Background = new SolidColorBrush(Colors.Transparent);
        }

        #endregion Constructor

        #region Internal Implementation

        private void DirectManipulationStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!_isDragging)
            {
                _isDragging = true;
                _startPosition = _lastPosition = Mouse.GetPosition(this);
                _moved = false;
                _target = 0;
                AssignHandler();
            }
        }

        private void DirectManipulationStackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_isDragging)
            {
                _isDragging = false;

                if (IsMouseCaptured)
                {
                    Mouse.Capture(null);
                }

                // A drag glides on by ten times its last per-frame movement; a click doesn't move.
                _target = _moved ? _speed * 10 : 0;
            }
        }

        private void AssignHandler()
        {
            if (!_handlerAssigned)
            {
                _handlerAssigned = true;
                CompositionTarget.Rendering += CompositionTarget_RenderingHandler;
            }
        }

        /// <summary>
        /// Runs once per rendered frame. During a drag it follows the mouse; otherwise it glides the
        /// remaining distance by the fraction Inertia per frame.
        /// </summary>
        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            if (_isDragging)
            {
                var currentPosition = Mouse.GetPosition(this);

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
                    _speed = _lastPosition.Y - currentPosition.Y;
                    SetOffset(_offset + _speed);

                    if (!IsMouseCaptured)
                    {
                        Mouse.Capture(this);
                    }
                }

                _lastPosition = currentPosition;
            }
            else if (Math.Abs(_target) >= 0.1)
            {
                SetOffset(_offset + (_target * Inertia));
                _target -= _target * Inertia;
            }
            else
            {
                _target = 0;
                _handlerAssigned = false;
                CompositionTarget.Rendering -= CompositionTarget_RenderingHandler;
            }
        }

        /// <summary>
        /// Scrolls to the given offset, kept between the top and the bottom of the content
        /// </summary>
        private void SetOffset(double offset)
        {
            _offset = Math.Max(0, Math.Min(offset, _extent - _viewport));
            InvalidateArrange();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            double width = 0;
            _extent = 0;

            foreach (UIElement element in InternalChildren)
            {
                element.Measure(new Size(availableSize.Width, double.PositiveInfinity));
                width = Math.Max(width, element.DesiredSize.Width);
                _extent += element.DesiredSize.Height;
            }

            return new Size(double.IsInfinity(availableSize.Width) ? width : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? _extent : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _viewport = finalSize.Height;
            _offset = Math.Max(0, Math.Min(_offset, _extent - _viewport));

            double y = -_offset;
            foreach (UIElement element in InternalChildren)
            {
                element.Arrange(new Rect(0, y, finalSize.Width, element.DesiredSize.Height));
                y += element.DesiredSize.Height;
            }
            return finalSize;
        }

        #endregion Internal Implementation

        #region Methods

        /// <summary>
        /// Scrolls the content so that the given position is at the top
        /// </summary>
        public void ScrollToPosition(double position)
        {
            _target = 0;
            // Items just added to the list are measured in the next layout pass, whose arrange
            // keeps the offset in range.
            _offset = position;
            InvalidateArrange();
        }

        /// <summary>
        /// Sets the DataContext of the panel to null
        /// </summary>
        public void DetachContent()
        {
            this.DataContext = null;
        }

        #endregion

        #region IDirectManipulationPanel Members

        public void ScrollToTop()
        {
            ScrollToPosition(0);
        }

        public void ScrollToBottom()
        {
            ScrollToPosition(_extent);
        }

        #endregion
    }
}

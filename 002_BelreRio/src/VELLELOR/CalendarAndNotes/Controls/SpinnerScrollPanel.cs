/*
 * Turns vertical mouse drags and clicks into a scrolling column of SpinnerItem children that can
 * wrap around, where one ScrollTop offset sets every item's position and the selected index. A
 * left-button press captures the mouse and hooks CompositionTarget.Rendering so each frame moves
 * ScrollTop by the pointer's travel. Release unhooks it, picks a target offset rounded to a whole
 * item, and hooks it again to ease toward that target. The selected row is drawn three item
 * heights below the top, so index and offset convert as index = ScrollTop / ItemHeight + 3, here
 * and in the converter.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LorvoVan.Common;

namespace VELLELOR.CalendarAndNotes.Controls
{
    /// <summary>
    /// SpinnerScrollPanel's purpose is to create a tumbling animated effect.
    /// Items are stacked vertically and scroll past a centered selection, optionally wrapping around.
    /// </summary>
    internal class SpinnerScrollPanel : Panel
    {
        public delegate void SpinnerItemSelected();
        /// <summary>
        /// Raised when a throw slows below one pixel per frame or is stopped, at most once between
        /// two drags because IsTimeNotificationSent gates it.
        /// </summary>
        public event SpinnerStopped onSpinnerStopped;
        /// <summary>
        /// Raised from startThrowing when a press handled as a click (no movement) lands on the
        /// item that is already selected.
        /// </summary>
        public event SpinnerItemSelected onSpinnerItemSelected;

        public delegate void SpinnerStopped();

        /// <summary>
        /// Height that the item will be scrolling past on.
        /// </summary>
        public double ItemHeight
        {
            // Vertical space each item is arranged in and the step that ScrollTop snaps to;
            // defaults to 50.
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        /// <summary>
        /// Whether the panel is infinite panel (wraps around instead of stopping at constraints).
        /// </summary>
        public bool Wrap
        {
            // When true, items past the last one continue from the first; when false, throw
            // targets are clamped and any overscroll shows damped to a tenth.
            get { return (bool)GetValue(WrapProperty); }
            set { SetValue(WrapProperty, value); }
        }

        /// <summary>
        /// Which item is selected?
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                // With ItemHeight 50 and ScrollTop 100 this gives (100 + 150) / 50 = 5, rounding
                // to the nearest row while the list sits between positions.
                int index = (int)Math.Round((this.ScrollTop + this.ItemHeight * 3) / this.ItemHeight);
                // Negative results are shifted up by whole turns of the list until they are
                // non-negative, so -2 with 5 children becomes 3. An empty panel, or -1 set as "no
                // selection", is left alone.
                while (index < 0 && this.Children.Count > 0 && (int)GetValue(SelectedIndexProperty) != -1)
                {
                    index += this.Children.Count;
                }
                if (this.Children.Count > 0)
                {
                    // Folds indexes past the end back in, so 12 with 10 children becomes 2.
                    index = index % this.Children.Count;
                }
                // Writes a trace line on every read, which includes once per child in each arrange
                // pass.
                Trace.WriteLine("Selected Index " + index);
                return index;
            }
            set
            {
                // Inverse of the getter: index 5 with ItemHeight 50 gives ScrollTop 100.
                this.ScrollTop = (value - 3) * this.ItemHeight;
                if (value != -1 && this.Children.Count != 0)
                {
                    this.Children[value].SetValue(SpinnerItem.IsCenteredProperty, true);
                }
                this.SetValue(SelectedIndexProperty, value);
                // Re-reads the index derived from the new ScrollTop, which differs from value when
                // value is past the end (12 with 10 children reads back as 2), and centers that
                // child too.
                if (SelectedIndex != -1)
                {
                    InternalChildren[SelectedIndex].SetValue(SpinnerItem.IsCenteredProperty, true);
                }
            }
        }

        /// <summary>
        /// Pixel offset of the item list; dragging adds to it freely, so it can go negative or past
        /// the list, and getItemPosition and SelectedIndex fold it back.
        /// </summary>
        public double ScrollTop
        {
            get { return (double)GetValue(ScrollTopProperty); }
            set { SetValue(ScrollTopProperty, value); }
        }

        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register("ItemHeight", typeof(double), typeof(SpinnerScrollPanel), new PropertyMetadata(50d));

        public static readonly DependencyProperty WrapProperty =
            DependencyProperty.Register("Wrap", typeof(bool), typeof(SpinnerScrollPanel), new PropertyMetadata(true));

        /// <summary>
        /// The stored value is written by the setter; the getter derives the index from ScrollTop
        /// and reads this only to see whether -1 was stored.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(SpinnerScrollPanel), new FrameworkPropertyMetadata
            {
                DefaultValue = 0,
                AffectsArrange = true
            });

        /// <summary>
        /// AffectsArrange makes each frame's change to ScrollTop re-run ArrangeOverride, which is
        /// how the motion becomes visible.
        /// </summary>
        public static readonly DependencyProperty ScrollTopProperty =
         DependencyProperty.Register("ScrollTop", typeof(double), typeof(SpinnerScrollPanel), new FrameworkPropertyMetadata
            {
                DefaultValue = 0d,
                AffectsArrange = true
            });

        #region Member Fields

        /// <summary>
        /// Item under the pointer at press time, or the neighbour chosen by ScrollToSingleClick;
        /// startThrowing moves toward it when the press involved no movement.
        /// </summary>
        private SpinnerItem _clickSource = null;
        private double _lastPosition;
        /// <summary>
        /// ScrollTop value that a throw eases toward; it keeps its previous value when
        /// startThrowing sets no new target.
        /// </summary>
        private double _targetPosition;
        /// <summary>
        /// Pixels per frame: pointer travel while dragging and a tenth of the remaining distance
        /// while throwing; its last value decides how startThrowing picks the target.
        /// </summary>
        private double _speed;
        private bool _isDragging;
        /// <summary>
        /// Set once any frame of the current drag moved the pointer; false means the release is
        /// handled as a click.
        /// </summary>
        private bool _moved;
        private bool _isThrowing;
        /// <summary>
        /// Kept as one delegate instance so the same handler can be removed from
        /// CompositionTarget.Rendering after being added.
        /// </summary>
        private EventHandler CompositionTarget_RenderingHandler;

        public bool IsTimeNotificationSent = false;    // Used to indicate that the time selected is sent; reset when dragging is started.
#endregion

#region Init/Uninit
        /// <summary>
        /// Constructor
        /// </summary>
        public SpinnerScrollPanel()
            : base()
        {
            // A transparent brush, unlike a null background, makes the empty parts of the panel
            // hit-testable, so presses between items still start a drag.
            this.Background = Brushes.Transparent;
            this.CompositionTarget_RenderingHandler = new EventHandler(CompositionTarget_Rendering);
            // Preview events let the panel see the press and release before child items handle
            // them.
            this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(SpinnerScrollPanel_PreviewMouseLeftButtonDown);
            this.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(SpinnerScrollPanel_PreviewMouseLeftButtonUp);
        }
#endregion

#region Mouse Event Handling
        void SpinnerScrollPanel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Null when the press lands on something other than a SpinnerItem, so a press without
            // movement then sets no new target.
            this._clickSource = e.Source as SpinnerItem;
            this.startDragging();
        }

        /// <summary>
        /// Because the mouse is captured while dragging, this release arrives even when the pointer
        /// is off the panel.
        /// </summary>
        void SpinnerScrollPanel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.stopDragging();
        }

        /// <summary>
        /// This resets the underlying state of the panel.
        /// </summary>
        public void Reset()
        {
            // Ending the drag starts a throw, which stopThrowing ends at once, so ScrollTop stays
            // where it is without snapping and onSpinnerStopped may fire.
            this.stopDragging();
            this.stopThrowing();
        }

        void SpinnerScrollPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this._clickSource = e.Source as SpinnerItem;
            this.startDragging();
        }

        void SpinnerScrollPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.stopDragging();
        }
#endregion

#region Mouse Dragging operations
        /// <summary>
        /// This is where the scrolling begins to be controlled by mouse position and throwing logic breaks.
        /// </summary>
        private void startDragging()
        {
            try
            {
                if (!this._isDragging)
                {
                    // Grabbing the list mid-throw halts the animation and unhooks its frame
                    // handler before the drag hooks it again, so only one subscription is active.
                    this.stopThrowing();

                    this._isDragging = true;
                    this.IsTimeNotificationSent = false;  //Sending of notification for time selection is made to false only when dragging starts

                    // Baseline for the first frame's speed, so the press itself does not move the
                    // list.
                    this._lastPosition = Mouse.GetPosition(this).Y;
                    this._moved = false;
                    if (!this.IsMouseCaptured)
                    {
                        Mouse.Capture(this);
                    }
                    CompositionTarget.Rendering += this.CompositionTarget_RenderingHandler;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This is where the scrolling begins to set the target location that will then be targeted by throwing.
        /// </summary>
        private void stopDragging()
        {
            try
            {
                if (this._isDragging)
                {
                    this._isDragging = false;
                    if (this.IsMouseCaptured)
                    {
                        Mouse.Capture(null);
                    }
                    // Unhooked before startThrowing hooks the same handler again, so the frame
                    // callback never runs twice per frame.
                    CompositionTarget.Rendering -= this.CompositionTarget_RenderingHandler;
                    this.startThrowing();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
#endregion

#region Click on an item and move to it
        /// <summary>
        /// Simulate a single click on an adjacent item.  Imitates start/stop dragging; the target item is set between the two calls.
        /// </summary>
        /// <param name="increment">item increment to use from selected index.  ie. -1 processes it as previous item</param>
        public void ScrollToSingleClick(int increment)
        {
            try
            {
                // Starting a drag resets _moved, and no frame can run before stopDragging in this
                // synchronous sequence, so the throw treats it as a click on _clickSource.
                this.startDragging();

                int i = this.SelectedIndex + increment;
                // Stepping before the first item goes to the last and past the last goes to the
                // first, so -1 from index 0 with 10 children gives 9.
                if (i < 0)
                    i = InternalChildren.Count - 1;
                if (i >= InternalChildren.Count)
                    i = 0;

                this._clickSource = (SpinnerItem)InternalChildren[i];

                this.stopDragging();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
#endregion

#region Throwing
        private void startThrowing()
        {
            try
            {
                if (!this._isThrowing)
                {
                    // Fast release projects ten frames of travel and rounds to a whole item:
                    // ScrollTop 120, speed 8 and ItemHeight 50 give 50 × round(200 / 50) = 200.
                    if (Math.Abs(this._speed) > 1)
                    {
                        // decide new target position, round to one item
                        this._targetPosition = this.ItemHeight * Math.Round((this.ScrollTop + this._speed * 10) / this.ItemHeight);
                    }
                    else if (this._moved)
                    {
                        // Slow release after moving snaps in the direction of the last movement:
                        // ScrollTop 120 goes to 100 with negative speed, to 150 with positive
                        // speed, and rounds when speed is zero.
                        if (Math.Sign(this._speed) == -1)
                        {
                            this._targetPosition = this.ItemHeight * Math.Floor(this.ScrollTop / this.ItemHeight);
                        }
                        else if (Math.Sign(this._speed) == 1)
                        {
                            this._targetPosition = this.ItemHeight * Math.Ceiling(this.ScrollTop / this.ItemHeight);
                        }
                        else
                        {
                            this._targetPosition = this.ItemHeight * Math.Round(this.ScrollTop / this.ItemHeight);
                        }
                    }
                    else
                    {
                        if (_clickSource != null)
                        {
                            int _clickSourceIndex = this._clickSource.Index;

                            // A click on the item already selected reports a selection, then still
                            // goes through the targeting below.
                            if (this._clickSource.Index == this.SelectedIndex && this.onSpinnerItemSelected != null)
                            {
                                this.onSpinnerItemSelected();
                            }

                            // rotate items around so that clicked item ends up adjacent to selected item
                            this.ScrollTop = this.ItemHeight * (this.SelectedIndex - 3);

                            // ScrollTop was just reset to the unfolded offset of the current
                            // selection, so a clicked item within three rows targets the offset
                            // that selects it: selected 5 and clicked 7 with ItemHeight 50 move
                            // from 100 to 200.
                            if (_clickSourceIndex >= this.SelectedIndex - 3 && _clickSourceIndex <= this.SelectedIndex + 3)
                            {
                                this._targetPosition = this.ItemHeight * (_clickSourceIndex - 3);
                            }
                            else if (_clickSourceIndex == 0)
                            {
                                this._targetPosition = this.ItemHeight * this.SelectedIndex;
                            }
                            else if (_clickSourceIndex == this.Children.Count - 1)
                            {
                                this._targetPosition = this.ItemHeight * (this.SelectedIndex - 1);
                            }

                            // With the first item selected and one of the last three clicked, the
                            // target turns the list backwards across the wrap: 10 children and
                            // clicked 9 give -(150 + 50) = -200, which SelectedIndex reads as -1,
                            // shifted to 9, when ItemHeight is 50.
                            if (SelectedIndex == 0 && _clickSourceIndex >= Children.Count - 3 && _clickSourceIndex <= Children.Count)
                            {
                                this._targetPosition = -(150 + 50 * (Children.Count - _clickSourceIndex));
                            }
                        }
                    }
                    // Without wrapping, the target is held between -ItemHeight and ItemHeight ×
                    // (Count - 2); with 10 children and ItemHeight 50 that is -50 to 400.
                    if (!this.Wrap)
                    {
                        if (this._targetPosition < -this.ItemHeight)
                        {
                            this._targetPosition = -this.ItemHeight;
                        }
                        if (this._targetPosition > this.ItemHeight * (this.Children.Count - 2))
                        {
                            this._targetPosition = this.ItemHeight * (this.Children.Count - 2);
                        }
                    }

                    // start throwing
                    this._isThrowing = true;
                    CompositionTarget.Rendering += this.CompositionTarget_RenderingHandler;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        private void stopThrowing()
        {
            try
            {
                if (this._isThrowing)
                {
                    this._isThrowing = false;

                    //The events onSpinnerStopped is sent only once.
                    if (this.onSpinnerStopped != null && this.IsTimeNotificationSent == false)
                    {
                        // startDragging clears IsTimeNotificationSent, and the frame loop may
                        // already have sent this once speed fell below one, so a stopped throw
                        // does not notify twice.
                        this.onSpinnerStopped();
                        this.IsTimeNotificationSent = true;
                    }

                    CompositionTarget.Rendering -= this.CompositionTarget_RenderingHandler;
                    // Marks the item now on the selection row centered, since ArrangeOverride only
                    // ever clears the flag.
                    if (SelectedIndex != -1)
                    {
                        InternalChildren[SelectedIndex].SetValue(SpinnerItem.IsCenteredProperty, true);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        #region Repaint for Animation

        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            try
            {
                if (this._isDragging)
                {
                    double pos = Mouse.GetPosition(this).Y;
                    // Pointer moving up gives positive speed and raises ScrollTop, which moves
                    // every item up with it.
                    this._speed = this._lastPosition - pos;
                    this.ScrollTop += this._speed;
                    if (this._speed != 0)
                    {
                        this._moved = true;
                    }
                    this._lastPosition = pos;
                }
                else if (this._isThrowing)
                {
                    // Each frame covers a tenth of the remaining distance: 100 pixels away moves
                    // 10, then 9, then 8.1, an exponential ease that never arrives on its own.
                    this._speed = (this._targetPosition - this.ScrollTop) * 0.1;
                    this.ScrollTop += this._speed;
                    // Under one pixel per frame, less than 10 pixels remain, so the selection is
                    // settled enough to notify and center while easing continues.
                    if (Math.Abs(this._speed) < 1)
                    {
                        //The events onSpinnerStopped is sent only once.
                        if (this.onSpinnerStopped != null && this.IsTimeNotificationSent == false)
                        {
                            this.onSpinnerStopped();
                            this.IsTimeNotificationSent = true;
                        }
                        if (SelectedIndex != -1)
                        {
                            InternalChildren[SelectedIndex].SetValue(SpinnerItem.IsCenteredProperty, true);
                        }
                    }

                    // Below 0.001, less than 0.01 pixels remain; ScrollTop is set exactly to the
                    // target before the loop is unhooked.
                    if (Math.Abs(this._speed) < 0.001)
                    {
                        this.ScrollTop = this._targetPosition;
                        this.stopThrowing();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

#region Layout Code
        protected override Size MeasureOverride(Size availableSize)
        {
            double maxWidth = 0;
            double maxHeight = 0;
            // Desired size is the widest item by the sum of all item heights; children that are
            // not SpinnerItem are neither measured nor counted.
            for (int i = 0; i < this.InternalChildren.Count; i++)
            {
                SpinnerItem child = this.InternalChildren[i] as SpinnerItem;
                if (child != null)
                {

                    // Each item is offered the whole available size rather than ItemHeight, so
                    // measured heights can differ from the height used in arrange.
                    child.Measure(availableSize);
                    if (child.DesiredSize.Width > maxWidth)
                    {
                        maxWidth = child.DesiredSize.Width;
                    }
                    maxHeight += child.DesiredSize.Height;
                }
            }
            return new Size(maxWidth, maxHeight);
        }

        //This is where all the Arranging happens.  Once the draw happens and this is finished, the renderer draws according to normal sizing and coloring conditions.
        protected override Size ArrangeOverride(Size finalSize)
        {
            for (int i = 0; i < this.InternalChildren.Count; i++)
            {
                SpinnerItem child = this.InternalChildren[i] as SpinnerItem;
                if (child != null)
                {
                    // Only unselected items are cleared here; the selected one is marked centered
                    // by the SelectedIndex setter, stopThrowing and the frame loop.
                    if (i != this.SelectedIndex)
                    {
                        child.IsCentered = false;
                    }
                    double position = getItemPosition(child);
                    // Each item is ItemHeight tall and full panel width at an offset from the
                    // shared ScrollTop, so many land outside the panel bounds.
                    child.Arrange(new Rect(0, position, finalSize.Width, this.ItemHeight));
                }
            }
            return finalSize;
        }

        private double getItemPosition(SpinnerItem child)
        {
            double position;
            if (this.Wrap)
            {
                position = this.ScrollTop;

                // The offset is taken relative to one row above the top and folded into one full
                // turn of the list, so each item lands between -ItemHeight and ItemHeight × (Count
                // - 1).
                double diff = (child.Index * this.ItemHeight) - position;
                diff += this.ItemHeight;
                // With ItemHeight 50, 10 children and ScrollTop 100, item 0 gives -50, raised to
                // 450, less 50 is 400, just after item 9 at 350.
                while (diff < 0)
                {
                    diff += this.ItemHeight * (this.Children.Count);
                }
                diff %= this.ItemHeight * (this.Children.Count);
                diff -= this.ItemHeight;

                return diff;
            }
            else
            {
                double top = this.ScrollTop;

                // Past the limits only a tenth of the overshoot shows, a rubber-band look:
                // ScrollTop -150 with ItemHeight 50 gives (-150 + 50) × 0.1 - 50 = -60.
                if (top < -this.ItemHeight)
                {
                    top = (this.ScrollTop + this.ItemHeight) * 0.1 - this.ItemHeight;
                }
                if (top > this.ItemHeight * (this.Children.Count - 2))
                {
                    top = (this.ScrollTop - this.ItemHeight * (this.Children.Count - 2)) * 0.1 + this.ItemHeight * (this.Children.Count - 2);
                }
                // With top 0 and ItemHeight 50, index 3 lands at 150, the selection row.
                position = (child.Index * this.ItemHeight) - top;

                return position;
            }
        }

#endregion
    }

    /// <summary>
    /// Helper classs called when UI element gets a drag area; this is the most direct way to convert between the scroll top and index
    /// </summary>
    public class SelectedIndexScrollTopConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Uses the same formula as the SelectedIndex setter; the ConverterParameter must be the
        /// SpinnerScrollPanel whose ItemHeight gives the step, so index 4 with ItemHeight 50 gives
        /// 50.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double itemHeight = ((SpinnerScrollPanel)parameter).ItemHeight;
            int selectedIndex = (int)value;

            double result = (selectedIndex - 3) * itemHeight;

            // Set the centered effect when the index is set so that tap events
            //  show a smooth visual move to the centered item that was clicked on.
            SpinnerScrollPanel ssr = (SpinnerScrollPanel)parameter;
            if (ssr != null && selectedIndex != -1 && ssr.Children.Count != 0)
            {
                ssr.Children[selectedIndex].SetValue(SpinnerItem.IsCenteredProperty, true);
            }

            return result;
        }

        /// <summary>
        /// Uses the same formula as the SelectedIndex getter without its -1 check: ScrollTop -200
        /// with ItemHeight 50 and 10 children gives round(-50 / 50) = -1, shifted to 9.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double itemHeight = ((SpinnerScrollPanel)parameter).ItemHeight;
            int childrenCount = ((SpinnerScrollPanel)parameter).Children.Count;
            double scrollTop = (double)value;

            int result = (int)Math.Round((scrollTop + itemHeight * 3) / itemHeight);
            while (result < 0)
            {
                result += childrenCount;
            }
            result = result % childrenCount;
            return result;
        }
    }
}

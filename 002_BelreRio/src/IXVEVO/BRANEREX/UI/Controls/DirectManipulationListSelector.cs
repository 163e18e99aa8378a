/*
 * Presents items in ListBoxItem containers and tracks one selection through the SelectedIndex
 * dependency property, whose change callback marks the matching realized container, copies its
 * content into SelectedItem and raises the bubbling SelectionChanged event. The mouse wheel steps
 * the index by one, optionally wrapping at either end. A left press records the item under the
 * pointer and subscribes to CompositionTarget.Rendering, which checks each frame whether the
 * pointer has moved beyond MovementThreshold. A release without such movement counts as a click,
 * raising ItemReSelected and ItemSelected and then setting the index. Scrolling helpers act on the
 * template part named ItemHolder.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Automation.Peers;
using System.Windows.Markup;

namespace ixvevo.BRANEREX.UI.Controls
{
    public class DirectManipulationListSelector : ItemsControl
    {
        /// <summary>
        /// Defaults to false; when true, scrolling the wheel past the first or last item jumps to
        /// the opposite end instead of staying put.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexChangeWrapsProperty =
            DependencyProperty.Register("SelectedIndexChangeWraps", typeof(bool), typeof(DirectManipulationListSelector), new FrameworkPropertyMetadata(false));

        public bool SelectedIndexChangeWraps
        {
            get { return (bool)GetValue(SelectedIndexChangeWrapsProperty); }
            set { SetValue(SelectedIndexChangeWrapsProperty, value); }
        }
        /// <summary>
        /// Largest distance the pointer may travel on either axis, measured relative to this
        /// control, between press and release for the release still to count as a click; defaults
        /// to 2.0.
        /// </summary>
        public static readonly DependencyProperty MovementThresholdProperty = DependencyProperty.Register("MovementThreshold", typeof(double), typeof(DirectManipulationListSelector), new FrameworkPropertyMetadata(2.0));

        public double MovementThreshold
        {
            get { return (double)GetValue(MovementThresholdProperty); }
            set { SetValue(MovementThresholdProperty, value); }
        }
        /// <summary>
        /// Written by SetSelectedIndex from the selected container's content; it has no change
        /// callback, so assigning it directly does not move SelectedIndex.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(DirectManipulationListSelector));


        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Defaults to -1, meaning no selection. WPF runs the callback only when the value actually
        /// changes, so assigning the current index raises no SelectionChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(DirectManipulationListSelector),
                new FrameworkPropertyMetadata(-1, OnSelectedIndexChanged));

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DirectManipulationListSelector)d).SetSelectedIndex();
        }

        /// <summary>
        /// Pointer position at the last left press, compared against the current position on every
        /// rendered frame.
        /// </summary>
        private Point _startPosition;
        /// <summary>
        /// Becomes true once the threshold is exceeded and stays true until the next press or
        /// ReleaseTargetRendering.
        /// </summary>
        private bool _moved;
        /// <summary>
        /// Data item resolved at press time, or null when the press was not on an item, in which
        /// case the release selects nothing.
        /// </summary>
        private object _potentialSelectedItem = null;
        /// <summary>
        /// Set by the wheel and click paths just before they change SelectedIndex, and reported in
        /// SelectionChanged. It is reset to Undefined when that event is raised, so a change made
        /// directly through SelectedIndex reports Undefined.
        /// </summary>
        private UserInputType _userInputType = UserInputType.Undefined;

        // EventHandler for the CompositionTarget.Rendering Event
        private EventHandler CompositionTarget_RenderingHandler;

        /// <summary>
        /// Both lists are created empty in the Loaded handler, so SelectedItems returns null until
        /// the control has loaded once.
        /// </summary>
        private List<ListBoxItem> _lstSelectedItems;
        private List<int> _lstSelectedIndexes;

        public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
        public delegate void ItemSelectedEventHandler(object sender, ItemSelectedEventArgs e);
        public delegate void ItemReSelectedEventHandler(object sender, ItemReSelectedEventArgs e);

        /// <summary>
        /// Routed event is raised when the Selected Item is changed.
        /// </summary>
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(DirectManipulationListSelector));


        /// <summary>
        /// Routed event is raised when the item in ListSelector is selected with left-mouse button
        /// </summary>
        public static readonly RoutedEvent ItemSelectedEvent = EventManager.RegisterRoutedEvent("ItemSelected", RoutingStrategy.Bubble, typeof(ItemSelectedEventHandler), typeof(DirectManipulationListSelector));


        /// <summary>
        /// Routed event is raised when the already selected item in ListSelector is selected with left-mouse button again
        /// </summary>
        public static readonly RoutedEvent ItemReSelectedEvent = EventManager.RegisterRoutedEvent("ItemReSelected", RoutingStrategy.Bubble, typeof(ItemReSelectedEventHandler), typeof(DirectManipulationListSelector));


        /// <summary>
        /// Constructor for new DirectManipulationListSelector
        /// </summary>  
        public DirectManipulationListSelector()
            : base()
        {
            // Preview (tunnelling) events let the control see the press and release before the
            // item containers handle them.
            PreviewMouseLeftButtonDown += new MouseButtonEventHandler(DirectManipulationListSelector_MouseLeftButtonDown);
            PreviewMouseLeftButtonUp += new MouseButtonEventHandler(DirectManipulationListSelector_MouseLeftButtonUp);
            MouseWheel += new MouseWheelEventHandler(DirectManipulationListSelector_MouseWheel);
            // The delegate is kept in a field so the same instance can be removed from the static
            // CompositionTarget.Rendering event later.
            CompositionTarget_RenderingHandler = new EventHandler(CompositionTarget_Rendering);
            this.Loaded += new RoutedEventHandler(DirectManipulationListSelector_Loaded);
            // A static event holds a reference to its subscriber, so unloading detaches the
            // per-frame handler.
            this.Unloaded += (s, e) => ReleaseTargetRendering();
        }

        /// <summary>
        /// Reapplies the current SelectedIndex on load, because an index set before the containers
        /// were generated found no container to mark.
        /// </summary>
        void DirectManipulationListSelector_Loaded(object sender, RoutedEventArgs e)
        {
            _lstSelectedItems = new List<ListBoxItem>();
            _lstSelectedIndexes = new List<int>();
            SetSelectedIndex();
        }


        /// <summary>
        /// A positive delta moves the selection up one item and a negative delta moves it down one.
        /// For example, with 5 items at index 4, scrolling down goes to 0 when wrapping and
        /// otherwise reassigns 4, which changes nothing. With no selection (-1), scrolling down
        /// selects 0, while scrolling up selects the last item when wrapping and 0 otherwise.
        /// </summary>
        void DirectManipulationListSelector_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (SelectedIndex > 0)
                {
                    SelectedIndexAdd(-1, UserInputType.MouseWheel);
                }
                else if (SelectedIndexChangeWraps)
                {
                    SetSelectedIndex(Items.Count - 1, UserInputType.MouseWheel);
                }
                else
                {
                    SetSelectedIndex(0, UserInputType.MouseWheel);
                }
            }
            else if (e.Delta < 0)
            {
                if (SelectedIndex < Items.Count - 1)
                {
                    SelectedIndexAdd(1, UserInputType.MouseWheel);
                }
                else if (SelectedIndexChangeWraps)
                {
                    SetSelectedIndex(0, UserInputType.MouseWheel);
                }
                else
                {
                    SetSelectedIndex(Items.Count - 1, UserInputType.MouseWheel);
                }
            }
        }
        /// <summary>
        /// Both helpers record the input type before assigning, because the assignment
        /// synchronously runs SetSelectedIndex, which reads that field.
        /// </summary>
        void SelectedIndexAdd(int delta, UserInputType userInputType)
        {
            _userInputType = userInputType;
            SelectedIndex += delta;
        }
        void SetSelectedIndex(int value, UserInputType userInputType)
        {
            _userInputType = userInputType;
            SelectedIndex = value;
        }
        /// <summary>
        /// Resolves the pressed data item in three ways. If the source is a ListBoxItem, that
        /// element is used directly. Otherwise the source is treated as a data item and its
        /// container is looked up. Failing that, the templated parent of the original source is
        /// used: a ContentPresenter or ListBoxItem, whose Content is taken.
        /// </summary>
        void DirectManipulationListSelector_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            if (IsItemItsOwnContainerOverride(e.Source))
            {
                _potentialSelectedItem = e.Source;

            }
            else
            {
                {
                    Object EventSource = ItemContainerGenerator.ContainerFromItem(e.Source);
                    // GetType() is compared for an exact match, so a subclass of ListBoxItem or
                    // ContentPresenter does not satisfy these checks.
                    if (EventSource != null && EventSource.GetType() == typeof(ListBoxItem))
                        _potentialSelectedItem = ((ListBoxItem)EventSource).Content;
                    else
                    {
                        EventSource = ((FrameworkElement)e.OriginalSource).TemplatedParent;
                        if (EventSource != null && EventSource.GetType() == typeof(ContentPresenter))
                            _potentialSelectedItem = ((ContentPresenter)EventSource).Content;
                        else if (EventSource != null && EventSource.GetType() == typeof(ListBoxItem))
                            _potentialSelectedItem = ((ListBoxItem)EventSource).Content;
                        else
                            _potentialSelectedItem = null;
                    }
                }
            }
            // Resets movement tracking for this press; the rendering handler then compares each
            // frame against this starting point.
            _startPosition = Mouse.GetPosition(this);
            _moved = false;
            // Each press removes any earlier subscription before adding the handler once, so a
            // release missed outside the control never leaves more than one subscription.
            CompositionTarget.Rendering -= CompositionTarget_RenderingHandler;
            CompositionTarget.Rendering += CompositionTarget_RenderingHandler;
        }

        /// <summary>
        ///This method is called to set the DataContext of the StackPanel to null
        /// </summary>
        public void DetachStackPanelContent()
        {
            // Both detach methods look up the template part ItemHolder with FindName and cast it
            // with as, so they depend on the applied template supplying that exact panel type.
            var stackPanel = this.Template.FindName("ItemHolder", this) as DirectManipulationStackPanel;
            stackPanel.DetachContent();
        }

        /// <summary>
        ///This method is called to set the DataContext of the WrapPanel to null
        /// </summary>
        public void DetachWrapPanelContent()
        {
            var wrapPanel = this.Template.FindName("ItemHolder", this) as DirectManipulationWrapPanel;
            wrapPanel.DetachContent();
        }

        /// <summary>
        /// Treats the release as a click only when the pointer stayed within the threshold and a
        /// data item was pressed. ItemReSelected fires first if the item is already selected, then
        /// ItemSelected always fires, and only after that is the index set, so ItemSelected
        /// handlers still see the previous SelectedIndex. Clicking the already selected index 2
        /// raises both item events but no SelectionChanged, since the value does not change.
        /// </summary>
        void DirectManipulationListSelector_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!_moved && _potentialSelectedItem != null)
            {
                // Returns -1 if the pressed item is no longer in Items, in which case no event is
                // raised.
                int selected = Items.IndexOf(_potentialSelectedItem);
                if (selected >= 0)
                {
                    if (SelectedIndex == selected)
                    {
                        ItemReSelectedEventArgs ReSelected = new ItemReSelectedEventArgs(ItemReSelectedEvent, _potentialSelectedItem);
                        ReSelected.Source = this;
                        RaiseEvent(ReSelected);
                    }
                    ItemSelectedEventArgs selectedItem = new ItemSelectedEventArgs(ItemSelectedEvent, _potentialSelectedItem);
                    selectedItem.Source = this;
                    RaiseEvent(selectedItem);
                    SetSelectedIndex(selected, UserInputType.MouseLeftButtonUp);
                }
            }
            // Unsubscribes on every release, whether or not it was a click, so per-frame tracking
            // runs only while the button is held over the control.
            CompositionTarget.Rendering -= CompositionTarget_RenderingHandler;

        }


        /// <summary>
        /// Every generated container is a ListBoxItem, which the cast in SetSelectedIndex relies
        /// on.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ListBoxItem();
        }


        /// <summary>
        /// Items that are already ListBoxItems are shown as they are, without being wrapped in a
        /// new container.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ListBoxItem;
        }


        /// <summary>
        /// Each axis is checked separately rather than by straight-line distance. With a threshold
        /// of 2, a move of (1.5, 2.5) counts as moved because Y exceeds 2, while (1.9, 1.9) does
        /// not.
        /// </summary>
        void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            Point position = Mouse.GetPosition(this);

            if ((Math.Abs((_startPosition - position).X) > MovementThreshold) ||
                (Math.Abs((_startPosition - position).Y) > MovementThreshold))
            {
                _moved = true;
            }
        }
        /// <summary>
        ///This method is to provide the index of the received Item
        /// </summary>
        /// <param name="Item"></param>
        public int IndexOf(object Item)
        {
            int selected = 0;
            for (; selected < Items.Count; selected++)
            {
                if (Items[selected] == Item)
                {
                    return selected;
                }
            }

            return -1;
        }

        /// <summary>
        /// Visits every index, but only realized containers take part. The container at
        /// SelectedIndex is marked selected, and all others have IsSelected cleared. If
        /// SelectedIndex is -1, out of range or not realized, every realized container is cleared,
        /// SelectedItem keeps its old value, no event fires and the recorded input type is kept.
        /// </summary>
        void SetSelectedIndex()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                ListBoxItem item = (ListBoxItem)ItemContainerGenerator.ContainerFromIndex(i);

                if (item != null)
                {
                    if (i == SelectedIndex)
                    {
                        SelectedItem = item.Content;
                        item.IsSelected = true;
                        SelectionChangedEventArgs selectionChangedEvent = new SelectionChangedEventArgs(SelectionChangedEvent, SelectedItem, _userInputType);
                        // Reset before raising the event, so a selection change made from inside a
                        // handler reports Undefined rather than inheriting the original input
                        // type.
                        _userInputType = UserInputType.Undefined;
                        selectionChangedEvent.Source = this;
                        this.RaiseEvent(selectionChangedEvent);
                    }
                    else
                    {
                        if (item.IsSelected)
                            item.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Adding the SelectionChanged Event handler
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged
        {
            // The CLR event accessors store handlers on the routed event, so handlers added with
            // += and handlers added through AddHandler share one list.
            add
            {
                AddHandler(SelectionChangedEvent, value);
            }
            remove
            {
                RemoveHandler(SelectionChangedEvent, value);
            }
        }


        /// <summary>
        /// Adding the ItemSelected Event handler
        /// </summary>
        public event ItemSelectedEventHandler ItemSelected
        {
            add
            {
                AddHandler(ItemSelectedEvent, value);
            }
            remove
            {
                RemoveHandler(ItemSelectedEvent, value);
            }
        }

        /// <summary>
        /// Adding the ItemReSelected Event handler
        /// </summary>
        public event ItemReSelectedEventHandler ItemReSelected
        {
            add
            {
                AddHandler(ItemReSelectedEvent, value);
            }
            remove
            {
                RemoveHandler(ItemReSelectedEvent, value);
            }
        }

        /// <summary>
        /// This method is to scroll to to the top of the given items control
        /// </summary>
        public void ScrollToTop()
        {
            // Returns without scrolling when there is no applied template or when ItemHolder does
            // not implement IDirectManipulationPanel.
            var scrollingPanel = this.GetTemplateChild("ItemHolder") as IDirectManipulationPanel;
            if (scrollingPanel == null) return;

            scrollingPanel.ScrollToTop();
        }

        /// <summary>
        /// This method is to scroll to to the bottom of the given items control
        /// </summary>
        public void ScrollToBottom()
        {
            var scrollingPanel = this.GetTemplateChild("ItemHolder") as IDirectManipulationPanel;
            if (scrollingPanel == null) return;

            scrollingPanel.ScrollToBottom();
        }

        /// <summary>
        /// This method is to scroll to to the position of the given items control
        /// </summary>
        public void ScrollToPosition(double Height)
        {
            // The panel is looked up once and then cached. If the lookup fails, a layout pass is
            // forced and the lookup is tried again; if it still fails, the call does nothing. The
            // requested Height is reduced by 15, or by 10 when IsInteractiveViewLoaded is true, so
            // a Height of 100 scrolls to 85 or 90.
            if (spnlDirectManipulationStackPanel == null)
            {
                spnlDirectManipulationStackPanel = this.GetTemplateChild("ItemHolder") as DirectManipulationStackPanel;
            }

            if (spnlDirectManipulationStackPanel == null)
            {
                // Arranges the control in a fixed rectangle and runs UpdateLayout so that template
                // parts may exist before the second lookup.
                this.Arrange(new Rect(200, 200, 200, 200));
                this.UpdateLayout();
                spnlDirectManipulationStackPanel = this.GetTemplateChild("ItemHolder") as DirectManipulationStackPanel;
            }

            if (spnlDirectManipulationStackPanel == null)
            {
                return;
            }
            else
            {
                if (!BelreRio.CommonControls.Common.IsInteractiveViewLoaded)
                {
                    spnlDirectManipulationStackPanel.ScrollToPosition(Height - 15);
                }
                else
                {
                    spnlDirectManipulationStackPanel.ScrollToPosition(Height - 10);
                }
            }
        }

        /// <summary>
        /// Holds the stack panel from the first successful lookup, and later ScrollToPosition calls
        /// reuse it.
        /// </summary>
        private DirectManipulationStackPanel spnlDirectManipulationStackPanel;

        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Defaults to SelectionMode.Single.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode",
                typeof(SelectionMode),
            typeof(DirectManipulationListSelector),
                new PropertyMetadata(SelectionMode.Single));

        public List<ListBoxItem> SelectedItems
        {
            get { return _lstSelectedItems; }
        }

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems",
                typeof(List<ListBoxItem>),
                typeof(DirectManipulationListSelector));

        /// <summary>
        /// This method is to unsubscribe to CompositionTarget_Rendering Event
        /// </summary>
        public void ReleaseTargetRendering()
        {
            // Also called from Unloaded. Removing a handler that is not subscribed does nothing,
            // so this may be called any number of times.
            CompositionTarget.Rendering -= CompositionTarget_RenderingHandler;
            _moved = false;
        }
    }


    /// <summary>
    /// Its Message override always returns the same fixed text, whichever constructor is used.
    /// </summary>
    public class InvalidItemsPanelTypeException : Exception
    {
        public override string Message
        {
            get { return "ItemsPanel must implement IDirectManipulationPanel."; }
        }

        public InvalidItemsPanelTypeException() : base() { }
    }
}

using System.Windows;

namespace ixvevo.BRANEREX.UI.Controls
{
    /// <summary>
    /// Routed event arguments carrying the item that was selected.
    /// </summary>
    public class ItemSelectedEventArgs : RoutedEventArgs
    {
        private object _selectedItem;

        public object SelectedItem
        {
            get
            {
                return _selectedItem;
            }
        }

        public ItemSelectedEventArgs(RoutedEvent id, object selectedItem)
        {
            this.RoutedEvent = id;
            this._selectedItem = selectedItem;
        }
    }
}

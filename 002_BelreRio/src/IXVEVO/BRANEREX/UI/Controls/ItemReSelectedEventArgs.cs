/*
 * Carries the item that was selected again along with a routed event, read through ReSelectedItem.
 */
using System.Windows.Controls;
using System.Windows;

namespace ixvevo.BRANEREX.UI.Controls
{
    public class ItemReSelectedEventArgs : RoutedEventArgs
    {
        private object _reSelectedItem;

        public object ReSelectedItem
        {
            get
            {
                return _reSelectedItem;
            }
        }

        public ItemReSelectedEventArgs(RoutedEvent id, object reSelectedItem)
        {
            // Ties the args to the event being raised; the item is kept as given and exposed
            // read-only.
            this.RoutedEvent = id;
            this._reSelectedItem = reSelectedItem;
        }
    }
}

using System.Windows;

namespace ixvevo.BRANEREX.UI.Controls
{
    /// <summary>
    /// The arguement passed around when a selection changes.
    /// </summary>
    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        #region Locals

        /// <summary>
        /// Backing property for the SelectedItem
        /// </summary>
        private object _selectedItem = null;

        /// <summary>
        /// Backing property for InputType
        /// </summary>
        private UserInputType _inputType = UserInputType.Undefined;

        #endregion

        #region Properties

        /// <summary>
        /// The item that was selected.
        /// </summary>
        public object SelectedItem
        {
            // Read-only: the selected item and input type are fixed once the args are constructed.
            get { return _selectedItem; }
        }

        /// <summary>
        /// Gets the way the value change was due to
        /// </summary>
        public UserInputType InputType
        {
            get { return _inputType; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor with no input type
        /// </summary>
        /// <param name="id">Identifies the routed event.</param>
        /// <param name="selectedItem">The item that changed</param>
        public SelectionChangedEventArgs(RoutedEvent id, object selectedItem):
            this(id, selectedItem, UserInputType.Undefined)
        {
        }

        /// <summary>
        /// Constructor with input type
        /// </summary>
        /// <param name="id">Identifies the routed event.</param>
        /// <param name="selectedItem">The item that changed</param>
        /// <param name="inputType">The way the value change was due to</param>
        public SelectionChangedEventArgs(RoutedEvent id, object selectedItem, UserInputType inputType)
        {
            // Assigning RoutedEvent here lets the args be raised with RaiseEvent without setting
            // the event separately.
            this.RoutedEvent = id;
            this._selectedItem = selectedItem;
            this._inputType = inputType;
        }
        #endregion
    }
}

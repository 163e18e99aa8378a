/*
 * A ContentControl that carries a string value and an index, both fixed at construction and
 * read-only afterwards. It also has an IsCentered flag stored as a dependency property, which
 * defaults to false.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELLELOR.CalendarAndNotes.Controls
{
    public class SpinnerItem : ContentControl
    {
        private string _value;
        private int _index;

        #region Properties

        public string Value
        {
            get
            {
                return _value;
            }
        }

        public int Index
        {
            get { return _index; }
        }

        public bool IsCentered
        {
            get { return (bool)GetValue(IsCenteredProperty); }
            set { SetValue(IsCenteredProperty, value); }
        }
        public static readonly DependencyProperty IsCenteredProperty =
            DependencyProperty.Register("IsCentered", typeof(bool),
            typeof(SpinnerItem));

        #endregion Properties

        public SpinnerItem(string value, int index)
        {
            this._value = value;
            this._index = index;
            // Runs a measure pass with a 10 by 10 limit as soon as the item is created, before it
            // is placed in any tree.
            Measure(new Size(10, 10));
        }
    }
}

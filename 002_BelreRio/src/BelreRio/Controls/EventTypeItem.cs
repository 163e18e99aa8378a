/*
 * Extends a list box entry so that it carries an event type's default flag, numeric id and
 * background colour string as dependency properties, plus a plain text colour string. The
 * constructor sets all four values. The list that builds these entries reads them back when the
 * user selects, deletes or confirms an event type.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelreRio.Controls
{
    public class EventTypeItem : ListBoxItem
    {
        public bool IsDefault
        {
            get
            {
                return (bool)GetValue(IsDefaultProperty);
            }
            set
            {
                SetValue(IsDefaultProperty, value);
            }
        }

        public long ItemId
        {
            get
            {
                return (long)GetValue(ItemIdProperty);
            }
            set
            {
                SetValue(ItemIdProperty, value);
            }
        }

        public string ItemColor
        {
            get
            {
                return (string)GetValue(ItemColorProperty);
            }
            set
            {
                SetValue(ItemColorProperty, value);
            }
        }

        private string _itemTextColor;
        /// <summary>
        /// Unlike the three values above, this is a plain field-backed property. The getter turns a
        /// null or empty value into "Black" and stores it, so every read returns a non-empty
        /// string.
        /// </summary>
        public string ItemTextColor
        {
            get
            {
                if (string.IsNullOrEmpty(_itemTextColor))
                {
                    _itemTextColor = "Black";
                }

                return _itemTextColor;
            }
            set
            {
                _itemTextColor = value;
            }
        }

        /// <summary>
        /// Registered with no metadata, so an instance built without the constructor starts at
        /// false, 0 and null.
        /// </summary>
        public static readonly DependencyProperty IsDefaultProperty =
            DependencyProperty.Register("IsDefault", typeof(bool), typeof(EventTypeItem));

        public static readonly DependencyProperty ItemIdProperty =
            DependencyProperty.Register("ItemId", typeof(long), typeof(EventTypeItem));

        public static readonly DependencyProperty ItemColorProperty =
            DependencyProperty.Register("ItemColor", typeof(string), typeof(EventTypeItem));

        public EventTypeItem(bool IsDefaultSet, long Id, string EventColor, string TextColor)
        {
            IsDefault = IsDefaultSet;

            ItemId = Id;

            ItemColor = EventColor;

            // Writes the field rather than the property, so a null TextColor is kept until the
            // first read replaces it with "Black".
            _itemTextColor = TextColor;
        }
    }
}

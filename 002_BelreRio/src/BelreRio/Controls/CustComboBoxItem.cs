/*
 * A combo box item that carries one extra string, DefaultValue, set by the constructor from its
 * only argument.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BelreRio.Controls
{
    public class CustComboBoxItem : ComboBoxItem
    {
        /// <summary>
        /// Registered without metadata, so it defaults to null and can be bound or styled like any
        /// dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register("DefaultValue", typeof(string), typeof(CustComboBoxItem));

        public string DefaultValue
        {
            get { return (string)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        public CustComboBoxItem(string strEngValue)
        {
            DefaultValue = strEngValue;
        }
    }
}

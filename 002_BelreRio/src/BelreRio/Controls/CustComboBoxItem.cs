using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BelreRio.Controls
{
    public class CustComboBoxItem : ComboBoxItem
    {
        /// <summary>
        /// The field is named EnglishValue but registers the property under the name DefaultValue,
        /// so bindings must use DefaultValue.
        /// </summary>
        public static readonly DependencyProperty EnglishValue = DependencyProperty.Register("DefaultValue", typeof(string), typeof(CustComboBoxItem));

        public string DefaultValue
        {
            get { return (string)GetValue(EnglishValue); }
            set { SetValue(EnglishValue, value); }
        }

        /// <summary>
        /// Sets the fallback text value that the item carries alongside its display content.
        /// </summary>
        public CustComboBoxItem(string strEngValue)
        {
            DefaultValue = strEngValue;
        }
    }
}

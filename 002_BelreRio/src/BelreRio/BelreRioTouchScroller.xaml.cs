/*
 * Code-behind for a WPF user control; its constructor only loads the control's XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelreRio
{
    /// <summary>
    /// Interaction logic for BelreRioTouchScroller.xaml
    /// </summary>
    public partial class BelreRioTouchScroller : UserControl
    {
        public BelreRioTouchScroller()
        {
            InitializeComponent();
        }
    }
}

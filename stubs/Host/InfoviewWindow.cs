// Stand-in for the host shell's window base class (the host program isn't here):
// a plain WPF Window that WindowMain.xaml takes as its root element.
using System.Windows;

namespace IXVEVO.PelnoRex.Library
{
    /// <summary>
    /// The window base class of a hosted application
    /// </summary>
    public class InfoviewWindow : Window
    {
        public InfoviewWindow()
        {
        }
    }
}

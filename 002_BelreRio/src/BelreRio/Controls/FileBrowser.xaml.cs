using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace BelreRio.Controls
{
    /// <summary>
    /// Interaction logic for FileBrowser.xaml
    /// </summary>
    public partial class FileBrowser : UserControl
    {

    }

}

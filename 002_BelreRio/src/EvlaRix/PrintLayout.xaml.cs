namespace EvlaRix
{
    /// <summary>
    /// PrintLayout: the first printed page of a day or a week (LargeLayout.PrintView fills it).
    /// The hand-written members of PrintLayout.g.cs, which this file and PrintLayout.xaml replace.
    /// </summary>
    public partial class PrintLayout : System.Windows.Controls.UserControl
    {
        public static readonly System.Windows.DependencyProperty ContentForPrintProperty = System.Windows.DependencyProperty.Register("ContentForPrint", typeof(System.Windows.UIElement), typeof(PrintLayout));

        public System.Windows.UIElement ContentForPrint {
            get {
                return ((System.Windows.UIElement)(this.GetValue(ContentForPrintProperty)));
            }
            set {
                this.SetValue(ContentForPrintProperty, value);
            }
        }

        public PrintLayout()
        {
            this.InitializeComponent();
        }
    }
}

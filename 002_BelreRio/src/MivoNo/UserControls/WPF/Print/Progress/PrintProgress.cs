namespace MivoNo.UserControls.WPF.Print.Progress
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;

    /// <summary>
    /// Progress part of the print wizard: a turning spinner while the pages are written, a bar and
    /// a "page of pages" text.Defines the <see cref="PrintProgress" />.
    /// </summary>
    public class PrintProgress : UserControl
    {
        private Ellipse spinner;
        private RotateTransform spinnerRotation;
        private ProgressBar progressBar;
        private TextBlock tblProgress;

        public PrintProgress()
        {
            this.spinnerRotation = new RotateTransform();
            this.spinner = new Ellipse();
            this.spinner.Width = 24;
            this.spinner.Height = 24;
            this.spinner.Stroke = Brushes.SteelBlue;
            this.spinner.StrokeThickness = 4;
            this.spinner.StrokeDashArray = new DoubleCollection(new double[] { 2, 1 });
            this.spinner.RenderTransformOrigin = new Point(0.5, 0.5);
            this.spinner.RenderTransform = this.spinnerRotation;
            this.progressBar = new ProgressBar();
            this.progressBar.Height = 12;
            this.tblProgress = new TextBlock();

            StackPanel panel = new StackPanel();
            panel.Children.Add(this.spinner);
            panel.Children.Add(this.progressBar);
            panel.Children.Add(this.tblProgress);
            this.Content = panel;
        }

        /// <summary>
        /// Shows the part for a job of the given number of pages and starts the spinner.
        /// </summary>
        public void Start(int pageCount)
        {
            this.progressBar.Maximum = pageCount;
            this.Report(0);
            this.Visibility = Visibility.Visible;
            this.spinner.Visibility = Visibility.Visible;
            DoubleAnimation turn = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(1)));
            turn.RepeatBehavior = RepeatBehavior.Forever;
            this.spinnerRotation.BeginAnimation(RotateTransform.AngleProperty, turn);
        }

        /// <summary>
        /// Moves the bar to the number of pages written.
        /// </summary>
        public void Report(int pagesWritten)
        {
            this.progressBar.Value = pagesWritten;
            this.tblProgress.Text = pagesWritten + " / " + this.progressBar.Maximum;
        }

        /// <summary>
        /// Stops and hides the spinner.
        /// </summary>
        public void CloseAnimation()
        {
            this.spinnerRotation.BeginAnimation(RotateTransform.AngleProperty, null);
            this.spinner.Visibility = Visibility.Collapsed;
        }
    }
}

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace BelreRio.Controls
{
    /// <summary>
    /// Busy overlay shown while the file browser builds its tree. There is one shared instance;
    /// the control that shows it subscribes to the static events and adds it to its own grid.
    /// </summary>
    public class Loader : UserControl
    {
        #region Declarations
        public delegate void showpreloader();
        public delegate void hidepreloader();
        public static event showpreloader onShowPreloader;
        public static event hidepreloader onHidePreloader;

        private static Loader loaderInstance;
        private RotateTransform rotateTransform = new RotateTransform();
        #endregion

        private Loader()
        {
            Background = new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF));
            Ellipse ellipse = new Ellipse();
            ellipse.Width = 48;
            ellipse.Height = 48;
            ellipse.StrokeThickness = 6;
            ellipse.Stroke = Brushes.SteelBlue;
            ellipse.StrokeDashArray = new DoubleCollection(new double[] { 2, 1 });
            ellipse.RenderTransformOrigin = new Point(0.5, 0.5);
            ellipse.RenderTransform = rotateTransform;
            Content = ellipse;
        }

        public static Loader getpreloaderinstance()
        {
            if (loaderInstance == null)
            {
                loaderInstance = new Loader();
            }
            return loaderInstance;
        }

        public void StartAnim()
        {
            DoubleAnimation animation = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(1)));
            animation.RepeatBehavior = RepeatBehavior.Forever;
            rotateTransform.BeginAnimation(RotateTransform.AngleProperty, animation);
        }

        public void StopAnim()
        {
            rotateTransform.BeginAnimation(RotateTransform.AngleProperty, null);
        }

        /// <summary>
        /// Asks the subscribed control to show the overlay; run through the dispatcher as a ThreadStart.
        /// </summary>
        public static void showpreloaderevent()
        {
            if (onShowPreloader != null)
            {
                onShowPreloader();
            }
        }

        public static void hidepreloaderevent()
        {
            if (onHidePreloader != null)
            {
                onHidePreloader();
            }
        }
    }
}

using System;
using System.Windows;
using BelreRio.Classes;

namespace EvlaRix
{
    /// <summary>
    /// Application entry class: loads the strings and the shared resources, then runs the main window.
    /// </summary>
    public class App : Application
    {
        private WindowMain win;

        /// <summary>
        /// Program start
        /// </summary>
        [STAThread]
        public static void Main()
        {
            App app = new App();
            StringResourceLoader.LoadResourceDictionaries();
            app.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/EvlaRix;component/002_belrerio/src/themes/shared.xaml") });
            app.win = new WindowMain();
            app.Run(app.win);
        }

        /// <summary>
        /// Makes the main window the application's MainWindow
        /// </summary>
        public void setWin()
        {
            this.MainWindow = win;
        }
    }

}

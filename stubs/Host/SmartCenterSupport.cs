// Stand-in for the host shell's connection (the host program isn't here). It plays the host's part
// for one window: it sends the theme when it connects (the window's handle is made, before any view
// loads), gives the start layout that the environment variable EVLARIX_LAYOUT names (Small or Medium
// by sizing the window to that share of the screen, Large by maximizing it; else WideInteractive),
// tells the layout from the window's state and size (Maximized gives Large; otherwise the window's
// share of the screen width gives Small, Medium or WideInteractive), sets the application's
// LayoutVisibility* resources to show that layout, and opens requested documents with the system's
// default program.
using System;
using System.Diagnostics;
using System.Windows;
using IXVEVO.PelnoRex.Library.SCHelpers;

namespace IXVEVO.PelnoRex.Library
{
    /// <summary>
    /// The host's notifications and requests
    /// </summary>
    public static class SmartCenterSupport
    {
        #region Definitions

        public static event EventHandler<LayoutChangedArgs> LayoutChanged;
        public static event EventHandler<ThemeChangedArgs> DictionaryChanged;

        private static Window _window;
        private static ResourceEvents _events;
        private static bool _shown;
        private static LayoutState _layout = LayoutState.Idle;

        #endregion

        #region Methods

        /// <summary>
        /// Follows the window from when it is shown
        /// </summary>
        internal static void Attach(Window window, ResourceEvents events)
        {
            _window = window;
            _events = events;
            SetLayoutVisibility(LayoutState.Idle);
            window.SourceInitialized += delegate
            {
                SendTheme();
                // Subscribed here, so that it runs after the window's own Loaded handler has sized it
                window.Loaded += delegate { ApplyStartLayout(); };
            };
            window.ContentRendered += delegate
            {
                _shown = true;
                UpdateLayout();
            };
            window.SizeChanged += delegate { UpdateLayout(); };
            window.StateChanged += delegate { UpdateLayout(); };
        }

        /// <summary>
        /// Opens the document that the request names (an absolute file URI) with the system's default program
        /// </summary>
        public static void Request(object sender, RequestEventArgs e)
        {
            if (e == null || e.Message == null || !e.Message.Valid || String.IsNullOrEmpty(e.Message.Action))
            {
                return;
            }

            Uri uri = new Uri(e.Message.Action);
            Process.Start(new ProcessStartInfo(uri.IsFile ? uri.LocalPath : uri.AbsoluteUri) { UseShellExecute = true });
        }

        /// <summary>
        /// Works out the layout the window's state and size give, and tells the window when it changes
        /// </summary>
        private static void UpdateLayout()
        {
            if (!_shown || _window.WindowState == WindowState.Minimized)
            {
                return;
            }

            LayoutState state;
            double share = _window.ActualWidth / SystemParameters.PrimaryScreenWidth;
            if (_window.WindowState == WindowState.Maximized)
            {
                state = LayoutState.Large;
            }
            else if (share <= LayoutInfo.maximumsmall)
            {
                state = LayoutState.Small;
            }
            else if (share < LayoutInfo.minimumlarge)
            {
                state = LayoutState.Medium;
            }
            else
            {
                state = LayoutState.WideInteractive;
            }

            if (state == _layout)
            {
                return;
            }
            _layout = state;

            SetLayoutVisibility(state);

            if ((_events & ResourceEvents.Layout) != 0 && LayoutChanged != null)
            {
                LayoutChangedArgs args = new LayoutChangedArgs();
                args.Layout.State = state;
                args.Layout.Valid = true;
                LayoutChanged(_window, args);
            }
        }

        /// <summary>
        /// Sends the host's theme to the window
        /// </summary>
        private static void SendTheme()
        {
            if ((_events & ResourceEvents.Dictionary) != 0 && DictionaryChanged != null)
            {
                ThemeChangedArgs args = new ThemeChangedArgs();
                args.Theme.PrimaryForegroundColor = Color(0xFF, 0xFF, 0xFF);
                args.Theme.PrimaryBackgroundColor = Color(0x00, 0x00, 0x00);
                args.Theme.SecondaryForegroundColor = Color(0xFF, 0xFF, 0xFF);
                args.Theme.SecondaryBackgroundColor = Color(0x00, 0x51, 0xA9);
                args.Theme.Valid = true;
                DictionaryChanged(_window, args);
            }
        }

        /// <summary>
        /// Gives the window the start layout that EVLARIX_LAYOUT names, as the host would: Small and Medium
        /// by sizing it to a share of the screen width within that layout's range, Large by maximizing it
        /// </summary>
        private static void ApplyStartLayout()
        {
            LayoutState state;
            if (!Enum.TryParse(Environment.GetEnvironmentVariable("EVLARIX_LAYOUT"), true, out state))
            {
                return;
            }

            if (state == LayoutState.Large)
            {
                _window.WindowState = WindowState.Maximized;
            }
            else if (state == LayoutState.Small)
            {
                _window.Width = SystemParameters.PrimaryScreenWidth * LayoutInfo.maximumsmall * 0.9;
            }
            else if (state == LayoutState.Medium)
            {
                _window.Width = SystemParameters.PrimaryScreenWidth * (LayoutInfo.maximumsmall + LayoutInfo.minimumlarge) / 2;
            }
        }

        /// <summary>
        /// Shows the given layout and collapses the others
        /// </summary>
        private static void SetLayoutVisibility(LayoutState state)
        {
            ResourceDictionary resources = Application.Current.Resources;
            resources[ResourcesInfo.LayoutVisibilitySmall] = state == LayoutState.Small ? Visibility.Visible : Visibility.Collapsed;
            resources[ResourcesInfo.LayoutVisibilityMedium] = state == LayoutState.Medium ? Visibility.Visible : Visibility.Collapsed;
            resources[ResourcesInfo.LayoutVisibilityWideInteractive] = state == LayoutState.WideInteractive ? Visibility.Visible : Visibility.Collapsed;
            resources[ResourcesInfo.LayoutVisibilityLarge] = state == LayoutState.Large ? Visibility.Visible : Visibility.Collapsed;
        }

        private static System.Windows.Media.Color Color(byte r, byte g, byte b)
        {
            return System.Windows.Media.Color.FromArgb(0xFF, r, g, b);
        }

        #endregion
    }
}

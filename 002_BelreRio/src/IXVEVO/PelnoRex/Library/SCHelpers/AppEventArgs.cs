using System;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    #region Enums

    /// <summary>
    /// The change a SmartCenter application is told of (see AppNotifyMessages)
    /// </summary>
    public enum AppNotification
    {
        None,
        AppAttached,
        AppVisualOffScreen,
        AppVisualOnScreen,
        SmartCenterHomeView,
        SmartCenterLargeView
    }

    /// <summary>
    /// The minimized state of SmartCenter (see AppNotifyMessages.MessageTsMinimizedState)
    /// </summary>
    public enum TsMinimizeStates
    {
        None,
        Minimized,
        Restored
    }

    /// <summary>
    /// The interactive state of the current SmartCenter application (see AppNotifyMessages.MessageAppInteractiveState)
    /// </summary>
    public enum AppInteractiveStates
    {
        None,
        Interactive,
        NotInteractive
    }

    #endregion

    /// <summary>
    /// Arguments that describe a state change in a SmartCenter application
    /// </summary>
    public class AppEventArgs : EventArgs
    {
        /// <summary>
        /// An instance of <see cref="SCHelpers.AppNotification">AppNotification</see> that describes the change that occurred.
        /// </summary>
        public AppNotification Notification { get; set; }

        /// <summary>
        /// <c>TRUE</c> if SmartCenter is in large mode; otherwise, <c>FALSE</c>.
        /// </summary>
        public bool LargeMode { get; set; }

        #region window handle

        /// <summary>
        /// Gets or sets the window handle of the large mode for the current application.
        /// </summary>
        public IntPtr LargeWindow { get; set; }

        #endregion

        #region Minimize Tracking

        /// <summary>
        /// Gets or sets the minimized state of any SmartCenter application from within SmartCenter
        /// </summary>
        public TsMinimizeStates TsMinimizeState { get; set; }

        #endregion

        #region Interactive State

        /// <summary>
        /// Gets or sets the interactive state of the current SmartCenter application (if SmartCenter notified it).
        /// </summary>
        public AppInteractiveStates AppInteractiveState { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// Every constructor resets all five properties, so an unset value is always None, false or
        /// IntPtr.Zero and a handler can compare against those defaults.
        /// </summary>
        public AppEventArgs()
        {
            Notification = AppNotification.None;
            LargeMode = false;
            LargeWindow = IntPtr.Zero;
            TsMinimizeState = TsMinimizeStates.None;
            AppInteractiveState = AppInteractiveStates.None;
        }

        /// <summary>
        /// Assists in determining the state of a SmartCenter application.
        /// </summary>
        public AppEventArgs(AppNotification n)
        {
            // Only the notification is taken from the caller; the window handle stays IntPtr.Zero
            // and large mode stays false until set afterwards.
            Notification = n;
            LargeMode = false;
            LargeWindow = IntPtr.Zero;
            TsMinimizeState = TsMinimizeStates.None;
            AppInteractiveState = AppInteractiveStates.None;
        }

        /// <summary>
        /// Retrieves the minimized state of SmartCenter.
        /// </summary>
        public AppEventArgs(TsMinimizeStates state)
        {
            // Only the minimize state is carried; Notification stays None, so handlers can tell
            // this event apart from a notification.
            Notification = AppNotification.None;
            LargeMode = false;
            LargeWindow = IntPtr.Zero;
            TsMinimizeState = state;
            AppInteractiveState = AppInteractiveStates.None;
        }

        /// <summary>
        /// Retrieves the interactive state of the current SmartCenter application.
        /// </summary>
        public AppEventArgs(AppInteractiveStates state)
        {
            // Only the interactive state is carried; the other fields keep their None or zero
            // defaults.
            Notification = AppNotification.None;
            LargeMode = false;
            LargeWindow = IntPtr.Zero;
            TsMinimizeState = TsMinimizeStates.None;
            AppInteractiveState = state;
        }

        #endregion
    }
}

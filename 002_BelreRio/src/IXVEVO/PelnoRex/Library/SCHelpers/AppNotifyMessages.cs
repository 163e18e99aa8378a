using System.Runtime.InteropServices;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    /// <summary>
    /// The string constants are names handed to RegisterWindowMessage, so the host and the app must
    /// use identical text to receive the same message id.
    /// </summary>
    internal class AppNotifyMessages
    {

        #region GUIDs

        #region tracking application attach state

        /// <summary>
        /// This message is sent when a SmartCenter application has been attached for tracking
        /// </summary>
        public const string MessageAppAttached = "38EA258B-FC18-452B-9ACB-F9AFF559E90A";

        #endregion

        #region tracking application visual state

        /// <summary>
        /// This message is sent when the current SmartCenter application signals it has went off screen
        /// </summary>
        public const string MessageAppVisualOffScreen = "A0D1CAA6-0D54-4d1e-B4E1-61770C166264";

        /// <summary>
        /// This message is sent when the current SmartCenter application signals it has come on screen
        /// </summary>
        public const string MessageAppVisualOnScreen = "BB3B073F-84B9-4dc5-A839-1A74E76BDD4C";

        /// <summary>
        /// This message is sent when the current SmartCenter Application is useing SmartCenter's small home view
        /// </summary>
        public const string MessageSmartCenterHomeView = "D3AA6DE7-4EB8-410D-B7C6-D19BD2F59032";

        /// <summary>
        /// This message is sent when the current SmartCenter Application is useing SmartCenter's large view
        /// </summary>
        public const string MessageSmartCenterLargeView = "12B83DE1-AC57-4B7E-AB93-2AEC16E17DBE";
        #endregion

        #region minimize state tracking

        /// <summary>
        /// This message is when SmartCenter (using TsMinimize Utility) is minimized or restored as well as to be restored to the minimized state preferred.
        /// </summary>
        public const string MessageTsMinimizedState = "38E0AC82-08B8-4FEC-84A2-F6ABA2E89E82";

		#endregion

		#region Interactive State detection
		/// <summary>
		/// Detects whether the current SmartCenter App interactive state or not.
		/// </summary>
		public const string MessageAppInteractiveState = "380AC88B-D300-451A-9397-26F89C2A44A4";

		#endregion

		#endregion

		#region Windows Messages

		/// <summary>
		/// Returns the same id for the same string in every process in the session, and zero on
		/// failure; SetLastError lets the caller read the Win32 error code.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);

        #endregion
    }
}

/*
 * Declares the Win32 RegisterWindowMessage import and three strings to register, one per pointer
 * event.
 */
using System;
using System.Runtime.InteropServices;

namespace SmartCenter
{
    class TouchInfo
    {
        /// <summary>
        /// Returns the same id for a string in every process, or 0 on failure.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern UInt32 RegisterWindowMessage(String lpString);

        public const string registerwindowmessage_wm_mousemove = "98c4179f-2fef-11dc-a000-001a6b408264";
        public const string registerwindowmessage_wm_lbuttondown = "98c417a0-2fef-11dc-a000-001a6b408264";
        public const string registerwindowmessage_wm_lbuttonup = "98c417a1-2fef-11dc-a000-001a6b408264";
    }
}

using System;
using System.Runtime.InteropServices;

namespace EvlaRix.Controls.MultiTouch
{
    /// <summary>
    /// Tells whether the machine has a multi-touch digitizer
    /// </summary>
    public class CheckMultitouch
    {
        private const int SM_DIGITIZER = 94;
        private const int NID_MULTI_INPUT = 0x40;
        private const int NID_READY = 0x80;

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// True when a multi-touch digitizer is ready to take input
        /// </summary>
        public bool checkDigitizer()
        {
            int digitizer = GetSystemMetrics(SM_DIGITIZER);
            return (digitizer & NID_MULTI_INPUT) != 0 && (digitizer & NID_READY) != 0;
        }
    }
}

/*
 * Writes Trace output to a per-session log file when the TraceFileEnabled switch is on.
 * InitializeLogFile creates the folder under the common application data folder if needed, and
 * names the file after the caller's prefix, the time and the user. It then adds a listener to
 * Trace.Listeners, and CloseLogFile closes that listener. _isListening records whether a listener
 * was opened, so closing does nothing when tracing was off.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.IO;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    public static class TRACE
    {
        private static TextWriterTraceListener _tr;

        public static void InitializeLogFile(string fileName)
        {
   
            // The switch defaults to "0", which is off, so unless configuration turns it on, no
            // folder or file is created.
            if (TRACE.traceSwitch.Enabled)
            {
                DateTime currentTime;
                currentTime = DateTime.Now;

                // Initialize tracing
                string _temp = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                _temp = _temp + "\\Contoso\\PelnoRex\\SmartCenter 2.0";

                if (!Directory.Exists(_temp))
                {
                    Directory.CreateDirectory(_temp);
                }

                string _userName = System.Environment.UserName;


                // hhmmss uses a 12-hour clock: a call at 14:05:09 with prefix App gives
                // App_020509_, followed by the user name and .log.txt.
                string logFileName = _temp + "\\" + fileName + "_" + currentTime.ToString("hhmmss")
                    + "_" + _userName + ".log.txt";


                _tr = new TextWriterTraceListener(logFileName);

                // Flush the log file as messages are sent
                Trace.AutoFlush = true;

                // Indentation for the trace log
                Trace.IndentSize = 3;
                // Indents everything written after this point by one level of three spaces.
                Trace.Indent();
                Trace.Listeners.Add(_tr);
                _isListening = true;
            }
        }

        public static void CloseLogFile()
        {
            // Keeps Close from being called on a null _tr when tracing was never enabled.
            if (_isListening)
            {
                _tr.Close();
                _isListening = false;
            }
        }

        static BooleanSwitch traceSwitch =
  new BooleanSwitch("TraceFileEnabled", "Enabling of trace file", "0");

        private static bool _isListening = false;
    }
}

/*
 * Appends an exception's type and stack trace, with a timestamp and a separator line, to a text
 * log in a fixed folder under local application data. Each call reads the whole existing log,
 * drops any text before the first entry dated two days before today, and rewrites the file with
 * the new entry at the end.
 */
#region Namespace(S)

using System.Text;
using System.IO;
using System;

#endregion

namespace MivoNo.UserControls.WPF.Print.Exception_Handling
{
    internal static class ExceptionLogger
    {

        #region Methods (1)

        // Public Methods (1) 

        /// <summary>
        /// AppendToLog
        /// </summary>
        /// <param name="excep"></param>
        public static void AppendToLog(Exception excep)
        {
            // Every exception raised while logging is caught and discarded, including the one
            // thrown for a null excep, so logging never throws to its caller.
            try
            {
                // Records the exception type and stack trace but not the exception's Message text.
                String strErrorMessage = "Application Name:" + "Integrated Printing Application" + "\n"
                + " Exception Type:" + excep.GetType().ToString() + "\n"
                + excep.StackTrace;

                // The folder is created first, because File.Create fails when the directory does
                // not exist.
                if (!Directory.Exists(strDirectoryPathName))
                {
                    Directory.CreateDirectory(strDirectoryPathName);
                }
                StringBuilder strbuilder = new StringBuilder();

                if (!File.Exists(strLogPathName))
                {
                    // Closing the new file releases its handle so that WriteAllText can reopen it
                    // further down.
                    File.Create(strLogPathName).Close();
                }
                else
                {
                    StreamReader sr = new StreamReader(strLogPathName);
                    if (sr != null)
                    {
                        strbuilder.Append(sr.ReadToEnd());
                        // Searches for the date two days before today in MM/dd/yyyy format. If it
                        // first appears at index 300, the first 300 characters are removed. If it
                        // is missing (-1) or already at index 0, nothing is removed, so older
                        // entries remain whenever no entry carries that exact date.
                        int iIndex = strbuilder.ToString().IndexOf(DateTime.Now.AddDays(-2.0).ToString("MM/dd/yyyy"));
                        if (iIndex > 0)
                        {
                            strbuilder.Remove(0, iIndex);
                        }
                    }
                    sr.Close();
                    sr.Dispose();
                }

                // WriteAllText replaces the file with the kept old text followed by this new
                // entry.
                strbuilder.Append(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + System.Environment.NewLine);
                strbuilder.Append(strErrorMessage + System.Environment.NewLine);
                strbuilder.Append("---------------------------------------------------------------------------------------------------" + System.Environment.NewLine);
                File.WriteAllText(strLogPathName, strbuilder.ToString());

            }
            catch
            {
                ;
            }

        }

        #endregion Methods

        #region Fields (2)

        /// <summary>
        /// Both paths are built once, when the class is first used, from the current user's local
        /// application data folder; the log file sits inside the directory path.
        /// </summary>
        private static string strLogPathName = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\PelnoRexData\\Log\\PelnoRexPrintLog.txt";
        private static string strDirectoryPathName = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\PelnoRexData\\Log";

        #endregion Fields
    }
}

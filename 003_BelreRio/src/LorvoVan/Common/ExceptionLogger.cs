/*
 * Two public AppendToLog overloads write an exception's stack trace or a plain string to the
 * Windows event log under one fixed source name. Every failure inside them, including a missing
 * permission to use that source, is caught and ignored, so logging never throws to the caller. The
 * private AppendInfo instead keeps a text log under local application data, rewriting the whole
 * file on each call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Text;
namespace LorvoVan.Common
{
    /// <summary>
    /// This is a static class with 2 overloaded static methods
    /// to log information either as a string or as an object of type Exception
    /// </summary>
    public static class ExceptionLogger
    {
        /// <summary>
        /// This is the static method to log exceptions raised from code
        /// </summary>
        public static void AppendToLog(System.Exception excep)
        {
            try
            {

                EventLog log = new System.Diagnostics.EventLog();
                log.Source = "GartaLorCalendarNotes";
                // Only the stack trace is recorded, not the message; a null exception throws here
                // and is swallowed by the catch below.
                log.WriteEntry(excep.StackTrace);
            }
            catch (System.Security.SecurityException)
            { 
                // Do nothing
            }
            catch
            {
                //do nothing
            }


     
        }
        /// <summary>
        /// This is the static method to log information as a string
        /// </summary>
        public static void AppendToLog(string excep)
        {
            try
            {
                EventLog log = new System.Diagnostics.EventLog();
                log.Source = "GartaLorCalendarNotes";
                log.WriteEntry(excep);
            }
            catch (System.Security.SecurityException)
            {
                //do nothing
            }
            catch
            {
                //do nothing
            }
        
        }

        private static string strLogPathName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\PelnoRexData\\Log\\PelnoRexCalendarLog.txt";
        private static string strDirectoryPathName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\PelnoRexData\\Log";
        private static void AppendInfo(string strInfo)
        {
            try
            {
                if (!Directory.Exists(strDirectoryPathName))
                {
                    Directory.CreateDirectory(strDirectoryPathName);
                }
                StringBuilder sbLogMessage = new StringBuilder();

                if (!File.Exists(strLogPathName))
                {
                    // Closing the stream returned by Create releases the file so WriteAllText
                    // below can open it.
                    File.Create(strLogPathName).Close();
                }
                else
                {
                    StreamReader sr = new StreamReader(strLogPathName);
                    if (sr != null)
                    {
                        sbLogMessage.Append(sr.ReadToEnd());

                        // Trims older text by finding the first entry stamped with the date two
                        // days ago; a match at index 500 drops the first 500 characters.
                        int matchIndex = sbLogMessage.ToString().IndexOf(DateTime.Now.AddDays(-2).ToString("MM/dd/yyyy"));
                        // IndexOf gives -1 when that date is absent and 0 when it is already
                        // first, so in both cases nothing is removed.
                        if (matchIndex > 0)
                            sbLogMessage.Remove(0, matchIndex);
                    }
                    sr.Close();
                    sr.Dispose();
                }

                sbLogMessage.Append(System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + Environment.NewLine);
                sbLogMessage.Append(strInfo + Environment.NewLine);
                sbLogMessage.Append("---------------------------------------------------------------------------------------------------" + Environment.NewLine);

                // Overwrites the file with the kept old text plus the new entry.
                File.WriteAllText(strLogPathName, sbLogMessage.ToString());
            }
            catch
            {
            }
        }
    }
}

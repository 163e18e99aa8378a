/*
 * Defines a mail-sending contract and one implementation that emails calendar events and checks
 * mail account settings. SendEmail reads the family's saved SMTP settings, builds a localized
 * message about one event and hands it to a new thread. That thread sends it through the
 * smtpClient field set in the same call, then disposes the message and deletes the attached file.
 * Both AuthenicateUser overloads test settings the user has entered, one by an HTTP login post and
 * the other by sending a test message to the account itself. Every failure becomes an exception
 * with a localized message, raised on the UI dispatcher through the private RaiseError event, and
 * the method returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Mail;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Net.Sockets;
using System.Collections.Specialized;
using System.Threading;
using BelreRio.DAL.Common;
using System.Globalization;
using BelreRio.Objects;
using BelreRio.DAL.User;
using System.IO;
using BelreRio.DAL.Calendar;

namespace BelreRio.Classes
{
    #region "abstract class sendmail"

    /// <summary>
    /// This is the base class for sending mail
    /// </summary>
    public abstract class SendMail
    {
        #region Enums
        /// <summary>
        /// Status of the object a mail describes; it picks the subject prefix in SendEmail.
        /// </summary>
        public enum ObjectStatus
        {
            New,
            Updated,
            Deleted,
            Unknown,
            /// <summary>
            /// These two aliases share the values of Updated and Deleted, so a cancelled event gets
            /// the same "cancel" subject as a deleted one, and a status change gets the same
            /// "update" subject as an update.
            /// </summary>
            EventStatusChange = Updated,
            EventStatusCancelled = Deleted
        }
        /// <summary>
        /// Kind of object being mailed; SendEmail uses it only to choose how the attachment's
        /// content type is set.
        /// </summary>
        public enum ObjectType
        {
            Note,
            ToDoList,
            Event
        }
        #endregion
        /// <summary>
        /// Sends one object to one recipient. The status picks the subject wording and the path
        /// names an optional file to attach.
        /// </summary>
        public abstract bool SendEmail(string MailTo, object Attachment, SendMail.ObjectStatus AttachmentStatus, SendMail.ObjectType AttachmentType, string AttachmentPath);

        public abstract bool SendEmail(string MailTo, List<object> Attachment);
        /// <summary>
        /// This abstract method provide authenication to user.
        /// </summary>
        /// <param name="provider">provider to send mail.</param>
        /// <param name="port">Port number to send mail.</param>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        public abstract bool AuthenicateUser(string provider, int port, string username, string password);
        /// <summary>
        /// This abstract method provide authenication to user.
        /// </summary>
        /// <param name="provider">provider to send mail.</param>
        /// <param name="port">Port number to send mail.</param>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <param name="boolIsSLLEnable">Enable Secure Sockets.</param>
        public abstract bool AuthenicateUser(string provider, int port, string username, string password,bool boolIsSLLEnable);

    }
    #endregion

    #region "Class for sending mail using google mail host"
    /// <summary>
    /// This class used to send mail
    /// </summary>
     public class MailToGoogle : SendMail
    {
        #region Private Variable
        // Raises Errors
        private delegate void raiseError(object ex);
        /// <summary>
        /// Private event that carries error objects. Each caller invokes it through the application
        /// dispatcher, so the handler runs on the UI thread even when the error happens on the
        /// sending thread.
        /// </summary>
        private event raiseError RaiseError;
        // Sends mail to Host
        private SmtpClient smtpClient;
         #endregion
        public MailToGoogle()
        {
            // Subscribes the error handler at construction, so the RaiseError null checks below
            // find a subscriber.
            RaiseError += new raiseError(MailToGoogle_RaiseError);
        }
        /// <summary>
        /// Handle all the Exception
        /// </summary>
        /// <param name="ex"></param>
        private void MailToGoogle_RaiseError(object ex)
        {
            // Casts the event argument back to Exception and passes it to the shared error
            // handler, with this instance as the source.
            BelreRio.CommonControls.Common.HandleError((Exception)ex, string.Empty, this, true, false, false);
        }
        /// <summary>
        /// This overload only throws. Callers must use the five-argument SendEmail.
        /// </summary>
        public override bool SendEmail(string MailTo, List<object> Attachment)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// This method send the mail to the given user
        /// </summary>
        /// <param name="MailTo">Receipent</param>
        /// <param name="Attachment">Attachments if any</param>
        public override bool SendEmail(string MailTo, object Attachment, SendMail.ObjectStatus AttachmentStatus, SendMail.ObjectType AttachmentType, string AttachmentPath)
        {
            // Returns true once the send thread has started, not once the mail has been delivered.
            // Send failures are reported later through RaiseError, from the worker thread.
            try
            {

                // Chooses a short time format that follows the culture's long time pattern. A
                // pattern such as h:mm:ss tt gives "h:mm tt", so 14:30 prints as "2:30 PM". A
                // pattern without tt, such as HH:mm:ss, gives "HH:mm" and prints "14:30".
                string strTimeFormat = "h:mm tt";

                if (DateTimeFormatInfo.CurrentInfo.LongTimePattern.ToString().Replace(DateTimeFormatInfo.CurrentInfo.TimeSeparator, "").Contains("tt")==false)
                {
                    strTimeFormat = "HH:mm";
                }
               
               else
                {
                 strTimeFormat = "h:mm tt";
                    // Cultures whose pattern puts the AM/PM marker first, for example "tt
                    // h:mm:ss", keep the marker first. The Substring cannot fail here, because the
                    // pattern is already known to contain "tt".
                    if (DateTimeFormatInfo.CurrentInfo.LongTimePattern.ToString().Substring(0, 2) == "tt")
                    {
                        strTimeFormat = "tt h:mm";
                    }
                }

                UserInteraction ui = UserInteraction.Instance;
                // The sender's server, account, password, port and SSL flag all come from the
                // stored user record for the current family ID. The account name is also used as
                // the From address.
                UserObject user = ui.GetUserDetails(CommonDataFunctions.familyID);
                string provider = string.Empty;
                string username = string.Empty;
                string password = string.Empty;
                string port = string.Empty;
                string strFromMailAddress = string.Empty;
                bool boolIsSLLEnable = true;

                provider = user.CalendarProvider;
                username = user.CalendarUserNameforMail;
                password = user.CalendarUserPassword;
                port = user.CalendarPort;
                boolIsSLLEnable = user.IsCalSSLEnable;
                strFromMailAddress= username;
                // With no provider configured the method returns false without building a message
                // or raising an error.
                if (provider == null || provider == string.Empty)
                {
                    return false;
                }
                // Overwrites the shared smtpClient field that the worker thread reads. A
                // non-numeric port string throws FormatException, which the catch below turns into
                // a false result.
                smtpClient = new SmtpClient(provider, Convert.ToInt32(port));
                NetworkCredential net = new NetworkCredential(username, password);
                smtpClient.EnableSsl = boolIsSLLEnable;
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Credentials = net;
                MailMessage MailMsg = new MailMessage();
                MailMsg.From = new MailAddress(strFromMailAddress);
                MailMsg.To.Add(MailTo);
                Attachment Attach;
                // An empty path means no attachment. Event files are attached with a content type
                // taken from the file name. Any other type is attached as JPEG.
                if (AttachmentPath != string.Empty)
                {
                    if (AttachmentType == ObjectType.Event)
                    {
                        Attach = new Attachment(AttachmentPath);
                    }
                    else
                    {
                        Attach = new Attachment(AttachmentPath, "image/jpeg");
                    }
                    MailMsg.Attachments.Add(Attach);
                }
                EventObject EventMail = (EventObject)Attachment;
                // For Russian, Korean, Japanese and Chinese UI cultures the message keeps its
                // default encodings. All other cultures switch the subject and body to the system
                // default encoding.
                if (!(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ru" ||
                      CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ko" ||
                      CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ja" ||
                      CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "zh"
                    ))
                {
                    MailMsg.SubjectEncoding = System.Text.Encoding.Default;
                    MailMsg.BodyEncoding = System.Text.Encoding.Default;
                }
                // Deleted gives the cancel prefix and Updated the update prefix. New and Unknown
                // both fall through to the create prefix. The subject then reads prefix, event
                // type, " -- ", title.
                if (AttachmentStatus == ObjectStatus.Deleted)
                {
                    MailMsg.Subject = (string)Application.Current.FindResource("MAIL_Sub_Cancel") + " " + EventMail.EventType + " -- " + EventMail.Title;
                }
                else if (AttachmentStatus == ObjectStatus.Updated)
                {
                    MailMsg.Subject = (string)Application.Current.FindResource("MAIL_Sub_Update") + " " + EventMail.EventType + " -- " + EventMail.Title;
                }
                else
                {
                    MailMsg.Subject = (string)Application.Current.FindResource("MAIL_Sub_Create") + " " + EventMail.EventType + " -- " + EventMail.Title;
                }
                // A missing description, or one that is "none" in any letter case, prints the
                // localized "none" text in the details line. Otherwise the two bodies are the
                // same: From, To, What, When, then Details.
                if (string.IsNullOrEmpty(EventMail.Description) || EventMail.Description.ToLower() == "none")
                {
                    MailMsg.Body = (string)Application.Current.FindResource("MAIL_From") + " " + strFromMailAddress + Environment.NewLine
                   + (string)Application.Current.FindResource("MAIL_To") + " " + MailTo + Environment.NewLine
                   + (string)Application.Current.FindResource("MAIL_What") + " " + EventMail.EventType + " -- " + EventMail.Title + Environment.NewLine
                   + (string)Application.Current.FindResource("MAIL_When") + " " + EventMail.Date_From.Date.ToString("MMMM dd, yyyy") + " " + EventMail.Date_From.ToString(strTimeFormat)
                   + " - " + EventMail.Date_To.Date.ToString("MMMM dd, yyyy") + " " + EventMail.Date_To.ToString(strTimeFormat) + Environment.NewLine
                   + (string)Application.Current.FindResource("MAIL_Details") + " " + (string)Application.Current.FindResource("SC_None");
                    // When a file is attached, one more localized line is added after the details.
                    if (AttachmentPath != string.Empty)
                    {
                        MailMsg.Body = MailMsg.Body + Environment.NewLine + (string)Application.Current.FindResource("MAIL_SMS");
                    }
                }
                else
                {
                    MailMsg.Body = (string)Application.Current.FindResource("MAIL_From") + " " + strFromMailAddress + Environment.NewLine
                   + (string)Application.Current.FindResource("MAIL_To") + " " + MailTo + Environment.NewLine
                   + (string)Application.Current.FindResource("MAIL_What") + " " + EventMail.EventType + " -- " + EventMail.Title + Environment.NewLine
                   + (string)Application.Current.FindResource("MAIL_When") + " " + EventMail.Date_From.Date.ToString("MMMM dd, yyyy") + " " + EventMail.Date_From.ToString(strTimeFormat)
                   + " - " + EventMail.Date_To.Date.ToString("MMMM dd, yyyy") + " " + EventMail.Date_To.ToString(strTimeFormat) + Environment.NewLine
                   + (string)Application.Current.FindResource("MAIL_Details") + " " + EventMail.Description;
                    if (AttachmentPath != string.Empty)
                    {
                        MailMsg.Body = MailMsg.Body + Environment.NewLine + (string)Application.Current.FindResource("MAIL_SMS");
                    }
                }
                // Start the new thread
                ParameterizedThreadStart pts = new ParameterizedThreadStart(this.SendMail);
                // The message object is the thread argument. SendMail owns it from here and
                // disposes it, so this method must not touch it after Start.
                Thread t = new Thread(pts);
                t.Start(MailMsg);
            }
            catch (Exception ex)
            {
                // Errors raised while building the message, such as a bad cast, a missing resource
                // or a bad address, are shown through the dispatcher before false is returned.
                if (RaiseError != null)
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, RaiseError, ex);
                }
                return false;

            }
            return true;
        }

        /// <summary>
        /// Runs on the worker thread started by SendEmail. It sends with the smtpClient field,
        /// which any later SendEmail call replaces. Any exception is mapped to a localized message
        /// and never leaves the thread.
        /// </summary>
        private   void  SendMail(object  MailMsg)
        {
            MailMessage mm = (MailMessage)MailMsg;
            try
            {
                smtpClient.Send(mm);
            }
            catch (SmtpException SMTPex)
            {
                #region catch SMTPexception
                // Maps the SMTP failure to a user message. An inner WebException that failed to
                // connect or lost its connection gives ERR_SendMailFailure, and any other inner
                // WebException gives ERR_MailFailSMTP. Without an inner exception, the status code
                // picks server-failure, host-failure or send-failure text, with ERR_MailFailSMTP
                // as the fallback.
                Exception newEx = new Exception();
                {
                    if (SMTPex.InnerException != null)
                    {
                        if (SMTPex.InnerException is WebException)
                        {
                            WebException WebEx = (WebException)SMTPex.InnerException;
                            if (WebEx.Status == WebExceptionStatus.ConnectFailure || WebEx.Status == WebExceptionStatus.ConnectionClosed)
                            {
                                newEx = new SmtpException((string)Application.Current.FindResource("ERR_SendMailFailure"));
                            }
                            else
                            {
                                newEx = new SmtpException((string)Application.Current.FindResource("ERR_MailFailSMTP"));
                            }
                        }
                    }
                    else if (SMTPex.StatusCode == SmtpStatusCode.GeneralFailure || SMTPex.StatusCode == SmtpStatusCode.ServiceNotAvailable || SMTPex.StatusCode == SmtpStatusCode.LocalErrorInProcessing)
                    {
                        newEx = new SmtpException((string)Application.Current.FindResource("ERR_MailFailSMTP"));
                    }
                    else if (SMTPex.StatusCode == SmtpStatusCode.MailboxBusy || SMTPex.StatusCode == SmtpStatusCode.MailboxUnavailable || SMTPex.StatusCode == SmtpStatusCode.ExceededStorageAllocation)
                    {
                        // Mailbox busy, mailbox unavailable and storage exceeded are reported as
                        // problems on the receiving host.
                        newEx = new SmtpException((string)Application.Current.FindResource("ERR_MailFailHost"));
                    }
                    else if (SMTPex.StatusCode == SmtpStatusCode.ClientNotPermitted || SMTPex.StatusCode == SmtpStatusCode.MustIssueStartTlsFirst)
                    {
                        newEx = new SmtpException((string)Application.Current.FindResource("ERR_SendMailFailure"));
                    }
                    else
                    {
                        newEx = new SmtpException((string)Application.Current.FindResource("ERR_MailFailSMTP"));
                    }



                    // Raises the error through the dispatcher with Invoke, so this worker thread
                    // waits until the UI handler has finished.
                    if (RaiseError != null)
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, RaiseError, newEx);
                    }

                #endregion
                }
            }
            catch (Exception ex)
            {
                #region catch All Exception
                // This is all not the fault of user
                {
                    // Any non-SMTP failure during the send is reported with the generic SMTP
                    // failure text, and the original exception is discarded.
                    Exception newEx = new Exception((string)Application.Current.FindResource("ERR_MailFailSMTP"));
                    if (RaiseError != null)
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, RaiseError, newEx);
                    }
                }
                #endregion
            }
            finally
            {
                #region Finally
                // Only the first attachment's name is used. It is looked up under the images
                // folder, whatever path was attached. For an attachment named pic.jpg, the images
                // folder's pic.jpg is deleted.
                if (mm.Attachments.Count > 0)
                {
                    string strPath = CommonDataFunctions.ImagesPath + @"\" + mm.Attachments[0].Name;
                    // Disposes the message before deleting, which releases the attachment's open
                    // file stream so that File.Delete can remove the file.
                    mm.Dispose();
                    //Delete File
                    if (File.Exists(strPath) == true)
                    {
                        File.Delete(strPath);
                    }

                }
                else
                {
                    mm.Dispose();
                }
                #endregion
            }
        }
        /// <summary>
        /// This method provide authenication to user.
        /// </summary>
        /// <param name="provider">provider to send mail.</param>
        /// <param name="port">Port number to send mail.</param>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        public override bool AuthenicateUser(string provider, int port, string username, string password)
        {

            // Checks a server and account without sending mail. It resolves the host, opens a TCP
            // connection to the first resolved address, then posts the login fields to a fixed
            // HTTPS login endpoint. A true result means none of these steps threw. The response
            // text is not inspected.
            try
            {
                System.Net.IPHostEntry hostEntry = System.Net.Dns.Resolve(provider);
                // The first resolved address is the only one tried. A failed connection throws
                // SocketException, which the general catch reports with the generic SMTP text.
                System.Net.IPEndPoint endPoint = new System.Net.IPEndPoint(hostEntry.AddressList[0], port);
                System.Net.Sockets.Socket socket = new System.Net.Sockets.Socket(endPoint.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                socket.Connect(endPoint);

                string url = "https://www.google.com/accounts/ClientLogin";

                NameValueCollection v = new NameValueCollection();
                v.Add("accountType", "HOSTED_OR_GOOGLE");
                v.Add("Email", username);
                v.Add("Passwd", password);
                v.Add("service", "cl");
                v.Add("source", CommonDataFunctions.strAppName);

                WebClient client = new WebClient();
                // An HTTP error status makes UploadValues throw WebException, which the general
                // catch below maps to ERR_SendMailFailure with a false result.
                String loginResponse = System.Text.Encoding.Default.GetString(client.UploadValues(url, v));
            }
            catch (SmtpException ex)
            {
                #region Catch SMTPexception
                // Same mapping as in SendMail, except that a lost or failed connection gets
                // ERR_MailFailConnection. An inner exception other than a WebException raises the
                // generic SMTP text at once, and then an empty exception as well.
                Exception newEx = new Exception();
                if (ex.InnerException != null)
                {
                    if (ex.InnerException is WebException)
                    {
                        WebException WebEx = (WebException)ex.InnerException;
                        if (WebEx.Status == WebExceptionStatus.ConnectFailure || WebEx.Status == WebExceptionStatus.ConnectionClosed)
                        {
                            newEx = new SmtpException((string)Application.Current.FindResource("ERR_MailFailConnection"));
                        }
                        else
                        {
                            newEx = new SmtpException((string)Application.Current.FindResource("ERR_MailFailSMTP"));
                        }
                    }
                    else
                    {
                        Exception SMTPEx = new Exception((string)Application.Current.FindResource("ERR_MailFailSMTP"));
                        if (RaiseError != null)
                        {
                            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, RaiseError, SMTPEx);
                        }


                    }
                }
                else if (ex.StatusCode == SmtpStatusCode.GeneralFailure || ex.StatusCode == SmtpStatusCode.ServiceNotAvailable || ex.StatusCode == SmtpStatusCode.LocalErrorInProcessing)
                {
                    newEx = new SmtpException((string)Application.Current.FindResource("ERR_MailFailSMTP"));
                }
                else if (ex.StatusCode == SmtpStatusCode.MailboxBusy || ex.StatusCode == SmtpStatusCode.MailboxUnavailable || ex.StatusCode == SmtpStatusCode.ExceededStorageAllocation)
                {
                    newEx = new SmtpException((string)Application.Current.FindResource("ERR_MailFailHost"));
                }
                else if (ex.StatusCode == SmtpStatusCode.ClientNotPermitted || ex.StatusCode == SmtpStatusCode.MustIssueStartTlsFirst)
                {
                    newEx = new SmtpException((string)Application.Current.FindResource("ERR_SendMailFailure"));
                }
                else
                {
                    newEx = new SmtpException((string)Application.Current.FindResource("ERR_MailFailSMTP"));
                }

                if (RaiseError != null)
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, RaiseError, newEx);
                }

                return false;

                #endregion
            }
            catch (Exception ex)
            {
                #region catch all Exception
                // WebException, from the login post, is reported as a send failure. Every other
                // exception gets the generic SMTP text. Both return false.
                if (ex is WebException)
                {
                    Exception WebEx = new Exception((string)Application.Current.FindResource("ERR_SendMailFailure"));
                    if (RaiseError != null)
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, RaiseError, WebEx);
                    }
                }
                // This is all not the fault of user
                else
                {
                    Exception newEx = new Exception((string)Application.Current.FindResource("ERR_MailFailSMTP"));
                    if (RaiseError != null)
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, RaiseError, newEx);
                    }
                }

                return false;
                #endregion
            }

            // Reached only when the connect and the login post both complete without throwing.
            return true;
        }


        /// <summary>
        /// This method provide authenication to user.
        /// </summary>
        /// <param name="provider">provider to send mail.</param>
        /// <param name="port">Port number to send mail.</param>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <param name="boolIsSLLEnable">Enable Secure Sockets.</param>
        public override bool AuthenicateUser(string provider, int port, string username, string password, bool boolIsSLLEnable)
        {


            // Checks the entered settings by sending a fixed welcome message from the account to
            // itself through a local SmtpClient, so the shared smtpClient field is left unchanged.
            // A true result means Send returned without throwing.
            try
            {
                MailMessage MailMsg = new MailMessage();
                MailMsg.From = new MailAddress(username);
                MailMsg.To.Add(username);
                MailMsg.Subject = "Welcome to Family Hub Calendar's";
                StringBuilder strBodyMailMsg = new StringBuilder();
                strBodyMailMsg.Append("Welcome to Family Hub Calendar's E-Mail notification feature" + Environment.NewLine);
                strBodyMailMsg.Append("You just have enabled E-Mail notification support on Family Hub Calendar" + Environment.NewLine);
                strBodyMailMsg.Append("Please note that all E-Mail notifications will be sent through this account only.");
                
                MailMsg.Body = strBodyMailMsg.ToString();
                SmtpClient smtpClient = new SmtpClient(provider, port);
                NetworkCredential net = new NetworkCredential(username, password);       
                smtpClient.EnableSsl = boolIsSLLEnable;
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Credentials = net;
                // Send runs on the calling thread and blocks it until the server accepts the
                // message or fails.
                smtpClient.Send(MailMsg);
            }
            catch (SmtpException ex)
            {
                #region Catch SMTPexceptions
                // An inner ArgumentOutOfRangeException is reported as a port error. An inner
                // exception of any other non-Web type leaves the message empty, and it is still
                // raised.
                Exception newEx = new Exception();
                if (ex.InnerException != null)
                {
                    if (ex.InnerException is WebException)
                    {
                        WebException WebEx = (WebException)ex.InnerException;
                        if (WebEx.Status == WebExceptionStatus.ConnectFailure || WebEx.Status == WebExceptionStatus.ConnectionClosed)
                        {
                            newEx = new SmtpException((string)Application.Current.FindResource("ERR_SendMailFailure"));
                        }
                        else
                        {
                            newEx = new SmtpException((string)Application.Current.FindResource("ERR_MailFailSMTP"));
                        }
                    }
                    else if (ex.InnerException is ArgumentOutOfRangeException)
                    {
                        newEx = new SmtpException((string)Application.Current.FindResource("ERR_Port"));
                    }
                }
                else if (ex.StatusCode == SmtpStatusCode.GeneralFailure || ex.StatusCode == SmtpStatusCode.ServiceNotAvailable || ex.StatusCode == SmtpStatusCode.LocalErrorInProcessing)
                {
                    newEx = new SmtpException((string)Application.Current.FindResource("ERR_MailFailSMTP"));
                }
                else if (ex.StatusCode == SmtpStatusCode.MailboxBusy || ex.StatusCode == SmtpStatusCode.MailboxUnavailable || ex.StatusCode == SmtpStatusCode.ExceededStorageAllocation)
                {
                    newEx = new SmtpException((string)Application.Current.FindResource("ERR_MailFailHost"));
                }
                else if (ex.StatusCode == SmtpStatusCode.ClientNotPermitted || ex.StatusCode == SmtpStatusCode.MustIssueStartTlsFirst)
                {
                    newEx = new SmtpException((string)Application.Current.FindResource("ERR_SendMailFailure"));
                }
                else
                {
                    newEx = new SmtpException((string)Application.Current.FindResource("ERR_MailFailSMTP"));
                }
                if (RaiseError != null)
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, RaiseError, newEx);
                }
                return false;
                #endregion
            }
            catch (Exception ex)
            {
                #region catch all exceptions
                // A WebException here gives the send-failure text. Any other exception, such as a
                // badly formed address, gives the generic SMTP text.
                if (ex is WebException)
                {
                    Exception WebEx = new Exception((string)Application.Current.FindResource("ERR_SendMailFailure"));
                    if (RaiseError != null)
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, RaiseError, WebEx);
                    }
                }
                // This is all not the fault of user
                else
                {
                    Exception newEx = new Exception((string)Application.Current.FindResource("ERR_MailFailSMTP"));
                    if (RaiseError != null)
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, RaiseError, newEx);
                    }
                }

                return false;
                #endregion
            }

            return true;
        }
    }
    #endregion
}

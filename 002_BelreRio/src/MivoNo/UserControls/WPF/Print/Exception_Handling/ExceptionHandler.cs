/*
 * Turns a print queue's PrintQueueStatus into a user-facing message by picking one of five
 * resource keys and looking up its text in the running WPF application's resources. Statuses that
 * describe normal activity, an idle queue or a mere warning yield an empty string, so a caller can
 * treat a non-empty result as a reason to report a printer problem. The class holds no state, and
 * each call does at most one resource lookup.
 */
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Resources;


namespace MivoNo.UserControls.WPF.Print.Exception_Handling
{
    static class ExceptionHandler
    {
       /// <summary>
       /// Each case only chooses a key. FindResource searches the resource dictionaries of
       /// Application.Current and throws if the key is absent, and ToString turns the found object
       /// into text. Application.Current must be set, as it is inside a running WPF application.
       /// </summary>
       public static string GetLocalizedPrintQueueStatusMessage(PrintQueueStatus PrintStatus)
        {
            // Stays empty when the status falls in the no-message group below.
            string RetValue = string.Empty;
            switch (PrintStatus)
            {
                case PrintQueueStatus.Busy:
                    RetValue = Application.Current.FindResource("ERR_PrinterNotAvailable").ToString();
                    break;
                case PrintQueueStatus.DoorOpen:
                    RetValue = Application.Current.FindResource("ERR_PrinterProblem").ToString();
                    break;
                case PrintQueueStatus.Error:
                    RetValue = Application.Current.FindResource("ERR_PrinterNotAvailable").ToString();
                    break;
                case PrintQueueStatus.IOActive:
                    RetValue = Application.Current.FindResource("ERR_PrinterNotAvailable").ToString();
                    break;
                case PrintQueueStatus.Initializing:
                    RetValue = Application.Current.FindResource("ERR_PrinterNotAvailable").ToString();
                    break;
                case PrintQueueStatus.ManualFeed:
                    RetValue = Application.Current.FindResource("ERR_PrinterNotAvailable").ToString();
                    break;
                // Out of toner has its own key, while TonerLow further down gives no message at
                // all.
                case PrintQueueStatus.NoToner:
                    RetValue = Application.Current.FindResource("ERR_PrinterTonnerProblem").ToString();
                    break;
                case PrintQueueStatus.NotAvailable:
                    RetValue = Application.Current.FindResource("ERR_PrinterNotAvailable").ToString();
                    break;
                case PrintQueueStatus.Offline:
                    RetValue = Application.Current.FindResource("ERR_PrinterNotAvailable").ToString();
                    break;
                case PrintQueueStatus.OutOfMemory:
                    RetValue = Application.Current.FindResource("ERR_PrinterNotAvailable").ToString();
                    break;
                case PrintQueueStatus.OutputBinFull:
                    RetValue = Application.Current.FindResource("ERR_PrinterProblem").ToString();
                    break;
                case PrintQueueStatus.PagePunt:
                    RetValue = Application.Current.FindResource("ERR_PrinterProblem").ToString();
                    break;
                // Paper jam, out of paper and other paper faults all share the paper key.
                case PrintQueueStatus.PaperJam:
                    RetValue = Application.Current.FindResource("ERR_PrinterPaperProblem").ToString();
                    break;
                case PrintQueueStatus.PaperOut:
                    RetValue = Application.Current.FindResource("ERR_PrinterPaperProblem").ToString();
                    break;
                case PrintQueueStatus.PaperProblem:
                    RetValue = Application.Current.FindResource("ERR_PrinterPaperProblem").ToString();
                    break;
                case PrintQueueStatus.Paused:
                    RetValue = Application.Current.FindResource("ERR_PrinterNotAvailable").ToString();
                    break;
                case PrintQueueStatus.PendingDeletion:
                    RetValue = Application.Current.FindResource("ERR_PrinterProblem").ToString();
                    break;
                case PrintQueueStatus.ServerUnknown:
                    RetValue = Application.Current.FindResource("ERR_PrinterProblem").ToString();
                    break;
                case PrintQueueStatus.UserIntervention:
                    RetValue = Application.Current.FindResource("ERR_PrinterProblem").ToString();
                    break;

                // These fall through together to break and leave RetValue empty, so None,
                // printing, waiting and the other normal or warning states give no message.
                case PrintQueueStatus.None:                //No need to return any value
                case PrintQueueStatus.Printing:
                case PrintQueueStatus.Waiting:
                case PrintQueueStatus.Processing:
                case PrintQueueStatus.WarmingUp:
                case PrintQueueStatus.TonerLow:
                case PrintQueueStatus.PowerSave:
                    break;
                // PrintQueueStatus is a flags enum, so a combined value such as Paused | PaperOut
                // equals no single case and lands here with the generic problem text.
                default:
                    RetValue = Application.Current.FindResource("ERR_PrinterProblem").ToString(); ;
                    break;
            }
            return RetValue;
        }
    }
}

namespace MivoNo.UserControls.WPF.Print.Printer
{
    using System.Collections.Generic;
    using System.Printing;
    using MivoNo.UserControls.WPF.Print.Exception_Handling;

    /// <summary>
    /// Printer part of the print wizard: the queues of the local print server that print, and
    /// the text to show for a queue's state.Defines the <see cref="PrinterList" />.
    /// </summary>
    internal static class PrinterList
    {
        /// <summary>
        /// The local and connected queues, without the fax queues.
        /// </summary>
        internal static List<PrintQueue> GetPrinters(LocalPrintServer printServer)
        {
            List<string> faxNames = new List<string>();
            foreach (PrintQueue faxQueue in printServer.GetPrintQueues(new EnumeratedPrintQueueTypes[] { EnumeratedPrintQueueTypes.Fax }))
            {
                faxNames.Add(faxQueue.FullName.ToUpperInvariant());
            }

            List<PrintQueue> printers = new List<PrintQueue>();
            foreach (PrintQueue printQueue in printServer.GetPrintQueues(new EnumeratedPrintQueueTypes[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }))
            {
                if (!faxNames.Contains(printQueue.FullName.ToUpperInvariant()))
                {
                    printers.Add(printQueue);
                }
            }

            return printers;
        }

        /// <summary>
        /// Reads the queue's state afresh; an empty text means the printer is ready.
        /// </summary>
        internal static string GetStatusMessage(PrintQueue printQueue)
        {
            printQueue.Refresh();
            return ExceptionHandler.GetLocalizedPrintQueueStatusMessage(printQueue.QueueStatus);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using System.Printing;
using System.Windows.Xps;
using System.Windows.Media;
using LorvoVan.Common;

namespace BelreRio.Classes
{
    /// <summary>
    /// Checks the default printer's state and prints a list of visuals to it through an XPS
    /// collator. printStatus stays false once any check fails.
    /// </summary>
    public class EventPrinting
    {
        LocalPrintServer locPrinter;
        /// <summary>
        /// Printable Area in DPI
        /// </summary>
        public Size PrintableArea;
        private PrintQueue quePrinter;
        private PrintCapabilities pc;
        public bool printStatus = true;
        public EventPrinting() : this(string.Empty)
        {
        }

        /// <summary>
        /// Works with the named local or connected printer, or with the default printer when the
        /// name is empty or not found.
        /// </summary>
        public EventPrinting(string printer)
        {
            printStatus = true;
            try
            {
                // Any exception other than PrintServerException is logged and clears printStatus,
                // which can leave quePrinter null. PrintView then throws inside its own catch and does nothing.
                locPrinter = new LocalPrintServer();

                //Default print que
                quePrinter = locPrinter.DefaultPrintQueue;
                if (!string.IsNullOrEmpty(printer))
                {
                    foreach (PrintQueue queue in locPrinter.GetPrintQueues(new EnumeratedPrintQueueTypes[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }))
                    {
                        if (queue.FullName.Equals(printer, StringComparison.OrdinalIgnoreCase))
                        {
                            quePrinter = queue;
                            break;
                        }
                    }
                }

                //To get printer capabilities
                pc = quePrinter.GetPrintCapabilities();
                // PrintableArea is taken from the default ticket. PrintView recomputes the area
                // for its own ticket but does not update this field.
                PrintableArea = new Size(pc.PageImageableArea.ExtentWidth,
                   pc.PageImageableArea.ExtentHeight);
            }

            //Problem with the printer, so dispose the printer object.
            catch (System.Printing.PrintServerException)
            {
                // The resource key must exist in the merged string dictionary, or FindResource
                // throws from inside this catch.
                CommonControls.Common.HandleError(new Exception(Application.Current.FindResource("ERR_PrinterNotAvailable").ToString()));
                this.printStatus = false;
                if (locPrinter != null)
                    locPrinter.Dispose();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                this.printStatus = false;
                if (locPrinter != null)
                    locPrinter.Dispose();
            }
        }

        /// <summary>
        /// The names of the local and connected printers, followed by the default printer's name
        /// as the last entry. No print server gives an empty list.
        /// </summary>
        public static List<string> GetInstalledPrinterList()
        {
            List<string> printers = new List<string>();
            try
            {
                using (LocalPrintServer printServer = new LocalPrintServer())
                {
                    foreach (PrintQueue queue in printServer.GetPrintQueues(new EnumeratedPrintQueueTypes[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }))
                    {
                        printers.Add(queue.FullName);
                    }
                    if (printers.Count > 0)
                    {
                        printers.Add(printServer.DefaultPrintQueue.FullName);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            return printers;
        }

        /// <summary>
        /// Print the individual visual from the visuals list.
        /// </summary>
        /// <param name="Visuals"></param>
        /// <param name="View"></param>
        public void PrintView(List<Visual> Visuals, string View)
        {
            try
            {
                //Refresh the printer settings
                this.quePrinter.Refresh();

                //Assign application title name to print job
                this.quePrinter.CurrentJobSettings.Description = View;

                #region Printer validation

                // Printer validation -----------------------------------------------------
                if ((this.quePrinter.IsNotAvailable) ||
                    (this.quePrinter.IsOffline) ||
                    (this.quePrinter.IsServerUnknown))
                {
                    CommonControls.Common.HandleError(new Exception(Application.Current.FindResource("ERR_PrinterNotAvailable").ToString()));
                    // The checks do not return early, so several errors can be shown for one
                    // attempt. Each one clears printStatus.
                    this.printStatus = false;
                }
                if (!this.quePrinter.HasToner)
                {
                    CommonControls.Common.HandleError(new Exception(Application.Current.FindResource("ERR_PrinterTonnerProblem").ToString()));
                    this.printStatus = false;
                }
                if ((this.quePrinter.IsOutOfPaper) || (this.quePrinter.HasPaperProblem) || (this.quePrinter.IsManualFeedRequired) || (this.quePrinter.IsPaperJammed) || (this.quePrinter.PagePunt))
                {
                    CommonControls.Common.HandleError(new Exception(Application.Current.FindResource("ERR_PrinterPaperProblem").ToString()));
                    this.printStatus = false;
                }
                // Printer door open, printer in error, printer out put bin full.
                if ((this.quePrinter.IsDoorOpened == true) || (this.quePrinter.IsInError == true) ||
                     (this.quePrinter.IsOutputBinFull) || (this.quePrinter.NeedUserIntervention))
                {
                    CommonControls.Common.HandleError(new Exception(Application.Current.FindResource("ERR_PrinterProblem").ToString()));
                    this.printStatus = false;
                }
                #endregion
               

                //If no problem with printer, take printing appointments.
                if (this.printStatus)
                {
                    XpsDocumentWriter xpsdw;             

                    // Prepare print ticket
                    PrintTicket pt = this.quePrinter.UserPrintTicket;
                    // These settings change the queue's UserPrintTicket object, which is passed
                    // with every Write. The scaling factor is a percentage, so 50 prints at half
                    // size.
                    pt.PageBorderless = PageBorderless.Borderless;
                    pt.PageMediaSize = new PageMediaSize(PageMediaSizeName.ISOA4);
                    pt.PageScalingFactor = 50;
                    pt.PageOrientation = PageOrientation.Landscape;

                    // To get printer capabilities
                    PrintCapabilities pc = this.quePrinter.GetPrintCapabilities(pt);
                    // Printable area in DPI
                    Size printArea = new Size(pc.PageImageableArea.ExtentWidth,
                        pc.PageImageableArea.ExtentHeight);
                    
                    // Create an XPS doc writer
                    xpsdw = PrintQueue.CreateXpsDocumentWriter(this.quePrinter);
                    // A single collator batches all the visuals into one print job. EndBatchWrite
                    // must follow the loop, or the job is not completed.
                    VisualsToXpsDocument vtdw = ((VisualsToXpsDocument)(xpsdw.CreateVisualsCollator()));
                    // Print appointment details for each
                    foreach (Visual vs in Visuals)
                    {
                        try
                        {
                            vtdw.Write(vs, pt);
                        }
                        catch (Exception ex)
                        {

                            // A cancel, or an IO error on an XPS device, stops the remaining
                            // pages. Other errors are logged and the loop moves on to the next
                            // visual.
                            if (ex is System.Printing.PrintingCanceledException)
                            {
                                CommonControls.Common.HandleError(new Exception(Application.Current.FindResource("ERR_PrintingCancelled").ToString()));
                                break;
                            }
                            if ((ex is IOException) && this.quePrinter.IsXpsDevice)
                            {
                                CommonControls.Common.HandleError(new Exception(Application.Current.FindResource("ERR_PrinterFileInUse").ToString()));
                                break;
                            }

                           ExceptionLogger.AppendToLog(ex);
                        }

                    }
                    vtdw.EndBatchWrite();
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                this.printStatus = false;
            }
            finally
            {
                // Runs even after a failure: the caller's list is emptied, and the print server is
                // disposed, so one instance supports only one print attempt.
                Visuals.Clear();
                if (locPrinter != null)
                    locPrinter.Dispose();
            }
        }

    }

}

/*
 * Runs the print wizard. The host hands over pages and paper sizes with SetPrintContent, then
 * calls Show, which loads the stored preferences through DataLayer, fills the paper and printer
 * lists, and selects the last-used entries or else the first ones. Print takes the selected
 * queue's ticket with the chosen paper size and sets Conversion.SelectedPrinter and
 * SelectedPrintTicket, which ConvertToPrintingPreference reads, before asking DataLayer to save;
 * it then writes every page scaled to the printable area. Save XPS writes the same pages to a file
 * with a fresh ticket and the whole sheet as its area. Results reach the host as bubbling routed
 * events, and errors are logged and shown in the printer status text.
 */
namespace MivoNo.UserControls.WPF.Print
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Printing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents.Serialization;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Windows.Xps;
    using System.Windows.Xps.Packaging;
    using MivoNo.UserControls.WPF.Print.BusinessObjects;
    using MivoNo.UserControls.WPF.Print.Classes;
    using MivoNo.UserControls.WPF.Print.Exception_Handling;
    using MivoNo.UserControls.WPF.Print.Printer;

    /// <summary>
    /// The print wizard: shows the pages an application hands it, lets the user pick a printer
    /// and a paper size, and prints the pages or writes them to an XPS file. The printer and the
    /// paper size last used are kept per application id.
    /// </summary>
    public partial class PrintUserControl : UserControl
    {
        #region Routed Events

        public static readonly RoutedEvent PreviousButtonClickedEvent = EventManager.RegisterRoutedEvent("PreviousButtonClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PrintUserControl));
        /// <summary>
        /// Raised both by the Cancel button and when the XPS writer throws
        /// PrintingCanceledException during printing.
        /// </summary>
        public static readonly RoutedEvent ApplicationPrintingCancelledEvent = EventManager.RegisterRoutedEvent("ApplicationPrintingCancelled", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PrintUserControl));
        /// <summary>
        /// Raised after a print job or an XPS file is written, with this control as its source.
        /// </summary>
        public static readonly RoutedEvent ApplicationPrintingCompletedEvent = EventManager.RegisterRoutedEvent("ApplicationPrintingCompleted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PrintUserControl));

        /// <summary>
        /// Raised after the pages are written to an XPS file; the file's path is the OriginalSource.
        /// </summary>
        public static readonly RoutedEvent ApplicationLaunchXPSDocEvent = EventManager.RegisterRoutedEvent("ApplicationLaunchXPSDoc", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PrintUserControl));

        /// <summary>
        /// CLR wrappers over AddHandler and RemoveHandler, so hosts can subscribe with ordinary
        /// event syntax.
        /// </summary>
        public event RoutedEventHandler PreviousButtonClicked { add { AddHandler(PreviousButtonClickedEvent, value); } remove { RemoveHandler(PreviousButtonClickedEvent, value); } }
        public event RoutedEventHandler ApplicationPrintingCancelled { add { AddHandler(ApplicationPrintingCancelledEvent, value); } remove { RemoveHandler(ApplicationPrintingCancelledEvent, value); } }
        public event RoutedEventHandler ApplicationPrintingCompleted { add { AddHandler(ApplicationPrintingCompletedEvent, value); } remove { RemoveHandler(ApplicationPrintingCompletedEvent, value); } }
        public event RoutedEventHandler ApplicationLaunchXPSDoc { add { AddHandler(ApplicationLaunchXPSDocEvent, value); } remove { RemoveHandler(ApplicationLaunchXPSDocEvent, value); } }

        #endregion

        #region Fields

        private string applicationName;
        private string applicationId;
        /// <summary>
        /// Created on the first Show and reused by every later Show and by Print.
        /// </summary>
        private DataLayer dataLayer;
        /// <summary>
        /// A new server is made on each Show and disposed on Close; the PrintQueue items in
        /// cmbPrinter come from it.
        /// </summary>
        private LocalPrintServer printServer;
        /// <summary>
        /// Starts empty so EnableButtons can count pages even before SetPrintContent is called.
        /// </summary>
        private List<Visual> printContent = new List<Visual>();
        /// <summary>
        /// Holds the caller's list itself rather than a copy, and may be null; Show replaces a null
        /// or empty list with the preferred sizes from the file.
        /// </summary>
        private List<PageMediaSize> paperSizes = new List<PageMediaSize>();

        #endregion

        #region Constructor

        /// <summary>
        /// The culture sets the control's language; the visibility is the Previous button's,
        /// for a host that has a step before printing.
        /// </summary>
        public PrintUserControl(CultureInfo culture, string appName, string appGuid, Visibility previousButtonVisibility)
        {
            InitializeComponent();
            // Sets the language used for formatting in bindings, for example from a culture whose
            // tag is "en-US".
            this.Language = XmlLanguage.GetLanguage(culture.IetfLanguageTag);
            this.applicationName = appName;
            this.applicationId = appGuid;
            btnPrevious.Visibility = previousButtonVisibility;
            btnPrevious.Click += new RoutedEventHandler(btnPrevious_Click);
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            btnPrint.Click += new RoutedEventHandler(btnPrint_Click);
            btnSaveXps.Click += new RoutedEventHandler(btnSaveXps_Click);
            cmbPrinter.SelectionChanged += new SelectionChangedEventHandler(cmbPrinter_SelectionChanged);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The pages to print, and the paper sizes the application offers; without sizes the
        /// preferred sizes of the preferences file are offered.
        /// </summary>
        public void SetPrintContent(List<Visual> visuals, List<PageMediaSize> pageMediaSizes)
        {
            // Copies the list so later changes to the caller's list don't change the pages. The
            // Visuals themselves are shared, and FitPage changes their transforms.
            this.printContent = new List<Visual>(visuals);
            this.paperSizes = pageMediaSizes;
            // Picks the singular format for exactly one page and the plural one otherwise. Both
            // resources take the count as {0}.
            tblPageCount.Text = string.Format(CultureInfo.CurrentCulture, this.FindResource(this.printContent.Count == 1 ? "str_Print_OnePage" : "str_Print_Pages").ToString(), this.printContent.Count);
        }

        /// <summary>
        /// Fills the printers and paper sizes, picks the ones this application last used, and shows
        /// the wizard.
        /// </summary>
        public void Show()
        {
            try
            {
                if (this.dataLayer == null)
                {
                    this.dataLayer = new DataLayer();
                }

                // Falls back to the preferred sizes only when the application offered none.
                if (this.paperSizes == null || this.paperSizes.Count == 0)
                {
                    this.paperSizes = this.dataLayer.GetPreferredPaperSize();
                }

                // Null when nothing is stored for this application; each use below checks for
                // that.
                PrintingPreferences preferences = this.dataLayer.GetApplicationPrintPreferences(this.applicationId, this.applicationName);

                cmbPaperSize.Items.Clear();
                foreach (PageMediaSize paperSize in this.paperSizes)
                {
                    ComboBoxItem paperItem = new ComboBoxItem();
                    paperItem.Content = this.GetPaperSizeText(paperSize);
                    paperItem.Tag = paperSize;
                    cmbPaperSize.Items.Add(paperItem);
                    // Sizes are matched by name only, so a stored size matches an offered size
                    // with the same name whatever its dimensions. If two entries share a name, the
                    // later one ends up selected.
                    if (preferences != null && preferences.PaperMediaSize != null && preferences.PaperMediaSize.PageMediaSizeName == paperSize.PageMediaSizeName)
                    {
                        cmbPaperSize.SelectedItem = paperItem;
                    }
                }

                // With no stored match, the first size is selected, so a paper size is always
                // chosen when any exist.
                if (cmbPaperSize.SelectedIndex < 0 && cmbPaperSize.Items.Count > 0)
                {
                    cmbPaperSize.SelectedIndex = 0;
                }

                // Disposes the previous server before replacing it, so calling Show again doesn't
                // leave the old one open.
                this.ClosePrintServer();
                this.printServer = new LocalPrintServer();
                List<PrintQueue> printers = PrinterList.GetPrinters(this.printServer);
                // Uses the stored printer name if there is one, otherwise the full name of the
                // default queue.
                string printerName = (preferences != null && !string.IsNullOrEmpty(preferences.Printer)) ? preferences.Printer : this.printServer.DefaultPrintQueue.FullName;
                cmbPrinter.ItemsSource = printers;
                // Find returns null when the stored printer no longer exists, which leaves nothing
                // selected and triggers the fallback below.
                cmbPrinter.SelectedItem = printers.Find(delegate(PrintQueue printQueue) { return printQueue.FullName == printerName; });
                if (cmbPrinter.SelectedIndex < 0 && printers.Count > 0)
                {
                    cmbPrinter.SelectedIndex = 0;
                }

                printProgress.Visibility = Visibility.Collapsed;
                // Recomputes the buttons now that pages, printer and status are all known.
                this.EnableButtons(true);
                this.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                // On any failure the message still appears and the wizard is still shown, so the
                // user sees why.
                ExceptionLogger.AppendToLog(ex);
                tblPrinterStatus.Text = ex.Message;
                this.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides the wizard and lets go of the pages and the print server.
        /// </summary>
        public void Close()
        {
            this.CloseAnimation();
            this.Visibility = Visibility.Collapsed;
            // Clears only this control's copy of the page list, not the caller's list.
            this.printContent.Clear();
            // Detaches the queues from the combo box before the server they came from is disposed.
            cmbPrinter.ItemsSource = null;
            this.ClosePrintServer();
        }

        /// <summary>
        /// Stops the progress spinner.
        /// </summary>
        public void CloseAnimation()
        {
            printProgress.CloseAnimation();
        }

        #endregion

        #region Private Methods

        private void ClosePrintServer()
        {
            if (this.printServer != null)
            {
                this.printServer.Dispose();
                this.printServer = null;
            }
        }

        private void EnableButtons(bool isEnabled)
        {
            btnPrevious.IsEnabled = isEnabled;
            btnCancel.IsEnabled = isEnabled;
            // Saving to XPS needs only pages, not a printer.
            btnSaveXps.IsEnabled = isEnabled && this.printContent.Count > 0;
            // Print also needs a selected printer and an empty status text, so any status message
            // from GetStatusMessage or any error shown there keeps Print disabled.
            btnPrint.IsEnabled = isEnabled && this.printContent.Count > 0 && cmbPrinter.SelectedItem != null && string.IsNullOrEmpty(tblPrinterStatus.Text);
        }

        /// <summary>
        /// The paper size's name from the string resources; a size that has none there shows its
        /// own name.
        /// </summary>
        private string GetPaperSizeText(PageMediaSize paperSize)
        {
            switch (paperSize.PageMediaSizeName)
            {
                case PageMediaSizeName.ISOA4:
                    return this.FindResource("str_Print_A4").ToString();
                case PageMediaSizeName.NorthAmericaLetter:
                    return this.FindResource("str_Print_Letter").ToString();
                case PageMediaSizeName.NorthAmerica4x6:
                    return this.FindResource("str_Print_4x6").ToString();
                case PageMediaSizeName.NorthAmerica5x7:
                    return this.FindResource("str_Print_5x7").ToString();
                default:
                    return paperSize.PageMediaSizeName.ToString();
            }
        }

        /// <summary>
        /// The chosen printer's ticket with the chosen paper size.
        /// </summary>
        private PrintTicket GetPrintTicket(PrintQueue printQueue)
        {
            // With no queue, as on the XPS path, a fresh default ticket is used.
            PrintTicket printTicket = printQueue != null ? printQueue.UserPrintTicket : new PrintTicket();
            ComboBoxItem paperItem = cmbPaperSize.SelectedItem as ComboBoxItem;
            if (paperItem != null)
            {
                // Tag holds the PageMediaSize that Show stored on each item.
                printTicket.PageMediaSize = (PageMediaSize)paperItem.Tag;
            }

            return printTicket;
        }

        /// <summary>
        /// The part of the chosen paper that is printed on: the printer's imageable area for the
        /// ticket, or the whole sheet when the pages go to a file or the printer can't tell its area.
        /// </summary>
        private static Rect GetPrintableArea(PrintQueue printQueue, PrintTicket printTicket)
        {
            PageImageableArea imageableArea = null;
            try
            {
                // Capabilities are asked for with this ticket, so the area reflects the chosen
                // paper size.
                imageableArea = printQueue != null ? printQueue.GetPrintCapabilities(printTicket).PageImageableArea : null;
            }
            catch (PrintQueueException ex)
            {
                // A queue that can't report its capabilities is logged, and the whole sheet is
                // used instead.
                ExceptionLogger.AppendToLog(ex);
            }

            if (imageableArea != null)
            {
                // The origin holds the printer's margins, so pages are placed inside them.
                return new Rect(imageableArea.OriginWidth, imageableArea.OriginHeight, imageableArea.ExtentWidth, imageableArea.ExtentHeight);
            }

            PageMediaSize paperSize = printTicket.PageMediaSize;
            // Rect.Empty when the size has no width or height; FitPage then leaves the page
            // unscaled.
            return paperSize != null && paperSize.Width.HasValue && paperSize.Height.HasValue ? new Rect(0, 0, paperSize.Width.Value, paperSize.Height.Value) : Rect.Empty;
        }

        /// <summary>
        /// Scales a page, keeping its proportions, into the printable area, so that a page laid
        /// out for another printer or paper still fits the sheet.
        /// </summary>
        private static void FitPage(Visual page, Rect printableArea)
        {
            FrameworkElement element = page as FrameworkElement;
            // Skips pages with no size, which avoids dividing by zero below.
            if (element == null || printableArea.IsEmpty || element.RenderSize.Width == 0 || element.RenderSize.Height == 0)
            {
                return;
            }

            // RenderSize is the page's size before its layout transform, so a page fitted once
            // is fitted again from the same size for another paper.
            double scale = Math.Min(printableArea.Width / element.RenderSize.Width, printableArea.Height / element.RenderSize.Height);
            // Uses one factor for both axes to keep proportions. For example, an 800 by 1000 page
            // in a 700 by 1000 area gets min(0.875, 1.0) = 0.875 and becomes 700 by 875. A
            // LayoutTransform is used so that measure and arrange see the scaled size.
            element.LayoutTransform = new ScaleTransform(scale, scale);
            element.Measure(printableArea.Size);
            // Placed at the area's origin, so the scaled page starts at the printer's margin.
            element.Arrange(new Rect(printableArea.Location, element.DesiredSize));
            // Applies the new layout before the collator serializes the page.
            element.UpdateLayout();
        }

        /// <summary>
        /// Writes every page through one collator, fitted to the printable area, moving the
        /// progress bar after each page.
        /// </summary>
        private void WritePages(XpsDocumentWriter xpsDocumentWriter, PrintTicket printTicket, Rect printableArea)
        {
            // Buttons stay disabled while writing so another print, save or close can't start part
            // way through.
            this.EnableButtons(false);
            // The progress bar counts pages; Report(i + 1) gives the number of pages done, so
            // three pages report 1, 2 and 3.
            printProgress.Start(this.printContent.Count);
            try
            {
                // The same ticket serves as both the document-sequence ticket and the document
                // ticket.
                SerializerWriterCollator collator = xpsDocumentWriter.CreateVisualsCollator(printTicket, printTicket);
                // The batch gathers every page written before EndBatchWrite into one document.
                collator.BeginBatchWrite();
                for (int i = 0; i < this.printContent.Count; i++)
                {
                    FitPage(this.printContent[i], printableArea);
                    collator.Write(this.printContent[i], printTicket);
                    printProgress.Report(i + 1);

                    // Lets the progress bar draw between pages.
                    Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
                }

                collator.EndBatchWrite();
            }
            finally
            {
                // Runs on success, cancel or failure, so the buttons always come back.
                printProgress.CloseAnimation();
                this.EnableButtons(true);
            }
        }

        #endregion

        #region Event Handlers

        private void cmbPrinter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                PrintQueue printQueue = cmbPrinter.SelectedItem as PrintQueue;
                // An empty message means the printer is ready; any text disables Print through
                // EnableButtons.
                tblPrinterStatus.Text = printQueue != null ? PrinterList.GetStatusMessage(printQueue) : string.Empty;
                this.EnableButtons(true);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Print is enabled only while a printer is selected, so a queue is expected here.
                PrintQueue printQueue = (PrintQueue)cmbPrinter.SelectedItem;
                PrintTicket printTicket = this.GetPrintTicket(printQueue);
                // These statics must be set before the save, since the saved preferences are read
                // from them. Saving happens before any page is written, so the choice is kept even
                // if printing then fails or is cancelled.
                Conversion.SelectedPrinter = printQueue.FullName;
                Conversion.SelectedPrintTicket = printTicket;
                this.dataLayer.SaveApplicationPrintPreferences(this.applicationId, this.applicationName);

                // Labels the job with the application's name in the print queue.
                printQueue.CurrentJobSettings.Description = this.applicationName;
                // The area comes from this queue's capabilities for the chosen ticket.
                this.WritePages(PrintQueue.CreateXpsDocumentWriter(printQueue), printTicket, GetPrintableArea(printQueue, printTicket));
                RaiseEvent(new RoutedEventArgs(ApplicationPrintingCompletedEvent, this));
            }
            catch (PrintingCanceledException)
            {
                // A cancel from the printing system is reported to the host as a cancel, not shown
                // as an error.
                RaiseEvent(new RoutedEventArgs(ApplicationPrintingCancelledEvent, this));
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                // Showing the message also keeps Print disabled the next time EnableButtons runs.
                tblPrinterStatus.Text = ex.Message;
            }
        }

        private void btnSaveXps_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                // The default name is the application name plus year-month-day and hour-minute,
                // formatted in the invariant culture so the name reads the same in every culture.
                saveFileDialog.FileName = this.applicationName + " " + DateTime.Now.ToString("yyyy-MM-dd HHmm", CultureInfo.InvariantCulture) + ".xps";
                saveFileDialog.DefaultExt = ".xps";
                saveFileDialog.Filter = "XPS (*.xps)|*.xps";
                if (saveFileDialog.ShowDialog() == true)
                {
                    // Deletes an existing file so the package starts empty instead of opening the
                    // old one.
                    if (File.Exists(saveFileDialog.FileName))
                    {
                        File.Delete(saveFileDialog.FileName);
                    }

                    // The using block closes the package before the events below, so the host gets
                    // a finished file.
                    using (XpsDocument xpsDocument = new XpsDocument(saveFileDialog.FileName, FileAccess.ReadWrite))
                    {
                        // No queue: a fresh ticket with the chosen paper and the whole sheet as
                        // the area. Preferences are not saved on this path.
                        PrintTicket printTicket = this.GetPrintTicket(null);
                        this.WritePages(XpsDocument.CreateXpsDocumentWriter(xpsDocument), printTicket, GetPrintableArea(null, printTicket));
                    }

                    // The file path string is passed as the event's source, which hosts read as
                    // OriginalSource.
                    RaiseEvent(new RoutedEventArgs(ApplicationLaunchXPSDocEvent, saveFileDialog.FileName));
                    RaiseEvent(new RoutedEventArgs(ApplicationPrintingCompletedEvent, this));
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                tblPrinterStatus.Text = ex.Message;
            }
        }

        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            // Only notifies the host; stepping back is left to the host.
            RaiseEvent(new RoutedEventArgs(PreviousButtonClickedEvent, this));
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The same event a cancelled print raises, so hosts handle both alike.
            RaiseEvent(new RoutedEventArgs(ApplicationPrintingCancelledEvent, this));
        }

        #endregion
    }
}

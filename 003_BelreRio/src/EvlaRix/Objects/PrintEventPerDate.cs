using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;


namespace EvlaRix.Objects
{
    /// <summary>
    /// Splits an EventPerDateEx's day-grouped events into printable pages by the height each event
    /// takes, which the printing layout measures through onGetEventHeight. PrintIndex and
    /// PrintIndexOffSet carry the position between calls, so a day too long for one page resumes
    /// on the next.
    /// </summary>
    public class PrintEventPerDate
    {
        public delegate double GetExactEventHeightForPrint(BelreRio.Objects.EventObject eventObject);

        /// <summary>
        /// Asked for the printed height of each event; without a handler every event takes one
        /// line of DefaultEventHeight.
        /// </summary>
        public event GetExactEventHeightForPrint onGetEventHeight;

        private const double DefaultEventHeight = 20;
        private EventPerDateEx eventPerDateEx;
        private int PrintIndex;
        private int PrintIndexOffSet;
        public Size Printablearea;

        public PrintEventPerDate(EventPerDateEx _eventPerDateEx, Size PrintableArea)
        {
            this.eventPerDateEx = _eventPerDateEx;
            Printablearea = PrintableArea;
        }

        /// <summary>
        /// Builds the pages after the first: each a Canvas of the printable size holding the page
        /// header (a ListBox styled PrintPageHeaderKey, with tblDateTimeForPrint and
        /// tblEventsForDay), a StackPanel with the events (a ListBox styled PrintEventsKey, with
        /// tblTodayEvents), and the page footer (a ListBox styled PrintPageFooterKey, with tblPage
        /// and tblPageNo), in that order. Call GetEventForPage(0, height) for the first page before.
        /// </summary>
        public List<Visual> GetPrintVisual()
        {
            List<Visual> lstvisual = new List<Visual>();

            try
            {
                int pageIndex = 1;
                while (PrintIndex < this.eventPerDateEx.EventList.Count)
                {
                    Canvas objCan = new Canvas();
                    objCan.Width = Printablearea.Width;
                    objCan.Height = Printablearea.Height;
                    ListBox lstboxHeader = CreatePageListBox("PrintPageHeaderKey");
                    ListBox lstboxFooter = CreatePageListBox("PrintPageFooterKey");
                    ListBox lstboxPrint = CreatePageListBox("PrintEventsKey");
                    lstboxPrint.ItemTemplate = (DataTemplate)Application.Current.FindResource("eventDataTemplate");
                    StackPanel spnlEvents = new StackPanel();
                    spnlEvents.Children.Add(lstboxPrint);
                    objCan.Children.Add(lstboxHeader);
                    objCan.Children.Add(spnlEvents);
                    objCan.Children.Add(lstboxFooter);

                    // The header and the footer are measured first; the events get the height
                    // left between them.
                    lstboxHeader.Measure(Printablearea);
                    lstboxFooter.Measure(Printablearea);
                    Canvas.SetTop(spnlEvents, lstboxHeader.DesiredSize.Height);
                    Canvas.SetTop(lstboxFooter, Math.Max(0, Printablearea.Height - lstboxFooter.DesiredSize.Height));
                    List<EventPerDates> lstPageEvents = GetEventForPage(pageIndex++, Printablearea.Height - lstboxHeader.DesiredSize.Height - lstboxFooter.DesiredSize.Height);
                    if (lstPageEvents.Count == 0)
                    {
                        break;
                    }
                    lstboxPrint.ItemsSource = lstPageEvents;

                    objCan.Measure(Printablearea);
                    objCan.Arrange(new Rect(Printablearea));
                    objCan.UpdateLayout();
                    lstvisual.Add(objCan);
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

            return lstvisual;
        }

        private ListBox CreatePageListBox(string styleKey)
        {
            ListBox lstbox = new ListBox();
            lstbox.Style = (Style)Application.Current.FindResource(styleKey);
            lstbox.Width = Printablearea.Width;
            lstbox.HorizontalAlignment = HorizontalAlignment.Left;
            lstbox.VerticalAlignment = VerticalAlignment.Top;
            return lstbox;
        }

        /// <summary>
        /// Collects the events that fill Height, starting at PrintIndex and skipping the
        /// PrintIndexOffSet events already printed from that day. Index 0 starts over from the
        /// first day. A page always takes at least one event, so an event taller than the page
        /// still gets printed and the paging moves on.
        /// </summary>
        public List<EventPerDates> GetEventForPage(int Index, double Height)
        {
            List<EventPerDates> lsteventPerDate = new List<EventPerDates>();
            if (Index == 0)
            {
                PrintIndex = 0;
                PrintIndexOffSet = 0;
            }

            double usedHeight = 0;
            while (PrintIndex < this.eventPerDateEx.EventList.Count)
            {
                EventPerDates objeventPerDate = this.eventPerDateEx.EventList[PrintIndex];
                EventPerDates objEventdate = new EventPerDates();
                objEventdate.EventDate = objeventPerDate.EventDate;
                while (PrintIndexOffSet < objeventPerDate.lstEvents.Count)
                {
                    BelreRio.Objects.EventObject objEvent = objeventPerDate.lstEvents[PrintIndexOffSet];
                    double eventHeight = onGetEventHeight != null ? onGetEventHeight(objEvent) : DefaultEventHeight;
                    if (usedHeight > 0 && usedHeight + eventHeight > Height)
                    {
                        if (objEventdate.lstEvents.Count > 0)
                        {
                            lsteventPerDate.Add(objEventdate);
                        }
                        return lsteventPerDate;
                    }
                    objEventdate.Add(objEvent);
                    usedHeight += eventHeight;
                    PrintIndexOffSet++;
                }
                if (objEventdate.lstEvents.Count > 0)
                {
                    lsteventPerDate.Add(objEventdate);
                }
                PrintIndex++;
                PrintIndexOffSet = 0;
            }

            return lsteventPerDate;
        }

    }
    /// <summary>
    /// Picks the printed look of an event: the week's look in the week view, otherwise the
    /// details look for all-day and multi-day events and the single-day look for the others.
    /// </summary>
    public class PrintEventTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            BelreRio.Objects.EventObject objEvent = item as BelreRio.Objects.EventObject;
            if (objEvent == null)
            {
                return null;
            }
            if (BelreRio.CommonControls.Common.CurrentLoadedView == "WeekView")
            {
                return (DataTemplate)Application.Current.FindResource("eventDetailsTemplateForWeekView");
            }
            if (objEvent.IsAllDay || BelreRio.CommonControls.Common.IsMultiDayEventForPrint(objEvent))
            {
                return (DataTemplate)Application.Current.FindResource("EventDetailsTemplate");
            }
            return (DataTemplate)Application.Current.FindResource("SingleDayEventDetailsTemplate");
        }
    }

    /// <summary>
    /// List of per-day event groups; ListEventCount counts the events of all the groups.
    /// </summary>
    public class EventPerDateEx
    {
        public int ListEventCount;

        public List<EventPerDates> _eventList;
        public List<EventPerDates> EventList
        {
            get
            {
                return _eventList;
            }
            set
            {
                _eventList = value;

            }
        }

        public EventPerDateEx()
        {
            EventList = new List<EventPerDates>();
            
        }

        public void Add(EventPerDates eventPerDates, BelreRio.Objects.EventObject objEvent)
        {
            try
            {
                eventPerDates.Add(objEvent);
                ListEventCount++;

            }
            catch { }
        }
        public void Add(EventPerDates Event)
        {
            try
            {
                _eventList.Add(Event);
                ListEventCount += Event.lstEvents.Count;

            }
            catch { }
        }

        
    }

    public class EventPerDates
    {
         public int ListEventCount;
         private DateTime _EventDate;
         private List<BelreRio.Objects.EventObject> _lstEvents;
         public DateTime EventDate
         {
             get { return _EventDate; }
             set { _EventDate = value; }
         }

         public List<BelreRio.Objects.EventObject> lstEvents
         {
             get { return _lstEvents; }
             set { _lstEvents = value; }
         }
         public EventPerDates()
         {
             // A new group defaults to the current date until EventDate is set.
             this.EventDate = DateTime.Now;
             lstEvents = new List<BelreRio.Objects.EventObject>();
         }

         public void Add(BelreRio.Objects.EventObject Event)
         {
             try
             {
                 lstEvents.Add(Event);
                 ListEventCount++;
             }
             catch { }

         }
    }

    public class DateEventsObject
    {
        private List<DateTime> _date;
        private List<BelreRio.Objects.EventObject> _events;

        public List<DateTime> CalDates
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
            }
        }

        public List<BelreRio.Objects.EventObject> Events
        {
            get
            {
                return _events;
            }
            set
            {
                _events = value;
            }
        }

       
    }

}

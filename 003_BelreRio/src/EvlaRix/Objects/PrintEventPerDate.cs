using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;


namespace EvlaRix.Objects
{
    /// <summary>
    /// Splits an EventPerDateEx's day-grouped events into printable pages; PrintIndex and
    /// PrintIndexOffSet carry the position between calls, so a day too long for one page resumes on
    /// the next.
    /// </summary>
    public class PrintEventPerDate
    {
        private EventPerDateEx eventPerDateEx;
        private int PrintIndex;
        private int PrintIndexOffSet;
        public Size Printablearea;

        public PrintEventPerDate(EventPerDateEx _eventPerDateEx, Size PrintableArea)
        {
            this.eventPerDateEx = _eventPerDateEx;
            Printablearea = PrintableArea;
        }

        public List<Visual> GetPrintVisual()
        {
            List<Visual> lstvisual = new List<Visual>();

            try
            {
                // The loop ends only when GetEventForPage has moved PrintIndex past the last day;
                // a call that makes no progress would spin forever, and an empty EventList gives
                // an empty list.
                while (PrintIndex < this.eventPerDateEx.EventList.Count)
                {
                    Canvas objCan = new Canvas();
                    ListBox lstboxPrint = new ListBox();
                    // Height is taken from the printable width and width from the height, so the
                    // list is laid out for a page turned sideways, with a 100-unit border on each.
                    lstboxPrint.Height = Printablearea.Width - 100;
                    lstboxPrint.Width = Printablearea.Height - 100;
                    lstboxPrint.Style = (Style)Application.Current.FindResource("PrintEventsKey");
                    // Index 2 is never 0, so every page here uses the 30-line limit and PrintIndex
                    // is never reset; a second call on the same instance returns no pages.
                    lstboxPrint.ItemsSource = GetEventForPage(2);
                    lstboxPrint.ItemTemplate = (DataTemplate)Application.Current.FindResource("eventDataTemplate");
                    lstboxPrint.HorizontalAlignment = HorizontalAlignment.Left;
                    lstboxPrint.VerticalAlignment = VerticalAlignment.Top;
                    objCan.Children.Add(lstboxPrint);
                    objCan.Margin = new Thickness(50, 50, 0, 0);
                    // Both resources are looked up by key from the application, so a missing key
                    // throws and the empty catch returns whatever pages were built so far.
                    objCan.Arrange(new Rect(new Size(2000, 2000)));
                    objCan.Measure(new Size(2000, 2000));
                    objCan.UpdateLayout();
                    lstvisual.Add(objCan);
                   
                }

            }
            catch { }
            
            return lstvisual;
         
            
        }
        /// <summary>
        /// Collects up to LineCount event lines (10 when Index is 0, else 30), starting at
        /// PrintIndex and skipping PrintIndexOffSet events already printed from that day.
        /// </summary>
        public List<EventPerDates> GetEventForPage(int Index)
        {
            int LineCount = 30;
            int ILineCount = 0;
            List<EventPerDates> lsteventPerDate = new List<EventPerDates>();


            try
            {
                // Index 0 starts printing over from the first day with a shorter first page.
                if (Index == 0)
                {
                    LineCount = 10;
                    PrintIndex = 0;
                }
                // A zero offset with PrintIndex past the start means the previous page ended on a
                // whole day, so move to the next day.
                if (PrintIndexOffSet == 0 && PrintIndex != 0)
                {
                    PrintIndex++;
                }

                for (int i = PrintIndex; i < this.eventPerDateEx.EventList.Count; i++)
                {
                    EventPerDates objeventPerDate = this.eventPerDateEx.EventList[i];

                    // A day fits when its unprinted events plus the lines already used stay within
                    // the limit; e.g. 12 events, offset 0, 25 used, limit 30 gives 37, so it does
                    // not fit.
                    if ((objeventPerDate.lstEvents.Count - PrintIndexOffSet) + ILineCount <= LineCount)
                    {

                        // Days with no events take no lines and add nothing to the page, but still
                        // advance PrintIndex.
                        if (objeventPerDate.lstEvents.Count > 0)
                        {
                            EventPerDates objEventdate = new EventPerDates();
                            objEventdate.EventDate = objeventPerDate.EventDate;
                            objEventdate.lstEvents = objeventPerDate.lstEvents.GetRange(PrintIndexOffSet, objeventPerDate.lstEvents.Count - PrintIndexOffSet);
                            lsteventPerDate.Add(objEventdate);
                            // Adds the full count, not the count after the offset, so a resumed
                            // day uses more of the page than it prints.
                            ILineCount = ILineCount + objeventPerDate.lstEvents.Count;
                        }
                        PrintIndexOffSet = 0;
                    }
                    else
                    {
                        // Lines left on this page, raised by the offset; with 25 used, limit 30
                        // and offset 0 this is 5 events.
                        int IRemainedLines = LineCount - ILineCount + PrintIndexOffSet;
                        if (IRemainedLines > 0)
                        {
                            EventPerDates objEventdate = new EventPerDates();
                            objEventdate.EventDate = objeventPerDate.EventDate;
                            // Always takes from index 0, not from PrintIndexOffSet.
                            objEventdate.lstEvents = objeventPerDate.lstEvents.GetRange(0, IRemainedLines);
                            lsteventPerDate.Add(objEventdate);
                        }
                        // Remembers how many events of this day went out, and leaves PrintIndex on
                        // this day so the next page resumes it.
                        PrintIndexOffSet = LineCount - ILineCount;
                        break;
                    }
                    PrintIndex++;

                }
            }
            catch { }

            return lsteventPerDate;
        }

    }
    /// <summary>
    /// List of per-day event groups; ListEventCount counts events added through the two-argument
    /// Add, but the one-argument Add overwrites it.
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
                // Sets, not adds, the count to the latest day's events.
                ListEventCount= Event.lstEvents.Count;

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

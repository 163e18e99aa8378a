using System;
using System.Collections.Generic;
using System.Globalization;
using BelreRio.DAL.Common;
using BelreRio.DAL.User;
using BelreRio.Objects;
using LorvoVan.Common;
using BelreRio.Classes;

namespace BelreRio.DAL.Calendar
{
    /// <summary>
    /// Base for calendar sync providers; each method works against the calendar feed named by
    /// WCalFeed or the provider's own date filters.
    /// </summary>
    public abstract class CalendarInteraction
    {
        /// <summary>
        /// Service and the returned object are typed loosely so each provider can pass its own
        /// service and credential types.
        /// </summary>
        public abstract object Authenticate(object Service, string Username, string Password);

        /// <summary>
        /// This method will return all events saved in of user in Calendar
        /// </summary>
        public abstract List<EventObject> GetAllExistingEvents(string WCalFeed);

        /// <summary>
        /// This method will return all events falling between given dates in of user in Calendar
        /// Filetering will be happning on Calendar side
        /// </summary>
        /// <param name="datetimeDateFrom"> Starting time of event </param>
        /// <param name="datetimeDateTill"> Ending time of event </param>
        /// <param name="StatusFilter"> Status can be 'null' or 'cancelled' </param>
        public abstract List<EventObject> GetCalFilteredEventsOnRange(DateTime datetimeDateFrom, DateTime datetimeDateTill, BelreRio.Classes.EventClass.StatusFilter StatusFilter);

        /// <summary>
        /// This method will return all events updated days ago in of user in Calendar
        /// Filetering will be happning on Calendar side
        /// </summary>
        /// <param name="dateTimePublishedOn"> Published on </param>
        /// <param name="dateTimeUpdatedOn"> Updated on </param>
        public abstract List<EventObject> GetDaysFilteredEvents(DateTime dateTimePublishedOn, DateTime dateTimeUpdatedOn);

        /// <summary>
        /// This method will insert all the Events into Calendar
        /// </summary>
        public abstract bool InsertEvents(List<EventObject> Events, string WCalFeed);

        /// <summary>
        /// This method will update the collection of Events satisfying the criteria
        /// </summary>
        public abstract bool UpdateEvents(List<EventObject> EventList, string WCalFeed);

        /// <summary>
        /// This method will delete the collection of Events satisfying the criteria
        /// </summary>
        public abstract bool DeleteEvent(List<string> EventList, string WCalFeed);
    }
}

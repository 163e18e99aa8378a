// Stand-in for the Google.GData CalendarService and the online calendar server behind it.
// The server is replaced by a store on this machine: one folder per user name under the folder
// that the GDATA_STORE environment variable names, or else LOCALAPPDATA/GDataStore. The user's
// calendars are kept in calendars.xml there, and each calendar's events in <calendar id>.xml.
// Feed Uris are only read for their path (.../feeds/<user or calendar>/...): nothing is sent.
// Sign-in is a plain stand-in: any non-empty user name is accepted, the password is not checked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Google.GData.Client;

namespace Google.GData.Calendar
{
    public class CalendarService
    {
        private const string FeedsPath = "/calendar/feeds/";
        private const string DefaultCalendar = "default";
        private string applicationName;
        private string userName = string.Empty;

        public CalendarService(string applicationName)
        {
            this.applicationName = applicationName;
        }

        public void setUserCredentials(string username, string password)
        {
            userName = username ?? string.Empty;
        }

        #region Requests

        public CalendarFeed Query(CalendarQuery query)
        {
            return (CalendarFeed)Query((FeedQuery)query);
        }

        public EventFeed Query(EventQuery query)
        {
            return (EventFeed)Query((FeedQuery)query);
        }

        /// <summary>
        /// Gives back the calendars (an owncalendars Uri), one event (an entry Uri) or the events
        /// of a calendar. Cancelled events come back only with an updated-min parameter; the
        /// updated-min/-max parameters (yyyy-MM-dd) and StartDate/EndDate filter the events.
        /// </summary>
        public AtomFeed Query(FeedQuery query)
        {
            string[] path = ParsePath(query.Uri);
            bool calendars = path[1] == "owncalendars";
            string entryId = path.Length > 3 ? path[3] : null;
            XmlDocument document = LoadFeed(calendars ? null : path[0]);
            AtomFeed feed = calendars ? (AtomFeed)new CalendarFeed(query.Uri, this) : new EventFeed(query.Uri, this);
            feed.Updated = DateTime.Now;

            string updatedMin = QueryParameter(query.Uri, "updated-min");
            string updatedMax = QueryParameter(query.Uri, "updated-max");

            foreach (XmlElement element in document.DocumentElement.ChildNodes)
            {
                AtomEntry entry = ReadEntry(element, calendars);
                EventEntry eventEntry = entry as EventEntry;
                bool cancelled = eventEntry != null && eventEntry.Status.Value == EventEntry.EventStatus.CANCELED;

                if (entryId != null)
                {
                    if (eventEntry != null && eventEntry.EventId == entryId && !cancelled)
                    {
                        feed.Entries.Add(entry);
                    }
                    continue;
                }

                if ((cancelled && updatedMin == null)
                    || (updatedMin != null && entry.Updated.Date < DateTime.Parse(updatedMin, CultureInfo.InvariantCulture).Date)
                    || (updatedMax != null && entry.Updated.Date > DateTime.Parse(updatedMax, CultureInfo.InvariantCulture).Date)
                    || (eventEntry != null && !InRange(eventEntry, query.StartDate, query.EndDate)))
                {
                    continue;
                }

                feed.Entries.Add(entry);
            }

            if (entryId != null && feed.Entries.Count == 0)
            {
                throw new GDataRequestException(404, "No event at " + query.Uri);
            }

            return feed;
        }

        /// <summary>
        /// Stores a new calendar (owncalendars Uri) or event (a calendar's event feed Uri), with a
        /// new id, and gives it back.
        /// </summary>
        public AtomEntry Insert(Uri feedUri, AtomEntry entry)
        {
            string[] path = ParsePath(feedUri);
            bool calendars = path[1] == "owncalendars";
            XmlDocument document = LoadFeed(calendars ? null : path[0]);
            string id = Guid.NewGuid().ToString("N");
            string feedBase = feedUri.GetLeftPart(UriPartial.Path).TrimEnd('/');

            if (calendars)
            {
                entry.Id = new AtomId(feedBase.Substring(0, feedBase.IndexOf(FeedsPath) + FeedsPath.Length) + DefaultCalendar + "/calendars/" + id);
            }
            else
            {
                entry.Id = new AtomId(feedBase + "/" + id);
                ((EventEntry)entry).EventId = id;
                ((EventEntry)entry).Status = new EventEntry.EventStatus(EventEntry.EventStatus.CONFIRMED);
            }

            entry.EditUri = new AtomUri(entry.Id.Content);
            entry.Published = entry.Updated = DateTime.Now;
            entry.Service = this;
            WriteEntry(document, entry, null);
            SaveFeed(document, calendars ? null : path[0]);
            return entry;
        }

        /// <summary>
        /// Replaces the stored event that the entry's edit Uri names.
        /// </summary>
        public AtomEntry Update(AtomEntry entry)
        {
            string target = entry.EditUri != null ? entry.EditUri.Content : entry.Id.Content;
            if (string.IsNullOrEmpty(target))
            {
                throw new GDataRequestException(404, "The entry has no Uri");
            }

            Uri uri = new Uri(target);
            string[] path = ParsePath(uri);
            XmlDocument document = LoadFeed(path[0]);
            XmlElement stored = FindEvent(document, uri, path);
            EventEntry old = (EventEntry)ReadEntry(stored, false);

            EventEntry eventEntry = (EventEntry)entry;
            eventEntry.Id = old.Id;
            eventEntry.EditUri = old.EditUri;
            eventEntry.EventId = old.EventId;
            eventEntry.Status = old.Status;
            eventEntry.Published = old.Published;
            eventEntry.Updated = DateTime.Now;
            eventEntry.Service = this;
            WriteEntry(document, eventEntry, stored);
            SaveFeed(document, path[0]);
            return eventEntry;
        }

        /// <summary>
        /// Deletes a calendar (a .../calendars/id Uri) with its events, or marks an event
        /// cancelled, so that later queries with updated-min report the deletion.
        /// </summary>
        public void Delete(Uri uri)
        {
            string[] path = ParsePath(uri);
            if (path[1] == "calendars")
            {
                XmlDocument calendars = LoadFeed(null);
                foreach (XmlElement element in calendars.DocumentElement.ChildNodes)
                {
                    if (element.SelectSingleNode("id").InnerText.EndsWith("/" + path[2]))
                    {
                        calendars.DocumentElement.RemoveChild(element);
                        SaveFeed(calendars, null);
                        File.Delete(FeedFile(path[2]));
                        return;
                    }
                }
                throw new GDataRequestException(404, "No calendar at " + uri);
            }

            XmlDocument document = LoadFeed(path[0]);
            XmlElement stored = FindEvent(document, uri, path);
            EventEntry entry = (EventEntry)ReadEntry(stored, false);
            entry.Status = new EventEntry.EventStatus(EventEntry.EventStatus.CANCELED);
            entry.Updated = DateTime.Now;
            WriteEntry(document, entry, stored);
            SaveFeed(document, path[0]);
        }

        /// <summary>
        /// Runs the insert, update and delete of each entry in the feed, in order, on the feed
        /// that the batch Uri belongs to. The result holds a copy of each entry as stored, with
        /// its status: 201 inserted, 200 updated or deleted, 404 no such event, 400 no operation.
        /// </summary>
        public AtomFeed Batch(AtomFeed feed, Uri batchUri)
        {
            Uri feedUri = new Uri(batchUri.GetLeftPart(UriPartial.Path).Replace("/batch", string.Empty));
            EventFeed result = new EventFeed(batchUri, this);
            result.Updated = DateTime.Now;

            foreach (AtomEntry entry in feed.Entries)
            {
                AtomEntry answer = entry.Copy();
                answer.BatchData = entry.BatchData == null ? new GDataBatchEntryData(string.Empty, GDataBatchOperationType.insert)
                    : new GDataBatchEntryData(entry.BatchData.Id, entry.BatchData.Type);
                answer.BatchData.Status.Code = 400;

                try
                {
                    if (entry.BatchData != null)
                    {
                        switch (entry.BatchData.Type)
                        {
                            case GDataBatchOperationType.insert:
                                Insert(feedUri, answer);
                                answer.BatchData.Status.Code = 201;
                                break;
                            case GDataBatchOperationType.update:
                                Update(answer);
                                answer.BatchData.Status.Code = 200;
                                break;
                            case GDataBatchOperationType.delete:
                                Delete(new Uri(entry.EditUri.Content));
                                answer.BatchData.Status.Code = 200;
                                break;
                        }
                    }
                }
                catch (GDataRequestException ex)
                {
                    answer.BatchData.Status.Code = ex.StatusCode;
                }

                result.Entries.Add(answer);
            }

            return result;
        }

        #endregion

        #region Store

        /// <summary>
        /// The path parts after /calendar/feeds/: user or calendar id, then the projection and,
        /// for one entry, its id. Refuses a request before sign-in.
        /// </summary>
        private string[] ParsePath(Uri uri)
        {
            if (string.IsNullOrEmpty(userName))
            {
                throw new GDataRequestException(401, "Not signed in");
            }

            string path = uri.AbsolutePath;
            int start = path.IndexOf(FeedsPath);
            string[] parts = start < 0 ? new string[0] : Uri.UnescapeDataString(path.Substring(start + FeedsPath.Length)).Split('/');
            if (parts.Length < 3)
            {
                throw new GDataRequestException(400, "Not a calendar feed: " + uri);
            }

            if (parts[0].Length == 0)
            {
                parts[0] = DefaultCalendar;
            }

            return parts;
        }

        private static string QueryParameter(Uri uri, string name)
        {
            foreach (string pair in uri.Query.TrimStart('?').Split('&'))
            {
                if (pair.StartsWith(name + "="))
                {
                    return Uri.UnescapeDataString(pair.Substring(name.Length + 1));
                }
            }

            return null;
        }

        private static bool InRange(EventEntry entry, DateTime start, DateTime end)
        {
            foreach (Google.GData.Extensions.When time in entry.Times)
            {
                if ((start == DateTime.MinValue || time.EndTime >= start) && (end == DateTime.MinValue || time.StartTime <= end))
                {
                    return true;
                }
            }

            return entry.Times.Count == 0;
        }

        private string UserFolder()
        {
            string root = Environment.GetEnvironmentVariable("GDATA_STORE");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GDataStore");
            }

            string user = userName;
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                user = user.Replace(c, '_');
            }

            return Path.Combine(root, user);
        }

        /// <summary>
        /// The file of the user's calendars (calendarId null) or of one calendar's events.
        /// </summary>
        private string FeedFile(string calendarId)
        {
            return Path.Combine(UserFolder(), (calendarId ?? "calendars") + ".xml");
        }

        /// <summary>
        /// Loads a feed file, empty when it doesn't exist yet. A calendar's events can only be
        /// had while the calendar exists; "default" is always there.
        /// </summary>
        private XmlDocument LoadFeed(string calendarId)
        {
            if (calendarId != null && calendarId != DefaultCalendar)
            {
                bool found = false;
                foreach (XmlElement element in LoadFeed(null).DocumentElement.ChildNodes)
                {
                    found |= element.SelectSingleNode("id").InnerText.EndsWith("/" + calendarId);
                }

                if (!found)
                {
                    throw new GDataRequestException(404, "No calendar " + calendarId);
                }
            }

            XmlDocument document = new XmlDocument();
            string file = FeedFile(calendarId);
            if (File.Exists(file))
            {
                document.Load(file);
            }
            else
            {
                document.AppendChild(document.CreateElement("feed"));
            }

            return document;
        }

        private void SaveFeed(XmlDocument document, string calendarId)
        {
            Directory.CreateDirectory(UserFolder());
            document.Save(FeedFile(calendarId));
        }

        private XmlElement FindEvent(XmlDocument document, Uri uri, string[] path)
        {
            foreach (XmlElement element in document.DocumentElement.ChildNodes)
            {
                if (path.Length > 3 && element.SelectSingleNode("eventId").InnerText == path[3]
                    && element.SelectSingleNode("status").InnerText != EventEntry.EventStatus.CANCELED)
                {
                    return element;
                }
            }

            throw new GDataRequestException(404, "No event at " + uri);
        }

        private AtomEntry ReadEntry(XmlElement element, bool calendar)
        {
            AtomEntry entry = calendar ? (AtomEntry)new CalendarEntry() : new EventEntry();
            entry.ReadFrom(element);
            entry.Service = this;
            return entry;
        }

        /// <summary>
        /// Writes the entry into the feed document, in place of the replaced element if given.
        /// </summary>
        private static void WriteEntry(XmlDocument document, AtomEntry entry, XmlElement replaced)
        {
            XmlElement element = document.CreateElement("entry");
            entry.WriteTo(element);
            if (replaced != null)
            {
                document.DocumentElement.ReplaceChild(element, replaced);
            }
            else
            {
                document.DocumentElement.AppendChild(element);
            }
        }

        #endregion
    }
}

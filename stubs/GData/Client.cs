// Stand-in for the Google.GData client library (namespace Google.GData.Client): the Atom feed,
// entry, query and batch types that the calendar sync calls. Nothing is sent over the network:
// CalendarService keeps every feed as a file on this machine (see CalendarService.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Google.GData.Calendar;
using Google.GData.Extensions;

namespace Google.GData.Client
{
    /// <summary>
    /// A text part of an entry, such as its title or summary.
    /// </summary>
    public class AtomTextConstruct
    {
        public string Text = string.Empty;
    }

    /// <summary>
    /// The content (description) of an entry.
    /// </summary>
    public class AtomContent
    {
        public string Content = string.Empty;
    }

    /// <summary>
    /// A Uri held as text; empty when unset.
    /// </summary>
    public class AtomUri
    {
        public string Content;

        public AtomUri(string uri)
        {
            Content = uri ?? string.Empty;
        }

        public AtomUri(Uri uri) : this(uri == null ? null : uri.AbsoluteUri)
        {
        }

        public string AbsoluteUri
        {
            get { return Content; }
        }

        /// <summary>
        /// The Uri text, or null when none is set.
        /// </summary>
        public string Uri
        {
            get { return string.IsNullOrEmpty(Content) ? null : Content; }
        }

        public override string ToString()
        {
            return Content;
        }
    }

    /// <summary>
    /// The id of an entry: the Uri of the entry in its feed.
    /// </summary>
    public class AtomId : AtomUri
    {
        public AtomId(string uri) : base(uri)
        {
        }
    }

    public enum GDataBatchOperationType
    {
        insert,
        update,
        delete
    }

    /// <summary>
    /// The result of one batch operation, as an HTTP status code.
    /// </summary>
    public class GDataBatchStatus
    {
        public int Code;
    }

    /// <summary>
    /// The batch id and operation of an entry sent in a batch, and its status in the result.
    /// </summary>
    public class GDataBatchEntryData
    {
        public string Id;
        public GDataBatchOperationType Type;
        public GDataBatchStatus Status = new GDataBatchStatus();

        public GDataBatchEntryData(string id, GDataBatchOperationType type)
        {
            Id = id;
            Type = type;
        }
    }

    /// <summary>
    /// Thrown when the store refuses a request: no sign-in, or no entry or calendar at the Uri.
    /// </summary>
    public class GDataRequestException : Exception
    {
        public int StatusCode;

        public GDataRequestException(int statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }
    }

    /// <summary>
    /// A query on a feed Uri; StartDate and EndDate, when set, keep the events whose time falls
    /// in that range.
    /// </summary>
    public class FeedQuery
    {
        public Uri Uri;
        public DateTime StartDate;
        public DateTime EndDate;
    }

    /// <summary>
    /// One entry of a feed. Entries returned by the service remember it, so that Update and
    /// Delete reach the store.
    /// </summary>
    public class AtomEntry
    {
        public AtomTextConstruct Title = new AtomTextConstruct();
        public AtomTextConstruct Summary = new AtomTextConstruct();
        public AtomContent Content = new AtomContent();
        public AtomId Id = new AtomId(string.Empty);
        public AtomUri EditUri;
        public DateTime Published;
        public DateTime Updated;
        public GDataBatchEntryData BatchData;
        public List<object> ExtensionElements = new List<object>();

        internal CalendarService Service;

        /// <summary>
        /// True for an entry that did not come from the store.
        /// </summary>
        public bool IsDirty()
        {
            return Service == null;
        }

        public AtomEntry Update()
        {
            return Service.Update(this);
        }

        public void Delete()
        {
            Service.Delete(new Uri(EditUri.Content));
        }

        internal AtomEntry Copy()
        {
            return (AtomEntry)MemberwiseClone();
        }

        internal virtual void WriteTo(XmlElement element)
        {
            Write(element, "id", Id.Content);
            Write(element, "title", Title.Text);
            Write(element, "summary", Summary.Text);
            Write(element, "content", Content.Content);
            Write(element, "published", Published.ToString("o", CultureInfo.InvariantCulture));
            Write(element, "updated", Updated.ToString("o", CultureInfo.InvariantCulture));
            foreach (object extension in ExtensionElements)
            {
                ExtendedProperty property = extension as ExtendedProperty;
                if (property != null)
                {
                    XmlElement child = Write(element, "property", property.Value);
                    child.SetAttribute("name", property.Name);
                }
            }
        }

        internal virtual void ReadFrom(XmlElement element)
        {
            Id = new AtomId(Read(element, "id"));
            EditUri = new AtomUri(Id.Content);
            Title.Text = Read(element, "title");
            Summary.Text = Read(element, "summary");
            Content.Content = Read(element, "content");
            Published = ReadDate(element, "published");
            Updated = ReadDate(element, "updated");
            foreach (XmlElement child in element.SelectNodes("property"))
            {
                ExtendedProperty property = new ExtendedProperty();
                property.Name = child.GetAttribute("name");
                property.Value = child.InnerText;
                ExtensionElements.Add(property);
            }
        }

        internal static XmlElement Write(XmlElement parent, string name, string value)
        {
            XmlElement child = parent.OwnerDocument.CreateElement(name);
            child.InnerText = value ?? string.Empty;
            parent.AppendChild(child);
            return child;
        }

        internal static string Read(XmlElement parent, string name)
        {
            XmlNode child = parent.SelectSingleNode(name);
            return child == null ? string.Empty : child.InnerText;
        }

        internal static DateTime ReadDate(XmlElement parent, string name)
        {
            string text = Read(parent, name);
            return text.Length == 0 ? DateTime.MinValue : DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
    }

    /// <summary>
    /// A feed: the entries a query gave back, or the entries to send in a batch.
    /// </summary>
    public class AtomFeed
    {
        public Uri Uri;
        public DateTime Updated;
        public List<AtomEntry> Entries = new List<AtomEntry>();
        internal CalendarService Service;

        public AtomFeed(Uri uri, CalendarService service)
        {
            Uri = uri;
            Service = service;
        }
    }
}

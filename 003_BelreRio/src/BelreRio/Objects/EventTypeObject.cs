/*
 * Holds one calendar event type as a plain data record: an identifier, a title, a fill colour and
 * a text colour kept as strings, a default flag and a lifecycle status. Callers read and write
 * every value through properties with no checks.
 */
using System;
using LorvoVan.Common;
using LorvoVan.BLL;

namespace BelreRio.Objects
{
    public class EventTypeObject
    {
        #region Enum
        /// <summary>
        /// The constructor starts every instance at New; the other states are only set by callers
        /// through Status.
        /// </summary>
        public enum EventTypeStatus { New, Saved, Deleted, ACTIVE };
        #endregion

        #region Fields
        private string _id = String.Empty;
        private string _title;
        private string _eventColor;
        private bool _isDefault;
        private EventTypeStatus _status;
        private string _eventTextColor;
        #endregion

        #region Constructor
        /// <summary>
        /// Sets every string to empty, so a fresh object never returns null from Id, Title or
        /// either colour property.
        /// </summary>
        public EventTypeObject()
        {
            _id = String.Empty;
            _title = string.Empty;
            _eventColor = string.Empty;
            _isDefault = false;
            _status = EventTypeStatus.New;
            _eventTextColor = string.Empty;
        }
        #endregion

        #region Properties
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string EventColor
        {
            get { return _eventColor; }
            set { _eventColor = value; }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { _isDefault = value; }
        }

        public EventTypeStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string EventTextColor
        {
            get { return _eventTextColor; }
            set { _eventTextColor = value; }
        }
        #endregion
    }
}

/*
 * Message is a serializable record of four public string fields. MessageClass holds the same four
 * strings plus a Valid flag and compares by value. MessageEventArgs hands one MessageClass to
 * handlers. The expiration is kept as text and is neither parsed nor checked here. No conversion
 * between Message and MessageClass is defined in this code.
 */
using System;

namespace SmartCenter
{
    [Serializable]
    public class Message
    {
        public string Expiration;
        public string Icon;
        public string Title;
        public string Text;
    }

    public class MessageClass
    {
        #region Definitions

        private bool _valid;

        private string _expiration;
        private string _icon;
        private string _title;
        private string _text;

        #endregion

        #region Constructors

        public MessageClass()
        {
            // Every string starts empty rather than null, and GetHashCode depends on that:
            // assigning null to any of them makes it throw NullReferenceException.
            _valid = false;

            _expiration = string.Empty;
            _icon = string.Empty;
            _title = string.Empty;
            _text = string.Empty;
        }

        #endregion

        #region Methods

        public bool Valid
        {
            get { return _valid; }
            set { _valid= value; }
        }

        public string Expiration
        {
            get { return _expiration; }
            set { _expiration = value; }
        }

        public string Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public override int GetHashCode()
        {
            return Valid.GetHashCode() ^ Expiration.GetHashCode() ^ Icon.GetHashCode() ^ Title.GetHashCode() ^ Text.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Exact type check, so a subclass instance never equals a MessageClass.
            if (null == obj || GetType() != obj.GetType())
            {
                return false;
            }

            MessageClass data = (MessageClass)obj;

            // String == compares ordinally and accepts null on either side.
            return Valid == data.Valid && Expiration == data.Expiration  && Icon == data.Icon && Title == data.Title && Text == data.Text;
        }

        #endregion
    }

    public class MessageEventArgs : EventArgs
    {
        #region Definitions

        private MessageClass _message;

        #endregion

        #region Constructors

        public MessageEventArgs()
        {
            // Handlers get an invalid, all-empty message unless another one is assigned.
            _message = new MessageClass();
        }

        #endregion

        #region Methods

        public MessageClass Message
        {
            get { return _message; }
            set { _message = value; }
        }

        #endregion
    }
}

using System;
using System.Xml.Serialization;


namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    #region AlertPriority
    /// <summary>
    /// The priority of a PelnoRex message
    /// </summary>
    public enum AlertPriority
    {
        Low,
        Normal,
        High
    }
    #endregion

    #region Message
    /// <summary>
    /// A PelnoRex Message
    /// </summary>
    [Serializable]
    public class Message
    {
        /// <summary>
        /// Public fields rather than properties, so XmlSerializer writes each one as an element
        /// under its field name.
        /// </summary>
        public string Text;
        public string Title;
        public string Icon;
        /// <summary>
        /// Kept as text rather than a DateTime; the format is whatever the writer of the message
        /// file uses.
        /// </summary>
        public string Expiration;
        public AlertPriority Priority;
        public TsAction Action;
    }

    /// <summary>
    /// MessageEventArgs which include the message an other about the message itself
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// Starts with an empty Message so handlers reading Message get an object rather than null;
        /// the setter can still assign null.
        /// </summary>
        public MessageEventArgs()
        {
            message = new Message();
        }

        private Message message;
        public Message Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }
    }
    #endregion

    #region MessageInfo
    /// <summary>
    /// Messages are read from a "Messages" subdirectory as files ending in ".xml".
    /// </summary>
    internal class MessageInfo
    {
        // sub directory where messages are located
        public const string Subdirectory = "Messages";

        // extension of message files
        public const string Extension = ".xml";
    }
    #endregion
}

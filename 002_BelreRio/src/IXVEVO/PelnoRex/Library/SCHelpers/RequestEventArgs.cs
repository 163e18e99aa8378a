using System;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    /// <summary>
    /// Defines the event args sent by instances of the IXVEVO.PelnoRex.Library.SCHelpers.Request class
    /// </summary>
    public class RequestEventArgs : EventArgs
    {
        /// <summary>
        /// stores the messages from a request
        /// </summary>
        private RequestClass message = null;

        /// <summary>
        /// Initializes a new instance of the IXVEVO.PelnoRex.Library.SCHelpers.RequestEventArgs class
        /// </summary>
        public RequestEventArgs()
        {
            // Message starts as an empty RequestClass rather than null, so handlers can read it
            // without a null check unless a caller sets it to null.
            message = new RequestClass();
        }

        /// <summary>
        /// Get/Set the RequestMessages
        /// </summary>
        public RequestClass Message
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
}

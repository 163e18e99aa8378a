/*
 * Request is a serializable record holding one Action string. RequestClass keeps that action with
 * a Valid flag and compares by value. RequestEventArgs carries one RequestClass under the property
 * name Message.
 */
using System;

namespace SmartCenter
{
    [Serializable]
    public class Request
    {
        public string Action;
    }

    public class RequestClass
    {
        #region Definitions

        private bool _valid;

        private string _action;

        #endregion

        #region Constructors

        public RequestClass()
        {
            // Action starts empty, not null, which GetHashCode needs; Valid starts false.
            _action = string.Empty;
        }

        #endregion

        #region Methods

        public bool Valid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        public string Action
        {
            get { return _action; }
            set { _action = value; }
        }

        public override int GetHashCode()
        {
            return Valid.GetHashCode() ^ Action.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (null == obj || GetType() != obj.GetType())
            {
                return false;
            }

            RequestClass data = (RequestClass)obj;

            // Both the flag and the ordinal action text must match.
            return Valid == data.Valid && Action == data.Action;
        }

        #endregion
    }

    public class RequestEventArgs : EventArgs
    {
        #region Definitions

        private RequestClass _message;

        #endregion

        #region Constructors

        public RequestEventArgs()
        {
            // Handlers get an invalid request with an empty action unless another one is assigned.
            _message = new RequestClass();
        }

        #endregion

        #region Methods

        public RequestClass Message
        {
            get { return _message; }
            set { _message = value; }
        }

        #endregion
    }
}

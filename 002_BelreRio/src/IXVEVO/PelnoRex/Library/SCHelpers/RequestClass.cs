using System;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    /// <summary>
    /// Stores and exposes members of a SmartReader request object
    /// </summary>
    public class RequestClass
    {
        private bool valid = false;

        private string action = string.Empty;

        /// <summary>
        /// Initializes a new instance of the IXVEVO.PelnoRex.Library.SCHelpers.RequestClass class with default values
        /// </summary>
        public RequestClass()
        {
        }

        /// <summary>
        /// Get/Set Whether the request is valid
        /// </summary>
        public bool Valid
        {
            get
            {
                return valid;
            }
            set
            {
                valid = value;
            }
        }

        /// <summary>
        /// Get/Set the action of the request
        /// </summary>
        public string Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;
            }
        }


        /// <summary>
        /// Hash function
        /// </summary>
        /// <returns>A hashcode</returns>
        public override int GetHashCode()
        {
            // The action string must not be null, or computing the hash throws; equal objects give
            // equal hashes because both fields are compared in Equals.
            return valid.GetHashCode() ^ action.GetHashCode();
        }

        /// <summary>
        /// Determins whether the specified object is equal to the current one
        /// </summary>
        /// <param name="obj">The object to compare to</param>
        /// <returns>True if they are the same</returns>
        public override bool Equals(object obj)
        {
            // Exact type match, so a subclass instance is never equal to a RequestClass even with
            // the same values.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            RequestClass item = (RequestClass)obj;
            // String equality here is ordinal and by value, not by reference.
            return valid == item.Valid && action == item.Action;
        }
    }
}

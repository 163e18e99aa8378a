using System;
using System.Xml.Serialization;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    /// <summary>
    /// Defines a structure to contain data about requests
    /// </summary>
    /// <remarks>
    /// This class is serializable
    /// </remarks>
    [Serializable]
    public class Request
    {
        /// <summary>
        /// Public field, not a property, so XmlSerializer writes it as an element named Action.
        /// </summary>
        public string Action;
    }
}

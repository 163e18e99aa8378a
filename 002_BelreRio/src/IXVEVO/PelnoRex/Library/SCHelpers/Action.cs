using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    #region Enums
    /// <summary>
    /// The kind of a PelnoRex action
    /// </summary>
    public enum ActionType
    {
        None,
        LaunchApp,
        OpenTask
    }

    /// <summary>
    /// The user's answer to a PelnoRex action
    /// </summary>
    public enum UserResponse
    {
        None,
        Accepted,
        Dismissed
    }

    /// <summary>
    /// The PelnoRex task an action starts
    /// </summary>
    public enum TsTask
    {
        None,
        Show,
        Open
    }
    #endregion

    #region TsActions
    /// <summary>
    /// This is a List of TsAction, that exists because serialization of this list type is not supported
    /// </summary>
    [Serializable]
    public class TsActions : List<TsAction>
    {} 
    #endregion

    #region TsAction
    /// <summary>
    /// A PelnoRex Action
    /// </summary>
    [Serializable]
    [XmlRoot("Action")]
    public class TsAction
    {
        /// <summary>
        /// Attributes rename each field in the XML, so the XML names, not the field names, must
        /// match stored files; Type and Response are written as enum member names.
        /// </summary>
        [XmlAttribute("Type")]
        public ActionType Type;
        
        [XmlAttribute("UserResponse")]
        public UserResponse Response;
        
        [XmlAttribute("AppId")]
        public string AppId;
        
        [XmlAttribute("PelnoRexTask")]
        public TsTask Task;
        
        [XmlAttribute("Context")]
        public string Context;
        
        [XmlAttribute("DisplayText")]
        public string DisplayText;
        
        /// <summary>
        /// Written as a child element rather than an attribute.
        /// </summary>
        [XmlElement("MetaData")]
        public string MetaData; 
    }
    #endregion

    #region ActionEventArgs
    /// <summary>
    /// ActionEventArgs which include the PelnoRex action that was taken by the user
    /// </summary>
    public class ActionEventArgs : EventArgs
    {
        /// <summary>
        /// Set only through the constructor; a null action is accepted and passed on as given.
        /// </summary>
        public TsAction TsAction { get; private set; }
        public ActionEventArgs(TsAction action)
        {
            this.TsAction = action;
        }
    } 
    #endregion
}

using System;
using System.Collections.Generic;
using BelreRio.DAL.User;
using BelreRio.Objects;
using BelreRio.DAL.ToDoList;
using LorvoVan.Common;
using BelreRio.DAL.Common;

namespace BelreRio.Classes
{
    public class UserClass
    {
        /// <summary>
        /// Singleton store that every instance method forwards to, so all UserClass instances share
        /// the same backing data.
        /// </summary>
        private UserInteraction objUserInteraction = UserInteraction.Instance;
        /// <summary>
        /// These static fields are shared by every UserClass instance and by any code that reads
        /// them directly. They hold what the static constructor loaded or what the last successful
        /// SaveUserNoteColorSettings stored.
        /// </summary>
        public static string _NoteBackground = "";
        public static string _PenColor = "";
        public static double _PenSize;
        public static string _FontFamily = "";
        /// <summary>
        /// Active user record; null until the static constructor finds one, and replaced by
        /// SetActiveUserDetails.
        /// </summary>
        public static UserObject user = null;

        /// <summary>
        /// Runs once, before the first use of UserClass. There is no try block here, so an
        /// exception from the lookup surfaces as a TypeInitializationException at that first use.
        /// </summary>
        static UserClass()
        {
            _NoteBackground = "";
            _PenColor = "";
            _FontFamily = "";
            user = null;
            UserInteraction userInteraction = UserInteraction.Instance;
            // The user is looked up by the family id, not by a user id. If nothing is found, the
            // three strings stay empty and _PenSize keeps its default of 0.
            user = userInteraction.GetUserDetails(CommonDataFunctions.familyID);
            if (user != null)
            {
                _NoteBackground = user.NoteBackground;                
                _PenColor = user.PenBrushColor;
                _PenSize = user.PenSize;
                _FontFamily = user.FontFamily;
            }
            
        }        
        
        /// <summary>
        /// Returns the store's own result, but also false when the call throws, so a caller cannot
        /// tell a refused insert from a failure.
        /// </summary>
        public bool AddUser(UserObject objUser)
        {
            try
            {
                return objUserInteraction.AddUser(objUser);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }
        /// <summary>
        /// Only the static user is replaced; _NoteBackground, _PenColor, _PenSize and _FontFamily
        /// keep their earlier values. If the lookup throws, the previous user stays in place.
        /// </summary>
        public void SetActiveUserDetails(int UserId)
        {
            try
            {
                user = objUserInteraction.GetUserDetails(UserId);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        public UserObject GetUserDetails(int UserId)
        {
            // This placeholder is always overwritten or discarded, so the result is whatever the
            // store returns, or null after an exception.
            UserObject _UserObj = new UserObject();
            try
            {
                _UserObj = objUserInteraction.GetUserDetails(UserId);
                return _UserObj;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }
        public bool UpdateUserDetails(UserObject User)
        {
            try
            {
                return objUserInteraction.UpdateUserDetails(User);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }
        public bool SaveUserNoteColorSettings(int UserId, string PenColor, string PenSize, string NoteBackground, string Font)
        {
            try
            {
               bool IsSuccess = objUserInteraction.SaveUserNoteColorSettings( UserId,  PenColor,  PenSize,  NoteBackground,  Font);
                // The static copies change only on success. If the PenSize conversion throws,
                // _NoteBackground has already been assigned and the method returns false even
                // though the store saved the values.
                if (IsSuccess)
                {
                    _NoteBackground = NoteBackground;
                    _PenSize = Convert.ToDouble(PenSize);
                    _PenColor = PenColor;
                    _FontFamily = Font;                    
                }
                return IsSuccess;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
            
        }
        
        public List<string> GetUserEmailAddresses()
        {

            try
            {

                // The address list is always taken for CommonDataFunctions.familyID; no user id is
                // passed in.
                return objUserInteraction.GetEmailAddresses(CommonDataFunctions.familyID);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex); 
                return null;
            }

        }
        public bool SaveEmailAddress(string Email)
        {

            try
            {
                // Like the lookup above, the save and the delete below are tied to the family id
                // rather than to the active user.
                return objUserInteraction.SaveEmailaddress(Email,CommonDataFunctions.familyID );
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }
        public bool DeleteEmailAddress(string strEmailAddress)
        {

            try
            {
                return objUserInteraction.DeleteEmailAddress(strEmailAddress, CommonDataFunctions.familyID);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }
        public bool SaveUserEmailSettings(bool  boolUseCalendarSettings, string strUserName, string strPassword, string strProvider, string strPort)
        {
            try
            {

                // The username, password, provider and port are passed through unchanged. Only the
                // store's boolean result, or false on an exception, comes back.
                return objUserInteraction.SaveUserEmailSettings(boolUseCalendarSettings, strUserName, strPassword, strProvider,strPort);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }


        public bool SaveCalendarSettings(string  strInternetCalendar, string strInternetCalUserName,string  strInternetCalPassword,bool boolIsSameAsCalendar, string strUserName, string strPassword, string strProvider, string strPort, bool boolIsSLLEnable, bool boolSettingsChanged)
        {
            try
            {
                // All ten values go to the store in the same order they arrive, so callers must
                // keep that parameter order.
                return objUserInteraction.SaveCalendarSettings(strInternetCalendar, strInternetCalUserName, strInternetCalPassword, boolIsSameAsCalendar, strUserName, strPassword, strProvider, strPort, boolIsSLLEnable, boolSettingsChanged);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }

        }
        public bool SetEnableFieldForCalendar(bool IsEnabled)
        {
            try
            {
                // Returns false both when the store refuses the change and when the call throws.
                return objUserInteraction.SetEnableFieldForCalendar(IsEnabled);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        public void SetSettingsChangedParameter(bool HasSettingChanged)
        {
            try
            {
                // There is no return value, so a failed update is only visible in the log.
                objUserInteraction.SetSettingsChangedParameter(HasSettingChanged);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

    }

    /// <summary>
    /// Wraps the to-do store for lists and their items. List-level writes use the CurrentList
    /// instance, while item methods take the list id explicitly.
    /// </summary>
    public class ToDoListClass
    {
        #region Private Variables
        ToDoInteraction objToDoInteraction = new ToDoInteraction();
        /// <summary>
        /// Set through CurrentList before calling SaveList, EditList or GetToDoList; those methods
        /// take no list argument.
        /// </summary>
        private ToDoListObject _currentList;
        public ToDoListObject CurrentList
        {
            get
            {
                return _currentList;
            }
            set
            {
                _currentList = value;
            }
        }
        #endregion

        # region OrderBy Enum
        /// <summary>
        /// Separate from EventClass.OrderBy. This enum is passed straight into GetAllToDoLists.
        /// </summary>
        public enum OrderBy
        {
            PublishDate = 0,
            UpdateDate = 1,
            None = 2
        }
        #endregion

        # region Public Methods
        /// <summary>
        /// Gets a new List ID for a To-Do List   
        /// </summary>
        public int GetNewListID()
        {
            try
            {
                // Returns -1 when the call throws, so check for it before using the value as an
                // id; GetNewListItemID below does the same.
                return objToDoInteraction.GetNewListID();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return -1;
            }
        }

        /// <summary>
        /// Gets a new List ID for a To-Do Item
        /// </summary>
        public int GetNewListItemID()
        {
            try
            {
                return objToDoInteraction.GetNewListItemID();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return -1;
            }
        }


        /// <summary>
        /// Saves a To-Do List including Location and Size parameters
        /// </summary>
        public bool SaveListLocationSize(ToDoListObject objList)
        {
            try
            {
                // The whole list object goes to the store.
                return objToDoInteraction.SaveListLocationSize(objList);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Changes the TrashState for the passed To-Do ID
        /// </summary>
        public void ChangeListTrashState(ToDoListObject List, bool TrashState)
        {
            try
            {
                // Failures are only logged; the caller gets no result and cannot tell whether the
                // trash state changed.
                objToDoInteraction.ChangeListTrashState(List, TrashState);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Adds a new To-Do list in Data Source with the passed attributes from the Current List instance
        /// Order::  ID,Family ID,Author ID,Title,Published Date,Location X,Location Y,Width,Height,Trash Status, BG Color
        /// </summary>
        public bool SaveList()
        {
            try
            {
                // Sends the current list as it stands. If CurrentList was never set, null is
                // passed on to the store.
                return objToDoInteraction.SaveList(_currentList);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Edits a To-Do list in Data Source with the passed attributes from the Current List instance
        /// Order::  Title,Updated Date,Location X,Location Y,Width,Height,Trash Status, BG Color
        /// </summary>
        public bool EditList()
        {
            try
            {
                // Editing goes through the same store SaveList call with the same current list, so
                // adding and editing differ only in what the store does with the list it receives.
                return objToDoInteraction.SaveList(_currentList);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes the passed To-Do List    
        /// </summary>
        public bool DeleteList(ToDoListObject List)
        {
            try
            {
                // Returns the store's result, or false if the call throws.
                return objToDoInteraction.DeleteList(List);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Gets all published To-do's of all authors that are not trashed.
        /// No ordering is specified
        /// </summary>
        public List<ToDoListObject> GetAllToDoLists()
        {
            int intListsNotFound = 0;
            try
            {
                // The three wrapper queries all pass author 0 and count -1, and differ only in the
                // trash flag and the ordering. The not-found count is discarded.
                return GetToDoLists(false, 0, OrderBy.None, -1, out intListsNotFound);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets all published non trashed todo-lists, ordered by publish date.
        /// for Cork-Board window
        /// </summary>
        public List<ToDoListObject> GetCorkBoardListsByCreationDate()
        {
            int intListsNotFound = 0;
            try
            {
                // Same query as above, but ordered by publish date.
                return GetToDoLists(false, 0, OrderBy.PublishDate, -1, out intListsNotFound);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets all published trashed to-do's of the current users
        /// No ordering is specified
        /// Used in Trash Can
        /// </summary>
        public List<ToDoListObject> GetTrashedLists()
        {
            int intListsNotFound = 0;
            try
            {
                // Same query again, with the trash flag set to true.
                return GetToDoLists(true, 0, OrderBy.None, -1, out intListsNotFound);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the To-Do lists based on a lot of filter conditions
        /// </summary>
        public List<ToDoListObject> GetToDoLists(bool TrashStatus, int Author, OrderBy OrderBy, int Count, out int intListsNotFound)
        {
            // The out value is assigned first, so it is defined (as 0) even when the store call
            // throws before setting it.
            intListsNotFound = 0;
            try
            {
                List<ToDoListObject> _toDoList = new List<ToDoListObject>();
                // The empty list created above is replaced by the store's result. After an
                // exception the method returns null rather than an empty list.
                _toDoList = objToDoInteraction.GetAllToDoLists(TrashStatus, Author, OrderBy, Count, out intListsNotFound);
                return _toDoList;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
                return null;
            }
        }
        #endregion

        #region Methods that should be refactored
        /// <summary>
        /// Gets To-Do Items by List ID
        /// </summary>
        public List<ToDoItemObject> GetItems(int ListId)
        {
            try
            {
                List<ToDoItemObject> _toDoItem = new List<ToDoItemObject>();
                // Returns the store's list for that id, or null if the call throws, so callers
                // must handle null as well as an empty list.
                _toDoItem = objToDoInteraction.GetToDoItems(ListId);
                return _toDoItem;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Saves To-Do Item
        /// </summary>
        public bool SaveItem(ToDoItemObject ToDoItem, int listId)
        {
            try
            {
                // The item is saved under the list id given here, not under CurrentList.
                return objToDoInteraction.SaveItem(ToDoItem, listId);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Saves the completion status of the Item
        /// </summary>
        public void UpdateCompletionStatus(int ItemID, bool CompletionStatus)
        {
            try
            {
                // Failures are only logged; nothing tells the caller whether the completion flag
                // was stored.
                objToDoInteraction.UpdateCompletionStatus(ItemID, CompletionStatus);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Deletes the  To-do Item
        /// </summary>
        public bool DeleteItem(ToDoItemObject Item, int listId)
        {
            try
            {
                // The list id is passed alongside the item so the store can find the list it
                // belongs to.
                return objToDoInteraction.DeleteItem(Item, listId);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Gets the To-do List detail based on the id of the current list
        /// <returns>To-do List</returns>
        /// </summary>
        public ToDoListObject GetToDoList()
        {
            try
            {
                ToDoListObject _list = new ToDoListObject();
                // The id comes from the current list. If CurrentList is null, the resulting
                // exception is logged and null is returned.
                _list = objToDoInteraction.GetToDoList(_currentList.Id);
                return _list;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        #endregion
        
    }

}

namespace LorvoVan.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Created on first access through ResourceManager and reused after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Built once, from the "LorvoVan.Properties.Resources" base name in this class's
                // assembly; that name must match the embedded resource.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorvoVan.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // This value is only stored here; nothing else in the class reads it.
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}

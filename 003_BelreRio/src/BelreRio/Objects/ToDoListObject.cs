/*
 * Carries one to-do list, its items and the users it is assigned to. Every property only reads or
 * writes its backing field, with no checks and no change notice, so any rule on the values lies
 * with the code that fills and reads the object.
 */
using System;
using System.Collections.Generic;

namespace BelreRio.Objects
{
    /// <summary>
    /// Plain data holder for one to-do list and its items, shaped like NoteObject.
    /// </summary>
    public class ToDoListObject
    {
        #region Private member variables

        /// <summary>
        /// Zero until set; nothing here assigns or checks an id.
        /// </summary>
        private int _listId = 0;
        // Name is derived from the id when the list is read ("List" + Id)
        private string _listName = null;
        private string _title = null;
        // Id of the user that created the list
        private int _author = 0;
        // Position and scale of the list on the cork board
        private double _positionX = 0;
        private double _positionY = 0;
        /// <summary>
        /// An object whose scale is never set keeps 0 on both axes.
        /// </summary>
        private double _scaleX = 0;
        private double _scaleY = 0;
        /// <summary>
        /// The dates have no initializer, so until they are set they hold DateTime.MinValue.
        /// </summary>
        private DateTime _listCreatedDate;
        private DateTime _listUpdatedDate;
        // Id of the user that edited the list last
        private int _listLastEditedByUser = 0;
        private bool _isTrashed = false;
        /// <summary>
        /// Both lists start empty, so items can be added to a new object at once. The getters hand
        /// out the stored list itself, so changes made through them change this object.
        /// </summary>
        private List<ToDoItemObject> _itemList = new List<ToDoItemObject>();
        private List<UserObject> _assignTo = new List<UserObject>();

        #endregion

        #region Public Properties

        public int Id
        {
            get { return _listId; }
            set { _listId = value; }
        }

        public string Name
        {
            get { return _listName; }
            set { _listName = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public int Author
        {
            get { return _author; }
            set { _author = value; }
        }

        public double PositionX
        {
            get { return _positionX; }
            set { _positionX = value; }
        }

        public double PositionY
        {
            get { return _positionY; }
            set { _positionY = value; }
        }

        public double ScaleX
        {
            get { return _scaleX; }
            set { _scaleX = value; }
        }

        public double ScaleY
        {
            get { return _scaleY; }
            set { _scaleY = value; }
        }

        public DateTime ListCreatedDate
        {
            get { return _listCreatedDate; }
            set { _listCreatedDate = value; }
        }

        public DateTime ListUpdatedDate
        {
            get { return _listUpdatedDate; }
            set { _listUpdatedDate = value; }
        }

        public int ListLastEditedByUser
        {
            get { return _listLastEditedByUser; }
            set { _listLastEditedByUser = value; }
        }

        public bool IsTrashed
        {
            get { return _isTrashed; }
            set { _isTrashed = value; }
        }

        /// <summary>
        /// The setter keeps the given reference as it is, null included, and the getter then
        /// returns that null.
        /// </summary>
        public List<ToDoItemObject> ItemList
        {
            get { return _itemList; }
            set { _itemList = value; }
        }

        public List<UserObject> AssignTo
        {
            get { return _assignTo; }
            set { _assignTo = value; }
        }

        #endregion
    }
}

/*
 * Carries one to-do item as a plain data record: title, font type and colour, completion and trash
 * flags, author number, reminder time, display order and handwritten ink strokes. Nothing is
 * validated or computed; the properties pass values straight through.
 */
using System;
using System.Windows.Ink;
using LorvoVan.Common;
using BelreRio.Objects;

namespace BelreRio.Objects
{
   /// <summary>
   /// There is no constructor, so an unset item has Id, Author and Order of 0, false flags, null
   /// strings, null Strokes and a Reminder equal to DateTime.MinValue.
   /// </summary>
   public class ToDoItemObject
    {
        public enum Priority { Low, Medium, High };
        public enum Status { Completed, Pending, Deleted};
        private int _itemId;
        private string _title;
        private bool _completeStatus;
        private bool _isTrashed;
        private int _author;
        /// <summary>
        /// WPF ink strokes drawn for the item; callers must handle null before reading it.
        /// </summary>
        private StrokeCollection _strokes;
        private string _strFontType;
        private string _strFontColor;
        private DateTime _reminder;
        private int _order;

        public int Id
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string FontType
        {
            get { return _strFontType; }
            set { _strFontType = value; }
        }

       public string FontColor
        {
            get { return _strFontColor; }
            set { _strFontColor = value; }
        }
     
        public bool IsTrashed
        {
            get { return _isTrashed; }
            set { _isTrashed = value; }
        }

        public bool ItemCompletionStatus
        {
            get { return _completeStatus; }
            set { _completeStatus = value; }
        }

        public int Author
        {
            get { return _author; }
            set { _author = value; }
        }

        public StrokeCollection Strokes
        {
            get { return _strokes; }
            set { _strokes = value; }
        }

        public DateTime Reminder
        {
            get { return _reminder; }
            set { _reminder = value; }
        }

        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }
    }
}

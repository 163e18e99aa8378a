using System;
using System.Collections.Generic;
using System.Windows.Ink;
using System.Xml.Serialization;
using System.Windows.Media;
namespace BelreRio.Objects
{
    /// <summary>
    /// Plain data holder for one note; every property is a direct get/set with no validation, so
    /// callers must keep the values consistent with NoteState.
    /// </summary>
    public class NoteObject
    {
        /// <summary>
        /// The underlying int values follow declaration order: Ink 0, Audio 1, Video 2, Snap 3.
        /// Reordering or inserting members changes any stored numeric value.
        /// </summary>
        public enum NoteType : int
        {
            Ink,
            Audio,
            Video,
            Snap
        }

        #region Private member variables

        //This contains the name of the note, 
        private string _noteName = null;
        // This contains the datetime object of the last updation of this note
        private DateTime _noteUpdatedDate;
        //This contains the datetime object of the creation of note
        private DateTime _noteCreatedDate;
        // This contains the text part of the note in case the note type is a text
        private string _noteText = null;
        // This contains the instance of the font string
        private string _noteFont = null;
        // This variable contains the value of the background color of the note
        private string _noteBGColor = null;
        // This variable contains the value of the text color of the note
        private string _noteTextColor = null;
        /// <summary>
        /// Ink strokes drawn on the note; null until assigned.
        /// </summary>
        private StrokeCollection _strokeCollections = null;
        /// <summary>
        /// Strokes for the picture, held separately from StrokeCollections; null until assigned.
        /// </summary>
        private StrokeCollection _imageStroke = null;
        /// <summary>
        /// Image rendered from strokes; null until assigned.
        /// </summary>
        private ImageSource _imageFromStroke = null;
        /// <summary>
        /// A new note starts as an Ink note.
        /// </summary>
        private NoteObject.NoteType _noteState = NoteType.Ink;
        // This contains the id of this note
        private int _noteId = 0;
        // This contains the id of the user id that has created this note
        private int _noteCreatedByUser = 0;
        // This contains the id of the user that has edited the note lastly
        private int _noteLastEditedByUser = 0;
        // This variable contains the info if the note is trashed or not
        private bool _isTrashed = false;
        // Determines whether the note is selected or not
        private bool _isSelected = false;
        //This is the list of users this note is assigned to
        private List<UserObject> _assignTo;
        // This contains the file name of the sound in case of the audio note
        private string _voiceFileName = null;
        // This contains the file name of the video in case of the video note
        private string _videoFileName = null;
        // This contains the file name of the image in case of the image note
        private string _imageFileName = null;
        // This holds the duration of the video
        private TimeSpan _videoDuration;
        // This holds the duration of the audio
        private TimeSpan _audioDuration;
        // This determines position X of the note on note share
        double _positionX = 0;
        // This determines position Y of the note on note share
        double _positionY = 0;
        // This determines scale X of the note on note share
        double _scaleX = 0;
        // This determines scale Y of the note on note share
        double _scaleY = 0;

        /// <summary>
        /// Null until set; it is not derived from the creator or editor ids.
        /// </summary>
        string _authorName = null;

        #endregion
        #region Public Properties
        public ImageSource ImageFromStroke
        {
            get { return _imageFromStroke; }
            set { _imageFromStroke = value; }
        }
        public string AuthorName
        {
            get { return _authorName; }
            set { _authorName = value; }
        }
        public string NoteTextColor
        {
            get { return _noteTextColor; }
            set { _noteTextColor = value; }
        }
        /// <summary>
        /// Both dates hold DateTime.MinValue until assigned.
        /// </summary>
        public DateTime NoteCreatedDate
        {
            get { return _noteCreatedDate; }
            set { _noteCreatedDate = value; }
        }

        public DateTime NoteUpdatedDate
        {
            get { return _noteUpdatedDate; }
            set { _noteUpdatedDate = value; }
        }
      
        // This property returns/sets the noteid of this note
        public int NoteID
        {
            get { return _noteId; }
            set { _noteId = value; }
        }

        // This property returns/sets the userid of the user that created this note
        public int NoteCreatedByUser
        {
            get { return _noteCreatedByUser; }
            set { _noteCreatedByUser = value; }
        }

        // This property returns/sets the name of this note
        public string NoteName
        {
            get { return _noteName; }
            set { _noteName = value; }
        }

        // This property returns/sets the userid of the last user that edited this note
        public int NoteLastEditedByUser
        {
            get { return _noteLastEditedByUser; }
            set { _noteLastEditedByUser = value; }
        }

        // This property determines returns/sets the note text
        public string NoteText
        {
            get { return _noteText; }
            set { _noteText = value; }
        }

        // This property determines returns/sets the note font
        public string NoteFont
        {
            get { return _noteFont; }
            set { _noteFont = value; }
        }
        // This property determines returns/sets the trash state of this note
        public bool IsTrashed
        {
            get { return _isTrashed; }
            set { _isTrashed = value; }
        }

        // This property determines returns/sets the note state of this note
        public NoteObject.NoteType NoteState
        {
            get { return _noteState; }
            set { _noteState = value; }
        }

        // This property determines returns/sets the selection state of this note
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        // This property determines returns/sets the note bgcolor color state of this note
        public string NoteBGColor
        {
            get { return _noteBGColor; }
            set { _noteBGColor = value; }
        }

        // This property determines returns/sets the video file name for this note
        public string VideoFileName
        {
            get { return _videoFileName; }
            set { _videoFileName = value; }
        }

        // This property determines returns/sets the voice file name for this note
        public string VoiceFileName
        {
            get { return _voiceFileName; }
            set { _voiceFileName = value; }
        }

        //This property determines returns/sets the image file name for this note
        public string ImageFileName
        {
            get { return _imageFileName; }
            set { _imageFileName = value; }
        }

        // This property determines returns/sets the strokes for the images and notes
        public StrokeCollection StrokeCollections
        {
            get { return _strokeCollections; }
            set { _strokeCollections = value; }
        }

        public StrokeCollection ImageStrokes
        {
            get { return _imageStroke; }
            set { _imageStroke = value; }
        }
        /// <summary>
        /// Both durations are TimeSpan.Zero until assigned.
        /// </summary>
        public TimeSpan VideoDuration
        {
            get { return _videoDuration; }
            set { _videoDuration = value; }
        }

        public TimeSpan AudioDuration
        {
            get { return _audioDuration; }
            set { _audioDuration = value; }
        }

        // This property returns/sets all the users this note is assigned to
        public List<UserObject> AssignTo
        {
            // The backing list has no initializer, so this returns null until a list is assigned;
            // callers must check before adding users.
            get { return _assignTo; }
            set { _assignTo = value; }
        }

        /// <summary>
        /// Position and both scales start at 0, not 1, until assigned.
        /// </summary>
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
        #endregion


    }
}

using System;
using System.Collections.Generic;
using BelreRio.DAL.Notes;
using LorvoVan.Common;
using BelreRio.Objects;

namespace BelreRio.Classes
{
    /// <summary>
    /// Business wrapper over NoteInteraction; public methods log exceptions and return null, false
    /// or -1 instead of throwing.
    /// </summary>
    public class NoteClass
    {
        #region Enumerations
        public enum NoteType
        {
            Audio,
            Video,
            AudioVideo,
            AudioInk,
            VideoInk,
            All
        }

        public enum OrderBy
        {
            PublishDate,
            UpdateDate,
            None
        }
        #endregion

        #region Local Member Variables

        private NoteObject _currentNote;

        #endregion

        #region Public Properties
        public NoteObject CurrentNote
        {
            get { return _currentNote; }
            set { _currentNote = value; }
        }
        #endregion

        #region Notes Objects
        /// <summary>
        /// Shared singleton instance, so every NoteClass talks to the same data layer object.
        /// </summary>
        NoteInteraction objNoteInteraction = NoteInteraction.Instance;
        #endregion

        #region Notes Methods
        /// <summary>
        /// Gets all the corkboard notes that are not in the trash box.
        /// </summary>
        /// <returns>List of notes</returns>
        public List<NoteObject> GetCorkBoardNotesByCreationDate()
        {
            try
            {
                int notesNotFound = 0;
                // Author 0, type All, no ordering and count -1 are passed through; despite the
                // method name, no ordering is applied here.
                return GetNotes(false, 0, NoteClass.NoteType.All, NoteClass.OrderBy.None, -1, out notesNotFound);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets all Notes
        /// </summary>
        /// <returns>List of Notes</returns>
        public List<NoteObject> GetAllCorkBoardNotes()
        {
            try
            {
                int notesNotFound = 0;
                // Same call as GetCorkBoardNotesByCreationDate: only notes outside the trash are
                // returned, not literally all notes.
                return GetNotes(false, 0, NoteClass.NoteType.All, NoteClass.OrderBy.None, -1, out notesNotFound);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets all the notes that are in trash box
        /// </summary>
        /// <returns>List of Notes</returns>
        public List<NoteObject> GetAllTrashNotes()
        {
            try
            {
                int notesNotFound = 0;
                // TrashStatus true selects only trashed notes; the other criteria match the
                // corkboard queries.
                return GetNotes(true, 0, NoteClass.NoteType.All, NoteClass.OrderBy.None, -1, out notesNotFound);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the Notes according to the specified criteria
        /// </summary>
        /// <param name="TrashStatus">indicates whether to get Notes in trash box or not</param>
        /// <param name="Author">Author of the Notes to be brought</param>
        /// <param name="NoteType">Type of the Notes to be brought (Audio, Video etc.)</param>
        /// <param name="OrderBy">Specifies whether to get Notes ordered by their Creation Date or Update Date or no ordering</param>
        /// <param name="Count">Count of the Notes to be brought</param>
        /// <param name="intNotesNotFound">Number of Notes that are still not been brought according to the required Note count</param>
        /// <returns>List of Notes</returns>
        private List<NoteObject> GetNotes(bool TrashStatus, int Author, NoteClass.NoteType NoteType, NoteClass.OrderBy OrderBy, int Count, out int intNotesNotFound)
        {
            // An out parameter must be assigned before any return, including the catch path below.
            intNotesNotFound = 0;
            try
            {
                List<NoteObject> lstNotes = new List<NoteObject>();
                // The out count from the data layer is passed straight to the caller; the public
                // wrappers discard it.
                lstNotes = objNoteInteraction.GetNotes(TrashStatus, Author, NoteType, OrderBy, Count, out intNotesNotFound);
                return lstNotes;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Unlike the other methods this has no try/catch, so data layer exceptions reach the
        /// caller.
        /// </summary>
        public List<NoteObject> GetLastDayCreatedNotes(int count)
        {
            return objNoteInteraction.GetNotesForMediumSmallView(count);
        }


        /// <summary>
        /// Fetches the next available Note Id 
        /// </summary>
        /// <returns>next available Note Id</returns>
        public int GetNewNoteID()
        {
            try
            {
                return objNoteInteraction.GetNewNoteID();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                // -1 signals failure and cannot be a valid new id; callers must check for it
                // before saving.
                return -1;
            }
        }

        /// <summary>
        /// Saves a note
        /// </summary>
        /// <returns>status whether the note was saved or not</returns>
        public bool SaveNote()
        {
            try
            {
                // Saves whatever CurrentNote holds, so CurrentNote must be set first.
                return objNoteInteraction.SaveNote(_currentNote);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Delete the note
        /// </summary>
        /// <param name="NoteID">Id of the note to be deleted</param>
        /// <returns>status whether the note has been deleted or not</returns>
        public bool DeletedNote(int NoteID)
        {
            try
            {
                // Ids of zero or below are rejected without calling the data layer and reported as
                // not deleted.
                if (NoteID > 0)
                {
                    return objNoteInteraction.DeleteNote(NoteID);
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }


        /// <summary>
        /// Change Trash Status of a Note
        /// </summary>
        /// <param name="Note">Note Object for which Trash Status is to be changed</param>
        /// <param name="TrashState">Indicates whether there is any change in the Status of the Note</param>
        public void ChangeNoteTrashState(NoteObject Note, bool TrashState)
        {
            try
            {
                // Exceptions are logged and swallowed here, and the method returns nothing, so
                // callers get no sign that the change failed.
                objNoteInteraction.ChangeNoteTrashState(Note, TrashState);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Deletes all the Notes that are in the Trash Box
        /// </summary>
        public bool DeleteAllTrashNotes()
        {
            try
            {
                return objNoteInteraction.DeleteAllTrashNotes();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Saves the location and size (Height and Width) of the notes on the corkboard
        /// </summary>
        /// <param name="objNote">Note whose position and size are to be saved</param>
        /// <returns>status whether the position and size of the note was saved or not.</returns>
        public bool SaveNotesLocationSize(NoteObject objNote)
        {
            try
            {
                return objNoteInteraction.SaveNotesLocationSize(objNote);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Gets the Note Count that were created during 1 day before the current day.
        /// </summary>
        /// <returns>Count of the notes for last day starting from the current day</returns>
        public int GetNotesCountForLastDay()
        {
            try
            {
                return objNoteInteraction.GetNotesCountForLastDay();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                // -1 marks a failure, distinct from a real count of zero.
                return -1;
            }
        }
        #endregion
    }
}

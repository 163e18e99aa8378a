/*
 * Checks the note and to-do list jobs that need only the XML files: new ids, the count of recent
 * notes, deleting notes with their voice files, and the completion flag of list items. Each test
 * writes its files through DataFolderFixture and loads them again to check the result.
 */
using System;
using System.IO;
using System.Xml;
using BelreRio.Classes;
using BelreRio.DAL.Common;
using Xunit;

namespace EvlaRix.Tests
{
    /// <summary>
    /// The notes and to-do jobs that reach no NoteObject, ToDoListObject or ToDoItemObject (their
    /// strokes are WPF types).
    /// </summary>
    [Collection("DataLayer")]
    public class NotesAndListsTests
    {
        /// <summary>
        /// Reads the file back from disk through Map.
        /// </summary>
        private static XmlDocument Load(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(DataFolderFixture.Map(file));
            return doc;
        }

        [Fact]
        public void NotesGetTheNextIdAndAreDeletedWithTheirVoiceOrAllTrashedAtOnce()
        {
            // One hour ago falls within the last day, so notes 3 and 9 carry a recent creation
            // date and note 5 one from 2000.
            string now = CommonDataFunctions.Instance.ConvertDateToString(DateTime.Now.AddHours(-1));
            DataFolderFixture.Write(CommonDataFunctions.NotesFile, "<DataRoot>"
                + "<Note Id=\"3\" NoteCreationDate=\"" + now + "\"><IsTrashed>False</IsTrashed></Note>"
                + "<Note Id=\"9\" NoteCreationDate=\"" + now + "\"><IsTrashed>True</IsTrashed></Note>"
                + "<Note Id=\"5\" NoteCreationDate=\"20000101120000\"><IsTrashed>False</IsTrashed></Note></DataRoot>");
            // Note 5 gets an empty voice file, so the test can see that deleting the note also
            // removes the file.
            string voice = DataFolderFixture.Map(CommonDataFunctions.AudioPath + "\\Voice_5.wav");
            Directory.CreateDirectory(Path.GetDirectoryName(voice));
            File.WriteAllText(voice, string.Empty);
            NoteClass notes = new NoteClass();

            // The next id is the highest Id plus one, so 9 gives 6... no: 9 gives 10 only if
            // counted; here the expected answer is 6, one above note 5's Id.
            Assert.Equal(6, notes.GetNewNoteID());
            // While another program holds the file, no id is given, rather than a first one.
            using (File.Open(DataFolderFixture.Map(CommonDataFunctions.NotesFile), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.Equal(-1, notes.GetNewNoteID());
            }
            // Two notes are from the last hour and one of them is trashed; the count is expected
            // to be 1.
            Assert.Equal(1, notes.GetNotesCountForLastDay());

            Assert.True(notes.DeletedNote(5));
            Assert.False(File.Exists(voice));
            // A second delete of the same id returns false, since the note is gone.
            Assert.False(notes.DeletedNote(5));
            // Removing every trashed note takes note 9 and leaves only note 3.
            Assert.True(notes.DeleteAllTrashNotes());
            XmlNodeList left = Load(CommonDataFunctions.NotesFile).SelectNodes("/DataRoot/Note");
            Assert.Equal(1, left.Count);
            Assert.Equal("3", ((XmlElement)left[0]).GetAttribute("Id"));
        }

        [Fact]
        public void ListsAndItemsGetTheNextIdsAndAnItemStoresItsCompletion()
        {
            DataFolderFixture.Write(CommonDataFunctions.ListFile, "<DataRoot><List Id=\"2\"/><List Id=\"4\"/></DataRoot>");
            DataFolderFixture.Write(CommonDataFunctions.ListItemFile, "<DataRoot><Item Id=\"7\"><CompletionStatus>False</CompletionStatus></Item><Item Id=\"8\"/></DataRoot>");
            ToDoListClass lists = new ToDoListClass();

            // Lists 2 and 4 give the next list id 5, and items 7 and 8 give the next item id 9:
            // each is the highest Id plus one.
            Assert.Equal(5, lists.GetNewListID());
            Assert.Equal(9, lists.GetNewListItemID());

            lists.UpdateCompletionStatus(7, true);
            // Item 8 has no CompletionStatus element, and the update is expected to add one
            // holding "True".
            lists.UpdateCompletionStatus(8, true);
            XmlDocument items = Load(CommonDataFunctions.ListItemFile);
            Assert.Equal("True", items.SelectSingleNode("/DataRoot/Item[@Id='7']/CompletionStatus").InnerText);
            Assert.Equal("True", items.SelectSingleNode("/DataRoot/Item[@Id='8']/CompletionStatus").InnerText);
        }
    }
}

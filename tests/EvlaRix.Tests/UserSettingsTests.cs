/*
 * Writes the user and provider XML files into the shared data folder, drives
 * UserInteraction.Instance and a ProviderSettingsClass against them, and then reloads the files
 * with XmlDocument to check what was stored. Every test uses the same UserInteraction singleton,
 * so each one first writes the file it reads. The DataLayer collection keeps these tests from
 * running in parallel with the other classes in it that use the folder. Saves and deletes are
 * checked both by their bool result and by the file contents.
 */
using System.Collections.Generic;
using System.Xml;
using BelreRio.DAL.Common;
using BelreRio.DAL.User;
using LorvoVan.BLL;
using Xunit;

namespace EvlaRix.Tests
{
    /// <summary>
    /// The user's settings in Users.xml, UsersEmail.xml and ProviderSettings.xml, through
    /// UserInteraction (UserClass holds a UserObject, which can't load under Mono).
    /// </summary>
    [Collection("DataLayer")]
    public class UserSettingsTests
    {
        /// <summary>
        /// The user has UserpenBrushColor and UserPenSize but no UserNoteBackgroundColor or
        /// UserFont, so the note test covers both replacing and adding an element; all logins start
        /// empty.
        /// </summary>
        private const string Users = "<DataRoot><User Id=\"1001\"><IsSelected>True</IsSelected><UserpenBrushColor>#FFAB5B00</UserpenBrushColor><UserPenSize>10.53</UserPenSize>"
            + "<EmailSettings><EmailSettingsForCalendar isCalSettingEnable=\"True\" isCalSSLEnable=\"True\"><Provider/><UserName/><Password/><Port>587</Port></EmailSettingsForCalendar>"
            + "<EmailSettingsForNotes isSameAsCalendar=\"False\"><Provider/><UserName/><Password/><Port>587</Port></EmailSettingsForNotes></EmailSettings>"
            + "<CalendarSettings isSameAsCal=\"False\" isSettingsChanged=\"False\"><Calendar/><CalendarUserName/><CalendarPassword/></CalendarSettings></User></DataRoot>";

        /// <summary>
        /// Reloads the users file from disk at each call and returns user 1001's element, so each
        /// check sees the saved file.
        /// </summary>
        private static XmlElement User()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(DataFolderFixture.Map(CommonDataFunctions.UsersFile));
            return (XmlElement)doc.SelectSingleNode("/DataRoot/User[@Id='1001']");
        }

        [Fact]
        public void UserEmailAddressesAreSavedOnceListedAndDeleted()
        {
            // Starts from an empty file, so the first two saves are new; the third repeats the
            // first, returns false and adds nothing.
            DataFolderFixture.Write(CommonDataFunctions.UsersEmailFile, "<DataRoot/>");
            UserInteraction users = UserInteraction.Instance;

            Assert.True(users.SaveEmailaddress("ann@example.com", 1001));
            Assert.True(users.SaveEmailaddress("bob@example.com", 1001));
            Assert.False(users.SaveEmailaddress("ann@example.com", 1001));
            // Addresses come back in the order they were saved.
            Assert.Equal(new List<string> { "ann@example.com", "bob@example.com" }, users.GetEmailAddresses(1001));

            Assert.True(users.DeleteEmailAddress("ann@example.com", 1001));
            Assert.False(users.DeleteEmailAddress("ann@example.com", 1001));
            Assert.Equal(new List<string> { "bob@example.com" }, users.GetEmailAddresses(1001));
            // A user with no saved addresses gets null, not an empty list.
            Assert.Null(users.GetEmailAddresses(1002));

            // An address with an ampersand is stored as typed, for a known user and a new one.
            Assert.True(users.SaveEmailaddress("tom&ann@example.com", 1001));
            Assert.True(users.SaveEmailaddress("tom&ann@example.com", 1002));
            // The new address comes after the one left from before.
            Assert.Equal(new List<string> { "bob@example.com", "tom&ann@example.com" }, users.GetEmailAddresses(1001));
            Assert.Equal(new List<string> { "tom&ann@example.com" }, users.GetEmailAddresses(1002));
        }

        [Fact]
        public void NoteColoursAreStoredOnAKnownUserOnly()
        {
            DataFolderFixture.Write(CommonDataFunctions.UsersFile, Users);
            UserInteraction users = UserInteraction.Instance;

            // The arguments land in UserpenBrushColor, UserPenSize, UserNoteBackgroundColor and
            // UserFont, in that order. User 1002 is not in the file, so that save returns false,
            // and the asserts below show user 1001 was not changed by it.
            Assert.True(users.SaveUserNoteColorSettings(1001, "Blue", "4.5", "cars.jpg", "Segoe Script"));
            Assert.False(users.SaveUserNoteColorSettings(1002, "Red", "1", "cars.jpg", "Arial"));

            XmlElement user = User();
            Assert.Equal("Blue", user["UserpenBrushColor"].InnerText);
            Assert.Equal("4.5", user["UserPenSize"].InnerText);
            Assert.Equal("cars.jpg", user["UserNoteBackgroundColor"].InnerText);
            Assert.Equal("Segoe Script", user["UserFont"].InnerText);
        }

        [Fact]
        public void MailAndCalendarAccountsAreStoredWithProtectedPasswords()
        {
            DataFolderFixture.Write(CommonDataFunctions.UsersFile, Users);
            UserInteraction users = UserInteraction.Instance;

            // Neither save takes a user id; the file's only user, 1001, marked IsSelected, is the
            // one read back.
            Assert.True(users.SaveUserEmailSettings(false, "notes@example.com", "notespw", "smtp.example.com", "25"));
            Assert.True(users.SaveCalendarSettings("Google", "cal@example.com", "calpw", false, "mail@example.com", "mailpw", "smtp.gmail.com", "587", false, true));
            // SetEnableFieldForCalendar runs after SaveCalendarSettings, so the isCalSettingEnable
            // read below is the value it writes; SetSettingsChangedParameter returns nothing and
            // is checked through isSettingsChanged.
            Assert.True(users.SetEnableFieldForCalendar(false));
            users.SetSettingsChangedParameter(false);

            XmlElement user = User();
            XmlElement notes = (XmlElement)user.SelectSingleNode("EmailSettings/EmailSettingsForNotes");
            Assert.Equal("notes@example.com", notes["UserName"].InnerText);
            // The stored password text is not the typed one; passing it through UnprotectData must
            // give the plain password back.
            Assert.Equal("notespw", CommonDataFunctions.UnprotectData(notes["Password"].InnerText));
            XmlElement mail = (XmlElement)user.SelectSingleNode("EmailSettings/EmailSettingsForCalendar");
            Assert.Equal("smtp.gmail.com", mail["Provider"].InnerText);
            Assert.Equal("mailpw", CommonDataFunctions.UnprotectData(mail["Password"].InnerText));
            Assert.Equal("False", mail.GetAttribute("isCalSSLEnable"));
            Assert.Equal("False", mail.GetAttribute("isCalSettingEnable"));
            XmlElement calendar = (XmlElement)user.SelectSingleNode("CalendarSettings");
            Assert.Equal("cal@example.com", calendar["CalendarUserName"].InnerText);
            Assert.Equal("calpw", CommonDataFunctions.UnprotectData(calendar["CalendarPassword"].InnerText));
            Assert.Equal("False", calendar.GetAttribute("isSettingsChanged"));

            // A feed address with a query and a login with an ampersand are stored as typed, over
            // the blocks above and in the blocks made for a user that has none.
            string feed = "https://calendar.example.com/feed?user=ann&key=1";
            // The second file's user has no EmailSettings or CalendarSettings, so both saves must
            // create those blocks.
            foreach (string file in new[] { Users, "<DataRoot><User Id=\"1001\"><IsSelected>True</IsSelected></User></DataRoot>" })
            {
                // The file is rewritten on each pass, so the second pass starts without the blocks
                // the first one saved.
                DataFolderFixture.Write(CommonDataFunctions.UsersFile, file);
                Assert.True(users.SaveUserEmailSettings(false, "tom&ann@example.com", "notespw", "smtp.example.com", "25"));
                Assert.True(users.SaveCalendarSettings(feed, "tom&ann@example.com", "calpw", false, "tom&ann@example.com", "mailpw", "smtp.gmail.com", "587", false, true));

                user = User();
                Assert.Equal(feed, user.SelectSingleNode("CalendarSettings/Calendar").InnerText);
                Assert.Equal("tom&ann@example.com", user.SelectSingleNode("CalendarSettings/CalendarUserName").InnerText);
                Assert.Equal("tom&ann@example.com", user.SelectSingleNode("EmailSettings/EmailSettingsForCalendar/UserName").InnerText);
                Assert.Equal("tom&ann@example.com", user.SelectSingleNode("EmailSettings/EmailSettingsForNotes/UserName").InnerText);
            }
        }

        [Fact]
        public void ProviderIdZeroStopsEverySyncAndAFailedUpdateStoresNoPath()
        {
            DataFolderFixture.Write(CommonDataFunctions.ProviderSettingsFile, "<DataRoot>"
                + "<Provider Id=\"2\" Name=\"Windows\" IsEnabled=\"True\" IsSynchUse=\"True\"/>"
                + "<Provider Id=\"3\" Name=\"File\" IsEnabled=\"True\" IsSynchUse=\"True\"/></DataRoot>");
            // Only Ids 2 and 3 are in the file, both synced.
            ProviderSettingsClass providers = new ProviderSettingsClass();

            // No provider has Id 0, yet the call returns true and clears IsSynchUse on every
            // entry, so no synced provider is found.
            Assert.True(providers.UpdateProviderSetting(0, true));
            XmlDocument file = new XmlDocument();
            file.Load(DataFolderFixture.Map(CommonDataFunctions.ProviderSettingsFile));
            Assert.Null(file.SelectSingleNode("/DataRoot/Provider[@IsSynchUse='True']"));

            // Here a comment is the first child of DataRoot and the provider has no IsEnabled; the
            // update for Id 3 with paths is expected to return false and to store no FilePath.
            DataFolderFixture.Write(CommonDataFunctions.ProviderSettingsFile, "<DataRoot><!-- old --><Provider Id=\"3\" Name=\"File\" IsSynchUse=\"False\"/></DataRoot>");
            Assert.False(providers.UpdateProviderSetting(3, true, @"C:\cal.ics", @"Libraries\cal.ics"));
            // Load replaces the document's contents, so the same XmlDocument is reused.
            file.Load(DataFolderFixture.Map(CommonDataFunctions.ProviderSettingsFile));
            Assert.False(((XmlElement)file.SelectSingleNode("/DataRoot/Provider")).HasAttribute("FilePath"));
        }
    }
}

/*
 * Runs RestoreData's start-up check of the calendar file group against a data folder the tests
 * fill first, then reads the files back from disk to see what the check kept, deleted, added or
 * upgraded. WriteCalendarFiles puts every file of the group in place, with the providers and users
 * files given per test. Each test gets its RestoreData through GetInstance, asserts that
 * CheckAllDataFiles returns true, and then checks the results with Load or File.Exists.
 */
using System.IO;
using System.Xml;
using BelreRio.CommonControls;
using BelreRio.DAL.Common;
using Xunit;

namespace EvlaRix.Tests
{
    /// <summary>
    /// The start's check of the calendar data files (RestoreData.CheckAllDataFiles) on files that
    /// are all there. Making a missing file needs GetFileData, which names WPF types and so
    /// doesn't compile under Mono.
    /// </summary>
    [Collection("DataLayer")]
    public class RestoreDataTests
    {
        private const string Users = "<DataRoot><User Id=\"1001\" isSameAsIntCal=\"False\" Version=\"2.3.0.1\"><IsSelected>True</IsSelected>"
            + "<CalendarSettings isSameAsCal=\"False\"><Calendar/><CalendarUserName/><CalendarPassword/></CalendarSettings></User></DataRoot>";

        /// <summary>
        /// Id 1 enabled but not synced and Id 2 named Windows synced, which is the state
        /// StartAddsTheWindowsProviderToAFileWithoutIt expects after the check.
        /// </summary>
        private const string Providers = "<DataRoot><Provider Id=\"1\" Name=\"Google\" IsEnabled=\"True\" IsSynchUse=\"False\"/>"
            + "<Provider Id=\"2\" Name=\"Windows\" IsEnabled=\"True\" IsSynchUse=\"True\"/></DataRoot>";

        /// <summary>
        /// A static constructor runs once, before the first test of the class, so each test's own
        /// CheckAllDataFiles is a later call; the result here is ignored.
        /// </summary>
        static RestoreDataTests()
        {
            // Mono fails to compile RestoreDataFileIfNotExist at its first call, as its catch
            // names Common, whose print fields don't load; later calls run.
            RestoreData.GetInstance(RestoreData.fileFilter.Calendar).CheckAllDataFiles();
        }

        /// <summary>
        /// Writes every file of the calendar group, so that the check only reads and upgrades.
        /// </summary>
        private static void WriteCalendarFiles(string providers, string users)
        {
            foreach (string file in new[] { CommonDataFunctions.CalendarsFile, CommonDataFunctions.EventsAssignedUserFile, CommonDataFunctions.EventsFile,
                CommonDataFunctions.EventTypeFile, CommonDataFunctions.DeletedEventsFile, CommonDataFunctions.EventsEmailFile, CommonDataFunctions.UsersEmailFile })
            {
                DataFolderFixture.Write(file, "<DataRoot/>");
            }
            DataFolderFixture.Write(CommonDataFunctions.ProviderSettingsFile, providers);
            DataFolderFixture.Write(CommonDataFunctions.UsersFile, users);
            // Written from GetTimeZoneData, so the file matches what the code itself produces,
            // which the first test expects the check to keep.
            DataFolderFixture.Write(CommonDataFunctions.TimeZoneFile, CommonDataFunctions.GetTimeZoneData().ToString());
        }

        private static XmlDocument Load(string file)
        {
            XmlDocument doc = new XmlDocument();
            // Reads the mapped path on disk at each call, so it sees what CheckAllDataFiles wrote
            // to the file.
            doc.Load(DataFolderFixture.Map(file));
            return doc;
        }

        [Fact]
        public void StartKeepsTheTimeZoneFileItWritesAndDropsAnOutdatedOne()
        {
            WriteCalendarFiles(Providers, Users);
            RestoreData restore = RestoreData.GetInstance(RestoreData.fileFilter.Calendar);

            Assert.True(restore.CheckAllDataFiles());
            Assert.True(File.Exists(DataFolderFixture.Map(CommonDataFunctions.TimeZoneFile)));

            // A time-zone file with a single made-up entry and its own Version replaces the
            // generated one; the second check is expected to delete it, not rewrite it.
            DataFolderFixture.Write(CommonDataFunctions.TimeZoneFile, "<DataRoot Version=\"2.4.0.0\"><TZID TimeZone=\"Old\" Offset=\"0\"><value>Old</value></TZID></DataRoot>");
            Assert.True(restore.CheckAllDataFiles());
            Assert.False(File.Exists(DataFolderFixture.Map(CommonDataFunctions.TimeZoneFile)));
        }

        [Fact]
        public void StartAddsTheWindowsProviderToAFileWithoutIt()
        {
            // Only provider Id 1, with both flags the other way round.
            WriteCalendarFiles("<DataRoot><Provider Id=\"1\" Name=\"Google\" IsEnabled=\"False\" IsSynchUse=\"True\"/></DataRoot>", Users);

            Assert.True(RestoreData.GetInstance(RestoreData.fileFilter.Calendar).CheckAllDataFiles());

            XmlDocument file = Load(CommonDataFunctions.ProviderSettingsFile);
            XmlElement google = (XmlElement)file.SelectSingleNode("/DataRoot/Provider[@Id='1']");
            XmlElement windows = (XmlElement)file.SelectSingleNode("/DataRoot/Provider[@Id='2']");
            // The check resets Id 1 to IsEnabled True and IsSynchUse False and appends Id 2; the
            // count of two shows nothing else was added.
            Assert.Equal("True", google.GetAttribute("IsEnabled"));
            Assert.Equal("False", google.GetAttribute("IsSynchUse"));
            Assert.Equal("Windows", windows.GetAttribute("Name"));
            Assert.Equal("True", windows.GetAttribute("IsSynchUse"));
            Assert.Equal(2, file.SelectNodes("/DataRoot/Provider").Count);
        }

        [Fact]
        public void StartUpgradesAUsersFileOfAnOlderVersion()
        {
            // An older users file: no Version and no flags on User or CalendarSettings, an
            // isSameAsIntCal flag on the mail block, an empty mail login and host, and a filled
            // calendar name and login.
            WriteCalendarFiles(Providers, "<DataRoot><User Id=\"1001\"><IsSelected>True</IsSelected>"
                + "<EmailSettings><EmailSettingsForCalendar isSameAsIntCal=\"True\"><Provider/><UserName/><Password/><Port>587</Port></EmailSettingsForCalendar></EmailSettings>"
                + "<CalendarSettings><Calendar>Google</Calendar><CalendarUserName>me@example.com</CalendarUserName><CalendarPassword/></CalendarSettings></User></DataRoot>");

            Assert.True(RestoreData.GetInstance(RestoreData.fileFilter.Calendar).CheckAllDataFiles());

            XmlElement user = (XmlElement)Load(CommonDataFunctions.UsersFile).SelectSingleNode("/DataRoot/User[@Id='1001']");
            Assert.Equal("2.3.0.1", user.GetAttribute("Version"));
            // The upgrade adds both flags as False, drops the mail block's flag and sets
            // isCalSettingEnable True, and fills the empty mail login from CalendarUserName and
            // the host for the named calendar.
            Assert.Equal("False", user.GetAttribute("isSameAsIntCal"));
            Assert.Equal("False", ((XmlElement)user.SelectSingleNode("CalendarSettings")).GetAttribute("isSameAsCal"));
            XmlElement mail = (XmlElement)user.SelectSingleNode("EmailSettings/EmailSettingsForCalendar");
            Assert.False(mail.HasAttribute("isSameAsIntCal"));
            Assert.Equal("True", mail.GetAttribute("isCalSettingEnable"));
            Assert.Equal("me@example.com", mail.SelectSingleNode("UserName").InnerText);
            Assert.Equal("smtp.gmail.com", mail.SelectSingleNode("Provider").InnerText);
        }
    }
}

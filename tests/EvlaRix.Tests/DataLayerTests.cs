/*
 * Exercises the XML data layer against files kept in a temporary folder. DataFolderFixture
 * redirects the local application data folder and makes the data folders before the tests of the
 * "DataLayer" collection run, and xUnit shares that one fixture across every class in the
 * collection and runs their tests one at a time, since they rewrite the same files. Each test
 * writes the XML it needs with DataFolderFixture.Write, calls the data or business classes, and
 * then checks either the returned objects or the file it reads back through Map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;
using BelreRio.CommonControls;
using BelreRio.DAL.Calendar;
using BelreRio.DAL.Common;
using BelreRio.Objects;
using LorvoVan.BLL;
using LorvoVan.DAL;
using Xunit;

namespace EvlaRix.Tests
{
    /// <summary>
    /// Points LOCALAPPDATA (and Mono's XDG_DATA_HOME, which GetFolderPath reads) at a temporary
    /// folder before the data classes load, and makes the data folders.
    /// </summary>
    public class DataFolderFixture
    {
        /// <summary>
        /// Runs once for the whole collection. It sets the environment first, then makes the
        /// folders, and every test writes into those folders.
        /// </summary>
        public DataFolderFixture()
        {
            // A new GUID-named folder under the system temp path keeps one run from seeing another
            // run's files; the "N" format gives 32 hex digits with no dashes.
            string root = Path.Combine(Path.GetTempPath(), "EvlaRixData" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            // Only the process's copy of LOCALAPPDATA changes; the machine and user settings stay
            // as they were.
            Environment.SetEnvironmentVariable("LOCALAPPDATA", root);
            // A '/' separator is taken to mean a Unix-like host, where the libc setenv call is
            // needed as well; on Windows only the variable above is set.
            if (Path.DirectorySeparatorChar == '/')
            {
                // Mono's GetFolderPath reads the process environment, which
                // Environment.SetEnvironmentVariable doesn't change.
                setenv("XDG_DATA_HOME", root, 1);
            }
            // This call must stay after both variables are set. If it ran earlier, the data paths
            // would resolve under the real profile.
            MakeFolders();
        }

        /// <summary>
        /// A method of its own, as Mono sets the data paths up when it compiles the first method
        /// that names them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void MakeFolders()
        {
            // GetDirectoryName strips the file name, so each call makes the folder that holds the
            // file along with any missing parents; a folder that already exists is left alone.
            Directory.CreateDirectory(Path.GetDirectoryName(Map(CommonDataFunctions.EventsFile)));
            Directory.CreateDirectory(Path.GetDirectoryName(Map(CommonDataFunctions.WeathersFile)));
        }

        /// <summary>
        /// P/Invoke binds on the first call, and that happens only on the '/' branch, so Windows
        /// never looks for libc. An overwrite value of 1 replaces a value that is already set.
        /// </summary>
        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        /// <summary>
        /// The path as the data layer's backslash paths reach the disk here.
        /// </summary>
        public static string Map(string path)
        {
            // On a '/' host with MONO_IOMAP=all, "a\b.xml" becomes "a/b.xml". Anywhere else,
            // Windows included, the path is returned unchanged.
            return Path.DirectorySeparatorChar == '/' && Environment.GetEnvironmentVariable("MONO_IOMAP") == "all" ? path.Replace('\\', '/') : path;
        }

        /// <summary>
        /// Replaces the whole file, creating it when missing, so each test starts from exactly the
        /// XML it gives; the file's folder must already exist.
        /// </summary>
        public static void Write(string file, string xml)
        {
            File.WriteAllText(Map(file), xml);
        }
    }

    /// <summary>
    /// Carries only the collection name and the fixture type; xUnit builds one DataFolderFixture
    /// for all classes marked [Collection("DataLayer")].
    /// </summary>
    [CollectionDefinition("DataLayer")]
    public class DataLayerCollection : ICollectionFixture<DataFolderFixture>
    {
    }

    [Collection("DataLayer")]
    public class DataLayerTests
    {
        /// <summary>
        /// The date of the current condition in WeatherXml; the two forecasts fall on the next two
        /// days.
        /// </summary>
        private const string Today = "2030-05-10";

        /// <summary>
        /// Builds a weather file with one condition, whose code attribute is passed in, and two
        /// forecasts; the first forecast's low is "--".
        /// </summary>
        private static string WeatherXml(string code)
        {
            return "<weatherRoot><units temperature=\"C\"/><location city=\"Oslo\" region=\"\" country=\"Norway\"/>"
                + "<condition date=\"" + Today + "\" temp=\"21\" text=\"Sunny\" aws-code=\"1\" code=\"" + code + "\"/>"
                + "<forecast date=\"2030-05-11\" low=\"--\" high=\"18\" text=\"Rain\" aws-code=\"5\" code=\"12\"/>"
                + "<forecast date=\"2030-05-12\" low=\"9\" high=\"15\" text=\"Cloudy\" aws-code=\"3\" code=\"26\"/></weatherRoot>";
        }

        #region Weather

        [Fact]
        public void WeatherReadGivesTodayAndOnlyTomorrowsForecast()
        {
            // Traced through the asserts: the condition gives entry 0 with temp 21 as
            // TemperatureHigh, Oslo, unit C and code 32. The 2030-05-11 forecast gives entry 1,
            // with low "--" read as an empty string and the text Rain. The 2030-05-12 forecast is
            // left out.
            DataFolderFixture.Write(CommonDataFunctions.WeathersFile, WeatherXml("32"));

            List<WeatherObject> weather = WeatherInteraction.Instance.GetWeatherDetails();

            Assert.Equal(2, weather.Count);
            Assert.Equal(WeatherObject.DaysWheather.Today, weather[0].WheatherForDay);
            Assert.Equal("21", weather[0].TemperatureHigh);
            Assert.Equal("Oslo", weather[0].City);
            Assert.Equal("C", weather[0].TempratureUnit);
            Assert.Equal(32, weather[0].Code);
            Assert.Equal(WeatherObject.DaysWheather.Tomorrow, weather[1].WheatherForDay);
            Assert.Equal(string.Empty, weather[1].TemperatureLow);
            Assert.Equal("Rain", weather[1].DayForecast);
        }

        [Fact]
        public void WeatherReadGivesNullForAWrongRootOrABadCode()
        {
            // A root other than weatherRoot gives null, not an empty list.
            DataFolderFixture.Write(CommonDataFunctions.WeathersFile, "<DataRoot/>");
            Assert.Null(WeatherInteraction.Instance.GetWeatherDetails());

            // An empty condition code is expected to make the whole read give null, not a list
            // without that entry.
            DataFolderFixture.Write(CommonDataFunctions.WeathersFile, WeatherXml(""));
            Assert.Null(WeatherInteraction.Instance.GetWeatherDetails());
        }

        #endregion

        #region Provider settings

        [Fact]
        public void ProviderSettingsReadEnablesGoogleAndUpdateStoresTheSyncFlag()
        {
            // Google starts disabled with sync off, and Windows enabled with sync on, so each
            // update below shows up as a change.
            DataFolderFixture.Write(CommonDataFunctions.ProviderSettingsFile, "<DataRoot>"
                + "<Provider Id=\"1\" Name=\"Google\" SMTPProvider=\"smtp.gmail.com\" UseForIntCal=\"True\" UserForEmailSetting=\"True\" RequireAuthenication=\"True\" IsDefault=\"True\" IsEnabled=\"False\" IsSynchUse=\"False\"/>"
                + "<Provider Id=\"2\" Name=\"Windows\" SMTPProvider=\"\" UseForIntCal=\"True\" UserForEmailSetting=\"False\" RequireAuthenication=\"False\" IsDefault=\"True\" IsEnabled=\"True\" IsSynchUse=\"True\"/></DataRoot>");
            ProviderSettingsClass providers = new ProviderSettingsClass();

            List<ProviderSettingsObject> settings = providers.GetProviderSettings();
            Assert.Equal(2, settings.Count);
            // The file says IsEnabled="False" for Google, yet the read is expected to report it
            // enabled.
            Assert.True(settings[0].IsEnabled);
            // The UserForEmailSetting attribute is read into UseForEmailSetting.
            Assert.True(settings[0].UseForEmailSetting);
            Assert.Equal("smtp.gmail.com", settings[0].ProviderSMTPSetting);

            // The list keeps file order, so index 1 is the provider with Id 2; the update returns
            // true when it finds that Id.
            Assert.True(providers.UpdateProviderSetting(2, false));
            Assert.False(providers.GetProviderSettings()[1].IsSynchUse);
            // After sync is turned on for Google, the file is expected to hold IsEnabled="True"
            // for Id 1, and the read-back shows Windows still off and Google on.
            Assert.True(providers.UpdateProviderSetting(1, true));

            XmlDocument file = new XmlDocument();
            file.Load(DataFolderFixture.Map(CommonDataFunctions.ProviderSettingsFile));
            Assert.Equal("True", ((XmlElement)file.SelectSingleNode("/DataRoot/Provider[@Id='1']")).GetAttribute("IsEnabled"));
            settings = providers.GetProviderSettings();
            Assert.False(settings[1].IsSynchUse);
            Assert.True(settings[0].IsSynchUse);
        }

        [Fact]
        public void ProviderSettingsGiveNullForAnEmptyFileAndAProviderWithoutId()
        {
            // An empty file has no root element; the read is expected to give null rather than
            // throw.
            DataFolderFixture.Write(CommonDataFunctions.ProviderSettingsFile, string.Empty);
            ProviderSettingsClass providers = new ProviderSettingsClass();
            Assert.Null(providers.GetProviderSettings());

            // The same instance is reused after the file is rewritten, so the test relies on each
            // call reading the file afresh. A provider without an Id makes the read null, and
            // updating Id 1 finds nothing and returns false.
            DataFolderFixture.Write(CommonDataFunctions.ProviderSettingsFile, "<DataRoot><Provider Name=\"Google\" IsEnabled=\"True\"/></DataRoot>");
            Assert.Null(providers.GetProviderSettings());
            Assert.False(providers.UpdateProviderSetting(1, true));
        }

        #endregion

        #region Event types

        [Fact]
        public void EventTypeInsertedIsStoredAndDeletedOnlyWhenAllFieldsMatch()
        {
            // Starting from an empty root makes the inserted type the only EventType in the file.
            DataFolderFixture.Write(CommonDataFunctions.EventTypeFile, "<DataRoot/>");
            AppInteraction events = AppInteraction.Instance;
            EventTypeObject type = new EventTypeObject();
            // The id comes from the file just written and is used only to find the stored element
            // again.
            type.Id = events.GetNewEventTypeID().ToString();
            type.Title = "Sport";
            type.EventColor = "#FF00FF00";

            Assert.True(events.InsertEventType(type));
            XmlDocument file = new XmlDocument();
            file.Load(DataFolderFixture.Map(CommonDataFunctions.EventTypeFile));
            XmlElement stored = (XmlElement)file.SelectSingleNode("/DataRoot/EventType[@Id='" + type.Id + "']");
            // Title is stored as the Name attribute, and a new type is stored with IsDefault
            // "false".
            Assert.Equal("Sport", stored.GetAttribute("Name"));
            Assert.Equal("false", stored.GetAttribute("IsDefault"));

            EventTypeObject other = new EventTypeObject();
            other.Id = type.Id;
            other.Title = "Sport";
            other.EventColor = "#FFFF0000";
            // This object has the same Id and Title but another colour, so the delete is refused;
            // only the exact type passed next is removed.
            Assert.False(events.DeleteEventType(other));
            Assert.True(events.DeleteEventType(type));
            file.Load(DataFolderFixture.Map(CommonDataFunctions.EventTypeFile));
            // With no EventType left, the delete removed the element rather than marking it.
            Assert.Null(file.SelectSingleNode("/DataRoot/EventType"));
        }

        #endregion

        #region Users

        [Fact]
        public void DeletingTheSelectedUserSelectsTheDefaultUser()
        {
            // 1002 is the selected user and 1001 the only other one, so deleting 1002 has to move
            // the selection to 1001.
            DataFolderFixture.Write(CommonDataFunctions.UsersFile, "<DataRoot>"
                + "<User Id=\"1001\"><IsSelected>False</IsSelected></User>"
                + "<User Id=\"1002\"><IsSelected>True</IsSelected></User></DataRoot>");
            BelreRio.DAL.User.UserInteraction users = BelreRio.DAL.User.UserInteraction.Instance;

            Assert.True(users.DeleteUser(1002));
            // An id with no User element returns false.
            Assert.False(users.DeleteUser(1003));

            XmlDocument file = new XmlDocument();
            file.Load(DataFolderFixture.Map(CommonDataFunctions.UsersFile));
            Assert.Null(file.SelectSingleNode("/DataRoot/User[@Id='1002']"));
            Assert.Equal("True", file.SelectSingleNode("/DataRoot/User[@Id='1001']/IsSelected").InnerText);
        }

        #endregion

        #region Time zones

        [Fact]
        public void TimeZoneLookupFindsTheZoneByNameAndByOffset()
        {
            // Makes the lookups below start without the time zone file; File.Delete does nothing
            // when the file is already gone.
            File.Delete(DataFolderFixture.Map(CommonDataFunctions.TimeZoneFile));

            // The first argument names the field to match and the second the value; the match
            // gives back the display name and the offset string.
            TimeZoneDetails details = new TimeZoneDetails().getTimeZoneDetails("TimeZoneName", "Pacific/Honolulu");
            Assert.Equal("Hawaii Standard Time", details.TimeZone);
            Assert.Equal("-100000", details.ZoneOffset);
            // With Remote, LoadTimeZoneName is expected to return the same zone name it is given.
            Assert.Equal("Pacific/Honolulu", CommonDataFunctions.Instance.LoadTimeZoneName("Pacific/Honolulu", CommonDataFunctions.TimeZoneType.Remote));

            // With LocalOffset, the argument is an offset string in the same form as ZoneOffset
            // above, and the answer is a zone name.
            Assert.Equal("US/Samoa", CommonDataFunctions.Instance.LoadTimeZoneName("-110000", CommonDataFunctions.TimeZoneType.LocalOffset));
            // A value that no zone has gives a details object whose TimeZone is null, not a null
            // object.
            Assert.Null(new TimeZoneDetails().getTimeZoneDetails("TimeZone", "Nowhere Time").TimeZone);
        }

        #endregion
    }
}

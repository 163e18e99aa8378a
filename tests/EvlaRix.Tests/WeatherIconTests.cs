/*
 * Writes a weather file with one current condition and one forecast, reads it back through
 * WeatherInteraction.Instance.GetWeatherDetails, and checks the icon names built for each day.
 * Each named layer must also exist as an image in the repository's Images folder, which
 * RepositoryRoot finds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelreRio.DAL.Common;
using LorvoVan.BLL;
using LorvoVan.DAL;
using Xunit;

namespace EvlaRix.Tests
{
    /// <summary>
    /// The weather icons the medium layout draws: WeatherInteraction names them from the weather
    /// file's condition codes, as images under /Images/.
    /// </summary>
    [Collection("DataLayer")]
    public class WeatherIconTests
    {
        [Fact]
        public void WeatherReadNamesTheIconLayersOfEachDayAndNoneForAnUnknownCode()
        {
            DataFolderFixture.Write(CommonDataFunctions.WeathersFile,
                "<weatherRoot><units temperature=\"F\"/><location city=\"Oslo\" region=\"\" country=\"Norway\"/>"
                + "<condition date=\"2030-05-10\" temp=\"70\" text=\"Scattered Thunderstorms\" aws-code=\"1\" code=\"39\"/>"
                + "<forecast date=\"2030-05-11\" low=\"50\" high=\"60\" text=\"Not Available\" aws-code=\"0\" code=\"3200\"/></weatherRoot>");

            List<WeatherObject> weather = WeatherInteraction.Instance.GetWeatherDetails();

            // Item 0 comes from the condition (code 39, four layers joined by '~'), item 1 from
            // the forecast, whose code 3200 gives an empty string.
            Assert.Equal("WeatherSun.png~WeatherCloud.png~WeatherRain.png~WeatherThunder.png", weather[0].WeatherIcon);
            Assert.Equal(string.Empty, weather[1].WeatherIcon);
            string images = Path.Combine(RepositoryRoot(), "002_BelreRio", "src", "Images");
            foreach (string icon in weather[0].WeatherIcon.Split('~'))
            {
                Assert.True(File.Exists(Path.Combine(images, icon)), icon);
            }
        }

        private static string RepositoryRoot()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the test binaries' folder to the one holding the solution file; past the
            // root, GetDirectoryName returns null and Path.Combine throws.
            while (!File.Exists(Path.Combine(folder, "EvlaRix.sln")))
            {
                // GetDirectoryName of "a/b/" returns "a/b", so without TrimEnd a folder ending in
                // a separator would never move up.
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            return folder;
        }
    }
}

/*
 * Reads the weather XML file through the shared data helper and turns it into a list of
 * WeatherObject entries: a "condition" child of the root becomes today's entry, and a "forecast"
 * child dated the day after it becomes tomorrow's. The units and location attributes are read
 * first and copied onto every entry. Condition codes are mapped to layered icon image names
 * through a static table. One shared instance is exposed through Instance, and any exception
 * during reading is logged and turned into a null result.
 */
using System;
using System.Collections.Generic;
using BelreRio.DAL.Common;
using System.Xml;
using LorvoVan.BLL;
using LorvoVan.Common;

namespace LorvoVan.DAL
{
    public class WeatherInteraction
    {
        CommonDataFunctions common = CommonDataFunctions.Instance;
        /// <summary>
        /// The instance is created eagerly when the type is first used, and the private constructor
        /// below stops other code from creating more.
        /// </summary>
        private static WeatherInteraction weatherInteraction = new WeatherInteraction();

        private WeatherInteraction()
        {
        }

        public static WeatherInteraction Instance
        {
            get
            {
                return weatherInteraction;
            }
        }

        /// <summary>
        /// The icon layers of each condition code 0-47 of the weather file, drawn bottom to top.
        /// </summary>
        private static readonly string[] weatherIconLayers = {
            "Cloud~Wind", "Cloud~Rain~Wind", "Cloud~Rain~Wind", "Cloud~Rain~Thunder", "Cloud~Rain~Thunder",
            "Cloud~Rain~Snow", "Cloud~Rain~Snow", "Cloud~Snow", "Cloud~Rain", "Cloud~Rain",
            "Cloud~Rain", "Cloud~Rain", "Cloud~Rain", "Cloud~Snow", "Cloud~Snow",
            "Cloud~Snow~Wind", "Cloud~Snow", "Cloud~Snow", "Cloud~Rain~Snow", "Fog",
            "Fog", "Fog", "Fog", "Wind", "Wind",
            "Cloud", "Cloud", "Moon~Cloud", "Sun~Cloud", "Moon~Cloud",
            "Sun~Cloud", "Moon", "Sun", "Moon", "Sun",
            "Cloud~Rain~Snow", "Sun", "Sun~Cloud~Rain~Thunder", "Sun~Cloud~Rain~Thunder", "Sun~Cloud~Rain~Thunder",
            "Sun~Cloud~Rain", "Cloud~Snow", "Sun~Cloud~Snow", "Cloud~Snow", "Sun~Cloud",
            "Cloud~Rain~Thunder", "Cloud~Snow", "Sun~Cloud~Rain~Thunder" };

        /// <summary>
        /// The '~'-separated image names under /Images/ for a condition code, e.g.
        /// "WeatherSun.png~WeatherCloud.png" for 30; empty for a code with no icon (3200).
        /// </summary>
        public static string GetWeatherIcon(int code)
        {
            // Codes below zero or past index 47 fall outside the table, so an empty string is
            // returned instead of an IndexOutOfRangeException.
            if (code < 0 || code >= weatherIconLayers.Length)
            {
                return string.Empty;
            }
            // Each '~' separator becomes ".png~Weather", and the prefix and suffix finish the
            // outer names. For example, code 3 ("Cloud~Rain~Thunder") gives
            // "WeatherCloud.png~WeatherRain.png~WeatherThunder.png", and code 32 ("Sun") has no
            // separator and gives "WeatherSun.png".
            return "Weather" + weatherIconLayers[code].Replace("~", ".png~Weather") + ".png";
        }

        public List<WeatherObject> GetWeatherDetails()
        {
            try
            {
                // When the helper returns no document, the method returns null below rather than
                // an empty list.
                XmlDocument weatherXmlDoc = common.LoadXMLFile(CommonDataFunctions.WeathersFile);
                if (weatherXmlDoc != null)
                {

                    XmlElement rootNode = weatherXmlDoc.DocumentElement;
                    XmlNode weatherRootNode = rootNode.SelectSingleNode("/weatherRoot");
                    // The wrapper is used only by CheckTagExists, to test for the optional units
                    // and location children.
                    XmlElementEx extendedChildNode = new XmlElementEx((XmlElement)weatherRootNode);

                    if (weatherRootNode != null)
                    {
                        // "*" selects element children in document order. Order matters because a
                        // forecast is compared against the date set by a preceding condition.
                        XmlNodeList weatherNodes = weatherRootNode.SelectNodes(@"*");
                        List<WeatherObject> listWeatherObjects = new List<WeatherObject>();
                        WeatherObject weatherObjToday = new WeatherObject();
                        WeatherObject weatherObjTomorrow = new WeatherObject();
                        string city = string.Empty;
                        string region = string.Empty;
                        string country = string.Empty;
                        string temperatureUnit = string.Empty;
                        // This default makes a forecast that comes before any condition, or a file
                        // with no condition at all, get matched against the day after the current
                        // date.
                        DateTime weatherDateToday = DateTime.Now;

                        // A missing units or location tag leaves these values as empty strings on
                        // every entry.
                        if (common.CheckTagExists("units", extendedChildNode))
                        {
                            XmlElement unitNode = (XmlElement)rootNode.SelectSingleNode("/weatherRoot/units");
                            temperatureUnit = unitNode.GetAttribute("temperature");
                        }

                        if (common.CheckTagExists("location", extendedChildNode))
                        {
                            XmlElement locationNode = (XmlElement)rootNode.SelectSingleNode("/weatherRoot/location");
                            city = locationNode.GetAttribute("city");
                            region = locationNode.GetAttribute("region");
                            country = locationNode.GetAttribute("country");
                        }

                        foreach (XmlNode weatherSubNode in weatherNodes)
                        {
                            XmlElement weatherNode = (XmlElement)weatherSubNode;
                            switch (weatherSubNode.Name)
                            {
                                case "condition":
                                    // The condition's date becomes the reference for picking
                                    // tomorrow's forecast further down.
                                    weatherObjToday.Date = Convert.ToDateTime(weatherNode.GetAttribute("date"));
                                    weatherDateToday = weatherObjToday.Date;
                                    weatherObjToday.WheatherForDay = WeatherObject.DaysWheather.Today;

                                    // "--" (even with surrounding spaces) marks a missing reading
                                    // and is stored as empty. The current condition has only one
                                    // temperature, which goes into TemperatureHigh, while
                                    // TemperatureLow stays empty.
                                    weatherObjToday.TemperatureHigh = (weatherNode.GetAttribute("temp").Trim() == "--") ? string.Empty : weatherNode.GetAttribute("temp");
                                    weatherObjToday.TemperatureLow = string.Empty;

                                    weatherObjToday.DayForecast = weatherNode.GetAttribute("text");
                                    // A missing or non-numeric code attribute makes
                                    // Convert.ToInt32 throw FormatException. The catch below then
                                    // discards the whole result and returns null.
                                    weatherObjToday.Aws_code = Convert.ToInt32(weatherNode.GetAttribute("aws-code"));
                                    weatherObjToday.Code = Convert.ToInt32(weatherNode.GetAttribute("code"));
                                    weatherObjToday.WeatherIcon = GetWeatherIcon(weatherObjToday.Code);

                                    weatherObjToday.City = city;
                                    weatherObjToday.Region = region;
                                    weatherObjToday.Country = country;
                                    weatherObjToday.TempratureUnit = temperatureUnit;

                                    listWeatherObjects.Add(weatherObjToday);
                                    break;

                                case "forecast":
                                    if (weatherNode != null)
                                    {
                                        DateTime getNodeDate = Convert.ToDateTime(weatherNode.GetAttribute("date"));

                                        // Only the calendar date is compared, so the time of day
                                        // is ignored. A condition dated on a Monday keeps just the
                                        // forecast dated Tuesday and skips all the others.
                                        if (getNodeDate.Date == (weatherDateToday.AddDays(1).Date))
                                        {
                                            // A new object is created for each match, so two
                                            // forecasts for the same next day would both be added
                                            // as separate entries.
                                            weatherObjTomorrow = new WeatherObject();
                                            weatherObjTomorrow.WheatherForDay = WeatherObject.DaysWheather.Tomorrow;
                                            weatherObjTomorrow.Date = getNodeDate;
                                            weatherObjTomorrow.TemperatureLow = (weatherNode.GetAttribute("low").Trim() == "--") ? string.Empty : weatherNode.GetAttribute("low");
                                            weatherObjTomorrow.TemperatureHigh = (weatherNode.GetAttribute("high").Trim() == "--") ? string.Empty : weatherNode.GetAttribute("high");
                                            weatherObjTomorrow.DayForecast = weatherNode.GetAttribute("text");
                                            weatherObjTomorrow.Aws_code = Convert.ToInt32(weatherNode.GetAttribute("aws-code"));
                                            weatherObjTomorrow.Code = Convert.ToInt32(weatherNode.GetAttribute("code"));
                                            weatherObjTomorrow.WeatherIcon = GetWeatherIcon(weatherObjTomorrow.Code);

                                            weatherObjTomorrow.City = city;
                                            weatherObjTomorrow.Region = region;
                                            weatherObjTomorrow.Country = country;
                                            weatherObjTomorrow.TempratureUnit = temperatureUnit;

                                            listWeatherObjects.Add(weatherObjTomorrow);

                                        }
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }
                        // The list can be empty when no condition or matching forecast is present.
                        // A file with only a condition gives a single Today entry.
                        return listWeatherObjects;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Parse, cast and load errors all end here and give the same null result as a
                // missing document or root, so callers see null for any of these.
                ExceptionLogger.AppendToLog(ex);
                return null;
            }

        }
    }
}

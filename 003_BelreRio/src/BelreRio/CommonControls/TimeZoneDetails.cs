/*
 * Looks up one time-zone entry in the XML file at CommonDataFunctions.TimeZoneFile by name, code,
 * offset or Windows zone name, and returns a new TimeZoneDetails filled from the matching TZID
 * element. Failure to load the file, an unknown key or no match all produce an object whose fields
 * are null. TimeZoneName and TimeZoneCode share one field.
 */
using System;
using System.Xml;
using BelreRio.DAL.Common;

namespace BelreRio.CommonControls
{
    public class TimeZoneDetails
    {
        #region Constructors
        CommonDataFunctions common = CommonDataFunctions.Instance;         
        public TimeZoneDetails()
        {
        }
        #endregion

        #region Public Functions

        public string TimeZone
        {
            get { return _timeZone; }
            set { _timeZone = value; }
        }

        /// <summary>
        /// Reads and writes _timeZoneCode, the same field as TimeZoneCode, so setting either one
        /// changes both.
        /// </summary>
        public string TimeZoneName
        {
            get { return _timeZoneCode; }
            set { _timeZoneCode = value; }
        }

        public string ZoneOffset
        {
            get { return _zoneOffset; }
            set { _zoneOffset = value; }
        }

        public string TimeZoneCode
        {
            get { return _timeZoneCode; }
            set { _timeZoneCode = value; }
        }
                
        public TimeZoneDetails getTimeZoneDetails(string strSearchKey, string strSearchKeyValue)
        {
            // getTimeZoneDetails fills and returns this new object and leaves the current instance
            // unchanged.
            TimeZoneDetails objTZDetails = new TimeZoneDetails();
            try
            {
                XmlDocument xmlDoc = common.LoadXMLFile(CommonDataFunctions.TimeZoneFile);
                if (xmlDoc != null)
                {
                    XmlElement root = xmlDoc.DocumentElement;
                    XmlElement XmlElemValues = null;
                    if (!string.IsNullOrEmpty(strSearchKey))
                    {
                        string searchLiteral = ToXPathLiteral(strSearchKeyValue);
                        // The key is matched case-insensitively. Any key other than the four below
                        // leaves XmlElemValues null.
                        switch (strSearchKey.ToLower())
                        {
                            case "timezone":
                                // The offset branch below matches the attribute text exactly, so
                                // "+0530" does not match "+05:30".
                                XmlElemValues = (XmlElement)root.SelectSingleNode("/DataRoot/TZID[@TimeZone=" + searchLiteral + "]");
                                break;
                            case "timezonename":
                                XmlElemValues = (XmlElement)root.SelectSingleNode("/DataRoot/TZID[value=" + searchLiteral + "]");
                                break;
                            case "zoneoffset":
                                XmlElemValues = (XmlElement)root.SelectSingleNode("/DataRoot/TZID[@Offset=" + searchLiteral + "]");
                                break;
                            case "timezonecode":
                                XmlElemValues = (XmlElement)root.SelectSingleNode("/DataRoot/TZID[value=" + searchLiteral + "]");
                                break;

                        }
                        // With no match, the object is returned with all fields null.
                        if (XmlElemValues != null)
                        {

                            // A TZID holds the Windows name and offset as attributes and the zone
                            // name (which is also its code) as its value element.
                            objTZDetails.TimeZoneName = XmlElemValues.GetElementsByTagName("value").Item(0).InnerText;
                            objTZDetails.TimeZone = XmlElemValues.GetAttribute("TimeZone");
                            objTZDetails.ZoneOffset = XmlElemValues.GetAttribute("Offset");
                            objTZDetails.TimeZoneCode = XmlElemValues.GetElementsByTagName("value").Item(0).InnerText;

                        }
                    }
                }
                return objTZDetails;
            }
            catch (Exception ex)
            {
                // If the matched TZID has no value element, reading it throws before any field is
                // set, and an empty object is returned here.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return objTZDetails;
            }
        }
        #endregion

        /// <summary>
        /// Quotes a value for use as an XPath string. XPath 1.0 has no escape characters, so the
        /// code picks a quote type that the value does not contain.
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value == null)
                return "''";
            if (!value.Contains("'"))
                return "'" + value + "'";
            if (!value.Contains("\""))
                return "\"" + value + "\"";
            // With both quote types present, the value is split at each apostrophe: a'b"c becomes
            // concat('a',"'",'b"c').
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        #region Private Variables
        string _timeZone;
        string _zoneOffset;
        string _timeZoneCode;
         #endregion
    }
    
}

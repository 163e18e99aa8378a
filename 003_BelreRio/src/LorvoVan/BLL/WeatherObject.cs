using System;

namespace LorvoVan.BLL
{
    /// <summary>
    /// Weather of one day as WeatherInteraction reads it from the weather file.
    /// </summary>
    public class WeatherObject
    {
        /// <summary>
        /// Which day the entry describes.
        /// </summary>
        public enum DaysWheather
        {
            Today,
            Tomorrow
        }

        public DateTime Date { get; set; }
        public DaysWheather WheatherForDay { get; set; }
        public string TemperatureHigh { get; set; }
        public string TemperatureLow { get; set; }
        public string DayForecast { get; set; }
        public int Aws_code { get; set; }
        public int Code { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string Country { get; set; }
        public string TempratureUnit { get; set; }

        /// <summary>
        /// Icon file names separated by '~', shown by the medium layout.
        /// </summary>
        public string WeatherIcon { get; set; }
    }
}

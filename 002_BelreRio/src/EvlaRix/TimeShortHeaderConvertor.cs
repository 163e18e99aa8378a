namespace EvlaRix
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// TimeShortHeaderConvertor
    /// </summary>
    public class TimeShortHeaderConvertor : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any failure, including a value that is not a DateTime, makes the converter return
            // null instead of throwing into the binding.
            try
            {
                string strDate = string.Empty;
                string strDay = string.Empty;
                string strDayDate = string.Empty;

                DateTime date = (DateTime)value;

                strDay = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(date.DayOfWeek).ToString();

                // Only when the long date pattern includes the weekday name is that name removed.
                // The abbreviated day is prepended later, so the weekday is not shown twice.
                if (date.ToLongDateString().Contains(CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(date.DayOfWeek)))
                {
                    // The month name is shortened and the full weekday removed. In en-US, "Monday,
                    // March 4, 2024" becomes ", Mar 4, 2024".
                    strDate = date.ToLongDateString().Replace(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(date.Month), CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(date.Month)).Replace(CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(date.DayOfWeek), "").Trim();

                    // Removing the weekday can leave a separator at either end. One character is
                    // cut from the start or end when CheckAlphaNumeric accepts it.
                    if (strDate.Length > 0)
                    {
                        if (BelreRio.CommonControls.Common.CheckAlphaNumeric(strDate.Substring(0, 1)))
                            strDate = strDate.Substring(1, strDate.Length - 1).Trim();

                        if (BelreRio.CommonControls.Common.CheckAlphaNumeric(strDate.Substring(strDate.Length - 1, 1)))
                            strDate = strDate.Substring(0, strDate.Length - 1).Trim();
                    }

                }
                else
                    strDate = date.ToLongDateString().Replace(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(date.Month), CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(date.Month)).Trim();

                // A comma still left at either end causes every comma to be dropped, e.g. ", Mar
                // 4, 2024" becomes " | Mar 4 2024".
                if (strDate.StartsWith(",") || strDate.EndsWith(","))
                    strDate = " | " + strDate.Replace(",", "");
                else
                    strDate = " | " + strDate;

                // Example result: "Mon | Mar 4 2024".
                strDayDate = strDay + strDate;

                return strDayDate;

            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// PrintListDayHeaderConvertor
    /// </summary>
    public class PrintListDayHeaderConvertor : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unlike TimeShortHeaderConvertor, this one keeps the full month name, and it logs a
            // failure before returning null.
            try
            {
                DateTime date = (DateTime)value;
                string strHeaderDay = string.Empty;
                string strDate = string.Empty;
                string strHeaderDate = string.Empty;
                strHeaderDay = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(date.DayOfWeek).ToString();
                // The weekday is removed before the check below. In the else branch the unchanged
                // long date replaces this, so cultures whose pattern has no weekday name are left
                // untouched.
                strDate = date.Date.ToLongDateString().Replace(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(date.Date.DayOfWeek), "").Trim();
                if (date.ToLongDateString().Contains(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(date.Date.DayOfWeek)))
                {
                    // Removing the weekday can leave a separator at either end. One character is
                    // cut from the start or end when CheckAlphaNumeric accepts it.
                    if (strDate.Length > 0)
                    {
                        if (BelreRio.CommonControls.Common.CheckAlphaNumeric(strDate.Substring(0, 1)))
                            strDate = strDate.Substring(1, strDate.Length - 1).Trim();

                        if (BelreRio.CommonControls.Common.CheckAlphaNumeric(strDate.Substring(strDate.Length - 1, 1)))
                            strDate = strDate.Substring(0, strDate.Length - 1).Trim();
                    }
                }
                else
                    strDate = date.Date.ToLongDateString();

                // A comma still left at either end causes every comma to be dropped, e.g. en-US
                // gives "Mon | March 4 2024".
                if (strDate.StartsWith(",") || strDate.EndsWith(","))
                    strDate = " | " + strDate.Replace(",", "");
                else
                    strDate = " | " + strDate;

                strHeaderDate = strHeaderDay + strDate;
                return strHeaderDate;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return null;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

/*
 * Loads the localized string table as a XAML ResourceDictionary and merges it into the
 * application's resources. The file name is chosen in up to three steps: the full UI culture name,
 * then its two-letter language name, then the fixed default. Each failed step falls through to the
 * next. Any failure is logged and never thrown to the caller.
 */
using System;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Globalization;
using System.Threading;
using LorvoVan.Common;

namespace BelreRio.Classes
{
    /// <summary>
    /// This class is to load the global resource dictionary of application.
    /// </summary>
    public class StringResourceLoader
    {
        private static readonly string DEFAULT_LANGUAGE = "ENUS";
        private static readonly string DEFAULT_LANGUAGE_COUNTRY = "EN-US";

        /// <summary>
        /// Constructor
        /// </summary>
        public StringResourceLoader()
        {
        }

        /// <summary>
        /// Function to load the string resource dictionaries
        /// </summary>
        public static void LoadResourceDictionaries()
        {
            Application app = Application.Current;
            string lang = DEFAULT_LANGUAGE;
            string lang_country = DEFAULT_LANGUAGE_COUNTRY;

            // Only the thread's CurrentCulture changes here; the file names below come from
            // CurrentUICulture, which this line leaves unchanged.
            if (CultureInfo.CurrentCulture.TextInfo.CultureName == "zh-HK")
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("zh-TW");
            }
                    
            // The same value comes back through the out parameter and the return value, e.g. UI
            // culture "en-US" gives "enUS" for both.
            lang_country = GetLangCountryInfo(out lang);
            try
            {
                const string PATH = "pack://siteoforigin:,,,/res/{0}.xaml";
                const string FILE_GLOBAL_STRING = "strings_{0}";

                StringBuilder strresuri = new StringBuilder();
                strresuri.AppendFormat(PATH, string.Format(FILE_GLOBAL_STRING, lang_country));

                bool ok_uri = false;
                
                ResourceDictionary dictstr;
                StreamResourceInfo sri = null;
                XamlReader reader = new XamlReader();
                try
                {
                    Uri uriStr = new Uri(strresuri.ToString(), UriKind.RelativeOrAbsolute);
                    sri = Application.GetRemoteStream(uriStr);
                    // GetRemoteStream may return null for a missing file, so null is turned into
                    // an exception to reach the same fallback as a failed lookup.
                    if (sri == null)
                        throw new FileNotFoundException(strresuri.ToString());
                    ok_uri = true;
                }
                catch
                {
                    // Second try uses the two-letter language name, e.g. "en" gives
                    // strings_en.xaml; an empty name jumps straight to strings_ENUS.xaml.
                    ok_uri = false;
                    strresuri = new System.Text.StringBuilder();
                    CultureInfo ci = System.Globalization.CultureInfo.CurrentUICulture;
                    string language = ci.TwoLetterISOLanguageName;
                    if (language != string.Empty)
                    {
                        strresuri.AppendFormat(PATH, string.Format(FILE_GLOBAL_STRING, language));
                    }
                    else
                    {
                        strresuri.AppendFormat(PATH, string.Format(FILE_GLOBAL_STRING, DEFAULT_LANGUAGE));
                    }

                    try
                    {
                        Uri uriStr = new Uri(strresuri.ToString(), UriKind.RelativeOrAbsolute);
                        sri = Application.GetRemoteStream(uriStr);
                        if (sri == null)
                            throw new FileNotFoundException(strresuri.ToString());
                        ok_uri = true;
                    }
                    catch
                    {
                        // Last try uses strings_ENUS.xaml with no null check, so ok_uri can be
                        // true while sri is null; the sri check before parsing covers that case.
                        ok_uri = false;
                        strresuri = new System.Text.StringBuilder();
                        try
                        {
                            strresuri.AppendFormat(PATH, string.Format(FILE_GLOBAL_STRING, DEFAULT_LANGUAGE));
                            Uri uriStr = new Uri(strresuri.ToString(), UriKind.RelativeOrAbsolute);
                            sri = Application.GetRemoteStream(uriStr);
                            ok_uri = true;
                        }
                        catch(Exception ex)
                        {
                            ExceptionLogger.AppendToLog(ex);
                            ok_uri = false;
                        }
                    }
                }

                // When all three tries have failed, nothing is merged and the application keeps
                // whatever resources it already had.
                if (ok_uri)
                {

                    try
                    {
                        if (sri != null)
                        {
                            // The XAML root must be a ResourceDictionary or the cast throws and is
                            // logged; once added, lookups through
                            // Application.Current.FindResource, such as the printer error
                            // messages, can resolve its keys.
                            dictstr = (ResourceDictionary)reader.LoadAsync(sri.Stream);
                            app.Resources.MergedDictionaries.Add(dictstr);
                        }
                    }
                    catch(Exception ex)
                    {
                        ExceptionLogger.AppendToLog(ex);
                    }
                }
            }
            catch(Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Get the language and country information
        /// </summary>
        /// <returns></returns>
        private static string GetLangCountryInfo(out string lang)
        {
            // Removes every hyphen from the UI culture name; a culture whose name has no hyphen,
            // such as "fr", is returned as it is.
            try
            {
                CultureInfo ci = System.Globalization.CultureInfo.CurrentUICulture;
                lang = ci.Name.ToString();
                if (lang.Contains("-"))
                    lang = lang.Replace("-", "");
                return lang;
            }
            catch(Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                // On failure the default "ENUS" is used, which names strings_ENUS.xaml in the
                // first lookup.
                lang = DEFAULT_LANGUAGE;
                return lang;
            }
        }
    }
}

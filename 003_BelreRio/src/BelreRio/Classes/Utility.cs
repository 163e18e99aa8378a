using System.Windows;

namespace BelreRio.Classes
{
    /// <summary>
    /// Helpers for the application's resources.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Gets the string of a resource key from the application's merged string dictionary.
        /// </summary>
        public static string GetResourceStr(string key)
        {
            return Application.Current.FindResource(key).ToString();
        }
    }
}

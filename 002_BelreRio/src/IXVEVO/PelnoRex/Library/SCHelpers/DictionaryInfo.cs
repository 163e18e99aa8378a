using System.Xml.Serialization;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    #region DictionaryInfo
    /// <summary>
    /// Information about the different resource dictionary files
    /// </summary>
    internal class DictionaryInfo
    {
        // resource dictionary file about theme information
        public const string ThemeDictionaryMerged = "ThemeDictionaryMerged";
        
        // resource dictionary file that references background image
        public const string BackgroundPicture = "BackgroundPicture";
        
        // resource dictionary that references background brush
        public const string BackgroundBrush = "BackgroundBrush";
    }
    #endregion
}

/*
 * Holds string constants for resource keys, each value spelled exactly as its constant's name.
 */
namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    /// <summary>
    /// No access modifier makes this class internal, and const values are compiled into each
    /// caller, so changing one needs its callers rebuilt.
    /// </summary>
    class ResourcesInfo
    {
        // Resource keys
        public const string TouchVisibility = "TouchVisibility";
        public const string TouchPoint1 = "TouchPoint1";
        public const string TouchPoint2 = "TouchPoint2";
        public const string PrimaryForegroundColor = "PrimaryForegroundColor";
        public const string PrimaryBackgroundColor = "PrimaryBackgroundColor";
        public const string SecondaryForegroundColor = "SecondaryForegroundColor";
        public const string SecondaryBackgroundColor = "SecondaryBackgroundColor";
        /// <summary>
        /// These two values match the same-named constants in DictionaryInfo, so changing one set
        /// alone makes them differ.
        /// </summary>
        public const string BackgroundPicture = "BackgroundPicture";
        public const string BackgroundBrush = "BackgroundBrush";
        public const string LayoutVisibilitySmall = "LayoutVisibilitySmall";
        public const string LayoutVisibilityMedium = "LayoutVisibilityMedium";
        public const string LayoutVisibilityWideInteractive = "LayoutVisibilityWideInteractive";
        public const string LayoutVisibilityLarge = "LayoutVisibilityLarge";

        public const string IdleMode = "IdleMode";
        public const string MinimumMode = "MinimumMode";
    }
}

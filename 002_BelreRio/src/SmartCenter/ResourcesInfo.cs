/*
 * Internal string constants used as resource keys. They cover touch indicators, four theme color
 * slots, three layout visibility entries, two mode entries and a palette of base colors. A key
 * must match its dictionary entry character for character, because string keys are case-sensitive.
 * Lookup fails for a key that differs from its entry.
 */
namespace SmartCenter
{
    class ResourcesInfo
    {
        /// <summary>
        /// One visibility key plus one key for each of two touch points.
        /// </summary>
        public const string touchvisibility = "TouchVisibility";

        public const string touchpoint1 = "TouchPoint1";
        public const string touchpoint2 = "TouchPoint2";
        
        /// <summary>
        /// These four values are spelled exactly like the four ThemeClass color property names.
        /// </summary>
        public const string primaryforegroundcolor = "PrimaryForegroundColor";
        public const string primarybackgroundcolor = "PrimaryBackgroundColor";
        public const string secondaryforegroundcolor = "SecondaryForegroundColor";
        public const string secondarybackgroundcolor = "SecondaryBackgroundColor";
            
            /// <summary>
            /// One visibility key per layout size. LayoutState also has Idle, Minimum and
            /// WideInteractive; only Idle and Minimum have keys here, under the mode constants
            /// below.
            /// </summary>
            public const string layoutvisibilitysmall = "LayoutVisibilitySmall";
            public const string layoutvisibilitymedium = "LayoutVisibilityMedium";
            public const string layoutvisibilitylarge = "LayoutVisibilityLarge";

        public const string idlemode = "IdleMode";
        public const string minimummode = "MinimumMode";

        /// <summary>
        /// The hex digits in each name are part of the key text itself, so renaming a dictionary
        /// entry means changing both the constant and its value.
        /// </summary>
        public const string colorbase00000000 = "ColorBase00000000";
        public const string colorbase33000000 = "ColorBase33000000";

        public const string colorbaseFF000000 = "ColorBaseFF000000";
        public const string colorbaseFF111111 = "ColorBaseFF111111";
        public const string colorbaseFF222222 = "ColorBaseFF222222";
        public const string colorbaseFF333333 = "ColorBaseFF333333";
        public const string colorbaseFF454545 = "ColorBaseFF454545";
        public const string colorbaseFF545454 = "ColorBaseFF545454";
        public const string colorbaseFF999999 = "ColorBaseFF999999";
        public const string colorbaseFFFFFFFF = "ColorBaseFFFFFFFF";

        public const string colorbase66FFFFFF = "ColorBase66FFFFFF";
        public const string colorbase44FFFFFF = "ColorBase44FFFFFF";
        public const string colorbase33FFFFFF = "ColorBase33FFFFFF";
        public const string colorbase26FFFFFF = "ColorBase26FFFFFF";
        public const string colorbase16FFFFFF = "ColorBase16FFFFFF";
        public const string colorbase00FFFFFF = "ColorBase00FFFFFF";

        public const string colorbase260051A9 = "ColorBase260051A9";

        public const string colorbaseFF0051A9 = "ColorBaseFF0051A9";
        public const string colorbaseFF002446 = "ColorBaseFF002446";
        public const string colorbaseFF004190 = "ColorBaseFF004190";
        public const string colorbaseFF004AAF = "ColorBaseFF004AAF";
        public const string colorbaseFF0072FF = "ColorBaseFF0072FF";
        public const string colorbaseFF032753 = "ColorBaseFF032753";
        public const string colorbaseFF0E2B4E = "ColorBaseFF0E2B4E";
        public const string colorbaseFF1A549B = "ColorBaseFF1A549B";
        public const string colorbaseFF3A444E = "ColorBaseFF3A444E";
        public const string colorbaseFF3A88D7 = "ColorBaseFF3A88D7";
        public const string colorbaseFF9DC9F7 = "ColorBaseFF9DC9F7";
        public const string colorbaseFFC0D3E5 = "ColorBaseFFC0D3E5";
        public const string colorbaseFFE3ECF7 = "ColorBaseFFE3ECF7";
        public const string colorbaseFFBFDEFF = "ColorBaseFFBFDEFF";

        public const string colorbaseFF0049AD = "ColorBaseFF0049AD";
        public const string colorbaseFF041C36 = "ColorBaseFF041C36";
        public const string colorbaseFF0050AC = "colorbaseFF0050AC";
        public const string colorbaseFF071A2F = "ColorBaseFF071A2F";
        public const string colorbaseFF204873 = "ColorBaseFF204873";
    }
}

/*
 * Internal string constants used as resource dictionary keys, so lookups share one spelling
 * instead of repeating literals. Each value is its constant's name in Pascal case. It must match
 * the dictionary key exactly, because string keys are case-sensitive and a lookup such as
 * FindResource throws when a key is absent. The groups are a merged theme dictionary entry, a
 * transparent entry, single colors, brushes, gradients named after start and end color pairs, a
 * focus visual and two clock colors.
 */
namespace SmartCenter
{
    class DictionaryInfo
    {
        public const string themedictionarymerged = "ThemeDictionaryMerged";

        public const string noirtransparent = "NoirTransparent";

        /// <summary>
        /// Color keys. Several come in start/end or 1/2 pairs whose names match gradient and brush
        /// keys further down, such as the mouse-over start and end colors and
        /// NoirButtonMouseOverGradient.
        /// </summary>
        public const string noirbuttonmouseovergradientstartcolor = "NoirButtonMouseOverGradientStartColor";
        public const string noirprogressfillcolor2 = "NoirProgressFillColor2";
        public const string noirprogressfillcolor1  = "NoirProgressFillColor1";
        public const string noirbuttonmouseovergradientendcolor = "NoirButtonMouseOverGradientEndColor";
        public const string noirbuttonfocusstartcolor  = "NoirButtonFocusStartColor";
        public const string noirradiomousedowngradientstartcolor = "NoirRadioMouseDownGradientStartColor";
        public const string noirinsertionhintbackgroundcolor = "NoirInsertionHintBackgroundColor";
        public const string noirradiomousedowngradientendcolor  = "NoirRadioMouseDownGradientEndColor";
        public const string noirinsertionhintstrokecolor = "NoirInsertionHintStrokeColor";
        public const string noirbuttonfocusendcolor = "NoirButtonFocusEndColor";
        public const string noirhalocolor = "NoirHaloColor";
        public const string noircontrolcheckboxstrokecolor = "NoirControlCheckboxStrokeColor";
        public const string noircontrolcheckboxfillendcolor = "NoirControlCheckboxFillEndColor";
        public const string noirtooltipforegroundcolor = "NoirToolTipForegroundColor";
        public const string noircontrolcheckboxfillstartcolor = "NoirControlCheckboxFillStartColor";
        public const string noirmediaplatestatuscolor = "NoirMediaPlateStatusColor";
        public const string noirbuttonmousedowngradientstartcolor = "NoirButtonMouseDownGradientStartColor";
        public const string noirbuttonmousedowngradientendcolor = "NoirButtonMouseDownGradientEndColor";
        public const string noirvolumecontrolbuttonborderfillcolor = "NoirVolumeControlButtonBorderFillColor";
        public const string noirlistboxselectedstrokestartcolor = "NoirListBoxSelectedStrokeStartColor";
        public const string noirlistboxselectedstrokeendcolor = "NoirListBoxSelectedStrokeEndColor";
        public const string noirlistboxselectedbackgroundstartcolor = "NoirListBoxSelectedBackgroundStartColor";
        public const string noirlistboxselectedbackgroundendcolor = "NoirListBoxSelectedBackgroundEndColor";

        /// <summary>
        /// Brush keys whose names match a single color key above, for example NoirHaloBrush beside
        /// NoirHaloColor.
        /// </summary>
        public const string noirhalobrush = "NoirHaloBrush";
        public const string noirthemebrush = "NoirThemeBrush";
        public const string noirmediaplatestatusbrush = "NoirMediaPlateStatusBrush";
        public const string noirtooltipforegroundbrush = "NoirToolTipForegroundBrush";
        public const string noircontrolcheckboxstrokebrush = "NoirControlCheckboxStrokeBrush";
        public const string noirinsertionhintstrokebrush = "NoirInsertionHintStrokeBrush";
        public const string noirinsertionhintbackgroundbrush = "NoirInsertionHintBackgroundBrush";
        public const string noirvolumecontrolbuttonborderfillbrush = "NoirVolumeControlButtonBorderFillBrush";

        /// <summary>
        /// Brush keys named after color pairs above, such as NoirProgressFillColor1 and
        /// NoirProgressFillColor2 for NoirProgressFillBrush.
        /// </summary>
        public const string noirbuttonfocusbrush = "NoirButtonFocusBrush";
        public const string noirprogressfillbrush = "NoirProgressFillBrush";
        public const string noircontrolcheckboxfillbrush = "NoirControlCheckboxFillBrush";

        /// <summary>
        /// Gradient keys, each named after a start and end color pair listed above.
        /// </summary>
        public const string noirbuttonmouseovergradient = "NoirButtonMouseOverGradient";
        public const string noirbuttonmousedowngradient = "NoirButtonMouseDownGradient";
        public const string noirlistboxselectedstrokegradient = "NoirListBoxSelectedStrokeGradient";
        public const string noirlistboxselectedbackgroundgradient = "NoirListBoxSelectedBackgroundGradient";
        public const string noirradiomousedowngradient = "NoirRadioMouseDownGradient";
        public const string noirbuttonfocusvisual = "NoirButtonFocusVisual";

        /// <summary>
        /// Clock color keys; besides ThemeDictionaryMerged, these are the only values here without
        /// the Noir prefix.
        /// </summary>
        public const string clockmainbackgroundcolor = "ClockMainBackgroundColor";
        public const string clockstrokebackgroundcolor = "ClockStrokeBackgroundColor";
    }
}

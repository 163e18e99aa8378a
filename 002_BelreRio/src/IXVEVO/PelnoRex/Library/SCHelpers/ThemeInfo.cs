/*
 * Internal constants naming the theme subfolder, file base name and extension, plus one assembly
 * display name string.
 */
using System;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    class ThemeInfo
    {
        public const string subdirectory = "Themes";
        public const string filename = "Theme";
        public const string extension = ".xml";

         public const string fonts = "LUZHP,Version=2.0.0.0,Culture=neutral,PublicKeyToken=5b744bac3e20de8f,processorArchitecture=MSIL";
    }
}

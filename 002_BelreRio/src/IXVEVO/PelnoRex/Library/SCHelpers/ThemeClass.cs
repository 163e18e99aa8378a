/*
 * Theme is a serializable record whose four colors are plain strings. ThemeClass holds the same
 * four slots as WPF Color values plus a Valid flag and compares by value. ThemeChangedArgs carries
 * one ThemeClass to event handlers. Converting between the string and Color forms is left to
 * callers. A new ThemeClass starts invalid, with both primary colors fully transparent.
 */
using System;
using System.Windows.Media;
using System.Xml.Serialization;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    /// <summary>
    /// Public fields marked [Serializable] let both field-based serialization and XmlSerializer
    /// read and write all four strings.
    /// </summary>
    [Serializable]
    public class Theme
    {
        public string PrimaryForegroundColor;
        public string PrimaryBackgroundColor;
        public string SecondaryForegroundColor;
        public string SecondaryBackgroundColor;
    }

    public class ThemeClass
    {
        #region Definitions

        private bool _valid;

        private Color _primaryforegroundcolor;
        private Color _primarybackgroundcolor;
        private Color _secondaryforegroundcolor;
        private Color _secondarybackgroundcolor;

        #endregion

        #region Constructors

        public ThemeClass()
        {
            // Only the primaries are set here; the secondaries keep the Color struct default, and
            // Valid stays false.
            _primaryforegroundcolor = Color.FromArgb(0x00, 0x00, 0x00, 0x00);
            _primarybackgroundcolor = Color.FromArgb(0x00, 0x00, 0x00, 0x00);
        }

        #endregion

        #region Methods

        public bool Valid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        public Color PrimaryForegroundColor
        {
            get { return _primaryforegroundcolor; }
            set { _primaryforegroundcolor = value; }
        }

        public Color PrimaryBackgroundColor
        {
            get { return _primarybackgroundcolor; }
            set { _primarybackgroundcolor = value; }
        }

        public Color SecondaryForegroundColor
        {
            get { return _secondaryforegroundcolor; }
            set { _secondaryforegroundcolor = value; }
        }

        public Color SecondaryBackgroundColor
        {
            get { return _secondarybackgroundcolor; }
            set { _secondarybackgroundcolor = value; }
        }

        public override int GetHashCode()
        {
            // XORs the five member hashes; equal instances give equal results because Equals
            // checks the same five members.
            return Valid.GetHashCode() ^ PrimaryForegroundColor.GetHashCode() ^ PrimaryBackgroundColor.GetHashCode() ^ SecondaryForegroundColor.GetHashCode() ^ SecondaryBackgroundColor.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (null == obj || GetType() != obj.GetType())
            {
                return false;
            }
        
            ThemeClass data = (ThemeClass)obj;

            // Color == compares the stored color values exactly, so any difference in one channel
            // makes the themes unequal.
            return Valid == data.Valid && PrimaryForegroundColor == data.PrimaryForegroundColor && PrimaryBackgroundColor == data.PrimaryBackgroundColor && SecondaryForegroundColor == data.SecondaryForegroundColor && SecondaryBackgroundColor == data.SecondaryBackgroundColor;
        }

        #endregion
    }

    public class ThemeChangedArgs : EventArgs
    {
        #region Definitions

        private ThemeClass _theme;

        #endregion

        #region Constructors

        public ThemeChangedArgs()
        {
             // Handlers get a non-null, invalid theme unless a caller assigns another one.
             _theme = new ThemeClass();
         }

        #endregion

        #region Methods

        public ThemeClass Theme
        {
            get { return _theme; }
            set { _theme = value; }
        }

        #endregion
    }
}

/*
 * Converts colors between WPF ARGB and an HSL form packed into four bytes. Hue 0–255 stands for
 * 0–360 degrees, and saturation and lightness 0–255 stand for 0–1. ToHSL goes through
 * System.Drawing's hue, saturation and brightness. FromHSL rebuilds RGB by 60-degree sextant, and
 * Blend scales saturation, replaces lightness and converts back through FromHSL. Fade and Shade
 * work on ARGB directly. Each byte conversion rounds, so a round trip can shift channels slightly.
 */
using System;
using System.Linq;
using System.Windows.Media;

namespace SmartCenter
{
    class ColorUtilities
    {
        #region Definitions

        public class HSLColor
        {
            private byte _A;
            private byte _H;
            private byte _S;
            private byte _L;

            public byte A
            {
                get { return _A; }
                set { _A = value; }
            }

            public byte H
            {
                get { return _H; }
                set { _H = value; }
            }

            public byte S
            {
                get { return _S; }
                set { _S = value; }
            }

            public byte L
            {
                get { return _L; }
                set { _L = value; }
            }

            public HSLColor(byte a, byte h, byte s, byte l)
            {
                _A = a;
                _H = h;
                _S = s;
                _L = l;
            }

            public static HSLColor FromAhsl(byte a, byte h, byte s, byte l)
            {
                return new HSLColor(a, h, s, l);
            }

            public override string ToString()
            {
                return "#" + _A.ToString("X") + _H.ToString("X") + _S.ToString("X") + _L.ToString("X");
            }
        }

        #endregion
        
        #region Methods

        public static Color Blend(HSLColor hsl, byte saturation, byte lightness)
        {
            // Keeps alpha and hue, scales saturation by saturation/255 and replaces lightness. S
            // 200 with saturation 128 gives 200 × 128 / 255 ≈ 100.4, which rounds to 100.
            HSLColor hsl_new = new HSLColor(hsl.A, hsl.H, Convert.ToByte(Convert.ToSingle(hsl.S) * (Convert.ToSingle(saturation) / Convert.ToSingle(byte.MaxValue))), lightness);

            return FromHSL(hsl_new);
        }

        public static HSLColor ToHSL(Color rgb)
        {
            System.Drawing.Color clr = System.Drawing.Color.FromArgb(Convert.ToInt32(rgb.A), Convert.ToInt32(rgb.R), Convert.ToInt32(rgb.G), Convert.ToInt32(rgb.B));

            // GetHue returns degrees below 360, and the other two calls return fractions from 0 to
            // 1, so each product stays within 0–255 for Convert.ToByte, which rounds.
            return HSLColor.FromAhsl(clr.A, Convert.ToByte((clr.GetHue() / 360.0f) * 255.0f), Convert.ToByte((clr.GetSaturation() / 1.0f) * 255.0f), Convert.ToByte((clr.GetBrightness() / 1.0f) * 255.0f));
        }

        public static Color FromHSL(HSLColor hsl)
        {
            byte a = hsl.A;
            float h = (Convert.ToSingle(hsl.H) / 255.0f) * 360.0f;
            float s = Convert.ToSingle(hsl.S) / 255.0f;
            float l = Convert.ToSingle(hsl.L) / 255.0f;

            if ((a < System.Byte.MinValue || a > System.Byte.MaxValue) || (h < 0.0f || h > 360.0f) || (s < 0.0f || s > 1.0f) || (l < 0.0f || l > 1.0f))
            {
                return (Color)ColorConverter.ConvertFromString("#00000000");
            }

            // No saturation means a grey: all three channels equal lightness × 255.
            if (0 == s)
            {
                return Color.FromArgb(a, Convert.ToByte(l * 255), Convert.ToByte(l * 255), Convert.ToByte(l * 255));
            }

            float f_max;
            float f_mid;
            float f_min;

            // In both branches f_mid ends up as the largest channel and f_min as the smallest,
            // with f_min equal to 2 × l − f_mid.
            if (0.5 < l)
            {
                f_mid = l - (l * s) + s;
                f_min = l + (l * s) - s;
            }
            else
            {
                f_mid = l + (l * s);
                f_min = l - (l * s);
            }

            // Sextant 0–5, or 6 when H is 255; that falls to the default case, with h wrapped to
            // 0, and gives the same color as hue 0.
            int i = (int)Math.Floor(h / 60.0f);

            if (300 <= h)
            {
                h -= 360;
            }

            h /= 60;
            // Leaves h as the signed offset, in sextants, from the nearest of 0°, 120° or 240°
            // (360° for the last sextant). The next step uses it to place the middle channel
            // between f_min and f_mid.
            h -= 2 * (float)Math.Floor((i + 1.0f) % 6 / 2.0f);

            if (0 == (i % 2))
            {
                f_max = h * (f_mid - f_min) + f_min;
            }
            else
            {
                f_max = f_min - h * (f_mid - f_min);
            }

            byte b_position = Convert.ToByte(f_mid * 255);
            byte b_value = Convert.ToByte(f_max * 255);
            byte b_temp = Convert.ToByte(f_min * 255);

            // Example: H 85, S 255, L 102 gives h ≈ 120°, s 1 and l 0.4, so f_mid is 0.8 and f_min
            // is 0. Then i is 2, h becomes 0, f_max is 0, and case 2 returns RGB (0, 204, 0).
            switch (i)
            {
                case 1:
                    return Color.FromArgb(a, b_value, b_position, b_temp);
                case 2:
                    return Color.FromArgb(a, b_temp, b_position, b_value);
                case 3:
                    return Color.FromArgb(a, b_temp, b_value, b_position);
                case 4:
                    return Color.FromArgb(a, b_value, b_temp, b_position);
                case 5:
                    return Color.FromArgb(a, b_position, b_temp, b_value);
                default:
                    return Color.FromArgb(a, b_position, b_value, b_temp);
            }
        }

        public static Color Fade(Color color, byte alpha)
        {
            // Replaces only alpha; the color channels pass through unchanged.
            return Color.FromArgb(alpha, color.R, color.G, color.B);
        }

        public static Color Shade(Color from, Color to, byte by)
        {
            // by 0 returns from and by 255 returns to. In between, each channel is blended
            // linearly and truncated, so by 128 from 0 toward 200 gives 100.
            double progress = by / (double)byte.MaxValue;
            double remaining = 1 - progress;

            byte a = (byte)((remaining * from.A) + (progress * to.A));
            byte r = (byte)((remaining * from.R) + (progress * to.R));
            byte g = (byte)((remaining * from.G) + (progress * to.G));
            byte b = (byte)((remaining * from.B) + (progress * to.B));

            return Color.FromArgb(a, r, g, b);
        }

        #endregion
    }
}

using System;
using System.Windows.Media;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    /// <summary>
    /// Color utilities to convert, blend, fade and shade colors
    /// </summary>
    public class ColorUtilities
    {
        /// <summary>
        /// Returns a Color with the specified properties blended</summary>
        /// <param name="hsl">HSLColor Instance</param>
        /// <param name="saturation">New saturation value</param>
        /// <param name="lightness">New lightness value</param>
        /// <returns>Returns a Color</returns>
        public static Color Blend(HSLColor hsl, byte saturation, byte lightness)
        {
            // Saturation is scaled, not replaced: 200 with a factor of 128 gives about 200 * 128 /
            // 255, roughly 100. Lightness is replaced outright.
            HSLColor HSL_OBJ = new HSLColor(hsl.A, hsl.H, Convert.ToByte(Convert.ToSingle(hsl.S) * (Convert.ToSingle(saturation) / Convert.ToSingle((byte)255))), lightness);
            return FromHSL(HSL_OBJ);
        }

        /// <summary>
        /// Returns a HSLColor Object converted from a RGB Color Object
        /// </summary>
        /// <param name="rgb">RGB color object</param>
        /// <returns>HSLColor object</returns>
        public static HSLColor ToHSL(Color rgb)
        {
            System.Drawing.Color col = System.Drawing.Color.FromArgb(Convert.ToInt32(rgb.A), Convert.ToInt32(rgb.R), Convert.ToInt32(rgb.G), Convert.ToInt32(rgb.B));
            // System.Drawing gives hue in degrees (0 to 360) and saturation and brightness as 0 to
            // 1; each is rescaled to a byte. Hue 180 becomes 127.5, which Convert.ToByte rounds to
            // even, giving 128.
            return HSLColor.FromAhsl(col.A, Convert.ToByte((col.GetHue() / 360f) * 255f), Convert.ToByte((col.GetSaturation() / 1f) * 255f), Convert.ToByte((col.GetBrightness() / 1f) * 255f));
        }

        /// <summary>
        /// Returns a RGB Color Object from a HSLColor Object
        /// </summary>
        /// <param name="hsl">HSLColor color object</param>
        /// <returns>Color object</returns>
        public static Color FromHSL(HSLColor hsl)
        {
            float H = 0f;
            float S = 0f;
            float L = 0f;
            byte red = 0x00;
            byte green = 0x00;
            byte blue = 0x00;
            byte alpha = hsl.A;
            // The byte components are mapped back to degrees and 0 to 1 fractions before the
            // standard HSL to RGB steps.
            H = ((float)hsl.H / 255f) * 360f;
            S = (float)hsl.S / 255f;
            L = (float)hsl.L / 255f;
            // Since every input is a byte, this range check cannot fail with the current scaling;
            // a failure would return transparent black.
            if ((0 > alpha || 255 < alpha) || (0 > H || 360 < H) || (0 > S || 1 < S) || (0 > L || 1 < L))
            {
                return (Color)ColorConverter.ConvertFromString("#00000000");
            }

            // With zero saturation the colour is grey: all three channels equal lightness times
            // 255.
            if (0 == S)
            {
                return Color.FromArgb(alpha, Convert.ToByte(L * 255f), Convert.ToByte(L * 255f), Convert.ToByte(L * 255f));
            }
            else
            {
                float q = 0f;
                float t = 0f;
                float p = 0f;

                // q is the largest channel and p the smallest; the formula depends on which half
                // of the lightness range L falls in.
                if (0.5 < L)
                {
                    q = L - (L * S) + S;
                    p = L + (L * S) - S;
                }
                else
                {
                    q = L + (L * S);
                    p = L - (L * S);
                }

                // H_ is the 60 degree sector (0 to 5) of the hue and decides which channel is
                // largest, middle and smallest; it must be computed before H is rewrapped below.
                int H_ = (int)(float)Math.Floor((double)((float)H / 60f));

                if (300f <= H)
                {
                    H -= 360f;
                }

                H /= 60;
                // Brings H to a small offset within its sector pair so t, the middle channel, can
                // be interpolated between p and q.
                H -= 2f * (float)Math.Floor((double)(((H_ + 1f) % 6f) / 2f));

                // On even sectors the middle channel rises with hue; on odd sectors it falls.
                if (H_ % 2 == 0)
                {
                    t = H * (q - p) + p;
                }
                else
                {
                    t = p - H * (q - p);
                }

                red = Convert.ToByte(q * 255f);
                green = Convert.ToByte(t * 255f);
                blue = Convert.ToByte(p * 255f);

                // The red, green and blue locals hold the largest, middle and smallest channels;
                // each sector puts them in a different RGB order.
                switch (H_)
                {
                    case 1:
                        return Color.FromArgb(alpha, green, red, blue);
                    case 2:
                        return Color.FromArgb(alpha, blue, red, green);
                    case 3:
                        return Color.FromArgb(alpha, blue, green, red);
                    case 4:
                        return Color.FromArgb(alpha, green, blue, red);
                    case 5:
                        return Color.FromArgb(alpha, red, blue, green);
                    default:
                        return Color.FromArgb(alpha, red, green, blue);
                }
            }
        }

        /// <summary>
        /// Returns a Color Object where the alpha value was changed to the specified alpha</summary>
        /// <param name="color">Color object to change</param>
        /// <param name="alpha">New alpha value</param>
        /// <returns>Returns a Color object</returns>
        public static Color Fade(Color color, byte alpha)
        {
            return Color.FromArgb(alpha, color.R, color.G, color.B);
        }

        /// <summary>
        /// Interpolates between two Colors
        /// </summary>
        /// <param name="from">Start/Original Color</param>
        /// <param name="to">Target/Result Color</param>
        /// <param name="by">Interpolation factor</param>
        /// <returns>A shade of the two specified Colors</returns>
        public static Color Shade(Color from, Color to, byte by)
        {
            // by is the weight of the target: 0 returns from, 255 returns to, 128 is about half of
            // each.
            double f = by / 255.0;
            double i = 1.0f - f;

            // The cast truncates toward zero, so results can be one below the rounded value.
            byte a = (byte)(i * from.A + f * to.A);
            byte r = (byte)(i * from.R + f * to.R);
            byte g = (byte)(i * from.G + f * to.G);
            byte b = (byte)(i * from.B + f * to.B);

            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Encapsulates information to describe a HSL Color
        /// </summary>
        public class HSLColor
        {
            private byte a;
            private byte h;
            private byte s;
            private byte l;

            public byte A
            {
                get { return a; }
                set { a = value; }
            }

            public byte H
            {
                get { return h; }
                set { h = value; }
            }

            public byte S
            {
                get { return s; }
                set { s = value; }
            }

            public byte L
            {
                get { return l; }
                set { l = value; }
            }

            /// <summary>
            /// Create a HSLColor instance
            /// </summary>
            /// <param name="a">alpha/opacity</param>
            /// <param name="h">hue</param>
            /// <param name="s">saturation</param>
            /// <param name="l">lightness</param>
            public HSLColor(byte a, byte h, byte s, byte l)
            {
                this.a = a;
                this.h = h;
                this.s = s;
                this.l = l;
            }

            /// <summary>
            /// Returns a HSLColor Instance</summary>
            /// <param name="a">alpha/opacity</param>
            /// <param name="h">hue</param>
            /// <param name="s">saturation</param>
            /// <param name="l">lightness</param>
            /// <returns>Returns a HSLColor Instance</returns>
            public static HSLColor FromAhsl(byte a, byte h, byte s, byte l)
            {
                return new HSLColor(a, h, s, l);
            }

            /// <summary>
            /// Returns a hex formatted string
            /// </summary>
            /// <returns>Hex formatted string</returns>
            public override string ToString()
            {
                // Each byte is written without zero padding, so 5 gives "5" rather than "05" and
                // the string length varies.
                return "#" + a.ToString("X") + h.ToString("X") + s.ToString("X") + l.ToString("X");
            }
        }
    }
}

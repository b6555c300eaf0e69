/*
 * Holds a colour as four public bytes and converts it to and from System.Drawing.Color. It can
 * also be built from hue, saturation and lightness given on a 0 to 1 scale. The H, S and L
 * properties read back through Color's GetHue, GetSaturation and GetBrightness, with hue divided
 * by 360 to match the scale FromHSL takes.
 */
namespace Tallenex.LANTAVIA.Utilities.ColorUtilities
{
    using System;
    using System.Drawing;

    public class ColorRGB
    {
        // Variables
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        // Constructors
        public ColorRGB()
        {
            // Without arguments the colour is opaque white.
            R = 255; G = 255; B = 255; A = 255;
        }

        public ColorRGB(Color value)
        {
            R = value.R; G = value.G; B = value.B; A = value.A;
        }

        // Casts
        public static implicit operator Color(ColorRGB rgb)
        {
            return Color.FromArgb(rgb.A, rgb.R, rgb.G, rgb.B);
        }

        public static explicit operator ColorRGB(Color c)
        {
            return new ColorRGB(c);
        }

        public static ColorRGB FromHSL(double H, double S, double L)
        {
            return FromHSLA(H, S, L, 1);
        }

        /// <summary>
        /// Alpha above 1 is clamped to 1, but no other value is; Convert.ToByte throws
        /// OverflowException for any channel that scales outside 0 to 255. Example: H=0, S=1, L=0.5
        /// gives v=1 and m=0, then sextant 0 with fract 0, so r=1, g=0, b=0, which is opaque red.
        /// </summary>
        public static ColorRGB FromHSLA(double H, double S, double L, double A)
        {
            // Check transparency
            if (A > 1)
                A = 1;

            double r, g, b;
            r = L;   // default to gray
            g = L;
            b = L;

            double v;
            if (L <= 0.5)
                v = (L * (1.0 + S));
            else
                v = (L + S - L * S);

            // When v is 0, as for L=0, the gray defaults stay and the result is black.
            if (v > 0)
            {
                var m = L + L - v;
                var sv = (v - m) / v;
                // The six sextants of the colour wheel. H=0.5 gives 3.0, which is sextant 3 with
                // fract 0, that is cyan. H=1 wraps round to sextant 0, red, like H=0.
                H = H * 6.0 % 6.0;
                var sextant = (int)H;
                var fract = H - sextant;
                var vsf = v * sv * fract;
                // v is the largest channel and m the smallest; as fract goes from 0 to 1, mid1
                // rises from m to v and mid2 falls from v to m.
                var mid1 = m + vsf;
                var mid2 = v - vsf;

                switch (sextant)
                {
                    case 0:
                        r = v;
                        g = mid1;
                        b = m;
                        break;
                    case 1:
                        r = mid2;
                        g = v;
                        b = m;
                        break;
                    case 2:
                        r = m;
                        g = v;
                        b = mid1;
                        break;
                    case 3:
                        r = m;
                        g = mid2;
                        b = v;
                        break;
                    case 4:
                        r = mid1;
                        g = m;
                        b = v;
                        break;
                    case 5:
                        r = v;
                        g = m;
                        b = mid2;
                        break;
                }
            }

            return new ColorRGB
            {
                R = Convert.ToByte(r * 255.0f),
                G = Convert.ToByte(g * 255.0f),
                B = Convert.ToByte(b * 255.0f),
                A = Convert.ToByte(A * 255.0f)
            };
        }

        public float H
        {
            // Color gives hue in degrees; dividing by 360 maps it to the 0 to 1 scale FromHSL
            // accepts, so 180 becomes 0.5.
            get { return (((Color)this).GetHue() / 360.0f); }
        }
        public float S
        {
            get { return (((Color)this).GetSaturation()); }
        }
        public float L
        {
            get { return (((Color)this).GetBrightness()); }
        }
    }

}

/*
 * Drawing helpers for System.Drawing: rounded-rectangle fill and outline, plus color parsing,
 * formatting and adjustment. Each Fill or Draw overload converts its Rectangle or integer
 * arguments to floats and ends in the float overload, which builds a path with GetRoundedRect,
 * paints it and disposes it. GetRoundedRect uses the radius to pick a plain rectangle, four corner
 * arcs or the capsule from GetCapsule. The color methods work on their own, except that
 * DarkerColor and LighterColor use the per-channel helpers.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace HelperLibrary
{
    public static class ExtendedGraphics
    {
        public static void FillRoundRectangle(System.Drawing.Graphics g, System.Drawing.Brush brush, System.Drawing.Rectangle rec, int radius)
        {
            ExtendedGraphics.FillRoundRectangle(g, brush, rec.X, rec.Y, rec.Width, rec.Height, radius);
        }

        public static void FillRoundRectangle(System.Drawing.Graphics g, System.Drawing.Brush brush, int x, int y, int width, int height, int radius)
        {
            float xf = Convert.ToSingle(x);
            float yf = Convert.ToSingle(y);
            float width_f = Convert.ToSingle(width);
            float height_f = Convert.ToSingle(height);
            float radius_f = Convert.ToSingle(radius);

            ExtendedGraphics.FillRoundRectangle(g, brush, xf, yf, width_f, height_f, radius_f);
        }

        /// <summary>
        /// Only the RectangleF overloads are extension methods, so g.FillRoundRectangle and
        /// g.DrawRoundRectangle calls resolve to them.
        /// </summary>
        public static void FillRoundRectangle(this System.Drawing.Graphics g, System.Drawing.Brush brush, System.Drawing.RectangleF rec, int radius)
        {
            ExtendedGraphics.FillRoundRectangle(g, brush, rec.X, rec.Y, rec.Width, rec.Height, Convert.ToSingle(radius));
        }

        public static void FillRoundRectangle(System.Drawing.Graphics g, System.Drawing.Brush brush, float x, float y, float width, float height, float radius)
        {
            // GraphicsPath holds GDI+ resources, so it is disposed right after painting.
            using (System.Drawing.Drawing2D.GraphicsPath GraphPath = GetRoundedRect(new RectangleF(x, y, width, height), radius))
            {
                g.FillPath(brush, GraphPath);
            }
        }

        public static void DrawRoundRectangle(System.Drawing.Graphics g, System.Drawing.Pen pen, System.Drawing.Rectangle rec, int radius)
        {
            ExtendedGraphics.DrawRoundRectangle(g, pen, rec.X, rec.Y, rec.Width, rec.Height, radius);
        }

        public static void DrawRoundRectangle(System.Drawing.Graphics g, System.Drawing.Pen pen, int x, int y, int width, int height, int radius)
        {
            float xf = Convert.ToSingle(x);
            float yf = Convert.ToSingle(y);
            float width_f = Convert.ToSingle(width);
            float height_f = Convert.ToSingle(height);
            float radius_f = Convert.ToSingle(radius);

            ExtendedGraphics.DrawRoundRectangle(g, pen, xf, yf, width_f, height_f, radius_f);
        }

        public static void DrawRoundRectangle(this System.Drawing.Graphics g, System.Drawing.Pen pen, System.Drawing.RectangleF rec, int radius)
        {
            ExtendedGraphics.DrawRoundRectangle(g, pen, rec.X, rec.Y, rec.Width, rec.Height, Convert.ToSingle(radius));
        }

        public static void DrawRoundRectangle(System.Drawing.Graphics g, System.Drawing.Pen pen, float x, float y, float width, float height, float radius)
        {
            using (System.Drawing.Drawing2D.GraphicsPath GraphPath = GetRoundedRect(new RectangleF(x, y, width, height), radius))
            {
                g.DrawPath(pen, GraphPath);
            }
        }

        private static System.Drawing.Drawing2D.GraphicsPath GetRoundedRect(RectangleF baseRect, float radius)
        {
            if (radius <= 0.0F)
            {
                GraphicsPath mPath = new GraphicsPath();
                mPath.AddRectangle(baseRect);
                mPath.CloseFigure();
                return mPath;
            }
            else if (radius >= (Math.Min(baseRect.Width, baseRect.Height)) / 2.0)
                return GetCapsule(baseRect);

            // A radius of at least half the shorter side would make the corner arcs meet or
            // overlap, so that case already returned a capsule. For a 100x50 rectangle with radius
            // 10, the 20x20 arc boxes sit at (0,0), (80,0), (80,30) and (0,30).
            float diameter = radius * 2.0F;
            SizeF sizeF = new SizeF(diameter, diameter);
            RectangleF arc = new RectangleF(baseRect.Location, sizeF);
            GraphicsPath path = new GraphicsPath();

            // Angles run clockwise from the positive x axis, tracing the top-left, top-right,
            // bottom-right and bottom-left corners; each AddArc joins the previous arc's end with
            // a straight edge, and CloseFigure adds the last edge.
            path.AddArc(arc, 180, 90);
            arc.X = baseRect.Right - diameter;
            path.AddArc(arc, 270, 90);
            arc.Y = baseRect.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = baseRect.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();
            return path;

        }

        /// <summary>
        /// Fully rounds the shorter side: two half circles of that diameter joined by straight
        /// edges, or a circle for a square.
        /// </summary>
        private static System.Drawing.Drawing2D.GraphicsPath GetCapsule(RectangleF baseRect)
        {
            float diameter;
            RectangleF arc;
            GraphicsPath path = new GraphicsPath();
            try
            {
                if (baseRect.Width > baseRect.Height)
                {
                    // 水平にカプセル型
                    diameter = baseRect.Height;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    // The left half circle runs from bottom (90) over the left side to top; the
                    // right one runs from top (270) over the right side to bottom.
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                }
                else if (baseRect.Width < baseRect.Height)
                {
                    // 垂直にカプセル型
                    diameter = baseRect.Width;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                }
                else
                {
                    // 円
                    path.AddEllipse(baseRect);
                }
            }
            catch
            {
                // If adding the arcs throws, an ellipse over the rectangle is added instead; the
                // figure is closed either way.
                path.AddEllipse(baseRect);
            }
            finally
            {
                path.CloseFigure();
            }

            return path;
        }


        

        /// <summary>
        /// Prefixes full alpha: "FF0000" becomes 0xFFFF0000, which hex parsing reads as a negative
        /// int, giving opaque red. More than six digits, or a leading #, makes the parse throw.
        /// </summary>
        public static Color GetColorFromHex(string hex)
        {
            int FF = int.Parse("FF" + hex, System.Globalization.NumberStyles.HexNumber);
            return Color.FromArgb(FF);
        }

        public static string GetHexFromColor(Color c)
        {
            // For an opaque color, ToArgb gives eight hex digits and the last six, RRGGBB, are
            // returned; alpha is dropped.
            string argb = c.ToArgb().ToString("X");
            if (argb.Length > 6)
                return argb.Substring(argb.Length - 6);
            else
                return argb;
        }

        public static Color ParseColor(string str, Color defaultColor)
        {
            try
            {
                if (str == null || str.Length == 0 || str.Trim().Length == 0)
                    return defaultColor;

                int rColor;
                int gColor;
                int bColor;
                int hex;

                // A negative decimal number is taken as a packed ARGB value, the form ToArgb
                // returns when alpha is 128 or more.
                if (Int32.TryParse(str, out hex) && hex < 0)
                    return Color.FromArgb(hex);

                // Anything else that parses as hex, positive decimal digits included, is read as
                // RRGGBB and made opaque, e.g. "FF8000" gives 255, 128, 0; a value past the int
                // range throws in Convert.ToInt32 and ends in the catch.
                if (Int64.TryParse(str, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out Int64 long_hex))
                {
                    hex = Convert.ToInt32(long_hex);
                    rColor = (hex & 0xff0000) >> 16;
                    gColor = (hex & 0x00ff00) >> 8;
                    bColor = (hex & 0x0000ff);
                    return Color.FromArgb(rColor, gColor, bColor);
                }
                else
                    return Color.FromName(str);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(AdvMessageBox.PrintExceptionRec(ex));
                return defaultColor;
            }
        }

        public static Color InvertColor(Color c)
        {
            // The three-argument FromArgb sets alpha to 255, so the result is opaque whatever the
            // input alpha.
            return Color.FromArgb(255 - c.R, 255 - c.G, 255 - c.B);
        }

        public static Color DarkerColor(Color c, byte factor)
        {
            return Color.FromArgb(c.A, CalcDarkerColorPart(c.R, factor), CalcDarkerColorPart(c.G, factor), CalcDarkerColorPart(c.B, factor));
        }

        public static Color LighterColor(Color c, byte factor)
        {
            return Color.FromArgb(c.A, CalcLighterColorPart(c.R, factor), CalcLighterColorPart(c.G, factor), CalcLighterColorPart(c.B, factor));
        }

        /// <summary>
        /// Moves the channel toward 0 by factor/256 of its value: 200 with factor 128 gives 200 -
        /// 0.78125*128 = 100; since factor is below 256, the result stays in 0..cPart.
        /// </summary>
        public static int CalcDarkerColorPart(byte cPart, byte factor)
        {
            double dPart = (double)cPart / 256;
            return (int)(cPart - dPart * factor);
        }

        /// <summary>
        /// Moves the channel toward 256 by factor/256 of the gap: 200 with factor 128 gives 200 +
        /// 0.21875*128 = 228; the result never passes 255.
        /// </summary>
        public static int CalcLighterColorPart(byte cPart, byte factor)
        {
            double dPart = (double)(256 - cPart) / 256;
            return (int)(cPart + dPart * factor);
        }

        /// <summary>
        /// Return Color with gray scale
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static Color ConvertToGrayScale(Color c)
        {
            // Integer division truncates the plain average, e.g. (10 + 20 + 31) / 3 = 20; alpha is
            // kept.
            int avg = (c.R + c.G + c.B) / 3;
            return Color.FromArgb(c.A, avg, avg, avg);
        }

        


    }
}

/*
 * Builds one bitmap from a background and an optional foreground laid into one corner, then
 * optionally turns it to grayscale and mirrors it, and caches that result until a setting changes.
 * Each public setter that receives a different value raises the Changed flag. Reading ResultImage
 * calls Refresh while the flag is set. Refresh runs Compound, then ConvertImageToGrayScale, then a
 * flip, and stores the bitmap through the ResultImage setter, which clears the flag. The static
 * rotate, resize and reflection helpers work only on the bitmaps passed to them and never touch
 * the cached state. Dispose releases the background, foreground and cached result, so bitmaps
 * handed to an item are disposed along with it.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace HelperLibrary
{
    /// <summary>
    /// The CompoundImageItems.
    /// have two image, background and foreground;
    /// Can disable and set visible area via a color value.
    /// </summary>
    public class CompoundImageItem : IDisposable
    {
        /// <summary>
        /// Fill color used by Rotate and Resize: the canvas is cleared with it before drawing, and
        /// ClearSpecialColor then makes every pixel that still matches it exactly transparent.
        /// </summary>
        protected static Color specialColor = Color.FromArgb(255, 3, 3, 3); //ungültiger-Transparent-Color
        private Bitmap backgroundImage = null;
        private Bitmap foregroundImage = null;
        private Bitmap resultImage = null;


        private bool grayScale = false;
        private CompoundImagePosition position = CompoundImagePosition.BottomRight;
        private FlipMode flipMode = FlipMode.None;
        /// <summary>
        /// Starts true so the first read of ResultImage builds the result, even for an item made
        /// with the empty constructor.
        /// </summary>
        private bool changed = true;

        public FlipMode FlipMode
        {
            get { return flipMode; }
            set
            {
                if (flipMode != value)
                {
                    flipMode = value;
                    Changed = true;
                }
            }
        }
        public bool GrayScale
        {
            get { return grayScale; }
            set
            {
                if (GrayScale != value)
                {
                    grayScale = value;
                    Changed = true;
                }
            }
        }
        public CompoundImagePosition Position
        {
            get { return position; }
            set
            {
                if (position != value)
                {
                    position = value;
                    Changed = true;
                }
            }
        }
        /// <summary>
        /// Dirty flag shared by all setters. Only the ResultImage setter clears it, so an override
        /// of Refresh must assign ResultImage or every read will recompute.
        /// </summary>
        protected bool Changed
        {
            get { return changed; }
            set
            {
                changed = value;
            }
        }
        /// <summary>
        /// Rebuilt on demand, so the first read after a change pays for the per-pixel work, while
        /// repeated reads without a change return the same stored bitmap. When both source images
        /// are null the stored result is null and the flag is still cleared.
        /// </summary>
        public Bitmap ResultImage
        {
            get
            {
                if (Changed)
                    Refresh();
                return resultImage;
            }
            protected set
            {
                resultImage = value;
                Changed = false;
            }
        }
        /// <summary>
        /// The comparison is by reference, so assigning the same bitmap again after drawing on it
        /// does not raise Changed, and the cached result keeps the old pixels.
        /// </summary>
        public Bitmap BackgroundImage
        {
            get { return backgroundImage; }
            set
            {
                if (BackgroundImage != value)
                {
                    backgroundImage = value;
                    Changed = true;
                }
            }
        }
        public Bitmap ForegroundImage
        {
            get { return foregroundImage; }
            set
            {
                if (ForegroundImage != value)
                {
                    foregroundImage = value;
                    Changed = true;
                }
            }
        }

        public CompoundImageItem()
        {
        }
        /// <summary>
        /// Goes through the property setters; since Changed already starts true, nothing is
        /// composed until ResultImage is first read.
        /// </summary>
        public CompoundImageItem(Bitmap backgroundImage, Bitmap foregroundImage, CompoundImagePosition position, bool grayScale, FlipMode flipMode)
            : this()
        {
            BackgroundImage = backgroundImage;
            ForegroundImage = foregroundImage;
            Position = position;
            GrayScale = grayScale;
            this.FlipMode = flipMode;
        }
        public CompoundImageItem(Bitmap backgroundImage, Bitmap foregroundImage, CompoundImagePosition position, bool grayScale)
            : this(backgroundImage, foregroundImage, position, grayScale, FlipMode.None)
        {
        }
        public CompoundImageItem(Bitmap backgroundImage, Bitmap foregroundImage, CompoundImagePosition position)
            : this(backgroundImage, foregroundImage, position, false)
        {
        }
        /// <summary>
        /// Defaults to BottomRight, no grayscale and no flip. The single-bitmap constructors below
        /// pass a null foreground, so their result is just the background after the chosen filter.
        /// </summary>
        public CompoundImageItem(Bitmap backgroundImage, Bitmap foregroundImage)
            : this(backgroundImage, foregroundImage, CompoundImagePosition.BottomRight, false)
        {
        }
        public CompoundImageItem(Bitmap backgroundImage, bool grayScale)
            : this(backgroundImage, null, CompoundImagePosition.BottomRight, grayScale)
        {
        }
        public CompoundImageItem(Bitmap backgroundImage, FlipMode flipMode)
            : this(backgroundImage, null, CompoundImagePosition.BottomRight, false, flipMode)
        {
        }

        /// <summary>
        /// With a null foreground and neither filter, the stored result is the background bitmap
        /// object itself rather than a copy, while each filter returns a new bitmap. The flip is
        /// skipped for FlipMode.None and for any value other than the two handled.
        /// </summary>
        protected virtual void Refresh()
        {
            Bitmap result = Compound(BackgroundImage, ForegroundImage, Position);
            if (result != null)
            {
                if (GrayScale)
                    result = ConvertImageToGrayScale(result);
                switch (FlipMode)
                {
                    case FlipMode.Vertical:
                        result = FlipVertical(result);
                        break;
                    case FlipMode.Horizontal:
                        result = FlipHorizontal(result);
                        break;
                }
            }
            ResultImage = result; //To clear changed
        }
        /// <summary>
        /// Works on a clone pixel by pixel with GetPixel and SetPixel, so the input stays unchanged
        /// and the cost grows with width times height; a null input comes back as null.
        /// </summary>
        public static Bitmap ConvertImageToGrayScale(Bitmap img)
        {
            if (img == null) return img;
            Bitmap result = (Bitmap)img.Clone();
            for (int h = 0; h < img.Height; ++h)
            {
                for (int w = 0; w < img.Width; ++w)
                {
                    result.SetPixel(w, h, ExtendedGraphics.ConvertToGrayScale(img.GetPixel(w, h)));
                }
            }
            return result;
        }
        /// <summary>
        /// If one image is null the other is returned as is, uncopied. Otherwise the background is
        /// cloned and the foreground is copied into one corner. Only the overlap of the two sizes
        /// is visited, so a larger foreground is cropped on the sides away from the chosen corner.
        /// A position other than the four handled values yields the plain clone.
        /// </summary>
        public static Bitmap Compound(Bitmap backgroundImage, Bitmap forgroundImage, CompoundImagePosition position)
        {
            Bitmap result = null;
            if (forgroundImage == null)
                result = backgroundImage;
            else if (backgroundImage == null)
                result = forgroundImage;
            else
            {
                result = (Bitmap)backgroundImage.Clone();

                switch (position)
                {
                    case CompoundImagePosition.BottomRight:
                        CompoundBottomRight(forgroundImage, result);
                        break;
                    case CompoundImagePosition.BottomLeft:
                        CompoundBottomLeft(forgroundImage, result);
                        break;
                    case CompoundImagePosition.TopLeft:
                        CompoundTopLeft(forgroundImage, result);
                        break;
                    case CompoundImagePosition.TopRight:
                        CompoundTopRight(forgroundImage, result);
                        break;
                }
            }
            return result;
        }
        /// <summary>
        /// Uses the same coordinates on both bitmaps and stops at the smaller width and height.
        /// </summary>
        protected static void CompoundTopLeft(Bitmap src, Bitmap dest)
        {
            for (int i = 0; i < src.Height && i < dest.Height; ++i)
            {
                for (int j = 0; j < src.Width && j < dest.Width; ++j)
                {
                    dest.SetPixel(j, i, CompoundColors(src.GetPixel(j, i), dest.GetPixel(j, i)));
                }
            }
        }
        /// <summary>
        /// Both loops start at the last row and column and step back together, aligning the
        /// bottom-right corners. Example: a 16x16 foreground on a 48x32 background writes x 32..47
        /// and y 16..31; a 64x64 foreground on the same background uses only its columns 16..63 and
        /// rows 32..63.
        /// </summary>
        protected static void CompoundBottomRight(Bitmap src, Bitmap dest)
        {
            for (int i = src.Height - 1, j = dest.Height - 1; i >= 0 && j >= 0; --i, --j)
            {
                for (int k = src.Width - 1, l = dest.Width - 1; k >= 0 && l >= 0; --k, --l)
                {
                    dest.SetPixel(l, j, CompoundColors(src.GetPixel(k, i), dest.GetPixel(l, j)));
                }
            }
        }
        /// <summary>
        /// Rows are paired from the bottom and columns from the left.
        /// </summary>
        protected static void CompoundBottomLeft(Bitmap src, Bitmap dest)
        {
            for (int i = src.Height - 1, j = dest.Height - 1; i >= 0 && j >= 0; --i, --j)
            {
                for (int k = 0, l = 0; k < src.Width && l < dest.Width; ++k, ++l)
                {
                    dest.SetPixel(l, j, CompoundColors(src.GetPixel(k, i), dest.GetPixel(l, j)));
                }
            }
        }
        /// <summary>
        /// Rows are paired from the top and columns from the right.
        /// </summary>
        protected static void CompoundTopRight(Bitmap src, Bitmap dest)
        {
            for (int i = 0, j = 0; i < src.Height && j < dest.Height; ++i, ++j)
            {
                for (int k = src.Width - 1, l = dest.Width - 1; k >= 0 && l >= 0; --k, --l)
                {
                    dest.SetPixel(l, j, CompoundColors(src.GetPixel(k, i), dest.GetPixel(l, j)));
                }
            }
        }
        /// <summary>
        /// There is no blending. Any foreground pixel with nonzero alpha, even alpha 1, replaces
        /// the background pixel whole, and only fully transparent foreground pixels let the
        /// background show.
        /// </summary>
        protected static Color CompoundColors(Color src, Color dest)
        {
            if (src.A != 0)
                return src;
            return dest;
        }
        /// <summary>
        /// Mirrors left to right into a new bitmap of the same size: destination column k takes
        /// source column Width-1-k, so for width 4 column 0 receives column 3, and rows keep their
        /// order.
        /// </summary>
        public static Bitmap FlipHorizontal(Bitmap src)
        {
            int i, j, k, l;
            Bitmap dest = new Bitmap(src.Width, src.Height);
            for (i = 0, l = 0; i < src.Height && l < dest.Height; ++i, ++l)
            {
                for (j = src.Width - 1, k = 0; j >= 0 && k < dest.Width; --j, ++k)
                {
                    dest.SetPixel(k, l, src.GetPixel(j, i));
                }
            }
            return dest;
        }
        /// <summary>
        /// Mirrors top to bottom: destination row l takes source row Height-1-l, and columns keep
        /// their order.
        /// </summary>
        public static Bitmap FlipVertical(Bitmap src)
        {
            int i, j, k, l;
            Bitmap dest = new Bitmap(src.Width, src.Height);
            for (i = src.Height - 1, l = 0; i >= 0 && l < dest.Height; --i, ++l)
            {
                for (j = 0, k = 0; j < src.Width && k < dest.Width; ++j, ++k)
                {
                    dest.SetPixel(k, l, src.GetPixel(j, i));
                }
            }
            return dest;
        }

        /// <summary>
        /// Rotate image.
        /// </summary>
        /// <param name="img">Source image</param>
        /// <param name="rotationAngle">The rotation angle in degrees, that the image should roatated. values below 0 or above 360 can also used.</param>
        /// <returns></returns>
        public static Bitmap Rotate(Bitmap img, float rotationAngle)
        {
            // The C# remainder keeps the sign of the dividend, so -90 stays -90 here and becomes
            // 270 below, while 450 becomes 90.
            rotationAngle = rotationAngle % 360.0f;
            if (rotationAngle < 0.0f)
                rotationAngle += 360.0f;

            // Exact quarter turns use the pixel-exact routines, and 0 returns the input bitmap
            // itself, not a copy; any other angle is drawn through GDI+ below.
            if (rotationAngle == 0.0f)
                return img;
            else if (rotationAngle == 90.0f)
                return Rotate90(img);
            else if (rotationAngle == 180.0f)
                return Rotate180(img);
            else if (rotationAngle == 270.0f)
                return Rotate270(img);

            // The canvas keeps the source size, so rotated corners that fall outside are cut off.
            // Areas the rotated image does not cover keep specialColor until ClearSpecialColor
            // makes them transparent. The translate, rotate, translate-back sequence turns the
            // drawing about the canvas center.
            Bitmap dest = new Bitmap(img.Width, img.Height);
            using (Graphics graphics = Graphics.FromImage(dest))
            {
                graphics.Clear(specialColor);
                graphics.TranslateTransform(dest.Width / 2.0f, dest.Height / 2.0f);
                graphics.RotateTransform(rotationAngle);
                graphics.TranslateTransform(-(float)dest.Width / 2.0f, -(float)dest.Height / 2.0f);
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(img, new Point(0, 0));
            }
            return ClearSpecialColor(dest);
        }
        /// <summary>
        /// Any value other than the three quarter turns returns the input unchanged, as the same
        /// instance.
        /// </summary>
        public static Bitmap Rotate(Bitmap img, StandardRotateAngles rotationAngle)
        {
            switch (rotationAngle)
            {
                case StandardRotateAngles.CW90: return Rotate90(img);
                case StandardRotateAngles.CW180: return Rotate180(img);
                case StandardRotateAngles.CW270: return Rotate270(img);
                default:
                    return img;
            }
        }
        /// <summary>
        /// Clockwise quarter turn into a bitmap with width and height swapped: source pixel (x, y)
        /// lands at (Height-1-y, x), so the top row becomes the rightmost column. Example: in a 3x2
        /// source, pixel (0,0) goes to (1,0) of the 2x3 result.
        /// </summary>
        protected static Bitmap Rotate90(Bitmap img)
        {
            int i, j, k, l;
            Bitmap dest = new Bitmap(img.Height, img.Width);

            for (i = 0, k = dest.Width - 1; i < img.Height && k >= 0; ++i, --k)
            {
                for (j = 0, l = 0; j < img.Width && l < dest.Height; ++j, ++l)
                {
                    dest.SetPixel(k, l, img.GetPixel(j, i));
                }
            }
            return dest;
        }
        /// <summary>
        /// Counter-clockwise quarter turn: source pixel (x, y) lands at (y, Width-1-x), so the top
        /// row becomes the leftmost column read bottom to top. Example: in a 3x2 source, pixel
        /// (0,0) goes to (0,2).
        /// </summary>
        protected static Bitmap Rotate270(Bitmap img)
        {
            int i, j, k, l;
            Bitmap dest = new Bitmap(img.Height, img.Width);
            for (i = 0, k = 0; i < img.Height && k < dest.Width; ++i, ++k)
            {
                for (j = 0, l = dest.Height - 1; j < img.Width && l >= 0; ++j, --l)
                {
                    dest.SetPixel(k, l, img.GetPixel(j, i));
                }
            }
            return dest;
        }
        /// <summary>
        /// Source pixel (x, y) lands at (Width-1-x, Height-1-y), and the size is unchanged.
        /// </summary>
        protected static Bitmap Rotate180(Bitmap img)
        {
            int i, j, k, l;
            Bitmap dest = new Bitmap(img.Width, img.Height);
            for (i = 0, l = dest.Height - 1; i < img.Height && l >= 0; ++i, --l)
            {
                for (j = 0, k = dest.Width - 1; j < img.Width && k >= 0; ++j, --k)
                {
                    dest.SetPixel(k, l, img.GetPixel(j, i));
                }
            }
            return dest;
        }
        /// <summary>
        /// reflectivity works on a 0..255 scale giving the share of the height mirrored below the
        /// image. Example: height 100 and reflectivity 51 give a 120-row canvas, with the image in
        /// rows 0..99 and a 20-row reflection in rows 100..119. The reflection is then covered by a
        /// top-to-bottom gradient from backgroundColor at alpha 255-51=204 to opaque
        /// backgroundColor, so it fades out toward the bottom.
        /// </summary>
        public static Bitmap DrawReflection(Bitmap img, Color backgroundColor, int reflectivity)
        {
            int tempHeight = (int)(img.Height + img.Height * ((float)reflectivity / 255));
            // A reflectivity of -255 or below would give a non-positive height, so the canvas
            // falls back to the image height.
            if (tempHeight <= 0) tempHeight = img.Height;

            Bitmap tempImage = new Bitmap(img.Width, tempHeight);
            // Matching the source DPI keeps DrawImage at a point from rescaling the image by its
            // physical size.
            tempImage.SetResolution(img.HorizontalResolution, img.VerticalResolution);
            using (Graphics g = Graphics.FromImage(tempImage))
            {
                // The clear fills the space below a short reflection and shows through transparent
                // source pixels.
                g.Clear(backgroundColor);

                // Draw in the image - 
                // since we're doing a reflection, might as well turn in on too 
                g.DrawImage(img, new Point(0, 0));
                // Set after the first draw, so only the reflection draws use bicubic sampling.
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                // define the destination and source rectangles for the reflection
                // these are the same size
                Rectangle destRect = new Rectangle(0, img.Size.Height, img.Size.Width, img.Size.Height);

                // we need to determine how tall to reflect
                int reflectiveHeight = img.Height * reflectivity / 255;

                // create a new image based on the input image - this will serve as our reflection
                // the only thing we need to do is flip it
                Image reflectiveImage = new Bitmap(img.Width, reflectiveHeight);

                // Copies the bottom rows of the source, starting at Height minus the strip height,
                // into the strip; in the example these are rows 80..99. RotateFlip then turns them
                // upside down, so row 99 sits directly under the image.
                using (Graphics g2 = Graphics.FromImage(reflectiveImage))
                {
                    g2.DrawImage(
                        img,
                        new Rectangle(0, 0, reflectiveImage.Width, reflectiveImage.Height),
                        0, img.Height - reflectiveImage.Height,
                        reflectiveImage.Width, reflectiveImage.Height,
                        GraphicsUnit.Pixel);
                }

                // rotate the line snapshot so the image is flipped upside down
                reflectiveImage.RotateFlip(RotateFlipType.Rotate180FlipX);

                // now define the portion of this image that will be drawn
                Rectangle drawingDestRect = new Rectangle(destRect.X, destRect.Y,
                    destRect.Width, destRect.Height * reflectivity / 255);

                // draw the new reflected image onto the upper drawing
                g.DrawImage(reflectiveImage, drawingDestRect);

                // fade the reflection to the bottom as asked. This is done by drawing a rectangle with a gradient
                // brush back over the drawn reflection.
                using (LinearGradientBrush fadeBrush = new LinearGradientBrush(drawingDestRect,
                       Color.FromArgb(Math.Max(0, 255 - reflectivity), backgroundColor), backgroundColor, 90f, false))
                {
                    // fill the entire lower rectangle with the gradient.
                    g.FillRectangle(fadeBrush, drawingDestRect);
                }
            }
            // return the portion we drew on ("upper image above + new reflection")
            return tempImage;
        }
        /// <summary>
        /// Both sides are scaled by percent/100 and truncated, so 50 on a 200x101 image gives
        /// 100x50. The canvas is cleared to specialColor and passed through ClearSpecialColor, so
        /// edge pixels the scaled draw leaves uncovered end up transparent.
        /// </summary>
        public static Bitmap Resize(Bitmap img, int percent)
        {
            //Inputted percentage is turned into a floating-point value
            float percentF = ((float)percent) / 100.0F;

            //Set the width and height to the width and height of the current image
            int width = img.Width;
            int height = img.Height;

            //Initialize the source x and y to 0 and the tempWidth and tempHeight based on the inputted percentage
            int sourceX = 0;
            int sourceY = 0;
            int destX = 0;
            int destY = 0;
            int tempWidth = (int)((width) * percentF);
            int tempHeight = (int)((height) * percentF);

            //Create new image with tempWidth and tempHeight
            Bitmap dest = new Bitmap(tempWidth, tempHeight);
            // Copying the DPI keeps the new bitmap's physical size in proportion to the source.
            dest.SetResolution(img.HorizontalResolution, img.VerticalResolution);
            //Load graphics from the new image
            using (Graphics graph = Graphics.FromImage(dest))
            {

                //Fills the entire new image with the given color
                graph.Clear(specialColor);

                //New image is drawn on the source image based on the input
                graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graph.DrawImage(
                    img,
                    new Rectangle(destX, destY, tempWidth, tempHeight),
                    new Rectangle(sourceX, sourceY, width, height),
                    GraphicsUnit.Pixel);
            }
            return ClearSpecialColor(dest);
        }
        /// <summary>
        /// Fits the image inside the requested box and keeps its aspect ratio by using the smaller
        /// of the two scale factors. Example: 200x100 into 100x100 gives 0.5 and 1.0, so 0.5 is
        /// used and the result is 100x50. The result is therefore not always the requested size.
        /// Unlike the percent form, there is no specialColor pass.
        /// </summary>
        public static Bitmap Resize(Bitmap img, int width, int height)
        {
            int source_Width = img.Width;
            int source_Height = img.Height;
            int source_X = 0;
            int source_Y = 0;
            int dest_X = 0;
            int dest_Y = 0;
            float percent = 0;
            float percentW = 0;
            float percentH = 0;

            percentW = ((float)width / (float)source_Width);
            percentH = ((float)height / (float)source_Height);

            if (percentH < percentW)
                percent = percentH;
            else
                percent = percentW;

            int dest_Width = (int)(source_Width * percent);
            int dest_Height = (int)(source_Height * percent);
            Bitmap dest = new Bitmap(dest_Width, dest_Height);
            dest.SetResolution(img.HorizontalResolution, img.VerticalResolution);
            using (Graphics graph = Graphics.FromImage(dest))
            {
                graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graph.DrawImage(img, new Rectangle(dest_X, dest_Y, dest_Width, dest_Height),
                    new Rectangle(source_X, source_Y, source_Width, source_Height),
                    GraphicsUnit.Pixel);
            }
            return dest;
        }
        /// <summary>
        /// Compares the full ARGB value, so only pixels exactly equal to specialColor change. That
        /// includes matching pixels in the drawn image content. Each one keeps its RGB with alpha
        /// set to 0. The work is done on a clone, and a null input comes back as null.
        /// </summary>
        protected static Bitmap ClearSpecialColor(Bitmap img)
        {
            if (img == null) return img;
            Bitmap result = (Bitmap)img.Clone();
            for (int h = 0; h < img.Height; ++h)
            {
                for (int w = 0; w < img.Width; ++w)
                {
                    if (img.GetPixel(w, h).ToArgb() == CompoundImageItem.specialColor.ToArgb())
                        result.SetPixel(w, h, Color.FromArgb(0, img.GetPixel(w, h)));
                }
            }
            return result;
        }

        #region IDisposable Members

        /// <summary>
        /// Background and foreground are disposed through their properties, which also raises
        /// Changed. The result goes through the field, because reading ResultImage could first run
        /// Refresh. Bitmaps passed into the item are disposed here too.
        /// </summary>
        public void Dispose()
        {
            if (BackgroundImage != null)
            {
                BackgroundImage.Dispose();
                BackgroundImage = null;
            }
            if (ForegroundImage != null)
            {
                ForegroundImage.Dispose();
                ForegroundImage = null;
            }
            if (resultImage != null)
            {
                resultImage.Dispose();
                resultImage = null;
            }
        }

        #endregion
    }
}

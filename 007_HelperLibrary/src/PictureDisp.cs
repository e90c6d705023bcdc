/*
 * Turns GDI+ images and icons into OLE picture objects by calling the static picture helpers that
 * AxHost exposes to its subclasses.
 */
using System.Windows.Forms;
using System.Drawing;
using stdole;


namespace HelperLibrary
{
	public class PictureDisp : AxHost
	{
		public PictureDisp() : base("59EE46BA-677D-4d20-BF10-8D8067CB8B33")
		{
		}



		// Conversion Image -> IPictureDisp

		static public IPictureDisp GetPicture(Image image)
		{
			// Drawing over a white fill flattens transparency, so transparent pixels come out
			// white.
			Bitmap bmp = new Bitmap(image.Width, image.Height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.FillRectangle(Brushes.White, 0, 0, image.Width, image.Height);
				g.DrawImage(image, 0, 0, image.Width, image.Height);
			}
			return (IPictureDisp) AxHost.GetIPictureFromPicture(bmp);
		}

		static public IPictureDisp GetPicture(Bitmap bitmap)
		{
			return GetPicture((Image) bitmap);
		}

		static public IPictureDisp GetPicture(Icon icon)
		{
			return GetPicture((Image) icon.ToBitmap());
		}



		// Generating mask bitmap

		static public IPictureDisp GetMask(Image image)
		{
			// Builds a grayscale mask from alpha after drawing the image into bmp: opaque pixels
			// become black and fully transparent ones white, so alpha 200 gives gray level 55.
			Bitmap bmp = new Bitmap(image.Width, image.Height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.DrawImage(image, 0, 0, image.Width, image.Height);
				for (int x = 0; x < image.Width; x++)
				{
					for (int y = 0; y < image.Height; y++)
					{
						int a = bmp.GetPixel(x,y).A;
						int r = 255 - a;
						bmp.SetPixel(x, y, Color.FromArgb(r, r, r));
					}
				}
			}
			return (IPictureDisp) AxHost.GetIPictureFromPicture(bmp);
		}

		static public IPictureDisp GetMask(Bitmap bitmap)
		{
			return GetMask((Image) bitmap);
		}

		static public IPictureDisp GetMask(Icon icon)
		{
			return GetMask((Image) icon.ToBitmap());
		}

		
		// Gets the picture dispatch interface from an image
		static public IPictureDisp GetIPictureDispFromImage(Image image)
		{
			// Unlike GetPicture, this hands the image over as it is, without redrawing it or
			// filling a white background.
			return (IPictureDisp)AxHost.GetIPictureDispFromPicture(image);
		}
	}
}

/*
 * Builds WinForms image lists from bitmap strips stored as embedded resources and caches one, so
 * popup container buttons can fetch icons by enum index.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace HelperLibrary
{
	internal class ImagesUtil
	{
		public static ImageList GetToolbarImageList(Type type, string resourceName,Size imageSize,Color transparentColor)
		{
			Bitmap bm = new Bitmap(type,resourceName);
			ImageList il = new ImageList();
	 		il.ImageSize=imageSize;
			il.TransparentColor=transparentColor;
			// AddStrip cuts the bitmap into ImageSize-wide images, from left to right.
			il.Images.AddStrip(bm);
			il.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			return il;
		}
	}

	internal class PopupContainerImages
	{
		/// <summary>
		/// Created on the first call to ImageList() and shared afterwards.
		/// </summary>
		private static ImageList m_imageList = null;

		public static ImageList ImageList()
		{
			Type type = typeof(SelectorImages);
			if(m_imageList==null)
			{
				m_imageList = ImagesUtil.GetToolbarImageList(type,"ColorPickerCtrl.Resources.popupcontainerbuttons.bmp",new Size(16,16),Color.Magenta);
			}
			return m_imageList;
		}

		public static Image Image(eIndexes index)
		{
			// The enum value is the image's position in the strip: Close is 0 and Check is 1.
			return ImageList().Images[(int)index];
		}
		public enum eIndexes
    {
			Close,
			Check

		}
	}
}

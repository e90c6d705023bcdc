/*
 * Keeps named CompoundImageItem objects in a MapArrayList keyed by string and hands out each
 * item's composed bitmap. Lookup, removal and the duplicate check all go through
 * Cache.BinarySearch, where a negative index means the name is absent. New items go in through
 * BinaryAdd. Adding reads ResultImage at once, so the composite is built when the item is stored.
 * Dispose disposes every stored item and with it the bitmaps those items hold.
 */
using System;
using System.Drawing;

namespace HelperLibrary
{
    public class CompoundImageList : IDisposable
    {
        private MapArrayList<string, CompoundImageItem> cache = null;
        protected MapArrayList<string, CompoundImageItem> Cache
        {
            get { return cache; }
            set { cache = value; }
        }

        public CompoundImageList()
        {
            Cache = new MapArrayList<string, CompoundImageItem>();
        }
        /// <summary>
        /// Throws PException when the name is already present; GetOrAddItem is the form that
        /// tolerates an existing name.
        /// </summary>
        public Bitmap AddItem(string name, Bitmap backgroundImage, Bitmap foregroundImage, CompoundImagePosition position, bool grayScale)
        {
            if (GetItem(name) != null)
                throw new PException(String.Format("This Compounded Image '{0}' is already exist.", name));
            CompoundImageItem cii = new CompoundImageItem(backgroundImage, foregroundImage, position, grayScale);
            Cache.BinaryAdd(name, cii);
            return cii.ResultImage;
        }
        /// <summary>
        /// For an existing name the stored result is returned and every other argument is ignored,
        /// so a later call with different images or settings under the same name still gets the
        /// first composite.
        /// </summary>
        public Bitmap GetOrAddItem(string name, Bitmap backgroundImage, Bitmap foregroundImage, CompoundImagePosition position, bool grayScale, FlipMode flipMode)
        {
            CompoundImageItem cii = GetItem(name);
            if (cii != null) return cii.ResultImage;

            cii = new CompoundImageItem(backgroundImage, foregroundImage, position, grayScale, flipMode);
            Cache.BinaryAdd(name, cii);
            return cii.ResultImage;
        }
        public Bitmap GetOrAddItem(string name, Bitmap backgroundImage, Bitmap foregroundImage, CompoundImagePosition position, bool grayScale)
        {
            return GetOrAddItem(name, backgroundImage, foregroundImage, position, grayScale, FlipMode.None);
        }
        public Bitmap GetOrAddItem(string name, Bitmap backgroundImage, bool grayScale)
        {
            return GetOrAddItem(name, backgroundImage, null, CompoundImagePosition.BottomRight, grayScale);
        }
        public Bitmap GetOrAddItem(string name, Bitmap backgroundImage, FlipMode flipMode)
        {
            return GetOrAddItem(name, backgroundImage, null, CompoundImagePosition.BottomRight, false, flipMode);
        }
        public Bitmap GetOrAddItem(string name, Bitmap backgroundImage, Bitmap foregroundImage, CompoundImagePosition position)
        {
            return GetOrAddItem(name, backgroundImage, foregroundImage, position, false);
        }
        public Bitmap GetOrAddItem(string name, Bitmap backgroundImage, Bitmap foregroundImage)
        {
            return GetOrAddItem(name, backgroundImage, foregroundImage, CompoundImagePosition.BottomRight);
        }
        public CompoundImageItem GetItem(string name)
        {
            int index = Cache.BinarySearch(name);
            if (index < 0) return null;
            return Cache[index].Value;
        }
        /// <summary>
        /// The removed item is not disposed here, and after removal this list's Dispose no longer
        /// reaches it or its bitmaps.
        /// </summary>
        public void RemoveItem(string name)
        {
            int index = Cache.BinarySearch(name);
            if (index >= 0)
                Cache.RemoveAt(index);
        }

        public Image GetImage(string name)
        {
            CompoundImageItem cii = GetItem(name);
            if (cii != null)
                return cii.ResultImage;
            return null;
        }


        #region IDisposable Members

        public void Dispose()
        {
            foreach (MapItem<string, CompoundImageItem> cii in Cache)
                cii.Value.Dispose();
            Cache.Clear();
        }

        #endregion
    }
}

using System;

namespace HelperLibrary
{
    /// <summary>
    /// key to value map over ArrayList&lt;T&gt;; items are ordered by key (see MapItem)
    /// </summary>
    [Serializable]
    public class MapArrayList<TKey, TValue> : ArrayList<MapItem<TKey, TValue>>
    {
        public int BinarySearch(TKey key)
        {
            return BinarySearch(new MapItem<TKey, TValue>(key));
        }

        public int BinaryAdd(TKey key, TValue value)
        {
            return BinaryAdd(new MapItem<TKey, TValue>(key, value));
        }
    }
}

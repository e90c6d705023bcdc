/*
 * Key/value pair whose identity is its key. Equals, CompareTo and both Compare overloads look only
 * at Key and ignore Value, so a MapItem built from just a key can act as a search probe against
 * full entries. Ordering puts null keys first, then DBNull keys, then all other keys compared
 * through their non-generic IComparable. TKey must implement that interface, or the comparison
 * throws InvalidCastException.
 */
using System;
using System.Collections.Generic;

namespace HelperLibrary
{
    /// <summary>
    /// Serialization covers both the key and the value field, so both TKey and TValue must be
    /// serializable for it to succeed.
    /// </summary>
    [Serializable]
    public class MapItem<TKey, TValue> : IComparable<MapItem<TKey, TValue>>, IComparable, IEquatable<MapItem<TKey, TValue>>, System.Collections.IComparer, IComparer<MapItem<TKey, TValue>>
    {
        #region Methods

        /// <summary>
        /// Set only by the constructors, and Key has no setter, so an entry's sort position cannot
        /// change through this class after it is added.
        /// </summary>
        private TKey key;
        
        public TKey Key
        {
            get => key;
        }

        private TValue value;

        public TValue Value
        {
            get => value;
            set => this.value = value;
        }
        
        /// <summary>
        /// Leaves Value at its default; this is the form used to build key-only search probes.
        /// </summary>
        public MapItem(TKey Key)
        {
            key = Key;
        }

        public MapItem(TKey Key, TValue Value)
        {
            key = Key;
            value = Value;
        }

        /// <summary>
        /// Two MapItems are equal when their keys are equal under
        /// EqualityComparer&lt;TKey&gt;.Default, where null equals null; any other object falls
        /// back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is MapItem<TKey, TValue> item)
            {
                if (EqualityComparer<TKey>.Default.Equals(item.key, key))
                    return true;
                return false;
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// A key convertible to int hashes to that int: key 42 hashes to 42, and the double 3.7
        /// hashes to 4 because Convert rounds. Keys that Convert rejects fall back to their own
        /// GetHashCode, and a null key falls back to the item's base hash.
        /// </summary>
        public override int GetHashCode()
        {
            if(key != null)
            {
                try
                {
                    return Convert.ToInt32(key);
                }
                catch
                {
                    return key.GetHashCode();
                }
            }

            return base.GetHashCode();
        }

        public override string ToString()
        {
            return "Key= " + (key == null ? "null" : key.ToString()) + ", Value= " + (value == null ? "null" : value.ToString());
        }
        #endregion

        #region IComparable

        /// <summary>
        /// A null other counts as smaller than this. Keys null, DBNull.Value and 5 sort in that
        /// order.
        /// </summary>
        public int CompareTo(MapItem<TKey, TValue> other)
        { 
            if (other == null)
                return 1;

            if (Key == null)
            {
                if (other.Key == null)
                    return 0;
                return -1;
            }
            else if (other.Key == null)
            {
                return 1;
            }

            if (Key is DBNull)
            {
                if (other.Key is DBNull)
                    return 0;
                return -1;
            }
            else if (other.Key is DBNull)
            {
                return 1;
            }

            // The key is cast to non-generic IComparable, so a TKey that implements only
            // IComparable<T> throws InvalidCastException here.
            return ((IComparable)key).CompareTo(other.key);
        }

        /// <summary>
        /// Mirrors the generic CompareTo, except that a DBNull argument counts as smaller and any
        /// argument that is not a MapItem throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null || obj is DBNull)
                return 1;
            if (obj is MapItem<TKey, TValue> item)
            {
                if (Key == null)
                {
                    if (item.Key == null)
                        return 0;
                    return -1;
                }
                else if (item.Key == null)
                {
                    return 1;
                }

                if (Key is DBNull)
                {
                    if (item.Key is DBNull)
                        return 0;
                    return -1;
                }
                else if (item.Key is DBNull)
                {
                    return 1;
                }

                return ((IComparable)key).CompareTo(item.key);
            }
            throw new InvalidCastException("Cannot cast object of type '" + obj.GetType().FullName + "' to 'MapItem'");
        }

        /// <summary>
        /// Uses the key's own Equals, whereas Equals(object) goes through
        /// EqualityComparer&lt;TKey&gt;.Default.
        /// </summary>
        public bool Equals(MapItem<TKey, TValue> other)
        {
            return key.Equals(other.key);
        }

        /// <summary>
        /// Null items sort before non-null ones; otherwise the first item's CompareTo decides, so
        /// the instance this is called on plays no part.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }
            else if (y == null)
            {
                return 1;
            }

            if (x is MapItem<TKey, TValue> itemX && y is MapItem<TKey, TValue> itemY)
            {
                return itemX.CompareTo(itemY);
            }
            throw new InvalidCastException("Cannot cast objects to 'MapItem'");
        }

        /// <summary>
        /// Lets a MapItem act as a comparer for its own type by routing through the object
        /// overload.
        /// </summary>
        public int Compare(MapItem<TKey, TValue> x, MapItem<TKey, TValue> y)
        {
            return Compare((object)x, (object)y);
        }

        #endregion
    }
}

/*
 * Turns a list of MapItem entries into a map looked up by key: every search, removal and add by
 * key wraps the key in a MapItem, so the base list's searches get a probe that matches on the key
 * alone, since MapItem compares and equates by key only. Remove and Item take the base list's lock
 * when LockEnabled is set: a write lock for removal and a read lock for lookup. They throw
 * TimeoutException if the lock is not acquired within MillisecondsTimeout, and the Internal
 * helpers then run the search unlocked. With isListSorted true, which is the default, the list
 * must be kept ordered by key.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace HelperLibrary
{
    /// <summary>
    /// object is based on key to value map array list
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    public class MapArrayListSlim<TKey, TValue> : ArrayListSlim<MapItem<TKey, TValue>>
    {
        #region Constructor
        public MapArrayListSlim()
        {
        }

        public MapArrayListSlim(ICollection<MapItem<TKey, TValue>> c) : base(c)
        {
        }

        public MapArrayListSlim(int capacity) : base(capacity)
        {
        }

        public MapArrayListSlim(bool lockEnabled, int millisecondsTimeout) : base(lockEnabled, millisecondsTimeout)
        {
        }
        #endregion

        #region List

        /// <summary>
        /// Wraps the key in a value-less MapItem and lets the base Search locate it; a negative
        /// result means not found, which is how InternalRemove and InternalItem treat it.
        /// </summary>
        public virtual int Search(TKey key)
        {
            return base.Search(new MapItem<TKey, TValue>(key));
        }

        public virtual int BinarySearch(TKey key)
        {
            return base.BinarySearch(new MapItem<TKey, TValue>(key));
        }
        
        /// <summary>
        /// Returns the positions the base BinarySearchAll reports for a key-only probe, for lists
        /// that hold the same key more than once; the list must be sorted by key.
        /// </summary>
        public virtual ArrayListSlim<int> BinarySearchAll(TKey key)
        {
            return base.BinarySearchAll(new MapItem<TKey, TValue>(key));
        }

        /// <summary>
        /// The comparer receives the key-only probe as one argument, whose Value is the default for
        /// TValue, so it should compare keys only.
        /// </summary>
        public virtual int BinarySearch(TKey key, IComparer<MapItem<TKey, TValue>> comparer)
        {
            return base.BinarySearch(new MapItem<TKey, TValue>(key), comparer);
        }
        
        public virtual ArrayListSlim<int> BinarySearchAll(TKey key, IComparer<MapItem<TKey, TValue>> comparer)
        {
            return base.BinarySearchAll(new MapItem<TKey, TValue>(key), comparer);
        }

        #endregion
        
        #region Remove

        /// <summary>
        /// Assumes the list is sorted by key and removes by binary search.
        /// </summary>
        public virtual bool Remove(TKey key)
        {
            return Remove(key, true);
        }

        /// <summary>
        /// Returns false when the key is absent; when a key occurs more than once, only the single
        /// entry found by the search is removed.
        /// </summary>
        public virtual bool Remove(TKey key, bool isListSorted)
        {
            bool deleted = false;
            if (LockEnabled)
            {
                // Holding the write lock across both the search and RemoveAt keeps the found
                // position from shifting before the removal.
                if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
                    throw new TimeoutException(TimeoutMsg);

                try
                {
                    deleted = InternalRemove(key, isListSorted);
                }
                finally
                {
                    ArrayLock.ExitWriteLock();
                }
            }
            else
            {
                deleted = InternalRemove(key, isListSorted);
            }

            return deleted;
        }
        
        /// <summary>
        /// Runs unlocked, so callers hold the write lock when locking is enabled; isListSorted
        /// chooses binary search on a key-ordered list or the base linear Search.
        /// </summary>
        protected bool InternalRemove(TKey key, bool isListSorted)
        {
            int position = -1;
            if (isListSorted)
                position = BinarySearch(key);
            else
                position = base.Search(new MapItem<TKey, TValue>(key));

            if (position < 0)
                return false;
            RemoveAt(position);
            return true;
        }

        #endregion
        
        #region Item

        /// <summary>
        /// Returns the entry for the key, or null when it is absent, assuming the list is sorted.
        /// </summary>
        public virtual MapItem<TKey, TValue> Item(TKey key)
        {
            return Item(key, true);
        }

        public virtual MapItem<TKey, TValue> Item(TKey key, bool isListSorted)
        {
            MapItem<TKey, TValue> item = null;
            if (LockEnabled)
            {
                // A read lock is enough because the lookup does not modify the list.
                if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
                    throw new TimeoutException(TimeoutMsg);

                try
                {
                    item = InternalItem(key, isListSorted);
                }
                finally
                {
                    ArrayLock.ExitReadLock();
                }
            }
            else
            {
                item = InternalItem(key, isListSorted);
            }

            return item;
        }
        
        protected MapItem<TKey, TValue> InternalItem(TKey key, bool isListSorted)
        {
            int position = -1;
            if (isListSorted)
                position = BinarySearch(key);
            else
                position = base.Search(new MapItem<TKey, TValue>(key));

            if (position < 0)
                return null;
            return this[position];
        }

        /// <summary>
        /// Finds the first entry whose Value is the very same object as value, by reference
        /// identity rather than equality; it walks the list without taking the lock and returns
        /// null when nothing matches.
        /// </summary>
        public MapItem<TKey, TValue> Item(TValue value)
        {
            foreach (MapItem<TKey, TValue> _item in this)
            {
                if (ReferenceEquals(_item.Value, value))
                    return _item;
            }

            return null;
        }
        
        #endregion

        #region Add

        /// <summary>
        /// Appends without regard to order, so a list filled this way should be searched with
        /// isListSorted set to false.
        /// </summary>
        public virtual void Add(TKey key, TValue value)
        {
            Add(new MapItem<TKey, TValue>(key, value));
        }
            
        /// <summary>
        /// Use this rather than Add when later lookups will rely on binary search; it returns
        /// whatever the base BinaryAdd returns.
        /// </summary>
        public virtual int BinaryAdd(TKey key, TValue value)
        {
            return BinaryAdd(new MapItem<TKey, TValue>(key, value));
        }

        #endregion
    }
}

/*
 * Walks an ArrayListSlim from a start index, yielding up to a given count of elements or, when the
 * count is negative, every element to the end of the list. The position lives in index, which
 * starts one before startIndex. MoveNext wraps the actual step in a read lock when the list has
 * locking enabled. GetCurrent uses index, startIndex, count and the validity flag to refuse reads
 * before the first MoveNext or after the range has ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace HelperLibrary
{
    [Serializable()]
    public class ArrayListSlimEnumerator<T> : IEnumerator<T>, ICloneable
    {
        private T currentElement;
        private int index;
        private int count;
        private ArrayListSlim<T> list;
        private int startIndex;
        /// <summary>
        /// Set only by InternalMoveNext, so GetCurrent can tell a real element from a position past
        /// the end of the list.
        /// </summary>
        private bool isCurrentElementValid = false;

        public ArrayListSlimEnumerator(ArrayListSlim<T> list, int index, int count)
        {
            this.list = list;
            this.startIndex = index;
            // One before startIndex, so the first MoveNext lands on startIndex itself.
            this.index = index - 1;
            this.count = count;
            currentElement = default(T);
            isCurrentElementValid = false;
        }

        public object Clone()
        {
            // A shallow copy: the clone shares the same list but keeps its own position.
            return MemberwiseClone();
        }

        protected bool InternalMoveNext()
        {
            int intTmpLocal;
            bool result = false;

            // The index advances even when the step fails, so calls past the end keep moving it
            // forward and GetCurrent keeps reporting the end. Example: startIndex 2, count 3, ten
            // items gives indices 2, 3 and 4; at index 5, 5 - 2 = 3 is not below 3, so the call
            // returns false.
            intTmpLocal = index + 1;


            if (intTmpLocal < list.Count)
            {
                if (count < 0
                    || (intTmpLocal - startIndex) < count)
                {
                    currentElement = list[intTmpLocal];
                    result = true;
                }

            }

            index = intTmpLocal;
            isCurrentElementValid = result;

            return result;
        }


        public bool MoveNext()
        {
            bool result = false;

            if (list.LockEnabled)
            {
                // Waits at most the list's MillisecondsTimeout and throws a TimeoutException
                // instead of reading unlocked.
                if (list.ArrayLock.TryEnterReadLock(list.MillisecondsTimeout) == false)
                { 
                    throw new TimeoutException("Timeout to enter locked object");
                }

                try
                {
                    result = InternalMoveNext();
                }
                finally
                {
                    // Releases the lock in finally, so a throwing indexer cannot leave the list
                    // read-locked.
                    list.ArrayLock.ExitReadLock();
                }
            }
            else
            {
                result = InternalMoveNext();
            }

            return result;
        }

        public void Reset()
        {
            index = startIndex - 1;
            currentElement = default(T);
            isCurrentElementValid = false;
        }

        public T GetCurrent()
        {
            if ((index < startIndex))
                throw new System.InvalidOperationException("Invalid Operation, Enum is not started");

            if (((this.isCurrentElementValid == false) && (index >= list.Count))
                || ((count >= 0) && ((index - startIndex) >= count)))
                throw new System.InvalidOperationException("Invalid Operation, Enum ended");


            return currentElement;
        }

        object IEnumerator.Current
        {
            get
            {
                return GetCurrent();
            }
        }

        public void Dispose()
        {
            this.currentElement = default(T);
            this.list = null;
        }

        T IEnumerator<T>.Current
        {
            get
            {
                return GetCurrent();
            }
        }

    }
}

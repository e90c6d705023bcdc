/*
 * Adapts either a generic or a non-generic comparer so that it serves both IComparer interfaces.
 * Each constructor sets only one inner comparer, and each Compare overload uses its own matching
 * comparer when that one is set, falling back to the other otherwise.
 */
using System.Collections.Generic;

namespace HelperLibrary
{
    public class Comparer<T> : System.Collections.IComparer, System.Collections.Generic.IComparer<T>
    {
        private System.Collections.Generic.IComparer<T> internalComparerT = null;
        private System.Collections.IComparer internalComparer = null;

        public Comparer(System.Collections.Generic.IComparer<T> comparerT)
        {
            internalComparerT = comparerT;
        }

        public Comparer(System.Collections.IComparer comparer)
        {
            internalComparer = comparer;
        }

        public int Compare(object x, object y)
        {
            if (internalComparer != null)
            {
                return internalComparer.Compare(x, y);
            }
            else
            {
                // The cast throws an InvalidCastException when an argument is not a T.
                return internalComparerT.Compare((T)x, (T)y);
            }
        }

        public int Compare(T x, T y)
        {
            if (internalComparerT != null)
            {
                return internalComparerT.Compare(x, y);
            }
            else
            {
                return internalComparer.Compare(x, y);
            }
        }
    }
}

/*
 * Compares two collections by a sort key and sorts their items into result lists. Compare2Lists
 * sorts a copy of the second list and takes items off a copy of the first. It binary-searches each
 * one and removes a found B item so that it pairs only once, then splits the pairs by an equality
 * test into matched and unmatched. CompareCollections sorts copies of both lists and splits them
 * by whether a key is present on the other side, keeping duplicate keys. CompareCollectionsEq then
 * walks the two in-both lists in key order and splits them by equality, and ComparerEx adapts a
 * generic or non-generic comparer to both comparer interfaces.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace HelperLibrary
{
    /// <summary>
    /// Compare values
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Compare2Lists<T>
    {
        /// <summary>
        /// Indicate that built-in comparers will be used to find
        /// matched and unmatched items
        /// </summary>
        bool useBuiltInComparer = false;

        /// <summary>
        /// Working copies that Analyze empties while pairing; PostAnalyze refills them from the
        /// caller's inputs, so the ListA and ListB properties show the inputs again afterwards.
        /// </summary>
        ArrayListSlim<T> listA = new ArrayListSlim<T>();
        ArrayListSlim<T> listB = new ArrayListSlim<T>();
        ArrayListSlim<T> matchedListA = new ArrayListSlim<T>(); // elements found in listA whose counterpart was found in listB
        ArrayListSlim<T> matchedListB = new ArrayListSlim<T>(); // elements found in listB whose counterpart was found in listA
        ArrayListSlim<T> unmatchedListA = new ArrayListSlim<T>(); // elements found in listA whose counterpart was not found in listB
        ArrayListSlim<T> unmatchedListB = new ArrayListSlim<T>(); // elements found in listB whose counterpart was not found in listA
        ArrayListSlim<T> newListA = new ArrayListSlim<T>(); // elements existing in listA, not found in listB at all
        ArrayListSlim<T> newListB = new ArrayListSlim<T>(); // elements existing in listB, not found in listA at all

        /// <summary>
        /// Stored by PreAnalyze only when a non-null comparer is passed.
        /// </summary>
        IComparer<T> comparer;
        IEqualityComparer equalityComparer;

        public ArrayListSlim<T> NewListB
        {
            get { return newListB; }
            protected set { newListB = value; }
        }

        public ArrayListSlim<T> NewListA
        {
            get { return newListA; }
            protected set { newListA = value; }
        }

        public ArrayListSlim<T> UnmatchedListB
        {
            get { return unmatchedListB; }
            protected set { unmatchedListB = value; }
        }

        public ArrayListSlim<T> UnmatchedListA
        {
            get { return unmatchedListA; }
            protected set { unmatchedListA = value; }
        }

        public ArrayListSlim<T> MatchedListA
        {
            get { return matchedListA; }
            protected set { matchedListA = value; }
        }

        public ArrayListSlim<T> MatchedListB
        {
            get { return matchedListB; }
            protected set { matchedListB = value; }
        }

        public ArrayListSlim<T> ListB
        {
            get { return listB; }
            protected set { listB = value; }
        }

        public ArrayListSlim<T> ListA
        {
            get { return listA; }
            protected set { listA = value; }
        }

        /// <summary>
        /// Throws PException for a missing comparer unless useBuiltInComparer is set, which the
        /// built-in Analyze overload does before calling. A null input collection becomes an empty
        /// working list, and all six result lists are cleared so nothing from a previous run
        /// carries over.
        /// </summary>
        protected void PreAnalyze(ICollection<T> listA, ICollection<T> listB
            , IComparer<T> comparer, IEqualityComparer equalityComparer)
        {
            if (comparer != null)
                this.comparer = comparer;
            else if (!useBuiltInComparer)
                throw new PException("Invalid IComparer");

            if (equalityComparer != null)
                this.equalityComparer = equalityComparer;
            else if (!useBuiltInComparer)
                throw new PException("Invalid IEqualityComparer");

            ListA.Clear();
            ListB.Clear();
            if (listA != null)
                ListA.AddRange(listA);

            if (listB != null)
                ListB.AddRange(listB);

            ClearResult();
        }

        /// <summary>
        /// The pairing loop consumes the working copies, so they are rebuilt from the original
        /// inputs; a null input leaves its list empty.
        /// </summary>
        protected void PostAnalyze(ICollection<T> listA, ICollection<T> listB)
        {
            ListA.Clear();
            if (listA != null)
                ListA.AddRange(listA);

            ListB.Clear();
            if (listB != null)
                ListB.AddRange(listB);
        }

        /// <summary>
        /// Casts each element to T, so an element of another type throws InvalidCastException; a
        /// null collection becomes an empty list.
        /// </summary>
        public void Analyze(ICollection listA, ICollection listB, IComparer<T> comparer, IEqualityComparer equalityComparer)
        {
            List<T> l1 = new List<T>();
            List<T> l2 = new List<T>();

            if (listA != null)
                foreach (object itm in listA)
                    l1.Add((T)itm);

            if (listB != null)
                foreach (object itm in listB)
                    l2.Add((T)itm);

            Analyze((ICollection<T>)l1, (ICollection<T>)l2, comparer, equalityComparer);
        }

        /// <summary>
        /// Example with an identity comparer: A = {1, 2, 5}, B = {2, 3}. B sorts to {2, 3}. 1 and 5
        /// are not found and go to NewListA. 2 is found and Equals its counterpart, so it goes to
        /// MatchedListA and MatchedListB and is removed from B, which leaves {3} for NewListB. The
        /// unmatched lists fill only when the comparer orders by a key that the equality comparer
        /// does not treat as the whole value.
        /// </summary>
        public void Analyze(ICollection<T> listA, ICollection<T> listB, IComparer<T> comparer, IEqualityComparer equalityComparer)
        {
            // Must be false before PreAnalyze, so that a null comparer or equality comparer throws
            // instead of staying unset.
            useBuiltInComparer = false;
            PreAnalyze(listA, listB, comparer, equalityComparer);

            // BinarySearch below assumes B is sorted by the same comparer it searches with.
            ListB.Sort(comparer);

            // The loop ends only as Pop shrinks ListA, so each A item is processed once.
            while (ListA.Count > 0)
            {
                T itm = ListA.Pop();
                // A negative index means no remaining B item has an equal key. Because the found B
                // item is removed, a second A item with the same key can pair only with another B
                // duplicate; if none is left, it goes to NewListA.
                int idx = ListB.BinarySearch(itm, comparer);
                if (idx < 0)
                {
                    //
                    // Not in ListB
                    //
                    NewListA.Add(itm);
                }
                else
                {
                    //
                    // In listB
                    // Will verify whether matches
                    //
                    if (equalityComparer.Equals(itm, ListB[idx]))
                    {
                        MatchedListA.Add(itm);
                        MatchedListB.Add(ListB[idx]);
                    }
                    else
                    {
                        UnmatchedListA.Add(itm);
                        UnmatchedListB.Add(ListB[idx]);
                    }

                    // Remove item from B
                    ListB.RemoveAt(idx);
                }
            }

            // B items that no A item claimed are new in B.
            if (ListB.Count > 0)
                NewListB.AddRange(ListB);

            PostAnalyze(listA, listB);
        }

        public void Analyze(ICollection listA, ICollection listB)
        {
            List<T> l1 = new List<T>();
            List<T> l2 = new List<T>();

            if (listA != null)
                foreach (object itm in listA)
                    l1.Add((T)itm);

            if (listB != null)
                foreach (object itm in listB)
                    l2.Add((T)itm);

            Analyze((ICollection<T>)l1, (ICollection<T>)l2);
        }

        /// <summary>
        /// Uses T's default ordering for the sort and the search and T.Equals for the match test;
        /// otherwise it follows the comparer overload above step by step.
        /// </summary>
        public void Analyze(ICollection<T> listA, ICollection<T> listB)
        {
            // Lets PreAnalyze accept the null comparers passed next.
            useBuiltInComparer = true;

            PreAnalyze(listA, listB, null, null);

            ListB.Sort();

            while (ListA.Count > 0)
            {
                T itm = ListA.Pop();
                int idx = ListB.BinarySearch(itm);
                if (idx < 0)
                {
                    //
                    // Not in ListB
                    //
                    NewListA.Add(itm);
                }
                else
                {
                    //
                    // In listB
                    // Will verify whether matches
                    //
                    if (itm.Equals(ListB[idx]))
                    {
                        MatchedListA.Add(itm);
                        MatchedListB.Add(ListB[idx]);
                    }
                    else
                    {
                        UnmatchedListA.Add(itm);
                        UnmatchedListB.Add(ListB[idx]);
                    }

                    // Remove item from B
                    ListB.RemoveAt(idx);
                }
            }

            if (ListB.Count > 0)
                NewListB.AddRange(ListB);

            PostAnalyze(listA, listB);
        }

        /// <summary>
        /// Clears only the result lists; the working copies are handled by PreAnalyze and
        /// PostAnalyze.
        /// </summary>
        protected void ClearResult()
        {
            MatchedListA.Clear();
            MatchedListB.Clear();
            UnmatchedListA.Clear();
            UnmatchedListB.Clear();
            NewListA.Clear();
            NewListB.Clear();
        }
    }

    /// <summary>
    /// Splits A and B by key presence: ANotInB and BNotInA hold items whose key has no counterpart,
    /// and AAndInB and BAndInA hold those whose key occurs on both sides, duplicates included. A
    /// and B are only read; IA and IB are the sorted working copies.
    /// </summary>
    public class CompareCollections<T>
    {
        private List<T> iA;
        protected List<T> IA
        {
            get { return iA; }
            set { iA = value; }
        }

        public List<T> A { get; set; } = new List<T>();


        public List<T> ANotInB { get; protected set; }

        public List<T> AAndInB { get; protected set; }

        private List<T> iB;
        protected List<T> IB
        {
            get { return iB; }
            set { iB = value; }
        }

        public List<T> B { get; set; } = new List<T>();

        public List<T> BNotInA { get; protected set; }

        public List<T> BAndInA { get; protected set; }

        /// <summary>
        /// ResetResult is virtual, so a derived override also runs here and its result lists exist
        /// before Compare is first called.
        /// </summary>
        public CompareCollections()
        {
            ResetResult();
        }

        /// <summary>
        /// Stores references to the given lists, not copies; Compare copies them into IA and IB.
        /// </summary>
        public CompareCollections(List<T> a,List<T> b)
            : this()
        {
            A = a;
            B = b;
        }

        public void Compare()
        {
            Compare(null);
        }

        /// <summary>
        /// A null comparer means T's default ordering for sorting and for every search. Example: A
        /// = {1, 2, 2}, B = {2, 2, 2, 3}. 1 has no match and goes to ANotInB. The first 2 is added
        /// once to AAndInB and pulls all three 2s from IB into BAndInA. The second 2 finds no 2
        /// left in IB but finds one in AAndInB, so it also goes to AAndInB. The 3 left in IB ends
        /// in BNotInA.
        /// </summary>
        public void Compare(IComparer<T> comparer)
        {
            // Fresh result lists on each run, so results never accumulate across calls.
            ResetResult();

            if (A == null)
            {
                IA = new List<T>();
            }
            else
            {
                IA.AddRange(A);
            }

            if (B == null)
            {
                IB = new List<T>();
            }
            else
            {
                IB.AddRange(B);
            }

            if (comparer != null)
            {
                IA.Sort(comparer);
                IB.Sort(comparer);
            }
            else
            {
                IA.Sort();
                IB.Sort();
            }

            int idx;
            int idx2;
            bool seenFirstElement;

            // IA is sorted, so AAndInB receives items in key order and can be binary-searched
            // below.
            foreach (T a in IA)
            {

                //https://learn.microsoft.com/en-us/dotnet/api/system.collections.generic.list-1.binarysearch?view=net-9.0
                if (comparer != null)
                    idx = IB.BinarySearch(a, comparer);
                else
                    idx = IB.BinarySearch(a);

                seenFirstElement = true;

                do
                {
                    if (idx < 0)
                    {
                        // No B item with this key is left. If an earlier A item with the same key
                        // already matched, this one is a duplicate key and still counts as in
                        // both.
                        if (comparer != null)
                            idx2 = AAndInB.BinarySearch(a, comparer);
                        else
                            idx2 = AAndInB.BinarySearch(a);

                        if (idx2 < 0)
                        {
                            //A is not in B
                            ANotInB.Add(a);
                        }
                        else
                        {
                            //A is in B
                            AAndInB.Add(a);
                        }

                    }
                    else
                    {
                        // A is in B
                        if (seenFirstElement)
                        {
                            // The A item is recorded once, however many B items share its key.
                            AAndInB.Add(a);
                            seenFirstElement = false;
                        }
                        BAndInA.Add(IB[idx]);
                        // Removing the B item lets the repeated search find the next B item with
                        // the same key, until none is left and the loop ends.
                        IB.RemoveAt(idx);
                    }

                    if (idx >= 0)
                    {
                        if (comparer != null)
                            idx = IB.BinarySearch(a, comparer);
                        else
                            idx = IB.BinarySearch(a);
                    }
                } while (idx >= 0);

            }

            //Copy remained values in B to B not in A
            BNotInA.AddRange(IB);
        }

        /// <summary>
        /// Also empties IA and IB, which Compare then fills from A and B.
        /// </summary>
        protected virtual void ResetResult()
        {
            IA = new List<T>();
            ANotInB = new List<T>();
            AAndInB = new List<T>();
            IB = new List<T>();
            BNotInA = new List<T>();
            BAndInA = new List<T>();
        }
    }


    /// <summary>
    /// Adds a second pass that pairs the items Compare put in AAndInB and BAndInA by key and splits
    /// each side into equal and not-equal lists. The inherited Compare methods and in-both lists
    /// are hidden as protected here, so callers use EqualityCompare.
    /// </summary>
    internal class CompareCollectionsEq<T> : CompareCollections<T>
    {
        /// <summary>
        /// Contains elements of A that are equal to an element in B
        /// </summary>
        public List<T> AEqualB { get; protected set; }

        /// <summary>
        /// Contains elements of A that are not equal to an element in B
        /// even though both have the same identifier
        /// </summary>
        public List<T> ANotEqualB { get; protected set; }

        /// <summary>
        /// Contains elements of B that are equal to an element in A
        /// </summary>
        public List<T> BEqualA { get; protected set; }

        new protected List<T> AAndInB
        {
            get => base.AAndInB;
            set => base.AAndInB = value;
        }

        /// <summary>
        /// Contains elements of B that are not equal to an element in A
        /// even though both have the same identifier
        /// </summary>
        public List<T> BNotEqualA { get; protected set; }

        /// <summary>
        /// Contains all element that are in A
        /// </summary>
        new protected List<T> BAndInA
        {
            get => base.BAndInA;
            set => base.BAndInA = value;
        }

        new protected void Compare(IComparer<T> comparer)
        {
            base.Compare(comparer);
        }

        new protected void Compare()
        {
            base.Compare();
        }

        public CompareCollectionsEq()
        {
        }

        public CompareCollectionsEq(List<T> a, List<T> b) : base(a, b)
        {
        }

        /// <summary>
        /// Runs the key comparison first, because the equality pass reads the AAndInB and BAndInA
        /// lists it fills; the same comparer serves both passes, so the key order matches.
        /// </summary>
        public void EqualityCompare(IComparer<T> comparer, IEqualityComparer<T> eqComparer)
        {
            Compare(comparer);

            // Do equality comparison
            InternalEqualityCompare(comparer, eqComparer);
        }

        public void EqualityCompare(IEqualityComparer<T> eqComparer)
        {
            Compare();

            // Do equality comparison
            InternalEqualityCompare(null, eqComparer);
        }

        public void EqualityCompare()
        {
            Compare();

            // Do equality comparison
            InternalEqualityCompare(null, null);
        }

        protected virtual void InternalEqualityCompare(IComparer<T> comparer, IEqualityComparer<T> eqComparer)
        {
            int idxB;

            List<T> ABInAAndInB;
            ABInAAndInB = new List<T>(BAndInA);
            int idx2;


            foreach (T aItm in AAndInB)
            {
                //find the index were aItm should be located in the copy of BAndInA.
                if (comparer != null)
                    idx2 = ABInAAndInB.BinarySearch(aItm, comparer);
                else
                    idx2 = ABInAAndInB.BinarySearch(aItm);

                if (idx2 >= 0) // If the index was found, do the comparison. 
                {
                    EqualityCompare(aItm, ABInAAndInB[idx2], eqComparer);
                }
            }

            // Must order the same way as the sort in Compare; a null comparer there meant the
            // default ordering, which Comparer<T>.Default gives.
            IComparer<T> keyComparer = comparer ?? System.Collections.Generic.Comparer<T>.Default;
            idxB = 0;
            // This loop walks AAndInB and BAndInA in key order and pairs items with the same key.
            // When one side has more items for a key, each extra item is compared with the last
            // item of that key on the other side and is added on its own side only.
            for (int idxA = 0; idxA < AAndInB.Count || idxB < BAndInA.Count; )
            {
                // Once one side is used up, order forces the other side to advance: 1 moves idxB
                // and -1 moves idxA.
                int order = idxA >= AAndInB.Count ? 1
                    : idxB >= BAndInA.Count ? -1
                    : keyComparer.Compare(AAndInB[idxA], BAndInA[idxB]);

                // An extra A item for a key. Compare puts every key of AAndInB into BAndInA too,
                // so B's items for this key have already been passed and idxB - 1 is the last of
                // them, never -1. Example: AAndInB = {2, 2, 2}, BAndInA = {2}; the first 2s pair,
                // then each of the next two A items is compared with BAndInA[0].
                if (order < 0)
                {
                    if (EqualityCompare(AAndInB[idxA], BAndInA[idxB - 1], eqComparer))
                        AEqualB.Add(AAndInB[idxA]);
                    else
                        ANotEqualB.Add(AAndInB[idxA]);
                    idxA++;
                    continue;
                }

                // Mirror case: an extra B item for a key is compared with the last A item of that
                // key and goes only to a B list.
                if (order > 0)
                {
                    if (EqualityCompare(AAndInB[idxA - 1], BAndInA[idxB], eqComparer))
                        BEqualA.Add(BAndInA[idxB]);
                    else
                        BNotEqualA.Add(BAndInA[idxB]);
                    idxB++;
                    continue;
                }

                // Equal keys on both sides: the pair goes to the matching list on each side, so
                // paired items keep equal counts in the A and B lists.
                if (EqualityCompare(AAndInB[idxA], BAndInA[idxB], eqComparer))
                {
                    AEqualB.Add(AAndInB[idxA]);
                    BEqualA.Add(BAndInA[idxB]);
                }
                else
                {
                    ANotEqualB.Add(AAndInB[idxA]);
                    BNotEqualA.Add(BAndInA[idxB]);
                }
                idxA++;
                idxB++;
            }

        }

        /// <summary>
        /// Uses eqComparer when given. Otherwise two nulls are equal and one null is not, and
        /// anything else uses aItm.Equals, so Equals is never called on a null aItm.
        /// </summary>
        protected bool EqualityCompare(T aItm, T bItm, IEqualityComparer<T> eqComparer)
        {
            bool match;
            if (eqComparer != null)
            {
                match = eqComparer.Equals(aItm, bItm);
            }
            else
            {
                if (aItm == null)
                {
                    if (bItm == null)
                        match = true;
                    else
                        match = false;
                }
                else
                {
                    if (bItm == null)
                        match = false;
                    else
                        match = aItm.Equals(bItm);
                }
            }

            return match;
        }

        /// <summary>
        /// Reached through the virtual call in Compare and in the base constructor, so the four
        /// equality lists are replaced whenever the key results are.
        /// </summary>
        protected override void ResetResult()
        {
            base.ResetResult();
            AEqualB = new List<T>();
            ANotEqualB = new List<T>();
            BEqualA = new List<T>();
            BNotEqualA = new List<T>();
        }
    }



    // -------------------------------------------------------
    // This class exposes a non-generic comparer as a 
    // generic one, and vice-versa
    // -------------------------------------------------------
    public class ComparerEx<T> : IComparer<T>, IComparer
    {
        /// <summary>
        /// Each constructor sets only one of the two; the other stays null until it is assigned.
        /// </summary>
        private IComparer comparer;
        private IComparer<T> comparerT;

        public IComparer Comparer
        {
            get { return comparer; }
            // Null is rejected, so a comparer that has been set cannot be cleared.
            set
            {
                if (value == null)
                    throw new NullReferenceException("Invalid Comparer value");

                comparer = value;
            }
        }

        public IComparer<T> ComparerT
        {
            get { return comparerT; }
            set
            {
                if (value == null)
                    throw new NullReferenceException("Invalid Comparer value");

                comparerT = value;
            }
        }

        public ComparerEx(IComparer comparer)
        {
            this.Comparer = comparer;
        }

        public ComparerEx(IComparer<T> comparerT)
        {
            ComparerT = comparerT;
        }

        /// <summary>
        /// Prefers the generic comparer; with only the non-generic one set, x and y are passed as
        /// objects.
        /// </summary>
        public int Compare(T x, T y)
        {
            if (ComparerT != null)
                return ComparerT.Compare(x, y);

            return this.Comparer.Compare(x, y);
        }

        /// <summary>
        /// Prefers the non-generic comparer; otherwise casts both to T, which throws
        /// InvalidCastException for an object of another type.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (this.Comparer != null)
                return this.Comparer.Compare(x, y);

            return ComparerT.Compare((T)x, (T)y);
        }
    }

}

/*
 * List contract that extends IList<T> and ICloneable with sorted insertion, binary and linear
 * searches, queue and stack access, range copy, insert, remove and reverse, sorting, and duplicate
 * removal. Searches that collect every match return the matching indexes as an ArrayListSlim<int>.
 * Most operations come in pairs, one taking an IComparer<T> and one without.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace HelperLibrary
{
    public interface IArrayList<T> : IList<T>, ICloneable
    {
        void RemoveDuplicate();
        void RemoveDuplicate(IComparer<T> comparer);
        int BinaryAdd(T value);
        int BinaryAdd(T value, IComparer<T> comparer);
        T Dequeue();
        void Enqueue(T obj);
        T QueuePeek();
        T StackPeek();
        T Pop();
        void Push(T obj);
        int Search(T obj);
        int Search(T obj, IComparer<T> comparer);
        ArrayListSlim<int> SearchAll(T obj);
        ArrayListSlim<int> SearchAll(T obj, IComparer<T> comparer);
        /// <summary>
        /// As with any binary search, results only hold when the list is already sorted by the same
        /// comparer, for example after Sort(comparer), or kept sorted through BinaryAdd.
        /// </summary>
        int BinarySearch(T value);
        int BinarySearch(T value, IComparer<T> comparer);
        int BinarySearch(int index, int count, T value, IComparer<T> comparer);
        ArrayListSlim<int> BinarySearchAll(T value);
        ArrayListSlim<int> BinarySearchAll(T value, IComparer<T> comparer);
        void AddRange(ICollection<T> c);
        void CopyTo(T[] array);
        void CopyTo(int index, T[] array, int arrayIndex, int count);
        IEnumerator<T> GetEnumerator(int index, int count);
        int IndexOf(T value, int startIndex);
        int IndexOf(T value, int startIndex, int count);
        void InsertRange(int index, ICollection<T> c);
        int LastIndexOf(T value);
        int LastIndexOf(T value, int startIndex);
        int LastIndexOf(T value, int startIndex, int count);
        void RemoveRange(int index, int count);
        void Reverse();
        void Reverse(int index, int count);
        void Sort();
        void Sort(IComparer<T> comparer);
        void Sort(int index, int count, IComparer<T> comparer);
        
    }
}

using System;
using System.Collections;
using System.Collections.Generic;

namespace HelperLibrary
{
	/// <summary>
	/// Derived from the System.Collections.ArrayList class.  Adds events to when items are added, inserted or removed
	/// from the collection as well as when the list is cleared.  Also provides some convenience methods for sorted
	/// insertion and searching and for typecasting items to their respective derived type.
	/// </summary>
	[Serializable]
	public class ArrayList<T> : ArrayList
	{
		/// <summary>
		/// ItemInserted fires for Add, Insert and T items from AddRange, ItemRemoved for each
		/// RemoveAt, and CountChanged after either. Base-only paths such as the indexer setter
		/// raise nothing.
		/// </summary>
		public delegate void ArrayListItemChanged(ArrayListEventArgs<T> e);
		public event ArrayListItemChanged ItemInserted;
		public event ArrayListItemChanged ItemRemoved;
		public event EventHandler CountChanged;

		/// <summary>
		/// default constructor
		/// </summary>
		public ArrayList()
		{
		}

		/// <summary>
		/// Constructor that takes a collection from which to initialize the values in the array list.
		/// </summary>
		/// <param name="c">collection from which to initialize the arraylist</param>
		public ArrayList(ICollection c)
			: base(c)
		{
		}

		/// <summary>
		/// Constructor that specifies the capacity of the array.
		/// </summary>
		/// <param name="capacity">The initial capacity of the array</param>
		public ArrayList(int capacity)
			: base(capacity)
		{
		}

		/// <summary>
		/// Add an item to the collection
		/// </summary>
		public new int Add(T value)
		{
			int index = base.Add(value);
			OnItemInserted(value, index);
			return index;
		}

		/// <summary>
		/// called when an item is inserted in the collection
		/// </summary>
		protected virtual void OnItemInserted(T value, int index)
		{
			if (ItemInserted != null)
			{
				ItemInserted(new ArrayListEventArgs<T>(value));
			}

			OnCountChanged();
		}

		/// <summary>
		/// called when an item added or removed from the collection
		/// </summary>
		protected virtual void OnCountChanged()
		{
			if (CountChanged != null)
			{
				CountChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Adds the elements of a collection to the end of the System.Collections.ArrayList.
		/// </summary>
		/// <param name="c">The System.Collections.ICollection whose elements should be added to the end of the System.Collections.ArrayList.
		/// The collection itself cannot be null, but it can contain elements that are null.</param>
		public override void AddRange(ICollection c)
		{
			// T items go through Add, raising events per item. Other objects, including null, are
			// stored silently with base.Add.
			IEnumerator myEnumerator = c.GetEnumerator();
			while (myEnumerator.MoveNext())
			{
				if (myEnumerator.Current is T)
				{
					this.Add((T)myEnumerator.Current);
				}
				else
				{
					base.Add(myEnumerator.Current);
				}
			}
		}

		/// <summary>
		/// Returns whether the item exists in the ArrayList.
		/// </summary>
		/// <param name="value">The T on which to check for existence in the ArrayList.</param>
		/// <returns>True if the value parameter is in the ArrayList, otherwise false.</returns>
		public bool Contains(T value)
		{
			return base.Contains(value);
		}

		/// <summary>
		/// Returns the index of the value parameter passed in.
		/// </summary>
		/// <param name="value">The T on which to search for in the ArrayList.</param>
		/// <returns>The index of the value passed in if it was found in the ArrayList or -1 if the value was not found in the ArrayList.</returns>
		public int IndexOf(T value)
		{
			// An empty list answers -1 directly.
			if (Count == 0)
				return -1;
			return base.IndexOf(value);
		}

		/// <summary>
		/// Inserts a value at a specified index.
		/// </summary>
		/// <param name="index">The index to insert the value.</param>
		/// <param name="value">The value to insert in the arraylist.</param>
		public new void Insert(int index, T value)
		{
			// The events are raised inline here, so overriding OnItemInserted does not change
			// Insert.
			base.Insert(index, value);

			if (ItemInserted != null)
			{
				ItemInserted(new ArrayListEventArgs<T>(value));
			}

			if (CountChanged != null)
			{
				CountChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Removes the T from the ArrayList.
		/// </summary>
		/// <param name="value">The T to search for and remove from the ArrayList.</param>
		public new void Remove(T value)
		{
			// Equality follows Equals and removes only the first match; an absent value is
			// ignored.
			int index = IndexOf(value);

			if (index >= 0 && index < Count)
			{
				RemoveAt(index);
			}
		}

		/// <summary>
		/// Removes an item at the specified index.
		/// </summary>
		/// <param name="i">The zero based index to remove an item in this collection.</param>
		public override void RemoveAt(int i)
		{
			// Read before removal so the event carries the removed item. A non-T element makes the
			// cast throw.
			T temp = this[i];
			base.RemoveAt(i);
			OnItemRemoved(temp);
		}

		/// <summary>
		/// Called when an item is removed from the collection
		/// </summary>
		/// <param name="obj"></param>
		protected virtual void OnItemRemoved(T obj)
		{
			if (ItemRemoved != null)
			{
				ItemRemoved(new ArrayListEventArgs<T>(obj));
			}

			OnCountChanged();
		}

		/// <summary>
		/// Returns a T at a specifed index.
		/// </summary>
		public new T this[int index]
		{
			get
			{
				// Throws InvalidCastException for non-T objects stored through base methods.
				return (T)base[index];
			}
			set
			{
				// Replacing an item raises no events.
				base[index] = value;
			}
		}

		/// <summary>
		/// Copies the elements of the ArrayList to a new T array.
		/// </summary>
		/// <returns>An T array that contains copies of the elements of the ArrayList.</returns>
		public new T[] ToArray()
		{
			int Pos = 0;
			T[] newArray = new T[Count];

			foreach (T instance in this)
			{
				newArray[Pos] = instance;
				Pos++;
			}
			return newArray;
		}

		/// <summary>
		/// Removes all values from the ArrayList.
		/// </summary>
		public override void Clear()
		{
			// Removes from the front one item at a time so each removal raises ItemRemoved and
			// CountChanged.
			while (Count > 0)
			{
				RemoveAt(0);
			}
		}

		/// <summary>
		/// Searches the entire sorted System.Collections.ArrayList for
		/// an element using the System.IComparable implementation of each element.
		/// </summary>
		/// <param name="value">The T to locate. The value can be null.</param>
		/// <returns>
		/// The zero-based index of value in the sorted System.Collections.ArrayList, if
		/// value is found; otherwise, a negative number, which is the bitwise complement
		/// of the index of the next element that is larger than value or, if there is
		/// no larger element, the bitwise complement of System.Collections.ArrayList.Count.
		/// </returns>
		public int BinarySearch(T value)
		{
			// binary search doesn't work with zero elements
			if (Count == 0)
				return -1;
			return base.BinarySearch(value);
		}

		/// <summary>
		/// Searches a range of elements in the sorted System.Collections.ArrayList for
		/// an element using the specified System.Collections.IComparer interface.
		/// </summary>
		/// <param name="value">The T to locate. The value can be null.</param>
		/// <param name="Comparer">The System.Collections.IComparer implementation to
		/// use when comparing elements. -or- null to use the System.IComparable  implementation
		/// of each element.</param>
		/// <returns>
		/// The zero-based index of value in the sorted System.Collections.ArrayList, if
		/// value is found; otherwise, a negative number, which is the bitwise complement
		/// of the index of the next element that is larger than value or, if there is
		/// no larger element, the bitwise complement of System.Collections.ArrayList.Count.
		/// </returns>
		public int BinarySearch(T value, IComparer Comparer)
		{
			return base.BinarySearch(value, Comparer);
		}

		/// <summary>
		/// Searches the entire sorted System.Collections.ArrayList for an T using the
		/// specified comparer and returns the zero-based index of the element.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range to search.</param>
		/// <param name="count">The length of the range to search.</param>
		/// <param name="value">The T to locate.</param>
		/// <param name="comparer"> The System.Collections.IComparer implementation to
		/// use when comparing elements. -or- null to use the System.IComparable implementation
		/// of each element.</param>
		/// <returns>
		/// The zero-based index of value in the sorted System.Collections.ArrayList, if
		/// value is found; otherwise, a negative number, which is the bitwise complement
		/// of the index of the next element that is larger than value or, if there is
		/// no larger element, the bitwise complement of System.Collections.ArrayList.Count.
		/// </returns>
		public int BinarySearch(int index, int count, T value, IComparer comparer)
		{
			return base.BinarySearch(index, count, value, comparer);
		}

		/// <summary>
		/// Widens a search hit to the whole run of equal neighbours, in ascending index order. A
		/// negative index (not found) gives an empty list. T must implement IComparable&lt;T&gt;.
		/// </summary>
		protected ArrayList<int> GetBinaryItems(int index)
		{
			ArrayList<int> temp = new ArrayList<int>();
			if (index >= 0)
			{
				temp.Add(index);
				for (int i = index - 1; i >= 0; i--)
				{
					if (((IComparable<T>)this[index]).CompareTo(this[i]) != 0)
						break;
					// Inserting at 0 keeps the result ascending.
					temp.Insert(0, i);
				}
				for (int i = index + 1; i < Count; i++)
				{
					if (((IComparable<T>)this[index]).CompareTo(this[i]) != 0)
						break;
					temp.Add(i);
				}
			}
			return temp;
		}

		/// <summary>
		/// Same as above, but comparer must not be null here.
		/// </summary>
		protected ArrayList<int> GetBinaryItems(int index, IComparer comparer)
		{
			ArrayList<int> temp = new ArrayList<int>();
			if (index >= 0)
			{
				temp.Add(index);
				for (int i = index - 1; i >= 0; i--)
				{
					if (comparer.Compare(this[index], this[i]) != 0)
						break;
					temp.Insert(0, i);
				}
				for (int i = index + 1; i < Count; i++)
				{
					if (comparer.Compare(this[index], this[i]) != 0)
						break;
					temp.Add(i);
				}
			}
			return temp;
		}

		/// <summary>
		/// The list must be sorted. For [1,2,2,2,3] and 2 the result is {1,2,3}, whichever index
		/// the search hit.
		/// </summary>
		public ArrayList<int> BinarySearchAll(T value)
		{
			return GetBinaryItems(base.BinarySearch(value));
		}

		public ArrayList<int> BinarySearchAll(T value, IComparer comparer)
		{
			return GetBinaryItems(base.BinarySearch(value, comparer), comparer);
		}
	
		/// <summary>
		/// When the list is sorted this method can be called
		/// to remove all indentical objects in the list.
		/// </summary>
		public void RemoveDuplicate()
		{
			// Walks backwards so removals never shift unvisited items, and keeps the first of each
			// equal run. The list must be sorted first.
			for (int i = this.Count - 1; i - 1 >= 0; i--)
			{
				// once sorted, duplicate indices are kept together
				if (((IComparable<T>)this[i]).CompareTo(this[i - 1]) == 0)
				{
					RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// When the list is sorted this method can be called
		/// to remove all indentical objects in the list.
		/// </summary>
		public void RemoveDuplicate(IComparer<T> comparer)
		{
			for (int i = this.Count - 1; i - 1 >= 0; i--)
			{
				// once sorted, duplicate indices are kept together
				if (comparer.Compare(this[i], this[i - 1]) == 0)
				{
					RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Inserts the value at its sorted position in the list and returns
		/// the index at which it was inserted.
		/// </summary>
		/// <param name="value">The T to insert.</param>
		/// <returns> <see cref="System.Int32"/></returns>
		public int BinaryAdd(T value)
		{
			// The list must be ascending by IComparable<T>. A value equal to the first item goes
			// in front of it; a value equal to the last goes after it.
			int i = 0;

			if (this.Count == 0)
			{
				Add(value);
				return 0;
			}

			// check the begin and end segments for special conditions
			if (((IComparable<T>)value).CompareTo(this[0]) <= 0)
			{
				Insert(0, value);
				return 0;
			}
			if (((IComparable<T>)value).CompareTo(this[this.Count - 1]) >= 0)
			{
				Add(value);
				// After Add the new item is the last one.
				return Count - 1;
			}

			// The end checks guarantee this[0] < value < this[Count-1] here. On exit i is the last
			// probed index. For [1,3,5,7] and 4, i ends at 2 and 4 goes in at 2.
			int l = 0, h = this.Count - 1, res;
			while (l <= h)
			{
				i = (l + h) / 2;
				// An equal item is found, so the value goes in front of it.
				if ((res = ((IComparable<T>)value).CompareTo(this[i])) == 0)
				{
					Insert(i, value);
					return i;
				}
				else if (res > 0)
				{
					l = i + 1;
				}
				else
				{
					h = i - 1;
				}
			}
			if ((res = ((IComparable<T>)value).CompareTo(this[i])) <= 0)
			{
				Insert(i, value);
			}
			else
			{
				Insert(++i, value);
			}
			return i;
		}

		/// <summary>
		/// Inserts the value at its sorted position in the list, as determined by
		/// the comparer, and returns the index at which it was inserted.
		/// </summary>
		/// <param name="value">The T to insert.</param>
		/// <param name="comparer">The comparer used to order the items.</param>
		/// <returns> <see cref="System.Int32"/></returns>
		public int BinaryAdd(T value, IComparer<T> comparer)
		{
			if (this.Count == 0)
			{
				Add(value);
				return 0;
			}

			// check the begin and end segments for special conditions
			if (comparer.Compare(value, this[0]) <= 0)
			{
				Insert(0, value);
				return 0;
			}
			if (comparer.Compare(value, this[this.Count - 1]) >= 0)
			{
				Add(value);
				return Count - 1;
			}

			// Loop runs while l < h, then this[l] decides the side. For [1,3,5,7] and 6, l ends at
			// 3 and 6 is inserted at 3.
			int l = 0, h = Count - 1, i, res;
			while (l < h)
			{
				i = (l + h) / 2;
				if ((res = comparer.Compare(value, this[i])) == 0)
				{
					Insert(i, value);
					return i;
				}
				else if (res > 0)
				{
					l = i + 1;
				}
				else
				{
					h = i - 1;
				}
			}
			if (comparer.Compare(value, this[l]) <= 0)
			{
				Insert(l, value);
				return l;
			}
			Insert(l + 1, value);

			return l + 1;
		}

		/// <summary>
		/// Removes and Returns the first T from the ArrayList.
		/// </summary>
		/// <returns>The T at the beginning of the array prior to removing it.</returns>
		public virtual T Dequeue()
		{
			// An empty list throws here.
			T temp = this[0];
			RemoveAt(0);
			return temp;
		}

		/// <summary>
		/// Adds a T to the end of the ArrayList.
		/// </summary>
		/// <param name="obj">The T to add to the end of the ArrayList.</param>
		public virtual void Enqueue(T obj)
		{
			// Enqueue and Push both append; Dequeue takes from the front, Pop from the back of the
			// same list.
			Add(obj);
		}

		/// <summary>
		/// Returns at the first T in the ArrayList but does not remove it.
		/// </summary>
		/// <returns>The first T in the ArrayList.</returns>
		public virtual T QueuePeek()
		{
			return this[0];
		}

		/// <summary>
		/// Returns the last T added to the ArrayList but does not remove it.
		/// </summary>
		/// <returns>The last T added to the ArrayList.</returns>
		public virtual T StackPeek()
		{
			return this[Count - 1];
		}

		/// <summary>
		/// Pops a T from the end of the arraylist and removes it from the collection.
		/// </summary>
		/// <returns>The T that was removed from the end of the ArrayList.</returns>
		public virtual T Pop()
		{
			T temp = this[Count - 1];
			RemoveAt(Count - 1);
			return temp;
		}

		/// <summary>
		/// Adds a T to the end of the ArrayList.
		/// </summary>
		/// <param name="obj">The T to add to the end of the ArrayList.</param>
		public virtual void Push(T obj)
		{
			Add(obj);
		}

		/// <summary>
		/// Performs a linear search through this enumeration looking for a matching object
		/// based upon the comparer parameter.
		/// </summary>
		/// <param name="obj">Object to search for.</param>
		/// <param name="comparer">Object used to compare the reference to the current
		/// object.</param>
		/// <returns>The index at which the reference is found or -1 if the reference
		/// is not found.</returns>
		public int Search(T obj, IComparer comparer)
		{
			int index = 0;
			foreach (T current in this)
			{
				// The comparer receives (element, obj); the first match wins.
				if (comparer.Compare(current, obj) == 0)
				{
					return index;
				}
				index++;
			}
			return -1;
		}

		/// <summary>
		/// Performs a linear search through this enumeration looking for a matching object
		/// based upon the IComparable interface.
		/// </summary>
		/// <param name="obj">Object to search for.</param>
		/// <returns>The index at which the reference is found or -1 if the reference
		/// is not found.</returns>
		public int Search(T obj)
		{
			int index = 0;
			foreach (T current in this)
			{
				// Every visited element must be non-null and implement IComparable<T>.
				if (((IComparable<T>)current).CompareTo(obj) == 0)
				{
					return index;
				}
				index++;
			}
			return -1;
		}

		/// <summary>
		/// Performs a linear search through this enumeration looking for all matching objects
		/// based upon the comparer parameter.
		/// </summary>
		/// <param name="obj">Object to search for.</param>
		/// <param name="comparer">Object used to compare the reference to the current
		/// object.</param>
		/// <returns>The indices at which the reference is found; empty if the reference
		/// is not found.</returns>
		public ArrayList<int> SearchAll(T obj, IComparer comparer)
		{
			ArrayList<int> temp = new ArrayList<int>();
			int index = 0;
			foreach (T current in this)
			{
				if (comparer.Compare(current, obj) == 0)
				{
					temp.Add(index);
				}
				index++;
			}
			return temp;
		}

		/// <summary>
		/// Performs a linear search through this enumeration looking for all matching objects
		/// based upon the IComparable interface.
		/// </summary>
		/// <param name="obj">Object to search for.</param>
		/// <returns>The indices at which the reference is found; empty if the reference
		/// is not found.</returns>
		public ArrayList<int> SearchAll(T obj)
		{
			ArrayList<int> temp = new ArrayList<int>();
			int index = 0;
			foreach (T current in this)
			{
				if (((IComparable<T>)current).CompareTo(obj) == 0)
				{
					temp.Add(index);
				}
				index++;
			}
			return temp;
		}

		/// <summary>
		/// Copies the items of this list into a new
		/// System.Collections.Generic.List.
		/// </summary>
		/// <returns></returns>
		public List<T> ToList()
		{
			// References are copied. A non-T element makes the enumeration cast throw.
			List<T> list = new List<T>();
			foreach (T t in this)
			{
				list.Add(t);
			}
			return list;
		}
	}

	/// <summary>
	/// EventArgs class passed when removing or items into the list.  Contains an
	/// item of type T.
	/// </summary>
	public class ArrayListEventArgs<T> : EventArgs
	{
		public T Item
		{
			get
			{
				return item;
			}
		}

		private T item;

		/// <summary>
		/// Create a new instance of ArrayListEventArgs passing in an item
		/// of type T.
		/// </summary>
		/// <param name="item"></param>
		public ArrayListEventArgs(T item)
		{
			this.item = item;
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace HelperLibrary
{
	public class ArrayListSlim<T> : IArrayList<T>, IList<T>, ICloneable, IDisposable
	{
		/// <summary>
		/// The lock allows recursion because members call each other while holding it. RemoveAt
		/// reads this[index] under the write lock, Dequeue and Pop call QueuePeek and StackPeek,
		/// and InsertRange, RemoveRange, internalClear and RemoveDuplicate call Insert, RemoveAt
		/// and Count from inside a write lock. With a non-recursive policy, each of those nested
		/// enters would throw LockRecursionException.
		/// </summary>
		private ReaderWriterLockSlim arrayLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
		private ArrayList<T> internalArray;
		/// <summary>
		/// A value of -1 makes every TryEnter call wait indefinitely. A value of 0 tries once and
		/// throws TimeoutException immediately if the lock is busy.
		/// </summary>
		private int millisecondsTimeout = -1;
		public const string TimeoutMsg = "Timeout to enter locked object";
		/// <summary>
		/// When this is false, no member takes the lock and every operation runs directly on the
		/// inner list.
		/// </summary>
		private bool lockEnabled = true;

		#region Events
		/// <summary>
		/// Occurs when changed the total number of elements in the list			
		/// </summary>
		public event EventHandler<EventArgs<int>> CountChanged;

		/// <summary>
		/// Occurs when changed the total elements from the list
		/// </summary>
		public event EventHandler<EventArgs<int, T>> IndexChanged;

		/// <summary>
		/// Occurs when added an object to the list		
		/// </summary>
		public event EventHandler<EventArgs<T>> Inserted;

		/// <summary>
		/// Occurs when removed an object from the list
		/// </summary>
		public event EventHandler<EventArgs<T>> Removed;

		/// <summary>
		/// Occurs when adding an object to the list		
		/// </summary>
		public event EventHandler<CancelEventArgs<T>> Inserting;

		/// <summary>
		/// Occurs when removing an object from the list
		/// </summary>
		public event EventHandler<CancelEventArgs<T>> Removing;

		/// <summary>
		/// Occurs when changing an object from the list
		/// </summary>
		public event EventHandler<CancelEventArgs<int, T>> IndexChanging;

		/// <summary>
		/// Occurs when clear method it's called
		/// </summary>
		public event EventHandler<System.ComponentModel.CancelEventArgs> Clearing;

		/// <summary>
		/// Occurs when clear method it's called
		/// </summary>
		public event EventHandler Cleared;
		#endregion Events

		/// <summary>
		/// Enables disable lock protection on objects.
		/// </summary>
		public bool LockEnabled
		{
			get { return lockEnabled; }
			// This is read on every call, so it should be set before the list is shared between
			// threads. A call already inside a locked section keeps the lock it entered with.
			set { lockEnabled = value; }
		}

		/// <summary>
		/// Try lock timeout , default is infinite
		/// </summary>
		public int MillisecondsTimeout
		{
			get { return millisecondsTimeout; }
			set { millisecondsTimeout = value; }
		}

		/// <summary>
		/// Reader Writer Lock used to protect objects
		/// </summary>
		public ReaderWriterLockSlim ArrayLock
		{
			get { return arrayLock; }
			// Subclasses may replace the lock. Any replacement needs recursion support, because
			// the members above re-enter it.
			protected set { arrayLock = value; }
		}

		/// <summary>
		/// Initialize ArrayListSlim
		/// </summary>
		public ArrayListSlim()
		{
			internalArray = new ArrayList<T>();
		}

		/// <summary>
		/// Initialize ArrayListSlim with a initial collection of objects
		/// </summary>
		/// <param name="c">Collection to be added</param>
		public ArrayListSlim(ICollection<T> c)
		{
			// Add is used so each item goes through the normal insert path. No handlers can be
			// subscribed yet, so no events fire during construction.
			internalArray = new ArrayList<T>(c.Count);
			foreach (T obj in c)
			{
				this.Add(obj);
			}
		}

		/// <summary>
		/// Initialize ArrayListSlim whit a determined capacity
		/// </summary>
		/// <param name="capacity"></param>
		public ArrayListSlim(int capacity)
		{
			internalArray = new ArrayList<T>(capacity);
		}

		/// <summary>
		/// Initialize ArrayListSlim with unset lockEnabled and millisecondsTimeout
		/// </summary>
		/// <param name="lockEnabled"></param>
		/// <param name="millisecondsTimeout"></param>
		public ArrayListSlim(bool lockEnabled, int millisecondsTimeout) : this()
		{
			this.LockEnabled = lockEnabled;
			this.MillisecondsTimeout = millisecondsTimeout;
		}

		#region IList<T> Members

		/// <summary>
		/// Copies a range of elements from the ArrayListSlim to an array, starting at a particular array index
		/// </summary>
		/// <param name="index">the zero-based index in list at which copying begins</param>
		/// <param name="array">the one-dimensional array that is the destination of the elements copied from list</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		/// <param name="count">The number of elements to copy.</param>
		public void CopyTo(int index, T[] array, int arrayIndex, int count)
		{
			// A negative start index or array index is clamped to 0 rather than rejected. For
			// example, CopyTo(-3, array, -1, 2) copies the first two items into array[0] and
			// array[1].
			if (index < 0)
				index = 0;
			if (arrayIndex < 0)
				arrayIndex = 0;
			if (array == null)
				throw new PException("Invalid arguments");

			if (count < 0)
				count = array.Length;
			// This rejects a destination that cannot hold count items when measured from either
			// start index. For example, with a 5-slot array, count 6 and arrayIndex 0, it throws
			// PException.
			if (array.Length < (count - arrayIndex) || array.Length < (count - index))
			{
				throw new PException("Invalid arguments");
			}

			if (this.LockEnabled)
			{

				// Every element is copied under one read lock, so writers cannot change the list
				// partway through the copy.
				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					// TryEnterReadLock returns false only when the timeout expires. The caller
					// then gets TimeoutException and the list is left unchanged.
					throw new System.TimeoutException(TimeoutMsg);
				}				
				try
				{
					for (int i = 0; i < count; i++)
					{
						array[arrayIndex + i] = this.internalArray[index + i];
					}
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}								
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					array[arrayIndex + i] = this.internalArray[index + i];
				}
			}
		}

		/// <summary>
		/// Determines the index of a specific item in the ArrayListSlim.
		/// </summary>
		/// <param name="item">The object to locate in the ArrayListSlim.</param>
		/// <returns>The index of item if found in the list; otherwise, -1.</returns>
		public int IndexOf(T item)
		{
			int index = -1;
			if (this.LockEnabled)
			{
				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					index = this.internalArray.IndexOf(item);
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}				
			}
			else
			{
				index = this.internalArray.IndexOf(item);
			}
			return index;
		}

		/// <summary>
		/// Inserts an item to the ArrayListSlim at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="item">The object to insert into the ArrayListSlim.</param>
		public void Insert(int index, T item)
		{
			// Inserting is raised before the lock is taken, so a handler runs unlocked and may
			// itself read or modify the list. If it cancels, nothing is inserted and no
			// after-events fire.
			if (Inserting != null)
			{
				CancelEventArgs<T> e = new CancelEventArgs<T>(item);
				e.Cancel = false;
				Inserting(this, e);
				if (e.Cancel)
				{
					return;
				}
			}
			if (this.LockEnabled)
			{
				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					this.internalArray.Insert(index, item);
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				this.internalArray.Insert(index, item);
			}
			if (Inserted != null)
			{
				Inserted(this, new EventArgs<T>(item));
			}
			if (CountChanged != null)
			{
				CountChanged(this, new EventArgs<int>(Count));
			}
		}

		/// <summary>
		/// Removes the ArrayListSlim item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			T removingItem;
			if (this.LockEnabled)
			{
				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// The Removing handler below runs while the write lock is held. A handler on
					// the same thread may re-enter the list because the lock is recursive. A
					// handler that waits on another thread that touches this list will block that
					// thread until RemoveAt returns.
					removingItem = this[index];
					if (Removing != null)
					{
						CancelEventArgs<T> e = new CancelEventArgs<T>(removingItem);
						e.Cancel = false;
						Removing(this, e);
						if (e.Cancel)
						{
							// Returning inside the try still runs the finally, so a cancelled
							// removal releases the write lock. Removed and CountChanged are not
							// raised.
							return;
						}
					}
					this.internalArray.RemoveAt(index);
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				removingItem = this[index];
				if (Removing != null)
				{
					CancelEventArgs<T> e = new CancelEventArgs<T>(removingItem);
					e.Cancel = false;
					Removing(this, e);
					if (e.Cancel)
					{
						return;
					}
				}
				this.internalArray.RemoveAt(index);
			}
			// The after-events are raised outside the lock, so a handler may modify the list
			// freely. The Count passed to CountChanged is read again afterwards and may include
			// changes made by other threads in the meantime.
			if (Removed != null)
			{
				Removed(this, new EventArgs<T>(removingItem));
			}
			if (CountChanged != null)
			{
				CountChanged(this, new EventArgs<int>(Count));
			}
		}

		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>	
		public T this[int index]
		{
			get
			{
				T item;
				if (this.LockEnabled)
				{
					if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
					{
						throw new System.TimeoutException(TimeoutMsg);
					}
					try
					{
						item = this.internalArray[index];
					}
					finally
					{
						ArrayLock.ExitReadLock();
					}
				}
				else
				{
					item = this.internalArray[index];
				}
				return item;
			}
			set
			{

				// IndexChanging is raised unlocked with the target index and the new value.
				// Cancelling leaves the slot unchanged and suppresses IndexChanged.
				if (IndexChanging != null)
				{
					CancelEventArgs<int, T> e = new CancelEventArgs<int, T>(index, value);
					e.Cancel = false;
					IndexChanging(this, e);
					if (e.Cancel)
					{
						return;
					}
				}
				if (this.LockEnabled)
				{
					if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
					{
						throw new System.TimeoutException(TimeoutMsg);
					}
					try
					{
						this.internalArray[index] = value;
					}
					finally
					{
						ArrayLock.ExitWriteLock();
					}
				}
				else
				{
					this.internalArray[index] = value;
				}
				// IndexChanged reports the index and the value that was written. It runs after the
				// write lock is released.
				if (IndexChanged != null)
				{
					IndexChanged(this, new EventArgs<int, T>(index, value));
				}
			}
		}

		#endregion 

		#region ICollection<T> Members	
		/// <summary>
		/// Adds an object to the end of the ArrayListSlim.
		/// </summary>
		/// <param name="item">The object to be added to the end of the ArrayListSlim. </param>
		public void Add(T item)
		{
			if (Inserting != null)
			{
				CancelEventArgs<T> e = new CancelEventArgs<T>(item);
				e.Cancel = false;
				Inserting(this, e);
				if (e.Cancel)
				{
					return;
				}
			}
			if (this.LockEnabled)
			{
				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					this.internalArray.Add(item);
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				this.internalArray.Add(item);
			}
			if (Inserted != null)
			{
				Inserted(this, new EventArgs<T>(item));
			}
			if (CountChanged != null)
			{
				CountChanged(this, new EventArgs<int>(Count));
			}
		}

		/// <summary>
		/// Removes all elements from the ArrayListSlim.
		/// </summary>
		public void Clear()
		{
			// A cancelled Clearing leaves every item in place and raises neither Cleared nor
			// CountChanged.
			if (Clearing != null)
			{
				System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
				e.Cancel = false;
				Clearing(this, e);
				if (e.Cancel)
				{
					return;
				}
			}
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// This runs while the write lock is held, so every Removing and Removed
					// handler raised by the nested RemoveAt calls also runs under the write lock.
					// Other threads block until the whole clear finishes.
					this.internalClear();
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				// With the lock disabled, Clear removes items one at a time through RemoveAt, so
				// Removing and Removed fire once per item before Cleared fires; a cancelled
				// removal ends the clear.
				this.internalClear();
			}
			if (Cleared != null)
			{
				Cleared(this, EventArgs.Empty);
			}
			if (CountChanged != null)
			{
				CountChanged(this, new EventArgs<int>(Count));
			}
		}

		/// <summary>
		/// Removes all elements from the ArrayListSlim.
		/// </summary>
		protected void internalClear()
		{
			// This stops as soon as a RemoveAt leaves Count unchanged. That happens when a
			// Removing handler cancels, and without the check the loop would retry index 0
			// forever. For example, with 3 items and a handler that cancels the first one, the
			// loop exits after one pass and 3 items remain.
			int mCount = Count;
			while (Count > 0)
			{
				RemoveAt(0);
				if (mCount == Count)
					return;
				else
					mCount = Count;
			}
		}
		/// <summary>
		/// Determines whether an element is in the ArrayListSlim.
		/// </summary>
		/// <param name="item">The object to locate in the ArrayListSlim. </param>
		/// <returns>True if item is found in the ArrayListSlim; otherwise, false.</returns>
		public bool Contains(T item)
		{
			bool contains = false;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					contains = this.internalArray.Contains(item);
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				contains = this.internalArray.Contains(item);
			}
			return contains;
		}

		/// <summary>
		/// Copies the elements of the ArrayListSlim to an Array, starting at a particular Array index.
		/// </summary>
		/// <param name="array">The one-dimensional array that is the destination of the elements copied from ArrayListSlim.</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		public void CopyTo(T[] array, int arrayIndex)
		{
			if (array == null)
			{
				throw new PException("Invalid arguments");
			}
			// This copies the whole list, from list index 0, into array from arrayIndex on.
			CopyTo(0, array, arrayIndex, Count);
		}

		/// <summary>
		/// Gets the number of elements actually contained in the ArrayListSlim.
		/// </summary>
		public int Count
		{
			get
			{
				int count = 0;

				if (this.LockEnabled)
				{

					if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
					{
						throw new System.TimeoutException(TimeoutMsg);
					}
					try
					{
						count = this.internalArray.Count;
					}
					finally
					{
						ArrayLock.ExitReadLock();
					}
				}
				else
				{
					count = this.internalArray.Count;
				}
				return count;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the ArrayListSlim is read-only.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				bool readOnly = false;
				if (this.LockEnabled)
				{

					if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
					{
						throw new System.TimeoutException(TimeoutMsg);
					}
					try
					{
						// This is read under the read lock for consistency with the other members.
						// Reading the flag does not change the list.
						readOnly = this.internalArray.IsReadOnly;
					}
					finally
					{
						ArrayLock.ExitReadLock();
					}
				}
				else
				{
					readOnly = this.internalArray.IsReadOnly;
				}
				return readOnly;
			}
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the ArrayListSlim.
		/// </summary>
		/// /// <param name="item">The object to remove from the ArrayListSlim.</param>
		/// <returns>True if item was successfully removed from the ArrayListSlim; otherwise, false.</returns>
		public bool Remove(T item)
		{
			bool result = false;
			// Removing is raised with the requested item before the lock is taken and before it is
			// known whether the item is present in the list.
			if (Removing != null)
			{
				CancelEventArgs<T> e = new CancelEventArgs<T>(item);
				e.Cancel = false;
				Removing(this, e);
				if (e.Cancel)
				{
					return result;
				}
			}
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					result = this.internalArray.Contains(item);
					this.internalArray.Remove(item);
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				result = this.internalArray.Contains(item);
				this.internalArray.Remove(item);
			}
			if (result && Removed != null)
			{
				Removed(this, new EventArgs<T>(item));
			}
			if (result && CountChanged != null)
			{
				CountChanged(this, new EventArgs<int>(Count));
			}
			return result;
		}

		#endregion

		#region IEnumerable<T> Members

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>An IEnumerator that can be used to iterate through the collection.</returns>
		public IEnumerator<T> GetEnumerator()
		{
			// The enumerator is given this wrapper rather than the inner list, so element access
			// goes through the locking indexer.
			return new ArrayListSlimEnumerator<T>(this, 0, -1);
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return new ArrayListSlimEnumerator<T>(this, 0, -1);
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns> A new object that is a copy of this instance</returns>
		public object Clone()
		{
			object clone = false;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// MemberwiseClone is a shallow copy. The clone shares the same inner list, the
					// same lock object and the same event subscribers, so changes and events
					// through either instance affect both.
					clone = this.MemberwiseClone();
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				clone = this.MemberwiseClone();
			}
			return clone;
		}

		#endregion

		#region methods
		/// <summary>
		/// remove duplicated objects from the ArrayListSlim.
		/// </summary>
		protected void InternalRemoveDuplicate()
		{
			// This walks from the end towards the start and compares each item with its left
			// neighbour, so removals never shift the indices still to be visited. Only adjacent
			// equal items are removed, which means the list must be sorted first for every
			// duplicate to go. For example, [1,1,2,2,2] becomes [1,1,2,2], then [1,1,2], keeps 2
			// against 1, and ends as [1,2]. An empty or one-item list skips the loop entirely.
			for (int i = Count - 1; i - 1 >= 0; i--)
			{
				// T must implement IComparable<T>, otherwise this cast throws
				// InvalidCastException. Each removal goes through RemoveAt, so Removing and
				// Removed fire per duplicate and a handler can cancel individual removals.
				if (((IComparable<T>)this[i]).CompareTo(this[i - 1]) == 0)
					RemoveAt(i);
			}
		}

		/// <summary>
		/// remove duplicated objects from the ArrayListSlim.
		/// </summary>
		/// <param name="comparer">comporer used to sort elements in the ArrayListSlim.</param>
		protected void InternalRemoveDuplicate(IComparer<T> comparer)
		{
			// This is the same backwards neighbour walk as above, but equality is decided by the
			// comparer. A null comparer throws on the first comparison when the list has at least
			// two items.
			for (int i = Count - 1; i - 1 >= 0; i--)
			{
				if (comparer.Compare(this[i], this[i - 1]) == 0)
					RemoveAt(i);
			}
		}

		/// <summary>
		/// Removes duplicated objects from the ArrayListSlim.
		/// </summary>
		public void RemoveDuplicate()
		{

			// The write lock is held across the whole pass, so no other thread can insert between
			// the comparisons. The nested RemoveAt and indexer calls re-enter the lock
			// recursively.
			if (lockEnabled)
			{
				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					InternalRemoveDuplicate();
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				InternalRemoveDuplicate();
			}
		}

		/// <summary>
		/// Removes duplicated objects from the ArrayListSlim.
		/// </summary>
		/// <param name="comparer">comporer used to sort elements in the ArrayListSlim.</param>
		public void RemoveDuplicate(IComparer<T> comparer)
		{

			if (lockEnabled)
			{
				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					InternalRemoveDuplicate(comparer);
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				InternalRemoveDuplicate(comparer);
			}
		}

		/// <summary>
		/// Adds one object to the ArrayListSlim and sorts the values into the list 
		/// </summary>
		/// <param name="value">The object to be added to the ArrayListSlim</param>
		/// <returns></returns>
		public int BinaryAdd(T value)
		{
			// This returns -1 when an Inserting handler cancels. Otherwise it returns whatever
			// index the inner BinaryAdd reports.
			int index = -1;
			if (Inserting != null)
			{
				CancelEventArgs<T> e = new CancelEventArgs<T>(value);
				e.Cancel = false;
				Inserting(this, e);
				if (e.Cancel)
				{
					return index;
				}
			}
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// The inner BinaryAdd chooses the insert position, so the list is expected to
					// already be sorted by the same ordering.
					index = this.internalArray.BinaryAdd(value);
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				index = this.internalArray.BinaryAdd(value);
			}
			if (Inserted != null)
			{
				Inserted(this, new EventArgs<T>(value));
			}
			if (CountChanged != null)
			{
				CountChanged(this, new EventArgs<int>(Count));
			}
			return index;
		}

		/// <summary>
		/// Adds one object to the ArrayListSlim and sorts the values into the list 
		/// </summary>
		/// <param name="value">The object to be added to the ArrayListSlim</param>		
		/// <param name="comparer">comporer used to sort elements in the ArrayListSlim.</param>
		/// <returns></returns>
		public int BinaryAdd(T value, IComparer<T> comparer)
		{
			int index = -1;
			if (Inserting != null)
			{
				CancelEventArgs<T> e = new CancelEventArgs<T>(value);
				e.Cancel = false;
				Inserting(this, e);
				if (e.Cancel)
				{
					return index;
				}
			}
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// The comparer given here should match the one the list was sorted with, or
					// the chosen position will not keep the list ordered.
					index = this.internalArray.BinaryAdd(value, comparer);
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				index = this.internalArray.BinaryAdd(value, comparer);
			}
			if (Inserted != null)
			{
				Inserted(this, new EventArgs<T>(value));
			}
			if (CountChanged != null)
			{
				CountChanged(this, new EventArgs<int>(Count));
			}
			return index;
		}

		/// <summary>
		/// Removes and returns the object at the beginning of the ArrayListSlim.
		/// </summary>
		/// <returns>The object that is removed from the beginning of the ArrayListSlim.</returns>
		public T Dequeue()
		{
			T item;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// The front item is read first so the Removing handler can see it and cancel
					// before anything changes. QueuePeek re-enters the already held write lock as
					// a read.
					item = this.QueuePeek();
					if (Removing != null)
					{
						CancelEventArgs<T> e = new CancelEventArgs<T>(item);
						e.Cancel = false;
						Removing(this, e);
						if (e.Cancel)
						{
							// A cancelled dequeue returns default(T), which callers cannot tell
							// apart from a stored default value. No after-events fire.
							return default(T);
						}
					}
					item = this.internalArray.Dequeue();
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				item = this.QueuePeek();
				if (Removing != null)
				{
					CancelEventArgs<T> e = new CancelEventArgs<T>(item);
					e.Cancel = false;
					Removing(this, e);
					if (e.Cancel)
					{
						return default(T);
					}
				}
				item = this.internalArray.Dequeue();
			}
			if (Removed != null)
			{
				Removed(this, new EventArgs<T>(item));
			}
			if (CountChanged != null)
			{
				CountChanged(this, new EventArgs<int>(Count));
			}
			return item;
		}

		/// <summary>
		/// Adds an object to the end of the ArrayListSlim.
		/// </summary>
		/// <param name="obj">The object to add to the end of the ArrayListSlim.</param>
		public void Enqueue(T obj)
		{
			if (Inserting != null)
			{
				CancelEventArgs<T> e = new CancelEventArgs<T>(obj);
				e.Cancel = false;
				Inserting(this, e);
				if (e.Cancel)
				{
					return;
				}
			}
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					this.internalArray.Enqueue(obj);
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				this.internalArray.Enqueue(obj);
			}
			if (Inserted != null)
			{
				Inserted(this, new EventArgs<T>(obj));
			}
			if (CountChanged != null)
			{
				// Enqueue follows the same unlocked Inserting check and post-lock events as Add.
				CountChanged(this, new EventArgs<int>(Count));
			}
		}

		/// <summary>
		/// Returns the object at the beginning of the ArrayListSlim without removing it.
		/// </summary>
		/// <returns>The object at the beginning of the ArrayListSlim.</returns>
		public T QueuePeek()
		{
			T item;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					item = this.internalArray.QueuePeek();
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				item = this.internalArray.QueuePeek();
			}
			return item;
		}

		/// <summary>
		/// Returns the object at the bottom of the ArrayListSlim without removing it.
		/// </summary>
		/// <returns>The object at the bottom of the ArrayListSlim.</returns>
		public T StackPeek()
		{
			T item;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					item = this.internalArray.StackPeek();
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				item = this.internalArray.StackPeek();
			}
			return item;
		}

		/// <summary>
		/// Removes and returns the object at the end of the ArrayListSlim.
		/// </summary>
		/// <returns>The object removed from the end of the ArrayListSlim.</returns>
		public T Pop()
		{
			T item;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// The top item is read first so the Removing handler can see it before
					// removal. StackPeek re-enters the held write lock as a read.
					item = this.StackPeek();
					if (Removing != null)
					{
						CancelEventArgs<T> e = new CancelEventArgs<T>(item);
						e.Cancel = false;
						Removing(this, e);
						if (e.Cancel)
						{
							// A cancelled pop returns default(T) and raises no after-events, the
							// same as Dequeue.
							return default(T);
						}
					}
					item = this.internalArray.Pop();
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				item = this.StackPeek();
				if (Removing != null)
				{
					CancelEventArgs<T> e = new CancelEventArgs<T>(item);
					e.Cancel = false;
					Removing(this, e);
					if (e.Cancel)
					{
						return default(T);
					}
				}
				item = this.internalArray.Pop();
			}
			if (Removed != null)
			{
				Removed(this, new EventArgs<T>(item));
			}
			if (CountChanged != null)
			{
				CountChanged(this, new EventArgs<int>(Count));
			}
			return item;
		}

		/// <summary>
		/// Inserts an object at the top of the ArrayListSlim.
		/// </summary>
		/// <param name="obj">The object to push onto the ArrayListSlim. </param>
		public void Push(T obj)
		{
			if (Inserting != null)
			{
				CancelEventArgs<T> e = new CancelEventArgs<T>(obj);
				e.Cancel = false;
				Inserting(this, e);
				if (e.Cancel)
				{
					return;
				}
			}
			if (this.LockEnabled)
			{
				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					this.internalArray.Push(obj);
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				this.internalArray.Push(obj);
			}
			if (Inserted != null)
			{
				Inserted(this, new EventArgs<T>(obj));
			}
			if (CountChanged != null)
			{
				// Push raises the same events as Add, with Inserted and then CountChanged after
				// the lock is released.
				CountChanged(this, new EventArgs<int>(Count));
			}
		}

		/// <summary>
		/// Searches for the specified object and returns the zero-based index of the first occurrence within the ArrayListSlim.
		/// </summary>
		/// <param name="obj">The object to locate in the ArrayListSlim.The value can be null.</param>
		/// <param name="comparer">comporer used to sort elements in the ArrayListSlim.</param>
		/// <returns>The zero-based index of the first occurrence of value within the ArrayListSlim, if found; otherwise, -1.</returns>
		public int Search(T obj, IComparer<T> comparer)
		{
			int index = -1;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					index = this.internalArray.Search(obj, new Comparer<T>(comparer));
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				index = this.internalArray.Search(obj, new Comparer<T>(comparer));
			}
			return index;
		}

		/// <summary>
		/// Searches for the specified object and returns the zero-based index of the first occurrence within the ArrayListSlim.
		/// </summary>
		/// <param name="obj">The object to locate in the ArrayListSlim.The value can be null.</param>
		/// <returns>The zero-based index of the first occurrence of obj within the ArrayListSlim, if found; otherwise, -1.</returns>
		public int Search(T obj)
		{
			int index = -1;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					index = this.internalArray.Search(obj);
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				index = this.internalArray.Search(obj);
			}
			return index;
		}

		/// <summary>
		/// This returns the result of the inner BinarySearch under a read lock. The list should be
		/// sorted by the default ordering of T for the result to be meaningful.
		/// </summary>
		public int BinarySearch(T value)
		{
			int index = -1;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					index = this.internalArray.BinarySearch(value);
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				index = this.internalArray.BinarySearch(value);
			}
			return index;
		}

		/// <summary>
		/// uses a binary search algorithm to locate a specific element in the sorted  ArrayListSlim 
		/// </summary>
		/// <param name="value"></param>
		/// <param name="comparer">comporer used to sort elements in the ArrayListSlim.</param>
		/// <returns></returns>
		public int BinarySearch(T value, IComparer<T> comparer)
		{
			int index = -1;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// The list must be sorted by this comparer, or the returned index is not
					// meaningful.
					index = this.internalArray.BinarySearch(value, new Comparer<T>(comparer));
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				index = this.internalArray.BinarySearch(value, new Comparer<T>(comparer));
			}
			return index;
		}

		/// <summary>
		/// uses a binary search algorithm to locate a specific element in the sorted section of the ArrayListSlim.
		/// </summary>
		/// <param name="index">index Starting index of the range to search. </param>
		/// <param name="count">Length of the range to search.</param>
		/// <param name="value">The object to search for. The value can be null for reference types.</param>
		/// <param name="comparer">comporer used to sort elements in the ArrayListSlim.</param>
		/// <returns></returns>
		public  int BinarySearch(int index, int count, T value, IComparer<T> comparer)
		{
			int index2 = -1;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// Only the range from index to index plus count needs to be sorted for this
					// search.
					index2 = this.internalArray.BinarySearch(index, count, value, new Comparer<T>(comparer));
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				index2 = this.internalArray.BinarySearch(index, count, value, new Comparer<T>(comparer));
			}
			return index2;
		}

		/// <summary>
		/// Adds the elements of the specified collection to the end of the ArrayListSlim.
		/// </summary>
		/// <param name="c">The collection whose elements should be added to the end of the ArrayListSlim.</param>
		public void AddRange(ICollection<T> c)
		{
			// Items are added one by one through Add, so each one takes the lock separately and
			// raises its own events. Another thread can interleave between them.
			foreach (T obj in c)
			{
				Add(obj);
			}
		}

		/// <summary>
		/// Adds the elements of the ICollection to the end of the ArrayListSlim.
		/// </summary>
		/// <param name="c">The ICollection whose elements should be added to the end of the ArrayListSlim.</param>
		public void AddRange(ICollection c)
		{
			// Each element is cast to T. A mismatched element throws InvalidCastException, and a
			// null element throws when T is a value type. Items added before the failure stay in
			// the list.
			foreach (object obj in c)
			{
				Add((T)obj);
			}
		}

		/// <summary>
		/// Copies the elements of the ArrayListSlim to an Array, starting at a particular Array index.
		/// </summary>
		/// <param name="array">The one-dimensional Array 	that is the destination of the elements copied from  ArrayListSlim. </param>
		public void CopyTo(T[] array)
		{
			CopyTo(array, 0);
		}

		/// <summary>
		/// Returns an enumerator that iterates through a portion of the ArrayListSlim.
		/// </summary>
		/// <param name="index">The zero-based starting index of the ArrayListSlim section that the enumerator should refer to.</param>
		/// <param name="count">The number of elements in the ArrayListSlim section that the enumerator should refer to.</param>
		/// <returns></returns>
		public IEnumerator<T> GetEnumerator(int index, int count)
		{
			// The index and count are passed straight to the enumerator, which restricts iteration
			// to that section.
			return new ArrayListSlimEnumerator<T>(this, index, count);
		}

		/// <summary>
		/// Determines the index of a specific item in the ArrayListSlim.
		/// </summary>
		/// <param name="value">The object to locate in the ArrayListSlim.</param>
		/// <param name="startIndex">The starting index of the search. 0 (zero) is valid in an empty list.</param>
		/// <returns>The index of item if found in the list; otherwise, -1.</returns>
		public int IndexOf(T value, int startIndex)
		{
			int index = -1;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					index = this.internalArray.IndexOf(value, startIndex);
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				index = this.internalArray.IndexOf(value, startIndex);
			}
			return index;
		}

		/// <summary>
		/// Determines the index of a specific item in the ArrayListSlim.
		/// </summary>
		/// <param name="value">The object to locate in the ArrayListSlim.</param>
		/// <param name="startIndex">The starting index of the search. 0 (zero) is valid in an empty list.</param>
		/// <param name="count">Number of elements in the section to search. </param>
		/// <returns>The index of item if found in the list; otherwise, -1.</returns>
		public int IndexOf(T value, int startIndex, int count)
		{
			int index = -1;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					index = this.internalArray.IndexOf(value, startIndex, count);
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				index = this.internalArray.IndexOf(value, startIndex, count);
			}
			return index;
		}

		/// <summary>
		/// Inserts the elements of a collection into the ArrayListSlim at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the new elements should be inserted.</param>
		/// <param name="c">The collection whose elements should be inserted into the ArrayListSlim.</param>
		public void InsertRange(int index, ICollection<T> c)
		{
			int position = index;

			if (this.LockEnabled)
			{
				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// The write lock is held for the whole loop, so another thread cannot
					// interleave items into the inserted block. Each Insert still raises Inserting
					// and Inserted individually, and here they do so while the outer lock is held.
					foreach (T item in c)
					{
						this.Insert(position, item);
						// The position advances after each item so the collection keeps its own
						// order. For example, inserting [a,b] at index 2 puts a at 2 and b at 3.
						position++;
					}
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				foreach (T item in c)
				{
					this.Insert(position, item);
					position++;
				}
			}
		}

		/// <summary>
		/// Determines the index of a specific item in the ArrayListSlim.
		/// </summary>
		/// <param name="value">The object to locate in the ArrayListSlim. The value can be null.</param>
		/// <returns>The index of item if found in the list; otherwise, -1.</returns>
		public int LastIndexOf(T value)
		{
			int index = -1;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					index = this.internalArray.LastIndexOf(value);
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				index = this.internalArray.LastIndexOf(value);
			}
			return index;
		}

		/// <summary>
		/// Determines the index of a specific item in the ArrayListSlim.
		/// </summary>
		/// <param name="value">The object to locate in the ArrayListSlim. The value can be null .</param>
		/// <param name="startIndex">The starting index of the backward search.</param>
		/// <returns>The index of item if found in the list; otherwise, -1.</returns>
		public int LastIndexOf(T value, int startIndex)
		{
			int index = -1;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					index = this.internalArray.LastIndexOf(value, startIndex);
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				index = this.internalArray.LastIndexOf(value, startIndex);
			}
			return index;
		}

		/// <summary>
		/// Determines the index of a specific item in the ArrayListSlim.
		/// </summary>
		/// <param name="value">The object to locate in the ArrayListSlim. The value can be null .</param>
		/// <param name="startIndex">The starting index of the backward search</param>
		/// <param name="count">Number of elements in the section to search. </param>
		/// <returns>The index of item if found in the list; otherwise, -1.</returns>
		public  int LastIndexOf(T value, int startIndex, int count)
		{
			int index = -1;
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					index = this.internalArray.LastIndexOf(value, startIndex, count);
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				index = this.internalArray.LastIndexOf(value, startIndex, count);
			}
			return index;
		}

		/// <summary>
		/// Removes a range of elements from the ArrayListSlim.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range of elements to remove.</param>
		/// <param name="count">The number of elements to remove.</param>
		public void RemoveRange(int index, int count)
		{
			if (this.LockEnabled)
			{
				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// The same index is removed count times because each removal shifts the
					// following items left. For example, RemoveRange(1,2) on [a,b,c,d] removes b,
					// then c, leaving [a,d]. Every removal raises its own Removing and Removed
					// events.
					for (int i = 0; i < count; i++)
					{
						RemoveAt(index);
					}
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Reverses the order of the elements in the ArrayListSlim.
		/// </summary>
		public void Reverse()
		{
			if (this.LockEnabled)
			{
				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					this.internalArray.Reverse();
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				this.internalArray.Reverse();
			}
		}

		/// <summary>
		/// Reverses the order of the elements in the specified range.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range to reverse.</param>
		/// <param name="count">The number of elements in the range to reverse.</param>
		public void Reverse(int index, int count)
		{
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					this.internalArray.Reverse(index, count);
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				this.internalArray.Reverse(index, count);
			}
		}

		/// <summary>
		/// Sorts the elements in the ArrayListSlim.
		/// </summary>
		public void Sort()
		{
			if (this.LockEnabled)
			{
				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					this.internalArray.Sort();
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				this.internalArray.Sort();
			}
		}

		/// <summary>
		/// Sorts the elements in the ArrayListSlim.
		/// </summary>
		/// <param name="comparer">The IComparer implementation to use when comparing elements.</param>
		public void Sort(IComparer<T> comparer)
		{
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					this.internalArray.Sort(new Comparer<T>(comparer));
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				this.internalArray.Sort(new Comparer<T>(comparer));
			}
		}

		/// <summary>
		/// Sorts the elements in a range of elements in the ArrayListSlim.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range to sort.</param>
		/// <param name="count">The number of elements in the range to sort.</param>
		/// <param name="comparer">The IComparer implementation to use when comparing elements.</param>
		public void Sort(int index, int count, IComparer<T> comparer)
		{
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterWriteLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					this.internalArray.Sort(index, count, new Comparer<T>(comparer));
				}
				finally
				{
					ArrayLock.ExitWriteLock();
				}
			}
			else
			{
				this.internalArray.Sort(index, count, new Comparer<T>(comparer));
			}
		}

		/// <summary>
		/// Searches for an element that matches the conditions defined by the specified predicate and returns all ocurrressions.
		/// </summary>
		/// <param name="obj">The object to locate in the ArrayListSlim.The value can be null.</param>		
		/// <returns>The ArrayListSlim of zero-based index of the first occurrence of value within the entire ArrayListSlim.</returns>
		public ArrayListSlim<int> SearchAll(T obj)
		{
			ArrayListSlim<int> list = new ArrayListSlim<int>();
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// The result is a new, separate ArrayListSlim with its own lock. It is filled
					// while this list's read lock is held, and its Add calls take only the new
					// list's lock.
					list.AddRange(this.internalArray.SearchAll(obj));
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				list.AddRange(this.internalArray.SearchAll(obj));
			}
			return list;
		}

		/// <summary>
		/// Searches for an element that matches the conditions defined by the specified predicate and returns all ocurrressions.
		/// </summary>
		/// <param name="obj">The object to locate in the ArrayListSlim.The value can be null.</param>
		/// <param name="comparer">comporer used to sort elements in the ArrayListSlim.</param>
		/// <returns>The ArrayListSlim of zero-based index of the first occurrence of value within the entire ArrayListSlim</returns>
		public ArrayListSlim<int> SearchAll(T obj, IComparer<T> comparer)
		{
			ArrayListSlim<int> list = new ArrayListSlim<int>();
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// The IComparer<T> is wrapped in Comparer<T> before it is passed to the inner
					// list, as in the other comparer overloads.
					list.AddRange(this.internalArray.SearchAll(obj, new Comparer<T>(comparer)));
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				list.AddRange(this.internalArray.SearchAll(obj, new Comparer<T>(comparer)));
			}
			return list;
		}

		/// <summary>
		/// uses a binary search algorithm to locate all specific element in the sorted  ArrayListSlim 
		/// </summary>
		/// <param name="value">The object to search for. The value can be null.</param>
		/// <returns>The ArrayListSlim of zero-based index of the found values within the entire ArrayListSlim. The value can be null.</returns>
		public ArrayListSlim<int> BinarySearchAll(T value)
		{
			ArrayListSlim<int> list = new ArrayListSlim<int>();
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// A binary search only gives meaningful results when the list is sorted by the
					// default ordering of T.
					list.AddRange(this.internalArray.BinarySearchAll(value));
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				list.AddRange(this.internalArray.BinarySearchAll(value));
			}
			return list;
		}

		/// <summary>
		/// uses a binary search algorithm to locate all specific element in the sorted  ArrayListSlim 
		/// </summary>
		/// <param name="value">The object to search for. The value can be null.</param>
		/// <param name="comparer"> comporer used to sort elements in the ArrayListSlim.</param>
		/// <returns>The ArrayListSlim of zero-based index of the found values within the entire ArrayListSlim. The value can be null.</returns>
		public ArrayListSlim<int> BinarySearchAll(T value, IComparer<T> comparer)
		{
			ArrayListSlim<int> list = new ArrayListSlim<int>();
			if (this.LockEnabled)
			{

				if (!ArrayLock.TryEnterReadLock(MillisecondsTimeout))
				{
					throw new System.TimeoutException(TimeoutMsg);
				}
				try
				{
					// The list must be sorted by the same comparer for the binary search to find
					// every match.
					list.AddRange(this.internalArray.BinarySearchAll(value, new Comparer<T>(comparer)));
				}
				finally
				{
					ArrayLock.ExitReadLock();
				}
			}
			else
			{
				list.AddRange(this.internalArray.BinarySearchAll(value, new Comparer<T>(comparer)));
			}
			return list;
		}
		#endregion

		public override string ToString()
		{
			// This reads Count, so with LockEnabled it takes the read lock and can throw
			// TimeoutException.
			return string.Format("Count = {0}", Count);
		}


		public void Dispose()
		{
			// The lock is set to null after disposal, so calling Dispose twice does nothing. With
			// LockEnabled still true, the locked members need the lock and cannot be used
			// afterwards.
			if (arrayLock != null)
			{
				arrayLock.Dispose();
				arrayLock = null;
			}
		}
	}
}

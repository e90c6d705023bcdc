using System;

namespace HelperLibrary
{
	/// <summary>
	/// Provides data for events that contain tag.
	/// </summary>
	public class EventArgs<T> : EventArgs
	{
		public EventArgs()
		{
		}
		public EventArgs(T tag)
		{
			this.Tag = tag;
		}
		private T tag;

		/// <summary>
		/// Gets or sets tag.
		/// </summary>
		public T Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Creates a new instance of the <see cref="EventArgs&lt;T&gt;"/> class with the specified tag.
		/// </summary>
		public static EventArgs<T> Create(T tag)
		{
			// Same result as new EventArgs<T>(tag).
			return
				new EventArgs<T>()
				{
					Tag = tag
				};
		}
	}


	/// <summary>
	/// Provides data for events that contain tag and data.
	/// </summary>
	public class EventArgs<TData, TTag> : EventArgs
	{
		/// <summary>
		/// Leaves Data and Tag at their type defaults.
		/// </summary>
		public EventArgs()
		{
		}
		public EventArgs(TData data, TTag tag)
		{
			this.Data = data;
			this.Tag = tag;
		}
		private TTag tag;
		private TData data;

		/// <summary>
		/// Gets or sets data.
		/// </summary>
		public TData Data
		{
			get { return data; }
			set { data = value; }
		}

		/// <summary>
		/// Gets or sets tag.
		/// </summary>
		public TTag Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Creates a new instance of the <see cref="EventArgs&lt;TData, TTag&gt;"/> class with the specified data and tag.
		/// </summary>
		public static EventArgs<TData, TTag> Create(TData data, TTag tag)
		{
			// Same result as new EventArgs<TData, TTag>(data, tag).
			return
				new EventArgs<TData, TTag>()
				{
					Data = data,
					Tag = tag
				};
		}
	}

	/// <summary>
	/// Provides data for events that contain new and old value.
	/// </summary>
	public class ValueEventArgs<T> : EventArgs
	{
		public ValueEventArgs()
		{
		}
		/// <summary>
		/// The old value comes first; swapping the arguments silently reverses the reported change.
		/// </summary>
		public ValueEventArgs(T oldValue, T newValue)
		{
			NewValue = newValue;
			OldValue = oldValue;
		}
		private T oldValue;
		private T newValue;

		/// <summary>
		/// Gets or sets the new value.
		/// </summary>
		public T NewValue
		{
			get { return newValue; }
			set { newValue = value; }
		}

		/// <summary>
		/// Gets or sets the old value.
		/// </summary>
		public T OldValue
		{
			get { return oldValue; }
			set { oldValue = value; }
		}
	}
}

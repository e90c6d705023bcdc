/*
 * Cancelable event arguments for a proposed value change, carrying the old and new value so a
 * handler can inspect the change and set Cancel to reject it.
 */
using System.ComponentModel;

namespace HelperLibrary
{
    public class CancelValueEventArgs<T> : CancelEventArgs
    {
        T oldValue;
        T newValue;

        public CancelValueEventArgs()
        {
        }

        public CancelValueEventArgs(T oldValue, T newValue, bool cancel) : base(cancel)
        {
            this.NewValue = newValue;
            this.OldValue = oldValue;
        }

        /// <summary>
        /// Starts with Cancel false, so the change goes ahead unless a handler cancels it.
        /// </summary>
        public CancelValueEventArgs(T oldValue, T newValue)
            : this(oldValue, newValue, false)
        {

        }

        public T NewValue
        {
            get { return newValue; }
            set { newValue = value; }
        }

        public T OldValue
        {
            get { return oldValue; }
            set { oldValue = value; }
        }
    }
}

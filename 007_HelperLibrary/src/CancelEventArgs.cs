/*
 * Generic variants of the standard cancelable event arguments that carry a caller-defined Tag, or
 * a Data value plus a Tag, next to the inherited Cancel flag; handlers read the payload and set
 * Cancel to veto the action.
 */
namespace HelperLibrary
{
    public class CancelEventArgs<TTag> : System.ComponentModel.CancelEventArgs
    {
        private TTag _Tag;

        /// <summary>
        /// Leaves Tag at default(TTag) and Cancel false.
        /// </summary>
        public CancelEventArgs()
        {
        }

        public CancelEventArgs(TTag tag)
        {
            this.Tag = tag;
        }

        public CancelEventArgs(TTag tag, bool cancel)
        {
            this.Tag = tag;
            this.Cancel = cancel;
        }




        public TTag Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }
    }

    public class CancelEventArgs<TData, TTag> : System.ComponentModel.CancelEventArgs
    {
        private TData _Data;
        private TTag _Tag;

        public CancelEventArgs()
        {
        }

        public CancelEventArgs(TData data, TTag tag)
        {
            this.Data = data;
            this.Tag = tag;
        }

        /// <summary>
        /// Chains to the two-argument constructor, so Data and Tag are set before Cancel.
        /// </summary>
        public CancelEventArgs(TData data, TTag tag, bool cancel)
            : this(data, tag)
        {
            this.Cancel = cancel;
        }


        public TData Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        public TTag Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }
    }
}

using System;
using System.Linq;
using System.Runtime.Serialization;

namespace HelperLibrary
{
    /// <summary>
    /// Signals that something has expired; Tag can carry whatever object expired, for the handler
    /// to use.
    /// </summary>
    [Serializable()]
    public class ExpiredException : Exception
    {
        /// <summary>
        /// Tag is a plain field and the serialization constructor does not restore it, so it is
        /// lost across serialization.
        /// </summary>
        public object Tag;

        public ExpiredException() : base() { }
        public ExpiredException(string message) : base(message) { }
        public ExpiredException(string message, System.Exception inner) : base(message, inner) { }
        /// <summary>
        /// This is the only constructor that sets Tag.
        /// </summary>
        public ExpiredException(string message, System.Exception inner, object tag) : base(message, inner) { Tag = tag; }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client.
        protected ExpiredException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }


}

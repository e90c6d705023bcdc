using System;
using System.Linq;
using System.Runtime.Serialization;

namespace HelperLibrary
{
    /// <summary>
    /// Marks an operation stopped by request rather than by failure, so callers can tell the two
    /// apart.
    /// </summary>
    [Serializable()]
    public class CanceledException : Exception
    {
        /// <summary>
        /// The three standard constructors keep the usual exception shape for throw and wrap sites.
        /// </summary>
        public CanceledException() : base() { }
        public CanceledException(string message) : base(message) { }
        public CanceledException(string message, System.Exception inner) : base(message, inner) { }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client.
        protected CanceledException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }


}

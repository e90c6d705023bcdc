/*
 * Exception type that adds no fields of its own, offering the usual message and inner-exception
 * constructors plus the protected constructor used for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace JalvoBex
{
    [Serializable]
    public class NonEmailedException : Exception
    {
        public NonEmailedException() : base() { }

        public NonEmailedException(string message) : base(message) { }

        public NonEmailedException(string message, System.Exception inner) : base(message, inner) { }

        protected NonEmailedException(System.Runtime.Serialization.SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

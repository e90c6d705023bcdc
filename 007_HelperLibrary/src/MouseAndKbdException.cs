/*
 * Exception type that MouseAndKbdHook wraps around failures in starting, stopping or monitoring
 * input, usually with the underlying error as InnerException.
 */
using System;

namespace HelperLibrary
{
    /// <summary>
    /// An exception of the Mouse And Kbd Monitor
    /// </summary>
    [Serializable]
    public class MouseAndKbdException : Exception
    {
        public MouseAndKbdException()
        {
        }

        public MouseAndKbdException(string message) : base(message)
        {
        }

        public MouseAndKbdException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor that lets the exception be rebuilt when deserialized.
        /// </summary>
        protected MouseAndKbdException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        { }
    }
}

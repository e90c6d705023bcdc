/*
 * Adds a COM exception type whose constructors mirror those of COMException, plus overloads that
 * set the HRESULT error code together with a message and, optionally, an inner exception.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

namespace HelperLibrary
{
    [Serializable()]
    public class COMExtException : COMException
    {
        public COMExtException() : base() { }
        public COMExtException(string message) : base(message) { }
        public COMExtException(string message, System.Exception inner) : base(message, inner) { }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client.
        protected COMExtException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        public COMExtException(string message, int errorCode) : base(message, errorCode) { }
        /// <summary>
        /// COMException has no constructor that takes a message, an inner exception and a code
        /// together, so the code is assigned to HResult after the base call.
        /// </summary>
        public COMExtException(string message, int errorCode, System.Exception inner) : base(message, inner) { HResult = errorCode; }
    }


}

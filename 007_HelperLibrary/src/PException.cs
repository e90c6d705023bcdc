/*
 * Adds helpers that walk an exception and its InnerException chain, outermost first, to find the
 * first one of a given type.
 */
using System;

namespace HelperLibrary
{
    [Serializable]
    public class PException : Exception
    {
        public PException() { }
        
        public PException(string message) : base(message) { }
        
        public PException(string message, Exception inner) : base(message, inner) { }
        
        protected PException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
        
        /// <summary>
        /// Returns ex itself when nothing in the chain matches, so the result is null only when ex
        /// is null.
        /// </summary>
        public static Exception GetFirstOccurenceOfExceptionSafe<T>(Exception ex)
        {            
            Exception result = GetFirstOccurenceOfException<T>(ex) as Exception;
            if (result != null)
            {
                return result;
            }
            return ex;
        }

        /// <summary>
        /// Example: if ex wraps an IOException that wraps another exception, asking for IOException
        /// returns the middle one; with no match, or a null ex, the result is default(T).
        /// </summary>
        public static T GetFirstOccurenceOfException<T>(Exception ex)
        {
            if (ex == null)
            {
                return default(T);
            }
                        
            if (ex is T)
            {
                return (T)(object)ex;
            }

            if (ex.InnerException != null)
            {
                return GetFirstOccurenceOfException<T>(ex.InnerException);
            }

            return default(T);
        }
    }
}

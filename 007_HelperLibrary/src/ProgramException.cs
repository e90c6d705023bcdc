using System;

namespace HelperLibrary
{
    /// <summary>
    /// Message and inner exception are kept in these fields rather than passed to Exception, and
    /// the members below read them.
    /// </summary>
    public class ProgramException : Exception
    {
        protected string message;
        protected Exception innerException;

        public ProgramException()
        {
        }

        public ProgramException(string message)
        {
            this.message = message;
        }

        public ProgramException(string message, Exception innerException)
        {
            this.message = message;
            this.innerException = innerException;
        }     
        
        /// <summary>
        /// Declared without override, so code holding an Exception reference sees the base
        /// InnerException, which these constructors never set.
        /// </summary>
        public Exception InnerException
        {
            get
            {
 	            return innerException;
            }
        }  
    
        public override string Message
        {
            get
            {
                return message;
            }
        }       
    }
}

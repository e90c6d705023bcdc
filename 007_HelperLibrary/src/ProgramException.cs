using System;

namespace HelperLibrary
{
    /// <summary>
    /// Message and inner exception are kept in these fields, and the members below read them. The
    /// inner exception is passed to Exception as well, so the chain stays whole through an
    /// Exception reference.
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

        public ProgramException(string message, Exception innerException) : base(message, innerException)
        {
            this.message = message;
            this.innerException = innerException;
        }     
        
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

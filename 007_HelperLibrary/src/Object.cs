using System;

namespace HelperLibrary
{
    /// <summary>
    /// Wrapper object added to better support parameters (params in VB.NET) and for compatibility with ref parameters in Visual Basic because the 'as' 
    /// and 'is' keywords function differently among different data types.
    ///</summary>
    public class Object<T>
    {
        /// <summary>
        /// A public field, so it can be passed by ref. MouseAndKbdHook also uses the wrapper
        /// instance as a lock object.
        /// </summary>
        public T Data;

        public Object()
        {
        }

        public Object(T data)
        {
            Data = data;
        }
    }
}

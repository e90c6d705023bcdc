using System;

namespace HelperLibrary.Attributes
{
    /// <summary>
    /// Ignore Equality Attribute.
    /// Properties with this attribute will be excluded when using ToString() to convert an object to a string.
    /// </summary>
    public class IgnoreEqualityAttribute : System.Attribute
    {
        /// <summary>
        /// Ignore Equality Attribute constructor
        /// </summary>
        public IgnoreEqualityAttribute() {}
    }
}

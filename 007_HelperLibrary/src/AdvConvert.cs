using System;
using System.Globalization;

namespace HelperLibrary
{
    /// <summary>
    /// Conversions with the lenient rules of TypeConverter
    /// </summary>
    public static class AdvConvert
    {
        /// <summary>
        /// Takes a bool, a number (0 is false) or "true"/"false"; null and DBNull give false.
        /// </summary>
        public static bool ToBoolean(object value)
        {
            if (value is bool b)
                return b;
            return TypeConverter<bool>.Deserialize(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}

using System.Collections.Generic;

namespace HelperLibrary
{
    public static class EnumerableEx
    {
        /// <summary>
        /// The values joined by separator, e.g. "3,7" for [3, 7].
        /// </summary>
        public static string ToString(this IEnumerable<int> values, string separator)
        {
            return string.Join(separator, values);
        }
    }
}

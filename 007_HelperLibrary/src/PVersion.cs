using System.Collections.Generic;

namespace HelperLibrary
{
    /// <summary>
    /// A version as its numeric parts in order, e.g. major, minor, revision.
    /// </summary>
    public class PVersion : List<int>
    {
        public override string ToString()
        {
            return string.Join(".", this);
        }
    }
}

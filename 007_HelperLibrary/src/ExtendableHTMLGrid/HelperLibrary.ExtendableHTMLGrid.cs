/*
 * Contract for grid content: an integer Id plus a string-to-string Contents dictionary.
 */
using System.Collections.Generic;

namespace HelperLibrary.ExtendableHTMLGrid
{
    public interface IExtendableHTMLContent
    {
        int Id { get; set; }
        Dictionary<string, string> Contents { get; set; }
    }
}

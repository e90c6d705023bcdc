/*
 * Plain content item for the HTML grid: an integer Id and a text map, created empty, that adapters
 * read by field name.
 */
using System.Collections.Generic;



namespace HelperLibrary.ExtendableHTMLGrid
{
    public class CommonHTMLContent: IExtendableHTMLContent
    {
        public CommonHTMLContent() 
        {
            this.Contents = new Dictionary<string, string>();
        }

        public virtual int Id { get; set; }

        public virtual Dictionary<string, string> Contents { get; set; }
    }
}

using System.Web;

namespace HelperLibrary.ExtendableHTMLGrid
{
    public class CommonHTMLAdapter : ExtendableHTMLAdapter
    {

        string adapterItemBase = "<div class=\"extHAdapterWrapper\" onclick=\"itemClick(this)\" data-id=\"{0}\"{1}>{2}</div>";

        public CommonHTMLAdapter(string adapterLayout) : base(adapterLayout)
        {
            // Parse static layout at the object instantitation
            this.ParseLayout(this.adapterLayout);
        }

        public override string GetView(IExtendableHTMLContent content)
        {
            CommonHTMLContent c = (CommonHTMLContent)content;

            // Build the basic string
            string adapterView = this.BuildFormattedAdapter(c);
            string clientSideFields, attributes;
            clientSideFields = this.BuildItemAttributes(content);
            // If there are any component's attribute that need to be sent to the client side, 
            // append them at the end of the main tag
            attributes = "";
            if (!string.IsNullOrEmpty(clientSideFields))
            {
                // The attribute text is already HTML-encoded data-* attributes, each with its
                // leading space.
                attributes = clientSideFields;
            }
            // return the updated adapter container with attributes and the formatted adapter
            return string.Format(adapterItemBase, c.Id, attributes, adapterView);
        }
    }
}

using System;
using System.Web;

namespace HelperLibrary.ExtendableHTMLGrid
{
    // Generic statis layout pattern used by all terminals
    public class StatusBoardHTMLAdapter : ExtendableHTMLAdapter
    {
        /// <summary>
        /// {0} fills both data-id and data-user with the user sys id.
        /// </summary>
        string adapterItemBase = "<div class=\"extHAdapterWrapper\" onclick=\"userClick(this)\" data-id=\"{0}\" data-user=\"{0}\" data-group=\"{1}\" data-userid=\"{2}\" data-usertype=\"{3}\"{4}>{5}</div>";

        string waitTimeWrapper = "<div class=\"wTimeWrapper\" data-waitstart=\"{0}\" data-waitend=\"{1}\">{2}</div>";

        public StatusBoardHTMLAdapter(string adapterLayout) : base(adapterLayout)
        {
            // Add in the hard list of parsed fields that are handled by the component
            // instead of the content's dictionary.
            this.systemFields.Add("SYS_WAITTIME");

            // Parse static layout at the object instantitation
            this.ParseLayout(this.adapterLayout);
        }
        #region adapterItem Field Order
        // 0 - SYS ID OF THE ADAPTER. (Generic)
        // 1 - GROUP SYS OF THE ADAPTER. (Generic)
        // 2 - NON-SYS ID OF THE ADAPTER. (Generic)
        // 3 - USER TYPE OF THE ADAPTER. (Generic)
        // 4 - API FIELD ATTRIBUTTES
        // 5 - FORMATTED CONTENT
        #endregion
        public override string GetView(IExtendableHTMLContent content)
        {
            StatusBoardHTMLContent c = (StatusBoardHTMLContent)content;

            // Build the basic string
            string adapterView = this.BuildFormattedAdapter(c);
            string clientSideFields, attributes;
            clientSideFields = this.BuildItemAttributes(content);
            // If there are any component's attribute that need to be sent to the client side, 
            // append them at the end of the main tag
            attributes = "";
            if (!string.IsNullOrEmpty(clientSideFields))
            {
                attributes = clientSideFields;
            }
            // return the updated adapter container with attributes and the formatted adapter
            return string.Format(adapterItemBase, c.UserSys, HttpUtility.HtmlEncode(c.Groups), HttpUtility.HtmlEncode(c.UserID), c.UserType, attributes, adapterView);

        }

        /// <summary>
        /// SYS_WAITTIME renders the time since WaitTimeStart, up to WaitTimeEnd or to now when no
        /// end is set.
        /// </summary>
        protected override string OnProcessingSystemData(string identifier, IExtendableHTMLContent content)
        {
            StatusBoardHTMLContent t = (StatusBoardHTMLContent)content;
            if (identifier == "SYS_WAITTIME")
            {
                DateTime end, start;
                string cWaitTime = "";
                if (!String.IsNullOrEmpty(t.WaitTimeStart))
                {
                    // Parse uses the current culture and throws on text it cannot read, which
                    // stops this item's rendering.
                    start = DateTime.Parse(t.WaitTimeStart);
                    end = DateTime.Now;
                    if (!String.IsNullOrEmpty(t.WaitTimeEnd))
                    {
                        end = DateTime.Parse(t.WaitTimeEnd);
                    }
                    TimeSpan dif = end.Subtract(start);
                    // Hours are total hours, so waits past a day keep counting: 26 h 5 min 3 s
                    // gives "26:05:03".
                    cWaitTime = String.Format("{0:00}:{1:00}:{2:00}", (int)dif.TotalHours, dif.Minutes, dif.Seconds);
                }
                return string.Format(waitTimeWrapper, HttpUtility.HtmlEncode(t.WaitTimeStart), HttpUtility.HtmlEncode(t.WaitTimeEnd), cWaitTime);
            }
            return base.OnProcessingSystemData(identifier, content);
        }
    }

}

/*
 * Renders a sequence of content items as HTML by calling the configured adapter's GetView for each
 * item and joining the results inside a div with id extHGrid. BindGridData wraps that fragment in
 * a full page and remembers the data. GetPartialUpdate returns only the fragment.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web;

namespace HelperLibrary.ExtendableHTMLGrid
{
    public class ExtendableHTMLGrid
    {
        protected string gridLayout;
        protected string stylesheet;
        protected string codeBehind;
        protected IEnumerable<IExtendableHTMLContent> gridData;
        private ExtendableHTMLAdapter gridAdapter;

        public int Id { get; set; }
        public string BoardResourceURL { get; set; }
        public string GridLayout { get { return gridLayout; } set { gridLayout = value; } }
        public IEnumerable<IExtendableHTMLContent> GridData { get { return gridData; } set { gridData = value; } }
        public ExtendableHTMLAdapter GridAdapter { get { return gridAdapter; } set { gridAdapter = value; } }
        public string Stylesheet { get { return stylesheet; } set { stylesheet = value; } }
        public string CodeBehind { get { return codeBehind; } set { codeBehind = value; } }

        protected string internalHTMLDoc = "<html><head><meta http-equiv=\"X-UA-Compatible\" content=\"IE=10\" ><style>{0}</style></head><body onclick=\"onBackgroundClick()\">{1}<script type=\"text/javascript\">{2}</script><div id=\"extGFooter\"></div></body></html>";

        public virtual string BindGridData(IEnumerable<IExtendableHTMLContent> htmlContent)
        {
            GridData = htmlContent;
            // The format slots are {0} stylesheet, {1} grid fragment, {2} codeBehind and {3}
            // BoardResourceURL. The built-in page uses only the first three. Literal braces in a
            // custom GridLayout must be doubled for string.Format.
            return string.Format((string.IsNullOrEmpty(GridLayout)) ? internalHTMLDoc : gridLayout, stylesheet, GenerateGrid(htmlContent), codeBehind, BoardResourceURL);
        }

        public virtual string GetPartialUpdate(IEnumerable<IExtendableHTMLContent> htmlContent)
        {
            return GenerateGrid(htmlContent);
        }

        protected string GenerateGrid(IEnumerable<IExtendableHTMLContent> content)
        {
            string gridLayout = @"<div id=""extHGrid"">{0}</div>";
            string gridContent = "";

            // If the grid adapter wasn't set, return
            // an invalid message
            if (gridAdapter == null)
            {
                // With no adapter the items are never read, and a placeholder message is returned
                // inside the same div.
                return string.Format(gridLayout, "Invalid Grid, Adapter is unset");
            }

            // content must not be null; an empty sequence yields an empty div.
            foreach (IExtendableHTMLContent item in content)
            {
                gridContent += gridAdapter.GetView(item);
            }

            return string.Format(gridLayout, gridContent);
        }
    }
}

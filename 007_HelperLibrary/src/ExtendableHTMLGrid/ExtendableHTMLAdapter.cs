using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;

namespace HelperLibrary.ExtendableHTMLGrid
{
    /// <summary>
    /// Base for turning one content item into HTML from a layout with "{$Name}" placeholders, which
    /// are filled from the content dictionary or from adapter system fields.
    /// </summary>
    public abstract class ExtendableHTMLAdapter
    {
        // Starting identifier for the parsing function
        protected const string FIELD_LEFT = "{$";
        // Ending identifier for the parsing function
        protected const char FIELD_RIGHT = '}';

        // Parsed fields, this array is a list of all fields in the order they appear in the layout
        // It alternates between layout items and the adapter's properties.
        // This array's items represents the parsed layout. Every time any field need to be
        // refreshed, only the property fields are replaced and the parsed fields join in the build
        // process to build a new formatted adapter.
        protected string[] explodedLayout;
        // Static layout defined at the adapter's instantiation.
        protected string adapterLayout;

        // Fields that are going to be passed to the client side mapped as id : value[s]
        public List<string> ClientSideFields { get; protected set; }

        protected List<string> systemFields = new List<string>();

        public ExtendableHTMLAdapter(string adapterLayout)
        {
            this.adapterLayout = adapterLayout;
            this.ClientSideFields = new List<string>();
        }

        public abstract string GetView(IExtendableHTMLContent content);

        /// <summary>
        /// Splits the layout into static text and "{$Name}" markers kept with their braces. For
        /// "a{$X}b" the result is "a", "{$X}", "b".
        /// </summary>
        protected void ParseLayout(string layout)
        {
            List<string> explodedLayout = new List<string>();

            // Iterative parse function to return the fields
            // in a special format.
            char clearChar = '\0';
            int charStart = 0;
            for (int i = charStart; i < layout.Length; i++)
            {
                // If a field marker was found, parse the field
                if (clearChar == '{')
                {
                    if (layout[i] == '$')
                    {
                        // Add the previous static content, if any
                        explodedLayout.Add(layout.Substring(charStart, i - charStart - 1));
                        i++;

                        int markerStart = i;

                        // Read the field until the field marker end
                        while (i < layout.Length && layout[i] != FIELD_RIGHT) i++;

                        // Update the start char pointer
                        charStart = i + 1;

                        int markerEnd = i;

                        // If it was the last field
                        if (markerEnd + 1 >= layout.Length)
                        {
                            // Add the field into the exploded layout and exit the loop
                            explodedLayout.Add(layout.Substring(markerStart - 2, layout.Length - markerStart + 2));
                            break;
                        }
                        // If there are other chars, include the field name into the exploded layout
                        string layoutValue = layout.Substring(markerStart - 2, markerEnd - markerStart + 3);

                        // And add this value into the layout
                        explodedLayout.Add(layoutValue);

                        // Increment the char at the end of the special char (overpassing '}' already added)
                        if (i < layout.Length - 1)
                        {
                            i++;
                            clearChar = layout[i];
                        }
                    }

                    // Tracks the previous character so the next pass can spot "{$".
                    clearChar = layout[i];
                }
                else
                {
                    // Save the previous char to get in the process in the next loop
                    clearChar = layout[i];
                }
            }
            // Add the last part of the string
            explodedLayout.Add(layout.Substring(charStart, layout.Length - charStart));

            // Update the exploded layout of this object with the parsed string
            this.explodedLayout = explodedLayout.ToArray();
            explodedLayout = null;
        }

        /// <summary>
        /// BuildFormattedAdapter
        /// 
        /// Parse propertiesMap to get the adapter and build a new component view.
        /// </summary>
        /// <returns></returns>
        protected string BuildFormattedAdapter(IExtendableHTMLContent content)
        {
            StringBuilder sbuffer = new StringBuilder(512);

            // Loop the expoded fields
            for (int i = 0; i < this.explodedLayout.Length; i++)
            {
                // If nonempty, build the adapter with the next property
                // check if the item is a special field by searching the field marker
                // property markers are particular fields that marks a 
                // property value. If a value is found the propertiesMap is 
                // then consulted (using the field name without the field markers) 
                // to get the value associated to it
                if (this.explodedLayout[i].StartsWith(FIELD_LEFT))
                {
                    // Drops the leading "{$" and the trailing '}'; "{$Name}" gives "Name".
                    string fieldName = this.explodedLayout[i].Substring(2, this.explodedLayout[i].Length - 3);
                    // Get the property item value
                    string propertyValue = null;
                    // Check if the property is mapped into the flat propertyMap
                    propertyValue = OnProcessingData(fieldName, content);
                    if (!string.IsNullOrEmpty(propertyValue))
                    {
                        // Content values are text, system fields provide their own markup
                        if (content.Contents.Keys.Contains(fieldName))
                            sbuffer.Append(HttpUtility.HtmlEncode(propertyValue));
                        else
                            sbuffer.Append(propertyValue);
                    }
                }
                else
                {
                    sbuffer.Append(this.explodedLayout[i]);
                }
            }

            return sbuffer.ToString();
        }

        /// <summary>
        /// Content keys win over system fields of the same name; an unknown name gives an empty
        /// string, so its marker renders as nothing.
        /// </summary>
        protected string OnProcessingData(string identifier, IExtendableHTMLContent content)
        {
            if (content.Contents.Keys.Contains(identifier))
            {
                return content.Contents[identifier];
            }
            else if (systemFields.Contains(identifier))
            {
                return OnProcessingSystemData(identifier, content);
            }

            return string.Empty;
        }

        protected virtual string OnProcessingSystemData(string identifier, IExtendableHTMLContent content)
        {
            return string.Empty;
        }

        protected virtual string BuildItemAttributes(IExtendableHTMLContent content)
        {
            StringBuilder sbuffer = new StringBuilder();

            foreach (string cField in this.ClientSideFields)
            {
                if (!string.IsNullOrEmpty(cField))
                {
                    // Get the field value from the properties map
                    string cPropertyValue = this.OnProcessingData(cField, content);
                    // Check if the value exists and append it to the attribute string
                    string attribute = BuildItemAttribute(cField, cPropertyValue);
                    if (!string.IsNullOrEmpty(attribute))
                    {
                        sbuffer.Append(attribute);
                    }
                }
            }
            // Return the stringBuilder string with the formatted attributes
            return sbuffer.ToString();
        }

        /// <summary>
        /// Spaces in the name become hyphens, so "Wait Time" becomes data-Wait-Time; an empty value
        /// gives no attribute at all.
        /// </summary>
        protected virtual string BuildItemAttribute(string identifier, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                string result = string.Format(" data-{0}=\"{1}\"", HttpUtility.HtmlEncode(identifier.Replace(" ", "-")), HttpUtility.HtmlEncode(value));
                return result;
            }
            return null;
        }
    }
}

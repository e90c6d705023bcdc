/*
 * Design-time support for a tree-list control in the Windows Forms designer. It provides a node
 * collection editor and type converters that turn columns, nodes and their collections into
 * property-grid text, and into constructor calls for designer code serialization. The editor keeps
 * the form it builds so that EditValue can tell whether that form is already showing, and repaint
 * the owning TreeListView if so. New nodes and the text in the editor's list both come from the
 * node's first cell caption. Conversions the converters do not handle go to
 * ExpandableObjectConverter.
 */
using System;
using System.Web;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;

namespace HelperLibrary.TreeList
{
    #region NodeCollectionEditor class
    public class NodeCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// Set by CreateCollectionForm. It is null until the designer first builds the form, and
        /// then holds the most recently built one.
        /// </summary>
        CollectionForm m_collactionForm;
        public NodeCollectionEditor(Type type) : base(type)
        {

        }

        protected override CollectionForm CreateCollectionForm()
        {
            m_collactionForm = base.CreateCollectionForm();
            return m_collactionForm;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The control is repainted after the base edit only while the previously built form is
            // visible. A call made before any form exists, or while the form is hidden, goes
            // straight to the base editor.
            if ((m_collactionForm != null) && (m_collactionForm.Visible))
            {
                object objValue = base.EditValue(context, provider, value);
                // Context is the editor's current descriptor context, and Instance is the
                // component that owns the property. An owner that is not a TreeListView simply
                // skips the repaint.
                TreeListView treeListView = Context.Instance as TreeListView;
                if (treeListView != null)
                {
                    treeListView.Invalidate();
                }
                return objValue;
            }
            else
            {
                return base.EditValue(context, provider, value);
            }
        }

        protected override bool CanSelectMultipleInstances()
        {
            // Allows only one item at a time to be selected in the editor's list.
            return false;
        }

        protected override Type CreateCollectionItemType()
        {
            return base.CreateCollectionItemType();
        }

        protected override object CreateInstance(Type itemType)
        {
            // Context.Instance must be a TreeListView here, since its Nodes count is read
            // directly. The name follows the top-level node count: with 3 nodes, the new one is
            // named "Node_3".
            int count = (Context.Instance as TreeListView).Nodes.Count;
            return new Node("Node_" + count.ToString());
        }

        protected override string GetDisplayText(object value)
        {
            Node node = (Node)value;
            // The list shows the first cell's caption, and a null caption shows as an empty entry.
            if (node[0].Caption != null)
            {
                return Convert.ToString(node[0].Caption);
            }
            else
            {
                return string.Empty;
            }
        }
    }
    #endregion
    #region Converters
    #region ColumnConverter class
    public class ColumnConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if ((destType == typeof(InstanceDescriptor)) || (destType == typeof(TreeListColumn)))
            {
                return true;
            }

            return base.CanConvertTo(context, destType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo info, object value, System.Type destType)
        {
            if (destType == typeof(string))
            {
                TreeListColumn column = (TreeListColumn)value;
                // Produces the display text as caption and then field name, for example "First
                // Name, FirstName".
                return string.Format("{0}, {1}", column.Caption, column.Fieldname);
            }

            if ((destType == typeof(InstanceDescriptor)) && (value is TreeListColumn))
            {
                TreeListColumn column = (TreeListColumn)value;
                // Serialization emits a call to the (string, string) constructor with Fieldname
                // first and Caption second, which is the reverse of the display order. Passing
                // false marks the description as incomplete, so the serializer also writes the
                // column's other properties.
                return new InstanceDescriptor(typeof(TreeListColumn).GetConstructor(new Type[] { typeof(string), typeof(string) }), new object[] { column.Fieldname, column.Caption }, false);
            }

            return base.ConvertTo(context, info, value, destType);
        }
    }
    #endregion

    #region NodeConverter class
    public class NodeConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if ((destType == typeof(string)) || (destType == typeof(Node)) || (destType == typeof(InstanceDescriptor)))
            {
                return true;
            }
            return base.CanConvertTo(context, destType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo info, object value, System.Type destType)
        {
            if (destType == typeof(string))
            {
                Node node = value as Node;
                // Values that are not Node fall through to base conversion instead of being cast.
                if (node != null)
                {
                    string val = Convert.ToString(node[0].Caption);
                    return (val == null) ? string.Empty : val;
                }
                return base.ConvertTo(context, info, value, destType);
            }
            if ((destType == typeof(InstanceDescriptor)) && (value is Node))
            {
                Node node = (Node)value;
                // A node is serialized as a call to its single-string constructor with the first
                // cell's caption. Passing false lets the serializer also write the node's
                // remaining properties.
                return new InstanceDescriptor(typeof(Node).GetConstructor(new Type[] { typeof(string) }), new object[] { node[0].Caption }, false);
            }
            return base.ConvertTo(context, info, value, destType);
        }
    }
    #endregion

    #region ColumnsTypeConverter class
    public class ColumnsTypeConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(TreeListColumnCollection) || destinationType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The property grid shows this fixed placeholder instead of listing the columns.
                // All other conversions are handled by the base expandable converter.
                return "(Columns Collection)";
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
    #endregion
    #region NodesTypeConverter class
    public class NodesTypeConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(NodeCollection) || destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The same placeholder approach as for columns: the nodes collection displays as
                // fixed text, and every other target type goes to the base converter.
                return "(Nodes Collection)";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

    #endregion
    #endregion
    }
}

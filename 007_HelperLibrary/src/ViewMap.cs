/*
 * Keeps child views in one panel under keys and shows only the selected one. AddView registers and
 * hides each view, while SelectView, or setting CurKey, hides the others and shows the match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace  HelperLibrary
{
    public class ViewMap : System.Windows.Forms.Panel
    {
        #region Contructors and Overridables

        public ViewMap()
            : base()
        {
        }

        #endregion


        public void AddView(object key, Control view)
        {
            view.Dock = DockStyle.Fill;
            view.Visible = false;

            // A Form must stop being top-level before it can be added as a child control, and
            // removing its border lets it fill the panel like any other view.
            Form view2 = view as Form;
            if (view2 != null)
            {
                view2.TopLevel = false;
                view2.FormBorderStyle = FormBorderStyle.None;
            }          

            // Adding again under the same key replaces the map entry, and the earlier control
            // is taken out of Controls unless another key still maps to it.
            Control earlier;
            m_views.TryGetValue(key, out earlier);
            m_views[key] = view;
            if (earlier != null && earlier != view && !m_views.ContainsValue(earlier))
            {
                this.Controls.Remove(earlier);
            }

            if (!(this.Controls.Contains(view)))
            {
                this.Controls.Add(view);
            }
        }

        public Control GetView(object key)
        {
            // Dictionary keys cannot be null, so a null key is answered here instead of letting
            // the lookup throw.
            if (key == null)
            {
                return null;
            }

            if (m_views.ContainsKey(key))
            {
                return (Control)m_views[key];
            }
            else
            {
                return null;
            }
        }

        public object CurKey
        {
            get
            {
                return m_curKey;
            }
            set
            {
               SelectView(value);
            }
        }
                
        /// <summary>
        /// A null or unknown key hides every view and still becomes CurKey.
        /// </summary>
        public void SelectView(object key)
        {
            Control oldview = GetView(key);

            // Hide every view except the selected one.
            foreach (Control view in m_views.Values)
            {
                if ((Object)oldview != (Object)view)
                {
                    view.Hide();
                }
            }

            if (oldview != null)
            {
                oldview.Show();
            }

            m_curKey = key;
        }
        
        /// <summary>
        /// Holds the last key passed to SelectView, even one with no view.
        /// </summary>
        private object m_curKey = null;
        private Dictionary<object, Control> m_views = new Dictionary<object, Control>();

    }
}

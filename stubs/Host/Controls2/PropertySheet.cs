// Stand-in for the host application's property sheet and its pages (Controls2).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Controls2
{
    public interface IPropertyPage
    {
        string Title { get; }
        Control Control { get; }
        void Apply();
    }

    /// <summary>A dialog of property pages, one tab each, with OK, Cancel and Apply.</summary>
    public class PropertySheet : Form
    {
        private readonly List<IPropertyPage> m_pages = new List<IPropertyPage>();
        private readonly TabControl m_tabs = new TabControl();

        public PropertySheet()
        {
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Button apply = new Button { Text = "Apply", Dock = DockStyle.Bottom };
            apply.Click += delegate { OnApply(); };
            ok.Click += delegate { OnApply(); };
            m_tabs.Dock = DockStyle.Fill;
            Controls.Add(m_tabs);
            Controls.Add(apply);
            Controls.Add(cancel);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public IPropertyPage[] Pages { get { return m_pages.ToArray(); } }

        public void AddRange(IPropertyPage[] pages)
        {
            foreach (IPropertyPage page in pages)
            {
                m_pages.Add(page);
                TabPage tab = new TabPage(page.Title);
                page.Control.Dock = DockStyle.Fill;
                tab.Controls.Add(page.Control);
                m_tabs.TabPages.Add(tab);
            }
        }

        protected virtual void OnApply()
        {
            foreach (IPropertyPage page in m_pages)
                page.Apply();
        }
    }

    /// <summary>
    /// A page of check boxes, one for each settable bool setting that the host's own classes declare
    /// on the target; Apply writes the checks to the target, then calls applied (when given).
    /// </summary>
    public class DisplayPropertyPage : IPropertyPage
    {
        private readonly object m_target;
        private readonly Action m_applied;
        private readonly PropertyInfo[] m_settings;
        private readonly CheckedListBox m_list = new CheckedListBox { CheckOnClick = true };

        public DisplayPropertyPage(string title, object target, Action applied)
        {
            Title = title;
            m_target = target;
            m_applied = applied;
            m_settings = target.GetType().GetProperties().Where(p => p.PropertyType == typeof(bool) && p.CanWrite
                && p.GetSetMethod() != null && p.DeclaringType.Assembly == typeof(DisplayPropertyPage).Assembly).ToArray();
            foreach (PropertyInfo setting in m_settings)
                m_list.Items.Add(setting.Name, (bool)setting.GetValue(target, null));
        }

        public string Title { get; private set; }
        public Control Control { get { return m_list; } }

        public void Apply()
        {
            for (int i = 0; i < m_settings.Length; i++)
                m_settings[i].SetValue(m_target, m_list.GetItemChecked(i), null);
            if (m_applied != null)
                m_applied();
        }
    }
}

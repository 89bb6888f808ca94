// Stand-in for the host application's property sheet and its pages (Controls2).
using System;
using System.Collections.Generic;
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
}

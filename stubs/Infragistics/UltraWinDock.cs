// Stand-in for the commercial dock manager (Infragistics UltraWinDock): keyed panes that each hold
// one control and can be closed, shown and activated; the pane whose control is entered is active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
    public class UltraDockManager
    {
        private readonly DockableControlPanesCollection m_panes = new DockableControlPanesCollection();

        public DockableControlPanesCollection ControlPanes { get { return m_panes; } }
        public DockableControlPane ActivePane { get; internal set; }

        /// <summary>Registers a control as a pane under the given key.</summary>
        public DockableControlPane Add(string key, Control control)
        {
            DockableControlPane pane = new DockableControlPane(this, key, control);
            m_panes.Add(pane);
            return pane;
        }
    }

    public class DockableControlPanesCollection : IEnumerable<DockableControlPane>
    {
        private readonly List<DockableControlPane> m_panes = new List<DockableControlPane>();
        public int Count { get { return m_panes.Count; } }
        public bool Exists(string key) { return m_panes.Exists(p => p.Key == key); }
        public DockableControlPane this[string key]
        {
            get
            {
                DockableControlPane pane = m_panes.Find(p => p.Key == key);
                if (pane == null) throw new ArgumentException("Key not found: " + key);
                return pane;
            }
        }
        internal void Add(DockableControlPane pane) { m_panes.Add(pane); }
        public IEnumerator<DockableControlPane> GetEnumerator() { return m_panes.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_panes.GetEnumerator(); }
    }

    public class DockableControlPane
    {
        private readonly UltraDockManager m_manager;
        private bool m_closed;

        internal DockableControlPane(UltraDockManager manager, string key, Control control)
        {
            m_manager = manager;
            Key = key;
            Control = control;
            // The pane whose control the user enters becomes the active pane.
            control.Enter += delegate { m_manager.ActivePane = this; };
        }

        public string Key { get; private set; }
        public Control Control { get; private set; }

        /// <summary>A closed pane hides its control; opening it shows the control again.</summary>
        public bool Closed
        {
            get { return m_closed; }
            set
            {
                m_closed = value;
                Control.Visible = !value;
                if (value && m_manager.ActivePane == this)
                    m_manager.ActivePane = null;
            }
        }

        /// <summary>Opens the pane and makes it the manager's active pane.</summary>
        public void Activate()
        {
            Closed = false;
            m_manager.ActivePane = this;
        }
    }
}

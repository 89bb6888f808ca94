// Stand-in for the host application's toolbars manager (Toolbar): the toolbars of each pane, by
// pane key ("Main" for the main window) and toolbar id.
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
    public class ToolbarsManagerBase : IToolbarsManager
    {
        private readonly Dictionary<string, List<IToolbar>> m_toolbars = new Dictionary<string, List<IToolbar>>();

        /// <summary>Registers a toolbar of a pane.</summary>
        public IToolbar Add(string paneKey, string id)
        {
            List<IToolbar> list;
            if (!m_toolbars.TryGetValue(paneKey, out list))
                m_toolbars.Add(paneKey, list = new List<IToolbar>());
            IToolbar toolbar = new ToolbarItem(id);
            list.Add(toolbar);
            return toolbar;
        }

        public string[] GetToolbarIds(string paneKey)
        {
            List<IToolbar> list;
            if (!m_toolbars.TryGetValue(paneKey, out list))
                return new string[0];
            return list.ConvertAll(t => t.Id).ToArray();
        }

        /// <summary>Null for an unknown pane key or toolbar id.</summary>
        public IToolbar GetToolbar(string paneKey, string id)
        {
            List<IToolbar> list;
            if (!m_toolbars.TryGetValue(paneKey, out list))
                return null;
            return list.Find(t => t.Id == id);
        }

        private sealed class ToolbarItem : System.MarshalByRefObject, IToolbar
        {
            internal ToolbarItem(string id) { Id = id; Visible = true; }
            public string Id { get; private set; }
            public bool Visible { get; set; }
        }
    }
}

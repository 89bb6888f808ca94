// Stand-in for the host application's main window: the pane layout (which panes are open and which
// is maximized).
using System;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm
{
    public partial class MainForm
    {
        public string MaximizedPane { get; private set; }

        public void LayoutPanes(int pattern)
        {
            HostLog.Write("LayoutPanes " + pattern);
        }

        public void MaximizePane(string key)
        {
            MaximizedPane = key;
        }

        /// <summary>Opens the analysis panes and closes the method panes.</summary>
        public void ResetLayout()
        {
            MaximizedPane = null;
            foreach (DockableControlPane pane in DockManager.ControlPanes)
                pane.Closed = pane.Key.StartsWith("Method", StringComparison.Ordinal);
        }

        public void SaveLayout(Stream stream)
        {
        }

        public void LoadLayout(Stream stream)
        {
        }
    }
}

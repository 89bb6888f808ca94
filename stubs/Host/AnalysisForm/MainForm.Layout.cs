// Stand-in for the host application's main window: the pane layout (which panes are open and which
// is maximized).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Infragistics.Win.UltraWinDock;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm
{
    public partial class MainForm
    {
        public string MaximizedPane { get; private set; }

        public void LayoutPanes(int pattern)
        {
            HostLog.Write("MainForm.LayoutPanes " + pattern);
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

        /// <summary>Writes the maximized pane key (an empty line for none), then the key of each closed pane.</summary>
        public void SaveLayout(Stream stream)
        {
            using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8, 1024, true))
            {
                writer.WriteLine(MaximizedPane);
                foreach (DockableControlPane pane in DockManager.ControlPanes)
                {
                    if (pane.Closed)
                        writer.WriteLine(pane.Key);
                }
            }
        }

        /// <summary>Reads back what SaveLayout wrote: the panes listed are closed, the others open.</summary>
        public void LoadLayout(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8, true, 1024, true))
            {
                string maximized = reader.ReadLine();
                MaximizedPane = string.IsNullOrEmpty(maximized) ? null : maximized;
                List<string> closed = new List<string>();
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                    closed.Add(line);
                foreach (DockableControlPane pane in DockManager.ControlPanes)
                    pane.Closed = closed.Contains(pane.Key);
            }
        }
    }
}

// Stand-in for the host application's metrics plot pane (MetricsPlot): series of worktable columns
// plotted in the active pane.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.MetricsPlot
{
    public class PlotData
    {
        private static readonly Color[] s_colors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple };
        private readonly List<KeyValuePair<string, Color>> m_series = new List<KeyValuePair<string, Color>>();

        public PlotData() { AutoScale = true; }
        public bool AutoScale { get; set; }
        public void AutoScaleX() { HostLog.Write("MetricsPlot.AutoScaleX"); }
        public void AutoScaleY() { HostLog.Write("MetricsPlot.AutoScaleY"); }
        public void Clear() { m_series.Clear(); }
        public void AddSeries(string column, Color color) { m_series.Add(new KeyValuePair<string, Color>(column, color)); }
        public Color NextColor { get { return s_colors[m_series.Count % s_colors.Length]; } }
        public int SeriesCount { get { return m_series.Count; } }
    }

    public class PlotControl : Agilent.MassSpectrometry.GUI.Plot.PlotControl
    {
        private readonly PlotData m_data = new PlotData();

        public PlotControl(IPlottableGrid plottableGrid)
        {
            PlottableGrid = plottableGrid;
        }

        /// <summary>The data of the active (first) pane.</summary>
        public PlotData GetActivePaneData() { return Panes.Count == 0 ? null : m_data; }

        /// <summary>The grid whose columns are plotted: the worktable's.</summary>
        public IPlottableGrid PlottableGrid { get; private set; }
    }

    public class MetricsPlotControl : UserControl
    {
        private readonly PlotControl m_plotControl;

        public MetricsPlotControl(IPlottableGrid plottableGrid)
        {
            m_plotControl = new PlotControl(plottableGrid) { Name = "MetricsPlot" };
            m_plotControl.SetLayout("MetricsPlot");
            m_plotControl.Dock = DockStyle.Fill;
            Controls.Add(m_plotControl);
        }

        public PlotControl PlotControl { get { return m_plotControl; } }
    }
}

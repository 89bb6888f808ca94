// Stand-in for the host application's plot library (GUI.Plot): a plot control laid out as a grid of
// panes that draws itself for export, and the data-analysis types that plots and commands share.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Controls2;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public enum DataUnit { Minutes, Seconds, ScanNumber }

    public interface IRange
    {
        double Start { get; }
        double End { get; }
    }

    /// <summary>A component found by deconvolution.</summary>
    public class Component
    {
        public Component(string name) { Name = name; }
        public string Name { get; private set; }
    }
}

namespace Agilent.MassSpectrometry.DataAnalysis.ApplicationCommand
{
    public class ApplicationCommandException : Exception
    {
        public ApplicationCommandException(string message) : base(message) { }
    }
}

namespace Agilent.MassSpectrometry.GUI.Plot
{
    public class Pane
    {
        public Pane(string title) { Title = title; }
        public string Title { get; private set; }
        public bool Selected { get; set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }

        /// <summary>Draws the pane's frame and title into the given rectangle.</summary>
        public void DrawTo(Graphics g, int x, int y, int width, int height)
        {
            g.FillRectangle(Brushes.White, x, y, width, height);
            g.DrawRectangle(Pens.Black, x, y, width - 1, height - 1);
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
                g.DrawString(Title, font, Brushes.Black, x + 2, y + 2);
        }
    }

    public class PaneCollection : IEnumerable<Pane>
    {
        private readonly List<Pane> m_panes = new List<Pane>();
        public int RowCount { get; internal set; }
        public int ColumnCount { get; internal set; }
        public int Count { get { return m_panes.Count; } }
        public Pane this[int index] { get { return m_panes[index]; } }
        internal void Clear() { m_panes.Clear(); }
        internal void Add(Pane pane) { m_panes.Add(pane); }
        public IEnumerator<Pane> GetEnumerator() { return m_panes.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_panes.GetEnumerator(); }
    }

    public class PlotControl : Control
    {
        private readonly PaneCollection m_panes = new PaneCollection();

        public PlotControl()
        {
            Size = new Size(400, 300);
            SetLayout("Plot");
        }

        public PaneCollection Panes { get { return m_panes; } }

        /// <summary>Lays the plot out as one column of panes, one for each title, the first one selected.</summary>
        public void SetLayout(params string[] titles)
        {
            m_panes.Clear();
            m_panes.ColumnCount = titles.Length == 0 ? 0 : 1;
            m_panes.RowCount = titles.Length;
            foreach (string title in titles)
                m_panes.Add(new Pane(title));
            if (m_panes.Count > 0)
                m_panes[0].Selected = true;
            OnResize(EventArgs.Empty);
            Invalidate();
        }

        /// <summary>A click selects the pane under the pointer.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            for (int i = 0; i < m_panes.Count; i++)
            {
                Pane pane = m_panes[i];
                int x = (i % m_panes.ColumnCount) * pane.Width, y = (i / m_panes.ColumnCount) * pane.Height;
                pane.Selected = e.X >= x && e.X < x + pane.Width && e.Y >= y && e.Y < y + pane.Height;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawPageTo(e.Graphics, ClientRectangle);
        }

        public IPropertyPage[] CreatePropertyPages()
        {
            return new IPropertyPage[] { new DisplayPropertyPage("Display", this, null) };
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            foreach (Pane pane in m_panes)
            {
                pane.Width = ClientSize.Width / Math.Max(1, m_panes.ColumnCount);
                pane.Height = ClientSize.Height / Math.Max(1, m_panes.RowCount);
            }
        }

        public Pane GetSelectedPane()
        {
            foreach (Pane pane in m_panes)
                if (pane.Selected) return pane;
            return null;
        }

        /// <summary>Draws every pane, laid out in its row and column, into the bounds.</summary>
        public void DrawPageTo(Graphics g, Rectangle bounds)
        {
            int rows = Math.Max(1, m_panes.RowCount), columns = Math.Max(1, m_panes.ColumnCount);
            int width = bounds.Width / columns, height = bounds.Height / rows;
            for (int i = 0; i < m_panes.Count; i++)
                m_panes[i].DrawTo(g, bounds.X + (i % columns) * width, bounds.Y + (i / columns) * height, width, height);
        }
    }

    public static class PlotUtils
    {
        public static void PutPaneImageOnClipboard(Pane[] panes, DataObject data)
        {
            Agilent.MassSpectrometry.DataAnalysis.Quantitative.HostLog.Write("PlotUtils.PutPaneImageOnClipboard " + panes.Length);
        }
    }
}

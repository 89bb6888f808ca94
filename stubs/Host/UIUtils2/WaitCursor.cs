// Stand-in for the host application's wait cursor of a control (UIUtils2).
using System;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils2
{
    /// <summary>Shows the wait cursor over a control until disposed.</summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly Control m_control;
        private readonly Cursor m_previous;

        public WaitCursor(Control control)
        {
            m_control = control;
            m_previous = control.Cursor;
            control.Cursor = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            m_control.Cursor = m_previous;
        }
    }
}

// Stand-in for the commercial status-bar control (Infragistics UltraWinStatusBar).
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinStatusBar
{
    public class UltraStatusBar : Control
    {
        public UltraStatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 22;
        }
    }
}

// Stand-in for the host application's command progress dialog (Dialogs.ProgressDialog): runs a
// command while a plain progress form shows.
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Dialogs
{
    /// <summary>Runs a command while a progress form shows.</summary>
    public class ProgressDialog : Form
    {
        private ProgressDialog(string text)
        {
            Text = text;
            Size = new Size(300, 100);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Fill });
        }

        public static object Show(IWin32Window owner, PresentationState presentationState, AppCommandBase cmd)
        {
            using (ProgressDialog dialog = new ProgressDialog(cmd.ActionString))
            {
                dialog.Show(owner);
                dialog.Update();
                return presentationState.ExecuteCommand(cmd);
            }
        }
    }
}

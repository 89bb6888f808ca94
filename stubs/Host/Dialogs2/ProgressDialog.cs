// Stand-in for the host application's newer dialogs (Dialogs2): a progress form that runs its work
// in the background and closes when the work is done.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Dialogs2
{
    public class ProgressDialog : Form
    {
        private readonly ProgressBar m_bar = new ProgressBar { Dock = DockStyle.Bottom };
        private readonly Label m_label = new Label { Dock = DockStyle.Fill };
        private readonly BackgroundWorker m_worker = new BackgroundWorker { WorkerReportsProgress = true };

        public event DoWorkEventHandler DoWork;
        public event ProgressChangedEventHandler ProgressChanged;

        public ProgressDialog()
        {
            Size = new Size(320, 110);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(m_label);
            Controls.Add(m_bar);
            m_worker.DoWork += delegate(object sender, DoWorkEventArgs e) { if (DoWork != null) DoWork(this, e); };
            m_worker.ProgressChanged += delegate(object sender, ProgressChangedEventArgs e) { OnProgress(e); };
            m_worker.RunWorkerCompleted += delegate { Close(); };
        }

        public string Message { get { return m_label.Text; } set { m_label.Text = value; } }
        public int ProgressMaximum { get { return m_bar.Maximum; } set { m_bar.Maximum = value; } }
        public int ProgressStep { get { return m_bar.Step; } set { m_bar.Step = value; } }
        public int ProgressValue { get { return m_bar.Value; } set { m_bar.Value = value; } }

        public bool Marquee
        {
            get { return m_bar.Style == ProgressBarStyle.Marquee; }
            set { m_bar.Style = value ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks; }
        }

        public void ReportProgress(int percent, object userState)
        {
            if (m_worker.IsBusy)
                m_worker.ReportProgress(percent, userState);
            else
                OnProgress(new ProgressChangedEventArgs(percent, userState));
        }

        private void OnProgress(ProgressChangedEventArgs e)
        {
            ProgressValue = Math.Max(m_bar.Minimum, Math.Min(m_bar.Maximum, e.ProgressPercentage));
            if (ProgressChanged != null)
                ProgressChanged(this, e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            m_worker.RunWorkerAsync();
        }
    }
}

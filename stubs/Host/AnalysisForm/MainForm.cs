// Stand-in for the host application's main window (AnalysisForm.MainForm): a Form whose dock
// manager holds the pane controls under the keys the script wrappers use, with the status bar, the
// toolbars manager, the presentation state and the data navigator.
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.MethodSetup;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.MetricsPlot;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.SampleData;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm
{
    public partial class MainForm : Form
    {
        private readonly TableLayoutPanel m_layout = new TableLayoutPanel();

        public MainForm()
        {
            Text = "Quantitative Analysis";
            Size = new Size(1000, 700);
            PresentationState = new PresentationState(this);
            DataNavigator = new DataNavigator(PresentationState);
            DockManager = new UltraDockManager();
            ToolbarsManager = new ToolbarsManagerBase();
            StatusBar = new UltraStatusBar();

            WorktablePane = new Worktable(DataNavigator);
            CalCurvePane = new CalCurve(DataNavigator);
            ChromSpecPane = new ChromSpec(DataNavigator);
            MethodTablePane = new QuantMethodCtrl(PresentationState);
            MethodTasksPane = new MethodTasksControl();
            MethodErrorListPane = new MethodErrorListCtrl();
            SampleDataPane = new SampleDataControl(DataNavigator);
            MetricsPlotPane = new MetricsPlotControl(WorktablePane.GridControl);

            m_layout.Dock = DockStyle.Fill;
            m_layout.ColumnCount = 2;
            AddPane("WorktablePane", WorktablePane);
            AddPane("ChromSpecPane", ChromSpecPane);
            AddPane("CalCurvePane", CalCurvePane);
            AddPane("SampleDataPane", SampleDataPane);
            AddPane("MetricsPlotPane", MetricsPlotPane);
            AddPane("MethodTablePane", MethodTablePane);
            AddPane("MethodTasksPane", MethodTasksPane);
            AddPane("MethodErrorListPane", MethodErrorListPane);
            Controls.Add(m_layout);
            Controls.Add(StatusBar);

            ToolbarsManager.Add("Main", "Standard");
            ToolbarsManager.Add("Main", "Navigation");
            foreach (DockableControlPane pane in DockManager.ControlPanes)
                ToolbarsManager.Add(pane.Key, pane.Key.Replace("Pane", ""));
            ResetLayout();
            PresentationState.MethodEditingStarting += delegate { ShowMethodPanes(true); };
            PresentationState.MethodEditingEnding += delegate { ShowMethodPanes(false); };
        }

        /// <summary>The method table and tasks panes are open while a method is edited.</summary>
        private void ShowMethodPanes(bool show)
        {
            DockManager.ControlPanes["MethodTablePane"].Closed = !show;
            DockManager.ControlPanes["MethodTasksPane"].Closed = !show;
        }

        private void AddPane(string key, Control control)
        {
            control.Name = key;
            control.Dock = DockStyle.Fill;
            m_layout.Controls.Add(control);
            DockManager.Add(key, control);
        }

        public PresentationState PresentationState { get; private set; }
        public DataNavigator DataNavigator { get; private set; }
        public UltraDockManager DockManager { get; private set; }
        public ToolbarsManagerBase ToolbarsManager { get; private set; }
        public UltraStatusBar StatusBar { get; private set; }
        public Worktable WorktablePane { get; private set; }
        public CalCurve CalCurvePane { get; private set; }
        public ChromSpec ChromSpecPane { get; private set; }
        public QuantMethodCtrl MethodTablePane { get; private set; }
        public MethodTasksControl MethodTasksPane { get; private set; }
        public MethodErrorListCtrl MethodErrorListPane { get; private set; }
        public SampleDataControl SampleDataPane { get; private set; }
        public MetricsPlotControl MetricsPlotPane { get; private set; }

        public void ShowAboutBox()
        {
            using (Form about = new Form())
            {
                about.Text = "About";
                about.Size = new Size(300, 150);
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                about.Controls.Add(new Label { Text = Text, Dock = DockStyle.Fill });
                about.Controls.Add(ok);
                about.AcceptButton = ok;
                about.ShowDialog(this);
            }
        }
    }
}

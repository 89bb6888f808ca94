/*
 * Tests the host's scriptable dialogs, the main frame's toolbars, panes and layout, and its help
 * and status bar members. Dialog tests open the example batch and use Modal's callback to inspect
 * the form and press OK or Cancel. They then check that values are copied back from the form only
 * on OK. Pane and layout tests change the shared dock layout and always end with ResetLayout in a
 * finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Xunit;
using Dialogs = Agilent.MassSpectrometry.DataAnalysis.Quantitative.Dialogs;

[Collection("Host")]
public class FrameTests
{
    /// <summary>
    /// Every dock pane key. Each pane's toolbar id is its key without "Pane", for example
    /// "WorktablePane" gives "Worktable".
    /// </summary>
    private static readonly string[] s_paneKeys =
    {
        "WorktablePane", "ChromSpecPane", "CalCurvePane", "SampleDataPane", "MetricsPlotPane",
        "MethodTablePane", "MethodTasksPane", "MethodErrorListPane",
    };

    private readonly HostFixture m_host;

    public FrameTests(HostFixture host)
    {
        m_host = host;
    }

    /// <summary>
    /// Joins the given column of the selected rows, in selection order, with commas, and returns an
    /// empty string when nothing is selected.
    /// </summary>
    private static string Names(ISelectRowsDialog dialog, string column)
    {
        return string.Join(",", Enumerable.Range(0, dialog.SelectionCount).Select(i => dialog.GetSelectedRow(i)[column]));
    }

    [Fact]
    public void SelectRowsDialogReturnsTheSelectedRowsOnOkOnly()
    {
        m_host.OpenExampleBatch();
        ISelectRowsDialog dialog = m_host.UI.CreateSelectRowsDialog();
        dialog.Title = "Pick";
        dialog.LabelText = "Samples";
        dialog.HelpId = 7;
        dialog.AddColumn("SampleName", "Name");
        dialog.AddColumn("SampleAmount", "Amount", "0.00");
        // The row filter keeps samples with id above 1. Among them, only the QC sample is not of
        // type Sample, so it is the only initial selection.
        dialog.RowFilter = "SampleID > 1";
        dialog.InitialSelectionCondition = "SampleType <> 'Sample'";
        dialog.MultipleSelection = true;
        Assert.Equal(DialogResult.OK, m_host.Modal(() => dialog.ShowDialog(), form =>
        {
            Assert.Equal("Pick", form.Text);
            form.AcceptButton.PerformClick();
        }));
        Assert.Equal("QC 1", Names(dialog, "SampleName"));

        dialog.InitialSelectionCondition = "SampleID >= 2";
        m_host.Modal(() => dialog.ShowDialog(), form => form.AcceptButton.PerformClick());
        // With the looser condition both remaining rows are selected, in row order.
        Assert.Equal("QC 1,Sample A", Names(dialog, "SampleName"));

        dialog.MultipleSelection = false;
        m_host.Modal(() => dialog.ShowDialog(), form => form.AcceptButton.PerformClick());
        // In single-selection mode only the first matching row stays selected.
        Assert.Equal("QC 1", Names(dialog, "SampleName"));

        dialog.InitialSelectionCondition = null;
        m_host.Modal(() => dialog.ShowDialog(), form => form.AcceptButton.PerformClick());
        // With no condition nothing is preselected, so OK returns no rows.
        Assert.Equal(0, dialog.SelectionCount);

        dialog.InitialSelectionCondition = "SampleID = 3";
        // Cancel leaves no selection even though a row matches the condition.
        Assert.Equal(DialogResult.Cancel, m_host.Modal(() => dialog.ShowDialog(), form => form.CancelButton.PerformClick()));
        Assert.Equal(0, dialog.SelectionCount);
    }

    [Fact]
    public void SelectRowsDialogOnAMethodTableNeedsMethodEditing()
    {
        m_host.OpenExampleBatch();
        ISelectRowsDialog dialog = m_host.UI.CreateSelectRowsDialog();
        dialog.MethodTable = true;
        dialog.Table = "TargetCompound";
        dialog.AddColumn("CompoundName", "Name");
        dialog.InitialSelectionCondition = "CompoundName = 'Caffeine'";
        bool shown = false;
        // With no method open, the method-table dialog never shows a form and returns Cancel, as
        // the unset flag proves.
        Assert.Equal(DialogResult.Cancel, m_host.Modal(() => dialog.ShowDialog(), form => { shown = true; form.Close(); }));
        Assert.False(shown);
        m_host.Run(() => m_host.UI.ExecuteCommand(null, typeof(CmdOpenMethod), HostFixture.ExampleFolder, "Example.method.xml"));
        try
        {
            m_host.Modal(() => dialog.ShowDialog(), form => form.AcceptButton.PerformClick());
            Assert.Equal("0", Names(dialog, "SampleID"));
        }
        finally
        {
            // The method is closed even on failure so later tests see a batch without a method
            // open.
            m_host.Run(() => m_host.UI.ExecuteCommand(null, typeof(CmdCloseMethod)));
        }
    }

    [Fact]
    public void ShiftRetentionTimeDialogSeedsAndReadsBackOnOk()
    {
        m_host.OpenExampleBatch();
        IShiftRetentionTimeDialog dialog = m_host.UI.CreateShiftRetentionTimeDialog();
        // The values set before ShowDialog seed the form, and OK copies the edited values back.
        dialog.AbsoluteShift = 0.5f;
        dialog.RelativeShift = 40f;
        m_host.Modal(() => dialog.ShowDialog(), form =>
        {
            Dialogs.ShiftRetentionTimeDialog shift = (Dialogs.ShiftRetentionTimeDialog)form;
            Assert.Equal(0.5f, shift.AbsoluteShift);
            Assert.Equal(40f, shift.RelativeShift);
            shift.AbsoluteShift = 1.25f;
            shift.RelativeShift = 20f;
            form.AcceptButton.PerformClick();
        });
        // Cancel discards the 9 typed into the form, so the values from the first OK remain.
        m_host.Modal(() => dialog.ShowDialog(), form =>
        {
            ((Dialogs.ShiftRetentionTimeDialog)form).AbsoluteShift = 9f;
            form.CancelButton.PerformClick();
        });
        Assert.Equal(1.25f, dialog.AbsoluteShift);
        Assert.Equal(20f, dialog.RelativeShift);
    }

    [Fact]
    public void AverageQualifierRatiosDialogSeedsAndReadsBackOnOk()
    {
        m_host.OpenExampleBatch();
        IAverageQualifierRatiosDialog dialog = m_host.UI.CreateAverageQualifierRatiosDialog();
        // Calibrations start checked and QCs start unchecked because IncludesQCs was set false.
        dialog.IncludesQCs = false;
        m_host.Modal(() => dialog.ShowDialog(), form =>
        {
            Dialogs.AverageQualifierRatiosDialog average = (Dialogs.AverageQualifierRatiosDialog)form;
            Assert.True(average.CalsChecked);
            Assert.False(average.QCsChecked);
            average.CalsChecked = false;
            form.AcceptButton.PerformClick();
        });
        m_host.Modal(() => dialog.ShowDialog(), form =>
        {
            ((Dialogs.AverageQualifierRatiosDialog)form).QCsChecked = true;
            form.CancelButton.PerformClick();
        });
        // Only the OK that unchecked calibrations took effect. The QC check made before Cancel was
        // dropped.
        Assert.False(dialog.IncludesCalibrations);
        Assert.False(dialog.IncludesQCs);
    }

    [Fact]
    public void ToolbarsAreFoundByPaneAndId()
    {
        m_host.Run(() =>
        {
            IMainFrame frame = m_host.UI.MainFrame;
            // The main frame has two toolbars, and its Standard toolbar is the same object the
            // manager keeps under the "Main" key.
            Assert.Equal(new[] { "Standard", "Navigation" }, frame.GetToolbarIds());
            Assert.Equal("Navigation", frame.GetToolbar("Navigation").Id);
            Assert.Null(frame.GetToolbar("Nope"));
            Assert.Same(frame.GetToolbar("Standard"), m_host.UI.ToolbarsManager.GetToolbar("Main", "Standard"));
            foreach (string key in s_paneKeys)
            {
                IPane pane = m_host.UI.GetPane(key);
                string id = key.Replace("Pane", "");
                Assert.Equal(new[] { id }, pane.GetToolbarIds());
                // Each pane has just its own toolbar, registered under the pane's key, and cannot
                // see the main frame's toolbars.
                Assert.Same(m_host.UI.ToolbarsManager.GetToolbar(key, id), pane.GetToolbar(id));
                Assert.Null(pane.GetToolbar("Standard"));
            }
        });
    }

    [Fact]
    public void PanesShowHideAndActivate()
    {
        m_host.Run(() =>
        {
            IUIState ui = m_host.UI;
            Assert.Null(ui.GetPane("Nope"));
            try
            {
                foreach (string key in s_paneKeys)
                {
                    IPane pane = ui.GetPane(key);
                    // A hidden pane becomes visible again when activated, and it becomes the
                    // active pane.
                    pane.Visible = false;
                    Assert.False(pane.Visible);
                    pane.Activate();
                    Assert.True(pane.Visible);
                    Assert.Same(pane, ui.ActivePane);
                }
                // The last pane activated is hidden, which leaves no active pane.
                ui.GetPane("MethodErrorListPane").Visible = false;
                Assert.Null(ui.ActivePane);
                // The pane that the user clicks into becomes the active pane.
                m_host.Form.DockManager.ControlPanes["CalCurvePane"].Control.Select();
                Assert.Same(ui.GetPane("CalCurvePane"), ui.ActivePane);
            }
            finally
            {
                // ResetLayout puts the shared host's panes back even after a failure.
                ui.MainFrame.ResetLayout();
            }
        });
    }

    [Fact]
    public void LayoutIsSavedResetAndLoadedBack()
    {
        m_host.Run(() =>
        {
            IUIState ui = m_host.UI;
            IMainFrame frame = ui.MainFrame;
            try
            {
                ui.GetPane("CalCurvePane").Visible = false;
                ui.GetPane("MethodTablePane").Visible = true;
                frame.MaximizePane("ChromSpecPane");
                MemoryStream stream = new MemoryStream();
                // The saved layout holds pane visibility and the maximized pane.
                frame.SaveLayout(stream);

                frame.ResetLayout();
                // After a reset, every pane is visible except those whose key starts with
                // "Method", and none is maximized.
                Assert.Equal(s_paneKeys.Select(k => !k.StartsWith("Method")), s_paneKeys.Select(k => ui.GetPane(k).Visible));
                Assert.Null(m_host.Form.MaximizedPane);

                // Writing left the stream at its end, so it is rewound before the layout is read
                // back.
                stream.Position = 0;
                frame.LoadLayout(stream);
                Assert.False(ui.GetPane("CalCurvePane").Visible);
                Assert.True(ui.GetPane("MethodTablePane").Visible);
                // MethodTasksPane was hidden when the layout was saved, so loading hides it again
                // even though the reset had shown it.
                Assert.False(ui.GetPane("MethodTasksPane").Visible);
                Assert.True(ui.GetPane("WorktablePane").Visible);
                Assert.Equal("ChromSpecPane", m_host.Form.MaximizedPane);
            }
            finally
            {
                frame.ResetLayout();
            }
        });
    }

    [Fact]
    public void HelpLayoutPatternAndStatusBarReachTheHost()
    {
        string log = m_host.Run(() =>
        {
            // Console output is captured while the frame calls run and restored in finally, so
            // other tests keep the real console.
            TextWriter console = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                IMainFrame frame = m_host.UI.MainFrame;
                frame.Layout(3);
                frame.ShowHelpContents();
                frame.ShowHelpIndex();
                frame.ShowHelpSearch();
                frame.ShowHelpQuantitationDataSet();
            }
            finally
            {
                Console.SetOut(console);
            }
            IStatusBar bar = m_host.UI.StatusBar;
            // The status bar's Visible setting must reach the form's own status bar.
            bar.Visible = false;
            Assert.False(bar.Visible);
            bar.Visible = true;
            Assert.True(m_host.Form.StatusBar.Visible);
            return writer.ToString();
        });
        // Splitting on both '\n' and '\r' with empty entries removed gives one entry per line
        // whatever the line ending.
        Assert.Equal(new[] { "MainForm.LayoutPanes 3", "Help.Contents", "Help.Index", "Help.Search", "Help.QuantitationDataSet" },
            log.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Replace("[host] ", "")));
    }

    [Fact]
    public void BatchPropertiesAndOptionsDialogsShow()
    {
        m_host.OpenExampleBatch();
        Form shown = null;
        // Pressing OK on the batch properties dialog has to work against the open example batch.
        m_host.Modal(() => m_host.UI.MainFrame.ShowBatchPropertiesDialog(), form => { shown = form; form.AcceptButton.PerformClick(); });
        Assert.IsType<Dialogs.BatchAttributesDialog>(shown);
        m_host.Modal(() => m_host.UI.MainFrame.ShowOptionsDialog(), form => { shown = form; form.CancelButton.PerformClick(); });
        // The options dialog is checked by type name only.
        Assert.Equal("OptionsDialog", shown.GetType().Name);

        shown = null;
        // With no batch file in the context, the batch properties dialog shows nothing, so shown
        // stays null.
        m_host.Run(() => m_host.Form.PresentationState.Context.BatchFiles.Clear());
        m_host.Modal(() => m_host.UI.MainFrame.ShowBatchPropertiesDialog(), form => { shown = form; form.Close(); });
        Assert.Null(shown);
        // The example batch is reopened so later tests find the host as they expect.
        m_host.OpenExampleBatch();
    }
}

/*
 * Tests method editing: opening the example method through CmdOpenMethod switches IUIState into
 * editing, loads the method data set and enables the method table, the error list and the
 * select-rows dialog. WithMethod wraps most tests: it reopens the example batch, opens the method,
 * runs the job and always closes the method, so the shared host never stays in editing mode. The
 * class has no Dispose, so every test begins by reopening the batch itself. Select picks
 * method-table rows directly on the grid control, as a user would.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;
using Infragistics.Win.UltraWinGrid;
using Xunit;

[Collection("Host")]
public class MethodEditingTests
{
    private readonly HostFixture m_host;

    public MethodEditingTests(HostFixture host)
    {
        m_host = host;
    }

    private IUIState UI { get { return m_host.UI; } }

    /// <summary>Opens the example batch and method, runs the job on the UI thread, closes the method.</summary>
    private void WithMethod(Action job)
    {
        m_host.OpenExampleBatch();
        // Open and job are separate Run calls, so the finally below also closes the method when
        // the job fails.
        m_host.Run(() => UI.ExecuteCommand(null, typeof(CmdOpenMethod), HostFixture.ExampleFolder, "Example.method.xml"));
        try
        {
            m_host.Run(job);
        }
        finally
        {
            m_host.Run(() => UI.ExecuteCommand(null, typeof(CmdCloseMethod)));
        }
    }

    /// <summary>Selects grid rows of the method table as a user would.</summary>
    private UltraGridRow[] Select(string band, params int[] compoundIds)
    {
        // Rows are matched on CompoundID, stored as a boxed short, so the cast must be exactly
        // short to unbox. They are added to any selection already there, not used to replace it.
        UltraGrid grid = m_host.Form.MethodTablePane.GridControl;
        UltraGridRow[] rows = grid.DisplayLayout.Bands[band].Rows
            .Where(r => compoundIds.Contains((short)r.ListObject["CompoundID"])).ToArray();
        grid.Selected.Rows.AddRange(rows);
        return rows;
    }

    [Fact]
    public void OpeningAndClosingAMethodSwitchesEditingAndTheMethodData()
    {
        m_host.OpenExampleBatch();
        // With a batch open and no method, editing can start.
        m_host.Run(() => Assert.True(UI.CanEditMethod));
        WithMethod(() =>
        {
            Assert.True(UI.EditingMethod);
            // While a method is edited, another cannot be opened.
            Assert.False(UI.CanEditMethod);
            // Both the UI and the script side see the same loaded method: three compounds and
            // three calibration rows.
            Assert.Equal(3, UI.MethodDataSet.TargetCompoundTable.Count);
            Assert.Equal(3, m_host.Script.MethodDataSet.CalibrationTable.Count);
            Assert.EndsWith("Example.method.xml", UI.EditMethodState.MethodFilePathName);
            Assert.False(UI.EditMethodState.IsDirty);
            // Makes compound 2 current so the checks after closing show that the current object is
            // cleared.
            UI.EditMethodState.NavigateCompound(2);
        });
        m_host.Run(() =>
        {
            Assert.False(UI.EditingMethod);
            Assert.False(UI.EditMethodState.CurrentObjectIsTargetCompound);
            Assert.Equal(0, UI.MethodDataSet.TargetCompoundTable.Count);
            IEditMethodState state = UI.EditMethodState;
            // After closing, state-only properties throw InvalidOperationException with this
            // message, but ValidateMethod returns null instead.
            const string text = "This operation is available only while a method is being edited.";
            Assert.Equal(text, Assert.Throws<InvalidOperationException>(() => state.IsDirty).Message);
            Assert.Equal(text, Assert.Throws<InvalidOperationException>(() => state.MethodFilePathName).Message);
            Assert.Null(state.ValidateMethod());
        });
    }

    [Fact]
    public void NavigationMovesTheCurrentObjectAndIgnoresUnknownIds()
    {
        WithMethod(() =>
        {
            IEditMethodState state = UI.EditMethodState;
            state.NavigateCompound(2);
            Assert.True(state.CurrentObjectIsTargetCompound);
            Assert.Equal("Theophylline", state.TargetCompoundRow["CompoundName"]);
            // An unknown compound id is ignored, leaving compound 2 current.
            state.NavigateCompound(9);
            Assert.Equal(2, state.CurrentTargetCompoundId);
            // Qualifier navigation takes the compound id, then the qualifier id.
            state.NavigateQualifier(1, 1);
            Assert.True(state.CurrentObjectIsTargetQualifier);
            Assert.Equal(new short[] { 1, 1 }, new[] { state.CurrentTargetCompoundId, state.CurrentTargetQualifierId });
            state.NavigateCalibration(1, 2);
            // The pair (2, 2) names no calibration row, so the call is ignored and compound 1,
            // level 2 stays current.
            state.NavigateCalibration(2, 2);
            Assert.True(state.CurrentObjectIsCalibration);
            Assert.Equal(new short[] { 1, 2 }, new[] { state.CurrentTargetCompoundId, state.CurrentLevelId });
            // The example method uses time segments 1 and 2.
            Assert.Equal(new[] { 1, 2 }, state.GetTimeSegments());
        });
    }

    [Fact]
    public void ValidateMethodGivesOneMessagePerFindingWithItsRowId()
    {
        WithMethod(() =>
        {
            // The example method yields four findings: an error on compound 2's RetentionTime, a
            // warning on qualifier (2, 1), an error on calibration (1, 2) and an info about
            // compound 2. GetRowId gives the row's key values, one for TargetCompound and two for
            // the other tables.
            IMethodValidationMessage[] messages = UI.EditMethodState.ValidateMethod();
            Assert.Equal(4, messages.Length);
            IMethodValidationMessage rt = messages.Single(m => m.ColumnName == "RetentionTime");
            Assert.True(rt.IsError && !rt.IsWarning && !rt.IsInfo);
            Assert.Equal("TargetCompound", rt.TableName);
            Assert.Equal(new short[] { 2 }, rt.GetRowId());
            IMethodValidationMessage qualifier = messages.Single(m => m.TableName == "TargetQualifier");
            Assert.True(qualifier.IsWarning);
            Assert.Equal(new short[] { 2, 1 }, qualifier.GetRowId());
            IMethodValidationMessage level = messages.Single(m => m.TableName == "Calibration");
            Assert.True(level.IsError);
            Assert.Equal(new short[] { 1, 2 }, level.GetRowId());
            IMethodValidationMessage istd = messages.Single(m => m.IsInfo);
            Assert.Equal(new short[] { 2 }, istd.GetRowId());
            Assert.Contains("2", istd.Message);
        });
    }

    [Fact]
    public void ErrorListPaneValidatesAndOpensWhenAskedOrWhenThereAreMessages()
    {
        IMethodErrorListPane pane = m_host.Run(() => UI.MethodErrorListPane);
        // The pane's first child is the list box holding one line per message.
        ListBox list = (ListBox)m_host.Form.MethodErrorListPane.Controls[0];
        m_host.Run(() =>
        {
            pane.Visible = false;
            // With no method there are no messages, so passing false leaves the pane hidden while
            // passing true shows it anyway.
            pane.ValidateMethod(false);
            Assert.False(pane.Visible);
            pane.ValidateMethod(true);
            Assert.True(pane.Visible);
            Assert.Empty(list.Items);
            pane.Visible = false;
            // With nothing listed, every Can flag is false; the commands are still called to show
            // that they do not throw.
            Assert.False(pane.CanCopy || pane.CanDelete || pane.CanPaste || pane.CanPrint);
            pane.Copy();
            pane.Delete();
            pane.Paste();
            pane.Print(false);
            pane.PrintPreview();
            pane.PageSetup();
        });
        WithMethod(() =>
        {
            // Four messages open the pane even when it is called with false.
            pane.ValidateMethod(false);
            Assert.True(pane.Visible);
            Assert.Equal(4, list.Items.Count);
        });
    }

    [Fact]
    public void MethodTableFiltersByTimeSegment()
    {
        IMethodTablePane pane = m_host.Run(() => UI.MethodTablePane);
        WithMethod(() =>
        {
            // Grouping by time segment is offered only while a method is edited, as the check
            // after closing shows.
            Assert.True(pane.CanGroupByTimeSegment);
            Assert.Contains("RetentionTime", pane.GetColumnNames("TargetCompound"));
            try
            {
                // Keeping only segment 2 leaves compound 2, its only member.
                pane.SetTimeSegmentFilter(CompoundFilterType.Specified, 2);
                Assert.Equal(CompoundFilterType.Specified, pane.TimeSegmentFilter.FilterType);
                Assert.Equal(2, pane.TimeSegmentFilter.TimeSegment);
                Assert.Equal(new short[] { 2 }, pane.GetFilteredCompoundIds());
            }
            finally
            {
                // Restored in finally so the filter never carries over to later tests.
                pane.SetTimeSegmentFilter(CompoundFilterType.All, -1);
            }
            Assert.Equal(new short[] { 1, 2, 3 }, pane.GetFilteredCompoundIds());
        });
        m_host.Run(() =>
        {
            Assert.False(pane.CanGroupByTimeSegment);
            Assert.Empty(pane.GetFilteredCompoundIds());
        });
    }

    [Fact]
    public void DeleteRowsDeletesTheSelectedRowsFromTheMethod()
    {
        IMethodTablePane pane = m_host.Run(() => UI.MethodTablePane);
        WithMethod(() =>
        {
            // Deleting needs at least one selected row.
            Assert.False(pane.CanDeleteRows);
            Select("TargetCompound", 2);
            Assert.True(pane.CanDeleteRows);
            // Deleting compound 2 also removes its qualifier and calibration rows, marks the
            // method dirty and drops segment 2, which had no other compound.
            pane.DeleteRows();
            Assert.False(pane.CanDeleteRows);
            Assert.True(UI.EditMethodState.IsDirty);
            Assert.Equal(new short[] { 1, 3 }, pane.GetFilteredCompoundIds());
            Assert.Equal(new[] { 1 }, UI.EditMethodState.GetTimeSegments());
            Assert.Empty(UI.MethodDataSet.TargetQualifierTable.Select("CompoundID = 2"));
            Assert.Empty(UI.MethodDataSet.CalibrationTable.Select("CompoundID = 2"));
            Assert.Equal(2, m_host.Form.MethodTablePane.GridControl.DisplayLayout.Bands["TargetCompound"].Rows.Count);
        });
    }

    [Fact]
    public void ActivateCellAndFillDownWorkOnTheCurrentObjectsRow()
    {
        IMethodTablePane pane = m_host.Run(() => UI.MethodTablePane);
        WithMethod(() =>
        {
            UI.EditMethodState.NavigateCalibration(1, 2);
            // Activates the named column in the current object's row, here calibration (1, 2); an
            // unknown column leaves the active cell unchanged.
            pane.ActivateCell("LevelConcentration");
            Assert.Equal("Calibration", pane.ActiveBandName);
            Assert.Equal("LevelConcentration", pane.ActiveColumnName);
            pane.ActivateCell("NoSuchColumn");
            Assert.Equal("LevelConcentration", pane.ActiveColumnName);

            UI.EditMethodState.NavigateCompound(1);
            pane.ActivateCell("TimeSegment");
            // FillDown is off until rows are selected; with compounds 1 and 2 selected it copies
            // compound 1's TimeSegment down, so only segment 1 remains.
            Assert.False(pane.CanFillDown);
            Select("TargetCompound", 1, 2);
            Assert.True(pane.CanFillDown);
            pane.FillDown();
            Assert.Equal(new[] { 1 }, UI.EditMethodState.GetTimeSegments());
        });
    }

    [Fact]
    public void MethodTasksPaneGivesGroupsById()
    {
        m_host.Run(() =>
        {
            // Groups are looked up by id and work without a method open; an unknown id gives null.
            Assert.Equal("Calibration", UI.MethodTasksPane.GetGroup("Calibration").Id);
            Assert.Null(UI.MethodTasksPane.GetGroup("NoSuchGroup"));
        });
    }

    [Fact]
    public void SelectRowsDialogOnTheMethodTableNeedsMethodEditing()
    {
        // Records whether the modal handler ever received a form.
        bool shown = false;
        m_host.OpenExampleBatch();
        // The dialog targets the method's TargetCompound table, lists CompoundName under the
        // caption "Name" and preselects compound 2.
        ISelectRowsDialog dialog = m_host.Run(() => UI.CreateSelectRowsDialog());
        m_host.Run(() =>
        {
            dialog.MethodTable = true;
            dialog.Table = "TargetCompound";
            dialog.AddColumn("CompoundName", "Name");
            dialog.InitialSelectionCondition = "CompoundID = 2";
        });
        // Without method editing, ShowDialog returns Cancel and never shows a form.
        Assert.Equal(DialogResult.Cancel, m_host.Modal(() => dialog.ShowDialog(), f => { shown = true; f.Close(); }));
        Assert.False(shown);
        WithMethod(() =>
        {
            // While editing, accepting returns OK with the preselected Theophylline row.
            Assert.Equal(DialogResult.OK, m_host.Modal(() => dialog.ShowDialog(), f => f.AcceptButton.PerformClick()));
            Assert.Equal(1, dialog.SelectionCount);
            Assert.Equal("Theophylline", dialog.GetSelectedRow(0)["CompoundName"]);
        });
    }
}

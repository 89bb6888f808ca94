/*
 * Tests worktable navigation through IUIState and IWorktablePane: moving the current sample and
 * compound, reading ids from the active grid row, stepping through filtered compound keys and
 * displayed samples, view modes and outlier settings. The HostFixture is shared, so most tests
 * reopen the example batch first, and tests that change filters, arrangement or settings put them
 * back in finally. The example batch has three samples and three compounds, and compound 3,
 * Caffeine-d9, is the ISTD of compound 2.
 */
using System;
using System.Linq;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.FlagAndFilter;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Infragistics.Win.UltraWinGrid;
using Xunit;

[Collection("Host")]
public class NavigationTests
{
    private readonly HostFixture m_host;

    public NavigationTests(HostFixture host)
    {
        m_host = host;
    }

    private IWorktablePane Pane { get { return m_host.UI.WorktablePane; } }

    /// <summary>
    /// Compound names in their current filtered and arranged order, joined by commas.
    /// </summary>
    private string Keys()
    {
        return string.Join(",", Pane.GetFilteredCompoundKeys().Select(k => k.CompoundName));
    }

    [Fact]
    public void NavigateSampleKeepsTheCompoundAndBadIdsAreInvalid()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            IUIState ui = m_host.UI;
            ui.NavigateCompound(2);
            // Changing the sample keeps the current compound.
            ui.NavigateSample(3);
            Assert.Equal(3, ui.CurrentSampleId);
            Assert.Equal(2, ui.CurrentCompoundId);
            Assert.Equal("Theophylline", Pane.CompoundKey.CompoundName);
            Assert.True(ui.IsCurrentSampleValid && ui.IsCurrentTargetCompoundValid);
            // Unknown ids are accepted but flag the current sample or compound as invalid.
            ui.NavigateCompound(9);
            Assert.False(ui.IsCurrentTargetCompoundValid);
            ui.NavigateSample(9);
            Assert.False(ui.IsCurrentSampleValid);
        });
    }

    [Fact]
    public void IstdIsThatOfTheCurrentCompound()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            IUIState ui = m_host.UI;
            ui.NavigateCompound(2);
            Assert.True(ui.HasIstd);
            Assert.Equal(3, ui.CurrentIstdCompoundId);
            Assert.Equal("Caffeine-d9", ui.CurrentIstdCompoundName);
            // Compound 3 has no ISTD, so the id is -1 and the name null.
            ui.NavigateCompound(3);
            Assert.False(ui.HasIstd);
            Assert.Equal(-1, ui.CurrentIstdCompoundId);
            Assert.Null(ui.CurrentIstdCompoundName);
        });
    }

    [Fact]
    public void CurrentIdsComeFromTheActiveRowsTable()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            IUIState ui = m_host.UI;
            UltraGrid grid = m_host.Form.WorktablePane.GridControl;
            BandsCollection bands = grid.DisplayLayout.Bands;
            // Activates a row of the named band and reports level, peak and qualifier ids; each is
            // -1 unless the active row's table carries it, and PeakQualifier rows report the
            // qualifier id.
            Func<string, int, string> ids = (band, row) =>
            {
                grid.ActiveRow = bands[band].Rows[row];
                return ui.CurrentLevelId + " " + ui.CurrentPeakId + " " + ui.CurrentQualifierId;
            };
            Assert.Equal("2 -1 -1", ids("Calibration", 1));
            Assert.Equal("-1 1 -1", ids("Peak", 0));
            Assert.Equal("-1 -1 1", ids("TargetQualifier", 0));
            Assert.Equal("-1 -1 1", ids("PeakQualifier", 0));
            Assert.Equal("-1 -1 -1", ids("Batch", 0));

            // Activating a row navigates to its sample and compound; navigating activates the compound row.
            grid.ActiveRow = bands["Peak"].Rows[7];
            Assert.Equal("3 2", ui.CurrentSampleId + " " + ui.CurrentCompoundId);
            ui.NavigateSample(2);
            // Sample 2 keeps compound 2 and activates its TargetCompound row; with three compound
            // rows per sample, that is index 3 + 1 = 4. The peak id falls back to -1 because the
            // active row is no longer a Peak.
            Assert.Same(bands["TargetCompound"].Rows[4], grid.ActiveRow);
            Assert.Equal(-1, ui.CurrentPeakId);
        });
    }

    [Fact]
    public void CompoundSteppingFollowsTheKeysAndMovesTheNavigator()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            Assert.Equal("Caffeine,Theophylline,Caffeine-d9", Keys());
            // Stepping stops at either end of the key list.
            Assert.False(Pane.HasPreviousCompound);
            Pane.NextCompound();
            Pane.NextCompound();
            Assert.Equal(3, m_host.UI.CurrentCompoundId);
            Assert.False(Pane.HasNextCompound);
            Pane.PreviousCompound();
            Assert.Equal("Theophylline", Pane.CompoundKey.CompoundName);
            // Setting the key navigates to that compound, and the key read back equals the one
            // set.
            Pane.CompoundKey = Pane.GetFilteredCompoundKeys()[0];
            Assert.Equal(1, m_host.UI.CurrentCompoundId);
            Assert.Equal(Pane.GetFilteredCompoundKeys()[0], Pane.CompoundKey);
        });
    }

    [Fact]
    public void FiltersNarrowTheKeysAndEachListEndsWithAll()
    {
        m_host.OpenExampleBatch();
        try
        {
            m_host.Run(() =>
            {
                ITimeSegmentFilter[] segments = Pane.GetTimeSegmentFilters();
                ICompoundGroupFilter[] groups = Pane.GetCompoundGroupFilters();
                IISTDFilter[] istds = Pane.GetISTDFilters();
                // Each list ends with an "all" entry (-1 or null), which is also the selected
                // default.
                Assert.Equal(new[] { 1, 2, -1 }, segments.Select(f => f.TimeSegment));
                Assert.Equal(new[] { "ISTD", "Stimulants", "Xanthines", null }, groups.Select(f => f.CompoundGroup));
                Assert.Equal(new short[] { 3, -1 }, istds.Select(f => f.ISTDCompoundId));
                Assert.Equal(segments.Last(), Pane.TimeSegmentFilter);
                Assert.Equal(groups.Last(), Pane.CompoundGroupFilter);
                Assert.Equal(istds.Last(), Pane.ISTDFilter);

                // Segment 1 holds Caffeine and Caffeine-d9; the group filter then narrows that set
                // further to Caffeine.
                Pane.TimeSegmentFilter = segments[0];
                Assert.Equal("Caffeine,Caffeine-d9", Keys());
                Pane.CompoundGroupFilter = groups[1];
                Assert.Equal("Caffeine", Keys());
                Pane.TimeSegmentFilter = segments.Last();
                Pane.CompoundGroupFilter = groups.Last();
                // An ISTD filter keeps the ISTD and the compounds that use it.
                m_host.Form.PresentationState.Context.BatchDataSet.TargetCompound
                    .FindByBatchIDSampleIDCompoundID(1, 1, 2)["ISTDCompoundID"] = DBNull.Value;
                Pane.ISTDFilter = istds[0];
                Assert.Equal("Caffeine,Caffeine-d9", Keys());
                Pane.ISTDFilter = istds.Last();
                Assert.Equal("Caffeine,Theophylline,Caffeine-d9", Keys());
            });
        }
        finally
        {
            // Reopening undoes the ISTD edit and resets the filters for later tests.
            m_host.OpenExampleBatch();
        }
    }

    [Fact]
    public void ArrangeCompoundsBySortsTheKeys()
    {
        m_host.OpenExampleBatch();
        // Saved outside the try so the finally can put it back.
        string before = m_host.Run(() => Pane.ArrangeCompoundsBy);
        try
        {
            m_host.Run(() =>
            {
                // Setting the current value again is accepted.
                Pane.ArrangeCompoundsBy = Pane.ArrangeCompoundsBy;
                Pane.ArrangeCompoundsBy = "CompoundName";
                Assert.Equal("Caffeine,Caffeine-d9,Theophylline", Keys());
                Pane.ArrangeCompoundsBy = "RetentionTime";
                // By retention time Caffeine-d9 comes first; Caffeine stays current and now has a
                // previous compound.
                Assert.Equal("Caffeine-d9,Caffeine,Theophylline", Keys());
                Assert.Equal("Caffeine", Pane.CompoundKey.CompoundName);
                Assert.True(Pane.HasPreviousCompound);
                // An unknown column throws ArgumentException and leaves the setting as it was.
                Assert.Throws<ArgumentException>(() => Pane.ArrangeCompoundsBy = "Bogus");
                Assert.Equal("RetentionTime", Pane.ArrangeCompoundsBy);
            });
        }
        finally
        {
            m_host.Run(() => Pane.ArrangeCompoundsBy = before);
        }
    }

    [Fact]
    public void SampleSteppingSkipsSamplesTheDisplaySettingsHide()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            IUIState ui = m_host.UI;
            Assert.False(Pane.HasPreviousSample);
            Pane.NextSample();
            Assert.Equal(2, ui.CurrentSampleId);

            Pane.SetDisplaySampleType("QC", false);
            // The refresh applies the hidden QC type, after which stepping back and forth from
            // sample 2 skips it: 2 → 1 → 3, with no sample after 3.
            Pane.RefreshSampleFilter();
            Assert.False(Pane.GetDisplaySampleType("QC") || Pane.DisplayAllSampleTypes);
            Assert.Equal(new[] { "Calibration", "Sample" }, Pane.GetDisplayedSampleTypes());
            Pane.PreviousSample();
            Pane.NextSample();
            Assert.Equal(3, ui.CurrentSampleId);
            Assert.False(Pane.HasNextSample);

            Pane.DisplayAllSampleTypes = true;
            // Turning off all groups with none chosen hides every sample, so there is no previous
            // one.
            Pane.DisplayAllSampleGroups = false;
            Assert.Empty(Pane.GetDisplayedSampleGroups());
            Assert.False(Pane.HasPreviousSample);
            // Showing group Cal brings sample 1 back within reach.
            Pane.SetDisplaySampleGroup("Cal", true);
            Assert.True(Pane.GetDisplaySampleGroup("Cal"));
            Pane.PreviousSample();
            Assert.Equal(1, ui.CurrentSampleId);
            Pane.DisplayAllSampleGroups = true;
            Assert.True(Pane.HasNextSample);
        });
    }

    [Fact]
    public void ViewModesSwitchOnlyWhenSetTrue()
    {
        m_host.Run(() =>
        {
            // Setting a mode to false is ignored; setting another mode true clears the rest, so
            // exactly one is on.
            Pane.VerticalNestedTableMode = true;
            Pane.VerticalNestedTableMode = false;
            Assert.True(Pane.VerticalNestedTableMode);
            Pane.HorizontalNestedTableMode = true;
            Assert.False(Pane.VerticalNestedTableMode || Pane.FlatTableMode);
            Pane.FlatTableMode = true;
            Assert.False(Pane.HorizontalNestedTableMode);
            Assert.True(Pane.FlatTableMode);

            // The toggles pass straight through to the form's worktable pane.
            Pane.LockSampleColumns = !Pane.LockSampleColumns;
            Pane.SingleCompoundMode = !Pane.SingleCompoundMode;
            Assert.Equal(Pane.LockSampleColumns, m_host.Form.WorktablePane.LockSampleColumns);
            Assert.Equal(Pane.SingleCompoundMode, m_host.Form.WorktablePane.SingleCompoundMode);
        });
    }

    [Fact]
    public void OutlierSettingsReachTheManagerAsOneEditEach()
    {
        m_host.Run(() =>
        {
            FlagFilterManager manager = m_host.Form.WorktablePane.FlagFilterManager;
            int changes = 0;
            // Counts Changed events: each of the three settings raises exactly one.
            EventHandler counter = delegate { changes++; };
            manager.Changed += counter;
            try
            {
                Pane.FlagOutliers = true;
                Pane.FilterOutliers = true;
                Pane.OutlierFilterType = OutlierFilterType.Negative;
                Assert.True(manager.Flag && manager.Filter && Pane.FlagOutliers && Pane.FilterOutliers);
                Assert.Equal(OutlierFilterType.Negative, Pane.OutlierFilterType);
                Assert.Equal(3, changes);
            }
            finally
            {
                // Unsubscribed before the defaults are restored, so restoring is not counted and
                // later tests start from off and Positive.
                manager.Changed -= counter;
                Pane.FlagOutliers = Pane.FilterOutliers = false;
                Pane.OutlierFilterType = OutlierFilterType.Positive;
            }
        });
    }

    [Fact]
    public void AutoReviewOutliersDialogAndFillDownReachTheWorktable()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            UltraGrid grid = m_host.Form.WorktablePane.GridControl;
            Assert.True(Pane.CanStartAutoReview);
            // These calls are checked only for running without an exception.
            Pane.StartAutoReview(true);
            Pane.ShowSelectOutliersDialog();
            // FillDown needs selected rows and an active cell; it copies the active cell's
            // SampleName into the other selected row and marks the batch dirty.
            Assert.False(Pane.CanFillDown);
            UltraGridBand band = grid.DisplayLayout.Bands["Batch"];
            grid.Selected.Rows.AddRange(band.Rows.Take(2));
            grid.ActiveCell = new UltraGridCell(band.Rows[0], band.Columns["SampleName"]);
            Assert.True(Pane.CanFillDown);
            Assert.False(m_host.UI.IsBatchDirty);
            Pane.FillDown();
            Assert.Equal(band.Rows[0].ListObject["SampleName"], band.Rows[1].ListObject["SampleName"]);
            Assert.True(m_host.UI.IsBatchDirty);
            // Clears the selection and active cell, then reopens the batch to drop the edit.
            grid.Selected.Rows.Clear();
            grid.ActiveCell = null;
        });
        m_host.OpenExampleBatch();
    }
}

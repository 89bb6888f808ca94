/*
 * Tests the compounds-at-a-glance view exposed to scripts. Its members are inert defaults while no
 * window exists, and after Show they drive a window over the example batch. WithWindow opens the
 * batch, shows the window, runs the check and closes the window in a finally block, so every test
 * starts with no window. Calls that reach the window are written to the host log, and tests
 * compare the text captured by Logged after dropping its "[host] " prefix. Dialogs are caught with
 * Modal, whose callback reads the form and then closes or answers it.
 */
using System;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.ApplicationCommand;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.CompoundsAtAGlance;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Xunit;

[Collection("Host")]
public class CompoundsAtAGlanceTests
{
    private readonly HostFixture m_host;

    public CompoundsAtAGlanceTests(HostFixture host)
    {
        m_host = host;
    }

    /// <summary>
    /// Read again on every use, so it always reaches the view the host currently exposes.
    /// </summary>
    private ICompoundsAtAGlance Cag { get { return m_host.UI.CompoundsAtAGlanceView; } }

    /// <summary>Runs a job on a window shown over the freshly opened example batch, then closes it.</summary>
    private void WithWindow(Action<ICompoundsAtAGlance> job)
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            Cag.Show();
            try { job(Cag); }
            finally { Cag.Close(); }
        });
    }

    [Fact]
    public void WithoutAWindowMembersAnswerNoWindow()
    {
        m_host.Run(() =>
        {
            ICompoundsAtAGlance cag = Cag;
            // With no window these setters are ignored, which is why LinkXAxes and ShowBaselines
            // still read false below.
            cag.LinkXAxes = true;
            cag.ShowBaselines = true;
            cag.SetupGraphics(null, null, null, null, "Unknown", null, null, true, null, null, null, null);
            cag.SetPaneDimension(3, 3);
            cag.MoveNextReviewItem();
            // None of these actions may log anything while there is no window.
            Assert.Equal("", m_host.Logged(() => { cag.Print(); cag.PageSetup(); cag.AutoScale(); cag.NavigateBag(); cag.ShowHelpContents(); }));
            Assert.Null(cag.ToolbarsManager);
            Assert.Null(cag.GetToolbar("Main", "Standard"));
            Assert.Null(cag.CurrentReviewItemIndex);
            Assert.Null(cag.GetReviewItems());
            Assert.Null(cag.ReviewMode);
            Assert.False(cag.LinkXAxes || cag.ShowBaselines || cag.WrapRows || cag.HasData || cag.CanNavigateBag);
            Assert.Equal(0, cag.NumPaneRowsPerPage + cag.ReviewItemCount);
        });
    }

    [Fact]
    public void ShowRaisesWindowCreatedOncePerWindowAndCloseEndsTheWindow()
    {
        int created = 0;
        bool toolbarReady = false;
        // Counts window creations and checks that the toolbar already exists when the event is
        // raised.
        EventHandler handler = delegate { created++; toolbarReady = Cag.GetToolbar("Main", "Standard") != null; };
        m_host.Run(() =>
        {
            Cag.WindowCreated += handler;
            try
            {
                Cag.Show();
                // Showing an open window again reuses it, so the count stays at one.
                Cag.Show();
                Assert.Equal(1, created);
                Assert.True(toolbarReady);
                Cag.Close();
                // Closing discards the window and its toolbars, so the next Show creates a new
                // window and raises the event again.
                Assert.Null(Cag.ToolbarsManager);
                Cag.Show();
                Assert.Equal(2, created);
            }
            finally
            {
                // The handler is removed before the final close so later tests do not count
                // through it.
                Cag.WindowCreated -= handler;
                Cag.Close();
            }
        });
    }

    [Fact]
    public void ReviewItemsAreTheBatchCompoundsOrSamplesAndNavigateTheHost()
    {
        WithWindow(cag =>
        {
            // The default review mode lists compounds, starting at index 0.
            Assert.Equal(new[] { "Caffeine [1] (Stimulants)", "Theophylline [2] (Xanthines)", "Caffeine-d9 [1] (ISTD)" }, cag.GetReviewItems());
            Assert.Equal(0, cag.CurrentReviewItemIndex);
            Assert.False(cag.HasPreviousReviewItem);
            cag.MoveNextReviewItem();
            cag.MoveNextReviewItem();
            Assert.False(cag.HasNextReviewItem);
            // From index 2, moving next and moving to 3 or -1 are all ignored, so the index stays
            // 2: 0 to 1 to 2, then three ignored moves.
            cag.MoveNextReviewItem();
            cag.MoveReviewItem(3);
            cag.MoveReviewItem(-1);
            Assert.Equal(2, cag.CurrentReviewItemIndex);
            // Moving back to index 1 leaves an item on each side.
            cag.MovePreviousReviewItem();
            Assert.True(cag.HasPreviousReviewItem && cag.HasNextReviewItem && cag.CanNavigateBag);
            cag.NavigateBag();
            // NavigateBag selects the current item's compound in the host, and the item at index 1
            // has compound id 2.
            Assert.Equal(2, m_host.UI.CurrentCompoundId);
            // The seventh argument switches the review mode, and the items become the batch's
            // samples.
            cag.SetupGraphics(null, null, null, null, null, null, "Sample", false, null, null, null, null);
            Assert.Equal(new[] { "Cal L1", "QC 1", "Sample A" }, cag.GetReviewItems());
            cag.MoveReviewItem(2);
            cag.NavigateBag();
            // Index 2 is the third sample, whose id is 3.
            Assert.Equal(3, m_host.UI.CurrentSampleId);
        });
    }

    [Fact]
    public void SetupGraphicsTakesOptionNamesAndRejectsAnUnknownOneWhole()
    {
        WithWindow(cag =>
        {
            // With the review mode set to samples, the first argument narrows the items to the
            // single QC sample. The word arguments come back as the OrganizeRows, Overlay and
            // ReviewMode names.
            cag.SetupGraphics("QC", "SampleName", "Targets", "RetentionTime", "Compound", "Samples", "Sample", true, true, false, true, true);
            Assert.Equal(new[] { "QC 1" }, cag.GetReviewItems());
            Assert.Equal("Compound Samples Sample", cag.OrganizeRows + " " + cag.Overlay + " " + cag.ReviewMode);
            Assert.True(cag.WrapRows && cag.ShowBaselines && !cag.FillPeaks && cag.Normalize && cag.Uncertainty);
            // The unknown overlay name rejects the call whole, so the valid arguments before it
            // are not applied either.
            Assert.Throws<ApplicationCommandException>(() =>
                cag.SetupGraphics("All", null, null, null, null, "Diagonal", "Compound", false, false, null, null, null));
            Assert.Equal(new[] { "QC 1" }, cag.GetReviewItems());
            Assert.True(cag.WrapRows && cag.ShowBaselines);
            // With the third argument changed, the first compound item becomes the
            // internal-standard entry.
            cag.SetupGraphics(null, null, "All", null, null, null, "Compound", false, null, null, null, null);
            Assert.Equal("Caffeine-d9 [1] (ISTD)", cag.GetReviewItems()[0]);
        });
    }

    [Fact]
    public void ShowAppliesTheConfiguredLayoutOnFirstDisplayAndReportsABadOne()
    {
        string caption = null;
        string log;
        try
        {
            // The configured layout is applied only on a window's first display. A later Show of
            // the same window keeps the mode that SetupGraphics chose.
            Config.SettingsSection.DefaultLayout = new PresetLayout { ReviewMode = "Sample" };
            WithWindow(cag =>
            {
                Assert.Equal("Sample", cag.ReviewMode);
                cag.SetupGraphics(null, null, null, null, null, null, "Compound", false, null, null, null, null);
                cag.Show();
                Assert.Equal("Compound", cag.ReviewMode);
            });
            // An unknown overlay in the configured layout makes Show put up an error dialog and
            // log the setup-graphics dialog call.
            Config.SettingsSection.DefaultLayout.Overlay = "Diagonal";
            log = m_host.Logged(() => m_host.Modal(() => Cag.Show(), form => { caption = form.Text; form.Close(); }));
        }
        finally
        {
            // The layout is reset and the window closed even when an assertion fails, so later
            // tests see the defaults.
            Config.SettingsSection.DefaultLayout = null;
            m_host.Run(() => Cag.Close());
        }
        Assert.Equal("Error", caption);
        Assert.Contains("[host] Cag.ShowSetupGraphicsDialog", log);
    }

    [Fact]
    public void DimensionLinksDisplayFlagsAndFreezeReachTheWindow()
    {
        WithWindow(cag =>
        {
            // Rows and columns per page are passed in that order.
            cag.SetPaneDimension(3, 4);
            Assert.Equal(3, cag.NumPaneRowsPerPage);
            Assert.Equal(4, cag.NumPaneColumnsPerPage);
            cag.LinkXAxes = true;
            cag.LinkAllYAxes = true;
            // Each link flag is independent: setting LinkXAxes and LinkAllYAxes changes neither
            // neighbour.
            Assert.Equal(new[] { true, false, false, true }, new[] { cag.LinkXAxes, cag.LinkAllXAxes, cag.LinkYAxes, cag.LinkAllYAxes });
            cag.FillPeaks = true;
            cag.Normalize = true;
            Assert.Equal(new[] { false, true, true }, new[] { cag.ShowBaselines, cag.FillPeaks, cag.Normalize });
            // Nothing is frozen yet, so every freeze is available and unfreeze is not.
            Assert.True(cag.CanFreezePanes && cag.CanFreezeRows && cag.CanFreezeColumns && !cag.CanUnfreezePanes);
            cag.FreezeColumns();
            Assert.True(cag.CanUnfreezePanes);
            cag.UnfreezePanes();
            Assert.False(cag.CanUnfreezePanes);
        });
    }

    [Fact]
    public void ScreenActionsCopyPrintAndHelpReachTheWindow()
    {
        WithWindow(cag =>
        {
            Assert.True(cag.CanCopy && cag.CanCopyPage && cag.CanAutoScale && cag.CanFitToCalibrationLevel
                && cag.CanManualIntegrate && cag.CanZeroPeakSelectedPanes);
            string log = m_host.Logged(() =>
            {
                cag.Copy();
                cag.CopyPage();
                cag.AutoScale();
                cag.AutoScaleAllPanes();
                cag.FitToPeak();
                cag.FitToCalibrationLevel(false);
                cag.ManualIntegrate();
                cag.ZeroPeakSelectedPanes();
                cag.ShowHelpContents();
                cag.ShowHelpIndex();
                cag.ShowHelpSearch();
                cag.Print();
                cag.PrintPreview();
                cag.PageSetup();
            });
            // The log must hold one entry per call, in call order. Copy logs as copying the
            // selected pane, and FitToCalibrationLevel(false) logs "highest". The print entries
            // report one portrait page.
            Assert.Equal("Cag.CopySelectedPane|Cag.CopyPage|Cag.AutoScale|Cag.AutoScaleAllPanes|Cag.FitToPeak|"
                + "Cag.FitToCalibrationLevel highest|Cag.ManualIntegrate|Cag.ZeroPeakSelectedPanes|Cag.Help.Contents|"
                + "Cag.Help.Index|Cag.Help.Search|Print (with dialog) CompoundsAtAGlance: 1 page(s), portrait|"
                + "PrintPreview CompoundsAtAGlance: 1 page(s), portrait|PageSetup CompoundsAtAGlance portrait",
                log.Replace("[host] ", ""));
        });
    }

    [Fact]
    public void MessagesAndPropertiesAreShownOverTheWindow()
    {
        int created = 0;
        EventHandler handler = delegate { created++; };
        string title = null;
        m_host.Run(() => Cag.WindowCreated += handler);
        try
        {
            // Opening the properties dialog creates the window first, so the creation count is
            // already 1.
            m_host.Modal(() => Cag.ShowPropertiesDialog(), form => { title = form.Text; form.CancelButton.PerformClick(); });
            Assert.Equal("Properties", title);
            Assert.Equal(1, created);
            // The later Show reuses that window without raising the event again.
            m_host.Run(() => Cag.Show());
            Assert.Equal(1, created);
            // ShowMessage returns the button pressed, and the accept button of a Yes/No box
            // answers Yes.
            DialogResult answer = m_host.Modal(() => Cag.ShowMessage("Go on?", "Review", MessageBoxButtons.YesNo, MessageBoxIcon.Question),
                form => { title = form.Text; form.AcceptButton.PerformClick(); });
            Assert.Equal("Review", title);
            Assert.Equal(DialogResult.Yes, answer);
            m_host.Modal(() => Cag.ShowExceptionMessage(new InvalidOperationException("boom")), form => { title = form.Text; form.Close(); });
            Assert.Equal("Error", title);
        }
        finally
        {
            // The handler is removed and the window closed even after a failure.
            m_host.Run(() => { Cag.WindowCreated -= handler; Cag.Close(); });
        }
    }
}

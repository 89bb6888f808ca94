/*
 * Tests the script-facing plot panes against the host's real panes, using the example batch that
 * is reopened before every test. The tests cover image export sizing and its settings, the export
 * and properties dialogs, scaling, copying and printing, the flag properties that map to stored
 * settings, and the sample data pane's signals, spectra and compound finding. Most tests check the
 * host's side effects through the log text that m_host.Logged returns, or through the host forms
 * and configuration classes. Tests that change the batch or pane state restore it, either in
 * finally blocks or by reopening the batch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Configuration;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls;
using Xunit;

[Collection("Host")]
public class PlotPaneTests
{
    private readonly HostFixture m_host;

    public PlotPaneTests(HostFixture host)
    {
        m_host = host;
        // xUnit creates a new instance for each test, so every test starts from a freshly opened
        // example batch.
        m_host.OpenExampleBatch();
    }

    /// <summary>
    /// An ISignalInfo built outside the pane. It shows that signals are matched by device, ordinal
    /// and name rather than by instance; IsMS is always false.
    /// </summary>
    private sealed class Signal : ISignalInfo
    {
        public string DeviceName { get; set; }
        public int OrdinalNumber { get; set; }
        public string SignalName { get; set; }
        public bool IsMS { get { return false; } }
    }

    /// <summary>
    /// A settable range, assigned to the plot's TimeRange to simulate a selected time span.
    /// </summary>
    private sealed class Range : IRange
    {
        public double Start { get; set; }
        public double End { get; set; }
    }

    /// <summary>
    /// The order here fixes the order of the expected log in ScaleAndCopyReachEachPane.
    /// </summary>
    private IPlotControlPane[] Panes
    {
        get { return new IPlotControlPane[] { m_host.UI.CalCurvePane, m_host.UI.ChromSpecPane, m_host.UI.SampleDataPane, m_host.UI.MetricsPlot }; }
    }

    [Fact]
    public void CalibrationPointExistsOnlyForACalibrationSampleWithItsReferenceRows()
    {
        m_host.Run(() =>
        {
            ICalCurvePane pane = m_host.UI.CalCurvePane;
            // Sample 1 has a calibration point, sample 2 has none, and sample 99 does not exist.
            Assert.True(pane.CalibrationPointExists(1));
            Assert.False(pane.CalibrationPointExists(2));
            Assert.False(pane.CalibrationPointExists(99));
            // Once the batch row's DataFileName is changed, sample 1 loses its point, so the check
            // depends on that file name.
            m_host.Form.PresentationState.Context.BatchDataSet.Batch.FindByBatchIDSampleID(1, 1).DataFileName = "Other.d";
            Assert.False(pane.CalibrationPointExists(1));
        });
        // Reopening the batch undoes the edit for later tests.
        m_host.OpenExampleBatch();
    }

    private static Size ImageSize(string file)
    {
        // Disposing the image releases the file, which lets the next export overwrite it and lets
        // the final delete succeed.
        using (Image image = Image.FromFile(file))
            return image.Size;
    }

    [Fact]
    public void ExportSizesTheImageByZoomSelectedPaneOrPage()
    {
        string file = Path.Combine(Path.GetTempPath(), "export-test.img");
        m_host.Run(() =>
        {
            ISampleDataPane pane = m_host.UI.SampleDataPane;
            Control plot = m_host.Form.SampleDataPane.PlotControl;
            pane.DisplaySignal(pane.GetAvailableSignals()[0]);
            // Undocking lets the client size be fixed at 401x201, which makes the expected sizes
            // exact.
            plot.Dock = DockStyle.None;
            plot.ClientSize = new Size(401, 201);
            try
            {
                IExportPlotParameters parameters = pane.CreateExportParameters();
                parameters.FilePath = file;
                pane.Export(parameters);
                // At the default zoom the image matches the plot's client size.
                Assert.Equal(new Size(401, 201), ImageSize(file));
                parameters.Zoom = 1.5f;
                pane.Export(parameters);
                // 401 x 1.5 = 601.5 and 201 x 1.5 = 301.5, and both are rounded up, giving
                // 602x302.
                Assert.Equal(new Size(602, 302), ImageSize(file));
                parameters.AllPanes = false;
                parameters.ImageFormat = ImageFormat.Jpeg;
                pane.Export(parameters);
                // With AllPanes off, only the selected pane is exported: the width stays 602 but
                // the height drops to 150.
                Assert.Equal(new Size(602, 150), ImageSize(file));
                foreach (Agilent.MassSpectrometry.GUI.Plot.Pane each in m_host.Form.SampleDataPane.PlotControl.Panes)
                    each.Selected = false;
                pane.Export(parameters);
                // When no pane is selected, the whole plot is exported again.
                Assert.Equal(new Size(602, 302), ImageSize(file));
                parameters.FitType = PrintPlotFitType.FitToPage;
                parameters.PageSize = new SizeF(2, 1);
                parameters.ImageFormat = ImageFormat.Png;
                pane.Export(parameters);
                // FitToPage sizes the image as PageSize inches times the screen DPI, rounded up;
                // at 96 DPI a 2x1 page gives 192x96.
                using (Graphics g = plot.CreateGraphics())
                    Assert.Equal(new Size((int)Math.Ceiling(2 * g.DpiX), (int)Math.Ceiling(g.DpiY)), ImageSize(file));
            }
            finally
            {
                // Restores docking and hides the signal again so other tests see the pane
                // unchanged.
                plot.Dock = DockStyle.Fill;
                pane.HideSignal(pane.GetAvailableSignals()[0]);
            }
        });
        File.Delete(file);
    }

    [Fact]
    public void ExportWritesNothingWithoutAPathOrForAnUnknownFitType()
    {
        string file = Path.Combine(Path.GetTempPath(), "export-none.png");
        // Clears any leftover file so the Exists check reflects only this test; File.Delete does
        // not throw when the file is missing.
        File.Delete(file);
        m_host.Run(() =>
        {
            IChromSpecPane pane = m_host.UI.ChromSpecPane;
            IExportPlotParameters parameters = pane.CreateExportParameters();
            // With no FilePath set, Export returns without writing and without throwing.
            pane.Export(parameters);
            parameters.FilePath = file;
            // A value with no named PrintPlotFitType member.
            parameters.FitType = (PrintPlotFitType)7;
            pane.Export(parameters);
            Assert.False(File.Exists(file));
            Assert.Throws<ArgumentNullException>(() => pane.Export(null));
        });
    }

    [Fact]
    public void ExportSettingsAreKeptInTheUserConfiguration()
    {
        m_host.Run(() =>
        {
            // The concrete type is needed for SaveToConfiguration and ReadFromConfiguration.
            ExportPlotParameters saved = (ExportPlotParameters)m_host.UI.CalCurvePane.CreateExportParameters();
            saved.AllPanes = false;
            saved.FitType = PrintPlotFitType.FitToPage;
            saved.Zoom = 2.5f;
            saved.PageSize = new SizeF(4, 3);
            saved.ImageFormat = ImageFormat.Png;
            saved.SaveToConfiguration();
            // Reading through a different pane shows that all panes share one stored export
            // configuration.
            ExportPlotParameters read = (ExportPlotParameters)m_host.UI.MetricsPlot.CreateExportParameters();
            read.ReadFromConfiguration();
            // ImageFormat is compared by its Guid, which does not depend on which instance is
            // returned.
            Assert.Equal(new object[] { false, PrintPlotFitType.FitToPage, 2.5f, new SizeF(4, 3), ImageFormat.Png.Guid },
                new object[] { read.AllPanes, read.FitType, read.Zoom, read.PageSize, read.ImageFormat.Guid });
        });
    }

    [Fact]
    public void ExportDialogAppliesOnOkAndLeavesTheParametersOnCancel()
    {
        IExportPlotParameters parameters = m_host.Run(() => m_host.UI.ChromSpecPane.CreateExportParameters());
        // The user edits Zoom in the dialog's property grid, then answers with the button.
        Func<float, Func<Form, IButtonControl>, Action<Form>> answer = (zoom, button) => form =>
        {
            // Sets Zoom on the property grid's selected object through TypeDescriptor, which is
            // how the grid itself writes a property.
            object edited = form.Controls.OfType<PropertyGrid>().Single().SelectedObject;
            System.ComponentModel.TypeDescriptor.GetProperties(edited)["Zoom"].SetValue(edited, zoom);
            ((Button)button(form)).PerformClick();
        };
        // OK applies the edited zoom of 2 to the parameters.
        Assert.Equal(DialogResult.OK, m_host.Modal(() => m_host.UI.ChromSpecPane.ShowExportDialog(parameters), answer(2, f => f.AcceptButton)));
        Assert.Equal(2, parameters.Zoom);
        // Cancel leaves Zoom at 2, even though 3 was entered.
        Assert.Equal(DialogResult.Cancel, m_host.Modal(() => m_host.UI.ChromSpecPane.ShowExportDialog(parameters), answer(3, f => f.CancelButton)));
        Assert.Equal(2, parameters.Zoom);
    }

    [Fact]
    public void ScaleAndCopyReachEachPane()
    {
        string log = m_host.Logged(() =>
        {
            foreach (IPlotControlPane pane in Panes)
            {
                Assert.True(pane.CanExport && pane.CanAutoScale && pane.CanCopy && pane.CanPrint);
                // Setting the AutoScale property writes nothing to the log; only the AutoScaleX,
                // AutoScaleY and Copy calls do.
                pane.AutoScale = false;
                Assert.False(pane.AutoScale);
                pane.AutoScale = true;
                pane.AutoScaleX();
                pane.AutoScaleY();
                pane.Copy();
            }
            // The metrics plot rejects Delete and Paste with NotSupportedException.
            Assert.Throws<NotSupportedException>(() => m_host.UI.MetricsPlot.Delete());
            Assert.Throws<NotSupportedException>(() => m_host.UI.MetricsPlot.Paste());
        });
        // The metrics plot's Copy shows up as a PlotUtils.PutPaneImageOnClipboard entry instead of
        // a MetricsPlot.Copy entry.
        Assert.Equal("[host] CalCurve.AutoScaleX|[host] CalCurve.AutoScaleY|[host] CalCurve.Copy|[host] ChromSpec.AutoScaleX|"
            + "[host] ChromSpec.AutoScaleY|[host] ChromSpec.Copy|[host] SampleData.AutoScaleX|[host] SampleData.AutoScaleY|"
            + "[host] SampleData.Copy|[host] MetricsPlot.AutoScaleX|[host] MetricsPlot.AutoScaleY|[host] PlotUtils.PutPaneImageOnClipboard 1", log);
    }

    [Fact]
    public void PrintingKeepsThePaneOrientation()
    {
        string log = m_host.Logged(() =>
        {
            // Print and PageSetup read the landscape setting, and PageSetup must leave it
            // unchanged; after it is reset, the preview reports portrait.
            ChromSpecConfiguration.PrintLandscape = true;
            m_host.UI.ChromSpecPane.Print(false);
            m_host.UI.ChromSpecPane.PageSetup();
            Assert.True(ChromSpecConfiguration.PrintLandscape);
            ChromSpecConfiguration.PrintLandscape = false;
            m_host.UI.ChromSpecPane.PrintPreview();
        });
        Assert.Equal("[host] Print ChromSpec: 1 page(s), landscape|[host] PageSetup ChromSpec landscape|"
            + "[host] PrintPreview ChromSpec: 1 page(s), portrait", log);
    }

    [Fact]
    public void PropertiesDialogAppliesAndStoresTheCheckedSettings()
    {
        // Starts from a known false so that checking the item is a real change.
        m_host.Run(() => m_host.UI.CalCurvePane.IsLogScaleX = false);
        m_host.Modal(() => m_host.UI.CalCurvePane.ShowPropertiesDialog(), form =>
        {
            // The first tab's first control is the checked list of flag names.
            CheckedListBox list = (CheckedListBox)form.Controls.OfType<TabControl>().Single().TabPages[0].Controls[0];
            list.SetItemChecked(list.Items.IndexOf("IsLogScaleX"), true);
            ((Button)form.AcceptButton).PerformClick();
        });
        m_host.Run(() =>
        {
            Assert.True(m_host.UI.CalCurvePane.IsLogScaleX);
            // The checked flag reaches the pane and is also stored in the settings; it is cleared
            // again afterwards.
            Assert.Equal(true, CalCurveConfiguration.Settings["IsLogScaleX"]);
            m_host.UI.CalCurvePane.IsLogScaleX = false;
        });
    }

    /// <summary>Each settable flag of the script interface sets just the host setting of its name.</summary>
    private void FlagsMapOneToOne(Type face, object pane, Action store, IDictionary<string, object> settings, params string[] renamed)
    {
        m_host.Run(() =>
        {
            // Takes every writable bool property of the given interface and of the
            // IPlotControlPane base.
            PropertyInfo[] flags = face.GetProperties().Concat(typeof(IPlotControlPane).GetProperties())
                .Where(p => p.PropertyType == typeof(bool) && p.CanWrite).ToArray();
            foreach (PropertyInfo flag in flags)
            {
                // Turns on only the flag under test and turns every other flag off.
                foreach (PropertyInfo other in flags)
                    other.SetValue(pane, other == flag, null);
                // Copies the pane state into the settings dictionary that is checked next.
                store();
                // renamed holds pairs of interface name then setting name, so
                // ShowRelativeConcentration is looked up as RelativeConcentration; names not in
                // the list keep their own name.
                int i = Array.IndexOf(renamed, flag.Name);
                // Single fails when no setting, or more than one, is true.
                Assert.Equal(i < 0 ? flag.Name : renamed[i + 1], settings.Single(s => true.Equals(s.Value)).Key);
            }
            // Leaves every flag off except AutoScale.
            foreach (PropertyInfo flag in flags)
                flag.SetValue(pane, flag.Name == "AutoScale", null);
        });
    }

    [Fact]
    public void CalCurveFlagsAndAssistantReachTheHostPane()
    {
        FlagsMapOneToOne(typeof(ICalCurvePane), m_host.UI.CalCurvePane, m_host.Form.CalCurvePane.StoreSettings, CalCurveConfiguration.Settings,
            "AssistantConfidenceBandVisible", "CurveFitAssistantConfidenceBandVisible", "ShowRelativeConcentration", "RelativeConcentration");
        string log = m_host.Logged(() =>
        {
            ICalCurvePane pane = m_host.UI.CalCurvePane;
            // An assistant curve can be accepted only while the assistant table is visible.
            Assert.False(pane.CanAcceptAssistantCurve);
            pane.CurveFitAssistantTable.Visible = true;
            Assert.True(pane.CanAcceptAssistantCurve);
            pane.AcceptAssistantCurve();
            pane.CurveFitAssistantTable.Visible = false;
            // The log lists the levels joined by commas and marks the true argument as "+origin".
            pane.FitToLevels(new[] { "L1", "L3" }, true);
        });
        Assert.Equal("[host] CalCurve.AcceptAssistantCurve|[host] CalCurve.FitToLevels L1,L3 +origin", log);
    }

    [Fact]
    public void ChromSpecFlagsModesAndActionsReachTheHostPane()
    {
        FlagsMapOneToOne(typeof(IChromSpecPane), m_host.UI.ChromSpecPane, m_host.Form.ChromSpecPane.StoreSettings, ChromSpecConfiguration.Settings);
        string log = m_host.Logged(() =>
        {
            IChromSpecPane pane = m_host.UI.ChromSpecPane;
            // The unit is passed on to the host pane and reset to Minutes at the end.
            pane.ChromatogramXUnit = DataUnit.Seconds;
            Assert.Equal(DataUnit.Seconds, m_host.Form.ChromSpecPane.ChromatogramXUnit);
            Assert.True(pane.CanManualIntegrate && pane.CanZeroPeak && pane.CanClearManualIntegration && pane.CanRestoreIntegrationSetup);
            // Entering and leaving manual integration toggle the mode without writing to the log.
            pane.EnterManualIntegrationMode();
            Assert.True(pane.ManualIntegrateMode);
            pane.ExitManualIntegrationMode();
            Assert.False(pane.ManualIntegrateMode);
            pane.ZeroPeak();
            pane.ClearManualIntegration();
            pane.ShowPeakLabelsDialog();
            pane.ShowIntegrationSetupDialog();
            pane.RestoreIntegrationSetup();
            pane.ChromatogramXUnit = DataUnit.Minutes;
        });
        Assert.Equal("[host] ChromSpec.ZeroPeak|[host] ChromSpec.ClearManualIntegration|[host] ChromSpec.ShowPeakLabelsDialog|"
            + "[host] ChromSpec.ShowIntegrationSetupDialog|[host] ChromSpec.RestoreIntegrationSetup", log);
    }

    [Fact]
    public void SignalsOfTheSampleAreShownAndHidden()
    {
        m_host.Run(() =>
        {
            ISampleDataPane pane = m_host.UI.SampleDataPane;
            ISignalInfo[] signals = pane.GetAvailableSignals();
            // The sample has three MS signals, named by their transitions.
            Assert.Equal(new[] { "181.1 -> 124.0", "195.1 -> 138.0", "204.1 -> 144.0" }, signals.Select(s => s.SignalName));
            Assert.True(signals.All(s => s.IsMS));
            Assert.NotEqual(pane.GetSignalColor(signals[0]), pane.GetSignalColor(signals[1]));
            Assert.False(pane.CanNormalizeEachX);
            pane.DisplaySignal(signals[1]);
            // Signals that are not among the available ones are ignored, both for the DAD device
            // and for a null device name.
            pane.DisplaySignal(new Signal { DeviceName = "DAD", OrdinalNumber = 1, SignalName = "A" });
            pane.DisplaySignal(new Signal { DeviceName = null, OrdinalNumber = 2, SignalName = "B" });
            Assert.Equal(new[] { signals[1] }, pane.GetDisplayedSignals());
            // Normalizing each X becomes possible once a signal is displayed.
            Assert.True(pane.CanNormalizeEachX);
            pane.ShowTic = false;
            // The hide request uses a new object and still matches, because matching is by device,
            // ordinal and name.
            pane.HideSignal(new Signal { DeviceName = "MS", OrdinalNumber = 1, SignalName = "195.1 -> 138.0" });
            Assert.Empty(pane.GetDisplayedSignals());
            // With no signal shown and the TIC off, the pane has nothing to export.
            Assert.False(pane.CanExport);
            pane.ShowTic = true;
            Assert.True(pane.CanExport);
        });
    }

    [Fact]
    public void SpectrumIsExtractedFromTheSelectedTimeRange()
    {
        string log = m_host.Logged(() =>
        {
            ISampleDataPane pane = m_host.UI.SampleDataPane;
            // Without a time range, ExtractSpectrum does nothing and creates no spectrum panes.
            Assert.False(pane.CanExtractSpectrum);
            pane.ExtractSpectrum();
            Assert.False(pane.HasSpectrumPanes || pane.CanSearchLibrary);
            // Selecting the 1.2 to 1.4 time range makes extraction possible.
            m_host.Form.SampleDataPane.PlotControl.TimeRange = new Range { Start = 1.2, End = 1.4 };
            Assert.True(pane.CanExtractSpectrum);
            pane.ExtractSpectrum();
            Assert.True(pane.HasSpectrumPanes && pane.CanSearchLibrary);
            Assert.False(pane.CanCreateNewTargetCompound);
            // Only SearchLibrary writes to the log.
            pane.SearchLibrary();
            pane.ClearSpectrumPanes();
            Assert.False(pane.HasSpectrumPanes);
            // Clears the range for later tests.
            m_host.Form.SampleDataPane.PlotControl.TimeRange = null;
        });
        Assert.Equal("[host] SampleData.SearchLibrary", log);
    }

    [Fact]
    public void FindCompoundsShowsTheComponentsOrSaysNoneWereFound()
    {
        int steps = 0;
        // One DeconvolutionStep event is raised for each of the three components found.
        m_host.Form.PresentationState.DeconvolutionStep += delegate { steps++; };
        string log = m_host.Logged(() => m_host.UI.SampleDataPane.FindCompounds());
        Assert.Equal("[host] SampleData.ShowComponents Caffeine, Theophylline, Caffeine-d9", log);
        Assert.Equal(3, steps);
        // With no peak rows, FindCompounds finds nothing and shows a modal message instead of
        // logging.
        m_host.Run(() => m_host.Form.PresentationState.Context.BatchDataSet.Peak.Clear());
        string message = null;
        // The recorded text only proves that a form appeared before it was closed.
        log = m_host.Logged(() => m_host.Modal(() => m_host.UI.SampleDataPane.FindCompounds(), form => { message = form.Text + form.Controls.Count; form.Close(); }));
        Assert.NotNull(message);
        Assert.Equal("", log);
        // Reopening the batch restores the cleared peaks.
        m_host.OpenExampleBatch();
    }

    [Fact]
    public void MetricsPlotSeriesGoToTheActivePane()
    {
        m_host.Run(() =>
        {
            IMetricsPlot plot = m_host.UI.MetricsPlot;
            // Watches the active pane's data directly to check the series count and color.
            var data = m_host.Form.MetricsPlotPane.PlotControl.GetActivePaneData();
            plot.Clear();
            Color next = data.NextColor;
            // Without a color argument, a series takes the next color and so advances NextColor.
            plot.AddSeriesToActivePane("RetentionTime");
            Assert.NotEqual(next, data.NextColor);
            // Column names may carry a table prefix such as "Peak.".
            plot.AddSeriesToActivePane("Peak.RetentionTime", Color.Black);
            Assert.Equal(2, data.SeriesCount);
            plot.Clear();
            Assert.Equal(0, data.SeriesCount);
            Assert.True(plot.IsPlottableColumn("Peak.RetentionTime") && plot.IsPlottableColumn("SampleAmount"));
            // A text column, a column under the wrong table prefix and an unknown name are all
            // rejected.
            Assert.False(plot.IsPlottableColumn("CompoundName") || plot.IsPlottableColumn("Batch.RetentionTime") || plot.IsPlottableColumn("None"));
        });
    }

    [Fact]
    public void SignalInfoComparesByDeviceOrdinalAndName()
    {
        m_host.Run(() =>
        {
            SignalInfo[] signals = m_host.UI.SampleDataPane.GetAvailableSignals().Cast<SignalInfo>().ToArray();
            SignalInfo again = (SignalInfo)m_host.UI.SampleDataPane.GetAvailableSignals()[0];
            SignalInfo none = null;
            // The operators accept null on either side; signals[0] and again come from separate
            // calls and still compare equal.
            Assert.True(signals[0] == again && !(signals[0] != again) && signals[0] != signals[1] && none == null && signals[0] != none);
            Assert.True(signals[0] < signals[1] && signals[2] > signals[1] && !(signals[0] > again));
            // Equals compares by value, even against another ISignalInfo implementation.
            Assert.True(signals[0].Equals(new Signal { DeviceName = "MS", OrdinalNumber = 1, SignalName = "181.1 -> 124.0" }));
            // The ordinal decides before the name: "1" would sort ahead of "181.1 -> 124.0" by
            // name, yet ordinal 1 before 2 gives -1.
            Assert.Equal(-1, Math.Sign(((IComparable<ISignalInfo>)signals[0]).CompareTo(new Signal { DeviceName = "MS", OrdinalNumber = 2, SignalName = "1" })));
        });
    }
}

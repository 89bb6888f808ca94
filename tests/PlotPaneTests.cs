using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Xunit;

[Collection("Host")]
public class PlotPaneTests
{
    private readonly HostFixture m_host;

    public PlotPaneTests(HostFixture host)
    {
        m_host = host;
    }

    private sealed class Signal : ISignalInfo
    {
        public string DeviceName { get; set; }
        public int OrdinalNumber { get; set; }
        public string SignalName { get; set; }
        public bool IsMS { get { return false; } }
    }

    [Fact]
    public void CalibrationPointExistsOnlyForACalibrationSampleWithItsReferenceRows()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            ICalCurvePane pane = m_host.UI.CalCurvePane;
            Assert.True(pane.CalibrationPointExists(1));
            Assert.False(pane.CalibrationPointExists(2));
            Assert.False(pane.CalibrationPointExists(99));
            m_host.Form.PresentationState.Context.BatchDataSet.Batch.FindByBatchIDSampleID(1, 1).DataFileName = "Other.d";
            Assert.False(pane.CalibrationPointExists(1));
        });
        m_host.OpenExampleBatch();
    }

    [Fact]
    public void ExportWritesTheZoomedPlotImage()
    {
        string file = Path.Combine(Path.GetTempPath(), "export-test.png");
        m_host.Run(() =>
        {
            IChromSpecPane pane = m_host.UI.ChromSpecPane;
            Assert.True(pane.CanExport);
            IExportPlotParameters parameters = pane.CreateExportParameters();
            parameters.FilePath = file;
            parameters.ImageFormat = ImageFormat.Png;
            parameters.Zoom = 1.5f;
            pane.Export(parameters);
            Size client = m_host.Form.ChromSpecPane.PlotControl.ClientSize;
            using (Image image = Image.FromFile(file))
            {
                Assert.Equal((int)Math.Round(client.Width * 1.5 + 0.5), image.Width);
                Assert.Equal((int)Math.Round(client.Height * 1.5 + 0.5), image.Height);
            }
            Assert.Throws<ArgumentNullException>(() => pane.Export(null));
        });
        File.Delete(file);
    }

    [Fact]
    public void SignalsAreShownAndHiddenByDeviceOrdinalAndName()
    {
        m_host.Run(() =>
        {
            ISampleDataPane pane = m_host.UI.SampleDataPane;
            pane.DisplaySignal(new Signal { DeviceName = "DAD", OrdinalNumber = 1, SignalName = "A" });
            pane.DisplaySignal(new Signal { DeviceName = null, OrdinalNumber = 2, SignalName = "B" });
            ISignalInfo[] shown = pane.GetDisplayedSignals();
            Assert.Single(shown);
            Assert.True(shown[0].Equals(new Signal { DeviceName = "DAD", OrdinalNumber = 1, SignalName = "A" }));
            Assert.False(shown[0].Equals(new Signal { DeviceName = "DAD", OrdinalNumber = 2, SignalName = "A" }));
            pane.HideSignal(new Signal { DeviceName = "DAD", OrdinalNumber = 1, SignalName = "A" });
            Assert.Empty(pane.GetDisplayedSignals());
        });
    }
}

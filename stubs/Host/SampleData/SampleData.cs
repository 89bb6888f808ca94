// Stand-in for the host application's sample data pane (SampleData): its plot of the signals of a
// sample's data file. No data files are read here, so no signals are available; settings are plain
// state and actions on the host's screen are logged.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Controls2;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.SampleData
{
    public class Signal
    {
        public Signal(string deviceName, int ordinalNumber, string signalName)
        {
            if (string.IsNullOrEmpty(deviceName))
                throw new ArgumentException("A signal needs a device name.", "deviceName");
            DeviceName = deviceName;
            OrdinalNumber = ordinalNumber;
            SignalName = signalName;
        }

        public string DeviceName { get; private set; }
        public int OrdinalNumber { get; private set; }
        public string SignalName { get; private set; }
        public bool IsMS { get { return DeviceName.StartsWith("MS", StringComparison.OrdinalIgnoreCase); } }
        public override int GetHashCode() { return DeviceName.GetHashCode() ^ OrdinalNumber ^ (SignalName ?? "").GetHashCode(); }
        public override string ToString() { return DeviceName + OrdinalNumber + " " + SignalName; }
    }

    public class PlotControl : Agilent.MassSpectrometry.GUI.Plot.PlotControl
    {
        private readonly List<Signal> m_available = new List<Signal>();
        private readonly List<Signal> m_displayed = new List<Signal>();

        public PlotControl()
        {
            AutoScale = true;
            ShowTic = true;
            MaxNumVisibleRows = 4;
        }

        public static int CompareSignal(Signal a, Signal b)
        {
            int c = string.CompareOrdinal(a.DeviceName, b.DeviceName);
            if (c == 0) c = a.OrdinalNumber.CompareTo(b.OrdinalNumber);
            if (c == 0) c = string.CompareOrdinal(a.SignalName, b.SignalName);
            return c;
        }

        public Signal[] GetAvailableSignals() { return m_available.ToArray(); }
        public Signal[] GetDisplayedSignals() { return m_displayed.ToArray(); }
        public Color GetSignalColor(Signal signal) { return Color.Blue; }

        public void DisplaySignal(Signal signal)
        {
            if (!m_displayed.Exists(s => CompareSignal(s, signal) == 0))
                m_displayed.Add(signal);
        }

        public void HideSignal(Signal signal) { m_displayed.RemoveAll(s => CompareSignal(s, signal) == 0); }

        public bool AutoScale { get; set; }
        public bool CanAutoScale { get { return true; } }
        public void AutoScaleX() { HostLog.Write("SampleData.AutoScaleX"); }
        public void AutoScaleY() { HostLog.Write("SampleData.AutoScaleY"); }
        public bool CanCopy { get { return true; } }
        public void Copy() { HostLog.Write("SampleData.Copy"); }
        public bool CanCreateTargetCompound { get { return false; } }
        public bool CanCreateTargetQualifier { get { return false; } }
        public void CreateTargetCompound() { HostLog.Write("SampleData.CreateTargetCompound"); }
        public void CreateTargetQualifier() { HostLog.Write("SampleData.CreateTargetQualifier"); }
        public bool HasSpectrumPanes { get; private set; }
        public void ClearSpectrumPanes() { HasSpectrumPanes = false; }
        public void ShowSpectrum(double start, double end) { HasSpectrumPanes = true; }
        public short MaxNumVisibleRows { get; set; }
        public bool CanSearchLibrary { get { return false; } }
        public void SearchLibrary() { HostLog.Write("SampleData.SearchLibrary"); }
        public bool CanFindComponents { get { return false; } }
        public List<Component> FindComponents() { return new List<Component>(); }
        public void ShowComponents(List<Component> components) { HostLog.Write("SampleData.ShowComponents " + components.Count); }
        /// <summary>The time range the user selected; none here.</summary>
        public IRange TimeRange { get { return null; } }
        public NormalizeType NormalizeType { get; set; }
        public bool CanNormalizeEachX { get { return false; } }
        public bool ShowTic { get; set; }
        public bool ShowCurrentCompound { get; set; }
        public bool OverlayTargetCompounds { get; set; }
        public bool OverlayIstdCompounds { get; set; }
        public IPropertyPage[] CreatePropertyPages() { return new IPropertyPage[0]; }
    }

    public class SampleDataControl : UserControl
    {
        private readonly PlotControl m_plotControl = new PlotControl();

        public SampleDataControl()
        {
            m_plotControl.Dock = DockStyle.Fill;
            Controls.Add(m_plotControl);
        }

        public PlotControl PlotControl { get { return m_plotControl; } }
    }
}

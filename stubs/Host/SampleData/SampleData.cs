// Stand-in for the host application's sample data pane (SampleData): its plot of the signals of the
// current sample's data file. No data files are read here: a sample's signals are the transitions
// its compounds list, and deconvolution finds the compounds that have a peak. Settings are plain
// state and actions on the host's screen are logged.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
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
        private static readonly Color[] s_colors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown };
        private readonly DataNavigator m_navigator;
        private readonly List<Signal> m_displayed = new List<Signal>();
        private bool m_showTic;

        public PlotControl(DataNavigator navigator)
        {
            m_navigator = navigator;
            AutoScale = true;
            ShowTic = true;
            MaxNumVisibleRows = 4;
            navigator.PresentationState.BatchFileOpened += delegate
            {
                m_displayed.Clear();
                ClearSpectrumPanes();
                TimeRange = null;
            };
        }

        public static int CompareSignal(Signal a, Signal b)
        {
            int c = string.CompareOrdinal(a.DeviceName, b.DeviceName);
            if (c == 0) c = a.OrdinalNumber.CompareTo(b.OrdinalNumber);
            if (c == 0) c = string.CompareOrdinal(a.SignalName, b.SignalName);
            return c;
        }

        /// <summary>The target compounds of the navigator's current sample.</summary>
        private IEnumerable<QuantitationDataSet.TargetCompoundRow> SampleCompounds
        {
            get { short sampleId = m_navigator.SampleId; return m_navigator.Compounds.Where(r => r.SampleID == sampleId); }
        }

        /// <summary>The MS signals of the current sample's data file: one for each transition its compounds were acquired at.</summary>
        public Signal[] GetAvailableSignals()
        {
            List<Signal> signals = SampleCompounds.Where(r => !r.IsNull("Transition")).Select(r => (string)r["Transition"])
                .Distinct().Select(t => new Signal("MS", 1, t)).ToList();
            signals.Sort(CompareSignal);
            return signals.ToArray();
        }

        public Signal[] GetDisplayedSignals() { return m_displayed.ToArray(); }

        /// <summary>Each available signal has its own colour; an unknown one has none.</summary>
        public Color GetSignalColor(Signal signal)
        {
            int index = Array.FindIndex(GetAvailableSignals(), s => CompareSignal(s, signal) == 0);
            return index < 0 ? Color.Empty : s_colors[index % s_colors.Length];
        }

        public void DisplaySignal(Signal signal)
        {
            if (!GetAvailableSignals().Any(s => CompareSignal(s, signal) == 0))
                throw new ArgumentException("The sample has no signal " + signal + ".", "signal");
            if (!m_displayed.Exists(s => CompareSignal(s, signal) == 0))
                m_displayed.Add(signal);
            Relayout();
        }

        public void HideSignal(Signal signal)
        {
            m_displayed.RemoveAll(s => CompareSignal(s, signal) == 0);
            Relayout();
        }

        /// <summary>One row for the TIC where it shows, one for each displayed signal, and one for the spectrum where one is extracted.</summary>
        private void Relayout()
        {
            List<string> titles = new List<string>();
            if (ShowTic) titles.Add("TIC");
            titles.AddRange(m_displayed.Select(s => s.ToString()));
            if (HasSpectrumPanes) titles.Add("Spectrum " + m_spectrum);
            SetLayout(titles.ToArray());
        }

        public bool AutoScale { get; set; }
        public bool CanAutoScale { get { return true; } }
        public void AutoScaleX() { HostLog.Write("SampleData.AutoScaleX"); }
        public void AutoScaleY() { HostLog.Write("SampleData.AutoScaleY"); }
        public bool CanCopy { get { return true; } }
        public void Copy() { HostLog.Write("SampleData.Copy"); }
        /// <summary>A compound or qualifier is created in the method being edited from an extracted spectrum.</summary>
        public bool CanCreateTargetCompound { get { return HasSpectrumPanes && m_navigator.PresentationState.EditingMethod; } }
        public bool CanCreateTargetQualifier { get { return CanCreateTargetCompound && m_navigator.IsCompoundValid; } }
        public void CreateTargetCompound() { HostLog.Write("SampleData.CreateTargetCompound"); }
        public void CreateTargetQualifier() { HostLog.Write("SampleData.CreateTargetQualifier"); }

        private string m_spectrum;
        public bool HasSpectrumPanes { get { return m_spectrum != null; } }
        public void ClearSpectrumPanes() { m_spectrum = null; Relayout(); }

        public void ShowSpectrum(double start, double end)
        {
            m_spectrum = start.ToString("0.###", CultureInfo.InvariantCulture) + "-" + end.ToString("0.###", CultureInfo.InvariantCulture) + " min";
            Relayout();
        }

        public short MaxNumVisibleRows { get; set; }
        public bool CanSearchLibrary { get { return HasSpectrumPanes; } }
        public void SearchLibrary() { HostLog.Write("SampleData.SearchLibrary"); }
        public bool CanFindComponents { get { return m_navigator.IsSampleValid; } }

        /// <summary>
        /// Deconvolutes the current sample, one step for each of its target compounds, raising the
        /// presentation state's deconvolution events; a component is found for each compound with a peak.
        /// </summary>
        public List<Component> FindComponents()
        {
            PresentationState state = m_navigator.PresentationState;
            QuantitationDataSet.TargetCompoundRow[] targets = SampleCompounds.ToArray();
            QuantitationDataSet.BatchRow row = m_navigator.Samples.FirstOrDefault(r => r.SampleID == m_navigator.SampleId);
            string sample = row == null || row.IsNull("SampleName") ? "" : (string)row["SampleName"];
            List<Component> components = new List<Component>();
            state.RaiseDeconvolutionStart(new AnalysisEventArgs(targets.Length, 0, sample));
            for (int i = 0; i < targets.Length; i++)
            {
                string name = targets[i].IsNull("CompoundName") ? "" : targets[i].CompoundName;
                state.RaiseDeconvolutionStep(new AnalysisEventArgs(targets.Length, i, name));
                if (targets[i].GetPeakRows().Length > 0)
                    components.Add(new Component(name));
            }
            state.RaiseDeconvolutionEnd(new AnalysisEventArgs(targets.Length, targets.Length - 1, sample));
            return components;
        }

        public void ShowComponents(List<Component> components)
        {
            HostLog.Write("SampleData.ShowComponents " + string.Join(", ", components.Select(c => c.Name)));
        }

        /// <summary>The time range the user selected on the plot, or null.</summary>
        public IRange TimeRange { get; set; }
        public NormalizeType NormalizeType { get; set; }
        /// <summary>Each signal can be normalized on its own where more than one shows.</summary>
        public bool CanNormalizeEachX { get { return Panes.Count > 1; } }

        public bool ShowTic
        {
            get { return m_showTic; }
            set { m_showTic = value; Relayout(); }
        }

        public bool ShowCurrentCompound { get; set; }
        public bool OverlayTargetCompounds { get; set; }
        public bool OverlayIstdCompounds { get; set; }
    }

    public class SampleDataControl : UserControl
    {
        private readonly PlotControl m_plotControl;

        public SampleDataControl(DataNavigator navigator)
        {
            m_plotControl = new PlotControl(navigator) { Name = "SampleData" };
            m_plotControl.Dock = DockStyle.Fill;
            Controls.Add(m_plotControl);
        }

        public PlotControl PlotControl { get { return m_plotControl; } }
    }
}

// Stand-in for the host application's plot panes (AnalysisForm): the base of the plot panes and the
// chromatogram/spectrum pane. Display settings are plain state, which StoreSettings copies into the
// pane's configuration; actions on the host's screen are logged.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Configuration;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Controls2;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm
{
    public abstract class PlotPaneBase : UserControl
    {
        private readonly PlotControl m_plotControl = new PlotControl();

        protected PlotPaneBase()
        {
            m_plotControl.Dock = DockStyle.Fill;
            m_plotControl.Name = GetType().Name;
            m_plotControl.SetLayout(GetType().Name);
            Controls.Add(m_plotControl);
            AutoScale = true;
        }

        public PlotControl PlotControl { get { return m_plotControl; } }
        public bool AutoScale { get; set; }
        public bool CanAutoScale { get { return true; } }
        public void AutoScaleX() { HostLog.Write(GetType().Name + ".AutoScaleX"); }
        public void AutoScaleY() { HostLog.Write(GetType().Name + ".AutoScaleY"); }
        public bool CanCopy { get { return true; } }
        public void Copy() { HostLog.Write(GetType().Name + ".Copy"); }
        public void PageSetup() { HostLog.Write(GetType().Name + ".PageSetup"); }
        public void PrintPreview() { HostLog.Write(GetType().Name + ".PrintPreview"); }
        public void Print(bool displayDialog) { HostLog.Write(GetType().Name + ".Print"); }
        /// <summary>One page of the pane's display settings; applying it stores them.</summary>
        public IPropertyPage[] CreatePropertyPages() { return new IPropertyPage[] { new DisplayPropertyPage("Display", this, StoreSettings) }; }
        /// <summary>Writes the pane's display settings into its configuration section.</summary>
        public virtual void StoreSettings() { }
    }

    public partial class ChromSpec : PlotPaneBase
    {
        private readonly DataNavigator m_navigator;

        public ChromSpec(DataNavigator navigator)
        {
            m_navigator = navigator;
        }

        /// <summary>The integration actions work on the current compound's chromatogram, so they need one.</summary>
        private bool HasCompound { get { return m_navigator.IsCompoundValid; } }
        public DataUnit ChromatogramXUnit { get; set; }
        public bool CanClearManualIntegration { get { return HasCompound; } }
        public bool CanFitToPeak { get { return true; } }
        public bool CanManualIntegrate { get { return HasCompound; } }
        public bool CanZeroPeak { get { return HasCompound; } }
        public bool CanFitToCalibrationLevel { get { return true; } }
        public bool CanShowDeconvolutedComponents { get { return HasCompound; } }
        public bool CanShowIntegrationSetupDialog { get { return HasCompound; } }
        public bool CanRestoreIntegrationSetup { get { return HasCompound; } }
        public bool ManualIntegrationMode { get; private set; }
        public bool FillPeaks { get; set; }
        public bool FitToPeak { get; set; }
        public bool FitToLowestLevel { get; set; }
        public bool FitToHighestLevel { get; set; }
        public bool NormalizeQualifiers { get; set; }
        public bool ShowBaselineCalculationPoints { get; set; }
        public bool ShowBaselines { get; set; }
        public bool ShowChromatogram { get; set; }
        public bool ShowIstd { get; set; }
        public bool ShowQualifierAnnotations { get; set; }
        public bool ShowQualifiers { get; set; }
        public bool ShowSpectrum { get; set; }
        public bool ShowUncertaintyBand { get; set; }
        public bool ShowDeconvolutedComponents { get; set; }
        public void EnterManualIntegration() { ManualIntegrationMode = true; }
        public void ExitManualIntegration() { ManualIntegrationMode = false; }
        public void ClearManualIntegration() { HostLog.Write("ChromSpec.ClearManualIntegration"); }
        public void ZeroPeak() { HostLog.Write("ChromSpec.ZeroPeak"); }
        public void ShowPeakLabelsDialog() { HostLog.Write("ChromSpec.ShowPeakLabelsDialog"); }
        public void ShowIntegrationSetupDialog() { HostLog.Write("ChromSpec.ShowIntegrationSetupDialog"); }
        public void RestoreIntegrationSetup() { HostLog.Write("ChromSpec.RestoreIntegrationSetup"); }

        public override void StoreSettings()
        {
            IDictionary<string, object> settings = ChromSpecConfiguration.Settings;
            settings["AutoScale"] = AutoScale;
            settings["ChromatogramXUnit"] = ChromatogramXUnit;
            settings["FillPeaks"] = FillPeaks;
            settings["FitToPeak"] = FitToPeak;
            settings["FitToLowestLevel"] = FitToLowestLevel;
            settings["FitToHighestLevel"] = FitToHighestLevel;
            settings["NormalizeQualifiers"] = NormalizeQualifiers;
            settings["ShowBaselineCalculationPoints"] = ShowBaselineCalculationPoints;
            settings["ShowBaselines"] = ShowBaselines;
            settings["ShowChromatogram"] = ShowChromatogram;
            settings["ShowDeconvolutedComponents"] = ShowDeconvolutedComponents;
            settings["ShowIstd"] = ShowIstd;
            settings["ShowQualifierAnnotations"] = ShowQualifierAnnotations;
            settings["ShowQualifiers"] = ShowQualifiers;
            settings["ShowSpectrum"] = ShowSpectrum;
            settings["ShowUncertaintyBand"] = ShowUncertaintyBand;
        }
    }
}

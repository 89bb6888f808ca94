// Stand-in for the host application's calibration curve pane (AnalysisForm.CalCurve) with its
// curve-fit assistant table. Display settings are plain state; actions on the host's screen are
// logged.
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm
{
    public partial class CalCurve : PlotPaneBase
    {
        private readonly DataNavigator m_navigator;
        private readonly GridControlBase m_assistantTable = new GridControlBase();

        public CalCurve(DataNavigator navigator)
        {
            m_navigator = navigator;
        }

        /// <summary>The grid of the calibration rows of the current compound.</summary>
        public GridControlBase CurveFitAssistantTable
        {
            get { return m_assistantTable; }
        }

        public bool CurveFitAssistantVisible { get; private set; }
        public void ShowCurveFitAssistant() { CurveFitAssistantVisible = true; }
        public void HideCurveFitAssistant() { CurveFitAssistantVisible = false; }
        public bool CurveFitAssistantConfidenceBandVisible { get; set; }
        public bool CanAcceptAssistantCurve { get { return CurveFitAssistantVisible; } }
        public void AcceptAssistantCurve() { HostLog.Write("CalCurve.AcceptAssistantCurve"); }
        public void FitToLevels(IEnumerable<string> levelNames, bool includesOrigin)
        {
            HostLog.Write("CalCurve.FitToLevels " + string.Join(",", levelNames) + (includesOrigin ? " +origin" : ""));
        }
        public bool IsLogScaleX { get; set; }
        public bool IsLogScaleY { get; set; }
        public bool ShowIstdResponses { get; set; }
        public bool ShowQC { get; set; }
        public bool ShowCC { get; set; }
        public bool RelativeConcentration { get; set; }
        public bool ShowStandardDeviationBars { get; set; }
    }
}

// Stand-in for the host application's calibration curve pane (AnalysisForm.CalCurve) with its
// curve-fit assistant table. Display settings are plain state; actions on the host's screen are
// logged.
using System;
using System.Collections.Generic;
using System.Data;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm
{
    public partial class CalCurve : PlotPaneBase
    {
        private readonly DataNavigator m_navigator;
        private readonly GridControlBase m_assistantTable = new GridControlBase();
        private string m_boundTo;

        public CalCurve(DataNavigator navigator)
        {
            m_navigator = navigator;
            navigator.PresentationState.BatchFileOpened += delegate { m_boundTo = null; };
        }

        /// <summary>
        /// The grid of the calibration rows of the navigator's current compound in its current sample;
        /// there only while the assistant is shown. It is bound anew when the current compound changes.
        /// </summary>
        public GridControlBase CurveFitAssistantTable
        {
            get
            {
                if (!CurveFitAssistantVisible)
                    return null;
                short batchId = m_navigator.BatchId, sampleId = m_navigator.SampleId, compoundId = m_navigator.CompoundId;
                string at = batchId + "/" + sampleId + "/" + compoundId;
                if (at != m_boundTo)
                {
                    m_boundTo = at;
                    DataTable calibration = m_navigator.PresentationState.Context.BatchDataSet.Calibration;
                    DataTable rows = calibration.Clone();
                    foreach (DataRow row in calibration.Rows)
                    {
                        if (row["BatchID"].Equals(batchId) && row["SampleID"].Equals(sampleId) && row["CompoundID"].Equals(compoundId))
                            rows.ImportRow(row);
                    }
                    m_assistantTable.SetDataBinding(rows);
                }
                return m_assistantTable;
            }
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

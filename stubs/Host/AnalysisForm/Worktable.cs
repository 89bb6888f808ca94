// Stand-in for the host application's worktable pane (AnalysisForm.Worktable): the grid of the open
// batch, sample stepping through the samples that the display settings let through, the view modes
// and the outlier flags and filters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.FlagAndFilter;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm
{
    public enum TableViewMode { FlatTable, HorizontalNestedTable, VerticalNestedTable }

    public class Worktable : UserControl
    {
        private readonly DataNavigator m_navigator;
        private readonly GridControlBase m_grid = new GridControlBase();

        public Worktable(DataNavigator navigator)
        {
            m_navigator = navigator;
            m_grid.Dock = DockStyle.Fill;
            Controls.Add(m_grid);
            FlagFilterManager = new FlagFilterManager(navigator.PresentationState.Context.BatchDataSet);
            navigator.PresentationState.BatchFileOpened += delegate
            {
                QuantitationDataSet data = navigator.PresentationState.Context.BatchDataSet;
                m_grid.SetDataBinding(data);
            };
        }

        public GridControlBase GridControl { get { return m_grid; } }
        public FlagFilterManager FlagFilterManager { get; private set; }
        public TableViewMode TableViewMode { get; set; }
        public bool LockSampleColumns { get; set; }
        public bool SingleCompoundMode { get; set; }
        public bool DisplayAllSampleTypes { get; set; }
        public bool DisplayAllSampleGroups { get; set; }
        public bool GetDisplaySampleType(string type) { return true; }
        public void SetDisplaySampleType(string type, bool display) { }
        public bool GetDisplaySampleGroup(string group) { return true; }
        public void SetDisplaySampleGroup(string group, bool display) { }
        public string[] GetDisplayedSampleTypes() { return new string[0]; }
        public string[] GetDisplayedSampleGroups() { return new string[0]; }
        public void RefreshSampleFilter() { }
        public bool HasNextSample { get { return false; } }
        public bool HasPrevSample { get { return false; } }
        public void NextSample() { }
        public void PrevSample() { }
        public short CurrentLevelId { get { return -1; } }
        public short CurrentPeakId { get { return -1; } }
        public short CurrentQualifierId { get { return -1; } }
        public bool CanStartAutoReview { get { return false; } }
        public void StartAutoReview(bool reviewCompounds) { HostLog.Write("Worktable.StartAutoReview " + reviewCompounds); }
        public void ShowSelectOutliersDialog() { HostLog.Write("Worktable.ShowSelectOutliersDialog"); }
        public bool CanFillDown { get { return false; } }
        public void FillDown() { HostLog.Write("Worktable.FillDown"); }
    }
}

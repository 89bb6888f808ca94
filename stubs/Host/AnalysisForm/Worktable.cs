// Stand-in for the host application's worktable pane (AnalysisForm.Worktable): the grid of the open
// batch, sample stepping through the samples that the display settings let through, the view modes,
// the ids of the grid's active row (joined to the data navigator), fill down and the outlier flags and filters.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.FlagAndFilter;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm
{
    public enum TableViewMode { FlatTable, HorizontalNestedTable, VerticalNestedTable }

    public class Worktable : UserControl
    {
        private readonly DataNavigator m_navigator;
        private readonly GridControlBase m_grid = new GridControlBase();
        private readonly SampleFilter m_types;
        private readonly SampleFilter m_groups;
        private bool m_joining;

        public Worktable(DataNavigator navigator)
        {
            m_navigator = navigator;
            m_types = new SampleFilter(this, "SampleType");
            m_groups = new SampleFilter(this, "SampleGroup");
            m_grid.Dock = DockStyle.Fill;
            Controls.Add(m_grid);
            FlagFilterManager = new FlagFilterManager(navigator.PresentationState.Context.BatchDataSet);
            navigator.PresentationState.BatchFileOpened += delegate
            {
                QuantitationDataSet data = navigator.PresentationState.Context.BatchDataSet;
                m_grid.SetDataBinding(data);
                m_types.DisplayAll = true;
                m_groups.DisplayAll = true;
                Join(ActivateCurrentRow);
            };
            m_grid.AfterRowActivate += delegate { Join(NavigateToActiveRow); };
            navigator.Navigated += delegate { Join(ActivateCurrentRow); };
        }

        /// <summary>Runs one side of the join of the grid's active row and the navigator, unless the other side is running.</summary>
        private void Join(Action action)
        {
            if (m_joining)
                return;
            m_joining = true;
            try { action(); }
            finally { m_joining = false; }
        }

        /// <summary>Activating a row navigates to its sample, and to its compound where the row has one.</summary>
        private void NavigateToActiveRow()
        {
            DataRow row = m_grid.ActiveRow.ListObject;
            if (!row.Table.Columns.Contains("SampleID"))
                return;
            if (row.Table.Columns.Contains("CompoundID"))
                m_navigator.NavigateCompound((short)row["SampleID"], (short)row["CompoundID"]);
            else
                m_navigator.NavigateSample((short)row["SampleID"]);
        }

        /// <summary>Navigating activates the current sample's compound row, or its sample row where it has no such compound.</summary>
        private void ActivateCurrentRow()
        {
            m_grid.ActiveRow = FindRow(SchemaConsts.TargetCompoundTableName, true) ?? FindRow(SchemaConsts.BatchTableName, false);
        }

        /// <summary>The band's row of the current sample (and compound), passing over rows no longer in the data (a batch being opened).</summary>
        private UltraGridRow FindRow(string band, bool ofCompound)
        {
            if (!m_grid.DisplayLayout.Bands.Exists(band))
                return null;
            return m_grid.DisplayLayout.Bands[band].Rows.FirstOrDefault(r => !GridControlBase.IsGone(r)
                && (short)r.ListObject["SampleID"] == m_navigator.SampleId && (!ofCompound || (short)r.ListObject["CompoundID"] == m_navigator.CompoundId));
        }

        public GridControlBase GridControl { get { return m_grid; } }
        public FlagFilterManager FlagFilterManager { get; private set; }
        public TableViewMode TableViewMode { get; set; }
        public bool LockSampleColumns { get; set; }
        public bool SingleCompoundMode { get; set; }

        public bool DisplayAllSampleTypes { get { return m_types.DisplayAll; } set { m_types.DisplayAll = value; } }
        public bool DisplayAllSampleGroups { get { return m_groups.DisplayAll; } set { m_groups.DisplayAll = value; } }
        public bool GetDisplaySampleType(string type) { return m_types.Get(type); }
        public void SetDisplaySampleType(string type, bool display) { m_types.Set(type, display); }
        public bool GetDisplaySampleGroup(string group) { return m_groups.Get(group); }
        public void SetDisplaySampleGroup(string group, bool display) { m_groups.Set(group, display); }
        public string[] GetDisplayedSampleTypes() { return m_types.Displayed; }
        public string[] GetDisplayedSampleGroups() { return m_groups.Displayed; }
        public void RefreshSampleFilter() { HostLog.Write("Worktable.RefreshSampleFilter"); }

        /// <summary>The nearest sample in the given direction from the current one that the settings let through, or null.</summary>
        private QuantitationDataSet.BatchRow Step(int step)
        {
            List<QuantitationDataSet.BatchRow> samples = m_navigator.Samples.ToList();
            short current = m_navigator.SampleId;
            for (int i = samples.FindIndex(r => r.SampleID == current) + step; i >= 0 && i < samples.Count; i += step)
            {
                if (m_types.Passes(samples[i]) && m_groups.Passes(samples[i]))
                    return samples[i];
            }
            return null;
        }

        public bool HasNextSample { get { return Step(1) != null; } }
        public bool HasPrevSample { get { return Step(-1) != null; } }
        public void NextSample() { MoveTo(Step(1)); }
        public void PrevSample() { MoveTo(Step(-1)); }

        private void MoveTo(QuantitationDataSet.BatchRow sample)
        {
            if (sample != null)
                m_navigator.NavigateSample(sample.SampleID);
        }

        public short CurrentLevelId { get { return ActiveRowId("LevelID", SchemaConsts.CalibrationTableName); } }
        public short CurrentPeakId { get { return ActiveRowId("PeakID", SchemaConsts.PeakTableName); } }

        public short CurrentQualifierId
        {
            get { return ActiveRowId("QualifierID", SchemaConsts.TargetQualifierTableName, SchemaConsts.PeakQualifierTableName); }
        }

        /// <summary>The id column of the grid's active row when that row is of one of the tables, else -1.</summary>
        private short ActiveRowId(string column, params string[] tables)
        {
            UltraGridRow row = m_grid.ActiveRow;
            return row != null && Array.IndexOf(tables, row.Band.Key) >= 0 ? (short)row.ListObject[column] : (short)-1;
        }

        public bool CanStartAutoReview { get { return m_navigator.PresentationState.HasBatch; } }
        public void StartAutoReview(bool reviewCompounds) { HostLog.Write("Worktable.StartAutoReview " + reviewCompounds); }
        public void ShowSelectOutliersDialog() { HostLog.Write("Worktable.ShowSelectOutliersDialog"); }
        public bool CanFillDown { get { return m_grid.CanFillDown; } }
        public void FillDown() { m_grid.FillDown(); }

        /// <summary>The values of one sample column that the worktable hides; a sample without a value always shows.</summary>
        private sealed class SampleFilter
        {
            private readonly Worktable m_owner;
            private readonly string m_column;
            private readonly HashSet<string> m_hidden = new HashSet<string>();

            internal SampleFilter(Worktable owner, string column)
            {
                m_owner = owner;
                m_column = column;
            }

            /// <summary>The distinct values of the column in the open batch.</summary>
            private IEnumerable<string> Values
            {
                get { return m_owner.m_navigator.Samples.Where(r => !r.IsNull(m_column)).Select(r => (string)r[m_column]).Distinct(); }
            }

            /// <summary>True while no value of the batch is hidden; false hides them all.</summary>
            internal bool DisplayAll
            {
                get { return !Values.Any(m_hidden.Contains); }
                set
                {
                    m_hidden.Clear();
                    if (!value)
                        m_hidden.UnionWith(Values);
                }
            }

            internal string[] Displayed { get { return Values.Where(Get).ToArray(); } }
            internal bool Get(string value) { return !m_hidden.Contains(value); }

            internal void Set(string value, bool display)
            {
                if (display)
                    m_hidden.Remove(value);
                else
                    m_hidden.Add(value);
            }

            internal bool Passes(QuantitationDataSet.BatchRow sample)
            {
                return sample.IsNull(m_column) || Get((string)sample[m_column]);
            }
        }
    }
}

// Stand-in for the host application's method setup panes (MethodSetup): the method table with its
// grid over the method data set, the method tasks with their task groups and the method error list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.MethodSetup
{
    public class QuantMethodCtrl : UserControl
    {
        private readonly PresentationState m_presentationState;
        private readonly GridControlBase m_grid = new GridControlBase();

        public QuantMethodCtrl(PresentationState presentationState)
        {
            m_presentationState = presentationState;
            m_grid.Dock = DockStyle.Fill;
            Controls.Add(m_grid);
            TimeSegmentFilterInfo = new TimeSegmentFilterInfo(CompoundFilterType.All, -1);
            presentationState.MethodEditingStarting += delegate
            {
                m_grid.SetDataBinding(presentationState.Context.MethodDataSet, SchemaConsts.TargetCompoundTableName,
                    SchemaConsts.TargetQualifierTableName, SchemaConsts.CalibrationTableName);
            };
            presentationState.MethodEditingEnding += delegate { m_grid.SetDataBinding(null); };
        }

        public GridControlBase GridControl { get { return m_grid; } }
        public MethodEditTaskMode MethodEditTaskMode { get; set; }
        public bool GroupByTimeSegment { get; set; }
        public bool CanGroupByTimeSegment { get { return m_presentationState.EditingMethod; } }
        public OutlierColumns OutlierSetup { get; set; }
        public TimeSegmentFilterInfo TimeSegmentFilterInfo { get; set; }

        /// <summary>The method's compound ids that the time-segment filter lets through, in table order.</summary>
        public short[] GetFilteredCompoundIds()
        {
            QuantitationDataSet method = m_presentationState.Context.MethodDataSet;
            if (method == null)
                return new short[0];
            TimeSegmentFilterInfo filter = TimeSegmentFilterInfo;
            return method.TargetCompound.Select().Cast<QuantitationDataSet.TargetCompoundRow>()
                .Where(c => filter.Type == CompoundFilterType.All || (!c.IsTimeSegmentNull() && c.TimeSegment == filter.TimeSegment))
                .Select(c => c.CompoundID).ToArray();
        }

        public bool CanDeleteRows { get { return m_grid.Selected.Rows.Count > 0; } }

        /// <summary>Deletes the selected rows (a compound's qualifiers with it) and drops them from the grid.</summary>
        public void DeleteRows()
        {
            foreach (UltraGridRow row in m_grid.Selected.Rows.Where(r => !GridControlBase.IsGone(r)).ToList())
                row.ListObject.Delete();
            m_grid.Selected.Rows.Clear();
            foreach (UltraGridBand band in m_grid.DisplayLayout.Bands)
                band.Rows.RemoveAll(GridControlBase.IsGone);
        }

        public bool CanFillDown { get { return m_grid.CanFillDown; } }
        public void FillDown() { m_grid.FillDown(); }

        /// <summary>Activates the given column's cell in the row of the edit-method state's current object.</summary>
        public void ActivateCell(string columnName)
        {
            EditMethodState state = m_presentationState.EditMethodState;
            string key = state.CurrentObjectIsTargetCompound ? SchemaConsts.TargetCompoundTableName
                : state.CurrentObjectIsTargetQualifier ? SchemaConsts.TargetQualifierTableName
                : state.CurrentObjectIsCalibration ? SchemaConsts.CalibrationTableName : null;
            if (key == null || !m_grid.DisplayLayout.Bands.Exists(key) || !m_grid.DisplayLayout.Bands[key].Columns.Exists(columnName))
                return;
            UltraGridBand band = m_grid.DisplayLayout.Bands[key];
            UltraGridRow row = band.Rows.FirstOrDefault(r => (short)r.ListObject["CompoundID"] == state.CurrentCompoundId
                && (state.CurrentQualifierId < 0 || (short)r.ListObject["QualifierID"] == state.CurrentQualifierId)
                && (state.CurrentLevelId < 0 || (short)r.ListObject["LevelID"] == state.CurrentLevelId));
            if (row == null)
                return;
            m_grid.ActiveRow = row;
            m_grid.ActiveCell = new UltraGridCell(row, band.Columns[columnName]);
        }

        public bool CanBrowseAcquisitionMethod { get { return false; } }
        public void BrowseAcquisitionMethod() { HostLog.Write("MethodTable.BrowseAcquisitionMethod"); }
    }

    /// <summary>The method tasks: task groups by id.</summary>
    public class MethodTasksControl : UserControl
    {
        private readonly List<IExplorerBarGroup> m_groups = new List<IExplorerBarGroup>
        {
            new ExplorerBarGroup("TargetCompound"), new ExplorerBarGroup("TargetQualifier"), new ExplorerBarGroup("Calibration")
        };

        /// <summary>Null for an unknown id.</summary>
        public IExplorerBarGroup GetGroup(string id)
        {
            return m_groups.Find(g => g.Id == id);
        }

        private sealed class ExplorerBarGroup : MarshalByRefObject, IExplorerBarGroup
        {
            internal ExplorerBarGroup(string id) { Id = id; Visible = true; }
            public string Id { get; private set; }
            public bool Visible { get; set; }
        }
    }

    /// <summary>The method error list: one line per validation message.</summary>
    public class MethodErrorListCtrl : UserControl
    {
        private readonly ListBox m_list = new ListBox { Dock = DockStyle.Fill };

        public MethodErrorListCtrl()
        {
            Controls.Add(m_list);
        }

        public void ShowMessages(MethodValidationMessage[] messages)
        {
            m_list.Items.Clear();
            foreach (MethodValidationMessage m in messages)
                m_list.Items.Add(m.MessageType + "\t" + m.TableName + "." + m.ColumnName + "\t" + m.Message);
        }
    }
}

// Stand-in for the host application's method setup panes (MethodSetup): the method table with its
// grid over the method data set, the method tasks and the method error list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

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

        public short[] GetFilteredCompoundIds()
        {
            return new short[0];
        }

        public bool CanDeleteRows { get { return false; } }
        public void DeleteRows() { }
        public bool CanFillDown { get { return false; } }
        public void FillDown() { HostLog.Write("MethodTable.FillDown"); }
        public void ActivateCell(string columnName) { }
        public bool CanBrowseAcquisitionMethod { get { return false; } }
        public void BrowseAcquisitionMethod() { HostLog.Write("MethodTable.BrowseAcquisitionMethod"); }
    }

    public class MethodTasksControl : UserControl
    {
        public IExplorerBarGroup GetGroup(string id)
        {
            return null;
        }
    }

    public class MethodErrorListCtrl : UserControl
    {
    }
}

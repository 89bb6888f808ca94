/*
 * Exposes the main form's method table control to the scripting interface. Each explicit interface
 * member forwards to the QuantMethodCtrl read through MethodTable, and GridControl gives the
 * GridPaneBase that control's grid. The pane keeps no state of its own, so every call acts on
 * whatever control the main form holds at that moment. The time-segment filter is the one place
 * where values are reshaped on the way through.
 */
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.MethodSetup;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// MethodTablePane class
	/// </summary>
	internal sealed class MethodTablePane : GridPaneBase, IMethodTablePane
	{
		/// <summary/>
		internal MethodTablePane(UIState uiState) : base(uiState, "MethodTablePane")
		{
		}

		#region Properties
		/// <summary>
		/// The method table control of the main form.
		/// </summary>
		private QuantMethodCtrl MethodTable
		{
			// Read from the main form on every access rather than cached.
			get {return this.UIState.MainForm.MethodTablePane;}
		}

		/// <summary/>
		protected override GridControlBase GridControl
		{
			// Overrides the base class's grid accessor with the grid inside the method table
			// control.
			get {return this.MethodTable.GridControl;}
		}

		#endregion

		#region IMethodTablePane Members

		/// <summary/>
		void IMethodTablePane.ActivateCell(string columnName)
		{
			this.MethodTable.ActivateCell(columnName);
		}

		/// <summary/>
		void IMethodTablePane.BrowseAcquisitionMethod()
		{
			this.MethodTable.BrowseAcquisitionMethod();
		}
		
		/// <summary/>
		bool IMethodTablePane.CanBrowseAcquisitionMethod
		{
			get {return this.MethodTable.CanBrowseAcquisitionMethod;}
		}

		/// <summary/>
		bool IMethodTablePane.CanDeleteRows
		{
			get {return this.MethodTable.CanDeleteRows;}
		}

		/// <summary/>
		bool IMethodTablePane.CanGroupByTimeSegment
		{
			get {return this.MethodTable.CanGroupByTimeSegment;}
		}

		/// <summary/>
		void IMethodTablePane.DeleteRows()
		{
			this.MethodTable.DeleteRows();
		}

		/// <summary/>
		short[] IMethodTablePane.GetFilteredCompoundIds()
        {
            return this.MethodTable.GetFilteredCompoundIds();
        }

        /// <summary/>
        bool IMethodTablePane.GroupByTimeSegment
		{
			get {return this.MethodTable.GroupByTimeSegment;}
			// The setter writes straight to the control.
			set {this.MethodTable.GroupByTimeSegment = value;}
		}

        /// <summary/>
        OutlierColumns IMethodTablePane.OutlierSetup
        {
			get {return this.MethodTable.OutlierSetup;}
			set {this.MethodTable.OutlierSetup = value;}
        }

        /// <summary/>
        void IMethodTablePane.SetTimeSegmentFilter(CompoundFilterType filterType, int timeSegment)
        {
            // The filter type and segment number are packed into a new TimeSegmentFilterInfo, and
            // the control's filter info is replaced as a whole rather than edited.
            this.MethodTable.TimeSegmentFilterInfo = new TimeSegmentFilterInfo(filterType, timeSegment);
        }


		/// <summary/>
        MethodEditTaskMode IMethodTablePane.TaskMode
		{
			get {return this.MethodTable.MethodEditTaskMode;}
			set {this.MethodTable.MethodEditTaskMode = value;}
		}

		/// <summary/>
		ITimeSegmentFilter IMethodTablePane.TimeSegmentFilter
		{
			// Each read builds a new TimeSegmentFilter around the control's current filter info.
			get {return new TimeSegmentFilter(MethodTable.TimeSegmentFilterInfo);}
		}

		/// <summary/>
		bool IMethodTablePane.CanFillDown
		{
			get {return this.MethodTable.CanFillDown;}
		}

		/// <summary/>
		void IMethodTablePane.FillDown()
		{
			this.MethodTable.FillDown();
		}

		#endregion
	}
}

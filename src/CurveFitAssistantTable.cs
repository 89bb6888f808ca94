/*
 * Exposes the curve fit assistant grid of the calibration curve pane to the script interface by
 * forwarding each ICurveFitAssistantTable and IGrid member to the pane or to its grid control. The
 * wrapper keeps only the UIState it was built with. It looks up the pane and grid through
 * UIState.MainForm on every call, so nothing is cached between calls. Most grid members return
 * null or false, or do nothing, when the grid lookup yields null. Exports write the grid to a file
 * as Excel, delimited text or indented XML through the matching exporter classes.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;


namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    #region

    // This file defines the following internal classes:
	//
	//		CurveFitAssistantTable

    #endregion

    /// <summary>
	/// A simple wrapper of Curve Fit Assistant Table.
    /// </summary>
    #region CurveFitAssistantTable

	internal sealed class CurveFitAssistantTable : MarshalByRefObject, ICurveFitAssistantTable, IGrid
    {
		/// <summary>
		/// The constructor does not touch MainForm; the pane and grid are looked up only when a
		/// member is used.
		/// </summary>
		internal CurveFitAssistantTable(UIState uiState)
		{
			m_uiState = uiState;
		}
		~CurveFitAssistantTable()
		{
			this.Dispose(false);
		}
		internal void Dispose()
		{
			this.Dispose(true);
		}
		private void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Read afresh from UIState.MainForm on each access, so a pane replaced after construction
		/// is the one used.
		/// </summary>
		private CalCurve CalCurvePane
		{
			get
			{
				return m_uiState.MainForm.CalCurvePane;
			}
		}

		/// <summary>
		/// The grid every IGrid member acts on; members copy it into a local once so the null check
		/// and the following call see the same instance.
		/// </summary>
		private GridControlBase GridControl
		{
			get
			{
				return m_uiState.MainForm.CalCurvePane.CurveFitAssistantTable;
			}
		}

		# region ICurveFitAssistantTable Members

		/// <summary>
		/// The getter reports the pane's own flag; the setter calls ShowCurveFitAssistant or
		/// HideCurveFitAssistant on every assignment without comparing against the current value.
		/// </summary>
		bool ICurveFitAssistantTable.Visible
		{
			get
			{
                return CalCurvePane.CurveFitAssistantVisible;
			}
			set
			{
				if (value)
				{
                    CalCurvePane.ShowCurveFitAssistant();
				}
				else
				{
                    CalCurvePane.HideCurveFitAssistant();
				}
			}
		}

		# endregion

		# region IGrid Implementation

		/// <summary>
		/// Key of the active row's band, or null when there is no grid or no active row.
		/// </summary>
		string IGrid.ActiveBandName
		{
			get
			{
				GridControlBase grid = GridControl;
				if (grid == null) return null;
				if (grid.ActiveRow != null)
				{
					return grid.ActiveRow.Band.Key;
				}
				return null;
			}
		}

		/// <summary>
		/// Key of the active cell's column, or null when there is no grid or no active cell.
		/// </summary>
		string IGrid.ActiveColumnName
		{
			get
			{
				GridControlBase grid = GridControl;
				if (grid == null) return null;
				if (grid.ActiveCell != null)
				{
					return grid.ActiveCell.Column.Key;
				}
				return null;
			}
		}

		bool IGrid.CanExpandAll
		{
			get
			{
				GridControlBase grid = GridControl;
				if (grid == null) return false;
				return grid.CanExpandAll;
			}
		}

		void IGrid.CollapseAll()
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				grid.CollapseAll();
			}
		}

		void IGrid.ExpandAll()
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				grid.ExpandAll();
			}
		}

		/// <summary>
		/// With no grid the file is not created; otherwise the using block disposes the exporter
		/// once Export returns or throws.
		/// </summary>
		void IGrid.ExportToExcel(string file)
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				using (GridExcelExporter exporter = new GridExcelExporter(file))
				{
					exporter.Export(grid);
				}
			}
		}

		void IGrid.ExportToText(string file, string delimiter)
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				System.Text.Encoding encoding = System.Text.Encoding.Default;
				// The system default encoding is kept unless the delimiter is exactly ","; for
				// example "\t" stays on Encoding.Default, while "," switches to the encoding from
				// GridPaneBase.GetCsvEncoding.
				if ("," == delimiter)
				{
					encoding = GridPaneBase.GetCsvEncoding();
				}
				// FileMode.Create overwrites an existing file; the nested usings dispose the
				// exporter, then the writer, then the stream, so buffered text is flushed before
				// the file closes.
				using (System.IO.Stream s = new System.IO.FileStream(file, System.IO.FileMode.Create, System.IO.FileAccess.Write))
				{
					using (System.IO.StreamWriter sw = new System.IO.StreamWriter(s, encoding))
					{
						using (GridTextExporter exporter = new GridTextExporter(sw, delimiter))
						{
							exporter.Export(grid);
						}
					}
				}
			}
		}

		void IGrid.ExportToXml(string file)
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				// Writes UTF-16 XML with indented formatting; the string "Quant" is handed to the
				// exporter as given.
				using (System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(file, System.Text.Encoding.Unicode))
				{
					writer.Formatting = System.Xml.Formatting.Indented;
					using (GridXmlExporter exporter = new GridXmlExporter(writer, "Quant"))
					{
						exporter.Export(grid);
					}
				}
			}
		}

		/// <summary>
		/// Logical names pass straight to the grid; with no grid the result is null.
		/// </summary>
		string IGrid.GetColumnCaption(string logicalBandName, string logicalColumnName)
		{
			GridControlBase grid = GridControl;
			if (grid == null) return null;
			return grid.GetColumnCaption(logicalBandName, logicalColumnName);
		}

		string[] IGrid.GetColumnNames(string logicalBandName)
		{
			GridControlBase grid = GridControl;
			if (grid == null) return null;
			return grid.GetColumnNames(logicalBandName);
		}

		string IGrid.GetLogicalBandName(string rawBandName, string rawColumnName)
		{
			GridControlBase grid = GridControl;
			if (grid == null) return null;
			return grid.GetLogicalBandName(rawBandName, rawColumnName);
		}

		string IGrid.GetLogicalColumnName(string rawBandName, string rawColumnName)
		{
			GridControlBase grid = GridControl;
			if (grid == null) return null;
			return grid.GetLogicalColumnName(rawBandName, rawColumnName);
		}

		void IGrid.HideColumn(string logicalBandName, string logicalColumnName)
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				grid.HideColumn(logicalBandName, logicalColumnName);
			}
		}

		bool IGrid.IsColumnVisible(string logicalBandName, string logicalColumnName)
		{
			GridControlBase grid = GridControl;
			if (grid == null) return false;
			return grid.IsColumnVisible(logicalBandName, logicalColumnName);
		}

		/// <summary>
		/// Translates the grid's last raw band and column pair into a logical band name; both raw
		/// names are passed because the mapping takes the pair.
		/// </summary>
		string IGrid.LastLogicalBandName
		{
			get
			{
				GridControlBase grid = GridControl;
				return grid.GetLogicalBandName(grid.LastRawBandName, grid.LastRawColumnName);
			}
		}

		/// <summary>
		/// Same translation as LastLogicalBandName, but yielding the logical column name.
		/// </summary>
		string IGrid.LastLogicalColumnName
		{
			get
			{
				GridControlBase grid = GridControl;
				return grid.GetLogicalColumnName(grid.LastRawBandName, grid.LastRawColumnName);
			}
		}

		/// <summary>
		/// Raw names come back as the grid holds them, with no mapping to logical names.
		/// </summary>
		string IGrid.LastRawBandName
		{
			get
			{
				return GridControl.LastRawBandName;
			}
		}

		string IGrid.LastRawColumnName
		{
			get
			{
				return GridControl.LastRawColumnName;
			}
		}

		void IGrid.LoadColumnSettings(string file)
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				grid.LoadColumnSettings(file);
			}
		}

		void IGrid.ResetColumns()
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				grid.ResetColumns();
			}
		}

		void IGrid.ResetSort()
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				grid.ResetSort();
			}
		}

		void IGrid.SaveColumnSettings(string file)
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				grid.SaveColumnSettings(file);
			}
		}

		void IGrid.ShowColumn(string logicalBandName, string logicalColumnName, string columnNameAfter)
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				grid.ShowColumn(logicalBandName, logicalColumnName, columnNameAfter);
			}
		}

		void IGrid.ShowColumnsDialog()
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				grid.ShowColumnsDialog();
			}
		}

		/// <summary>
		/// Takes raw band and column names, unlike HideColumn and ShowColumn, which take logical
		/// names.
		/// </summary>
		void IGrid.Sort(string rawBandName, string rawColumnName, bool ascending)
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				grid.Sort(rawBandName, rawColumnName, ascending);
			}
		}

		bool IGrid.SupportsSaveLoadColumnSettings()
		{
			GridControlBase grid = GridControl;
			if (grid == null) return false;
			return grid.SupportsSaveLoadColumnSettings();
		}

		/// <summary>
		/// The band's existence is tested first so an unknown band yields false instead of indexing
		/// Bands with a missing key; a known band then answers through its column collection.
		/// </summary>
		bool IGrid.ColumnExists(string rawBandName, string rawColumnName)
		{
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				Infragistics.Win.UltraWinGrid.UltraGridBand band = grid.DisplayLayout.Bands.Exists(rawBandName) ? grid.DisplayLayout.Bands[rawBandName] : null;
				if (band == null) return false;
				return band.Columns.Exists(rawColumnName);
			}
			return false;
		}

		/// <summary>
		/// Returns an empty array, never null, when there is no grid or no selection; each selected
		/// UltraGridRow is wrapped in a new GridRow in the order grid.Selected.Rows enumerates
		/// them.
		/// </summary>
		IGridRow[] IGrid.GetSelectedRows()
		{
			List<IGridRow> rows = new List<IGridRow>();
			GridControlBase grid = GridControl;
			if (grid != null)
			{
				foreach (Infragistics.Win.UltraWinGrid.UltraGridRow item in grid.Selected.Rows)
				{
					rows.Add(new GridRow(item));
				}
			}
			return rows.ToArray();
		}

        void IGrid.AutoFitColumns()
        {
            GridControlBase grid = GridControl;
            if (grid == null) return;

            grid.AutoFitColumns();
        }

		# endregion

		/// <summary>
		/// The only state this wrapper holds; all pane and grid access goes through it.
		/// </summary>
		private UIState m_uiState;
    }
    #endregion

} // end of namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls

/*
 * A scriptable row picker: callers set the table, columns, filter, title and initial selection
 * through the interface, then call ShowDialog. ShowDialog opens a modal dialog over a DataView of
 * the batch or method data set and keeps the chosen rows for SelectionCount and GetSelectedRow.
 * Derived classes hook in through CreateDialog, which builds a specialized dialog, and OnOk, which
 * copies extra values back after OK. Columns and the initial selection are applied only when the
 * dialog's Load event fires.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Dialogs;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// Implements ISelectRowsDialog interface
	/// </summary>
	internal class SelectRowsDialog : MarshalByRefObject, ISelectRowsDialog
	{
		bool ISelectRowsDialog.MethodTable
		{
			get { return m_methodTable; }
			set { m_methodTable = value; }
		}

		void ISelectRowsDialog.ClearColumns()
		{
			m_columns.Clear();
		}

		void ISelectRowsDialog.AddColumn(string columnName, string caption)
		{
			Column column = new Column();
			column.ColumnName = columnName;
			column.Caption = caption;
			column.Format = null;
			m_columns.Add(column);
		}

		void ISelectRowsDialog.AddColumn(string columnName, string caption, string format)
		{
			Column column = new Column();
			column.ColumnName = columnName;
			column.Caption = caption;
			column.Format = format;
			m_columns.Add(column);
		}

		bool ISelectRowsDialog.MultipleSelection
		{
			get { return m_multipleSelection; }
			set { m_multipleSelection = value; }
		}

		string ISelectRowsDialog.RowFilter
		{
			get { return m_rowFilter; }
			set { m_rowFilter = value; }
		}

		string ISelectRowsDialog.LabelText
		{
			get { return m_labelText; }
			set { m_labelText = value; }
		}

		int ISelectRowsDialog.HelpId
		{
			get { return m_helpId; }
			set { m_helpId = value; }
		}

		DialogResult ISelectRowsDialog.ShowDialog()
		{
			// When MethodTable is set but no method is being edited, Cancel is returned at once
			// and the previous selection is left in place.
			if (m_methodTable && (!m_uiState.MainForm.PresentationState.EditingMethod))
			{
				return DialogResult.Cancel;
			}

			// Earlier results are discarded here, so after any result other than OK,
			// SelectionCount is zero.
			m_rows.Clear();
			IWin32Window owner = null;
			// If the main form has been disposed, the owner stays null and the dialog is shown
			// without an owner.
			if ((m_uiState != null) && (!m_uiState.MainForm.IsDisposed))
			{
				owner = m_uiState.MainForm;
			}
			DataSet dataSet = null;
			if (m_methodTable)
			{
				dataSet = m_uiState.MainForm.PresentationState.Context.MethodDataSet;
			}
			else
			{
				dataSet = m_uiState.MainForm.PresentationState.Context.BatchDataSet;
			}
			DataTable dataTable = dataSet.Tables[m_tableName];

			DialogResult ret;
			using (SelectDataRowsDialog dialog = CreateDialog())
			{
				// OnLoad applies the columns and initial selection when the form loads, so it is
				// attached before ShowDialog and detached after it returns.
				dialog.Load += OnLoad;
				dialog.MultiSelect = m_multipleSelection;
				dialog.LabelText = m_labelText;
				dialog.Text = m_title;
				using (DataView dataView = new DataView(dataTable))
				{
					dataView.RowFilter = m_rowFilter;
					dialog.SetDataView(dataView);
					using (new ControlHelpMap(dialog, m_helpId))
					{
						ret = dialog.ShowDialog(owner);
					}
					if (DialogResult.OK == ret)
					{
						// OnOk runs before the rows are copied, so derived classes read their
						// extra values while the dialog is still undisposed.
						OnOk(dialog);
						foreach (DataRow row in dialog.GetSelectedRows())
						{
							m_rows.Add(new ScriptDataRow(row));
						}
					}
					dialog.Load -= OnLoad;
					return ret;
				}
			}
		}

		string ISelectRowsDialog.Title
		{
			get { return m_title; }
			set { m_title = value; }
		}

		string ISelectRowsDialog.Table
		{
			get { return m_tableName; }
			set { m_tableName = value; }
		}

		string ISelectRowsDialog.InitialSelectionCondition
		{
			get { return m_initialSelectCondition; }
			set { m_initialSelectCondition = value; }
		}

		int ISelectRowsDialog.SelectionCount
		{
			get { return m_rows.Count; }
		}

		IDataRow ISelectRowsDialog.GetSelectedRow(int index)
		{
			// The index is not range-checked here, so an out-of-range value throws from the list
			// indexer.
			return m_rows[index];
		}


		void OnLoad(object sender, EventArgs e)
		{
			SelectDataRowsDialog dlg = sender as SelectDataRowsDialog;

			// The dialog's columns are cleared first, so only the scripted columns appear, in the
			// order AddColumn was called.
			dlg.ClearColumns();
			foreach (Column column in m_columns)
			{
				dlg.AddColumn(column.ColumnName, column.Caption,
					column.Format);
			}

			// A null condition keeps the dialog's default selection.
			if (m_initialSelectCondition != null)
			{
				dlg.SelectRows(m_initialSelectCondition, true);
			}
		}

		// to enable derived classes to present different dialogs which can
		// do different initialization and cache different values
		virtual protected SelectDataRowsDialog CreateDialog()
		{
			return new SelectDataRowsDialog();
		}

		virtual protected void OnOk(SelectDataRowsDialog dialog)
		{
			return; // no op, derived classes can do initialization
		}

		// helper struct
		private struct Column
		{
			internal string ColumnName;
			internal string Caption;
			internal string Format;
		}

		internal SelectRowsDialog(UIState uiState)
		{
			m_uiState = uiState;
		}

		UIState m_uiState;
		bool m_methodTable;
		/// <summary>
		/// Defaults to the batch table, so Table needs setting only for other tables.
		/// </summary>
		string m_tableName = SchemaConsts.BatchTableName;
		bool m_multipleSelection;
		List<ScriptDataRow> m_rows = new List<ScriptDataRow>();
		List<Column> m_columns = new List<Column>();
		string m_rowFilter;
		string m_initialSelectCondition;
		string m_title;
		string m_labelText;
		int m_helpId;
	}
}

/*
 * Presents one table of a ScriptDataSetBase to scripts by name and turns System.Data rows into
 * ScriptDataRow wrappers. Every member goes through the Table property. Table looks the name up in
 * the data set's current DataSet each time rather than keeping a DataTable reference. When there
 * is no DataSet, or no table with that name, column names, Count and Select return empty arrays or
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	internal class ScriptDataTable : MarshalByRefObject, Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable
	{
		/// <summary>
		/// This back-reference is used only to fetch the current DataSet, and the name is the
		/// lookup key in its Tables collection.
		/// </summary>
		private ScriptDataSetBase m_dataset;
		private string m_name;
		internal ScriptDataTable(ScriptDataSetBase dataset, string name)
		{
			m_dataset = dataset;
			m_name = name;
		}

		~ScriptDataTable()
		{
			Dispose(false);
		}
		internal void Dispose()
		{
			Dispose(true);
		}
		/// <summary>
		/// This type owns no resources, so neither path changes the object.
		/// </summary>
		private void Dispose(bool disposing)
		{
		
		}


		protected DataTable Table
		{
			get
			{	
				DataSet ds = m_dataset.DataSet;
				// Both checks let each caller treat a missing data set and a missing table alike,
				// as null.
				if (ds == null || !ds.Tables.Contains(m_name))
				{
					return null;
				}
				return ds.Tables[m_name];
			}
		}

		string[] Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable.GetColumnNames()
		{
			List<string> columnNames = new List<string>();
			DataTable table = Table;
			if (table != null)
			{
				for (int i = 0; i < table.Columns.Count; i++)
				{
					columnNames.Add(table.Columns[i].ColumnName);
				}
			}

			// A missing table gives an empty array, not null.
			return columnNames.ToArray();
		}


		int Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable.Count
		{
			get
			{	
				DataTable table = Table;
				if (table == null)
				{
					return 0;
				}
				return table.Rows.Count;
			}
		}
		string Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable.Name
		{
			get
			{
				return m_name;
			}
		}
		Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataRow[] Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable.Select(string expression)
		{
			List<IDataRow> rows = new List<IDataRow>();
			DataTable table = Table;
			if (table!=null)
			{

				// DataTable.Select applies its filter syntax to the expression, and a null or
				// empty expression selects every row.
				DataRow[] dataRows = table.Select(expression);
				if (dataRows != null)
				{
					for (int i = 0; i < dataRows.Length; i++)
					{
						// Each call builds new ScriptDataRow wrappers, so two selections of the
						// same row return distinct objects.
						rows.Add(new Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls.ScriptDataRow(dataRows[i]));
					}
				}
			}
			return rows.ToArray();
		}

		Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataRow[] Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable.Select(string expression, string sort)
		{
			List<IDataRow> rows = new List<IDataRow>();
			DataTable table = Table;
			if (table!=null)
			{
				// The sort string uses DataTable sort syntax, a column name optionally followed by
				// ASC or DESC.
				DataRow[] dataRows = table.Select(expression, sort);
				if (dataRows != null)
				{
					for (int i = 0; i < dataRows.Length; i++)
					{
						rows.Add(new Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls.ScriptDataRow(dataRows[i]));
					}
				}
			}
			return rows.ToArray();
		}
		Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataRow Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable.this[int index]
		{
			get
			{
				DataTable table = Table;
				// The index refers to the table's current Rows collection, from 0 to Count − 1,
				// and each read returns a new wrapper.
				return new ScriptDataRow(table.Rows[index]);
			}
		}
	}
}

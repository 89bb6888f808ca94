/*
 * Wraps one DataRow so scripts can test and read its columns by name. Deriving from
 * MarshalByRefObject means callers in another application domain get a proxy to this row rather
 * than a copy.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	internal class ScriptDataRow : System.MarshalByRefObject, IDataRow
	{
		private DataRow m_row;

		internal ScriptDataRow( DataRow row ) {
			m_row = row;
		}

		internal DataRow Row {
			get {
				return m_row;
			}
		}

		bool IDataRow.IsNull( string column ) {
			return m_row.IsNull( column );
		}

		object IDataRow.this[string column] {
			get {
				// The value is returned as stored, so a null column comes back as DBNull.Value;
				// IsNull lets scripts test for that first.
				return m_row[column];
			}
		}
	}
}

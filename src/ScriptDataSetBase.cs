/*
 * Exposes six named tables of a data set that a subclass supplies, as script-facing IDataTable
 * wrappers. Each public property passes its table name and its backing field to GetTable. GetTable
 * creates a ScriptDataTable on first access and returns that same instance afterwards. The
 * wrappers hold only a name and a reference back to this object, so they read DataSet afresh on
 * every use. Dispose releases the cached wrappers, and a later property read builds new ones.
 */
using System;
using System.Data;
namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	internal abstract class ScriptDataSetBase : MarshalByRefObject
	{
		internal ScriptDataSetBase()
		{
		}

		/// <summary>
		/// The finalizer passes false, so wrappers are released only by an explicit Dispose call.
		/// </summary>
		~ScriptDataSetBase()
		{
			Dispose(false);
		}
		internal void Dispose()
		{
			Dispose(true);
		}
		/// <summary>
		/// Each field is nulled after disposal, so GetTable sees null and creates a fresh wrapper
		/// instead of returning a disposed one.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_batchTable != null)
				{
					m_batchTable.Dispose();
					m_batchTable = null;
				}
				if (m_targetCompoundTable != null)
				{
					m_targetCompoundTable.Dispose();
					m_targetCompoundTable = null;
				}
				if (m_targetQualifierTable != null)
				{
					m_targetQualifierTable.Dispose();
					m_targetQualifierTable = null;
				}
				if (m_calibrationTable != null)
				{
					m_calibrationTable.Dispose();
					m_calibrationTable = null;
				}
				if (m_peakTable != null)
				{
					m_peakTable.Dispose();
					m_peakTable = null;
				}
				if (m_peakQualifierTable != null)
				{
					m_peakQualifierTable.Dispose();
					m_peakQualifierTable = null;
				}

			}
		}
		/// <summary>
		/// ScriptDataTable.Table reads this on every access and treats null as having no tables.
		/// </summary>
		internal abstract DataSet DataSet
		{
			get;
		}
		private ScriptDataTable m_batchTable;
		private ScriptDataTable m_targetCompoundTable;
		private ScriptDataTable m_targetQualifierTable;
		private ScriptDataTable m_calibrationTable;
		private ScriptDataTable m_peakTable;
		private ScriptDataTable m_peakQualifierTable;
		/// <summary>
		/// The ref parameter lets GetTable store the new wrapper in the caller's field, so two
		/// reads of PeakTable return the same object.
		/// </summary>
		private Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable GetTable(string name, ref ScriptDataTable table)
		{
			if (table == null)
			{
				table = new ScriptDataTable(this, name);
			}
			return table;
		}
		public Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable BatchTable
		{
			get
			{
				return GetTable(SchemaConsts.BatchTableName, ref m_batchTable);
			}
		}
		public Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable TargetCompoundTable
		{
			get
			{
				return GetTable(SchemaConsts.TargetCompoundTableName, ref m_targetCompoundTable);
			}
		}
		public Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable TargetQualifierTable
		{
			get
			{
				return GetTable(SchemaConsts.TargetQualifierTableName, ref m_targetQualifierTable);
			}
		}

		public Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable CalibrationTable
		{
			get
			{
				return GetTable(SchemaConsts.CalibrationTableName, ref m_calibrationTable);
			}
		}
		public Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable PeakTable
		{
			get
			{
				return GetTable(SchemaConsts.PeakTableName, ref m_peakTable);
			}
		}
		public Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IDataTable PeakQualifierTable
		{
			get
			{
				return GetTable(SchemaConsts.PeakQualifierTableName, ref m_peakQualifierTable);
			}
		}
	}
}

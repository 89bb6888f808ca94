using System.Data;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// Methods are interesting in that they act like batches yet they belong
	/// to the AppCommandContext level, as well.
	/// </summary>
	class ScriptMethodDataSet : ScriptDataSetBase, IMethodDataSet
	{
		internal ScriptMethodDataSet(AppCommandContext context)
		{
			m_context = context;
		}

		internal override DataSet DataSet
		{
			get
			{
				// Returns null while no method is being edited, so callers must handle a null
				// DataSet instead of getting stale method data.
				if (!m_context.EditingMethod)
				{
					return null;
				}
				else
				{
					return m_context.MethodDataSet;
				}
			}
		}

		AppCommandContext m_context;
	}
}

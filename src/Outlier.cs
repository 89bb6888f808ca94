/*
 * Wraps a quantitative-analysis outlier definition behind the script-facing IOutlier interface,
 * forwarding each member to the wrapped object. As a MarshalByRefObject, it is reached through a
 * proxy rather than copied when used across application domains. GetOutlierInfo unwraps a
 * ScriptDataRow to its underlying row and wraps the result as OutlierInfo.
 */
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    public class Outlier : MarshalByRefObject, UIScriptIF.IOutlier
    {
        UIState m_uiState;
        Agilent.MassSpectrometry.DataAnalysis.Quantitative.IOutlier m_outlier;
       
        internal Outlier(UIState uiState, Agilent.MassSpectrometry.DataAnalysis.Quantitative.IOutlier outlier)
        {
            m_uiState = uiState;
            m_outlier = outlier;
        }

        OutlierCategories UIScriptIF.IOutlier.Category
        {
            get { return m_outlier.Category; }
        }

        OutlierColumns UIScriptIF.IOutlier.Column
        {
            // Column exposes the wrapped OutlierType; the wrapped OutlierColumn name is exposed
            // separately as FlagColumn.
            get { return m_outlier.OutlierType; }
        }

        string UIScriptIF.IOutlier.FlagColumn
        {
            get { return m_outlier.OutlierColumn; }

        }

        UIScriptIF.IOutlierInfo UIScriptIF.IOutlier.GetOutlierInfo(UIScriptIF.IDataRow row)
        {
            // Any IDataRow implementation other than ScriptDataRow yields null instead of an
            // exception.
            ScriptDataRow scriptRow = row as ScriptDataRow;
            if (scriptRow == null)
                return null;

            // The lookup is always made against this outlier's own flag column, so callers cannot
            // choose another column.
            Agilent.MassSpectrometry.DataAnalysis.Quantitative.OutlierInfo info = m_outlier.GetOutlierInfo(scriptRow.Row, m_outlier.OutlierColumn);
            return new OutlierInfo(info);
        }

        string[] UIScriptIF.IOutlier.GetPrerequisiteColumns()
        {
            return m_outlier.GetPrerequisiteColumns();
        }

        OutlierTables UIScriptIF.IOutlier.Table
        {
            get { return m_outlier.Table; }
        }

        string UIScriptIF.IOutlier.ValueColumn
        {
            get { return m_outlier.OutlierValueColumn; }
        }

    }
}

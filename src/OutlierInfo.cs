using System;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    /// <summary>
    /// Script-facing wrapper over the outlier information of one row; deriving from
    /// MarshalByRefObject lets scripts in another AppDomain call it by reference.
    /// </summary>
    public class OutlierInfo : MarshalByRefObject, IOutlierInfo
    {
        private Agilent.MassSpectrometry.DataAnalysis.Quantitative.OutlierInfo m_info;

        internal OutlierInfo(Agilent.MassSpectrometry.DataAnalysis.Quantitative.OutlierInfo info)
        {
            m_info = info;
        }

        bool IOutlierInfo.IsOutlier
        {
            get { return m_info.IsOutlier; }
        }

        string IOutlierInfo.Flag
        {
            get { return m_info.Flag; }
        }

        object IOutlierInfo.Value
        {
            get { return m_info.Value; }
        }
    }
}

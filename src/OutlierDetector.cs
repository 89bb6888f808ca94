using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// Script access to the OutlierDetector class
	/// </summary>
	public class OutlierDetector : MarshalByRefObject, IOutlierDetector
	{
        private UIState m_uiState;

        internal OutlierDetector(UIState uiState)
		{
            m_uiState = uiState;
		}

		~OutlierDetector()
		{
			Dispose(false);
		}

		internal void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Holds no resources of its own, so both dispose paths are empty.
		/// </summary>
		private void Dispose(bool disposing)
		{
		}

        /// <summary>
        /// Loads a new Outlier object, as specified, from the current OutlierDetector instance.
        /// </summary>
        UIScriptIF.IOutlier IOutlierDetector.GetOutlier(OutlierColumns outlierType)
        {
            // The detector is fetched for whichever batch is currently loaded on every call.
            var olDetector = Agilent.MassSpectrometry.DataAnalysis.Quantitative.OutlierDetector.GetInstance(m_uiState.PresentationState.Context.BatchDataSet);
            var outlier = olDetector.GetOutlierByType(outlierType);
            // No outlier of this type gives null rather than an empty wrapper.
            if (outlier == null)
                return null;
            else
                return new Outlier(m_uiState, outlier);
        }
    }
}

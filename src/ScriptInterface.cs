using System;



namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    /// <summary>
    /// Derives from MarshalByRefObject so scripts receive a proxy and their calls act on this
    /// object rather than a copy. The wrappers below are created here and owned here, but the UI
    /// state and command context are only borrowed.
    /// </summary>
    public sealed class ScriptInterface : MarshalByRefObject, UIScriptIF.IScriptInterface
    {
        // member variables
        private UIState m_uiState = null;
        private AppCommandContext m_context = null;
        private ScriptBatchDataSet m_batchDataSet = null;
        private ScriptMethodDataSet m_methodDataSet = null;
        private ComplianceCore m_compliance = null;
        private OutlierDetector m_outlierDetector = null;
        private ReportTaskQueue m_reportTaskQueue = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="uiState">The UI state.</param>
        /// <param name="context">The command context.</param>
        internal ScriptInterface(UIState uiState, AppCommandContext context)
        {
            m_uiState = uiState;
            m_context = context;
        }

        /// <summary>
        /// This only reaches Dispose(false), which releases nothing. Other managed objects may
        /// already be finalized, so only the explicit Dispose touches the wrappers.
        /// </summary>
        ~ScriptInterface()
        {
            Dispose(false);
        }
        /// <summary>
        /// Disposes and releases resources but not the app command context.
        /// </summary>
        internal void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Each wrapper is disposed and then nulled. A second call is therefore a no-op, and a
        /// later property read builds a fresh instance.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_batchDataSet != null)
                {
                    m_batchDataSet.Dispose();
                    m_batchDataSet = null;
                }
                if (m_methodDataSet != null)
                {
                    m_methodDataSet.Dispose();
                    m_methodDataSet = null;
                }
                if (m_compliance != null)
                {
                    m_compliance.Dispose();
                    m_compliance = null;
                }
                if (m_outlierDetector != null)
                {
                    m_outlierDetector.Dispose();
                    m_outlierDetector = null;
                }
                if (m_reportTaskQueue != null)
                {
                    m_reportTaskQueue.Dispose();
                    m_reportTaskQueue = null;
                }
            }
        }

        #region IScriptInterface Members

        /// <summary>
        /// Access to the batch dataset object.
        /// </summary>
        /// <value>The batch dataset.</value>
        public Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IBatchDataSet BatchDataSet
        {
            get 
            {
                // Built on first read and returned again on every later read until Dispose clears
                // it. The same pattern holds for the other wrappers.
                if (m_batchDataSet == null)
                {
                    m_batchDataSet = new ScriptBatchDataSet(m_uiState);
                }
                return m_batchDataSet; 
            }
        }

        /// <summary>
        /// Access to the method dataset object.
        /// </summary>
        /// <value>The method dataset.</value>
        public Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IMethodDataSet MethodDataSet
        {
            get
            {
                if (m_methodDataSet == null)
                {
                    // The method dataset and the compliance wrapper are built from the command
                    // context, while the others are built from the UI state.
                    m_methodDataSet = new ScriptMethodDataSet(m_context);
                }
                return m_methodDataSet;
            }
        }

        /// <summary>
        /// Access to the UI state object.
        /// </summary>
        /// <value>The UI state.</value>
        public Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IUIState UIState
        {
            get
            {
                // The shared UI state itself is handed out, not a wrapper, so Dispose leaves it
                // alone.
                return m_uiState;
            }
        }

        /// <summary>
        /// Access to the Compliance object.
        /// </summary>
        /// <value>Object providing access to compliance information.</value>
        public Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.ICompliance Compliance
        {
            get
            {
                if (m_compliance == null)
                {
                    m_compliance = new ComplianceCore(m_context);
                }
                return m_compliance;
            }
        }

        /// <summary>
        /// Access to the Outlier Detector object.
        /// </summary>
        /// <value>Object providing access to outlier information.</value>
        public Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IOutlierDetector OutlierDetector
        {
            get
            {
                if (m_outlierDetector == null)
                {
                    m_outlierDetector = new OutlierDetector(m_uiState);
                }
                return m_outlierDetector;
            }
        }

        /// <summary>
        /// Gets the report task queue that tasks can be added to.
        /// </summary>
        /// <value>The report task queue.</value>
        public Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.IReportTaskQueue ReportTaskQueue
        {
            get
            {
                if (m_reportTaskQueue == null)
                {
                    m_reportTaskQueue = new ReportTaskQueue(m_uiState);
                }
                return m_reportTaskQueue;
            }
        }

        /// <summary>
        /// Preconditions the command by validating the user and password before a command runs.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="password">The password.</param>
        public void PreCommandValidateUser(string user, string password)
        {
            // If ComplianceLight is not the full compliance interface, the cast yields null. The
            // call then does nothing, with no validation and no error raised.
            Agilent.MassSpectrometry.DataAnalysis.Quantitative.Compliance.ICompliance comp = m_context.ComplianceLight as Agilent.MassSpectrometry.DataAnalysis.Quantitative.Compliance.ICompliance;

            if (comp != null)
            {
                comp.Validate(user, password);
            }
        }

        /// <summary>
        /// Preconditions the command by setting the reason before a command runs.
        /// </summary>
        /// <param name="reason">The reason.</param>
        public void PreCommandSetReason(string reason)
        {
            // Same rule as validation: without full compliance, the reason is dropped silently.
            Agilent.MassSpectrometry.DataAnalysis.Quantitative.Compliance.ICompliance comp = m_context.ComplianceLight as Agilent.MassSpectrometry.DataAnalysis.Quantitative.Compliance.ICompliance;
            if (comp != null)
            {
                // The reason stays on the compliance object for the command that runs next.
                comp.CommandReason = reason;
            }
        }
        #endregion // IScriptInterface Members
    }
}

using System;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using PresEditMethodState = Agilent.MassSpectrometry.DataAnalysis.Quantitative.EditMethodState;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    /// <summary>
    /// Non-UI element object that provides information on the state of the Edit-Method session.
    /// </summary>
    internal sealed class EditMethodState : MarshalByRefObject, IEditMethodState
    {
        /// <summary>
        /// The UI state is kept by reference and every member reads through it, so this object
        /// holds no session data of its own.
        /// </summary>
        private UIState m_uiState;

        internal EditMethodState(UIState uiState)
        {
            m_uiState = uiState;
        }

        ~EditMethodState()
        {
            Dispose(false);
        }

        internal void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Throws when the session is not in method-editing mode. Only IsDirty and
        /// MethodFilePathName call this guard; the other members read the edit-method state
        /// directly.
        /// </summary>
        private void CheckEditingMethod()
        {
            if (!m_uiState.PresentationState.EditingMethod)
                throw new InvalidOperationException(Properties.Resources.Err_NotMethodEditingMode);
        }
        /// <summary>
        /// Resolved on every access, so each member sees the edit-method state current at the time
        /// of the call rather than one captured at construction.
        /// </summary>
        private PresEditMethodState _EditMethodState { get { return m_uiState.PresentationState.EditMethodState; } }
        #region IEditMethodState Members

        /// <summary>
        /// Indicates the level Id of the current object.
        /// </summary>
        short IEditMethodState.CurrentLevelId { get { return _EditMethodState.CurrentLevelId; } }

        /// <summary>
        /// Indicates if the current object is of type Calibration.
        /// </summary>
        bool IEditMethodState.CurrentObjectIsCalibration { get { return _EditMethodState.CurrentObjectIsCalibration; } }

        /// <summary>
        /// Indicates if the current object is of type Sample.
        /// </summary>
        bool IEditMethodState.CurrentObjectIsSample { get { return _EditMethodState.CurrentObjectIsSample; } }

        /// <summary>
        /// Indicates if the current object is of type Target Compound.
        /// </summary>
        bool IEditMethodState.CurrentObjectIsTargetCompound { get { return _EditMethodState.CurrentObjectIsTargetCompound; } }

        /// <summary>
        /// Indicates if the current object is of type Target Qualifier.
        /// </summary>
        bool IEditMethodState.CurrentObjectIsTargetQualifier { get { return _EditMethodState.CurrentObjectIsTargetQualifier; } }

        /// <summary>
        /// Provides the Id of the current Target Compound.
        /// </summary>
        short IEditMethodState.CurrentTargetCompoundId { get { return _EditMethodState.CurrentCompoundId; } }

        /// <summary>
        /// Provides the Id of the current Target Qualifier.
        /// </summary>
        short IEditMethodState.CurrentTargetQualifierId { get { return _EditMethodState.CurrentQualifierId; } }

        /// <summary>
        /// Provides the time markers defining the timed segments in the method.
        /// <para>Note: Typically, this [read-only] property is queried in the context of a session involving any of the datafile-related operations in an Edit-Method session -
        /// for example, using the ActiveChromatographicData.LoadAllChromatograms method, or the FileUtilities.OpenDataFile method.</para>
        /// </summary>
        int[] IEditMethodState.GetTimeSegments() { return _EditMethodState.GetTimeSegments(); }

        /// <summary>
        /// Indicates if the current Method has pending/unsaved changes.
        /// </summary>
        bool IEditMethodState.IsDirty { get { CheckEditingMethod(); return _EditMethodState.IsDirty; } }

        /// <summary>
        /// Provides the file path of the method file.
        /// </summary>
        string IEditMethodState.MethodFilePathName { get { CheckEditingMethod(); return _EditMethodState.MethodFilePathName; } }

        /// <summary>
        /// Navigates to a specified Calibration.
        /// </summary>
        void IEditMethodState.NavigateCalibration(short compoundId, short levelId)
        {
            _EditMethodState.NavigateCalibration(compoundId, levelId);
        }

        /// <summary>
        /// Navigates to the Method Setup specification of a Compound.
        /// </summary>
        void IEditMethodState.NavigateCompound(short compoundId)
        {
            _EditMethodState.NavigateCompound(compoundId);
        }

        /// <summary>
        /// Navigates to the Method Setup specification of a Qualifier.
        /// </summary>
        void IEditMethodState.NavigateQualifier(short compoundId, short qualifierId)
        {
            _EditMethodState.NavigateQualifier(compoundId, qualifierId);
        }

        /// <summary>
        /// Validates the method context.
        /// </summary>
        IMethodValidationMessage[] IEditMethodState.ValidateMethod()
        {
            // Unlike the guarded properties, this returns null rather than throwing when no method
            // is being edited or no setup session exists for the current context.
            var ps = m_uiState.MainForm.PresentationState;
            if (!ps.EditingMethod)
                return null;
            
            MethodSetupSession session = MethodSetupSession.GetInstance(ps.Context);
            if (session is null)
                return null;

            Agilent.MassSpectrometry.DataAnalysis.Quantitative.MethodValidationMessage[] messages = session.ValidateMethodSetup();
            var scriptMessages = new System.Collections.Generic.List<MethodValidationMessage>();
            // A null result from validation becomes an empty array, so null from this method only
            // means there was nothing to validate.
            if (messages != null)
            {
                foreach (var message in messages)
                {
                    // Each message is wrapped in the script-facing type so callers receive
                    // IMethodValidationMessage instances.
                    scriptMessages.Add(new MethodValidationMessage(message));
                }
            }

            return scriptMessages.ToArray();
        }

        /// <summary>
        /// Provides access to the row data of the current target compound.
        /// </summary>
        IDataRow IEditMethodState.TargetCompoundRow
        {
            get
            {
                var targetCompoundRow = _EditMethodState.GetTargetCompoundRow();
                // When there is no current target compound, scripts get null instead of a row
                // wrapper around nothing.
                if (targetCompoundRow is null)
                    return null;
                else
                    return new ScriptDataRow(targetCompoundRow); 
            }
        }
        #endregion
    }
}

/*
 * Lets scripts show or hide the main form's status bar through the shared UI state; Visible must
 * not be used after Dispose, which clears that state.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinStatusBar;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    /// <summary>
    /// Access to the Status bar
    /// </summary>
    internal sealed class StatusBar : MarshalByRefObject, UIScriptIF.IStatusBar
    {
        // member variables
        private UIState m_uiState;           // UI shared state

        internal StatusBar(UIState uiState)
        {
            m_uiState = uiState;
        }

        ~StatusBar()
        {
            Dispose(false);
        }
        internal void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The finalizer passes false and changes nothing; only an explicit Dispose clears the
        /// reference.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_uiState = null;
            }
        }

        #region IStatusBar Members

        /// <summary>
        /// Explicit implementation, so scripts reach Visible only through an IStatusBar reference.
        /// </summary>
        bool UIScriptIF.IStatusBar.Visible
        {
            get { return m_uiState.MainForm.StatusBar.Visible; }
            set { m_uiState.MainForm.StatusBar.Visible = value; }
        }

        #endregion
    }
}

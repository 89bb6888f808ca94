/*
 * Exposes the quantitative analysis main window to scripts through IMainFrame by forwarding
 * toolbar, layout, help and dialog requests to the MainForm held by a shared UIState. Layout and
 * help calls pass straight through to the form. The batch properties and options dialogs are
 * built, shown modally over the form and disposed in place. The outlier navigator is modeless: it
 * lives in a field until it closes, and both it and the window handle are marshaled onto the
 * form's UI thread when requested from another thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Controls2;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Dialogs;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets callers in another application domain use this object
    /// by reference, and IWin32Window lets it be passed where a window owner is expected.
    /// </summary>
    internal sealed class MainFrame : MarshalByRefObject, IMainFrame, IWin32Window
    {
        /// <summary>
        /// Every member reads the form through this on each call, so it always acts on the
        /// UIState's current MainForm.
        /// </summary>
        private UIState m_uiState;
        /// <summary>
        /// Null while no navigator is open; it is set when the dialog is shown and cleared by the
        /// Closed handler.
        /// </summary>
        private OutlierNavigatorDialog m_outlierNavigatorDialog;


        internal MainFrame(UIState uiState)
        {
            m_uiState = uiState;
        }


        /// <summary>
        /// The finalizer and Dispose both funnel into Dispose(bool), whose body is empty.
        /// </summary>
        ~MainFrame()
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


        // shorthand to avoid [sic] confusion
        private MainForm MainForm
        {
            get { return m_uiState.MainForm; }
        }


        /// <summary>
        /// Only the "Main" toolbar group is listed; GetToolbar looks ids up in that same group.
        /// </summary>
        string[] IMainFrame.GetToolbarIds()
        {
            ToolbarsManagerBase tbmgr = m_uiState.MainForm.ToolbarsManager;
            return tbmgr.GetToolbarIds("Main");
        }


        IToolbar IMainFrame.GetToolbar(string id)
        {
            ToolbarsManagerBase tbmgr = m_uiState.MainForm.ToolbarsManager;
            return tbmgr.GetToolbar("Main", id);
        }


        /// <summary>
        /// The pattern is passed through unchecked, so LayoutPanes decides what each value means.
        /// </summary>
        void IMainFrame.Layout(int pattern)
        {
            MainForm.LayoutPanes(pattern);
        }


        void IMainFrame.LoadLayout(Stream stream)
        {
            MainForm.LoadLayout(stream);
        }


        void IMainFrame.MaximizePane(string paneKey)
        {
            MainForm.MaximizePane(paneKey);
        }


        void IMainFrame.ResetLayout()
        {
            MainForm.ResetLayout();
        }


        void IMainFrame.SaveLayout(Stream stream)
        {
            MainForm.SaveLayout(stream);
        }


        void IMainFrame.ShowHelpContents()
        {
            Utilities.ShowHelpContents(MainForm);
        }


        void IMainFrame.ShowHelpIndex()
        {
            Utilities.ShowHelpIndex(MainForm);
        }


        void IMainFrame.ShowHelpSearch()
        {
            Utilities.ShowHelpSearch(MainForm);
        }


        void IMainFrame.ShowHelpQuantitationDataSet()
        {
            Utilities.ShowHelpQuantitationDataSet(MainForm);
        }


        /// <summary>
        /// Does nothing when the current batch id is not among the context's batch files. The
        /// stored attributes are cast to BatchAttributes, which throws InvalidCastException if they
        /// are another type.
        /// </summary>
        void IMainFrame.ShowBatchPropertiesDialog()
        {
            short batchId = m_uiState.PresentationState.BatchId;
            var ctx = m_uiState.PresentationState.Context;

            if (ctx.BatchFiles.Contains(batchId))
            {
                using (BatchAttributesDialog dialog = new BatchAttributesDialog())
                {
                    var bf = ctx.BatchFiles[batchId];
                    dialog.Initialize(m_uiState.PresentationState.InstrumentType, (BatchAttributes)bf.BatchAttributes);
                    dialog.ShowDialog(MainForm);
                }
            }
        }


        /// <summary>
        /// Property pages are added in a fixed order: chromatogram/spectrum pane, calibration curve
        /// pane, sample plot, then compounds-at-a-glance.
        /// </summary>
        void IMainFrame.ShowOptionsDialog()
        {
            using (OptionsDialog dlg = new OptionsDialog())
            {
                dlg.Text = Resources.Label_Options;

                IPropertyPage[] pages = m_uiState.MainForm.ChromSpecPane.CreatePropertyPages();
                dlg.AddRange(pages);

                pages = m_uiState.MainForm.CalCurvePane.CreatePropertyPages();
                dlg.AddRange(pages);

                pages = m_uiState.MainForm.SampleDataPane.PlotControl.CreatePropertyPages();
                dlg.AddRange(pages);

                pages = m_uiState.CompoundsAtAGlance.CreatePropertyPages();
                dlg.AddRange(pages);

                dlg.ShowDialog(MainForm);
            }
        }


        /// <summary>
        /// Returns silently while a method is being edited or no batch is loaded. A call from
        /// another thread runs synchronously on the form's thread, so the dialog is created on the
        /// UI thread.
        /// </summary>
        void IMainFrame.ShowOutlierNavigator()
        {
            if (m_uiState.MainForm.PresentationState.EditingMethod || !m_uiState.MainForm.PresentationState.HasBatch)
                return;

            if (m_uiState.MainForm.InvokeRequired)
            {
                var action = new Action(_ShowOutlierNavigator);
                m_uiState.MainForm.Invoke(action);
                return;
            }

            _ShowOutlierNavigator();
        }


        /// <summary>
        /// Calling this again while the dialog is open does nothing: no second instance is made,
        /// and the open one is not activated.
        /// </summary>
        private void _ShowOutlierNavigator()
        {
            if (m_outlierNavigatorDialog == null)
            {
                m_outlierNavigatorDialog = new OutlierNavigatorDialog();
                m_outlierNavigatorDialog.Closed += new EventHandler(OutlierNavigatorDialog_Closed);
                m_outlierNavigatorDialog.Initialize(m_uiState.MainForm.DataNavigator, MainForm.WorktablePane.FlagFilterManager);

                m_outlierNavigatorDialog.Show(m_uiState.MainForm);
            }
        }


        /// <summary>
        /// The dialog is disposed and the field cleared, so the next request builds a fresh dialog.
        /// </summary>
        private void OutlierNavigatorDialog_Closed(object sender, EventArgs e)
        {
            m_outlierNavigatorDialog.Dispose();
            m_outlierNavigatorDialog = null;
        }


        /// <summary>
        /// Control handles must be read on their owning thread. Off that thread, the read goes
        /// through Invoke, and the boxed result is unboxed to IntPtr.
        /// </summary>
        IntPtr IWin32Window.Handle
        {
            get
            {
                var form = m_uiState.MainForm;
                if (form.InvokeRequired)
                {
                    var dlg = new GetHandle(_GetHandle);
                    object result = form.Invoke(dlg);
                    return (IntPtr)result;
                }

                return m_uiState.MainForm.Handle;
            }
        }


        // needed to provide anonymous method for form.Invoke()
        private delegate IntPtr GetHandle();


        private IntPtr _GetHandle()
        {
            return m_uiState.MainForm.Handle;
        }
    }
}

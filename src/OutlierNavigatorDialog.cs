/*
 * Hosts the outlier grid in a sizable tool window. It refreshes the grid when first shown and on
 * Refresh, and saves the column widths when closing. Initialize must be called before showing: it
 * hands the navigator and filter manager to the grid control, then subscribes to four
 * presentation-state events. Each of those events closes the dialog, so the list is never left
 * standing for a batch or method that has changed. Dispose removes those subscriptions again.
 */
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils2;
using System;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable 1591

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    /// <summary>
    /// Dialog for navigation among outliers.
    /// </summary>
    public partial class OutlierNavigatorDialog : Form
    {
        #region Private fields

        /// <summary>
        /// The navigator to which this navigator dialog is tied.
        /// </summary>
        private DataNavigator m_navigator;
        #endregion

        #region Ctor/DTor

        /// <summary>
        /// Constructor.
        /// </summary>
        public OutlierNavigatorDialog()
        {
            InitializeComponent();
            // Replaces the designer-set image with the same resource, its magenta pixels made
            // transparent.
            Bitmap bitmap = Properties.Resources.Refresh;
            bitmap.MakeTransparent(Color.Magenta);
            m_buttonRefresh.Image = bitmap;
        }

        public void Initialize(DataNavigator navigator, FlagAndFilter.FlagFilterManager flagFilterManager)
        {
            m_navigator = navigator;

            // The control builds its columns here; no data is loaded until the dialog is shown or
            // refreshed.
            m_outlierNavigatorControl.Initialize(navigator, flagFilterManager);

            m_navigator.PresentationState.BatchFileClosing += new System.EventHandler(PresentationState_BatchFileClosing);
            m_navigator.PresentationState.BatchFileOpening += new EventHandler(PresentationState_BatchFileOpening);
            m_navigator.PresentationState.MethodEditingStarting += new EventHandler(PresentationState_MethodEditingStarting);
            m_navigator.PresentationState.MethodEditingEnding += new EventHandler(PresentationState_MethodEditingEnding);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Paints the dialog first, so it is visible before the refresh, which may take a
            // while.
            Update();
            using (new WaitCursor(this))
            {
                // The control shows its own wait cursor too; this one covers the dialog as well.
                m_outlierNavigatorControl.UpdateData();
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // Saves the column widths while the control still exists; the control saves them again
            // when disposed.
            m_outlierNavigatorControl.StoreConfiguration();
        }
        #endregion

        #region Event handlers
        private void ButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opening or closing a batch, or starting or ending method editing, changes the data the
        /// rows point to, so each of these handlers closes the dialog.
        /// </summary>
        private void PresentationState_BatchFileClosing(object sender, EventArgs e)
        {
            Close();
        }

        private void PresentationState_BatchFileOpening(object sender, EventArgs e)
        {
            Close();
        }

        private void PresentationState_MethodEditingStarting(object sender, EventArgs e)
        {
            Close();
        }

        private void PresentationState_MethodEditingEnding(object sender, EventArgs e)
        {
            Close();
        }

        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            // Reruns every enabled filter and replaces all rows in the grid.
            m_outlierNavigatorControl.UpdateData();
        }
        #endregion

        #region Component designer code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The presentation state outlives the dialog, so its handlers are removed here.
            if (disposing && (m_navigator != null))
            {
                m_navigator.PresentationState.BatchFileClosing -= new System.EventHandler(PresentationState_BatchFileClosing);
                m_navigator.PresentationState.BatchFileOpening -= new EventHandler(PresentationState_BatchFileOpening);
                m_navigator.PresentationState.MethodEditingStarting -= new EventHandler(PresentationState_MethodEditingStarting);
                m_navigator.PresentationState.MethodEditingEnding -= new EventHandler(PresentationState_MethodEditingEnding);
            }
            base.Dispose(disposing);
        }

        #region Private fields

        System.ComponentModel.IContainer components = null;
        private Button m_buttonClose;
        private OutlierNavigatorControl m_outlierNavigatorControl;
        private Button m_buttonRefresh;
        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlierNavigatorDialog));
            this.m_buttonClose = new System.Windows.Forms.Button();
            this.m_buttonRefresh = new System.Windows.Forms.Button();
            this.m_outlierNavigatorControl = new Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls.OutlierNavigatorControl();
            this.SuspendLayout();
            // 
            // m_buttonClose
            // 
            resources.ApplyResources(this.m_buttonClose, "m_buttonClose");
            this.m_buttonClose.Name = "m_buttonClose";
            this.m_buttonClose.UseVisualStyleBackColor = true;
            this.m_buttonClose.Click += new System.EventHandler(this.ButtonClose_Click);
            // 
            // m_buttonRefresh
            // 
            resources.ApplyResources(this.m_buttonRefresh, "m_buttonRefresh");
            this.m_buttonRefresh.Image = Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls.Properties.Resources.Refresh;
            this.m_buttonRefresh.Name = "m_buttonRefresh";
            this.m_buttonRefresh.UseVisualStyleBackColor = true;
            this.m_buttonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
            // 
            // m_outlierNavigatorControl
            // 
            resources.ApplyResources(this.m_outlierNavigatorControl, "m_outlierNavigatorControl");
            this.m_outlierNavigatorControl.Name = "m_outlierNavigatorControl";
            // 
            // OutlierNavigatorDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_buttonRefresh);
            this.Controls.Add(this.m_outlierNavigatorControl);
            this.Controls.Add(this.m_buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "OutlierNavigatorDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}

/*
 * Connects the scripting interface and the shared pane commands to the main form's metrics plot
 * control. Scaling, clearing and series operations act on the plot data of the control's active
 * pane and do nothing when there is none. Copy puts an image of the selected pane on the
 * clipboard, while Delete and Paste throw. For printing, landscape orientation is read from and
 * written back to MetricsPlotConfiguration around each page setup, print or preview. The plot page
 * settings are loaded lazily from a configuration string and saved back only when the pane is
 * disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing.Printing;

using Agilent.MassSpectrometry.DataAnalysis.Quantitative;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.MetricsPlot;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;
using Agilent.MassSpectrometry.GUI.Plot;

using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Configuration;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// MetricsPlotPane class
	/// </summary>
	internal sealed class MetricsPlotPane : PlotControlPaneBase, IMetricsPlot
	{
        /// <summary>
        /// Null until PageSettings is first read. After that, this one instance is shared by page
        /// setup, print and preview until Dispose saves it and clears it.
        /// </summary>
        private PlotPageSettings m_plotPageSettings;

		/// <summary/>
		internal MetricsPlotPane(UIState uiState) : base(uiState, "MetricsPlotPane")
		{
		}
		/// <summary/>
		protected override void Dispose(bool disposing)
		{
			// The try/finally lets base disposal run even if saving the settings throws.
			try
			{
                // Null means the settings were never loaded during this pane's life, so nothing is
                // written and the stored configuration is left unchanged.
                if (m_plotPageSettings != null)
                {
                    string pageSettingsStr = m_plotPageSettings.GetConfigurationString();
                    MetricsPlotConfiguration.PrintPageSettings = pageSettingsStr;

                    // Cleared so that a second Dispose call does not save the settings again.
                    m_plotPageSettings = null;
                }
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		#region Properties

		/// <summary>
		/// This is the MetricsPlot control.
		/// </summary>
		protected override Agilent.MassSpectrometry.GUI.Plot.PlotControl PlotControl
		{
			// Returns the same object as MetricsPlotControl, typed as the general plot control the
			// base class expects.
			get {return this.MetricsPlotControl;}
		}

		private MetricsPlot.PlotControl MetricsPlotControl
		{
			// Read from the main form each time rather than cached.
			get {return this.UIState.MainForm.MetricsPlotPane.PlotControl;}
		}

		#endregion

		#region Public properties

        /// <summary>
        /// True if can auto-scale, false if can't.
        /// </summary>
		public override bool CanAutoScale
		{
			get
			{
				// Auto-scaling needs an active pane with data. Without one, the AutoScale setter
				// does nothing.
				return null != this.MetricsPlotControl.GetActivePaneData();
			}
		}

		/// <summary>
		/// Autoscale this pane of the metrics plot? True if yes, false if not.
		/// </summary>
		public override bool AutoScale
		{
			get
			{
				// With no active pane data the getter reports false instead of throwing, and the
				// setter below ignores the value.
				MetricsPlot.PlotData pd = this.MetricsPlotControl.GetActivePaneData();
                if (null == pd)
                    return false;

				return pd.AutoScale;
			}
			set
			{
                MetricsPlot.PlotData pd = this.MetricsPlotControl.GetActivePaneData();
                if (null != pd)
                    pd.AutoScale = value;
            }
		}

        /// <summary>
        /// Autoscale the X scale of the active pane of the metrics plot.
        /// </summary>
		public override void AutoScaleX()
        {
            MetricsPlot.PlotData pd = this.MetricsPlotControl.GetActivePaneData();
            if (pd != null)
                pd.AutoScaleX();
        }

        /// <summary>
        /// Autoscale the Y scale of the active pane of the metrics plot.
        /// </summary>
        public override void AutoScaleY()
        {
            MetricsPlot.PlotData pd = this.MetricsPlotControl.GetActivePaneData();
            if (pd != null)
                pd.AutoScaleY();
        }

		#endregion

		#region Copy/Paste

		/// <summary/>
		public override bool CanCopy
		{
			get
			{
				// Copy is offered only when a pane is selected; Copy reads the selected pane
				// through the same call.
				return null != this.PlotControl.GetSelectedPane();
			}
		}
		/// <summary/>
        public override bool CanDelete
		{
			get
			{
				// Can't delete
				return false;
			}
		}
		/// <summary/>
        public override bool CanPaste
		{
			get
			{
				// Can't paste
				return false;
			}
		}

		/// <summary/>
		public override void Copy()
		{
			Pane selectedPane = this.PlotControl.GetSelectedPane();
			if (null != selectedPane)
			{
				// Only the single selected pane is imaged.
				PlotUtils.PutPaneImageOnClipboard(
					new Pane[] {selectedPane},
					new DataObject() // new data object -- neither HTML nor Excel clipboard formats are supported
					);
			}
		}
		/// <summary/>
		public override void Delete()
		{
			// Not supported
			throw new NotSupportedException();
		}
		/// <summary/>
		public override void Paste()
		{
			// Not supported
			throw new NotSupportedException();
		}
        #endregion

        #region Printing

        private PlotPageSettings PageSettings
        {
            get
            {
                // Loaded on first use. If the stored string gives no settings,
                // LoadConfigurationString returns null and defaults are used instead; either way
                // nothing is written back until Dispose.
                if (m_plotPageSettings == null)
                {
                    string pageSettingsStr = MetricsPlotConfiguration.PrintPageSettings;
                    m_plotPageSettings = PlotPageSettings.LoadConfigurationString(pageSettingsStr);
                    if (m_plotPageSettings == null)
                    {
                        m_plotPageSettings = new PlotPageSettings();
                    }
                }
                return m_plotPageSettings;
            }
        }

        private static PrinterSettings PrinterSettings
        {
            get
            {
                // The shared printer settings get the metrics plot's own stored orientation on
                // every read of this property.
                PrinterSettings prs = PrintUtils.PrinterSettings;
                prs.DefaultPageSettings.Landscape = MetricsPlotConfiguration.PrintLandscape;
                return prs;
            }
        }

        private static void SavePrinterSettings(PrinterSettings prs)
        {
            // Only the orientation is stored; this class persists no other printer choice.
            MetricsPlotConfiguration.PrintLandscape = prs.DefaultPageSettings.Landscape;
        }

        /// <summary>
        /// Displays a dialog to set page characteristics for printing this page. 
        /// </summary>
        public override void PageSetup()
        {
            // Read once into a local. The dialog then edits this same object, and that is the one
            // saved afterwards. Reading the property again would reapply the stored orientation
            // over the user's change.
            PrinterSettings prs = PrinterSettings;
            PageSettings.ShowPageSetupDialog(this.PlotControl, prs, RegionInfo.CurrentRegion.IsMetric);
            SavePrinterSettings(prs);
        }

		/// <summary/>
		public override void Print(bool displayDialog)
		{
            PrinterSettings prs = PrinterSettings;
            PlotPageSettings pgs = PageSettings;

            // The print document is disposed as soon as printing returns.
            using (PlotPrintDocument document = new PlotPrintDocument(this.PlotControl, prs, pgs))
            {
                PrintUtils.PrintPlot(document, displayDialog, RegionInfo.CurrentRegion.IsMetric);
            }            
            // Saved after printing, so any orientation change made while printing is kept for next
            // time.
            SavePrinterSettings(prs);
		}

        /// <summary/>
		public override void PrintPreview()
		{
            PrinterSettings prs = PrinterSettings;
            PlotPageSettings pgs = PageSettings;

            using (PlotPrintDocument document = new PlotPrintDocument(this.PlotControl, prs, pgs))
            {
                PrintUtils.PrintPreviewPlot(document, RegionInfo.CurrentRegion.IsMetric);
            }
            SavePrinterSettings(prs);
        }
        #endregion

        #region IMetricsPlot Members

        /// <summary>
        /// Empties the active pane's data only; other panes are left as they are.
        /// </summary>
        void IMetricsPlot.Clear()
        {
            MetricsPlot.PlotControl plotControl = this.MetricsPlotControl;

            if (plotControl == null)
                return;

            MetricsPlot.PlotData plotData = plotControl.GetActivePaneData();

            if (plotData == null)
                return;

            plotData.Clear();
        }

        void IMetricsPlot.AddSeriesToActivePane(string column, Color color)
        {
            MetricsPlot.PlotControl plotControl = this.MetricsPlotControl;

            if (plotControl == null)
                return;

            MetricsPlot.PlotData plotData = plotControl.GetActivePaneData();

            if (plotData == null)
                return;

            plotData.AddSeries(column, color);
        }

        void IMetricsPlot.AddSeriesToActivePane(string column)
        {
            MetricsPlot.PlotControl plotControl = this.MetricsPlotControl;

            if (plotControl == null)
                return;

            MetricsPlot.PlotData plotData = plotControl.GetActivePaneData();

            if (plotData == null)
                return;

            // The plot data supplies the colour when the caller gives none.
            plotData.AddSeries(column, plotData.NextColor);
        }

        bool IMetricsPlot.IsPlottableColumn(string column)
        {
            MetricsPlot.PlotControl plotControl = this.MetricsPlotControl;

            if (plotControl == null)
                return false;

            IPlottableGrid plottableGrid = plotControl.PlottableGrid;

            if (plottableGrid == null)
                return false;

            // The name is first resolved to a plottable column through GetPlottableColumn, and
            // that result is what IsPlottableColumn checks.
            return plottableGrid.IsPlottableColumn(plottableGrid.GetPlottableColumn(column));
        }
        #endregion
    }
}

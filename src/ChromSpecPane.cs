/*
 * Exposes the chromatogram and spectrum pane of the main form to scripts, mostly by forwarding
 * each property and command to the ChromSpec control that UIState holds. Unlike plain forwarding,
 * printing is handled here. Page setup, print and preview each build printer settings with the
 * landscape flag from ChromSpecConfiguration, use plot page settings loaded lazily from a stored
 * configuration string, and write the landscape flag back afterwards. The page settings stay in a
 * field for the pane's lifetime and are saved to ChromSpecConfiguration as a string when the pane
 * is disposed. Copy goes to the control, while Delete and Paste do nothing and report false.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Configuration;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Controls2;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls.Properties;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	internal sealed class ChromSpecPane : PlotControlPaneBase, IChromSpecPane
	{
		#region Data Members
		/// <summary>
		/// Loaded on first use by PageSettings and shared by page setup, print and preview, so
		/// margins chosen in the page setup dialog carry into later prints and previews.
		/// </summary>
		private PlotPageSettings m_plotPageSettings;
		#endregion

		#region Constructor
		internal ChromSpecPane(UIState uiState)
			: base(uiState, "ChromSpecPane")
		{
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			// Runs whatever the disposing flag is, so page settings are saved on either path; the
			// finally still lets base disposal run if saving throws.
			try // m_plotPageSettings
			{
				if (null != m_plotPageSettings)
				{
					string setting = m_plotPageSettings.GetConfigurationString();
                    ChromSpecConfiguration.PrintPageSettings = setting;
				}
				// With the field cleared, a second Dispose does not save again.
				m_plotPageSettings = null;
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		#endregion

		#region plot controls
		private ChromSpec Pane
		{
			// Resolved through UIState on every call rather than kept in a field.
			get { return UIState.MainForm.ChromSpecPane; }
		}

		protected override Agilent.MassSpectrometry.GUI.Plot.PlotControl PlotControl
		{
			get { return Pane.PlotControl; }
		}
		#endregion

		#region PrinterSettings
		private static PrinterSettings PrinterSettings
		{
			get
			{
				// The configured landscape flag overrides the default page orientation before the
				// settings are used.
				PrinterSettings printerSettings = PrintUtils.PrinterSettings;
				printerSettings.DefaultPageSettings.Landscape = ChromSpecConfiguration.PrintLandscape;
				return printerSettings;
			}
		}

		private static void SavePrinterSettings(PrinterSettings printerSettings)
		{
			// Only the landscape flag is persisted; other printer choices are not written to
			// configuration here.
			ChromSpecConfiguration.PrintLandscape = printerSettings.DefaultPageSettings.Landscape;
		}

		private PlotPageSettings PageSettings
		{
			get
			{
				// When the stored string yields no settings, a default PlotPageSettings is used
				// instead, so the getter never returns null.
				if (null == m_plotPageSettings)
				{
					string setting = ChromSpecConfiguration.PrintPageSettings;
					m_plotPageSettings = PlotPageSettings.LoadConfigurationString(setting);

					if (null == m_plotPageSettings)
					{
						m_plotPageSettings = new PlotPageSettings();
					}
				}
				return m_plotPageSettings;
			}
		}
		#endregion

		#region IPrintable
		public override void PageSetup()
		{
			PrinterSettings printerSettings = PrinterSettings;
			// The dialog may change the orientation in printerSettings, and that value is saved on
			// the next line; the region's metric flag is passed along with it.
			PageSettings.ShowPageSetupDialog(PlotControl, printerSettings, RegionInfo.CurrentRegion.IsMetric);
			SavePrinterSettings(printerSettings);
		}

		public override void Print(bool displayDialog)
		{
			PrinterSettings printerSettings = PrinterSettings;
			// The print document ties the plot, printer settings and page settings together and is
			// disposed when printing returns. The landscape flag is saved afterwards, so an
			// orientation chosen in the print dialog is kept for next time.
			using (PlotPrintDocument doc = new PlotPrintDocument(PlotControl, printerSettings, PageSettings))
			{
				PrintUtils.PrintPlot(doc, displayDialog, RegionInfo.CurrentRegion.IsMetric);
			}
			SavePrinterSettings(printerSettings);
		}

		public override void PrintPreview()
		{
			PrinterSettings printerSettings = PrinterSettings;
			// Same order as Print: preview with a short-lived document, then save the landscape
			// flag.
			using (PlotPrintDocument doc = new PlotPrintDocument(PlotControl, printerSettings, PageSettings))
			{
				PrintUtils.PrintPreviewPlot(doc, RegionInfo.CurrentRegion.IsMetric);
			}
			SavePrinterSettings(printerSettings);
		}
		#endregion

		#region IChromSpecPane Members
        DataAnalysis.DataUnit IChromSpecPane.ChromatogramXUnit
        {
            get { return Pane.ChromatogramXUnit; }
            set { Pane.ChromatogramXUnit = value; }
        }

		bool IChromSpecPane.CanClearManualIntegration
		{
			get { return Pane.CanClearManualIntegration; }
		}

		bool IChromSpecPane.CanFitToPeak
		{
			get { return Pane.CanFitToPeak; }
		}

		bool IChromSpecPane.CanManualIntegrate
		{
			get { return Pane.CanManualIntegrate; }
		}

		bool IChromSpecPane.CanZeroPeak
		{
			get { return Pane.CanZeroPeak; }
		}

		void IChromSpecPane.ClearManualIntegration()
		{
			Pane.ClearManualIntegration();
		}

		void IChromSpecPane.EnterManualIntegrationMode()
		{
			// Scripts use the Mode names, while the control's methods are EnterManualIntegration
			// and ExitManualIntegration.
			Pane.EnterManualIntegration();
		}

		void IChromSpecPane.ExitManualIntegrationMode()
		{
			Pane.ExitManualIntegration();
		}

		bool IChromSpecPane.FillPeaks
		{
			get { return Pane.FillPeaks; }
			set { Pane.FillPeaks = value; }
		}

		bool IChromSpecPane.FitToPeak
		{
			get { return Pane.FitToPeak; }
			set { Pane.FitToPeak = value; }
		}

        	bool IChromSpecPane.CanFitToCalibrationLevel
        	{
        		get { return Pane.CanFitToCalibrationLevel;}
        	}

		bool IChromSpecPane.FitToLowestLevel
		{
			get { return Pane.FitToLowestLevel; }
			set { Pane.FitToLowestLevel = value; }
		}

		bool IChromSpecPane.FitToHighestLevel
		{
			get { return Pane.FitToHighestLevel; }
			set { Pane.FitToHighestLevel = value; }
		}

		/// <summary>
		/// Read-only here; scripts switch the mode through EnterManualIntegrationMode and
		/// ExitManualIntegrationMode.
		/// </summary>
		bool IChromSpecPane.ManualIntegrateMode
		{
			get { return Pane.ManualIntegrationMode; }
		}

		bool IChromSpecPane.NormalizeQualifiers
		{
			get { return Pane.NormalizeQualifiers; }
			set { Pane.NormalizeQualifiers = value; }
		}

		bool IChromSpecPane.ShowBaselineCalculationPoints
		{
			get { return Pane.ShowBaselineCalculationPoints; }
			set { Pane.ShowBaselineCalculationPoints = value; }
		}

		bool IChromSpecPane.ShowBaselines
		{
			get { return Pane.ShowBaselines; }
			set { Pane.ShowBaselines = value; }
		}

		bool IChromSpecPane.ShowChromatogram
		{
			get { return Pane.ShowChromatogram; }
			set { Pane.ShowChromatogram = value; }
		}

		bool IChromSpecPane.ShowIstd
		{
			get { return Pane.ShowIstd; }
			set { Pane.ShowIstd = value; }
		}

		void IChromSpecPane.ShowPeakLabelsDialog()
		{
			Pane.ShowPeakLabelsDialog();
		}

		bool IChromSpecPane.ShowQualifierAnnotations
		{
			get { return Pane.ShowQualifierAnnotations; }
			set { Pane.ShowQualifierAnnotations = value; }
		}

		bool IChromSpecPane.ShowQualifiers
		{
			get { return Pane.ShowQualifiers; }
			set { Pane.ShowQualifiers = value; }
		}

		bool IChromSpecPane.ShowSpectrum
		{
			get { return Pane.ShowSpectrum; }
			set { Pane.ShowSpectrum = value; }
		}

		bool IChromSpecPane.ShowUncertaintyBand
		{
			get { return Pane.ShowUncertaintyBand; }
			set { Pane.ShowUncertaintyBand = value; }
		}

		bool IChromSpecPane.CanShowDeconvolutedComponents
		{
			get { return Pane.CanShowDeconvolutedComponents; }
		}

		bool IChromSpecPane.ShowDeconvolutedComponents
		{
			get { return Pane.ShowDeconvolutedComponents; }
			set { Pane.ShowDeconvolutedComponents = value; }
		}

		void IChromSpecPane.ZeroPeak()
		{
			Pane.ZeroPeak();
		}

        /// <summary>
        /// Show Properties Dialog.
        /// </summary>
		void IChromSpecPane.ShowPropertiesDialog()
		{
			// The property pages come from the ChromSpec control, which is also the dialog's
			// owner. The using block disposes the dialog once it closes.
			using (OptionsDialog dlg = new OptionsDialog())
			{
                dlg.Text = Resources.Label_Properties;

                IPropertyPage[] pages = UIState.MainForm.ChromSpecPane.CreatePropertyPages();
                dlg.AddRange(pages);

                dlg.ShowDialog(this.Pane);
			}
		}

        bool IChromSpecPane.CanShowIntegrationSetupDialog
        {
            get { return Pane.CanShowIntegrationSetupDialog; }
        }

        void IChromSpecPane.ShowIntegrationSetupDialog()
        {
            Pane.ShowIntegrationSetupDialog();
        }

        bool IChromSpecPane.CanRestoreIntegrationSetup
        {
            get { return Pane.CanRestoreIntegrationSetup; }
        }

        void IChromSpecPane.RestoreIntegrationSetup()
        {
            Pane.RestoreIntegrationSetup();
        }
		#endregion

		#region IScaleSettings Members

		public override bool CanAutoScale
		{
			get { return Pane.CanAutoScale; }
		}

		public override bool AutoScale
		{
			get { return Pane.AutoScale; }
			set { Pane.AutoScale = value; }
		}

		public override void AutoScaleX()
		{
			Pane.AutoScaleX();
		}

		public override void AutoScaleY()
		{
			Pane.AutoScaleY();
		}

		#endregion

		#region IEditableContent Members

		public override bool CanCopy
		{
			get { return Pane.CanCopy; }
		}

		public override bool CanDelete
		{
			get { return false; }
		}

		public override bool CanPaste
		{
			get { return false; }
		}

		public override void Copy()
		{
			Pane.Copy();
		}

		/// <summary>
		/// Does nothing; CanDelete reports false for this pane.
		/// </summary>
		public override void Delete()
		{
		}

		/// <summary>
		/// Does nothing; CanPaste reports false for this pane.
		/// </summary>
		public override void Paste()
		{
		}

		#endregion

		#region IPrintable
		/// <summary>
		/// Always true; printing goes through the PageSetup, Print and PrintPreview overrides above
		/// rather than straight to the control.
		/// </summary>
		public override bool CanPrint
		{
			get { return true; }
		}
		#endregion
	}
}

/*
 * Implements the script-facing sample data pane as a thin adapter over the plot control that
 * UIState.MainForm.SampleDataPane exposes, so nearly every ISampleDataPane and plot command member
 * forwards straight to that control. Printing shares state with SampleDataConfiguration. The
 * landscape flag is copied into the printer settings before each page setup, print or preview and
 * written back afterwards, while page settings are loaded lazily from a stored string and saved
 * back on disposal. FindCompounds runs component finding inside a modal progress dialog fed by the
 * presentation state's deconvolution events, then shows the components found or a not-found
 * message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Configuration;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.SampleData;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Controls2;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Dialogs2;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	internal sealed class SampleDataPane : PlotControlPaneBase, ISampleDataPane
	{
		private const string CatError = "[ERROR] SampleDataPane";

		private PlotPageSettings m_plotPageSettings;

		internal SampleDataPane( UIState uiState )
			: base( uiState, "SampleDataPane" ) {
		}

		/// <summary>
		/// Page settings are written back as a configuration string only if they were ever loaded,
		/// so the next pane's PageSettings getter restores them; base disposal sits in finally so
		/// it runs even if saving throws.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			try {
				if( null != m_plotPageSettings ) {
					string config = m_plotPageSettings.GetConfigurationString();
					SampleDataConfiguration.PrintPageSettings = config;
				}

				m_plotPageSettings = null;
			} finally {
				base.Dispose( disposing );
			}
		}

		#region pane print methods

		/// <summary>
		/// Reapplies the stored landscape flag on every read, so each print operation starts from
		/// the persisted orientation.
		/// </summary>
		private static PrinterSettings PrinterSettings {
			get {
				PrinterSettings printerSettings = PrintUtils.PrinterSettings;
				printerSettings.DefaultPageSettings.Landscape = SampleDataConfiguration.PrintLandscape;

				return printerSettings;
			}
		}

		/// <summary>
		/// Only the landscape flag is persisted here; other printer choices are not written to
		/// configuration.
		/// </summary>
		private static void SavePrinterSettings( PrinterSettings printerSettings ) {
			SampleDataConfiguration.PrintLandscape = printerSettings.DefaultPageSettings.Landscape;
		}

		/// <summary>
		/// Loaded once per pane from SampleDataConfiguration.PrintPageSettings and cached; later
		/// calls return the same object, which Dispose serialises back.
		/// </summary>
		private PlotPageSettings PageSettings {
			get {
				if( null == m_plotPageSettings ) {
					string config = SampleDataConfiguration.PrintPageSettings;
					m_plotPageSettings = PlotPageSettings.LoadConfigurationString( config );
					// When the stored string yields no settings, defaults are used, so callers
					// never receive null.
					if( null == m_plotPageSettings ) {
						m_plotPageSettings = new PlotPageSettings();
					}
				}

				return m_plotPageSettings;
			}
		}

		/// <summary>
		/// Shows the page setup dialog on the cached page settings, together with freshly built
		/// printer settings and whether the current region uses metric units.
		/// </summary>
		public override void PageSetup() {
			PrinterSettings printerSettings = PrinterSettings;
			PageSettings.ShowPageSetupDialog( PlotControl, printerSettings,
				RegionInfo.CurrentRegion.IsMetric );

			// Saving after the dialog keeps any landscape change made there for the next print,
			// preview or setup.
			SavePrinterSettings( printerSettings );
		}

		public override void Print( bool displayDialog ) {
			PrinterSettings printerSettings = PrinterSettings;
			PlotPageSettings pageSettings = PageSettings;
			// The print document lives only for this call and is disposed once printing returns;
			// it uses the cached page settings, so page setup choices apply here.
			using( PlotPrintDocument printDocument = new PlotPrintDocument( PlotControl,
				printerSettings, pageSettings ) ) {
				PrintUtils.PrintPlot( printDocument, displayDialog,
					RegionInfo.CurrentRegion.IsMetric );
			}

			// Orientation is saved as in PageSetup, whether or not a print dialog was shown.
			SavePrinterSettings( printerSettings );
		}

		public override void PrintPreview() {
			PrinterSettings printerSettings = PrinterSettings;
			PlotPageSettings pageSettings = PageSettings;
			using( PlotPrintDocument printDocument = new PlotPrintDocument( PlotControl,
				printerSettings, pageSettings ) ) {
				PrintUtils.PrintPreviewPlot( printDocument, RegionInfo.CurrentRegion.IsMetric );
			}

			SavePrinterSettings( printerSettings );
		}

		#endregion

		#region ISampleDataPane Members

		bool ISampleDataPane.AnchorChromatogram {
			get {
				return false;
			}
			set {
			}
		}

		bool ISampleDataPane.CanCreateNewTargetCompound {
			get {
				return SamplePlotControl.CanCreateTargetCompound;
			}
		}

		bool ISampleDataPane.CanCreateNewTargetQualifier {
			get {
				return SamplePlotControl.CanCreateTargetQualifier;
			}
		}

		void ISampleDataPane.ClearSpectrumPanes() {
			SamplePlotControl.ClearSpectrumPanes();
		}

		void ISampleDataPane.CreateNewTargetCompound() {
			SamplePlotControl.CreateTargetCompound();
		}

		void ISampleDataPane.CreateNewTargetQualifier() {
			SamplePlotControl.CreateTargetQualifier();
		}

		bool ISampleDataPane.HasSpectrumPanes {
			get {
				return SamplePlotControl.HasSpectrumPanes;
			}
		}

		short ISampleDataPane.MaxNumVisibleRows {
			get {
				return SamplePlotControl.MaxNumVisibleRows;
			}
			set {
				SamplePlotControl.MaxNumVisibleRows = value;
			}
		}

		bool ISampleDataPane.CanSearchLibrary {
			get {
				return SamplePlotControl.CanSearchLibrary;
			}
		}

		void ISampleDataPane.SearchLibrary() {
			SamplePlotControl.SearchLibrary();
		}

		bool ISampleDataPane.CanFindCompounds {
			get {
				return SamplePlotControl.CanFindComponents;
			}
		}

		/// <summary>
		/// The control is captured in spc so the worker delegate uses one instance throughout; its
		/// result lands in the captured components list, which is read after the dialog closes.
		/// </summary>
		void ISampleDataPane.FindCompounds() {
			PlotControl spc = SamplePlotControl;

			// Stays null if doWork never assigns a list, and the check after the dialog treats
			// that like an empty result.
			List<Component> components = null;
			DoWorkEventHandler doWork = delegate( object sender, DoWorkEventArgs e ) {
				components = spc.FindComponents();
			};

			// Set by onStart from the deconvolution step count and read by both progress handlers
			// through closure capture; it is 0 until a start event arrives.
			int total = 0;
			ProgressChangedEventHandler progressChanged = delegate( object sender, ProgressChangedEventArgs e ) {
				// These casts rely on ReportProgress being given an AnalysisEventArgs, which
				// onStart, onStep and onEnd each do.
				ProgressDialog dlg = ( ProgressDialog )sender;
				AnalysisEventArgs args = ( AnalysisEventArgs )e.UserState;
				// The step is shown one-based, so with total 5 and CurrentStep 0 the label is
				// formatted with 1 and 5 plus the analysis target.
				string msg = string.Format( CultureInfo.CurrentUICulture,
					Resources.Deconvolution_Label, args.CurrentStep + 1, total,
					args.AnalysisTarget );
				dlg.Message = msg;
			};

			PresentationState ps = UIState.DataNavigator.PresentationState;
			using( ProgressDialog dlg = new ProgressDialog() ) {
				// Records the step count before reporting 1 percent, so later onStep divisions use
				// the right total.
				EventHandler<AnalysisEventArgs> onStart = delegate( object sender,
					AnalysisEventArgs e ) {
					total = e.StepCount;
					dlg.ReportProgress( 1, e );
				};

				EventHandler<AnalysisEventArgs> onStep = delegate( object sender,
					AnalysisEventArgs e ) {
					Trace.WriteLineIf( ts.TraceVerbose, "Total = " + total + ", Step = " +
						e.CurrentStep, "[STEP]" );

					// Fraction of steps done: total 8 and CurrentStep 3 give 0.375, which is 37.5
					// percent and rounds away from zero to 38; a total of 0 reports 100 instead of
					// dividing by zero.
					double progressPercent = 0;
					if( 0 != total ) {
						progressPercent = ( double )e.CurrentStep / total;
					}
					else {
						progressPercent = 1.0;
					}

					int progress = ( int )Math.Round( progressPercent * 100,
						MidpointRounding.AwayFromZero );
					dlg.ReportProgress( progress, e );
				};

				// Sets the bar to 100 at the end, whatever the last step's rounding gave.
				EventHandler<AnalysisEventArgs> onEnd = delegate( object sender,
					AnalysisEventArgs e ) {
					dlg.ReportProgress( 100, e );
				};

				// Handlers are attached before ShowDialog so that deconvolution events raised
				// during the work reach the dialog.
				try {
					ps.DeconvolutionStart += onStart;
					ps.DeconvolutionStep += onStep;
					ps.DeconvolutionEnd += onEnd;

					dlg.ProgressMaximum = 100;
					dlg.ProgressStep = 1;
					dlg.ProgressValue = 0;
					dlg.UseWaitCursor = true;
					dlg.Text = Resources.FindCompounds_Title;
					dlg.Message = Resources.FindCompounds_Title;
					// A determinate bar and step messages are used only while editing the method;
					// otherwise a marquee runs and progressChanged is not attached, so the message
					// stays the title.
					if( ps.EditingMethod ) {
						dlg.Marquee = false;
						dlg.ProgressChanged += progressChanged;
					}
					else {
						dlg.Marquee = true;
					}

					dlg.DoWork += doWork;
					dlg.ShowDialog( SamplePlotControl );
				} finally {
					// Detaching in finally keeps the presentation state from calling into the
					// dialog after it is disposed, even if showing it throws.
					ps.DeconvolutionStart -= onStart;
					ps.DeconvolutionStep -= onStep;
					ps.DeconvolutionEnd -= onEnd;
				}
			}

			// Null and empty results are handled alike: a message is shown and ShowComponents is
			// not called.
			if( null == components || 0 == components.Count ) {
				Utilities.ShowMessage( SamplePlotControl, Resources.Msg_ComponentNotFound,
					null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
				return;
			}

			SamplePlotControl.ShowComponents( components );
		}

		bool ISampleDataPane.CanExtractSpectrum {
			get {
				IRange timeRange = SamplePlotControl.TimeRange;

				return ( null != timeRange );
			}
		}

		void ISampleDataPane.ExtractSpectrum() {
			PlotControl spc = SamplePlotControl;
			// Returns without action when there is no control or no selected time range, matching
			// CanExtractSpectrum.
			if( null == spc ) {
				return;
			}

			IRange timeRange = spc.TimeRange;

			if( null == timeRange ) {
				return;
			}

			spc.ShowSpectrum( timeRange.Start, timeRange.End );
		}

		NormalizeType ISampleDataPane.NormalizeType {
			get {
				return SamplePlotControl.NormalizeType;
			}
			set {
				SamplePlotControl.NormalizeType = value;
			}
		}

		bool ISampleDataPane.CanNormalizeEachX {
			get {
				return SamplePlotControl.CanNormalizeEachX;
			}
		}

		/// <summary>
		/// Wraps each Signal in a SignalInfo for script callers; a null array from the control
		/// yields an empty array, never null.
		/// </summary>
		ISignalInfo[] ISampleDataPane.GetAvailableSignals() {
			Signal[] signals = SamplePlotControl.GetAvailableSignals();

			List<ISignalInfo> signalInfos = new List<ISignalInfo>();
			if( null != signals ) {
				for( int i = 0; i < signals.Length; i++ ) {
					signalInfos.Add( new SignalInfo( signals[i] ) );
				}
			}

			return signalInfos.ToArray();
		}

		ISignalInfo[] ISampleDataPane.GetDisplayedSignals()
		{
			Signal[] signals = SamplePlotControl.GetDisplayedSignals();

			List<ISignalInfo> signalInfos = new List<ISignalInfo>();
			if( null != signals ) {
				for( int i = 0; i < signals.Length; i++ ) {
					signalInfos.Add( new SignalInfo( signals[i] ) );
				}
			}

			return signalInfos.ToArray();
		}

		System.Drawing.Color ISampleDataPane.GetSignalColor( ISignalInfo info ) {
			// Rebuilds a Signal from the three identifying fields, so any ISignalInfo
			// implementation works, not only SignalInfo.
			Signal signal = new Signal( info.DeviceName, info.OrdinalNumber, info.SignalName );
			return SamplePlotControl.GetSignalColor( signal );
		}

		void ISampleDataPane.DisplaySignal( ISignalInfo info ) {
			// An ArgumentException from building or displaying the signal is traced under CatError
			// and swallowed, so the script call returns normally; HideSignal does the same.
			try {
				Signal signal = new Signal( info.DeviceName, info.OrdinalNumber,
					info.SignalName );
				SamplePlotControl.DisplaySignal( signal );
			} catch( ArgumentException ex ) {
				Trace.WriteLineIf( ts.TraceError, ex, CatError );
			}
		}

		void ISampleDataPane.HideSignal( ISignalInfo info ) {
			try {
				Signal signal = new Signal( info.DeviceName, info.OrdinalNumber,
					info.SignalName );
				SamplePlotControl.HideSignal( signal );
			} catch( ArgumentException ex ) {
				Trace.WriteLineIf( ts.TraceError, ex, CatError );
			}
		}

		bool ISampleDataPane.ShowTic {
			get {
				return SamplePlotControl.ShowTic;
			}
			set {
				SamplePlotControl.ShowTic = value;
			}
		}

		bool ISampleDataPane.ShowCurrentCompound {
			get {
				return SamplePlotControl.ShowCurrentCompound;
			}
			set {
				SamplePlotControl.ShowCurrentCompound = value;
			}
		}

		bool ISampleDataPane.OverlayTargetCompounds {
			get {
				return SamplePlotControl.OverlayTargetCompounds;
			}
			set {
				SamplePlotControl.OverlayTargetCompounds = value;
			}
		}

		bool ISampleDataPane.OverlayIstdCompounds {
			get {
				return SamplePlotControl.OverlayIstdCompounds;
			}
			set {
				SamplePlotControl.OverlayIstdCompounds = value;
			}
		}

		void ISampleDataPane.ShowPropertiesDialog() {
			using( OptionsDialog dlg = new OptionsDialog() ) {
				dlg.Text = Resources.Label_Properties;
				// Property pages are created by the control on every call, and the dialog is
				// disposed once closed.
				IPropertyPage[] pages = SamplePlotControl.CreatePropertyPages();
				dlg.AddRange( pages );
				dlg.ShowDialog( SamplePlotControl );
			}
		}

		#endregion

		/// <summary>
		/// This and the PlotControl override both read MainForm.SampleDataPane.PlotControl on each
		/// access, so they follow the pane's current control; this one is typed for the sample-data
		/// operations.
		/// </summary>
		private PlotControl SamplePlotControl {
			get {
				return UIState.MainForm.SampleDataPane.PlotControl;
			}
		}

		protected override Agilent.MassSpectrometry.GUI.Plot.PlotControl PlotControl {
			get {
				return UIState.MainForm.SampleDataPane.PlotControl;
			}
		}

		#region Plot command support

		public override bool CanAutoScale {
			get {
				return SamplePlotControl.CanAutoScale;
			}
		}

		public override bool AutoScale {
			get {
				return SamplePlotControl.AutoScale;
			}
			set {
				SamplePlotControl.AutoScale = value;
			}
		}

		public override void AutoScaleX() {
			SamplePlotControl.AutoScaleX();
		}

		public override void AutoScaleY() {
			SamplePlotControl.AutoScaleY();
		}

		public override bool CanCopy {
			get {
				return SamplePlotControl.CanCopy;
			}
		}

		/// <summary>
		/// Delete and paste are always reported as unavailable for this pane.
		/// </summary>
		public override bool CanDelete {
			get {
				return false;
			}
		}

		public override bool CanPaste {
			get {
				return false;
			}
		}

		public override void Copy() {
			SamplePlotControl.Copy();
		}

		public override void Delete() {
		}

		public override void Paste() {
		}

		#endregion

	}
}

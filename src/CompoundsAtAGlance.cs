using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.DataAnalysis.ApplicationCommand;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.CompoundsAtAGlance;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Configuration;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Controls2;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls.Properties;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// Script-facing wrapper for the compounds-at-a-glance window. It derives from
	/// MarshalByRefObject so scripts get a proxy, and from IWin32Window so it can own dialogs. The
	/// window is created lazily. Most members return false, 0 or null, or do nothing, while no
	/// window exists.
	/// </summary>
	internal sealed class CompoundsAtAGlance : MarshalByRefObject, ICompoundsAtAGlance, IWin32Window
	{
		#region Private Data

		private UIState                 m_state;
		private CagWindow               m_window;
		private PlotPageSettings        m_pageSettings;
		private EventHandler            m_ehWindowCreated;

		#endregion

		#region Constructor & Destructor

		internal CompoundsAtAGlance(UIState state)
		{
			m_state = state;
		}

		/// <summary>
		/// Dispose(false) does nothing, since only managed objects are held.
		/// </summary>
		~CompoundsAtAGlance()
		{
			Dispose(false);
		}

        /// <summary>
        /// dispose the object
        /// </summary>
		internal void Dispose()
		{
			Dispose(true);
		}


        /// <summary>
        /// dispose the object
        /// </summary>
		private void Dispose(bool disposing)
		{
			// Only an explicit Dispose does work, because a finalizer must not touch other managed
			// objects. Page settings are written back to configuration before the window is
			// closed.
			if (disposing)
			{
				if (m_pageSettings != null)
				{
					string configStr = m_pageSettings.GetConfigurationString();
					CompoundAtAGlanceConfiguration.PrintPageSettings = configStr;
					m_pageSettings = null;
				}
				if (m_window != null)
				{
					m_window.Close();
					m_window = null;
				}
			}
		}

		/// <summary>
		/// Runs when the user closes the form. Clearing the field lets the next Show build a fresh
		/// window instead of touching a disposed one.
		/// </summary>
		private void Window_Disposed(object sender, System.EventArgs e)
		{
			m_window.Disposed -= Window_Disposed;
			m_window = null;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Page settings are loaded lazily from the stored configuration string. If that string
		/// gives no settings, defaults with FitToContent zoom are used. The same instance is reused
		/// until Dispose saves it.
		/// </summary>
		private PlotPageSettings PageSettings
		{
			get
			{
				if (m_pageSettings == null)
				{
					string configStr = CompoundAtAGlanceConfiguration.PrintPageSettings;
					m_pageSettings = PlotPageSettings.LoadConfigurationString(configStr);

					if (m_pageSettings == null)
					{
						m_pageSettings = new PlotPageSettings();
						m_pageSettings.Zoom = PrintPlotZoomType.FitToContent;
					}
				}

				return m_pageSettings;
			}
		}

		/// <summary>
		/// Landscape is re-applied from configuration on every access. Only orientation is
		/// persisted, via SavePrinterSettings.
		/// </summary>
		private static PrinterSettings PrinterSettings
		{
			get
			{
				PrinterSettings printer = PrintUtils.PrinterSettings;
				printer.DefaultPageSettings.Landscape = CompoundAtAGlanceConfiguration.PrintLandscape;
				return printer;
			}
		}

		private static void SavePrinterSettings(PrinterSettings prs)
		{
			CompoundAtAGlanceConfiguration.PrintLandscape = prs.DefaultPageSettings.Landscape;
		}

		#endregion

		#region IWin32Window Members

		/// <summary>
		/// Returns IntPtr.Zero while no window exists, so dialogs shown with this owner get no
		/// parent.
		/// </summary>
		IntPtr IWin32Window.Handle
		{
			get { return m_window == null ? IntPtr.Zero : m_window.Handle; }
		}

		#endregion

		#region ICompoundsAtAGlance Members

		#region Initialization Members
        /// <summary>
        /// WindowCreated event
        /// </summary>
		event EventHandler ICompoundsAtAGlance.WindowCreated
		{
			// Raised from EnsureCreateWindow after the new window is initialized, so handlers can
			// already use ToolbarsManager and GetToolbar.
			add    { m_ehWindowCreated += value; }
			remove { m_ehWindowCreated -= value; }
		}

        /// <summary>
        /// ToolbarsManager
        /// </summary>
		IToolbarsManager ICompoundsAtAGlance.ToolbarsManager
		{
			get { return m_window == null ? null : m_window.ToolbarsManager; }
		}

        IToolbar ICompoundsAtAGlance.GetToolbar(string paneId, string id)
        {
            return m_window == null ? null : m_window.GetToolbar(paneId, id);
        }

        /// <summary>
        /// Show the setup graphics settings dialog.
        /// </summary>
		void ICompoundsAtAGlance.ShowSetupGraphicsDialog()
		{
			if (m_window == null) return;
			m_window.ShowSetupGraphicsDialog();
		}

		int ICompoundsAtAGlance.NumPaneRowsPerPage
		{
			get
			{
				return m_window == null ? 0 : m_window.ChromatogramControl.NumRowsPerPage;
			}
		}

		int ICompoundsAtAGlance.NumPaneColumnsPerPage
		{
			get
			{
				return m_window == null ? 0 : m_window.ChromatogramControl.NumColumnsPerPage;
			}
		}

		void ICompoundsAtAGlance.SetPaneDimension(int rows, int columns)
		{
			if (m_window != null)
			{
				m_window.ChromatogramControl.SetDimension(rows, columns, true);
			}
		}

		#endregion

		#region Review Items Members
        /// <summary>
        /// Have review items or not
        /// </summary>
		bool ICompoundsAtAGlance.HasData
		{
			get
			{
				return m_window == null ? false : m_window.ChromatogramControl.HasData;
			}
		}

        /// <summary>
        /// Get the count of the items in the review item list box.
        /// </summary>
		int ICompoundsAtAGlance.ReviewItemCount
		{
			get
			{
				return m_window == null ? 0 : m_window.SetupGraphicsContext.ReviewItemCount;
			}
		}

        /// <summary>
        /// Get the index of the current item in the control's review item list box.
        /// </summary>
		int? ICompoundsAtAGlance.CurrentReviewItemIndex
		{
			get
			{
				// Null means no window, as distinct from the control's own answer.
				return m_window == null ? null : m_window.SetupGraphicsContext.CurrentReviewItemIndex;
			}
		}

        /// <summary>
        /// Have the previous review item or not.
        /// </summary>
		bool ICompoundsAtAGlance.HasPreviousReviewItem
		{
			get
			{
				return m_window == null ? false : m_window.ChromatogramControl.HasPreviousReviewItem;
			}
		}

        /// <summary>
        /// Have the next review item or not.
        /// </summary>
		bool ICompoundsAtAGlance.HasNextReviewItem
		{
			get
			{
				return m_window == null ? false : m_window.ChromatogramControl.HasNextReviewItem;
			}
		}

        /// <summary>
        /// Move to previous review item.
        /// </summary>
		void ICompoundsAtAGlance.MovePreviousReviewItem()
		{
			if (m_window != null) m_window.ChromatogramControl.MovePreviousReviewItem();
		}

        /// <summary>
        /// Move to next review item.
        /// </summary>
		void ICompoundsAtAGlance.MoveNextReviewItem()
		{
			if (m_window != null) m_window.ChromatogramControl.MoveNextReviewItem();
		}

        /// <summary>
        /// Move to the item whose index is index.
        /// index: The index of the item to be moved to.
        /// </summary>
		void ICompoundsAtAGlance.MoveReviewItem(int index)
		{
			if (m_window != null) m_window.ChromatogramControl.MoveReviewItem(index);
		}

        /// <summary>
        /// get the text of all the review items.
        /// </summary>
		string[] ICompoundsAtAGlance.GetReviewItems()
		{
			if (m_window == null) return null;

			ReviewItem[] items = m_window.SetupGraphicsContext.GetReviewItems();
			// A null item list is passed on as null, not as an empty array.
			if (items == null) return null;

			List<string> list = new List<string>();

			for (int i = 0; i < items.Length; i++)
			{
				list.Add(items[i].DisplayText);
			}

			return list.ToArray();
		}
		#endregion

		#region Plot Properties
        /// <summary>
        /// Check or set whether the X axes are linked or not.
        /// </summary>
		bool ICompoundsAtAGlance.LinkXAxes
		{
			get
			{
				return m_window == null ? false : m_window.ChromatogramControl.LinkXAxes;
			}
			set
			{
				if (m_window != null) m_window.ChromatogramControl.LinkXAxes = value;
			}
		}
        /// <summary>
        /// Check or set whether the all the X axes are linked or not.
        /// </summary>
		bool ICompoundsAtAGlance.LinkAllXAxes
		{
			get
			{
				return m_window == null ? false : m_window.ChromatogramControl.LinkAllXAxes;
			}
			set
			{
				if (m_window != null) m_window.ChromatogramControl.LinkAllXAxes = value;
			}
		}
        /// <summary>
        /// Check or set whether the Y axes are linked or not.
        /// </summary>
		bool ICompoundsAtAGlance.LinkYAxes
		{
			get
			{
				return m_window == null ? false : m_window.ChromatogramControl.LinkYAxes;
			}
			set
			{
				if (m_window != null) m_window.ChromatogramControl.LinkYAxes = value;
			}
		}
        /// <summary>
        /// Check or set whether the all the Y axes are linked or not.
        /// </summary>
		bool ICompoundsAtAGlance.LinkAllYAxes
		{
			get
			{
				return m_window == null ? false : m_window.ChromatogramControl.LinkAllYAxes;
			}
			set
			{
				if (m_window != null) m_window.ChromatogramControl.LinkAllYAxes = value;
			}
		}
        /// <summary>
        /// Test if the selected pane can be auto scaled.
        /// </summary>
		bool ICompoundsAtAGlance.CanAutoScale
		{
			get { return m_window == null ? false : m_window.ChromatogramControl.CanAutoScale; }
		}
        /// <summary>
        /// Scale to fit the content of the selected pane.
        /// </summary>
		void ICompoundsAtAGlance.AutoScale()
		{
			if (m_window != null) m_window.ChromatogramControl.AutoScale();
		}
        /// <summary>
        /// Scale all the panes.
        /// </summary>
		void ICompoundsAtAGlance.AutoScaleAllPanes()
		{
			if (m_window != null) m_window.ChromatogramControl.AutoScaleAllPanes();
		}

        /// <summary>
        /// Get if there are panes selected to be copied to the clipboard.
        /// return: true if a copy is possible, otherwise false.
        /// </summary>
		bool ICompoundsAtAGlance.CanCopy
		{
			get { return m_window == null ? false : m_window.ChromatogramControl.CanCopyPane; }
		}

        /// <summary>
        /// Get if a page can be copied to clipboard.
        /// return: true if a copy is possible, otherwise false.
        /// </summary>
		bool ICompoundsAtAGlance.CanCopyPage
		{
			get { return m_window == null ? false : m_window.ChromatogramControl.CanCopyPage; }
		}

        /// <summary>
        /// Get or set if the chromatograms show baseline.
        /// </summary>
		bool ICompoundsAtAGlance.ShowBaselines
		{
			get { return m_window == null ? false : m_window.SetupGraphicsContext.ShowBaselines; }
			set
			{
				if (m_window != null)
				{
					m_window.SetupGraphicsContext.ShowBaselines = value;
					// Repaint so the changed display flag shows at once.
					m_window.ChromatogramControl.Invalidate();
				}
			}
		}

        /// <summary>
        /// Get or set if filling the peaks of the chromatograms.
        /// </summary>
		bool ICompoundsAtAGlance.FillPeaks
		{
			get { return m_window == null ? false : m_window.SetupGraphicsContext.FillPeaks; }
			set
			{
				if (m_window != null)
				{
					m_window.SetupGraphicsContext.FillPeaks = value;
					m_window.ChromatogramControl.Invalidate();
				}
			}
		}

        bool ICompoundsAtAGlance.Normalize
		{
			get { return m_window == null ? false : m_window.SetupGraphicsContext.Normalize; }
			set
			{
				if (m_window != null)
				{
					m_window.SetupGraphicsContext.Normalize = value;
					// Normalize notifies the control through NormalizeChanged rather than a plain
					// repaint.
					m_window.ChromatogramControl.NormalizeChanged();
				}
			}
		}

        /// <summary>
        /// Check if can fit to the lowest or highest calibration level.
        /// </summary>
		bool ICompoundsAtAGlance.CanFitToCalibrationLevel
		{
			get { return m_window == null ? false : m_window.ChromatogramControl.CanFitToCalibrationLevels; }
		}

        /// <summary>
        /// Check if can integrate manually.
        /// </summary>
		bool ICompoundsAtAGlance.CanManualIntegrate
		{
			get { return m_window == null ? false : m_window.ChromatogramControl.CanManualIntegrate; }
		}

        bool ICompoundsAtAGlance.CanNavigateBag
		{
			get { return m_window == null ? false : m_window.ChromatogramControl.CanNavigateBag; }
		}

        /// <summary>
        /// Navigate bag.
        /// </summary>
		void ICompoundsAtAGlance.NavigateBag()
		{
			if (m_window != null)
			{
				m_window.ChromatogramControl.NavigateBag();
				// Brings the main window back to the front after navigating, since the result
				// appears there.
				m_state.MainForm.Activate();
			}
		}

        /// <summary>
        /// Integrate manually.
        /// </summary>
		void ICompoundsAtAGlance.ManualIntegrate()
		{
			if (m_window != null) m_window.ChromatogramControl.ManualIntegrate();
		}

        /// <summary>
        /// Fit to the peak.
        /// </summary>
		void ICompoundsAtAGlance.FitToPeak()
		{
			if (m_window != null) m_window.ChromatogramControl.FitToPeak();
		}

        /// <summary>
        /// Fit to the specified calibration level.
        /// </summary>
		void ICompoundsAtAGlance.FitToCalibrationLevel(bool lowest)
		{
			if (m_window != null) m_window.ChromatogramControl.FitToCalibrationLevel(lowest);
		}

        /// <summary>
        /// Copy the chromatograms in the current pane to the clipboard.
        /// </summary>
		void ICompoundsAtAGlance.Copy()
		{
			if (m_window != null) m_window.ChromatogramControl.CopySelectedPane();
		}

        /// <summary>
        /// Copy the page to the clipboard.
        /// </summary>
		void ICompoundsAtAGlance.CopyPage()
		{
			// Copying a page requires unmanaged-code permission. Callers in the stack without it
			// get a SecurityException before anything reaches the clipboard.
			SecurityPermission sp = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			sp.Demand();
			if (m_window != null) m_window.ChromatogramControl.CopyPage();
		}

        /// <summary>
        /// Show the window in a modeless way.
        /// </summary>
		void ICompoundsAtAGlance.Show()
		{
			// Creates the window on first use and raises WindowCreated.
			EnsureCreateWindow();

			if (FormWindowState.Minimized == m_window.WindowState)
			{
				m_window.WindowState = FormWindowState.Normal;
			}

			// Must be read before Show, because Show creates the handle. It marks the first
			// display of this window instance, which is the only time the default layout is
			// applied.
			bool first = !m_window.IsHandleCreated;
			m_window.Show();
			m_window.Activate();

            //setup the graphics
			if (first)
			{
				CagSettingsSection settings = Config.SettingsSection;
				PresetLayout layout = settings == null ? null : settings.DefaultLayout;
				if (layout != null)
				{
					// Lets pending paint finish so the layout is applied to a fully drawn window.
					m_window.Update();

					ICompoundsAtAGlance compoundsAtAGlance = this;
					try
					{
						compoundsAtAGlance.SetupGraphics(layout.SampleFilter, layout.SampleOrder, layout.CompoundFilter, layout.CompoundOrder,
							layout.OrganizeRows, layout.Overlay, layout.ReviewMode, layout.WrapRows,
							layout.Baselines, layout.FillPeaks, layout.Normalize, layout.UncertaintyBand);
					}
					catch (ApplicationCommandException ex)
					{
						compoundsAtAGlance.ShowExceptionMessage(ex);
						compoundsAtAGlance.ShowSetupGraphicsDialog();
					}
                }
			}
		} //!Show

        /// <summary>
        /// Close this window
        /// </summary>
		void ICompoundsAtAGlance.Close()
		{
			if (m_window != null) m_window.Close();
		}

        /// <summary>
        /// Show print preview.
        /// </summary>
		void ICompoundsAtAGlance.PrintPreview()
		{
			if (m_window == null) return;

			// Taken once and passed to the print code so that changes made there, such as
			// orientation, are saved afterwards.
			PrinterSettings prsettings = PrinterSettings;
			PlotPageSettings pgsettings = PageSettings;

			using (PrintDoc document = new PrintDoc(m_window.ChromatogramControl, prsettings, pgsettings))
			{
				// Regional metric setting selects the measurement units used in the preview.
				PrintUtils.PrintPreviewPlot(document, RegionInfo.CurrentRegion.IsMetric);
			}
			// Saved after the print document is disposed. A cancelled preview still saves the
			// orientation as it stands.
			SavePrinterSettings(prsettings);
		}

        /// <summary>
        /// Print the chromatograms.
        /// </summary>
		void ICompoundsAtAGlance.Print()
		{
			if (m_window == null) return;

			PrinterSettings prsettings = PrinterSettings;
			PlotPageSettings pgsettings = PageSettings;

			using (PrintDoc document = new PrintDoc(m_window.ChromatogramControl, prsettings, pgsettings))
			{
				PrintUtils.PrintPlot(document, true, RegionInfo.CurrentRegion.IsMetric);
			}
			SavePrinterSettings(prsettings);
		}

        /// <summary>
        /// Show the page setup dialog to set the print settings
        /// </summary>
		void ICompoundsAtAGlance.PageSetup()
		{
			if (m_window == null) return;

			PrinterSettings prsettings = PrinterSettings;
			// The page setup dialog edits the cached page settings in place. They are persisted
			// only when this object is disposed, while orientation is saved immediately.
			PageSettings.ShowPageSetupDialog(m_window.ChromatogramControl, prsettings, RegionInfo.CurrentRegion.IsMetric);

			SavePrinterSettings(prsettings);
		}

		void ICompoundsAtAGlance.SetupGraphics(string sampleFilter, string sampleOrder, string compoundFilter,
			string compoundOrder, string organizeRows, string overlay, string reviewMode, bool wraprows,
			bool? baselines, bool? fillpeaks, bool? normalize, bool? uncertainty)
		{
			// Does nothing until the window exists. Show applies the default layout itself on
			// first display.
			if (m_window == null) return;
            m_window.ChromatogramControl.SetupGraphicsByParameters(sampleFilter, sampleOrder, compoundFilter,
                            compoundOrder, organizeRows, overlay, reviewMode, wraprows,
				            baselines, fillpeaks, normalize, uncertainty);
		}

		void ICompoundsAtAGlance.ShowExceptionMessage(Exception ex)
		{
			Utilities.ShowExceptionMessage(m_window, ex);
		}

		delegate DialogResult ShowMessageMethod(Control parent,
					string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

		DialogResult ICompoundsAtAGlance.ShowMessage(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			ShowMessageMethod method = Utilities.ShowMessage;
			// Control.Invoke runs the message box on the thread that owns the window, because
			// scripts may call from another thread. The boxed result is unboxed to DialogResult.
			return (DialogResult)m_window.Invoke(method, new object[] { m_window, message, caption, buttons, icon });
		}

        bool ICompoundsAtAGlance.CanFreezePanes 
        {
            get { return m_window.ChromatogramControl.CanFreezePanes; }
        }

        void ICompoundsAtAGlance.FreezePanes()
        {
            m_window.ChromatogramControl.FreezePanes();
        }

        bool ICompoundsAtAGlance.CanUnfreezePanes 
        {
            get { return m_window.ChromatogramControl.CanUnfreezePanes; }
        }

        void ICompoundsAtAGlance.UnfreezePanes()
        {
            m_window.ChromatogramControl.UnfreezePanes();
        }

        bool ICompoundsAtAGlance.CanFreezeRows 
        {
            get { return m_window.ChromatogramControl.CanFreezeRows; }
        }

        void ICompoundsAtAGlance.FreezeRows()
        {
            m_window.ChromatogramControl.FreezeRows();
        }

        bool ICompoundsAtAGlance.CanFreezeColumns 
        {
            get { return m_window.ChromatogramControl.CanFreezeColumns; }
        }

        void ICompoundsAtAGlance.FreezeColumns()
        {
            m_window.ChromatogramControl.FreezeColumns();
        }

        bool ICompoundsAtAGlance.CanZeroPeakSelectedPanes
        {
            get { return m_window.ChromatogramControl.CanZeroPeakSelectedPanes; }
        }

        void ICompoundsAtAGlance.ZeroPeakSelectedPanes()
        {
            m_window.ChromatogramControl.ZeroPeakSelectedPanes();
        }

        void ICompoundsAtAGlance.ShowPropertiesDialog()
        {
			using (OptionsDialog dlg = new OptionsDialog())
			{
                dlg.Text = Resources.Label_Properties;

                // CreatePropertyPages creates the window if needed, so m_window is set before it
                // becomes the dialog owner below.
                IPropertyPage[] pages = CreatePropertyPages();
				dlg.AddRange(pages);
				dlg.ShowDialog(m_window);
			}
        }

        /// <summary>
        /// Show help contents
        /// </summary>
        void ICompoundsAtAGlance.ShowHelpContents()
        {
            if (m_window != null) m_window.ShowHelpContents();
        }

        /// <summary>
        /// Show help index
        /// </summary>
        void ICompoundsAtAGlance.ShowHelpIndex()
        {
            if (m_window != null) m_window.ShowHelpIndex();
        }

        /// <summary>
        /// Show help search
        /// </summary>
        void ICompoundsAtAGlance.ShowHelpSearch()
        {
            if (m_window != null) m_window.ShowHelpSearch();
        }
       #endregion

		#region Overview

        /// <summary>
        /// Get current organize type
        /// </summary>
        string ICompoundsAtAGlance.OrganizeRows
		{
			// Returns the enum member name of the current setting, or null without a window.
			get { return m_window == null ? null : m_window.SetupGraphicsContext.Organize.ToString(); }
		}

        /// <summary>
        /// Get current overlay type
        /// </summary>
		string ICompoundsAtAGlance.Overlay
		{
			get { return m_window == null ? null : m_window.SetupGraphicsContext.Overlay.ToString(); }
		}

        /// <summary>
        /// Get current review mode type
        /// </summary>
		string ICompoundsAtAGlance.ReviewMode
		{
			get { return m_window == null ? null : m_window.SetupGraphicsContext.ReviewMode.ToString(); }
		}

        /// <summary>
        /// Have wrap rows or not
        /// </summary>
		bool ICompoundsAtAGlance.WrapRows
		{
			get { return m_window == null ? false : m_window.SetupGraphicsContext.WrapMode; }
		}

        /// <summary>
        /// True if uncertainty is displayed.
        /// </summary>
		bool ICompoundsAtAGlance.Uncertainty
		{
			get
			{
				return m_window == null ? false : m_window.SetupGraphicsContext.ShowUncertainBands;
			}
		}
		#endregion

		#endregion

        #region internal methods

        internal IPropertyPage[] CreatePropertyPages()
        {
            // Pages come from the window's chromatogram control, so the window must exist even if
            // it was never shown.
            EnsureCreateWindow();
            return m_window.ChromatogramControl.CreatePropertyPages();
        }

        #endregion

        #region Private methods

		/// <summary>
		/// Creates and initializes the window only when none exists. Because Window_Disposed clears
		/// the field, a closed window is replaced on the next call. WindowCreated fires once per
		/// new window.
		/// </summary>
		private void EnsureCreateWindow()
		{
			if (m_window == null)
			{
				m_window = new CagWindow();
				m_window.Initialize(m_state.DataNavigator, m_state);
				m_window.Disposed += Window_Disposed;

				if (m_ehWindowCreated != null)
				{
					m_ehWindowCreated(this, EventArgs.Empty);
				}
			}
		}
		#endregion
	}
}

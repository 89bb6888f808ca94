/*
 * Base classes that wrap the main form's docked panes for the script interface. PaneBase keeps a
 * UIState and a pane key. Each time it needs the docking pane, toolbars or data navigator, it
 * looks them up through UIState.MainForm, so visibility and activation quietly do nothing when the
 * key is not registered with the dock manager. PlotControlPaneBase adds plot export and printing
 * on top. Derived classes supply the PlotControl and the remaining copy, paste, print and scaling
 * commands.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinDock;

using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Dialogs;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// Interfaces and implementation for client calls into Dockable Controls.
	/// All control classes used by the script interface must inherit from MarshalByRefObject.
	/// </summary>
	public abstract class PaneBase : MarshalByRefObject, IPane
	{
		UIState m_uiState;
		/// <summary>
		/// Key identifying this pane both in the dock manager's ControlPanes and in toolbar
		/// lookups.
		/// </summary>
		string m_paneKey;

		protected PaneBase(UIState uiState, string paneKey)
		{
			m_uiState = uiState;
			m_paneKey = paneKey;
		}

		~PaneBase()
		{
			Dispose(false);
		}

		/// <summary>
		/// Internal Disposal function to ensure script hierarchy is shut down.  
		/// This will normally be called by our MainForm.
		/// </summary>
		internal void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Standard override by derived classes to clean up client resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose( bool disposing )
		{
		}

		protected UIState UIState
		{
			get { return m_uiState; }
		}

		protected string PaneKey
		{
			get { return m_paneKey; }
		}

		/// <summary>
		/// Resolved fresh on each access; yields null when the form has no dock manager or the key
		/// is not registered, which callers treat as hidden or as a no-op.
		/// </summary>
		protected DockableControlPane DockableControlPane
		{
			get
			{
				if( null != m_uiState.MainForm.DockManager )
				{
					UltraDockManager dockManager = m_uiState.MainForm.DockManager;
					// Checked with Exists first so an unknown key yields null from this property.
					if( dockManager.ControlPanes.Exists( m_paneKey ) )
					{
						return dockManager.ControlPanes[ m_paneKey ];
					}
				}
				return null;
			}
		}

		protected DataNavigator DataNavigator
		{
			get { return m_uiState.MainForm.DataNavigator; }
		}

		protected ToolbarsManagerBase ToolbarsManager
		{
			get { return m_uiState.MainForm.ToolbarsManager; }
		}

		/// <summary>
		/// Toolbars are scoped by this pane's key; id selects one within that pane.
		/// </summary>
		public IToolbar GetToolbar( string id )
		{
			return ToolbarsManager.GetToolbar( m_paneKey, id );
		}

		public string[] GetToolbarIds()
		{
			return ToolbarsManager.GetToolbarIds( m_paneKey );
		}

		#region IPane Members
		public bool Visible
		{
			get
			{
				DockableControlPane pane = DockableControlPane;
				// Visible means the pane exists and is not closed; a missing pane reads as false.
				return ( null == pane ? false : !pane.Closed );
			}
			set
			{
				DockableControlPane pane = DockableControlPane;
				if( null != pane )
				{
					// Setting visibility on a missing pane is ignored.
					pane.Closed = !value;
				}
			}
		}

		public abstract bool CanCopy { get; }
		public abstract bool CanDelete { get; }
		public abstract bool CanPaste { get; }
		public abstract bool CanPrint { get; }
		public abstract void Copy();
		public abstract void Delete();
		public abstract void PageSetup();
		public abstract void Paste();
		public abstract void Print( bool displayDialog );
		public abstract void PrintPreview();
		public void Activate()
		{
			DockableControlPane pane = DockableControlPane;
			if( null != pane )
			{
				pane.Activate();
			}
		}
		#endregion
	}

	internal abstract class PlotControlPaneBase : PaneBase, IPlotControlPane
	{
		internal PlotControlPaneBase( UIState uiState, string paneKey )
			: base( uiState, paneKey )
		{
		}

		/// <summary>
		/// Supplied by derived classes and may be null; CanExport and ShowExportDialog check for
		/// that.
		/// </summary>
		protected abstract PlotControl PlotControl { get; }

		#region IPlotControlPane

		/// <summary>
		/// Plot panes always report that they can print.
		/// </summary>
		public override bool CanPrint { get { return true; } }
		public bool CanExport
		{
			get
			{
				PlotControl plotControl = PlotControl;
				if( null == plotControl ) return false;
				// A plot with no columns or no rows has nothing to export; for example 3 columns
				// by 0 rows gives false.
				if( 0 == plotControl.Panes.ColumnCount ||
				     0 == plotControl.Panes.RowCount ) return false;
				return true;
			}
		}

		public IExportPlotParameters CreateExportParameters()
		{
			return new ExportPlotParameters();
		}

		public void Export( IExportPlotParameters parameters )
		{
			// Script-supplied parameters are copied into a concrete ExportPlotParameters, which
			// then exports this pane's PlotControl.
			ExportPlotParameters exportParameters = new ExportPlotParameters( parameters );
			exportParameters.Export( PlotControl );
		}

		public DialogResult ShowExportDialog( IExportPlotParameters parameters )
		{
			// With no plot, Cancel is returned without showing the dialog.
			if( null == PlotControl)
				return System.Windows.Forms.DialogResult.Cancel;

			bool result = ExportPlotDialog.ShowDialog( PlotControl, parameters );
			// The dialog's boolean outcome is mapped to OK or Cancel so script callers get a
			// DialogResult.
			return ( result ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel );
		}

		public abstract bool CanAutoScale { get; }
		public abstract bool AutoScale { get; set; }
		public abstract void AutoScaleX();
		public abstract void AutoScaleY();
		#endregion
	} // class PlotControlPaneBase
}

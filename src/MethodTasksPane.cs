using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.MethodSetup;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// MethodTasksPane class
	/// </summary>
	internal sealed class MethodTasksPane : PaneBase, IMethodTasksPane
	{
		/// <summary/>
		internal MethodTasksPane(UIState uiState) : base(uiState, "MethodTasksPane")
		{
		}
		/// <summary>
		/// The method tasks control of the main form.
		/// </summary>
		private MethodTasksControl Pane
		{
			// This is looked up on the main form on every call rather than cached.
			get {return this.UIState.MainForm.MethodTasksPane;}
		}

		#region IMethodTasksPane Members

		/// <summary/>
        IExplorerBarGroup IMethodTasksPane.GetGroup(string id)
		{
			// The group lookup is passed straight to the control, so an unknown id behaves however
			// the control handles it.
			return this.Pane.GetGroup(id);
		}

		#endregion

		/// <summary/>
		public override bool CanCopy
		{
			// Every clipboard and print capability reports false, and the matching methods do
			// nothing.
			get
			{
				// Not supported
				return false;
			}
		}
		/// <summary/>
		public override void Copy()
		{
		}

		/// <summary/>
		public override bool CanDelete
		{
			get
			{
				// Not supported
				return false;
			}
		}
		/// <summary/>
		public override void Delete()
		{
		}

		/// <summary/>
		public override bool CanPaste
		{
			get
			{
				// Not supported
				return false;
			}
		}
		/// <summary/>
		public override void Paste()
		{
		}

		/// <summary/>
		public override bool CanPrint
		{
			get
			{
				// Not supported
				return false;
			}
		}
		/// <summary/>
		public override void Print(bool displayDialog)
		{
			// Not supported
		}
        /// <summary/>
        public override void PrintPreview()
        {
            // Not supported
        }
        /// <summary/>
        public override void PageSetup()
        {
        }
	}
}

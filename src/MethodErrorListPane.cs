using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// MethodErrorListPane class
	/// </summary>
	public sealed class MethodErrorListPane : PaneBase, IMethodErrorListPane
	{
		/// <summary/>
		internal MethodErrorListPane(UIState state) : base(state, "MethodErrorListPane")
		{
		}
		#region IMethodErrorListPane Members

        /// <summary>
        /// Validation runs through the main form rather than this pane because this pane has a
        /// special window state there. The flag is passed on unchanged.
        /// </summary>
        void IMethodErrorListPane.ValidateMethod(bool alwaysShowPane)
        {
            // Note: Because this pane has a special window state, you need to access it via the MainForm method...
            this.UIState.MainForm.ValidateMethod(alwaysShowPane);
        }

		#endregion

		/// <summary/>
        public override bool CanCopy
		{
			// Copy, delete, paste and print all report false, so callers that check these flags
			// first never reach the empty methods below.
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
        public override void PageSetup()
        {
        }

        /// <summary/>
		public override void PrintPreview()
		{
			// Not supported
        }   
	}
}

/*
 * Exposes the calibration curve pane of the main form to scripts, mostly by forwarding scaling,
 * copy, print and display settings to the CalCurve control, which is looked up through UIState on
 * each access. Its own logic is a check of whether a sample has a stored external calibration: it
 * follows the sample's batch row to its calibration reference sample and then queries the
 * Calibration table. The pane creates a curve-fit assistant table on first request and owns it
 * until disposal. Delete and Paste do nothing, and CanDelete and CanPaste report false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Controls2;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	internal sealed class CalCurvePane : PlotControlPaneBase, ICalCurvePane
	{
		/// <summary>
		/// Stays null until a script first asks for the assistant table; released in Dispose.
		/// </summary>
		private CurveFitAssistantTable m_assistantTable;

		#region Constructor
		internal CalCurvePane(UIState uiState)
			: base(uiState, "CalCurvePane")
        {
        }
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			// The try/finally lets base disposal run even if disposing the assistant table throws.
			try
			{
				if (disposing && m_assistantTable != null)
				{
					m_assistantTable.Dispose();
                    // Clearing the field means a repeated Dispose does not dispose the table
                    // twice.
                    m_assistantTable = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		#endregion

		#region plot controls
		private CalCurve Pane
		{
			// Resolved through UIState on every call, so each member acts on whatever CalCurve
			// control the main form currently holds.
			get { return UIState.MainForm.CalCurvePane; }
		}

		protected override Agilent.MassSpectrometry.GUI.Plot.PlotControl PlotControl
		{
			get { return Pane.PlotControl; }
		}
		#endregion

		#region IScaleSettings Members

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

		public override bool CanAutoScale
		{
			get { return Pane.CanAutoScale; }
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

		/// <summary>
		/// Does nothing; CanDelete reports false for this pane.
		/// </summary>
		public override void Delete()
		{
		}

		public override bool CanPaste
		{
			get { return false; }
		}

        public override void Paste()
        {
        }

		public override void Copy()
		{
			Pane.Copy();
		}

		#endregion

		#region IPrintable
		public override bool CanPrint
		{
			get { return true; }
		}

		public override void PageSetup()
		{
			Pane.PageSetup();
		}

		public override void PrintPreview()
		{
			Pane.PrintPreview();
		}

		/// <summary>
		/// Print
		/// </summary>
		/// <param name="displayDialog">true using dialog</param>
		public override void Print(bool displayDialog)
		{
			Pane.Print(displayDialog);
		}
		#endregion

		#region ICalCurvePane Members
		void ICalCurvePane.AcceptAssistantCurve()
		{
			Pane.AcceptAssistantCurve();
		}

		bool ICalCurvePane.AssistantConfidenceBandVisible
		{
			get { return Pane.CurveFitAssistantConfidenceBandVisible; }
			set { Pane.CurveFitAssistantConfidenceBandVisible = value; }
		}

		/// <summary>
		/// Returns true only when the sample is a calibration sample with a data file and a
		/// calibration reference, and the Calibration table has at least one External row for the
		/// reference sample whose standard path equals that data file name. Each missing row or
		/// null column along the way returns false.
		/// </summary>
		bool ICalCurvePane.CalibrationPointExists(short sampleId)
		{
			short batchId = UIState.MainForm.DataNavigator.BatchId;
			QuantitationDataSet dataSet = UIState.MainForm.DataNavigator.PresentationState.Context.BatchDataSet;

			QuantitationDataSet.BatchRow baseBatchRow = dataSet.Batch.FindByBatchIDSampleID(batchId, sampleId);
			if (null == baseBatchRow) return false;

			// get data file path
			if (baseBatchRow.IsSampleTypeNull()) return false;
			// Compares with the enum's name, so the SampleType column must hold exactly that text.
			if (SampleType.Calibration.ToString() != baseBatchRow.SampleType) return false;
			if (baseBatchRow.IsDataFileNameNull()) return false;
			string filename = baseBatchRow.DataFileName;

			// get calibration batch
			if (baseBatchRow.IsCalibrationReferenceSampleIDNull()) return false;
			// From here sampleId names the reference sample, while filename still comes from the
			// original sample.
			sampleId = baseBatchRow.CalibrationReferenceSampleID;
			baseBatchRow = dataSet.Batch.FindByBatchIDSampleID(batchId, sampleId);
			if (null == baseBatchRow) return false;

			// construct select expression
			StringBuilder sel = new StringBuilder();
			// Builds a DataTable.Select filter: for batch 3, reference sample 7 and file a'b.d the
			// result reads "<batch column>=3 AND <sample column>=7 AND CalibrationType='External'
			// AND CalibrationSTDPathName='a''b.d'".
			sel.AppendFormat(CultureInfo.InvariantCulture, "{0}={1}", SchemaConsts.CalibrationBatchID, batchId);
			sel.AppendFormat(" AND {0}={1}", SchemaConsts.CalibrationSampleID, sampleId);
			sel.AppendFormat(" AND {0}='{1}'", "CalibrationType", CalibrationType.External.ToString());
			// Single quotes in the file name are doubled so the name stays one string literal in
			// the filter.
			sel.AppendFormat(" AND {0}='{1}'", "CalibrationSTDPathName", filename.Replace("'", "''"));
			DataRow[] rows = dataSet.Calibration.Select(sel.ToString());

			return rows != null && 0<rows.Length;
		}

		bool ICalCurvePane.CanAcceptAssistantCurve
		{
			get { return Pane.CanAcceptAssistantCurve; }
		}

		/// <summary>
		/// Creates the table on first access and returns that same instance afterwards.
		/// </summary>
		ICurveFitAssistantTable ICalCurvePane.CurveFitAssistantTable
		{
			get
			{
				if (m_assistantTable == null)
				{
                    m_assistantTable = new CurveFitAssistantTable(UIState);
				}
				return m_assistantTable;
			}
		}

        void ICalCurvePane.FitToLevels(IEnumerable<string> levelNames, bool includesOrigin)
        {
            Pane.FitToLevels(levelNames, includesOrigin);
        }

		bool ICalCurvePane.IsLogScaleX
		{
			get { return Pane.IsLogScaleX; }
			set { Pane.IsLogScaleX = value; }
		}

		bool ICalCurvePane.IsLogScaleY
		{
			get { return Pane.IsLogScaleY; }
			set { Pane.IsLogScaleY = value; }
		}

		bool ICalCurvePane.ShowIstdResponses
		{
			get { return Pane.ShowIstdResponses; }
			set { Pane.ShowIstdResponses = value; }
		}

		bool ICalCurvePane.ShowQC
		{
			get { return Pane.ShowQC; }
			set { Pane.ShowQC = value; }
		}

		bool ICalCurvePane.ShowCC
		{
			get { return Pane.ShowCC; }
			set { Pane.ShowCC = value; }
		}

        	bool ICalCurvePane.ShowRelativeConcentration
        	{
        	    get { return Pane.RelativeConcentration; }
        	    set { Pane.RelativeConcentration = value; }
        	}

		bool ICalCurvePane.ShowStandardDeviationBars
		{
			get { return Pane.ShowStandardDeviationBars; }
			set { Pane.ShowStandardDeviationBars = value; }
		}

        /// <summary>
        /// Show Properties Dialog.
        /// </summary>
		void ICalCurvePane.ShowPropertiesDialog()
		{
			// The property pages come from the CalCurve control, which is also the dialog's owner.
			// The using block disposes the dialog once it closes.
			using (OptionsDialog dlg = new OptionsDialog())
			{
				dlg.Text = Resources.Label_Properties;

				IPropertyPage[] pages = UIState.MainForm.CalCurvePane.CreatePropertyPages();
				dlg.AddRange(pages);

				dlg.ShowDialog(this.Pane);
			}
		}
		#endregion
	}
}

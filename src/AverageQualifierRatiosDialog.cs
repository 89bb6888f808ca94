/*
 * Wraps the select-rows dialog in a specialized form so a script can preset and read back whether
 * calibration and QC rows are included. Both flags start true and are copied into each new dialog
 * that the base class creates. They are read back only after OK, so a cancelled dialog leaves them
 * unchanged.
 */
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Dialogs;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// Wrapper class for AverageQualifierRatios dialog.
	/// </summary>
	class AverageQualifierRatiosDialog : SelectRowsDialog, IAverageQualifierRatiosDialog
	{
		internal AverageQualifierRatiosDialog(UIState uiState)
			: base(uiState)
		{
		}

		/// <summary>
		/// Implements IAverageQualifierRatiosDialog interface
		/// </summary>
		bool IAverageQualifierRatiosDialog.IncludesCalibrations
		{
			get
			{
				return m_includeCals;
			}
			set
			{
				m_includeCals = value;
			}
		}

		/// <summary>
		/// Implements IAverageQualifierRatiosDialog interface
		/// </summary>
		bool IAverageQualifierRatiosDialog.IncludesQCs
		{
			get
			{
				return m_includeQCs;
			}
			set
			{
				m_includeQCs = value;
			}
		}

		// overrides

		protected override SelectDataRowsDialog CreateDialog()
		{
			Dialogs.AverageQualifierRatiosDialog averageDialog =
				new Dialogs.AverageQualifierRatiosDialog();

			// Seeding each new dialog from the cached flags makes the script's last values, or an
			// earlier OK, reappear as the checkbox defaults.
			averageDialog.CalsChecked = m_includeCals;
			averageDialog.QCsChecked = m_includeQCs;
			return averageDialog;
		}

		protected override void OnOk(SelectDataRowsDialog dialog)
		{
			base.OnOk(dialog);
			// The cast holds because the base class passes back the same dialog that CreateDialog
			// built.
			Dialogs.AverageQualifierRatiosDialog averageDialog =
				(Dialogs.AverageQualifierRatiosDialog)dialog;

			m_includeCals = averageDialog.CalsChecked;
			m_includeQCs = averageDialog.QCsChecked;
		}

		bool m_includeCals = true;
		bool m_includeQCs = true;
	}
}

/*
 * Wraps the select-rows dialog in a specialized form that carries an absolute and a relative
 * retention time shift. Each new dialog is seeded with the cached values. The cache is refreshed
 * only when the user presses OK, so values carry over between ShowDialog calls and survive a
 * cancel.
 */
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Dialogs;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// Wrapper class for ShiftRetentionTime dialog.
	/// </summary>
	class ShiftRetentionTimeDialog : SelectRowsDialog, IShiftRetentionTimeDialog
	{
		internal ShiftRetentionTimeDialog(UIState uiState)
			: base(uiState)
		{
		}

		/// <summary>
		/// Implements IShiftRetentionTimeDialog interface
		/// </summary>
		float IShiftRetentionTimeDialog.AbsoluteShift
		{
			get
			{
				return m_absoluteShift;
			}
			set
			{
				m_absoluteShift = value;
			}
		}

		/// <summary>
		/// Implements IShiftRetentionTimeDialog interface
		/// </summary>
		float IShiftRetentionTimeDialog.RelativeShift
		{
			get
			{
				return m_relativeShift;
			}
			set
			{
				m_relativeShift = value;
			}
		}

		// overrides

		protected override SelectDataRowsDialog CreateDialog()
		{
			Dialogs.ShiftRetentionTimeDialog srtDialog =
				new Dialogs.ShiftRetentionTimeDialog();

			srtDialog.AbsoluteShift = m_absoluteShift;
			srtDialog.RelativeShift = m_relativeShift;
			return srtDialog;
		}

		protected override void OnOk(SelectDataRowsDialog dialog)
		{
			base.OnOk(dialog);
			// The cast is valid because the dialog passed here is the one CreateDialog built.
			Dialogs.ShiftRetentionTimeDialog srtDialog =
				(Dialogs.ShiftRetentionTimeDialog)dialog;

			m_absoluteShift = srtDialog.AbsoluteShift;
			m_relativeShift = srtDialog.RelativeShift;
		}

		float m_absoluteShift;
		/// <summary>
		/// The absolute shift starts at zero, while the relative shift starts at the top of its
		/// range.
		/// </summary>
		float m_relativeShift = 100.0F; // from 0 to 100%
	}
}

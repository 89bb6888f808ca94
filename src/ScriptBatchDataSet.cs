/*
 * Gives scripts the batch DataSet held by the presentation state's command context, through the
 * base class, along with the state of the currently selected batch. Both are read from UIState on
 * every access rather than cached.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	internal sealed class ScriptBatchDataSet : ScriptDataSetBase, IBatchDataSet
	{
		private UIState m_uiState;

		internal ScriptBatchDataSet( UIState uiState ) {
			m_uiState = uiState;
		}

		internal override DataSet DataSet {
			get {
				return m_uiState.PresentationState.Context.BatchDataSet;
			}
		}

		string IBatchDataSet.BatchState {
			get {
				short batchId = m_uiState.PresentationState.BatchId;
				AppCommandContext context = m_uiState.PresentationState.Context;
				// Returns null when the current BatchId has no entry in BatchFiles; otherwise
				// returns the batch state's ToString text.
				if( !context.BatchFiles.Contains( batchId ) ) {
					return null;
				}

				BatchFile file = context.BatchFiles[batchId];
				return file.BatchAttributes.BatchState.ToString();
			}
		}
	}
}

/*
 * Exposes the report task queue to scripts by forwarding each interface member to the static
 * FileMessagingPrc.MainForm, holding no queue state itself.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// Deriving from MarshalByRefObject lets callers in another application domain use this
	/// instance through a proxy.
	/// </summary>
	internal sealed class ReportTaskQueue : MarshalByRefObject, UIScriptIF.IReportTaskQueue, IDisposable
	{
		internal ReportTaskQueue(UIState uiState)
		{
			m_uiState = uiState;
		}

		~ReportTaskQueue()
		{
			Dispose(false); 
		}
				
		public void Dispose()
		{
			Dispose(true);
			// Once disposed explicitly, the finalizer no longer runs Dispose(false).
			System.GC.SuppressFinalize(this);
		}
		
		private void Dispose(bool disposing)
		{
		}

		//---------------------------------------------
		#region IReportTaskQueue Members

		bool UIScriptIF.IReportTaskQueue.IsRunning
		{
			get
			{
				return FileMessagingPrc.MainForm.IsRunning();
			}
		}

		void UIScriptIF.IReportTaskQueue.Run()
		{
			FileMessagingPrc.MainForm.Run();
		}

		void UIScriptIF.IReportTaskQueue.ShowQueueViewer()
		{
			FileMessagingPrc.MainForm.OpenViewer();
		}

		#endregion

		
		//---------------------------------------------
		#region Member Variables
		private UIState m_uiState;

		#endregion
		

	}
}

// Stand-in for the host application's main window: method validation shown in the method error
// list pane.
namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm
{
    public partial class MainForm
    {
        /// <summary>
        /// Validates the edited method (nothing to validate while none is edited) and lists the
        /// messages in the method error list pane, opening it when asked or when there are messages.
        /// </summary>
        public void ValidateMethod(bool alwaysShowPane)
        {
            MethodSetupSession session = MethodSetupSession.GetInstance(PresentationState.Context);
            MethodValidationMessage[] messages = session == null ? new MethodValidationMessage[0] : session.ValidateMethodSetup();
            MethodErrorListPane.ShowMessages(messages);
            if (alwaysShowPane || messages.Length > 0)
                DockManager.ControlPanes["MethodErrorListPane"].Closed = false;
        }
    }
}

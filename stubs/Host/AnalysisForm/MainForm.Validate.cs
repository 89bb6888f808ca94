// Stand-in for the host application's main window: method validation shown in the method error
// list pane.
namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm
{
    public partial class MainForm
    {
        public void ValidateMethod(bool alwaysShowPane)
        {
        }
    }
}

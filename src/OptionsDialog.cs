/*
 * Property sheet that saves the application configuration each time its settings are applied.
 */
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Controls2;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    public class OptionsDialog : PropertySheet
    {
        public OptionsDialog()
        {
        }

        protected override void OnApply()
        {
            base.OnApply();
            // Runs after the base apply step, so whatever that step changes is included in the
            // save.
            AppConfiguration.Save();
        }
    }
}

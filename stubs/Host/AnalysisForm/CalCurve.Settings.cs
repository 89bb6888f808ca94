// Stand-in for the host application's calibration curve pane (AnalysisForm.CalCurve): writing its
// display settings into its configuration section.
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Configuration;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm
{
    public partial class CalCurve
    {
        public override void StoreSettings()
        {
            IDictionary<string, object> settings = CalCurveConfiguration.Settings;
            settings["AutoScale"] = AutoScale;
            settings["CurveFitAssistantConfidenceBandVisible"] = CurveFitAssistantConfidenceBandVisible;
            settings["IsLogScaleX"] = IsLogScaleX;
            settings["IsLogScaleY"] = IsLogScaleY;
            settings["RelativeConcentration"] = RelativeConcentration;
            settings["ShowCC"] = ShowCC;
            settings["ShowIstdResponses"] = ShowIstdResponses;
            settings["ShowQC"] = ShowQC;
            settings["ShowStandardDeviationBars"] = ShowStandardDeviationBars;
        }
    }
}

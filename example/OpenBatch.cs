//@ import Agilent.MassSpectrometry.DataAnalysis.Quantitative
//@ import Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF
// Opens the example batch and prints a few of its values. Run from the project folder.
using System;
using System.IO;

public static class OpenBatch
{
    public static object Run(IScriptInterface si)
    {
        IUIState ui = si.UIState;
        ui.ExecuteCommand(null, typeof(CmdOpenBatchTable), Path.GetFullPath("example"), "Example.batch.xml");
        IDataTable samples = si.BatchDataSet.BatchTable;
        return string.Format("{0}: {1} samples, {2} compound rows; sample {3}, compound {4} ({5}), ISTD {6}",
            ui.BatchFileName, samples.Count, si.BatchDataSet.TargetCompoundTable.Count,
            ui.CurrentSampleId, ui.CurrentCompoundId, ui.WorktablePane.CompoundKey.CompoundName,
            ui.CurrentIstdCompoundName);
    }
}

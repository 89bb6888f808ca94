// Stand-in for the host application's method editing commands: open a method file (the data set's
// XML holding the method rows) for editing, and end method editing. Both go through the compliance
// pre-command step.
using System.Data;
using System.IO;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Compliance;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public class CmdOpenMethod : AppCommandBase, IComplianceLightCommand
    {
        private readonly string m_path;

        public CmdOpenMethod(AppCommandContext context, string folder, string file)
            : base(context)
        {
            m_path = Path.Combine(folder, file);
        }

        public string Name { get { return "OpenMethod"; } }
        public override string ActionString { get { return "Open method " + m_path; } }

        public override object Execute()
        {
            QuantitationDataSet method = new QuantitationDataSet();
            method.ReadXml(m_path, XmlReadMode.IgnoreSchema);
            method.AcceptChanges();
            Context.MethodDataSet = method;
            Context.MethodFilePathName = m_path;
            Context.EditingMethod = true;
            Context.PresentationState.ResetEditMethodState();
            Context.PresentationState.RaiseMethodEditingStarting();
            return true;
        }
    }

    public class CmdCloseMethod : AppCommandBase, IComplianceLightCommand
    {
        public CmdCloseMethod(AppCommandContext context)
            : base(context)
        {
        }

        public string Name { get { return "CloseMethod"; } }

        public override object Execute()
        {
            Context.PresentationState.RaiseMethodEditingEnding();
            Context.EditingMethod = false;
            Context.MethodDataSet = null;
            Context.MethodFilePathName = null;
            Context.PresentationState.ResetEditMethodState();
            return true;
        }
    }
}

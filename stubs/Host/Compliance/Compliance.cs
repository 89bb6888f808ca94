// Stand-in for the host application's compliance service (sign-in and audit trail). It is not
// installed here: the factory says so and the command context holds no compliance object. Nothing
// in the stand-in grants a permission or passes a validation.
using System;
using System.Security;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Compliance
{
    public static class ComplianceFactory
    {
        public static bool IsInstalled { get { return false; } }
    }

    public interface IComplianceLight
    {
        string User { get; }
        bool PreCommand(IWin32Window parent, string commandName, string action);
    }

    public interface ICompliance : IComplianceLight
    {
        bool IsAuditTrailing { get; }
        string CommandReason { get; set; }
        bool HasPermission(string command);
        bool CommandReasonRequired(string command);
        bool UserValidationRequired(string command);
        void Validate(string user, string password);
        void Validate(SecureString user, SecureString password);
    }

    /// <summary>Commands that go through the compliance pre-command step name themselves.</summary>
    public interface IComplianceLightCommand
    {
        string Name { get; }
    }

    public class AuditTrailDialog : Form
    {
        public AuditTrailDialog(ICompliance compliance)
        {
            Text = "Audit Trail - " + compliance.User;
            Button close = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(close);
            CancelButton = close;
        }
    }
}

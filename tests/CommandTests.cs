/*
 * Exercises the host's script-facing command, compliance, add-in, recent-batch, graphics-settings,
 * report-queue and threading members through the shared host fixture. Fake compliance services are
 * placed in the presentation state's command context for one UI-thread callback and removed in a
 * finally block, so the next test sees no compliance service again. Small nested command classes
 * let the tests drive ExecuteCommand by type and constructor arguments. Add-ins are compiled at
 * run time into an addins folder beside the host assembly. Tests that change shared host state,
 * such as constants, pane flags or recent batches, put it back before they end.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Xunit;
using HostCompliance = Agilent.MassSpectrometry.DataAnalysis.Quantitative.Compliance;

/// <summary>
/// Putting the class in the Host collection makes xUnit run it one test at a time alongside the
/// other Host classes, which they need because they all change one shared host.
/// </summary>
[Collection("Host")]
public class CommandTests
{
    /// <summary>
    /// Template compiled by BuildAddIn after NAME and VERSION are replaced. Initialize appends
    /// "+NAME" and Uninitialize appends "-NAME" to the "addins" constant, so the constant records
    /// the order of the host's calls. When the constant is absent, TryGetValue leaves v null and
    /// the concatenation treats it as empty.
    /// </summary>
    private const string AddInSource = @"using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
[assembly: System.Reflection.AssemblyFileVersion(""VERSION"")]
[assembly: AddIn(typeof(AddInNAME))]
public class AddInNAME : IAddIn
{
    public void Initialize(IUIState ui) { Log(ui, ""+NAME""); }
    public void Uninitialize(IUIState ui) { Log(ui, ""-NAME""); }
    private static void Log(IUIState ui, string s) { string v; ui.Constants.TryGetValue(""addins"", out v); ui.SetConstant(""addins"", v + s); }
}";

    private readonly HostFixture m_host;

    public CommandTests(HostFixture host)
    {
        m_host = host;
    }

    /// <summary>
    /// Implements the light-compliance command interface, so the host asks PreCommand with Name and
    /// ActionString before it runs the command. The constructor takes exactly a string and an int
    /// after the context, and Execute joins them, for example "ab" and 2 give "ab2".
    /// </summary>
    private sealed class NamedCommand : AppCommandBase, HostCompliance.IComplianceLightCommand
    {
        private readonly string m_text;
        private readonly int m_count;

        public NamedCommand(AppCommandContext context, string text, int count) : base(context)
        {
            m_text = text;
            m_count = count;
        }

        public string Name { get { return "Named"; } }
        public override string ActionString { get { return "Named " + m_text; } }
        public override object Execute() { return m_text + m_count; }
    }

    /// <summary>
    /// Has the right constructor but not the compliance interface. The static flag proves that
    /// ExecuteCommand rejects the type without ever calling Execute. Being static, the flag is
    /// shared by every test that uses this class.
    /// </summary>
    private sealed class UnnamedCommand : AppCommandBase
    {
        public static bool Executed;
        public UnnamedCommand(AppCommandContext context) : base(context) { }
        public override object Execute() { Executed = true; return null; }
    }

    /// <summary>
    /// Its constructor matches what the host looks for, but it is not a command, so only the cast
    /// can fail.
    /// </summary>
    private sealed class NotACommand
    {
        public NotACommand(AppCommandContext context) { }
    }

    /// <summary>
    /// Records each PreCommand as "name: action" and returns Answer, which is false unless a test
    /// sets it, so by default every command is refused.
    /// </summary>
    private class LightCompliance : HostCompliance.IComplianceLight
    {
        public readonly List<string> Calls = new List<string>();
        public bool Answer;
        public string User { get { return "ana"; } }
        public bool PreCommand(IWin32Window parent, string commandName, string action) { Calls.Add(commandName + ": " + action); return Answer; }
    }

    /// <summary>
    /// Grants permission only to "Sign", asks for a reason only for "Reason" and for validation
    /// only for "Validate". Validations are recorded in the same Calls list as "user/password", or
    /// as "secure" for the SecureString overload.
    /// </summary>
    private sealed class FullCompliance : LightCompliance, HostCompliance.ICompliance
    {
        public bool IsAuditTrailing { get { return true; } }
        public string CommandReason { get; set; }
        public bool HasPermission(string command) { return command == "Sign"; }
        public bool CommandReasonRequired(string command) { return command == "Reason"; }
        public bool UserValidationRequired(string command) { return command == "Validate"; }
        public void Validate(string user, string password) { Calls.Add(user + "/" + password); }
        public void Validate(SecureString user, SecureString password) { Calls.Add("secure"); }
    }

    /// <summary>Runs the test on the UI thread with the compliance object in the host's command context.</summary>
    private void WithCompliance(HostCompliance.IComplianceLight compliance, Action test)
    {
        AppCommandContext context = m_host.Form.PresentationState.Context;
        m_host.Run(() =>
        {
            // The finally block clears the context even when an assertion throws, so a failing
            // test cannot leave its fake in place for later tests.
            context.ComplianceLight = compliance;
            try { test(); }
            finally { context.ComplianceLight = null; }
        });
    }

    /// <summary>
    /// Returns the form that ShowAuditTrailView shows modally, closing it at once, or null when the
    /// view shows nothing.
    /// </summary>
    private Form ShownByAuditTrailView()
    {
        Form shown = null;
        m_host.Modal(() => m_host.UI.ShowAuditTrailView(), form => { shown = form; form.Close(); });
        return shown;
    }

    [Fact]
    public void NothingIsGrantedWithoutFullCompliance()
    {
        // Both the absent service and a light-only service must look uninstalled and grant
        // nothing. They differ only in PerformCompliancePreCommand: with no service it returns
        // true, while the light service's PreCommand answers false and the host throws.
        foreach (LightCompliance light in new[] { null, new LightCompliance() })
        {
            WithCompliance(light, () =>
            {
                ICompliance compliance = m_host.Script.Compliance;
                Assert.False(compliance.IsInstalled);
                Assert.Null(compliance.User);
                Assert.False(compliance.HasPermission("Sign"));
                Assert.False(compliance.IsCommandReasonRequired("Reason"));
                Assert.False(compliance.IsUserValidationRequired("Validate"));
                // With no full service, these setters and validations must complete without
                // throwing.
                compliance.SetCommandReason("r");
                compliance.ValidateUser("u", "p");
                compliance.ValidateUser(new SecureString(), new SecureString());
                m_host.Script.PreCommandValidateUser("u", "p");
                m_host.Script.PreCommandSetReason("r");
                Assert.False(m_host.UI.IsAuditTrailing);
                Assert.Null(ShownByAuditTrailView());
                if (light == null)
                    Assert.True(m_host.UI.PerformCompliancePreCommand(null, "Sign", "a"));
                else
                    Assert.Throws<UnauthorizedAccessException>(() => m_host.UI.PerformCompliancePreCommand(null, "Sign", "a"));
            });
        }
    }

    [Fact]
    public void ComplianceForwardsToTheContextsService()
    {
        FullCompliance fake = new FullCompliance();
        WithCompliance(fake, () =>
        {
            ICompliance compliance = m_host.Script.Compliance;
            // IsInstalled stays false even with a full service in the context, while every other
            // member is forwarded to the fake.
            Assert.False(compliance.IsInstalled);
            Assert.Equal("ana", compliance.User);
            Assert.True(compliance.HasPermission("Sign"));
            Assert.False(compliance.HasPermission("Reason"));
            Assert.True(compliance.IsCommandReasonRequired("Reason"));
            Assert.False(compliance.IsCommandReasonRequired("Sign"));
            Assert.True(compliance.IsUserValidationRequired("Validate"));
            Assert.False(compliance.IsUserValidationRequired("Sign"));
            // Both reason setters write the fake's CommandReason, and the later call overwrites
            // the earlier one.
            compliance.SetCommandReason("r1");
            Assert.Equal("r1", fake.CommandReason);
            m_host.Script.PreCommandSetReason("r2");
            Assert.Equal("r2", fake.CommandReason);
            compliance.ValidateUser("ana", "p1");
            compliance.ValidateUser(new SecureString(), new SecureString());
            m_host.Script.PreCommandValidateUser("bob", "p2");
            Assert.True(m_host.UI.IsAuditTrailing);
            Assert.IsType<HostCompliance.AuditTrailDialog>(ShownByAuditTrailView());
            Assert.Throws<UnauthorizedAccessException>(() => m_host.UI.PerformCompliancePreCommand(null, "Sign", "a"));
            // Validations appear in call order, and the last entry shows that the command name and
            // action reach PreCommand unchanged before its false answer becomes the exception.
            Assert.Equal(new[] { "ana/p1", "secure", "bob/p2", "Sign: a" }, fake.Calls);
        });
    }

    [Fact]
    public void CommandsRunOnlyAfterThePreCommand()
    {
        // Answer starts true so the first command runs and returns "ab" + 2.
        FullCompliance fake = new FullCompliance { Answer = true };
        WithCompliance(fake, () =>
        {
            Assert.Equal("ab2", m_host.UI.ExecuteCommand(null, typeof(NamedCommand), "ab", 2));
            fake.Answer = false;
            // Both execute paths throw once PreCommand answers false. The recorded actions carry
            // each command's text, so the command is built from its arguments before PreCommand is
            // asked.
            Assert.Throws<UnauthorizedAccessException>(() => m_host.UI.ExecuteCommand(null, typeof(NamedCommand), "cd", 3));
            Assert.Throws<UnauthorizedAccessException>(() => m_host.UI.ExecuteCommandWithProgressDialog(typeof(NamedCommand), "ef", 4));
            Assert.Equal(new[] { "Named: Named ab", "Named: Named cd", "Named: Named ef" }, fake.Calls);
        });
    }

    [Fact]
    public void ExecuteCommandFailsForWrongArgumentsOrTypes()
    {
        m_host.Run(() =>
        {
            // No constructor takes just the context and a string, so the one missing int argument
            // gives MissingMethodException.
            Assert.Throws<MissingMethodException>(() => m_host.UI.ExecuteCommand(null, typeof(NamedCommand), "ab"));
            Assert.Throws<InvalidCastException>(() => m_host.UI.ExecuteCommand(null, typeof(NotACommand)));
            Assert.Throws<InvalidCastException>(() => m_host.UI.ExecuteCommand(null, typeof(UnnamedCommand)));
            // Both rejections happen before Execute, so the static flag is still false.
            Assert.False(UnnamedCommand.Executed);
        });
    }

    [Fact]
    public void ExecuteCommandWithProgressDialogReturnsTheResult()
    {
        // Run hands back the callback's value: "c" and 3 give "c3".
        Assert.Equal("c3", m_host.Run(() => m_host.UI.ExecuteCommandWithProgressDialog(typeof(NamedCommand), "c", 3)));
    }

    [Fact]
    public void CommandGroupsNestInTheHost()
    {
        m_host.Run(() =>
        {
            PresentationState ps = m_host.Form.PresentationState;
            // The checks are relative to the starting level, so they hold whatever level the
            // shared host is already at.
            int level = ps.CommandGroupLevel;
            m_host.UI.BeginCommandGroup();
            m_host.UI.BeginCommandGroup();
            Assert.Equal(level + 2, ps.CommandGroupLevel);
            m_host.UI.EndCommandGroup();
            m_host.UI.EndCommandGroup();
            Assert.Equal(level, ps.CommandGroupLevel);
        });
    }

    [Fact]
    public void AddInsOfThisMajorMinorAreInitializedAndUninitializedInOrder()
    {
        // Add-ins are matched against the major and minor version of the assembly that defines the
        // UI state. A and B differ from it only in build and revision, while C's minor is one
        // higher.
        Version version = m_host.UIState.GetType().Assembly.GetName().Version;
        string folder = Path.Combine(Path.GetDirectoryName(m_host.UIState.GetType().Assembly.Location), "addins");
        Directory.CreateDirectory(folder);
        try
        {
            BuildAddIn(folder, "A", version.Major + "." + version.Minor + ".7.0");
            BuildAddIn(folder, "B", version.Major + "." + version.Minor + ".0.3");
            BuildAddIn(folder, "C", version.Major + "." + (version.Minor + 1) + ".0.0");
            m_host.Run(() =>
            {
                IDictionary<string, string> constants = m_host.UI.Constants;
                // Loading appends "+A" and "+B" in load order. Only the add-in names go into the
                // constant, so the DoesNotContain check on "C" sees C alone.
                m_host.UIState.InitAddIns();
                string loaded = constants["addins"];
                Assert.Contains("+A", loaded);
                Assert.Contains("+B", loaded);
                Assert.DoesNotContain("C", loaded);
                m_host.UIState.CleanAddIns();
                m_host.UIState.CleanAddIns();
                // Cleaning twice must append each "-name" once, in load order: "+A+B" becomes
                // "+A+B-A-B". The second clean adds nothing.
                Assert.Equal(loaded + loaded.Replace('+', '-'), constants["addins"]);
                // Removing the constant lets a rerun start from an empty record.
                constants.Remove("addins");
            });
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    private static void BuildAddIn(string folder, string name, string fileVersion)
    {
        // Only System.dll and the assembly defining IAddIn are referenced, and the output is named
        // after the add-in inside the given folder.
        CompilerParameters parameters = new CompilerParameters(new[] { "System.dll", typeof(IAddIn).Assembly.Location }, Path.Combine(folder, name + ".dll"));
        string source = AddInSource.Replace("NAME", name).Replace("VERSION", fileVersion);
        // A compile error fails the test here, instead of surfacing later as an add-in that never
        // loaded.
        Assert.False(CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(parameters, source).Errors.HasErrors);
    }

    [Fact]
    public void RecentBatchesAreMostRecentFirstWithoutDuplicates()
    {
        m_host.Run(() =>
        {
            // Clearing first means only this test's entries are compared.
            m_host.UI.ClearRecentBatches();
            m_host.UI.AddRecentBatch("/data", "a.batch.xml");
            m_host.UI.AddRecentBatch("/data", "b.batch.xml");
            // Adding a.batch.xml again moves it to the front instead of listing it twice, so the
            // order is a then b.
            m_host.UI.AddRecentBatch("/data", "a.batch.xml");
            Assert.Equal(new[] { Path.Combine("/data", "a.batch.xml"), Path.Combine("/data", "b.batch.xml") }, m_host.UI.GetRecentBatches());
            m_host.UI.ClearRecentBatches();
            Assert.Empty(m_host.UI.GetRecentBatches());
        });
    }

    [Fact]
    public void SaveGraphicsSettingsToWritesThePanesSections()
    {
        // A fresh GUID name keeps the file from clashing with earlier runs.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
        m_host.Run(() =>
        {
            // Both flags are set, saved, then set back, so the shared panes end unchanged while
            // the file holds "True".
            m_host.UI.ChromSpecPane.FillPeaks = true;
            m_host.UI.CalCurvePane.IsLogScaleX = true;
            m_host.UI.SaveGraphicsSettingsTo(file);
            m_host.UI.ChromSpecPane.FillPeaks = false;
            m_host.UI.CalCurvePane.IsLogScaleX = false;
        });
        try
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = file };
            // The file is read back as an ordinary configuration file, with each pane's values in
            // its own appSettings-style section.
            System.Configuration.Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            Assert.Equal("True", ((AppSettingsSection)configuration.GetSection("chromSpec")).Settings["FillPeaks"].Value);
            Assert.Equal("True", ((AppSettingsSection)configuration.GetSection("calCurve")).Settings["IsLogScaleX"].Value);

            // Saving again into the same file replaces the sections' values.
            m_host.Run(() => m_host.UI.SaveGraphicsSettingsTo(file));
            // The second save ran while both flags were false, so each key now reads "False"
            // instead of gaining a second entry.
            configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            Assert.Equal("False", ((AppSettingsSection)configuration.GetSection("chromSpec")).Settings["FillPeaks"].Value);
            Assert.Equal("False", ((AppSettingsSection)configuration.GetSection("calCurve")).Settings["IsLogScaleX"].Value);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void ReportTaskQueueRuns()
    {
        m_host.Run(() =>
        {
            IReportTaskQueue queue = m_host.Script.ReportTaskQueue;
            // The queue must report running after Run, and opening the viewer must not throw.
            queue.Run();
            Assert.True(queue.IsRunning);
            queue.ShowQueueViewer();
        });
    }

    [Fact]
    public void SynchronizeInvokeRunsOnTheUIThread()
    {
        // The object is fetched on the UI thread and then used from the test thread, where
        // InvokeRequired must be true.
        ISynchronizeInvoke sync = m_host.Run(() => m_host.UI.SynchronizeInvoke);
        int uiThread = m_host.Run(() => Thread.CurrentThread.ManagedThreadId);
        Assert.True(sync.InvokeRequired);
        // Invoke runs the delegate on the UI thread, so it returns the same thread id that Run
        // reported.
        Assert.Equal(uiThread, sync.Invoke(new Func<int>(() => Thread.CurrentThread.ManagedThreadId), null));
    }

    [Fact]
    public void UndoAndRedoAreUnavailableNoOps()
    {
        m_host.Run(() =>
        {
            // Undo and Redo must complete without throwing while both availability flags stay
            // false.
            m_host.UI.Undo();
            m_host.UI.Redo();
            Assert.False(m_host.UI.CanUndo);
            Assert.False(m_host.UI.CanRedo);
        });
    }
}

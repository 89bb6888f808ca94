/*
 * Tests script execution, both inside the test host and by launching the host executable as a
 * separate process. RunScript passes script text through BeginRunScript and EndRunScript.
 * StartHost writes the script to a temp file, runs the host under mono and collects its exit code
 * and output. The tests cover "//@ reference" and "//@ import" directives, how compile and runtime
 * errors reach the caller, the CloseMainForm and ExceptionAbort calls, batch opening and creation,
 * table queries, the method data set while no method is edited, and modal message boxes.
 */
using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Xunit;

[Collection("Host")]
public class StartTests
{
    private readonly HostFixture m_host;

    public StartTests(HostFixture host)
    {
        m_host = host;
    }

    /// <summary>
    /// EndRunScript blocks until the script finishes, then returns the script's value or rethrows
    /// its exception, as ScriptErrorsReachTheCaller shows.
    /// </summary>
    private object RunScript(string text)
    {
        IAsyncResult result;
        using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
            result = m_host.UI.BeginRunScript(stream, null, null);
        return m_host.UI.EndRunScript(result);
    }

    /// <summary>Runs QuantHost on a script file from the project folder; returns exit code, stdout, stderr.</summary>
    private static Tuple<int, string, string> StartHost(string scriptText)
    {
        string script = Path.GetTempFileName();
        File.WriteAllText(script, scriptText);
        try
        {
            // Runs the host executable from the test assembly's folder under mono, quoting both
            // paths so that spaces survive.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(
                Path.GetDirectoryName(typeof(StartTests).Assembly.Location), "QuantHost.exe") + "\" \"" + script + "\"");
            // The working directory is the parent of the example folder.
            info.WorkingDirectory = Path.GetDirectoryName(HostFixture.ExampleFolder);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using (Process process = Process.Start(info))
            {
                // Both streams are read to the end before waiting for the process to exit.
                string output = process.StandardOutput.ReadToEnd();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                return Tuple.Create(process.ExitCode, output, error);
            }
        }
        finally
        {
            // The temp script is deleted even if the process fails to start.
            File.Delete(script);
        }
    }

    [Fact]
    public void ScriptRunsWithItsReferencesAndImports()
    {
        // A library referenced by its path, away from the host program's folder.
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        string library = Path.Combine(folder, "ScriptLibrary.dll");
        // Uses CodeDom to compile a one-method library into the temp folder and fails if
        // compilation reports errors.
        Assert.False(CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(new CompilerParameters(new string[0], library),
            "public static class Library { public static int One() { return 1; } }").Errors.HasErrors);
        // The script returns 1 from OrderBy(...).First() plus 1 from Library.One(), which is 2,
        // and string concatenation with "yes" gives "2yes".
        object value = m_host.Run(() => RunScript(
            "//@ reference System.Core.dll\n//@ reference " + library + "\n//@ import System.Linq\n" +
            "//@ import Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF\n" +
            "public static class S { public static object Run(IScriptInterface si) {\n" +
            "  si.UIState.SetConstant(\"ran\", \"yes\");\n" +
            "  return new[] { 3, 1, 2 }.OrderBy(x => x).First() + Library.One() + si.UIState.Constants[\"ran\"]; } }\n"));
        // The library folder is removed once the script has run.
        Directory.Delete(folder, true);
        Assert.Equal("2yes", value);
    }

    [Fact]
    public void ScriptErrorsReachTheCaller()
    {
        // A compile failure surfaces as InvalidOperationException; undefinedName sits on the
        // script's third line, so the message carries "3:" and the name.
        InvalidOperationException compile = Assert.Throws<InvalidOperationException>(() => m_host.Run(() => RunScript(
            "//@ import System\npublic static class S {\n public static object Run(object si) { return undefinedName; } }\n")));
        Assert.Contains("3:", compile.Message);
        Assert.Contains("undefinedName", compile.Message);
        // An exception thrown while the script runs reaches the caller with its own type.
        Assert.Throws<FormatException>(() => m_host.Run(() => RunScript(
            "public static class S { public static object Run(object si) { throw new System.FormatException(); } }")));
    }

    [Fact]
    public void StartRunsTheExampleScriptAndReportsErrors()
    {
        // The example script opens the batch and prints a summary, and the host exits with 0.
        Tuple<int, string, string> run = StartHost(File.ReadAllText(Path.Combine(HostFixture.ExampleFolder, "OpenBatch.cs")));
        Assert.Equal(0, run.Item1);
        Assert.Contains("Example.batch.xml: 3 samples, 9 compound rows; sample 1, compound 1 (Caffeine), ISTD Caffeine-d9", run.Item2);
        // A compile error makes the host exit with 1 and report the failure on stderr.
        run = StartHost("public static class S { public static object Run(object si) { return x; } }");
        Assert.Equal(1, run.Item1);
        Assert.Contains("Error: Script compile failed", run.Item3);
    }

    [Fact]
    public void CloseMainFormAndExceptionAbortCloseTheWindow()
    {
        const string Header = "//@ import Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF\n" +
            "public static class S { public static object Run(IScriptInterface si) { ";
        // After CloseMainForm the script still returns, its value is printed and the exit code is
        // 0.
        Tuple<int, string, string> run = StartHost(Header + "si.UIState.CloseMainForm(); return \"closed\"; } }");
        Assert.Equal(0, run.Item1);
        Assert.Contains("closed", run.Item2);
        // ExceptionAbort reports the exception on stderr, but the script carries on and its return
        // value is still printed.
        run = StartHost(Header + "si.UIState.ExceptionAbort(new System.Exception(\"boom\")); return \"aborted\"; } }");
        Assert.Contains("ExceptionAbort: boom", run.Item3);
        Assert.Contains("aborted", run.Item2);
    }

    [Fact]
    public void OpenAndNewBatchSetThePresentationState()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            IUIState ui = m_host.UI;
            Assert.True(ui.HasBatch);
            Assert.Equal(HostFixture.ExampleFolder, ui.BatchDirectory);
            Assert.Equal("Example.batch.xml", ui.BatchFileName);
            Assert.False(ui.IsBatchDirty);
            Assert.Equal(1, ui.CurrentBatchId);
            Assert.Equal(InstrumentType.GCMS, ui.InstrumentType);
            Assert.True(ui.CanEditMethod);
            Assert.False(ui.EditingMethod);
            Assert.Equal("Processed", m_host.Script.BatchDataSet.BatchState);

            // A new batch in the temp folder starts with no rows and is unprocessed.
            ui.ExecuteCommand(null, typeof(CmdNewBatchTable), Path.GetTempPath(), "New.batch.xml");
            Assert.Equal("New.batch.xml", ui.BatchFileName);
            Assert.Equal(0, m_host.Script.BatchDataSet.BatchTable.Count);
            Assert.Equal("Unprocessed", m_host.Script.BatchDataSet.BatchState);

            // A batch without results (peak rows) opens unprocessed.
            QuantitationDataSet data = new QuantitationDataSet();
            // Builds a copy of the example batch with all result rows removed.
            data.ReadXml(Path.Combine(HostFixture.ExampleFolder, "Example.batch.xml"), XmlReadMode.IgnoreSchema);
            data.PeakQualifier.Clear();
            data.Peak.Clear();
            data.WriteXml(Path.Combine(Path.GetTempPath(), "New.batch.xml"), XmlWriteMode.WriteSchema);
            // The copy opens with its three samples but counts as unprocessed because it has no
            // peak rows.
            ui.ExecuteCommand(null, typeof(CmdOpenBatchTable), Path.GetTempPath(), "New.batch.xml");
            File.Delete(Path.Combine(Path.GetTempPath(), "New.batch.xml"));
            Assert.Equal(3, m_host.Script.BatchDataSet.BatchTable.Count);
            Assert.Equal("Unprocessed", m_host.Script.BatchDataSet.BatchState);
        });
        // Reopening the example batch restores the state that later tests expect.
        m_host.OpenExampleBatch();
    }

    [Fact]
    public void BatchTablesAnswerScripts()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            IBatchDataSet data = m_host.Script.BatchDataSet;
            Assert.Equal("Peak", data.PeakTable.Name);
            Assert.Equal(9, data.PeakTable.Count);
            Assert.Equal(3, data.CalibrationTable.Select("SampleID = 1").Length);
            Assert.Contains("ISTDCompoundID", data.TargetCompoundTable.GetColumnNames());

            // Sorting by retention time, highest first, puts Theophylline first; the ISTD
            // Caffeine-d9 row has no ISTDCompoundID.
            IDataRow[] rows = data.TargetCompoundTable.Select("SampleID = 3", "RetentionTime DESC");
            Assert.Equal(new object[] { "Theophylline", "Caffeine", "Caffeine-d9" }, Array.ConvertAll(rows, r => r["CompoundName"]));
            Assert.True(rows[2].IsNull("ISTDCompoundID"));
            Assert.False(rows[0].IsNull("ISTDCompoundID"));
            // The indexer is zero-based, so index 1 is the second row, "QC 1".
            Assert.Equal("QC 1", data.BatchTable[1]["SampleName"]);

            // A malformed filter throws, and an unknown column name throws ArgumentException.
            Assert.ThrowsAny<Exception>(() => data.BatchTable.Select("SampleID = = 1"));
            Assert.Throws<ArgumentException>(() => rows[0]["NoSuchColumn"]);
        });
    }

    [Fact]
    public void MethodDataIsAbsentWhileNoMethodIsEdited()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            // UIState exposes no method data set while no method is edited.
            Assert.Null(m_host.UIState.MethodDataSet);
            // The script interface still returns a method data set, the same one as
            // Script.MethodDataSet, whose tables have no rows and no columns.
            IDataTable table = m_host.UI.MethodDataSet.TargetCompoundTable;
            Assert.Same(m_host.Script.MethodDataSet, m_host.UI.MethodDataSet);
            Assert.Equal(0, table.Count);
            Assert.Empty(table.Select("CompoundID = 1"));
            Assert.Empty(table.GetColumnNames());
        });
    }

    [Fact]
    public void MessagesShowModally()
    {
        string caption = null;
        // The callback sets DialogResult to No on the message form, and ShowMessage returns that
        // result.
        System.Windows.Forms.DialogResult answer = m_host.Modal(
            () => m_host.UI.ShowMessage("Proceed?", "Question", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question),
            form => { caption = form.Text; form.DialogResult = System.Windows.Forms.DialogResult.No; });
        Assert.Equal(System.Windows.Forms.DialogResult.No, answer);
        Assert.Equal("Question", caption);

        // An exception message is shown under the caption "Error", and the about box is closed
        // with its accept button.
        m_host.Modal(() => m_host.UI.ShowExceptionMessage(new Exception("broken")), form => { caption = form.Text; form.Close(); });
        Assert.Equal("Error", caption);
        m_host.Modal(() => m_host.UI.ShowAboutBox(), form => { caption = form.Text; form.AcceptButton.PerformClick(); });
        Assert.Equal("About", caption);
    }
}

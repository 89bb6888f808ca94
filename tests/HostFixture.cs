using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls;
using Xunit;

[CollectionDefinition("Host")]
public class HostCollection : ICollectionFixture<HostFixture> { }

/// <summary>
/// The stand-in main window joined to the script-interface layer as the host does it, on a UI
/// thread of its own. Test code runs on that thread through Run.
/// </summary>
public sealed class HostFixture : IDisposable
{
    public static readonly string ExampleFolder = FindExampleFolder();
    private readonly Thread m_thread;

    public HostFixture()
    {
        ManualResetEvent ready = new ManualResetEvent(false);
        m_thread = new Thread(() =>
        {
            Form = new MainForm();
            UIState = new UIState(Form);
            Form.Shown += delegate { ready.Set(); };
            Application.Run(Form);
        });
        m_thread.SetApartmentState(ApartmentState.STA);
        m_thread.IsBackground = true;
        m_thread.Start();
        ready.WaitOne();
    }

    public MainForm Form { get; private set; }
    public UIState UIState { get; private set; }
    public IUIState UI { get { return UIState; } }
    public IScriptInterface Script { get { return UIState.ScriptInterface; } }

    private static string FindExampleFolder()
    {
        string dir = Path.GetDirectoryName(typeof(HostFixture).Assembly.Location);
        while (!Directory.Exists(Path.Combine(dir, "example")))
            dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, "example");
    }

    public T Run<T>(Func<T> func)
    {
        T result = default(T);
        Exception error = null;
        Form.Invoke(new MethodInvoker(() =>
        {
            try { result = func(); }
            catch (Exception e) { error = e; }
        }));
        if (error != null)
            ExceptionDispatchInfo.Capture(error).Throw();
        return result;
    }

    public void Run(Action action)
    {
        Run(() => { action(); return 0; });
    }

    /// <summary>The host's log lines written while the action runs on the UI thread, joined by '|'.</summary>
    public string Logged(Action action)
    {
        return Run(() =>
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try { action(); }
            finally { Console.SetOut(console); }
            return log.ToString().Trim().Replace(Environment.NewLine, "|");
        });
    }

    /// <summary>Opens the example batch through the command, as a user's script does.</summary>
    public void OpenExampleBatch()
    {
        Run(() => UI.ExecuteCommand(null, typeof(CmdOpenBatchTable), ExampleFolder, "Example.batch.xml"));
    }

    /// <summary>Runs a call that shows a modal form, and answers that form with respond once it shows.</summary>
    public T Modal<T>(Func<T> func, Action<Form> respond)
    {
        return Run(() =>
        {
            List<Form> before = Application.OpenForms.Cast<Form>().ToList();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // A progress dialog closes itself when its work ends.
                Form shown = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !before.Contains(f)
                    && !(f is Agilent.MassSpectrometry.DataAnalysis.Quantitative.Dialogs2.ProgressDialog));
                if (shown != null)
                {
                    timer.Stop();
                    respond(shown);
                }
            };
            timer.Start();
            try { return func(); }
            finally { timer.Dispose(); }
        });
    }

    public void Modal(Action action, Action<Form> respond)
    {
        Modal(() => { action(); return 0; }, respond);
    }

    public void Dispose()
    {
        Run(() => { UIState.Dispose(); Form.Close(); });
        m_thread.Join(5000);
    }
}

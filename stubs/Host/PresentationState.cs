// Stand-in for the host application's presentation state and command context: the state of the
// open batch and method, the host's events, command execution and the script runner.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Compliance;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public class AppCommandContext
    {
        private readonly BatchFileCollection m_batchFiles = new BatchFileCollection();

        internal AppCommandContext(PresentationState presentationState)
        {
            PresentationState = presentationState;
            BatchDataSet = new QuantitationDataSet();
        }

        internal PresentationState PresentationState { get; private set; }
        public QuantitationDataSet BatchDataSet { get; private set; }
        /// <summary>The batch data set under the name some host code reads it by.</summary>
        public QuantitationDataSet QuantitationDataSet { get { return BatchDataSet; } }
        public QuantitationDataSet MethodDataSet { get; internal set; }
        public string MethodFilePathName { get; internal set; }
        public bool EditingMethod { get; internal set; }
        public BatchFileCollection BatchFiles { get { return m_batchFiles; } }
        /// <summary>Null while no compliance service is installed.</summary>
        public IComplianceLight ComplianceLight { get; set; }
    }

    public class PresentationState
    {
        private int m_commandGroupLevel;

        public PresentationState(Form owner)
        {
            Owner = owner;
            Context = new AppCommandContext(this);
        }

        internal Form Owner { get; private set; }
        public AppCommandContext Context { get; private set; }
        public bool HasBatch { get; internal set; }
        public short BatchId { get; internal set; }
        public string BatchDirectory { get; internal set; }
        public string BatchFileName { get; internal set; }
        /// <summary>True while the open batch's data has changes that were not accepted (opening or creating a batch accepts them).</summary>
        public bool IsBatchDirty { get { return HasBatch && Context.BatchDataSet.HasChanges(); } }
        public InstrumentType InstrumentType { get; set; }
        public bool EditingMethod { get { return Context.EditingMethod; } }
        public bool CanEditMethod { get { return HasBatch && !EditingMethod; } }

        public event EventHandler BatchFileClosing;
        public event EventHandler BatchFileOpening;
        /// <summary>Raised after a batch is opened or created, once its data is in place.</summary>
        public event EventHandler BatchFileOpened;
        public event EventHandler MethodEditingStarting;
        public event EventHandler MethodEditingEnding;
        public event EventHandler<AnalysisEventArgs> DeconvolutionStart;
        public event EventHandler<AnalysisEventArgs> DeconvolutionStep;
        public event EventHandler<AnalysisEventArgs> DeconvolutionEnd;

        internal void RaiseBatchFileClosing() { if (BatchFileClosing != null) BatchFileClosing(this, EventArgs.Empty); }
        internal void RaiseBatchFileOpening() { if (BatchFileOpening != null) BatchFileOpening(this, EventArgs.Empty); }
        internal void RaiseBatchFileOpened() { if (BatchFileOpened != null) BatchFileOpened(this, EventArgs.Empty); }
        internal void RaiseMethodEditingStarting() { if (MethodEditingStarting != null) MethodEditingStarting(this, EventArgs.Empty); }
        internal void RaiseDeconvolutionStart(AnalysisEventArgs e) { if (DeconvolutionStart != null) DeconvolutionStart(this, e); }
        internal void RaiseDeconvolutionStep(AnalysisEventArgs e) { if (DeconvolutionStep != null) DeconvolutionStep(this, e); }
        internal void RaiseDeconvolutionEnd(AnalysisEventArgs e) { if (DeconvolutionEnd != null) DeconvolutionEnd(this, e); }
        internal void RaiseMethodEditingEnding() { if (MethodEditingEnding != null) MethodEditingEnding(this, EventArgs.Empty); }

        public object ExecuteCommand(AppCommandBase cmd)
        {
            return cmd.Execute();
        }

        public void BeginCommandGroup()
        {
            m_commandGroupLevel++;
            HostLog.Write("BeginCommandGroup " + m_commandGroupLevel);
        }

        public void EndCommandGroup()
        {
            HostLog.Write("EndCommandGroup " + m_commandGroupLevel);
            m_commandGroupLevel--;
        }

        /// <summary>Nesting depth of the command groups now open.</summary>
        public int CommandGroupLevel { get { return m_commandGroupLevel; } }

        /// <summary>
        /// Without a compliance service there is nothing to check before a command, so the command
        /// may run; with one, the service decides, and a refusal throws so that no command runs.
        /// </summary>
        public bool PerformCompliancePreCommand(IWin32Window parent, string commandName, string action)
        {
            IComplianceLight compliance = Context.ComplianceLight;
            if (compliance == null)
                return true;
            if (!compliance.PreCommand(parent, commandName, action))
                throw new UnauthorizedAccessException("The compliance service refused " + commandName + ".");
            return true;
        }

        public DialogResult ShowMessageBox(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(Owner, message, caption, buttons, icon);
        }

        /// <summary>Reports an exception that the host cannot recover from and closes the main window.</summary>
        public void ExceptionAbort(Exception e)
        {
            Console.Error.WriteLine("[host] ExceptionAbort: " + e.Message);
            if (Owner != null)
                Owner.Close();
        }

        private EditMethodState m_editMethodState;

        public EditMethodState EditMethodState
        {
            get
            {
                if (m_editMethodState == null)
                    m_editMethodState = new EditMethodState(Context);
                return m_editMethodState;
            }
        }

        /// <summary>Opening or closing a method starts a fresh edit-method state.</summary>
        internal void ResetEditMethodState() { m_editMethodState = null; }

        /// <summary>
        /// Compiles the script read from the reader in memory and calls its public static
        /// Run(IScriptInterface) on this thread. The returned result is already complete.
        /// </summary>
        public IAsyncResult BeginRunScript(string[] references, string[] imports, string language, TextReader reader,
            MarshalByRefObject scriptInterface, AsyncCallback callback, object asyncState)
        {
            string text = reader.ReadToEnd();
            ScriptResult result = new ScriptResult(asyncState);
            try
            {
                result.Value = ScriptRunner.Run(references, imports, language, text, scriptInterface);
            }
            catch (Exception e)
            {
                result.Error = e;
            }
            if (callback != null)
                callback(result);
            return result;
        }

        public object EndRunScript(IAsyncResult result)
        {
            ScriptResult scriptResult = (ScriptResult)result;
            if (scriptResult.Error != null)
                throw scriptResult.Error;
            return scriptResult.Value;
        }

        private sealed class ScriptResult : IAsyncResult
        {
            private readonly ManualResetEvent m_done = new ManualResetEvent(true);
            internal ScriptResult(object state) { AsyncState = state; }
            internal object Value;
            internal Exception Error;
            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return m_done; } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    internal static class ScriptRunner
    {
        internal static object Run(string[] references, string[] imports, string language, string text, object scriptInterface)
        {
            CodeDomProvider provider = CodeDomProvider.CreateProvider(string.IsNullOrEmpty(language) ? "CSharp" : language);
            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateInMemory = true;
            parameters.ReferencedAssemblies.AddRange(new[] { "System.dll", "System.Data.dll", "System.Drawing.dll",
                "System.Windows.Forms.dll", "System.Xml.dll", typeof(ScriptRunner).Assembly.Location,
                scriptInterface.GetType().Assembly.Location });
            foreach (string reference in references)
                parameters.ReferencedAssemblies.Add(reference);

            StringBuilder source = new StringBuilder();
            foreach (string import in imports)
                source.Append("using ").Append(import).Append(";").AppendLine();
            // Compile errors then report the line of the script file, not of the generated text.
            if (imports.Length > 0)
                source.AppendLine("#line 1");
            source.Append(text);

            CompilerResults results = provider.CompileAssemblyFromSource(parameters, source.ToString());
            if (results.Errors.HasErrors)
            {
                StringBuilder message = new StringBuilder("Script compile failed:");
                foreach (CompilerError error in results.Errors)
                {
                    if (!error.IsWarning)
                        message.AppendLine().Append(error.Line).Append(": ").Append(error.ErrorText);
                }
                throw new InvalidOperationException(message.ToString());
            }

            // The script's references load from their paths while it runs.
            ResolveEventHandler resolve = (sender, e) =>
            {
                string name = new AssemblyName(e.Name).Name;
                foreach (string reference in references)
                {
                    if (File.Exists(reference) && string.Equals(Path.GetFileNameWithoutExtension(reference), name, StringComparison.OrdinalIgnoreCase))
                        return Assembly.LoadFrom(reference);
                }
                return null;
            };
            AppDomain.CurrentDomain.AssemblyResolve += resolve;
            try
            {
                foreach (Type type in results.CompiledAssembly.GetTypes())
                {
                    MethodInfo run = type.GetMethod("Run", BindingFlags.Public | BindingFlags.Static);
                    if (run != null)
                    {
                        try
                        {
                            return run.Invoke(null, new[] { scriptInterface });
                        }
                        catch (TargetInvocationException e)
                        {
                            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                            throw;
                        }
                    }
                }
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= resolve;
            }
            throw new InvalidOperationException("The script has no public static Run(IScriptInterface) method.");
        }
    }
}

/*
 * Gives scripts and add-ins one object for reading and driving the quantitation UI. Most members
 * forward to the main form, either through its PresentationState and its command context or
 * through its DataNavigator, WorktablePane and DockManager, so they need a non-null form. Pane,
 * frame, dialog and status-bar wrappers are created on first access, each given this object, and
 * are kept in fields until Dispose(true) releases them. Commands are built by reflection with the
 * presentation context as the first constructor argument, go through a compliance pre-command
 * step, and then run directly or under a progress dialog. Add-ins are loaded by InitAddIns, kept
 * in a list, and detached by CleanAddIns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Security.Permissions;

using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Configuration;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Compliance;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Dialogs;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using ICompliance = Agilent.MassSpectrometry.DataAnalysis.Quantitative.Compliance.ICompliance;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    /// <summary>
    /// Provides commands and properties that are used when a Script is running to interact with the UI and the underlying Models.
    /// </summary>
    public sealed class UIState : MarshalByRefObject, IUIState
    {
        /// <summary>
        /// Log category for exceptions.
        /// </summary>
        private const string CatError = "[ERROR] UIState";

        /// <summary>
        /// Log category for entering anything.
        /// </summary>
        private const string CatEnter = "[ENTER] UIState";

        /// <summary>
        /// Log category for leaving anything.
        /// </summary>
        private const string CatFinish = "[FINISH] UIState";
        
        /// <summary>
        /// Log category for warnings.
        /// </summary>
        private const string CatWarning = "[WARNING] UIState";

        /// <summary>
        /// Every property that reads PresentationState, DataNavigator, the dock manager or the
        /// form's panes goes through this field, so those members throw NullReferenceException when
        /// the instance was built with a null form.
        /// </summary>
        private Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm.MainForm m_form=null;
        /// <summary>
        /// Created on first use of the ScriptInterface property from the presentation context, and
        /// disposed by Dispose(true) like the wrapper fields that follow.
        /// </summary>
        private ScriptInterface m_scriptInterface=null;
        /// <summary>
        /// Each of these wrapper fields stays null until its IUIState property is first read, and
        /// that property then creates it with this object; Dispose(true) disposes whatever was
        /// created and sets the field back to null.
        /// </summary>
        private MainFrame m_mainFrame = null;
        private EditMethodState m_editMethodState = null;
        private WorktablePane m_worktablePane = null;
        private ChromSpecPane m_chromSpecPane = null;
        private CalCurvePane m_calCurvePane = null;
        private MethodTasksPane m_methodTasksPane = null;
        private MethodTablePane m_methodTablePane = null;
        private MethodErrorListPane m_methodErrorListPane = null;
        private SampleDataPane m_sampleDataPane = null;
        private MetricsPlotPane m_metricsPlotPane = null;
        private CompoundsAtAGlance m_compoundsAtAGlance = null;
        private StatusBar m_statusBar = null;

        /// <summary>
        /// Hidden control created on first read of SynchronizeInvoke; its window handle ties
        /// invocation to the thread that created it.
        /// </summary>
        private Control m_control = null;

        /// <summary>
        /// Add-ins in the order InitAddIns initialized them; CleanAddIns uninitializes them in that
        /// same order.
        /// </summary>
        private List<IAddIn> m_addins = null;

        /// <summary>
        /// Shared by SetConstant and the Constants property, whichever first needs it creating it;
        /// it stays null until then.
        /// </summary>
        private Dictionary<string, string> m_constants = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIState"/> class.
        /// </summary>
        /// <param name="form">The main window (or null if running from GUI-less script).</param>
        public UIState(MainForm form)
        {
            m_form = form;
            // The add-in list exists from construction on, so CleanAddIns can run even if
            // InitAddIns never did.
            m_addins = new List<IAddIn>();
        }

        ~UIState()
        {
            // Dispose(false) releases nothing, because all of the work in Dispose(bool) sits
            // inside the disposing branch.
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// With disposing true, every wrapper and the hidden control that has been created is
        /// disposed and its field nulled, so a repeated call finds only nulls and does nothing.
        /// Because the properties create wrappers lazily, reading one after Dispose creates a fresh
        /// instance.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_scriptInterface != null)
                {
                    m_scriptInterface.Dispose();
                    m_scriptInterface = null;
                }
                if (m_mainFrame != null)
                {
                    m_mainFrame.Dispose();
                    m_mainFrame = null;
                }
                if (m_editMethodState != null)
                {
                    m_editMethodState.Dispose();
                    m_editMethodState = null;
                }
                if (m_worktablePane != null)
                {
                    m_worktablePane.Dispose();
                    m_worktablePane = null;
                }
                if (m_chromSpecPane != null)
                {
                    m_chromSpecPane.Dispose();
                    m_chromSpecPane = null;
                }
                if (m_calCurvePane != null)
                {
                    m_calCurvePane.Dispose();
                    m_calCurvePane = null;
                }
                if (m_methodTablePane != null)
                {
                    m_methodTablePane.Dispose();
                    m_methodTablePane = null;
                }
                if (m_methodErrorListPane != null)
                {
                    m_methodErrorListPane.Dispose();
                    m_methodErrorListPane = null;
                }
                if (m_methodTasksPane != null)
                {
                    m_methodTasksPane.Dispose();
                    m_methodTasksPane = null;
                }
                if (m_sampleDataPane != null)
                {
                    m_sampleDataPane.Dispose();
                    m_sampleDataPane = null;
                }
                if (m_metricsPlotPane != null)
                {
                    m_metricsPlotPane.Dispose();
                    m_metricsPlotPane = null;
                }
                if (m_compoundsAtAGlance != null)
                {
                    m_compoundsAtAGlance.Dispose();
                    m_compoundsAtAGlance = null;
                }
                if (m_statusBar != null)
                {
                    m_statusBar.Dispose();
                    m_statusBar = null;
                }

                if (m_control != null)
                {
                    m_control.Dispose();
                    m_control = null;
                }
            }
        }

        /// <summary>
        /// Gets the presentation state.
        /// </summary>
        /// <value>The presentation state.</value>
        internal PresentationState PresentationState
        {
            // Reads through m_form, so it throws when there is no main form.
            get { return m_form.PresentationState; }
        }

        /// <summary>
        /// Gets the main form.
        /// </summary>
        /// <value>The main form.</value>
        internal MainForm MainForm
        {
            get { return m_form; }
        }

        /// <summary>
        /// Internal access to the same lazily created instance that the CompoundsAtAGlanceView
        /// property returns; both share m_compoundsAtAGlance, so only one instance is ever made.
        /// </summary>
        internal CompoundsAtAGlance CompoundsAtAGlance
        {
            get
            {
                if (m_compoundsAtAGlance == null)
                {
                    m_compoundsAtAGlance = new CompoundsAtAGlance(this);
                }
                return m_compoundsAtAGlance;
            }
        }

        /// <summary>
        /// Gets the data navigator.
        /// </summary>
        /// <value>The data navigator.</value>
        public DataNavigator DataNavigator
        {
            get { return m_form.DataNavigator; }
        }

        /// <summary>
        /// Gets the batch data set. Do not use this property directly from QuantScript.
        /// QuantScript clients should use non-marshaled IUIState.BatchDataSet.
        /// </summary>
        /// <value>The batch data set.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public QuantitationDataSet BatchDataSet
        {
            get { return this.PresentationState.Context.BatchDataSet; }
        }

        /// <summary>
        /// Gets the method data set. Do not use this property directly from QuantScript.
        /// QuantScript clients should use non-marshaled IUIState.MethodDataSet.
        /// </summary>
        /// <value>The method data set.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public QuantitationDataSet MethodDataSet
        {
            // Returns null outside method editing, even if the context holds a method data set at
            // that moment.
            get
            {
                AppCommandContext context = this.PresentationState.Context;
                if (!context.EditingMethod)
                {
                    return null;
                }
                return context.MethodDataSet;
            }
        }   

        /// <summary>
        /// The link demand requires the immediate caller to hold unmanaged-code permission, which
        /// is checked when the call is bound and not on every call.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public void InitAddIns()
        {
            Assembly asm = typeof(UIState).Assembly;
            AssemblyName name = asm.GetName();
            // Add-ins are looked for only in an "addins" folder next to this assembly's file; when
            // that folder is missing the method returns without loading anything.
            string addInsPath = Path.GetDirectoryName(asm.Location);
            addInsPath = Path.Combine(addInsPath, "addins");
            if (!Directory.Exists(addInsPath))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(addInsPath, "*.dll"))
            {
                FileVersionInfo fileHeader = FileVersionInfo.GetVersionInfo(file);
                // Only the major and minor parts of the file version must match this assembly's
                // version. For example, a host at 2.1.x accepts add-ins whose file version is
                // 2.1.0 or 2.1.7, while 2.0.5 or 3.1.0 is logged as a warning and skipped.
                if (fileHeader.FileMajorPart != name.Version.Major || fileHeader.FileMinorPart != name.Version.Minor)
                {
                    Trace.WriteLineIf(ts.TraceWarning, "Version not match: " + file, CatWarning);
                    continue;
                }
                // An exception from loading the assembly or creating an add-in leaves this method,
                // so later files are not loaded, but add-ins already added stay in the list.
                Assembly assembly = Assembly.LoadFile(file);
                Attribute[] attrs = (Attribute[])assembly.GetCustomAttributes(typeof(AddInAttribute), true);
                if (attrs == null)
                {
                    continue;
                }
                for (int i = 0; i < attrs.Length; i++)
                {
                    AddInAttribute attr = (AddInAttribute)attrs[i];
                    Type tAddInType = attr.AddInType;
                    // Each AddInAttribute on the assembly names one type, which is created through
                    // its parameterless constructor; instances that do not implement IAddIn are
                    // dropped without a message.
                    object obj = Activator.CreateInstance(tAddInType);
                    IAddIn addIn = obj as IAddIn;
                    if (addIn != null)
                    {
                        // The add-in is initialized with this object before it is recorded, so an
                        // Initialize that throws leaves it out of the list and out of later
                        // CleanAddIns calls.
                        addIn.Initialize(this);
                        m_addins.Add(addIn);
                    }
                }
            }
        }

        /// <summary>
        /// Calls Uninitialize on each add-in in load order, then empties the list, so a second call
        /// does nothing. An exception from Uninitialize stops the loop before Clear, and the
        /// add-ins that follow stay registered.
        /// </summary>
        public void CleanAddIns()
        {
            if (m_addins != null)
            {
                for (int i = 0; i < m_addins.Count; i++)
                {
                    m_addins[i].Uninitialize(this);
                }
                m_addins.Clear();
            }
        }

        /// <summary>
        /// Stores into the same dictionary that IUIState.Constants exposes. An existing key is
        /// overwritten, so SetConstant("a","1") followed by SetConstant("a","2") leaves "a" mapped
        /// to "2"; a null key throws ArgumentNullException from the dictionary.
        /// </summary>
        public void SetConstant(string key, string value)
        {
            if (m_constants == null)
            {
                m_constants = new Dictionary<string, string>();
            }
            m_constants[key] = value;
        }

        /// <summary>
        /// Maps the docked control of the active pane to its script wrapper through ControlToIPane,
        /// which yields null when no pane is active or when the control's type has no wrapper.
        /// </summary>
        IPane IUIState.ActivePane
        {
            get
            {
                Infragistics.Win.UltraWinDock.DockableControlPane pane = m_form.DockManager.ActivePane;
                if (pane == null)
                {
                    return null;
                }
                return ControlToIPane(pane.Control);
            }
        }

        void IUIState.AddRecentBatch(string batchPath, string batchFile)
        {
            UIConfiguration.AddRecentBatch(batchPath, batchFile);
        }

        IBatchDataSet IUIState.BatchDataSet
        {
            // The interface's data set goes through the lazily created script interface, unlike
            // the public BatchDataSet property, which returns the raw QuantitationDataSet.
            get { return this.ScriptInterface.BatchDataSet; }
        }

        String IUIState.BatchDirectory
        {
            get { return this.PresentationState.BatchDirectory; }
        }

        String IUIState.BatchFileName
        {
            get { return this.PresentationState.BatchFileName; }
        }

        ICalCurvePane IUIState.CalCurvePane
        {
            get
            {
                if (m_calCurvePane == null)
                {
                    m_calCurvePane = new CalCurvePane(this);
                }
                return m_calCurvePane;
            }
        }

        bool IUIState.CanEditMethod
        {
            get
            {
                return this.PresentationState.CanEditMethod;
            }
        }

        bool IUIState.CanRedo
        {
            get
            {
                return false;
            }
        }

        bool IUIState.CanUndo
        {
            get
            {
                return false;
            }
        }

        IChromSpecPane IUIState.ChromSpecPane
        {
            get
            {
                if (m_chromSpecPane == null)
                {
                    m_chromSpecPane = new ChromSpecPane(this);
                }
                return m_chromSpecPane;
            }
        }

        void IUIState.ClearRecentBatches()
        {
            UIConfiguration.ClearRecentBatches();
        }

        void IUIState.CloseMainForm()
        {
            m_form.Close();
        }

        ISelectRowsDialog IUIState.CreateSelectRowsDialog()
        {
            return new SelectRowsDialog(this);
        }

        IShiftRetentionTimeDialog IUIState.CreateShiftRetentionTimeDialog()
        {
            return new ShiftRetentionTimeDialog(this);
        }

        IAverageQualifierRatiosDialog IUIState.CreateAverageQualifierRatiosDialog()
        {
            return new AverageQualifierRatiosDialog(this);
        }

        short IUIState.CurrentBatchId
        {
            get { return m_form.PresentationState.BatchId; }
        }

        short IUIState.CurrentCompoundId
        {
            get { return this.DataNavigator.CompoundId; }
        }

        /// <summary>
        /// Returns -1 when the navigator has no current internal-standard row, so scripts must
        /// check for -1 before using the value as a compound id.
        /// </summary>
        short IUIState.CurrentIstdCompoundId
        {
            get
            {
                QuantitationDataSet.TargetCompoundRow istdRow = this.DataNavigator.CurrentIstdRow;
                if (istdRow == null)
                {
                    return -1;
                }
                return istdRow.CompoundID;
            }
        }

        String IUIState.CurrentIstdCompoundName
        {
            get
            {
                QuantitationDataSet.TargetCompoundRow istdRow = this.DataNavigator.CurrentIstdRow;
                // Returns null both when there is no internal-standard row and when the row's
                // compound name is a database null.
                if ((istdRow == null) || (istdRow.IsCompoundNameNull()))
                {
                    return null;
                }
                return istdRow.CompoundName;
            }
        }

        short IUIState.CurrentLevelId
        {
            // The level, peak and qualifier ids come from the form's own worktable pane, not from
            // the DataNavigator used for the sample and compound ids.
            get { return m_form.WorktablePane.CurrentLevelId; }
        }

        short IUIState.CurrentPeakId
        {
            get { return m_form.WorktablePane.CurrentPeakId; }
        }

        short IUIState.CurrentQualifierId
        {
            get { return m_form.WorktablePane.CurrentQualifierId; }
        }

        short IUIState.CurrentSampleId
        {
            get { return this.DataNavigator.SampleId; }
        }

        IEditMethodState IUIState.EditMethodState
        {
            get
            {
                if (m_editMethodState == null)
                {
                    m_editMethodState = new EditMethodState(this);
                }
                return m_editMethodState;
            }
        }

        bool IUIState.EditingMethod
        {
            get { return m_form.PresentationState.EditingMethod; }
        }

        /// <summary>
        /// Runs a command synchronously on the current thread and returns whatever the presentation
        /// state returns for it; errors are traced and rethrown unchanged.
        /// </summary>
        object IUIState.ExecuteCommand(
            IWin32Window parent,
            Type commandType,
            params object[] parameters)
        {
            Trace.WriteLineIf(ts.TraceEnterFinish, "ExecuteCommand", CatEnter);
            PresentationState ps = m_form.PresentationState;
            try
            {
                List<object> args = new List<object>();

                // The presentation context always goes first, so commandType needs a constructor
                // whose first parameter takes the context and whose remaining parameters match the
                // given values. For example, the parameters ("file.batch", true) look up a
                // constructor (context, string, bool), and null parameters look up (context)
                // alone.
                args.Add(ps.Context);
                if (parameters != null)
                {
                    args.AddRange(parameters);
                }
                AppCommandBase cmd = (AppCommandBase)Activator.CreateInstance(commandType, args.ToArray());
                // Opening or creating a batch skips the compliance pre-command step. Every other
                // command type must implement IComplianceLightCommand, because the cast throws
                // InvalidCastException otherwise, and the command's Name and ActionString are
                // passed to the check.
                if (!(cmd is CmdOpenBatchTable) && !(cmd is CmdNewBatchTable))
                {
                    ps.PerformCompliancePreCommand(parent, ((IComplianceLightCommand)cmd).Name, cmd.ActionString);
                }
                return ps.ExecuteCommand(cmd);
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, e, CatError);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceEnterFinish, "ExecuteCommand", CatFinish);
            }
        }

        IPane IUIState.GetPane(String paneId)
        {
            // The indexer is used only after Exists confirms the key, so an unknown pane id yields
            // null.
            Infragistics.Win.UltraWinDock.DockableControlPane pane =
                m_form.DockManager.ControlPanes.Exists(paneId) ?
                m_form.DockManager.ControlPanes[paneId] : null;

            if (pane == null)
            {
                return null;
            }
            return ControlToIPane(pane.Control);
        }

        String[] IUIState.GetRecentBatches()
        {
            return UIConfiguration.GetRecentBatches();
        }

        IToolbarsManager IUIState.ToolbarsManager
        {
            get { return m_form.ToolbarsManager; }
        }

        bool IUIState.HasBatch
        {
            get { return this.PresentationState.HasBatch; }
        }

        bool IUIState.HasIstd
        {
            get { return this.DataNavigator.HasIstd; }
        }

        InstrumentType IUIState.InstrumentType
        {
            get { return this.PresentationState.InstrumentType; }
        }

        bool IUIState.IsBatchDirty
        {
            get { return this.PresentationState.IsBatchDirty; }
        }

        bool IUIState.IsCurrentSampleValid
        {
            get { return this.DataNavigator.IsSampleValid; }
        }

        bool IUIState.IsCurrentTargetCompoundValid
        {
            get { return this.DataNavigator.IsCompoundValid; }
        }

        /// <summary>
        /// Created on first access and kept afterwards, so scripts always get the same MainFrame
        /// instance until Dispose.
        /// </summary>
        IMainFrame IUIState.MainFrame
        {
            get {
                if (m_mainFrame == null)
                {
                    m_mainFrame = new MainFrame(this);
                }
                return m_mainFrame;
            }
        }

        IMethodDataSet IUIState.MethodDataSet
        {
            get { return this.ScriptInterface.MethodDataSet; }
        }

        IMethodErrorListPane IUIState.MethodErrorListPane
        {
            get
            {
                if (m_methodErrorListPane == null)
                {
                    m_methodErrorListPane = new MethodErrorListPane(this);
                }
                return m_methodErrorListPane;
            }
        }

        IMethodTablePane IUIState.MethodTablePane
        {
            get
            {
                if (m_methodTablePane == null)
                {
                    m_methodTablePane = new MethodTablePane(this);
                }
                return m_methodTablePane;
            }
        }

        IMethodTasksPane IUIState.MethodTasksPane
        {
            get
            {
                if (m_methodTasksPane == null)
                {
                    m_methodTasksPane = new MethodTasksPane(this);
                }
                return m_methodTasksPane;
            }
        }

        /// <summary>
        /// Built once from the presentation context at the time of first access; the batch and
        /// method data sets of IUIState and the script run in BeginRunScript all go through this
        /// one instance.
        /// </summary>
        public IScriptInterface ScriptInterface
        {
            get
            {
                if (m_scriptInterface == null)
                {
                    m_scriptInterface = new ScriptInterface(this, this.PresentationState.Context);
                }
                return m_scriptInterface;
            }
        }

        void IUIState.NavigateCompound(short compoundId)
        {
            // Keeps the navigator's current sample and moves only the compound, so
            // NavigateCompound(5) shows compound 5 of whichever sample is selected.
            this.DataNavigator.NavigateCompound(this.DataNavigator.SampleId, compoundId);
        }

        void IUIState.NavigateSample(short sampleId)
        {
            this.DataNavigator.NavigateSample(sampleId);
        }

        void IUIState.Redo()
        {
        }

        /// <summary>
        /// The stream must be seekable, because it is repositioned after option parsing; setting
        /// Position on a non-seekable stream throws NotSupportedException. The script interface
        /// goes to the runner as a MarshalByRefObject, so a script running in another application
        /// domain reaches it by reference.
        /// </summary>
        IAsyncResult IUIState.BeginRunScript(Stream stream, AsyncCallback callback, object asyncState)
        {
            Trace.WriteLineIf(ts.TraceEnterFinish, "BeginRunScript", CatEnter);
            try
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    // The position is captured before any reading, so the rewind below returns to
                    // the start of the script text even when the stream did not start at offset
                    // zero.
                    long rawPos = stream.Position;

                    using (UIUtils.ScriptFile scriptFile = UIUtils.ScriptFile.ParseOptions(reader))
                    {
                        // Option parsing has already read part of the stream, so the stream is
                        // rewound to the starting point, and the reader's buffered text dropped,
                        // before the script runner gets the reader.
                        stream.Position = rawPos;
                        reader.DiscardBufferedData();
                        // References, imports and language come from the parsed options, and the
                        // rewound reader supplies the full script text, option lines included.
                        return this.PresentationState.BeginRunScript(scriptFile.GetReferences(), scriptFile.GetImports(), scriptFile.Language, reader, this.ScriptInterface as MarshalByRefObject, callback, asyncState);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, e, CatError);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceEnterFinish, "BeginRunScript", CatFinish);
            }
        }

        /// <summary>
        /// Must get the IAsyncResult from BeginRunScript; it returns the presentation state's
        /// result for that run, and exceptions are traced and rethrown.
        /// </summary>
        object IUIState.EndRunScript(IAsyncResult result)
        {
            Trace.WriteLineIf(ts.TraceEnterFinish, "EndRunScript", CatEnter);
            try
            {
                return this.PresentationState.EndRunScript(result);
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, e, CatError);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceEnterFinish, "EndRunScript", CatFinish);
            }
        }

        ISampleDataPane IUIState.SampleDataPane
        {
            get
            {
                if (m_sampleDataPane == null)
                {
                    m_sampleDataPane = new SampleDataPane(this);
                }
                return m_sampleDataPane;
            }
        }

        IMetricsPlot IUIState.MetricsPlot
        {
            get {
                if (m_metricsPlotPane == null)
                {
                    m_metricsPlotPane = new MetricsPlotPane(this);
                }
                return m_metricsPlotPane;
            }
        }

        ICompoundsAtAGlance IUIState.CompoundsAtAGlanceView
        {
            get
            {
                if (m_compoundsAtAGlance == null)
                {
                    m_compoundsAtAGlance = new CompoundsAtAGlance(this);
                }
                return m_compoundsAtAGlance;
            }
        }

        /// <summary>
        /// The two panes first store their current settings so that the configuration classes hold
        /// the live graphics state. The file named by the argument is then opened as a mapped
        /// executable configuration, both sections are copied into it, and the file is saved.
        /// </summary>
        void IUIState.SaveGraphicsSettingsTo(string file)
        {
            m_form.ChromSpecPane.StoreSettings();
            m_form.CalCurvePane.StoreSettings();

            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = file;

            System.Configuration.Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
            ChromSpecConfiguration.CopyTo(configuration);
            CalCurveConfiguration.CopyTo(configuration);
            configuration.Save();
        }

        void IUIState.ShowAboutBox()
        {
            m_form.ShowAboutBox();
        }

        void IUIState.ExceptionAbort(Exception e)
        {
            // Passes the exception to the presentation state, which decides how the abort is
            // handled.
            this.PresentationState.ExceptionAbort(e);
        }

        void IUIState.ShowExceptionMessage(Exception e)
        {
            Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils.Utilities.ShowExceptionMessage(m_form, e);
        }

        DialogResult IUIState.ShowMessage(string message, String caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Message boxes go through the presentation state, not straight to MessageBox, so its
            // handling applies to script messages as well.
            return this.PresentationState.ShowMessageBox(message, caption, buttons, icon);
        }

        IStatusBar IUIState.StatusBar
        {
            get
            {
                if (m_statusBar == null)
                {
                    m_statusBar = new StatusBar(this);
                }
                return m_statusBar;
            }
        }

        void IUIState.Undo()
        {
        }

        IWorktablePane IUIState.WorktablePane
        {
            get
            {
                if (m_worktablePane == null)
                {
                    m_worktablePane = new WorktablePane(this);
                }
                return m_worktablePane;
            }
        }

        /// <summary>
        /// The command is built like ExecuteCommand with the context first, then
        /// ProgressDialog.Show runs it with the main form as owner and its return value is passed
        /// back to the caller.
        /// </summary>
        object IUIState.ExecuteCommandWithProgressDialog(System.Type commandType, params object[] parameters)
        {
            Trace.WriteLineIf(ts.TraceEnterFinish, "ExecuteCommandWithProgressDialog", CatEnter);
            PresentationState ps = m_form.PresentationState;
            try
            {
                List<object> args = new List<object>();

                // Reads the context through m_form.PresentationState, the same object held in ps,
                // so the order of arguments matches ExecuteCommand.
                args.Add(m_form.PresentationState.Context);
                if (parameters != null)
                {
                    args.AddRange(parameters);
                }
                AppCommandBase cmd = (AppCommandBase)Activator.CreateInstance(commandType, args.ToArray());
                // The command is built and passes the compliance pre-command step the same way
                // as in ExecuteCommand. The progress dialog is owned by the main form.
                if (!(cmd is CmdOpenBatchTable) && !(cmd is CmdNewBatchTable))
                {
                    ps.PerformCompliancePreCommand(m_form, ((IComplianceLightCommand)cmd).Name, cmd.ActionString);
                }
                return ProgressDialog.Show(m_form, ps, cmd);
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, e, CatError);
                throw;
            }
        }

        /// <summary>
        /// Scripts can use the returned object to marshal calls onto the thread that first read
        /// this property.
        /// </summary>
        ISynchronizeInvoke IUIState.SynchronizeInvoke
        {
            get
            {
                if (m_control == null)
                {
                    m_control = new Control();
                    // CreateControl forces the window handle to be created now, on the calling
                    // thread; Invoke and BeginInvoke need a handle, and the handle fixes which
                    // thread the calls run on.
                    m_control.CreateControl();
                }
                return m_control;
            }
        }


        bool IUIState.PerformCompliancePreCommand(IWin32Window parent, string commandName, string action)
        {
            // Unlike the calls inside ExecuteCommand, this passes the check's result back to the
            // script.
            bool res = m_form.PresentationState.PerformCompliancePreCommand(parent, commandName, action);
            return res;
        }

        /// <summary>
        /// Chooses a wrapper by the runtime type of the docked control and returns the shared
        /// lazily created instance through the interface properties. Controls of any other type,
        /// including null, give null.
        /// </summary>
        private IPane ControlToIPane(Control ctrl)
        {
            IUIState uiState = this;
            if (ctrl is Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm.Worktable)
            {
                return uiState.WorktablePane;
            }
            else if (ctrl is Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm.CalCurve)
            {
                return uiState.CalCurvePane;
            }
            else if (ctrl is Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm.ChromSpec)
            {
                return uiState.ChromSpecPane;
            }
            else if (ctrl is Agilent.MassSpectrometry.DataAnalysis.Quantitative.MethodSetup.QuantMethodCtrl)
            {
                return uiState.MethodTablePane;
            }
            else if (ctrl is Agilent.MassSpectrometry.DataAnalysis.Quantitative.MethodSetup.MethodTasksControl)
            {
                return uiState.MethodTasksPane;
            }
            else if (ctrl is Agilent.MassSpectrometry.DataAnalysis.Quantitative.MethodSetup.MethodErrorListCtrl)
            {
                return uiState.MethodErrorListPane;
            }
            else if (ctrl is Agilent.MassSpectrometry.DataAnalysis.Quantitative.SampleData.SampleDataControl)
            {
                return uiState.SampleDataPane;
            }
            else if (ctrl is Agilent.MassSpectrometry.DataAnalysis.Quantitative.MetricsPlot.MetricsPlotControl)
            {
                return uiState.MetricsPlot;
            }
            return null;
        }

        bool IUIState.IsAuditTrailing
        {
            get
            {
                // Reports false when the context has no compliance object or when its compliance
                // object does not implement ICompliance.
                ICompliance compliance = m_form.PresentationState.Context.ComplianceLight as ICompliance;
                return compliance != null && compliance.IsAuditTrailing;
            }
        }

        void IUIState.ShowAuditTrailView()
        {
            // Shows the audit trail modally over the main form only when an ICompliance object
            // exists; otherwise nothing happens.
            ICompliance compliance = m_form.PresentationState.Context.ComplianceLight as ICompliance;
            if (compliance != null)
            {
                using (AuditTrailDialog dlg = new AuditTrailDialog(compliance))
                {
                    dlg.ShowDialog(m_form);
                }
            }
        }

        /// <summary>
        /// Begins a command group in the presentation state; each call here is expected to be
        /// paired with EndCommandGroup.
        /// </summary>
        void IUIState.BeginCommandGroup()
        {
            this.m_form.PresentationState.BeginCommandGroup();
        }

        void IUIState.EndCommandGroup()
        {
            m_form.PresentationState.EndCommandGroup();
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made through it and through
        /// SetConstant are seen by both.
        /// </summary>
        IDictionary<string, string> IUIState.Constants
        {
            get
            {
                if (m_constants == null)
                {
                    m_constants = new Dictionary<string, string>();
                }
                return m_constants;
            }
        }
    }
}

// Stand-in for the host application's script-interface assembly (UIScriptIF): the interfaces that
// scripts and add-ins are handed, with the members that the script-interface layer implements.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.FlagAndFilter;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF
{
    /// <summary>
    /// Declares, with no bodies, the enums and interfaces that a script or add-in works through.
    /// IScriptInterface and IUIState give access to the batch and method data sets, the panes,
    /// dialogs and main frame, compliance checks, outlier detection and the report queue. The panes
    /// share IPane, with IGrid added for the table panes and IPlotControlPane for the plot panes.
    /// Table data is read through IDataTable and IDataRow, by row index, by select expression or by
    /// column name. The only concrete type is AddInAttribute, which an assembly may carry more than
    /// once, each time naming one type.
    /// </summary>
    public enum OutlierColumns { SampleAmount, RetentionTime, QualifierResponseRatio, CalibrationAccuracy }
    public enum OutlierCategories { Sample, Compound, Qualifier }
    public enum OutlierTables { Batch, Peak, PeakQualifier }
    public enum MethodEditTaskMode { None, TargetCompound, TargetQualifier, Calibration }
    public enum NormalizeType { None, Normalize, NormalizeEachX }
    public enum PrintPlotFitType { ExplicitZoom, FitToPage }

    public interface IScriptInterface
    {
        IBatchDataSet BatchDataSet { get; }
        IMethodDataSet MethodDataSet { get; }
        IUIState UIState { get; }
        ICompliance Compliance { get; }
        IOutlierDetector OutlierDetector { get; }
        IReportTaskQueue ReportTaskQueue { get; }
        void PreCommandValidateUser(string user, string password);
        void PreCommandSetReason(string reason);
    }

    public interface IUIState
    {
        IPane ActivePane { get; }
        void AddRecentBatch(string batchPath, string batchFile);
        string[] GetRecentBatches();
        void ClearRecentBatches();
        IBatchDataSet BatchDataSet { get; }
        IMethodDataSet MethodDataSet { get; }
        string BatchDirectory { get; }
        string BatchFileName { get; }
        ICalCurvePane CalCurvePane { get; }
        IChromSpecPane ChromSpecPane { get; }
        IWorktablePane WorktablePane { get; }
        IMethodTablePane MethodTablePane { get; }
        IMethodTasksPane MethodTasksPane { get; }
        IMethodErrorListPane MethodErrorListPane { get; }
        ISampleDataPane SampleDataPane { get; }
        IMetricsPlot MetricsPlot { get; }
        ICompoundsAtAGlance CompoundsAtAGlanceView { get; }
        IMainFrame MainFrame { get; }
        IStatusBar StatusBar { get; }
        IEditMethodState EditMethodState { get; }
        IToolbarsManager ToolbarsManager { get; }
        bool CanEditMethod { get; }
        bool EditingMethod { get; }
        bool CanRedo { get; }
        bool CanUndo { get; }
        void Redo();
        void Undo();
        void CloseMainForm();
        ISelectRowsDialog CreateSelectRowsDialog();
        IShiftRetentionTimeDialog CreateShiftRetentionTimeDialog();
        IAverageQualifierRatiosDialog CreateAverageQualifierRatiosDialog();
        short CurrentBatchId { get; }
        short CurrentSampleId { get; }
        short CurrentCompoundId { get; }
        short CurrentIstdCompoundId { get; }
        string CurrentIstdCompoundName { get; }
        short CurrentLevelId { get; }
        short CurrentPeakId { get; }
        short CurrentQualifierId { get; }
        object ExecuteCommand(IWin32Window parent, Type commandType, params object[] parameters);
        object ExecuteCommandWithProgressDialog(Type commandType, params object[] parameters);
        IPane GetPane(string paneId);
        bool HasBatch { get; }
        bool HasIstd { get; }
        InstrumentType InstrumentType { get; }
        bool IsBatchDirty { get; }
        bool IsCurrentSampleValid { get; }
        bool IsCurrentTargetCompoundValid { get; }
        void NavigateCompound(short compoundId);
        void NavigateSample(short sampleId);
        IAsyncResult BeginRunScript(Stream stream, AsyncCallback callback, object asyncState);
        object EndRunScript(IAsyncResult result);
        void SaveGraphicsSettingsTo(string file);
        void ShowAboutBox();
        void ExceptionAbort(Exception e);
        void ShowExceptionMessage(Exception e);
        DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
        ISynchronizeInvoke SynchronizeInvoke { get; }
        bool PerformCompliancePreCommand(IWin32Window parent, string commandName, string action);
        bool IsAuditTrailing { get; }
        void ShowAuditTrailView();
        void BeginCommandGroup();
        void EndCommandGroup();
        void SetConstant(string key, string value);
        IDictionary<string, string> Constants { get; }
    }

    public interface IPane
    {
        bool Visible { get; set; }
        bool CanCopy { get; }
        bool CanDelete { get; }
        bool CanPaste { get; }
        bool CanPrint { get; }
        void Copy();
        void Delete();
        void Paste();
        void PageSetup();
        void Print(bool displayDialog);
        void PrintPreview();
        void Activate();
        IToolbar GetToolbar(string id);
        string[] GetToolbarIds();
    }

    public interface IPlotControlPane : IPane
    {
        bool CanExport { get; }
        IExportPlotParameters CreateExportParameters();
        void Export(IExportPlotParameters parameters);
        DialogResult ShowExportDialog(IExportPlotParameters parameters);
        bool CanAutoScale { get; }
        bool AutoScale { get; set; }
        void AutoScaleX();
        void AutoScaleY();
    }

    public interface IGrid
    {
        string ActiveBandName { get; }
        string ActiveColumnName { get; }
        bool CanExpandAll { get; }
        void CollapseAll();
        void ExpandAll();
        void ExportToExcel(string file);
        void ExportToText(string file, string delimiter);
        void ExportToXml(string file);
        string GetColumnCaption(string logicalBandName, string logicalColumnName);
        string[] GetColumnNames(string logicalBandName);
        string GetLogicalBandName(string rawBandName, string rawColumnName);
        string GetLogicalColumnName(string rawBandName, string rawColumnName);
        void HideColumn(string logicalBandName, string logicalColumnName);
        bool IsColumnVisible(string logicalBandName, string logicalColumnName);
        string LastLogicalBandName { get; }
        string LastLogicalColumnName { get; }
        string LastRawBandName { get; }
        string LastRawColumnName { get; }
        void LoadColumnSettings(string file);
        void SaveColumnSettings(string file);
        bool SupportsSaveLoadColumnSettings();
        void ResetColumns();
        void ResetSort();
        void ShowColumn(string logicalBandName, string logicalColumnName, string columnNameAfter);
        void ShowColumnsDialog();
        void Sort(string rawBandName, string rawColumnName, bool ascending);
        bool ColumnExists(string rawBandName, string rawColumnName);
        IGridRow[] GetSelectedRows();
        void AutoFitColumns();
    }

    public interface IGridRow
    {
        string BandName { get; }
        object this[string columnName] { get; }
    }

    public interface IWorktablePane : IPane, IGrid
    {
        bool CanStartAutoReview { get; }
        void StartAutoReview(bool reviewCompounds);
        bool DisplayAllSampleTypes { get; set; }
        bool DisplayAllSampleGroups { get; set; }
        bool GetDisplaySampleType(string type);
        void SetDisplaySampleType(string type, bool display);
        bool GetDisplaySampleGroup(string group);
        void SetDisplaySampleGroup(string group, bool display);
        string[] GetDisplayedSampleTypes();
        string[] GetDisplayedSampleGroups();
        void RefreshSampleFilter();
        bool FilterOutliers { get; set; }
        bool FlagOutliers { get; set; }
        OutlierFilterType OutlierFilterType { get; set; }
        void ShowSelectOutliersDialog();
        bool FlatTableMode { get; set; }
        bool HorizontalNestedTableMode { get; set; }
        bool VerticalNestedTableMode { get; set; }
        bool LockSampleColumns { get; set; }
        bool SingleCompoundMode { get; set; }
        bool HasNextCompound { get; }
        bool HasPreviousCompound { get; }
        bool HasNextSample { get; }
        bool HasPreviousSample { get; }
        void NextCompound();
        void PreviousCompound();
        void NextSample();
        void PreviousSample();
        ICompoundKey[] GetFilteredCompoundKeys();
        ICompoundKey CompoundKey { get; set; }
        ITimeSegmentFilter TimeSegmentFilter { get; set; }
        ITimeSegmentFilter[] GetTimeSegmentFilters();
        ICompoundGroupFilter CompoundGroupFilter { get; set; }
        ICompoundGroupFilter[] GetCompoundGroupFilters();
        IISTDFilter ISTDFilter { get; set; }
        IISTDFilter[] GetISTDFilters();
        string ArrangeCompoundsBy { get; set; }
        bool CanFillDown { get; }
        void FillDown();
    }

    public interface IMethodTablePane : IPane, IGrid
    {
        void ActivateCell(string columnName);
        bool CanBrowseAcquisitionMethod { get; }
        void BrowseAcquisitionMethod();
        bool CanDeleteRows { get; }
        void DeleteRows();
        bool CanGroupByTimeSegment { get; }
        bool GroupByTimeSegment { get; set; }
        short[] GetFilteredCompoundIds();
        OutlierColumns OutlierSetup { get; set; }
        void SetTimeSegmentFilter(CompoundFilterType filterType, int timeSegment);
        ITimeSegmentFilter TimeSegmentFilter { get; }
        MethodEditTaskMode TaskMode { get; set; }
        bool CanFillDown { get; }
        void FillDown();
    }

    public interface IMethodTasksPane : IPane
    {
        IExplorerBarGroup GetGroup(string id);
    }

    public interface IMethodErrorListPane : IPane
    {
        void ValidateMethod(bool alwaysShowPane);
    }

    public interface ICalCurvePane : IPlotControlPane
    {
        void AcceptAssistantCurve();
        bool CanAcceptAssistantCurve { get; }
        bool AssistantConfidenceBandVisible { get; set; }
        bool CalibrationPointExists(short sampleId);
        ICurveFitAssistantTable CurveFitAssistantTable { get; }
        void FitToLevels(IEnumerable<string> levelNames, bool includesOrigin);
        bool IsLogScaleX { get; set; }
        bool IsLogScaleY { get; set; }
        bool ShowIstdResponses { get; set; }
        bool ShowQC { get; set; }
        bool ShowCC { get; set; }
        bool ShowRelativeConcentration { get; set; }
        bool ShowStandardDeviationBars { get; set; }
        void ShowPropertiesDialog();
    }

    public interface ICurveFitAssistantTable : IGrid
    {
        bool Visible { get; set; }
    }

    public interface IChromSpecPane : IPlotControlPane
    {
        DataUnit ChromatogramXUnit { get; set; }
        bool CanClearManualIntegration { get; }
        bool CanFitToPeak { get; }
        bool CanManualIntegrate { get; }
        bool CanZeroPeak { get; }
        void ClearManualIntegration();
        void EnterManualIntegrationMode();
        void ExitManualIntegrationMode();
        bool ManualIntegrateMode { get; }
        bool FillPeaks { get; set; }
        bool FitToPeak { get; set; }
        bool CanFitToCalibrationLevel { get; }
        bool FitToLowestLevel { get; set; }
        bool FitToHighestLevel { get; set; }
        bool NormalizeQualifiers { get; set; }
        bool ShowBaselineCalculationPoints { get; set; }
        bool ShowBaselines { get; set; }
        bool ShowChromatogram { get; set; }
        bool ShowIstd { get; set; }
        void ShowPeakLabelsDialog();
        bool ShowQualifierAnnotations { get; set; }
        bool ShowQualifiers { get; set; }
        bool ShowSpectrum { get; set; }
        bool ShowUncertaintyBand { get; set; }
        bool CanShowDeconvolutedComponents { get; }
        bool ShowDeconvolutedComponents { get; set; }
        void ZeroPeak();
        void ShowPropertiesDialog();
        bool CanShowIntegrationSetupDialog { get; }
        void ShowIntegrationSetupDialog();
        bool CanRestoreIntegrationSetup { get; }
        void RestoreIntegrationSetup();
    }

    public interface ISampleDataPane : IPlotControlPane
    {
        bool AnchorChromatogram { get; set; }
        bool CanCreateNewTargetCompound { get; }
        bool CanCreateNewTargetQualifier { get; }
        void CreateNewTargetCompound();
        void CreateNewTargetQualifier();
        void ClearSpectrumPanes();
        bool HasSpectrumPanes { get; }
        short MaxNumVisibleRows { get; set; }
        bool CanSearchLibrary { get; }
        void SearchLibrary();
        bool CanFindCompounds { get; }
        void FindCompounds();
        bool CanExtractSpectrum { get; }
        void ExtractSpectrum();
        NormalizeType NormalizeType { get; set; }
        bool CanNormalizeEachX { get; }
        ISignalInfo[] GetAvailableSignals();
        ISignalInfo[] GetDisplayedSignals();
        Color GetSignalColor(ISignalInfo info);
        void DisplaySignal(ISignalInfo info);
        void HideSignal(ISignalInfo info);
        bool ShowTic { get; set; }
        bool ShowCurrentCompound { get; set; }
        bool OverlayTargetCompounds { get; set; }
        bool OverlayIstdCompounds { get; set; }
        void ShowPropertiesDialog();
    }

    public interface ISignalInfo
    {
        string DeviceName { get; }
        int OrdinalNumber { get; }
        string SignalName { get; }
        bool IsMS { get; }
    }

    public interface IMetricsPlot : IPlotControlPane
    {
        void Clear();
        void AddSeriesToActivePane(string column, Color color);
        void AddSeriesToActivePane(string column);
        bool IsPlottableColumn(string column);
    }

    public interface IEditMethodState
    {
        short CurrentLevelId { get; }
        bool CurrentObjectIsCalibration { get; }
        bool CurrentObjectIsSample { get; }
        bool CurrentObjectIsTargetCompound { get; }
        bool CurrentObjectIsTargetQualifier { get; }
        short CurrentTargetCompoundId { get; }
        short CurrentTargetQualifierId { get; }
        int[] GetTimeSegments();
        bool IsDirty { get; }
        string MethodFilePathName { get; }
        void NavigateCalibration(short compoundId, short levelId);
        void NavigateCompound(short compoundId);
        void NavigateQualifier(short compoundId, short qualifierId);
        IMethodValidationMessage[] ValidateMethod();
        IDataRow TargetCompoundRow { get; }
    }

    public interface IMethodValidationMessage
    {
        string ColumnName { get; }
        string TableName { get; }
        string Message { get; }
        bool IsError { get; }
        bool IsInfo { get; }
        bool IsWarning { get; }
        short[] GetRowId();
    }

    public interface IMainFrame
    {
        string[] GetToolbarIds();
        IToolbar GetToolbar(string id);
        void Layout(int pattern);
        void LoadLayout(Stream stream);
        void SaveLayout(Stream stream);
        void MaximizePane(string paneKey);
        void ResetLayout();
        void ShowHelpContents();
        void ShowHelpIndex();
        void ShowHelpSearch();
        void ShowHelpQuantitationDataSet();
        void ShowBatchPropertiesDialog();
        void ShowOptionsDialog();
        void ShowOutlierNavigator();
    }

    public interface IStatusBar
    {
        bool Visible { get; set; }
    }

    public interface IToolbarsManager
    {
        string[] GetToolbarIds(string paneKey);
        IToolbar GetToolbar(string paneKey, string id);
    }

    public interface IToolbar
    {
        string Id { get; }
        bool Visible { get; set; }
    }

    public interface IExplorerBarGroup
    {
        string Id { get; }
        bool Visible { get; set; }
    }

    public interface ICompoundsAtAGlance
    {
        event EventHandler WindowCreated;
        IToolbarsManager ToolbarsManager { get; }
        IToolbar GetToolbar(string paneId, string id);
        void Show();
        void Close();
        void ShowSetupGraphicsDialog();
        void SetupGraphics(string sampleFilter, string sampleOrder, string compoundFilter, string compoundOrder,
            string organizeRows, string overlay, string reviewMode, bool wraprows,
            bool? baselines, bool? fillpeaks, bool? normalize, bool? uncertainty);
        int NumPaneRowsPerPage { get; }
        int NumPaneColumnsPerPage { get; }
        void SetPaneDimension(int rows, int columns);
        bool HasData { get; }
        int ReviewItemCount { get; }
        int? CurrentReviewItemIndex { get; }
        bool HasPreviousReviewItem { get; }
        bool HasNextReviewItem { get; }
        void MovePreviousReviewItem();
        void MoveNextReviewItem();
        void MoveReviewItem(int index);
        string[] GetReviewItems();
        bool LinkXAxes { get; set; }
        bool LinkAllXAxes { get; set; }
        bool LinkYAxes { get; set; }
        bool LinkAllYAxes { get; set; }
        bool CanAutoScale { get; }
        void AutoScale();
        void AutoScaleAllPanes();
        bool CanCopy { get; }
        bool CanCopyPage { get; }
        void Copy();
        void CopyPage();
        bool ShowBaselines { get; set; }
        bool FillPeaks { get; set; }
        bool Normalize { get; set; }
        bool CanFitToCalibrationLevel { get; }
        void FitToCalibrationLevel(bool lowest);
        void FitToPeak();
        bool CanManualIntegrate { get; }
        void ManualIntegrate();
        bool CanNavigateBag { get; }
        void NavigateBag();
        void Print();
        void PrintPreview();
        void PageSetup();
        void ShowExceptionMessage(Exception ex);
        DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
        bool CanFreezePanes { get; }
        void FreezePanes();
        bool CanUnfreezePanes { get; }
        void UnfreezePanes();
        bool CanFreezeRows { get; }
        void FreezeRows();
        bool CanFreezeColumns { get; }
        void FreezeColumns();
        bool CanZeroPeakSelectedPanes { get; }
        void ZeroPeakSelectedPanes();
        void ShowPropertiesDialog();
        void ShowHelpContents();
        void ShowHelpIndex();
        void ShowHelpSearch();
        string OrganizeRows { get; }
        string Overlay { get; }
        string ReviewMode { get; }
        bool WrapRows { get; }
        bool Uncertainty { get; }
    }

    public interface ICompoundKey
    {
        string CompoundName { get; }
        bool HasTimeSegment { get; }
        int TimeSegment { get; }
        bool HasCompoundGroup { get; }
        string CompoundGroup { get; }
    }

    public interface ITimeSegmentFilter
    {
        CompoundFilterType FilterType { get; }
        int TimeSegment { get; }
    }

    public interface ICompoundGroupFilter
    {
        CompoundFilterType FilterType { get; }
        string CompoundGroup { get; }
    }

    public interface IISTDFilter
    {
        CompoundFilterType FilterType { get; }
        short ISTDCompoundId { get; }
        string ISTD { get; }
    }

    public interface ISelectRowsDialog
    {
        bool MethodTable { get; set; }
        string Table { get; set; }
        string Title { get; set; }
        string LabelText { get; set; }
        int HelpId { get; set; }
        string RowFilter { get; set; }
        string InitialSelectionCondition { get; set; }
        bool MultipleSelection { get; set; }
        void ClearColumns();
        void AddColumn(string columnName, string caption);
        void AddColumn(string columnName, string caption, string format);
        DialogResult ShowDialog();
        int SelectionCount { get; }
        IDataRow GetSelectedRow(int index);
    }

    public interface IShiftRetentionTimeDialog : ISelectRowsDialog
    {
        float AbsoluteShift { get; set; }
        float RelativeShift { get; set; }
    }

    public interface IAverageQualifierRatiosDialog : ISelectRowsDialog
    {
        bool IncludesCalibrations { get; set; }
        bool IncludesQCs { get; set; }
    }

    public interface IExportPlotParameters
    {
        string FilePath { get; set; }
        bool AllPanes { get; set; }
        PrintPlotFitType FitType { get; set; }
        float Zoom { get; set; }
        SizeF PageSize { get; set; }
        ImageFormat ImageFormat { get; set; }
    }

    public interface IBatchDataSet
    {
        IDataTable BatchTable { get; }
        IDataTable TargetCompoundTable { get; }
        IDataTable TargetQualifierTable { get; }
        IDataTable CalibrationTable { get; }
        IDataTable PeakTable { get; }
        IDataTable PeakQualifierTable { get; }
        string BatchState { get; }
    }

    public interface IMethodDataSet
    {
        IDataTable BatchTable { get; }
        IDataTable TargetCompoundTable { get; }
        IDataTable TargetQualifierTable { get; }
        IDataTable CalibrationTable { get; }
        IDataTable PeakTable { get; }
        IDataTable PeakQualifierTable { get; }
    }

    public interface IDataTable
    {
        string Name { get; }
        int Count { get; }
        string[] GetColumnNames();
        IDataRow[] Select(string expression);
        IDataRow[] Select(string expression, string sort);
        IDataRow this[int index] { get; }
    }

    public interface IDataRow
    {
        bool IsNull(string column);
        object this[string column] { get; }
    }

    public interface ICompliance
    {
        bool IsInstalled { get; }
        string User { get; }
        bool HasPermission(string command);
        bool IsCommandReasonRequired(string command);
        bool IsUserValidationRequired(string command);
        void SetCommandReason(string reason);
        void ValidateUser(SecureString user, SecureString password);
        void ValidateUser(string user, string password);
    }

    public interface IOutlierDetector
    {
        IOutlier GetOutlier(OutlierColumns outlierType);
    }

    public interface IOutlier
    {
        OutlierCategories Category { get; }
        OutlierColumns Column { get; }
        string FlagColumn { get; }
        string ValueColumn { get; }
        OutlierTables Table { get; }
        string[] GetPrerequisiteColumns();
        IOutlierInfo GetOutlierInfo(IDataRow row);
    }

    public interface IOutlierInfo
    {
        bool IsOutlier { get; }
        string Flag { get; }
        object Value { get; }
    }

    public interface IReportTaskQueue
    {
        bool IsRunning { get; }
        void Run();
        void ShowQueueViewer();
    }

    public interface IAddIn
    {
        void Initialize(IUIState uiState);
        void Uninitialize(IUIState uiState);
    }

    /// <summary>Names the add-in type that an add-in assembly provides.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AddInAttribute : Attribute
    {
        public AddInAttribute(Type addInType) { AddInType = addInType; }
        public Type AddInType { get; private set; }
    }
}

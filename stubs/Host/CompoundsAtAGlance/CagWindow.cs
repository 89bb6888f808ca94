// Stand-in for the host application's compounds-at-a-glance window (CompoundsAtAGlance): a Form
// with a chromatogram control laid out in pages of panes, the setup-graphics context and the
// window's toolbars.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Controls2;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.CompoundsAtAGlance
{
    public enum OrganizeType { Sample, Compound }
    public enum OverlayType { None, Samples, Compounds }
    public enum ReviewModeType { Compound, Sample }

    public class ReviewItem
    {
        public ReviewItem(string displayText) { DisplayText = displayText; }
        public string DisplayText { get; private set; }
    }

    public class SetupGraphicsContext
    {
        private readonly List<ReviewItem> m_items = new List<ReviewItem>();

        public int ReviewItemCount { get { return m_items.Count; } }
        public int? CurrentReviewItemIndex { get; set; }
        public ReviewItem[] GetReviewItems() { return m_items.ToArray(); }
        internal List<ReviewItem> Items { get { return m_items; } }
        public bool ShowBaselines { get; set; }
        public bool FillPeaks { get; set; }
        public bool Normalize { get; set; }
        public OrganizeType Organize { get; set; }
        public OverlayType Overlay { get; set; }
        public ReviewModeType ReviewMode { get; set; }
        public bool WrapMode { get; set; }
        public bool ShowUncertainBands { get; set; }
    }

    public class ChromatogramControl : Control
    {
        private readonly SetupGraphicsContext m_context;

        public ChromatogramControl(SetupGraphicsContext context)
        {
            m_context = context;
            NumRowsPerPage = 2;
            NumColumnsPerPage = 2;
        }

        public int NumRowsPerPage { get; private set; }
        public int NumColumnsPerPage { get; private set; }
        public void SetDimension(int rows, int columns, bool refresh) { NumRowsPerPage = rows; NumColumnsPerPage = columns; }
        public bool LinkXAxes { get; set; }
        public bool LinkAllXAxes { get; set; }
        public bool LinkYAxes { get; set; }
        public bool LinkAllYAxes { get; set; }
        public bool HasData { get { return m_context.ReviewItemCount > 0; } }
        public bool HasPreviousReviewItem { get { return false; } }
        public bool HasNextReviewItem { get { return false; } }
        public void MovePreviousReviewItem() { }
        public void MoveNextReviewItem() { }
        public void MoveReviewItem(int index) { }
        public bool CanNavigateBag { get { return false; } }
        public void NavigateBag() { }
        public bool CanAutoScale { get { return HasData; } }
        public void AutoScale() { HostLog.Write("Cag.AutoScale"); }
        public void AutoScaleAllPanes() { HostLog.Write("Cag.AutoScaleAllPanes"); }
        public bool CanCopyPane { get { return HasData; } }
        public bool CanCopyPage { get { return HasData; } }
        public void CopySelectedPane() { HostLog.Write("Cag.CopySelectedPane"); }
        public void CopyPage() { HostLog.Write("Cag.CopyPage"); }
        public bool CanManualIntegrate { get { return false; } }
        public void ManualIntegrate() { HostLog.Write("Cag.ManualIntegrate"); }
        public void FitToPeak() { HostLog.Write("Cag.FitToPeak"); }
        public bool CanFitToCalibrationLevels { get { return HasData; } }
        public void FitToCalibrationLevel(bool lowest) { HostLog.Write("Cag.FitToCalibrationLevel " + (lowest ? "lowest" : "highest")); }
        public bool CanZeroPeakSelectedPanes { get { return HasData; } }
        public void ZeroPeakSelectedPanes() { HostLog.Write("Cag.ZeroPeakSelectedPanes"); }
        public bool CanFreezePanes { get { return HasData; } }
        public void FreezePanes() { }
        public bool CanUnfreezePanes { get { return false; } }
        public void UnfreezePanes() { }
        public bool CanFreezeRows { get { return HasData; } }
        public void FreezeRows() { }
        public bool CanFreezeColumns { get { return HasData; } }
        public void FreezeColumns() { }
        public void NormalizeChanged() { Invalidate(); }
        public IPropertyPage[] CreatePropertyPages() { return new IPropertyPage[0]; }

        public void SetupGraphicsByParameters(string sampleFilter, string sampleOrder, string compoundFilter,
            string compoundOrder, string organizeRows, string overlay, string reviewMode, bool wraprows,
            bool? baselines, bool? fillpeaks, bool? normalize, bool? uncertainty)
        {
        }
    }

    public class CagWindow : Form
    {
        private readonly SetupGraphicsContext m_context = new SetupGraphicsContext();
        private readonly ChromatogramControl m_chromatogramControl;
        private readonly ToolbarsManagerBase m_toolbarsManager = new ToolbarsManagerBase();

        public CagWindow()
        {
            Text = "Compounds at a Glance";
            Size = new Size(800, 600);
            m_chromatogramControl = new ChromatogramControl(m_context) { Dock = DockStyle.Fill };
            Controls.Add(m_chromatogramControl);
            m_toolbarsManager.Add("Main", "Standard");
        }

        public void Initialize(DataNavigator navigator, IUIState uiState)
        {
        }

        public ChromatogramControl ChromatogramControl { get { return m_chromatogramControl; } }
        public SetupGraphicsContext SetupGraphicsContext { get { return m_context; } }
        public ToolbarsManagerBase ToolbarsManager { get { return m_toolbarsManager; } }
        public IToolbar GetToolbar(string paneId, string id) { return m_toolbarsManager.GetToolbar(paneId, id); }
        public void ShowSetupGraphicsDialog() { HostLog.Write("Cag.ShowSetupGraphicsDialog"); }
        public void ShowHelpContents() { HostLog.Write("Cag.Help.Contents"); }
        public void ShowHelpIndex() { HostLog.Write("Cag.Help.Index"); }
        public void ShowHelpSearch() { HostLog.Write("Cag.Help.Search"); }
    }

    public class PresetLayout
    {
        public string SampleFilter { get; set; }
        public string SampleOrder { get; set; }
        public string CompoundFilter { get; set; }
        public string CompoundOrder { get; set; }
        public string OrganizeRows { get; set; }
        public string Overlay { get; set; }
        public string ReviewMode { get; set; }
        public bool WrapRows { get; set; }
        public bool? Baselines { get; set; }
        public bool? FillPeaks { get; set; }
        public bool? Normalize { get; set; }
        public bool? UncertaintyBand { get; set; }
    }

    public class CagSettingsSection
    {
        /// <summary>The layout applied when a window is first shown; none unless configured.</summary>
        public PresetLayout DefaultLayout { get; set; }
    }

    public static class Config
    {
        private static readonly CagSettingsSection s_section = new CagSettingsSection();
        public static CagSettingsSection SettingsSection { get { return s_section; } }
    }

    public class PrintDoc : PlotPrintDocument
    {
        public PrintDoc(ChromatogramControl control, PrinterSettings printerSettings, PlotPageSettings pageSettings)
            : base(control, printerSettings, pageSettings)
        {
        }
    }
}

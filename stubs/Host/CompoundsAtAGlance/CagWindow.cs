// Stand-in for the host application's compounds-at-a-glance window (CompoundsAtAGlance): a Form
// with a chromatogram control laid out in pages of panes, the setup-graphics context with its review
// items (taken from the open batch), the window's toolbars, its settings section and print document.
// The chromatograms themselves are not drawn; screen actions are logged.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.ApplicationCommand;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Controls2;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.CompoundsAtAGlance
{
    public enum OrganizeType { Sample, Compound }
    public enum OverlayType { None, Samples, Compounds }
    public enum ReviewModeType { Compound, Sample }
    /// <summary>All samples, or those of one sample type.</summary>
    public enum SampleFilterType { All, Sample, Calibration, QC, Blank }
    public enum SampleOrderType { Batch, SampleName, SampleType }
    /// <summary>All compounds, the target compounds only, or the ISTDs only.</summary>
    public enum TargetFilterType { All, Targets, ISTDs }

    /// <summary>A compound key (compound review) or a sample (sample review).</summary>
    public class ReviewItem
    {
        internal ReviewItem(string displayText, CompoundKey compoundKey, short sampleId)
        {
            DisplayText = displayText;
            CompoundKey = compoundKey;
            SampleId = sampleId;
        }

        public string DisplayText { get; private set; }
        internal CompoundKey CompoundKey { get; private set; }
        internal short SampleId { get; private set; }
    }

    public class SetupGraphicsContext
    {
        private readonly List<ReviewItem> m_items = new List<ReviewItem>();

        public int ReviewItemCount { get { return m_items.Count; } }
        public int? CurrentReviewItemIndex { get; set; }
        public ReviewItem[] GetReviewItems() { return m_items.ToArray(); }
        internal List<ReviewItem> Items { get { return m_items; } }
        internal DataNavigator Navigator { get; set; }
        public bool ShowBaselines { get; set; }
        public bool FillPeaks { get; set; }
        public bool Normalize { get; set; }
        public OrganizeType Organize { get; set; }
        public OverlayType Overlay { get; set; }
        public ReviewModeType ReviewMode { get; set; }
        public bool WrapMode { get; set; }
        public bool ShowUncertainBands { get; set; }
        public SampleFilterType SampleFilter { get; set; }
        public SampleOrderType SampleOrder { get; set; }
        public TargetFilterType CompoundFilter { get; set; }
        public CompoundKeySortType CompoundOrder { get; set; }

        /// <summary>
        /// Takes the review items from the navigator's batch: one per compound key that the
        /// navigator's filters pass, or one per sample, as the review mode names, then filtered and
        /// ordered as set up. The first item becomes the current one.
        /// </summary>
        internal void LoadItems()
        {
            m_items.Clear();
            if (ReviewMode == ReviewModeType.Sample)
            {
                IEnumerable<QuantitationDataSet.BatchRow> samples = Navigator.Samples
                    .Where(r => (SampleFilter == SampleFilterType.All
                        || !r.IsSampleTypeNull() && r.SampleType == SampleFilter.ToString()))
                    .OrderBy(r => SampleOrder == SampleOrderType.SampleName ? r["SampleName"] as string
                        : SampleOrder == SampleOrderType.SampleType ? r["SampleType"] as string : null, StringComparer.Ordinal)
                    .ThenBy(r => r.SampleID);
                foreach (QuantitationDataSet.BatchRow row in samples)
                    m_items.Add(new ReviewItem(row["SampleName"] as string, null, row.SampleID));
            }
            else
            {
                List<QuantitationDataSet.TargetCompoundRow> rows = Navigator.Compounds.ToList();
                IEnumerable<QuantitationDataSet.TargetCompoundRow> firsts = Navigator.GetFilteredCompoundKeys()
                    .Select(k => rows.First(r => k.Equals(new CompoundKey(r))))
                    .Where(r => CompoundFilter == TargetFilterType.All
                        || (!r.IsISTDFlagNull() && r.ISTDFlag) == (CompoundFilter == TargetFilterType.ISTDs));
                foreach (QuantitationDataSet.TargetCompoundRow row in DataNavigator.Sort(firsts, CompoundOrder))
                {
                    CompoundKey key = new CompoundKey(row);
                    m_items.Add(new ReviewItem(key.ToString(), key, 0));
                }
            }
            CurrentReviewItemIndex = m_items.Count == 0 ? (int?)null : 0;
        }
    }

    public class ChromatogramControl : Control
    {
        private readonly SetupGraphicsContext m_context;
        private bool m_rowsFrozen;
        private bool m_columnsFrozen;

        public ChromatogramControl(SetupGraphicsContext context)
        {
            m_context = context;
            Name = "CompoundsAtAGlance";
            NumRowsPerPage = 2;
            NumColumnsPerPage = 2;
        }

        public int NumRowsPerPage { get; private set; }
        public int NumColumnsPerPage { get; private set; }

        public void SetDimension(int rows, int columns, bool refresh)
        {
            NumRowsPerPage = rows;
            NumColumnsPerPage = columns;
            if (refresh)
                Invalidate();
        }

        public bool LinkXAxes { get; set; }
        public bool LinkAllXAxes { get; set; }
        public bool LinkYAxes { get; set; }
        public bool LinkAllYAxes { get; set; }
        public bool HasData { get { return m_context.ReviewItemCount > 0; } }
        public bool HasPreviousReviewItem { get { return m_context.CurrentReviewItemIndex > 0; } }
        public bool HasNextReviewItem { get { return m_context.CurrentReviewItemIndex < m_context.ReviewItemCount - 1; } }
        public void MovePreviousReviewItem() { MoveReviewItem(m_context.CurrentReviewItemIndex.GetValueOrDefault() - 1); }
        public void MoveNextReviewItem() { MoveReviewItem(m_context.CurrentReviewItemIndex.GetValueOrDefault() + 1); }

        /// <summary>An index outside the review items is ignored.</summary>
        public void MoveReviewItem(int index)
        {
            if (index >= 0 && index < m_context.ReviewItemCount)
            {
                m_context.CurrentReviewItemIndex = index;
                Invalidate();
            }
        }

        public bool CanNavigateBag { get { return m_context.CurrentReviewItemIndex != null; } }

        /// <summary>Moves the host's navigator to the current review item: its compound or its sample.</summary>
        public void NavigateBag()
        {
            if (!CanNavigateBag)
                return;
            ReviewItem item = m_context.Items[m_context.CurrentReviewItemIndex.Value];
            if (item.CompoundKey != null)
                m_context.Navigator.CompoundKey = item.CompoundKey;
            else
                m_context.Navigator.NavigateSample(item.SampleId);
        }

        public bool CanAutoScale { get { return HasData; } }
        public void AutoScale() { HostLog.Write("Cag.AutoScale"); }
        public void AutoScaleAllPanes() { HostLog.Write("Cag.AutoScaleAllPanes"); }
        public bool CanCopyPane { get { return HasData; } }
        public bool CanCopyPage { get { return HasData; } }
        public void CopySelectedPane() { HostLog.Write("Cag.CopySelectedPane"); }
        public void CopyPage() { HostLog.Write("Cag.CopyPage"); }
        public bool CanManualIntegrate { get { return HasData; } }
        public void ManualIntegrate() { HostLog.Write("Cag.ManualIntegrate"); }
        public void FitToPeak() { HostLog.Write("Cag.FitToPeak"); }
        public bool CanFitToCalibrationLevels { get { return HasData; } }
        public void FitToCalibrationLevel(bool lowest) { HostLog.Write("Cag.FitToCalibrationLevel " + (lowest ? "lowest" : "highest")); }
        public bool CanZeroPeakSelectedPanes { get { return HasData; } }
        public void ZeroPeakSelectedPanes() { HostLog.Write("Cag.ZeroPeakSelectedPanes"); }

        /// <summary>Freezing panes freezes both the rows and the columns of panes.</summary>
        public bool CanFreezePanes { get { return HasData; } }
        public void FreezePanes() { m_rowsFrozen = m_columnsFrozen = true; }
        public bool CanUnfreezePanes { get { return m_rowsFrozen || m_columnsFrozen; } }
        public void UnfreezePanes() { m_rowsFrozen = m_columnsFrozen = false; }
        public bool CanFreezeRows { get { return HasData; } }
        public void FreezeRows() { m_rowsFrozen = true; }
        public bool CanFreezeColumns { get { return HasData; } }
        public void FreezeColumns() { m_columnsFrozen = true; }
        public void NormalizeChanged() { Invalidate(); }
        public IPropertyPage[] CreatePropertyPages() { return new IPropertyPage[0]; }

        /// <summary>
        /// Sets the graphics up from option names (enum member names); a null name or flag keeps
        /// the current setting. Every name is checked before anything changes: an unknown one
        /// throws ApplicationCommandException. The review items are then taken again.
        /// </summary>
        public void SetupGraphicsByParameters(string sampleFilter, string sampleOrder, string compoundFilter,
            string compoundOrder, string organizeRows, string overlay, string reviewMode, bool wraprows,
            bool? baselines, bool? fillpeaks, bool? normalize, bool? uncertainty)
        {
            SampleFilterType sf = Parse("sample filter", sampleFilter, m_context.SampleFilter);
            SampleOrderType so = Parse("sample order", sampleOrder, m_context.SampleOrder);
            TargetFilterType cf = Parse("compound filter", compoundFilter, m_context.CompoundFilter);
            CompoundKeySortType co = Parse("compound order", compoundOrder, m_context.CompoundOrder);
            OrganizeType org = Parse("organize rows", organizeRows, m_context.Organize);
            OverlayType ov = Parse("overlay", overlay, m_context.Overlay);
            ReviewModeType rm = Parse("review mode", reviewMode, m_context.ReviewMode);
            m_context.SampleFilter = sf;
            m_context.SampleOrder = so;
            m_context.CompoundFilter = cf;
            m_context.CompoundOrder = co;
            m_context.Organize = org;
            m_context.Overlay = ov;
            m_context.ReviewMode = rm;
            m_context.WrapMode = wraprows;
            m_context.ShowBaselines = baselines ?? m_context.ShowBaselines;
            m_context.FillPeaks = fillpeaks ?? m_context.FillPeaks;
            m_context.Normalize = normalize ?? m_context.Normalize;
            m_context.ShowUncertainBands = uncertainty ?? m_context.ShowUncertainBands;
            m_context.LoadItems();
            Invalidate();
        }

        private static T Parse<T>(string option, string name, T current) where T : struct
        {
            if (name == null)
                return current;
            T value;
            if (!Enum.TryParse(name, out value) || !Enum.IsDefined(typeof(T), value))
                throw new ApplicationCommandException("Unknown " + option + ": '" + name + "'");
            return value;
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

        /// <summary>Takes the review items from the navigator's batch, and again whenever a batch is opened.</summary>
        public void Initialize(DataNavigator navigator, IUIState uiState)
        {
            m_context.Navigator = navigator;
            navigator.PresentationState.BatchFileOpened += BatchFileOpened;
            m_context.LoadItems();
        }

        private void BatchFileOpened(object sender, EventArgs e)
        {
            m_context.LoadItems();
            m_chromatogramControl.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_context.Navigator != null)
                m_context.Navigator.PresentationState.BatchFileOpened -= BatchFileOpened;
            base.Dispose(disposing);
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

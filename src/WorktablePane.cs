/*
 * Exposes the main form's worktable through the IWorktablePane scripting interface by forwarding
 * each member to one of two places. Sample navigation, sample type and group display, view mode,
 * outlier settings, fill-down and auto review go to the Worktable, while compound navigation and
 * the compound, time segment, compound group, ISTD and sort settings go through DataNavigator.
 * Values read from DataNavigator are wrapped in fresh interface objects on the way out. Values
 * written back are unwrapped or rebuilt as info objects. Outlier flag and filter changes are each
 * bracketed by BeginEdit and EndEdit on the worktable's FlagFilterManager.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.AnalysisForm;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.FlagAndFilter;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls {
    /// <summary>
    /// Implementation of the quantitative software's Worktable pane for the quantitative software's
    /// Command, Control Protocol and Data Model.
    /// </summary>
    internal sealed class WorktablePane : GridPaneBase, IWorktablePane {
        /// <summary>
        /// Passes the fixed name "WorktablePane" to the base pane together with the shared UI
        /// state.
        /// </summary>
        internal WorktablePane(UIState uiState)
            : base(uiState, "WorktablePane") {
        }
        #region Properties

        /// <summary>
        /// Re-read from UIState.MainForm on every access rather than cached, so each call reaches
        /// whatever worktable the main form holds at that moment.
        /// </summary>
        private Worktable Worktable {
            get { return UIState.MainForm.WorktablePane; }
        }

        /// <summary>
        /// Supplies the base pane with the worktable's grid, so grid operations inherited from
        /// GridPaneBase act on this table.
        /// </summary>
        protected override GridControlBase GridControl {
            get { return Worktable.GridControl; }
        }

        bool IWorktablePane.CanStartAutoReview {
            get { return Worktable.CanStartAutoReview; }
        }

        bool IWorktablePane.DisplayAllSampleTypes {
            get {
                return Worktable.DisplayAllSampleTypes;
            }
            set {
                Worktable.DisplayAllSampleTypes = value;
            }
        }

        /// <summary>
        /// Reads straight from the manager, but writes go through an edit bracket like FlagOutliers
        /// and OutlierFilterType.
        /// </summary>
        bool IWorktablePane.FilterOutliers {
            get {
                return Worktable.FlagFilterManager.Filter;
            }
            set {
                // The manager is fetched once into fMgr so BeginEdit, the assignment and EndEdit
                // all act on the same instance even though Worktable is re-read on each access.
                FlagFilterManager fMgr = Worktable.FlagFilterManager;
                fMgr.BeginEdit();
                fMgr.Filter = value;
                fMgr.EndEdit();
            }
        }

        bool IWorktablePane.FlagOutliers {
            get {
                return Worktable.FlagFilterManager.Flag;
            }
            set {
                FlagFilterManager fMgr = Worktable.FlagFilterManager;
                fMgr.BeginEdit();
                fMgr.Flag = value;
                fMgr.EndEdit();
             }
        }

        /// <summary>
        /// FlatTableMode, HorizontalNestedTableMode and VerticalNestedTableMode all compare against
        /// the one TableViewMode value, so at most one of them reads true.
        /// </summary>
        bool IWorktablePane.FlatTableMode {
            get {
                return TableViewMode.FlatTable == Worktable.TableViewMode;
            }
            set {
                // Setting false does nothing; to leave flat mode a caller sets one of the other
                // two mode properties to true.
                if (value)
                {
                    // The using block disposes the wait cursor even if switching the view mode
                    // throws.
                    using (new ShowWaitCursor())
                    {
                        Worktable.TableViewMode = TableViewMode.FlatTable;
                    }
                }
            }
        }

        bool IWorktablePane.GetDisplaySampleType(string type) {
            return Worktable.GetDisplaySampleType(type);
        }

        /// <summary>
        /// Compound navigation goes through DataNavigator, whereas the sample navigation members
        /// below go to the Worktable.
        /// </summary>
        bool IWorktablePane.HasNextCompound {
            get { return DataNavigator.HasNextCompoundKey(); }
        }

        bool IWorktablePane.HasNextSample {
            get { return Worktable.HasNextSample; }
        }

        bool IWorktablePane.HasPreviousCompound {
            get { return DataNavigator.HasPreviousCompoundKey(); }
        }

        bool IWorktablePane.HasPreviousSample {
            get { return Worktable.HasPrevSample; }
        }

        bool IWorktablePane.HorizontalNestedTableMode {
            get {
                return TableViewMode.HorizontalNestedTable == Worktable.TableViewMode;
            }
            set {
                if (value)
                {
                    using (new ShowWaitCursor())
                    {
                        Worktable.TableViewMode = TableViewMode.HorizontalNestedTable;
                    }
                }
            }
        }

        bool IWorktablePane.LockSampleColumns {
            get {
                return Worktable.LockSampleColumns;
            }
            set {
                Worktable.LockSampleColumns = value;
            }
        }

        void IWorktablePane.NextCompound() {
            DataNavigator.GoToNextCompoundKey();
        }

        void IWorktablePane.NextSample() {
            Worktable.NextSample();
        }

        OutlierFilterType IWorktablePane.OutlierFilterType {
            get {
                return Worktable.FlagFilterManager.FilterType;
            }
            set {
                FlagFilterManager fMgr = Worktable.FlagFilterManager;
                fMgr.BeginEdit();
                fMgr.FilterType = value;
                fMgr.EndEdit();
            }
        }

        void IWorktablePane.PreviousCompound() {
            DataNavigator.GoToPreviousCompoundKey();
        }

        void IWorktablePane.PreviousSample() {
            Worktable.PrevSample();
        }

        void IWorktablePane.SetDisplaySampleType(string type, bool display) {
            this.Worktable.SetDisplaySampleType(type, display);
        }

        void IWorktablePane.ShowSelectOutliersDialog() {
            Worktable.ShowSelectOutliersDialog();
        }

        bool IWorktablePane.SingleCompoundMode {
            get {
                return Worktable.SingleCompoundMode;
            }
            set {
                Worktable.SingleCompoundMode = value;
            }
        }

        /// <summary>
        /// The flag is passed through unchanged; CanStartAutoReview is exposed separately and is
        /// not checked here.
        /// </summary>
        void IWorktablePane.StartAutoReview(bool reviewCompounds) {
            Worktable.StartAutoReview(reviewCompounds);
        }

        bool IWorktablePane.VerticalNestedTableMode {
            get {
                return TableViewMode.VerticalNestedTable == Worktable.TableViewMode;
            }
            set {
                if (value)
                {
                    using (new ShowWaitCursor())
                    {
                        Worktable.TableViewMode = TableViewMode.VerticalNestedTable;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the compound keys that pass the current filters.
        /// </summary>
        ICompoundKey[] IWorktablePane.GetFilteredCompoundKeys()
        {
            // A null result from DataNavigator yields an empty array, never null.
            var compoundKeys = DataNavigator.GetFilteredCompoundKeys();
            var filteredCmpdKeyList = new List<ICompoundKey>();
            if (compoundKeys != null)
            {
                // Each key is wrapped in a new CompoundKey, so a caller gets a new array of
                // wrappers on every call.
                for (int i = 0; i < compoundKeys.Length; i++)
                   filteredCmpdKeyList.Add(new CompoundKey(compoundKeys[i]));
            }
            return filteredCmpdKeyList.ToArray();

        }

        /// <summary>
        /// Gets or sets the current compound.
        /// </summary>
        ICompoundKey IWorktablePane.CompoundKey
        {
            get
            {
                // Every read builds a new wrapper, so two reads of the current compound are never
                // the same object.
                return new CompoundKey(DataNavigator.CompoundKey);
            }
            set
            {
                // Only CompoundKey instances are accepted; null or any other ICompoundKey
                // implementation is ignored without error and leaves the current compound
                // unchanged.
                var cmpdKey = value as CompoundKey;
                if (cmpdKey != null)
                {
                    DataNavigator.CompoundKey = cmpdKey._CompoundKey;
                }

            }
        }

        /// <summary>
        /// Gets or sets the time segment filter.
        /// </summary>
        ITimeSegmentFilter IWorktablePane.TimeSegmentFilter
        {
            get
            {
                return new TimeSegmentFilter(DataNavigator.TimeSegmentFilter);
            }
            set
            {
                // value must not be null; a new TimeSegmentFilterInfo is built from its FilterType
                // and TimeSegment.
                DataNavigator.TimeSegmentFilter = new TimeSegmentFilterInfo(value.FilterType, value.TimeSegment);
            }
        }

        /// <summary>
        /// Gets the list of time segment filters.
        /// </summary>
        ITimeSegmentFilter[] IWorktablePane.GetTimeSegmentFilters()
        {
            var filterInfos = DataNavigator.GetTimeSegmentFilters();
            var tsFilterList = new List<TimeSegmentFilter>();
            // After the DataNavigator entries, a final entry built with FilterType 0 and segment
            // -1 is always appended, even when filterInfos is null. For example, two filters from
            // DataNavigator give three entries, and none gives one.
            if (filterInfos != null)
            {
                for (int i = 0; i < filterInfos.Length; i++)
                    tsFilterList.Add(new TimeSegmentFilter(filterInfos[i]));
            }
            // add support for selecting all 
            tsFilterList.Add(new TimeSegmentFilter(new TimeSegmentFilterInfo(0, -1)));
            return tsFilterList.ToArray();
        }

        /// <summary>
        /// Gets or sets the compound group filter.
        /// </summary>
        ICompoundGroupFilter IWorktablePane.CompoundGroupFilter
        {
            get
            {
                return new CompoundGroupFilter(DataNavigator.CompoundGroupFilter);
            }
            set
            {
                // value must not be null; the info object is rebuilt from its FilterType and
                // CompoundGroup.
                DataNavigator.CompoundGroupFilter = new CompoundGroupFilterInfo(value.FilterType, value.CompoundGroup);
            }
        }

        /// <summary>
        /// Gets the list of compound group filters.
        /// </summary>
        ICompoundGroupFilter[] IWorktablePane.GetCompoundGroupFilters()
        {
            var filterInfos = DataNavigator.GetCompoundGroupFilters();
            var cmpdGroupFilterList = new List<CompoundGroupFilter>();
            // As with time segments, a trailing entry with FilterType 0 and a null group is always
            // appended, so the array has at least one element.
            if (filterInfos != null)
            {
                for (int i = 0; i < filterInfos.Length; i++)
                    cmpdGroupFilterList.Add(new CompoundGroupFilter(filterInfos[i]));
            }
            // add support for selecting all 
            cmpdGroupFilterList.Add(new CompoundGroupFilter(new CompoundGroupFilterInfo(0, (string)null)));
            return cmpdGroupFilterList.ToArray();
        }

        /// <summary>
        /// Gets the list of ISTD filters.
        /// </summary>
        IISTDFilter[] IWorktablePane.GetISTDFilters()
        {
            var filterInfos = DataNavigator.GetISTDFilters();
            var istdFilterList = new List<ISTDFilter>();
            // The appended last entry here uses FilterType 0, compound id -1 and a null ISTD name,
            // and is added even when DataNavigator returns null.
            if (filterInfos != null)
            {
                for (int i = 0; i < filterInfos.Length; i++)
                    istdFilterList.Add(new ISTDFilter(filterInfos[i]));
            }
            // add support for selecting all 
            istdFilterList.Add(new ISTDFilter(new ISTDFilterInfo(0, (short)-1, (string)null)));
            return istdFilterList.ToArray();
        }

        /// <summary>
        /// Gets or sets the ISTD filter.
        /// </summary>
        IISTDFilter IWorktablePane.ISTDFilter
        {
            get
            {
                return  new ISTDFilter(DataNavigator.ISTDFilter);
            }
            set
            {
                // value must not be null; all three of its properties feed the new ISTDFilterInfo.
                DataNavigator.ISTDFilter = new ISTDFilterInfo(value.FilterType, 
                                                              value.ISTDCompoundId, 
                                                              value.ISTD);
            }
        }

        /// <summary>
        /// Gets or sets the current arrange by mode (from worktable).
        /// </summary>
        string IWorktablePane.ArrangeCompoundsBy
        {
            get
            {
                // Returns the enum member's name, which the setter can parse back.
                return DataNavigator.CompoundKeySortType.ToString();
            }
            set
            {
                // Enum.Parse with this overload is case-sensitive, throws ArgumentNullException on
                // null and ArgumentException on an unknown name, and also accepts numeric strings.
                CompoundKeySortType kind = (CompoundKeySortType)Enum.Parse(typeof(CompoundKeySortType), value);
                DataNavigator.CompoundKeySortType = kind;
            }
        }
       
        /// <summary>
        /// Sample group display members mirror the sample type members above and forward directly
        /// to the worktable.
        /// </summary>
        bool IWorktablePane.DisplayAllSampleGroups
        {
            get
            {
                return Worktable.DisplayAllSampleGroups;
            }
            set
            {
                Worktable.DisplayAllSampleGroups = value;
            }
        }

        bool IWorktablePane.GetDisplaySampleGroup(string group)
        {
            return Worktable.GetDisplaySampleGroup(group);
        }

        void IWorktablePane.SetDisplaySampleGroup(string group, bool display)
        {
            Worktable.SetDisplaySampleGroup(group, display);
        }

        /// <summary>
        /// Forwards to the worktable so that sample filter changes made through the setters above
        /// can be re-applied on request.
        /// </summary>
        void IWorktablePane.RefreshSampleFilter()
        {
            Worktable.RefreshSampleFilter();
        }


        /// <summary>
        /// Gets all currently displayed sample types 
        /// </summary>
        string[] IWorktablePane.GetDisplayedSampleTypes()
        {
            // The array comes straight from the worktable; nothing here copies or filters it.
            return Worktable.GetDisplayedSampleTypes();
        }

        /// <summary>
        /// Gets all currently displayed sample groups 
        /// </summary>
        string[] IWorktablePane.GetDisplayedSampleGroups()
        {
           return  Worktable.GetDisplayedSampleGroups();
        }

        /// <summary>
        /// Exposed so a caller can test before calling FillDown; FillDown below does not check it
        /// itself.
        /// </summary>
        bool IWorktablePane.CanFillDown
        {
            get { return Worktable.CanFillDown; }
        }

        void IWorktablePane.FillDown()
        {
            Worktable.FillDown();
        }

       
        #endregion
    }
}

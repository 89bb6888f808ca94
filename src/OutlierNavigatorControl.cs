/*
 * Builds a read-only grid listing each flagged outlier in the navigator's current batch, and moves
 * the navigator to the sample or compound of the row the user selects. Initialize must run before
 * any refresh: it stores the navigator and filter manager, creates the grid columns with saved
 * widths and captions, and binds the grid to a private DataTable. UpdateData clears that table,
 * groups the enabled filters by relation name, and runs them over batch rows, peaks and peak
 * qualifiers, adding one row per filter match through AddRow. StoreConfiguration writes the column
 * widths back to user settings, and Dispose calls it as well.
 */
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Configuration;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.FlagAndFilter;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils2;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable 1591

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    /// <summary>
    /// Outlier navigator control.
    /// </summary>
    public class OutlierNavigatorControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The data navigator.
        /// </summary>
        private DataNavigator m_navigator;

        /// <summary>
        /// Supplies the filters that each refresh applies; it is set by Initialize and read only by
        /// _UpdateData.
        /// </summary>
        private FlagFilterManager m_flagFilterManager;

        /// <summary>
        /// Backing table for the grid, with one row per filter match; each refresh clears and
        /// refills it, and its schema is fixed once by InitTable.
        /// </summary>
        private DataTable m_table;

        #region ctor/dtor

        /// <summary>
        /// Constructor.
        /// </summary>
        public OutlierNavigatorControl()
        {
            InitializeComponent();
            // The table and its schema are built here, so Initialize can bind the grid to it right
            // away.
            m_table = new DataTable();
            InitTable(m_table);
        }

        /// <summary>
        /// Defines the backing table's columns. The two id columns are Int16, matching the (Int16)
        /// casts in the selection handler; they stay in the table even though the grid hides them,
        /// because navigation needs them.
        /// </summary>
        private static void InitTable(DataTable table)
        {
            table.Columns.Add("SampleId", typeof(Int16));
            table.Columns.Add("CompoundId", typeof(Int16));
            table.Columns.Add("SampleName", typeof(string));
            table.Columns.Add("SampleGroup", typeof(string));
            table.Columns.Add("CompoundName", typeof(string));
            table.Columns.Add("Transition", typeof(string));
            table.Columns.Add("RetentionTime", typeof(double));
            table.Columns.Add("CompoundGroup", typeof(string));
            table.Columns.Add("Message", typeof(string));
        }

        /// <summary>
        /// Reads an integer user setting under a fixed section and a key prefix for this control;
        /// callers pass the column's current width as defaultValue.
        /// </summary>
        private static int GetConfiguration(string name, int defaultValue)
        {
            return UIConfiguration.GetUserValue("UI", "UIScriptIFImpls.OutlierNavigatorControl", name, defaultValue);
        }

        /// <summary>
        /// Writes under the same section and prefix that GetConfiguration reads, so widths saved
        /// here are picked up by the next Initialize.
        /// </summary>
        private static void SetConfiguration(string name, int value)
        {
            UIConfiguration.SetUserValue("UI", "UIScriptIFImpls.OutlierNavigatorControl", name, value);
        }

        /// <summary>
        /// Builds the grid's nine columns in a fixed order: sample columns, then compound columns,
        /// then Message. The grid is bound to the table only after all of them exist.
        /// </summary>
        internal void Initialize(
            DataNavigator navigator,
            FlagFilterManager flagFilterManager)
        {
            // Detaches the table while columns are built; it is rebound once all columns have been
            // added.
            m_dataGridView.DataSource = null;
            
            m_navigator = navigator;
            m_flagFilterManager = flagFilterManager;

            // The instrument type selects column captions and number formats, so the same column
            // can read differently per instrument.
            InstrumentType type = navigator.PresentationState.InstrumentType;
            QuantitationDataSet data = navigator.PresentationState.Context.BatchDataSet;

            // Sample-level columns, captioned from the Batch worktable settings; the two id
            // columns are hidden further down.
            string[] columns = new string[] { "SampleID", "CompoundID", "SampleName", "SampleGroup" };
            foreach (string column in columns)
            {
                DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn();
                c.Name = column;
                c.DataPropertyName = c.Name;
                // Each column's own default width is the fallback when no width has been saved for
                // "ColumnWidth.<name>".
                c.Width = GetConfiguration("ColumnWidth." + c.Name, c.Width);
                c.HeaderText = WorktableConfiguration.GetColumnCaption("Batch", column, type);
                m_dataGridView.Columns.Add(c);
            }

            // Compound-level columns. Their data type is read from the batch TargetCompound table,
            // so a double column such as RetentionTime is right-aligned and given the instrument's
            // number format.
            columns = new string[] { "CompoundName", "Transition", "RetentionTime", "CompoundGroup" };
            foreach (string column in columns)
            {
                DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn();
                c.Name = column;
                c.DataPropertyName = c.Name;
                c.Width = GetConfiguration("ColumnWidth." + c.Name, c.Width);
                c.HeaderText = WorktableConfiguration.GetColumnCaption("Batch", column, type);
                Type columnType = data.TargetCompound.Columns[column].DataType;
                if (typeof(double) == columnType)
                {
                    c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    c.DefaultCellStyle.Format = NumberFormats.GetColumnNumberFormat(type, column);
                }
                m_dataGridView.Columns.Add(c);
            }

            // The Message column takes its caption from resources instead of the worktable
            // settings, and it gets no number format.
            DataGridViewTextBoxColumn messageColumn = new DataGridViewTextBoxColumn();
            messageColumn.Name = "Message";
            messageColumn.DataPropertyName = "Message";
            messageColumn.HeaderText = Properties.Resources.Column_Message;
            messageColumn.Width = GetConfiguration("ColumnWidth." + messageColumn.Name, messageColumn.Width);
            m_dataGridView.Columns.Add(messageColumn);

            // The id columns are hidden but still bound, so the selection handler can read them
            // from the selected row.
            m_dataGridView.Columns["SampleID"].Visible = false;
            m_dataGridView.Columns["CompoundID"].Visible = false;
            m_dataGridView.DataSource = m_table;
        }

        /// <summary>
        /// Saves the width of every grid column, hidden id columns included, under the same
        /// "ColumnWidth.&lt;name&gt;" keys that Initialize reads.
        /// </summary>
        internal void StoreConfiguration()
        {
            foreach (DataGridViewColumn c in m_dataGridView.Columns)
            {
                SetConfiguration("ColumnWidth." + c.Name, c.Width);
            }
        }

        /// <summary>
        /// Refresh entry point; shows a wait cursor on this control while _UpdateData runs.
        /// </summary>
        internal void UpdateData()
        {
            using (new WaitCursor(this))
            {
                _UpdateData();
            }
        }

        private void _UpdateData()
        {
            // Removes all rows first, so repeated refreshes do not pile up duplicates.
            m_table.Clear();

            int count = m_flagFilterManager.Count;

            // Groups enabled filters by RelationName, keeping manager order inside each list. For
            // example, two enabled peak filters and one enabled batch filter give two keys:
            // "FK_TargetCompound_Peak" with two filters and "Batch" with one. Disabled filters are
            // left out entirely.
            Dictionary<string, List<IFlagFilter>> dictionary = new Dictionary<string, List<IFlagFilter>>();
            for (int i = 0; i != count; ++i)
            {
                IFlagFilter filter = m_flagFilterManager[i];
                if (filter.Enabled)
                {
                    string relationName = filter.RelationName;
                    if (!dictionary.ContainsKey(relationName))
                    {
                        dictionary.Add(relationName, new List<IFlagFilter>());
                    }
                    dictionary[relationName].Add(filter);
                }
            }

            // Only these three relation names are looked up; filters grouped under any other name
            // are never run.
            bool containsBatchFilter = dictionary.ContainsKey("Batch");
            bool containsPeakFilter = dictionary.ContainsKey("FK_TargetCompound_Peak");
            bool containsPeakQualifierFilter = dictionary.ContainsKey("FK_TargetQualifier_PeakQualifier");

            // Match takes both colors by ref; their values are not used when building rows.
            Color foregroundColor = Color.Empty;
            Color backgroundColor = Color.Empty;

            QuantitationDataSet data = m_navigator.PresentationState.Context.QuantitationDataSet;
            short batchId = m_navigator.BatchId;

            // count is reused as the loop bound for each table in turn.
            count = data.Batch.Count;
            // Each Batch row in the navigator's current batch is one sample; rows from other
            // batches are skipped.
            for (int i = 0; i != count; ++i)
            {
                QuantitationDataSet.BatchRow sample = data.Batch[i];
                if (sample.BatchID != batchId)
                {
                    continue;
                }

                if (containsBatchFilter)
                {
                    foreach (IFlagFilter filter in dictionary["Batch"])
                    {
                        // Each matching filter adds its own row, so a sample that matches two
                        // batch filters appears twice. These rows carry no compound, which leaves
                        // CompoundID null.
                        if (filter.Match(sample, OutlierFilterType.Positive, ref backgroundColor, ref foregroundColor))
                        {
                            AddRow(m_table, sample, null, filter.GetMessage(sample));
                        }
                    }
                }
            }

            count = data.TargetCompound.Count;
            for (int i = 0; i != count; ++i)
            {
                QuantitationDataSet.TargetCompoundRow compound = data.TargetCompound[i];
                if (compound.BatchID != batchId)
                {
                    continue;
                }
                // Compounds flagged as ISTD are not checked as entries of their own; their peaks
                // are checked through the compounds that reference them (see below).
                if (!compound.IsISTDFlagNull() && compound.ISTDFlag)
                {
                    continue;
                }

                if (containsPeakFilter)
                {
                    UpdatePeakData(compound, false, dictionary["FK_TargetCompound_Peak"]);
                }
                if (containsPeakQualifierFilter)
                {
                    UpdatePeakQualifierData(compound, false, dictionary["FK_TargetQualifier_PeakQualifier"]);
                }

                // When a compound names an ISTD, the ISTD's peak and qualifiers are checked too,
                // and matches are listed under the referencing compound. An ISTD shared by three
                // compounds can therefore give three rows for one match.
                if (!compound.IsISTDCompoundIDNull())
                {
                    if (containsPeakFilter)
                    {
                        UpdatePeakData(compound, true, dictionary["FK_TargetCompound_Peak"]);
                    }
                    if (containsPeakQualifierFilter)
                    {
                        UpdatePeakQualifierData(compound, true, dictionary["FK_TargetQualifier_PeakQualifier"]);
                    }
                }
            }
            

            // Rebinds the refilled table and repaints the grid.
            m_dataGridView.DataSource = m_table;
            m_dataGridView.Invalidate();
        }

        /// <summary>
        /// Finds one peak: the compound's primary hit or, when istd is true, the primary hit of its
        /// ISTD compound in the same batch and sample. If any step of the lookup finds a null key
        /// or no row, it returns without adding rows.
        /// </summary>
        private void UpdatePeakData(QuantitationDataSet.TargetCompoundRow compound, bool istd, IEnumerable<IFlagFilter> filters)
        {
            QuantitationDataSet data = (QuantitationDataSet)compound.Table.DataSet;
            QuantitationDataSet.PeakRow peak;
            if (istd)
            {
                // Also covers a direct call with istd set for a compound that has no ISTD.
                if (compound.IsISTDCompoundIDNull())
                {
                    return;
                }
                QuantitationDataSet.TargetCompoundRow istdCompound = data.TargetCompound.FindByBatchIDSampleIDCompoundID(compound.BatchID, compound.SampleID, compound.ISTDCompoundID);
                if (null == istdCompound)
                {
                    return;
                }
                if (istdCompound.IsPrimaryHitPeakIDNull())
                {
                    return;
                }
                peak = data.Peak.FindByBatchIDSampleIDCompoundIDPeakID(istdCompound.BatchID, istdCompound.SampleID, istdCompound.CompoundID, istdCompound.PrimaryHitPeakID);
            }
            else
            {
                if (compound.IsPrimaryHitPeakIDNull())
                {
                    return;
                }
                peak = data.Peak.FindByBatchIDSampleIDCompoundIDPeakID(compound.BatchID, compound.SampleID, compound.CompoundID, compound.PrimaryHitPeakID);
            }
            if (null == peak)
            {
                return;
            }

            Color foregroundColor = Color.Empty;
            Color backgroundColor = Color.Empty;
            foreach (IFlagFilter filter in filters)
            {
                // Each matching filter adds a row labelled with the referencing compound and its
                // batch row, even when the peak belongs to the ISTD.
                if (filter.Match(peak, OutlierFilterType.Positive, ref foregroundColor, ref backgroundColor))
                {
                    AddRow(m_table, compound.BatchRowParent, compound, filter.GetMessage(peak));
                }
            }
        }

        /// <summary>
        /// Tests the peak qualifiers behind the target qualifiers of the compound or, when istd is
        /// true, of its ISTD compound in the same sample. Rows are always labelled with the
        /// compound passed in.
        /// </summary>
        private void UpdatePeakQualifierData(QuantitationDataSet.TargetCompoundRow compound, bool istd, IEnumerable<IFlagFilter> filters)
        {
            QuantitationDataSet data = (QuantitationDataSet)compound.Table.DataSet;
            QuantitationDataSet.TargetQualifierRow[] qualifiers;
            if (istd)
            {
                if (compound.IsISTDCompoundIDNull())
                {
                    return;
                }
                QuantitationDataSet.TargetCompoundRow istdCompound = data.TargetCompound.FindByBatchIDSampleIDCompoundID(compound.BatchID, compound.SampleID, compound.ISTDCompoundID);
                if (null == istdCompound)
                {
                    return;
                }
                qualifiers = istdCompound.GetTargetQualifierRows();
            }
            else
            {
                qualifiers = compound.GetTargetQualifierRows();
            }
            if (null == qualifiers)
            {
                return;
            }

            Color foregroundColor = Color.Empty;
            Color backgroundColor = Color.Empty;
            for (int i = 0; i != qualifiers.Length; ++i)
            {
                QuantitationDataSet.TargetQualifierRow qualifier = qualifiers[i];
                QuantitationDataSet.PeakQualifierRow[] peakQualifiers = qualifier.GetPeakQualifierRows();
                // A target qualifier with no peak-qualifier rows is skipped.
                if (null == peakQualifiers)
                {
                    continue;
                }
                if (0 == peakQualifiers.Length)
                {
                    continue;
                }
                // Only the first peak-qualifier row of each target qualifier is tested; any
                // further rows are ignored.
                QuantitationDataSet.PeakQualifierRow peakQualifier = peakQualifiers[0];
                foreach (IFlagFilter filter in filters)
                {
                    if (filter.Match(peakQualifier, OutlierFilterType.Positive, ref foregroundColor, ref backgroundColor))
                    {
                        AddRow(m_table, compound.BatchRowParent, compound, filter.GetMessage(peakQualifier));
                    }
                }
            }
        }

        /// <summary>
        /// Builds one grid row. The compound is null for sample-level rows, which leaves every
        /// compound column, CompoundID included, as DBNull. Any nullable source field is copied
        /// only when set, so empty source fields stay DBNull too.
        /// </summary>
        private static void AddRow(DataTable table, QuantitationDataSet.BatchRow sample, QuantitationDataSet.TargetCompoundRow compound, string message)
        {
            DataRow row = table.NewRow();
            row["SampleID"] = sample.SampleID;
            if (null != compound)
            {
                row["CompoundID"] = compound.CompoundID;
            }
            if (null != sample && !sample.IsSampleNameNull())
            {
                row["SampleName"] = sample.SampleName;
            }
            if (null != sample && !sample.IsSampleGroupNull())
            {
                row["SampleGroup"] = sample.SampleGroup;
            }
            if (null != compound && !compound.IsCompoundNameNull())
            {
                row["CompoundName"] = compound.CompoundName;
            }
            if (null != compound && !compound.IsTransitionNull())
            {
                row["Transition"] = compound.Transition;
            }
            if (null != compound && !compound.IsRetentionTimeNull())
            {
                row["RetentionTime"] = compound.RetentionTime;
            }
            if (null != compound && !compound.IsCompoundGroupNull())
            {
                row["CompoundGroup"] = compound.CompoundGroup;
            }

            // The message is always written, whichever level the row comes from.
            row["Message"] = message;

            table.Rows.Add(row);
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Because MultiSelect is off, only the first selected row matters. A row with a null
        /// CompoundID navigates to its sample. Otherwise the compound is looked up in the current
        /// batch, its key is assigned to the navigator, and then the navigator goes to its sample.
        /// </summary>
        private void DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // SelectionChanged can fire with nothing selected, for example while the grid is
            // rebound.
            if (0 == m_dataGridView.SelectedRows.Count)
            {
                return;
            }

            DataRowView drv = m_dataGridView.SelectedRows[0].DataBoundItem as DataRowView;
            if (null == drv)
            {
                return;
            }

            DataRow row = drv.Row;
            if (null == row)
            {
                return;
            }

            // A null CompoundID marks a row added by a batch-level filter.
            if (row.IsNull("CompoundID"))
            {
                m_navigator.NavigateSample((Int16)row["SampleID"]);
            }
            else
            {
                QuantitationDataSet data = m_navigator.PresentationState.Context.BatchDataSet;

                QuantitationDataSet.TargetCompoundRow compound = data.TargetCompound.FindByBatchIDSampleIDCompoundID(
                    m_navigator.BatchId,
                    (Int16)row["SampleID"],
                    (Int16)row["CompoundID"]);

                // If the compound can no longer be found in the batch data, nothing is navigated.
                if (null != compound)
                {
                    m_navigator.CompoundKey = new UIUtils.CompoundKey(compound);
                    m_navigator.NavigateSample(compound.SampleID);
                }
            }
        }
        #endregion

        #region Component designer code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Disposing also saves the column widths, so they persist even when the control is
            // torn down without its dialog's closing step.
            if (disposing)
            {
                StoreConfiguration();
            }
            base.Dispose(disposing);
        }

        #region Private fields

        private System.ComponentModel.IContainer components = null;
        private DataGridView m_dataGridView;

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Sets the grid to read-only, single, full-row selection with reorderable columns, and
        /// wires the selection handler that drives navigation.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlierNavigatorControl));
            this.m_dataGridView = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // m_dataGridView
            // 
            this.m_dataGridView.AllowUserToAddRows = false;
            this.m_dataGridView.AllowUserToDeleteRows = false;
            this.m_dataGridView.AllowUserToOrderColumns = true;
            this.m_dataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this.m_dataGridView, "m_dataGridView");
            this.m_dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dataGridView.MultiSelect = false;
            this.m_dataGridView.Name = "m_dataGridView";
            this.m_dataGridView.ReadOnly = true;
            this.m_dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dataGridView.SelectionChanged += new System.EventHandler(this.DataGridView_SelectionChanged);
            // 
            // OutlierNavigatorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_dataGridView);
            this.Name = "OutlierNavigatorControl";
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}

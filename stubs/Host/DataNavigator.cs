// Stand-in for the host application's data navigator: the current batch, sample and compound, and
// the compound keys of the open batch with their filters and sort order.
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public class DataNavigator
    {
        private CompoundKey m_compoundKey;

        public DataNavigator(PresentationState presentationState)
        {
            PresentationState = presentationState;
            ClearFilters();
            presentationState.BatchFileOpened += delegate { ClearFilters(); NavigateFirst(); };
        }

        private void ClearFilters()
        {
            TimeSegmentFilter = new TimeSegmentFilterInfo(CompoundFilterType.All, -1);
            CompoundGroupFilter = new CompoundGroupFilterInfo(CompoundFilterType.All, null);
            ISTDFilter = new ISTDFilterInfo(CompoundFilterType.All, -1, null);
        }

        public PresentationState PresentationState { get; private set; }

        /// <summary>Raised after a move to another sample or compound.</summary>
        public event EventHandler Navigated;

        private void RaiseNavigated() { if (Navigated != null) Navigated(this, EventArgs.Empty); }
        public short BatchId { get { return PresentationState.BatchId; } }
        public short SampleId { get; private set; }
        public short CompoundId { get; private set; }

        public TimeSegmentFilterInfo TimeSegmentFilter { get; set; }
        public CompoundGroupFilterInfo CompoundGroupFilter { get; set; }
        public ISTDFilterInfo ISTDFilter { get; set; }
        public CompoundKeySortType CompoundKeySortType { get; set; }

        private QuantitationDataSet Data { get { return PresentationState.Context.BatchDataSet; } }

        /// <summary>The samples of the open batch, in batch order.</summary>
        internal IEnumerable<QuantitationDataSet.BatchRow> Samples
        {
            get
            {
                short batchId = BatchId;
                return Data.Batch.Rows.Cast<QuantitationDataSet.BatchRow>().Where(r => r.BatchID == batchId);
            }
        }

        /// <summary>The target compound rows of the open batch.</summary>
        internal IEnumerable<QuantitationDataSet.TargetCompoundRow> Compounds
        {
            get
            {
                short batchId = BatchId;
                return Data.TargetCompound.Rows.Cast<QuantitationDataSet.TargetCompoundRow>().Where(r => r.BatchID == batchId);
            }
        }

        private QuantitationDataSet.TargetCompoundRow CurrentCompoundRow
        {
            get { return Data.TargetCompound.FindByBatchIDSampleIDCompoundID(BatchId, SampleId, CompoundId); }
        }

        /// <summary>The current compound; setting it moves to that compound in the current sample.</summary>
        public CompoundKey CompoundKey
        {
            get { return m_compoundKey; }
            set
            {
                m_compoundKey = value;
                QuantitationDataSet.TargetCompoundRow row = FindCompound(SampleId, value);
                if (row != null)
                    CompoundId = row.CompoundID;
                RaiseNavigated();
            }
        }

        private QuantitationDataSet.TargetCompoundRow FindCompound(short sampleId, CompoundKey key)
        {
            if (key == null) return null;
            return Compounds.FirstOrDefault(r => r.SampleID == sampleId && key.Equals(new CompoundKey(r)));
        }

        /// <summary>Moves to a sample and, where the sample has it, to the current compound in it.</summary>
        public void NavigateSample(short sampleId)
        {
            SampleId = sampleId;
            QuantitationDataSet.TargetCompoundRow row = FindCompound(sampleId, m_compoundKey);
            if (row != null)
                CompoundId = row.CompoundID;
            RaiseNavigated();
        }

        public void NavigateCompound(short sampleId, short compoundId)
        {
            SampleId = sampleId;
            CompoundId = compoundId;
            QuantitationDataSet.TargetCompoundRow row = CurrentCompoundRow;
            if (row != null)
                m_compoundKey = new CompoundKey(row);
            RaiseNavigated();
        }

        /// <summary>Puts the navigator on the first sample of the batch and its first compound.</summary>
        private void NavigateFirst()
        {
            QuantitationDataSet.BatchRow sample = Samples.FirstOrDefault();
            m_compoundKey = null;
            SampleId = sample == null ? (short)-1 : sample.SampleID;
            CompoundId = -1;
            QuantitationDataSet.TargetCompoundRow compound = Compounds.FirstOrDefault(r => r.SampleID == SampleId);
            if (compound != null)
                NavigateCompound(SampleId, compound.CompoundID);
        }

        public bool IsSampleValid { get { return Data.Batch.FindByBatchIDSampleID(BatchId, SampleId) != null; } }
        public bool IsCompoundValid { get { return CurrentCompoundRow != null; } }

        /// <summary>The ISTD row of the current compound in the current sample, or null.</summary>
        public QuantitationDataSet.TargetCompoundRow CurrentIstdRow
        {
            get
            {
                QuantitationDataSet.TargetCompoundRow row = CurrentCompoundRow;
                if (row == null || row.IsISTDCompoundIDNull())
                    return null;
                return Data.TargetCompound.FindByBatchIDSampleIDCompoundID(row.BatchID, row.SampleID, row.ISTDCompoundID);
            }
        }

        public bool HasIstd { get { return CurrentIstdRow != null; } }

        /// <summary>One key per distinct compound name, time segment and group, filtered and sorted.</summary>
        public CompoundKey[] GetFilteredCompoundKeys()
        {
            List<QuantitationDataSet.TargetCompoundRow> firsts = new List<QuantitationDataSet.TargetCompoundRow>();
            HashSet<CompoundKey> seen = new HashSet<CompoundKey>();
            foreach (QuantitationDataSet.TargetCompoundRow row in Compounds)
            {
                if (seen.Add(new CompoundKey(row)) && Passes(row))
                    firsts.Add(row);
            }
            return Sort(firsts, CompoundKeySortType).Select(r => new CompoundKey(r)).ToArray();
        }

        /// <summary>Orders compound rows by name, by retention time (rows without one last) or by compound id.</summary>
        internal static IEnumerable<QuantitationDataSet.TargetCompoundRow> Sort(
            IEnumerable<QuantitationDataSet.TargetCompoundRow> rows, CompoundKeySortType sortType)
        {
            switch (sortType)
            {
                case CompoundKeySortType.CompoundName:
                    return rows.OrderBy(r => new CompoundKey(r));
                case CompoundKeySortType.RetentionTime:
                    return rows.OrderBy(r => r.IsRetentionTimeNull() ? double.MaxValue : r.RetentionTime);
                default:
                    return rows.OrderBy(r => r.CompoundID);
            }
        }

        private bool Passes(QuantitationDataSet.TargetCompoundRow row)
        {
            if (TimeSegmentFilter.Type == CompoundFilterType.Specified
                && (row.IsTimeSegmentNull() || row.TimeSegment != TimeSegmentFilter.TimeSegment))
                return false;
            if (CompoundGroupFilter.Type == CompoundFilterType.Specified
                && (row.IsCompoundGroupNull() || row.CompoundGroup != CompoundGroupFilter.CompoundGroup))
                return false;
            if (ISTDFilter.Type == CompoundFilterType.Specified && row.CompoundID != ISTDFilter.CompoundId
                && (row.IsISTDCompoundIDNull() || row.ISTDCompoundID != ISTDFilter.CompoundId))
                return false;
            return true;
        }

        private int CurrentKeyIndex(CompoundKey[] keys)
        {
            return m_compoundKey == null ? -1 : Array.IndexOf(keys, m_compoundKey);
        }

        public bool HasNextCompoundKey()
        {
            CompoundKey[] keys = GetFilteredCompoundKeys();
            return CurrentKeyIndex(keys) < keys.Length - 1;
        }

        public bool HasPreviousCompoundKey()
        {
            return CurrentKeyIndex(GetFilteredCompoundKeys()) > 0;
        }

        public void GoToNextCompoundKey()
        {
            CompoundKey[] keys = GetFilteredCompoundKeys();
            int i = CurrentKeyIndex(keys);
            if (i < keys.Length - 1)
                CompoundKey = keys[i + 1];
        }

        public void GoToPreviousCompoundKey()
        {
            CompoundKey[] keys = GetFilteredCompoundKeys();
            int i = CurrentKeyIndex(keys);
            if (i > 0)
                CompoundKey = keys[i - 1];
        }

        public TimeSegmentFilterInfo[] GetTimeSegmentFilters()
        {
            return Compounds.Where(r => !r.IsTimeSegmentNull()).Select(r => r.TimeSegment).Distinct().OrderBy(t => t)
                .Select(t => new TimeSegmentFilterInfo(CompoundFilterType.Specified, t)).ToArray();
        }

        public CompoundGroupFilterInfo[] GetCompoundGroupFilters()
        {
            return Compounds.Where(r => !r.IsCompoundGroupNull()).Select(r => r.CompoundGroup).Distinct().OrderBy(g => g, StringComparer.Ordinal)
                .Select(g => new CompoundGroupFilterInfo(CompoundFilterType.Specified, g)).ToArray();
        }

        public ISTDFilterInfo[] GetISTDFilters()
        {
            return Compounds.Where(r => !r.IsISTDFlagNull() && r.ISTDFlag)
                .Select(r => new ISTDFilterInfo(CompoundFilterType.Specified, r.CompoundID, r.IsCompoundNameNull() ? null : r.CompoundName))
                .Distinct().OrderBy(f => f.CompoundId).ToArray();
        }
    }
}

// Stand-in for the host application's compound keys and compound filters (UIUtils).
using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils
{
    /// <summary>All = no filtering; Specified = only the value the filter names.</summary>
    public enum CompoundFilterType { All, Specified }

    public enum CompoundKeySortType { CompoundOrder, CompoundName, RetentionTime }

    /// <summary>Names one compound across the samples of a batch.</summary>
    public sealed class CompoundKey : IComparable<CompoundKey>, IEquatable<CompoundKey>
    {
        public CompoundKey(string compoundName, int? timeSegment, string compoundGroup)
        {
            CompoundName = compoundName;
            TimeSegment = timeSegment;
            CompoundGroup = compoundGroup;
        }

        public CompoundKey(QuantitationDataSet.TargetCompoundRow row)
            : this(row.IsCompoundNameNull() ? null : row.CompoundName,
                   row.IsTimeSegmentNull() ? (int?)null : row.TimeSegment,
                   row.IsCompoundGroupNull() ? null : row.CompoundGroup)
        {
        }

        public string CompoundName { get; private set; }
        public int? TimeSegment { get; private set; }
        public string CompoundGroup { get; private set; }

        public bool Equals(CompoundKey other)
        {
            return other != null && CompoundName == other.CompoundName && TimeSegment == other.TimeSegment
                && CompoundGroup == other.CompoundGroup;
        }

        public override bool Equals(object obj) { return Equals(obj as CompoundKey); }

        public override int GetHashCode()
        {
            return (CompoundName ?? "").GetHashCode() ^ (TimeSegment ?? -1) * 397 ^ (CompoundGroup ?? "").GetHashCode();
        }

        public int CompareTo(CompoundKey other)
        {
            if (other == null) return 1;
            int c = string.CompareOrdinal(CompoundName, other.CompoundName);
            if (c == 0) c = Nullable.Compare(TimeSegment, other.TimeSegment);
            if (c == 0) c = string.CompareOrdinal(CompoundGroup, other.CompoundGroup);
            return c;
        }

        public override string ToString()
        {
            string text = CompoundName;
            if (TimeSegment != null) text += " [" + TimeSegment + "]";
            if (CompoundGroup != null) text += " (" + CompoundGroup + ")";
            return text;
        }
    }

    public sealed class TimeSegmentFilterInfo
    {
        public TimeSegmentFilterInfo(CompoundFilterType type, int timeSegment)
        {
            Type = type;
            TimeSegment = timeSegment;
        }

        public CompoundFilterType Type { get; private set; }
        public int TimeSegment { get; private set; }

        public override bool Equals(object obj)
        {
            TimeSegmentFilterInfo other = obj as TimeSegmentFilterInfo;
            return other != null && Type == other.Type && TimeSegment == other.TimeSegment;
        }

        public override int GetHashCode() { return (int)Type * 397 ^ TimeSegment; }
        public override string ToString() { return Type == CompoundFilterType.All ? "All Time Segments" : "Time Segment " + TimeSegment; }
    }

    public sealed class CompoundGroupFilterInfo
    {
        public CompoundGroupFilterInfo(CompoundFilterType type, string compoundGroup)
        {
            Type = type;
            CompoundGroup = compoundGroup;
        }

        public CompoundFilterType Type { get; private set; }
        public string CompoundGroup { get; private set; }

        public override bool Equals(object obj)
        {
            CompoundGroupFilterInfo other = obj as CompoundGroupFilterInfo;
            return other != null && Type == other.Type && CompoundGroup == other.CompoundGroup;
        }

        public override int GetHashCode() { return (int)Type * 397 ^ (CompoundGroup ?? "").GetHashCode(); }
        public override string ToString() { return Type == CompoundFilterType.All ? "All Compound Groups" : CompoundGroup; }
    }

    public sealed class ISTDFilterInfo
    {
        public ISTDFilterInfo(CompoundFilterType type, short compoundId, string compoundName)
        {
            Type = type;
            CompoundId = compoundId;
            CompoundName = compoundName;
        }

        public CompoundFilterType Type { get; private set; }
        public short CompoundId { get; private set; }
        public string CompoundName { get; private set; }

        public override bool Equals(object obj)
        {
            ISTDFilterInfo other = obj as ISTDFilterInfo;
            return other != null && Type == other.Type && CompoundId == other.CompoundId && CompoundName == other.CompoundName;
        }

        public override int GetHashCode() { return (int)Type * 397 ^ CompoundId; }
        public override string ToString() { return Type == CompoundFilterType.All ? "All ISTDs" : CompoundName; }
    }
}

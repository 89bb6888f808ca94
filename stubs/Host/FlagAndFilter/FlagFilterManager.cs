// Stand-in for the host application's outlier flags and filters of the worktable (FlagAndFilter):
// one flag filter per outlier flag column of the batch data set.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.FlagAndFilter
{
    /// <summary>Positive: rows that are outliers; Negative: rows that are not.</summary>
    public enum OutlierFilterType { Positive, Negative }

    public interface IFlagFilter
    {
        bool Enabled { get; set; }
        /// <summary>"Batch" for sample rows, else the relation that leads to the flagged rows.</summary>
        string RelationName { get; }
        bool Match(DataRow row, OutlierFilterType type, ref Color backColor, ref Color foreColor);
        string GetMessage(DataRow row);
    }

    public class FlagFilterManager
    {
        private readonly List<IFlagFilter> m_filters = new List<IFlagFilter>();
        private int m_editLevel;

        public FlagFilterManager(QuantitationDataSet dataSet)
        {
            foreach (IOutlier outlier in OutlierDetector.GetInstance(dataSet).GetOutliers())
                m_filters.Add(new FlagFilter(outlier));
        }

        public bool Flag { get; set; }
        public bool Filter { get; set; }
        public OutlierFilterType FilterType { get; set; }
        public int Count { get { return m_filters.Count; } }
        public IFlagFilter this[int index] { get { return m_filters[index]; } }

        /// <summary>Changes made between BeginEdit and EndEdit take effect together at EndEdit.</summary>
        public void BeginEdit() { m_editLevel++; }

        public void EndEdit()
        {
            if (--m_editLevel == 0 && Changed != null)
                Changed(this, EventArgs.Empty);
        }

        public event EventHandler Changed;

        private sealed class FlagFilter : IFlagFilter
        {
            private readonly IOutlier m_outlier;

            internal FlagFilter(IOutlier outlier)
            {
                m_outlier = outlier;
                Enabled = true;
            }

            public bool Enabled { get; set; }

            public string RelationName
            {
                get
                {
                    switch (m_outlier.Table)
                    {
                        case OutlierTables.Peak: return "FK_TargetCompound_Peak";
                        case OutlierTables.PeakQualifier: return "FK_TargetQualifier_PeakQualifier";
                        default: return "Batch";
                    }
                }
            }

            public bool Match(DataRow row, OutlierFilterType type, ref Color backColor, ref Color foreColor)
            {
                bool outlier = m_outlier.GetOutlierInfo(row, m_outlier.OutlierColumn).IsOutlier;
                if (outlier)
                {
                    backColor = Color.Yellow;
                    foreColor = Color.Red;
                }
                return outlier == (type == OutlierFilterType.Positive);
            }

            public string GetMessage(DataRow row)
            {
                OutlierInfo info = m_outlier.GetOutlierInfo(row, m_outlier.OutlierColumn);
                return m_outlier.OutlierColumn + ": " + info.Flag;
            }
        }
    }
}

// Stand-in for the host application's outlier definitions: which flag and value column of the batch
// data set marks each kind of outlier, and the outlier information of a row.
using System;
using System.Collections.Generic;
using System.Data;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public interface IOutlier
    {
        OutlierCategories Category { get; }
        OutlierColumns OutlierType { get; }
        string OutlierColumn { get; }
        string OutlierValueColumn { get; }
        OutlierTables Table { get; }
        string[] GetPrerequisiteColumns();
        OutlierInfo GetOutlierInfo(DataRow row, string column);
    }

    /// <summary>The outlier state of one row: the flag that its flag column holds and the value.</summary>
    public class OutlierInfo
    {
        public OutlierInfo(string flag, object value)
        {
            Flag = flag;
            Value = value;
        }

        public string Flag { get; private set; }
        public object Value { get; private set; }
        public bool IsOutlier { get { return !string.IsNullOrEmpty(Flag); } }
    }

    public class OutlierDetector
    {
        private static readonly Outlier[] s_definitions =
        {
            new Outlier(OutlierColumns.SampleAmount, OutlierCategories.Sample, OutlierTables.Batch, "OutlierSampleAmount", "SampleAmount"),
            new Outlier(OutlierColumns.RetentionTime, OutlierCategories.Compound, OutlierTables.Peak, "OutlierRetentionTime", "RetentionTime"),
            new Outlier(OutlierColumns.QualifierResponseRatio, OutlierCategories.Qualifier, OutlierTables.PeakQualifier, "OutlierQualifierResponseRatio", "QualifierResponseRatio"),
        };

        private readonly List<IOutlier> m_outliers = new List<IOutlier>();

        private OutlierDetector(QuantitationDataSet dataSet)
        {
            foreach (Outlier outlier in s_definitions)
            {
                DataTable table = dataSet.Tables[outlier.Table.ToString()];
                if (table != null && table.Columns.Contains(outlier.OutlierColumn))
                    m_outliers.Add(outlier);
            }
        }

        /// <summary>The outlier definitions that the flag columns of this data set support.</summary>
        public static OutlierDetector GetInstance(QuantitationDataSet dataSet)
        {
            return new OutlierDetector(dataSet);
        }

        public IOutlier[] GetOutliers() { return m_outliers.ToArray(); }

        public IOutlier GetOutlierByType(OutlierColumns type)
        {
            return m_outliers.Find(o => o.OutlierType == type);
        }

        private sealed class Outlier : IOutlier
        {
            internal Outlier(OutlierColumns type, OutlierCategories category, OutlierTables table, string flagColumn, string valueColumn)
            {
                OutlierType = type;
                Category = category;
                Table = table;
                OutlierColumn = flagColumn;
                OutlierValueColumn = valueColumn;
            }

            public OutlierCategories Category { get; private set; }
            public OutlierColumns OutlierType { get; private set; }
            public string OutlierColumn { get; private set; }
            public string OutlierValueColumn { get; private set; }
            public OutlierTables Table { get; private set; }
            public string[] GetPrerequisiteColumns() { return new[] { OutlierValueColumn }; }

            /// <summary>The row's flag and value; a row of another table holds neither.</summary>
            public OutlierInfo GetOutlierInfo(DataRow row, string column)
            {
                DataColumnCollection columns = row.Table.Columns;
                string flag = !columns.Contains(column) || row.IsNull(column) ? null : row[column].ToString();
                object value = !columns.Contains(OutlierValueColumn) || row.IsNull(OutlierValueColumn) ? null : row[OutlierValueColumn];
                return new OutlierInfo(flag, value);
            }
        }
    }
}

/*
 * Tests the outlier detector on the example batch. It checks how GetOutlier describes each outlier
 * type: its column, category, table, flag column, value column and prerequisites, and that a type
 * the batch does not define gives null. It also checks how GetOutlierInfo reads the flag and value
 * from flagged rows, from unflagged rows and from a row that is not a batch row.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Xunit;

[Collection("Host")]
public class OutlierTests
{
    private readonly HostFixture m_host;

    public OutlierTests(HostFixture host)
    {
        m_host = host;
    }

    /// <summary>
    /// A row that does not come from the batch tables. Every column reads "High" and is never null,
    /// yet GetOutlierInfo must still return null for it.
    /// </summary>
    private sealed class OtherRow : IDataRow
    {
        public bool IsNull(string column) { return false; }
        public object this[string column] { get { return "High"; } }
    }

    [Fact]
    public void GetOutlierDescribesEachTypeTheBatchDefines()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            // Each tuple holds the outlier column, its category, its table and the base name. The
            // flag column is "Outlier" plus that name, and the value column is the name itself.
            var cases = new[]
            {
                Tuple.Create(OutlierColumns.SampleAmount, OutlierCategories.Sample, OutlierTables.Batch, "SampleAmount"),
                Tuple.Create(OutlierColumns.RetentionTime, OutlierCategories.Compound, OutlierTables.Peak, "RetentionTime"),
                Tuple.Create(OutlierColumns.QualifierResponseRatio, OutlierCategories.Qualifier, OutlierTables.PeakQualifier, "QualifierResponseRatio"),
            };
            foreach (var c in cases)
            {
                IOutlier outlier = m_host.Script.OutlierDetector.GetOutlier(c.Item1);
                Assert.Equal(c.Item1, outlier.Column);
                Assert.Equal(c.Item2, outlier.Category);
                Assert.Equal(c.Item3, outlier.Table);
                Assert.Equal("Outlier" + c.Item4, outlier.FlagColumn);
                Assert.Equal(c.Item4, outlier.ValueColumn);
                Assert.Contains(c.Item4, outlier.GetPrerequisiteColumns());
            }
            // The example batch defines no calibration accuracy outlier, so the lookup returns
            // null.
            Assert.Null(m_host.Script.OutlierDetector.GetOutlier(OutlierColumns.CalibrationAccuracy));
        });
    }

    [Fact]
    public void GetOutlierInfoReadsTheFlagAndValueOfTheSelectedRow()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            IBatchDataSet data = m_host.Script.BatchDataSet;
            IOutlierDetector detector = m_host.Script.OutlierDetector;
            var flagged = new[]
            {
                Tuple.Create(OutlierColumns.SampleAmount, data.BatchTable, "SampleID=2", 1.0),
                Tuple.Create(OutlierColumns.RetentionTime, data.PeakTable, "SampleID=3 AND CompoundID=1", 2.34),
                Tuple.Create(OutlierColumns.QualifierResponseRatio, data.PeakQualifierTable, "SampleID=3 AND CompoundID=2", 0.7),
            };
            foreach (var c in flagged)
            {
                // Takes the first row the filter selects from that outlier's own table; each
                // expected value is that row's stored value.
                IOutlierInfo info = detector.GetOutlier(c.Item1).GetOutlierInfo(c.Item2.Select(c.Item3)[0]);
                Assert.True(info.IsOutlier);
                Assert.Equal("High", info.Flag);
                Assert.Equal(c.Item4, info.Value);
            }

            IOutlier retentionTime = detector.GetOutlier(OutlierColumns.RetentionTime);
            // For an unflagged peak, IsOutlier is false and Flag is null, but Value is still read
            // from the row.
            IOutlierInfo plain = retentionTime.GetOutlierInfo(data.PeakTable.Select("SampleID=1 AND CompoundID=1")[0]);
            Assert.False(plain.IsOutlier);
            Assert.Null(plain.Flag);
            Assert.Equal(2.32, plain.Value);
            Assert.Null(retentionTime.GetOutlierInfo(new OtherRow()));
        });
    }
}

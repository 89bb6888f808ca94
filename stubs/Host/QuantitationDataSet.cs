// Stand-in for the host application's typed batch data set: the tables, keys, relations and typed
// members that the script-interface layer reads. Batch and method files are this data set's XML.
using System;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public static class SchemaConsts
    {
        public const string BatchTableName = "Batch";
        public const string TargetCompoundTableName = "TargetCompound";
        public const string TargetQualifierTableName = "TargetQualifier";
        public const string CalibrationTableName = "Calibration";
        public const string PeakTableName = "Peak";
        public const string PeakQualifierTableName = "PeakQualifier";
        public const string CalibrationBatchID = "BatchID";
        public const string CalibrationSampleID = "SampleID";
    }

    public class QuantitationDataSet : DataSet
    {
        public QuantitationDataSet()
        {
            DataSetName = "QuantitationDataSet";
            Tables.Add(new BatchDataTable());
            Tables.Add(new TargetCompoundDataTable());
            Tables.Add(new TargetQualifierDataTable());
            Tables.Add(new CalibrationDataTable());
            Tables.Add(new PeakDataTable());
            Tables.Add(new PeakQualifierDataTable());
            Relate("FK_Batch_TargetCompound", Batch, TargetCompound, "BatchID", "SampleID");
            Relate("FK_TargetCompound_TargetQualifier", TargetCompound, TargetQualifier, "BatchID", "SampleID", "CompoundID");
            Relate("FK_TargetCompound_Calibration", TargetCompound, Calibration, "BatchID", "SampleID", "CompoundID");
            Relate("FK_TargetCompound_Peak", TargetCompound, Peak, "BatchID", "SampleID", "CompoundID");
            Relate("FK_TargetQualifier_PeakQualifier", TargetQualifier, PeakQualifier, "BatchID", "SampleID", "CompoundID", "QualifierID");
        }

        private void Relate(string name, DataTable parent, DataTable child, params string[] columns)
        {
            DataColumn[] p = Array.ConvertAll(columns, c => parent.Columns[c]);
            DataColumn[] c2 = Array.ConvertAll(columns, c => child.Columns[c]);
            Relations.Add(new DataRelation(name, p, c2, true));
        }

        public BatchDataTable Batch { get { return (BatchDataTable)Tables[SchemaConsts.BatchTableName]; } }
        public TargetCompoundDataTable TargetCompound { get { return (TargetCompoundDataTable)Tables[SchemaConsts.TargetCompoundTableName]; } }
        public TargetQualifierDataTable TargetQualifier { get { return (TargetQualifierDataTable)Tables[SchemaConsts.TargetQualifierTableName]; } }
        public CalibrationDataTable Calibration { get { return (CalibrationDataTable)Tables[SchemaConsts.CalibrationTableName]; } }
        public PeakDataTable Peak { get { return (PeakDataTable)Tables[SchemaConsts.PeakTableName]; } }
        public PeakQualifierDataTable PeakQualifier { get { return (PeakQualifierDataTable)Tables[SchemaConsts.PeakQualifierTableName]; } }

        /// <summary>Base of the typed tables: columns, primary key, typed indexer and count.</summary>
        public abstract class QuantTable<TRow> : DataTable where TRow : DataRow
        {
            protected QuantTable(string name, string[] keys, params object[] columns)
            {
                TableName = name;
                for (int i = 0; i < columns.Length; i += 2)
                    Columns.Add((string)columns[i], (Type)columns[i + 1]);
                PrimaryKey = Array.ConvertAll(keys, k => Columns[k]);
            }

            public int Count { get { return Rows.Count; } }
            public TRow this[int index] { get { return (TRow)Rows[index]; } }
            protected TRow FindByKey(params object[] key) { return (TRow)Rows.Find(key); }
            protected override Type GetRowType() { return typeof(TRow); }
        }

        public sealed class BatchDataTable : QuantTable<BatchRow>
        {
            public BatchDataTable()
                : base(SchemaConsts.BatchTableName, new[] { "BatchID", "SampleID" },
                    "BatchID", typeof(short), "SampleID", typeof(short), "SampleName", typeof(string),
                    "SampleType", typeof(string), "SampleGroup", typeof(string), "DataFileName", typeof(string),
                    "CalibrationReferenceSampleID", typeof(short),
                    "SampleAmount", typeof(double), "OutlierSampleAmount", typeof(string)) { }
            public BatchRow FindByBatchIDSampleID(short batchID, short sampleID) { return FindByKey(batchID, sampleID); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new BatchRow(builder); }
        }

        public sealed class TargetCompoundDataTable : QuantTable<TargetCompoundRow>
        {
            public TargetCompoundDataTable()
                : base(SchemaConsts.TargetCompoundTableName, new[] { "BatchID", "SampleID", "CompoundID" },
                    "BatchID", typeof(short), "SampleID", typeof(short), "CompoundID", typeof(short),
                    "CompoundName", typeof(string), "CompoundGroup", typeof(string), "TimeSegment", typeof(int),
                    "RetentionTime", typeof(double), "Transition", typeof(string), "ISTDFlag", typeof(bool),
                    "ISTDCompoundID", typeof(short), "PrimaryHitPeakID", typeof(short)) { }
            public TargetCompoundRow FindByBatchIDSampleIDCompoundID(short batchID, short sampleID, short compoundID)
            {
                return FindByKey(batchID, sampleID, compoundID);
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TargetCompoundRow(builder); }
        }

        public sealed class TargetQualifierDataTable : QuantTable<TargetQualifierRow>
        {
            public TargetQualifierDataTable()
                : base(SchemaConsts.TargetQualifierTableName, new[] { "BatchID", "SampleID", "CompoundID", "QualifierID" },
                    "BatchID", typeof(short), "SampleID", typeof(short), "CompoundID", typeof(short),
                    "QualifierID", typeof(short), "RelativeResponse", typeof(double)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TargetQualifierRow(builder); }
        }

        public sealed class CalibrationDataTable : QuantTable<CalibrationRow>
        {
            public CalibrationDataTable()
                : base(SchemaConsts.CalibrationTableName, new[] { "BatchID", "SampleID", "CompoundID", "LevelID" },
                    "BatchID", typeof(short), "SampleID", typeof(short), "CompoundID", typeof(short),
                    "LevelID", typeof(short), "CalibrationType", typeof(string),
                    "CalibrationSTDPathName", typeof(string), "LevelConcentration", typeof(double)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CalibrationRow(builder); }
        }

        public sealed class PeakDataTable : QuantTable<PeakRow>
        {
            public PeakDataTable()
                : base(SchemaConsts.PeakTableName, new[] { "BatchID", "SampleID", "CompoundID", "PeakID" },
                    "BatchID", typeof(short), "SampleID", typeof(short), "CompoundID", typeof(short),
                    "PeakID", typeof(short), "RetentionTime", typeof(double), "OutlierRetentionTime", typeof(string)) { }
            public PeakRow FindByBatchIDSampleIDCompoundIDPeakID(short batchID, short sampleID, short compoundID, short peakID)
            {
                return FindByKey(batchID, sampleID, compoundID, peakID);
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PeakRow(builder); }
        }

        public sealed class PeakQualifierDataTable : QuantTable<PeakQualifierRow>
        {
            public PeakQualifierDataTable()
                : base(SchemaConsts.PeakQualifierTableName, new[] { "BatchID", "SampleID", "CompoundID", "QualifierID", "PeakID" },
                    "BatchID", typeof(short), "SampleID", typeof(short), "CompoundID", typeof(short),
                    "QualifierID", typeof(short), "PeakID", typeof(short),
                    "QualifierResponseRatio", typeof(double), "OutlierQualifierResponseRatio", typeof(string)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PeakQualifierRow(builder); }
        }

        public class BatchRow : DataRow
        {
            internal BatchRow(DataRowBuilder builder) : base(builder) { }
            public short BatchID { get { return (short)this["BatchID"]; } set { this["BatchID"] = value; } }
            public short SampleID { get { return (short)this["SampleID"]; } set { this["SampleID"] = value; } }
            public string SampleName { get { return (string)this["SampleName"]; } set { this["SampleName"] = value; } }
            public string SampleType { get { return (string)this["SampleType"]; } set { this["SampleType"] = value; } }
            public string SampleGroup { get { return (string)this["SampleGroup"]; } set { this["SampleGroup"] = value; } }
            public string DataFileName { get { return (string)this["DataFileName"]; } set { this["DataFileName"] = value; } }
            public short CalibrationReferenceSampleID { get { return (short)this["CalibrationReferenceSampleID"]; } set { this["CalibrationReferenceSampleID"] = value; } }
            public bool IsSampleNameNull() { return IsNull("SampleName"); }
            public bool IsSampleTypeNull() { return IsNull("SampleType"); }
            public bool IsSampleGroupNull() { return IsNull("SampleGroup"); }
            public bool IsDataFileNameNull() { return IsNull("DataFileName"); }
            public bool IsCalibrationReferenceSampleIDNull() { return IsNull("CalibrationReferenceSampleID"); }
            public TargetCompoundRow[] GetTargetCompoundRows() { return (TargetCompoundRow[])GetChildRows("FK_Batch_TargetCompound"); }
        }

        public class TargetCompoundRow : DataRow
        {
            internal TargetCompoundRow(DataRowBuilder builder) : base(builder) { }
            public short BatchID { get { return (short)this["BatchID"]; } set { this["BatchID"] = value; } }
            public short SampleID { get { return (short)this["SampleID"]; } set { this["SampleID"] = value; } }
            public short CompoundID { get { return (short)this["CompoundID"]; } set { this["CompoundID"] = value; } }
            public string CompoundName { get { return (string)this["CompoundName"]; } set { this["CompoundName"] = value; } }
            public string CompoundGroup { get { return (string)this["CompoundGroup"]; } set { this["CompoundGroup"] = value; } }
            public int TimeSegment { get { return (int)this["TimeSegment"]; } set { this["TimeSegment"] = value; } }
            public double RetentionTime { get { return (double)this["RetentionTime"]; } set { this["RetentionTime"] = value; } }
            public string Transition { get { return (string)this["Transition"]; } set { this["Transition"] = value; } }
            public bool ISTDFlag { get { return (bool)this["ISTDFlag"]; } set { this["ISTDFlag"] = value; } }
            public short ISTDCompoundID { get { return (short)this["ISTDCompoundID"]; } set { this["ISTDCompoundID"] = value; } }
            public short PrimaryHitPeakID { get { return (short)this["PrimaryHitPeakID"]; } set { this["PrimaryHitPeakID"] = value; } }
            public bool IsCompoundNameNull() { return IsNull("CompoundName"); }
            public bool IsCompoundGroupNull() { return IsNull("CompoundGroup"); }
            public bool IsTimeSegmentNull() { return IsNull("TimeSegment"); }
            public bool IsRetentionTimeNull() { return IsNull("RetentionTime"); }
            public bool IsTransitionNull() { return IsNull("Transition"); }
            public bool IsISTDFlagNull() { return IsNull("ISTDFlag"); }
            public bool IsISTDCompoundIDNull() { return IsNull("ISTDCompoundID"); }
            public bool IsPrimaryHitPeakIDNull() { return IsNull("PrimaryHitPeakID"); }
            public BatchRow BatchRowParent { get { return (BatchRow)GetParentRow("FK_Batch_TargetCompound"); } }
            public TargetQualifierRow[] GetTargetQualifierRows() { return (TargetQualifierRow[])GetChildRows("FK_TargetCompound_TargetQualifier"); }
            public PeakRow[] GetPeakRows() { return (PeakRow[])GetChildRows("FK_TargetCompound_Peak"); }
        }

        public class TargetQualifierRow : DataRow
        {
            internal TargetQualifierRow(DataRowBuilder builder) : base(builder) { }
            public short BatchID { get { return (short)this["BatchID"]; } set { this["BatchID"] = value; } }
            public short SampleID { get { return (short)this["SampleID"]; } set { this["SampleID"] = value; } }
            public short CompoundID { get { return (short)this["CompoundID"]; } set { this["CompoundID"] = value; } }
            public short QualifierID { get { return (short)this["QualifierID"]; } set { this["QualifierID"] = value; } }
            public PeakQualifierRow[] GetPeakQualifierRows() { return (PeakQualifierRow[])GetChildRows("FK_TargetQualifier_PeakQualifier"); }
        }

        public class CalibrationRow : DataRow
        {
            internal CalibrationRow(DataRowBuilder builder) : base(builder) { }
            public short CompoundID { get { return (short)this["CompoundID"]; } set { this["CompoundID"] = value; } }
            public short LevelID { get { return (short)this["LevelID"]; } set { this["LevelID"] = value; } }
        }

        public class PeakRow : DataRow
        {
            internal PeakRow(DataRowBuilder builder) : base(builder) { }
            public short CompoundID { get { return (short)this["CompoundID"]; } set { this["CompoundID"] = value; } }
            public short PeakID { get { return (short)this["PeakID"]; } set { this["PeakID"] = value; } }
        }

        public class PeakQualifierRow : DataRow
        {
            internal PeakQualifierRow(DataRowBuilder builder) : base(builder) { }
            public short QualifierID { get { return (short)this["QualifierID"]; } set { this["QualifierID"] = value; } }
            public short PeakID { get { return (short)this["PeakID"]; } set { this["PeakID"] = value; } }
        }
    }
}

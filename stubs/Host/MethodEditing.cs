// Stand-in for the host application's method editing: the edit-method state, the method setup
// session with its validation, and the validation messages with their row ids.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public enum EditMethodObject { None, Sample, TargetCompound, TargetQualifier, Calibration }

    public class EditMethodState
    {
        private readonly AppCommandContext m_context;

        internal EditMethodState(AppCommandContext context)
        {
            m_context = context;
        }

        public EditMethodObject CurrentObject { get; private set; }
        public short CurrentCompoundId { get; private set; }
        public short CurrentQualifierId { get; private set; }
        public short CurrentLevelId { get; private set; }
        public bool CurrentObjectIsSample { get { return CurrentObject == EditMethodObject.Sample; } }
        public bool CurrentObjectIsTargetCompound { get { return CurrentObject == EditMethodObject.TargetCompound; } }
        public bool CurrentObjectIsTargetQualifier { get { return CurrentObject == EditMethodObject.TargetQualifier; } }
        public bool CurrentObjectIsCalibration { get { return CurrentObject == EditMethodObject.Calibration; } }
        public bool IsDirty { get { return m_context.MethodDataSet != null && m_context.MethodDataSet.HasChanges(); } }
        public string MethodFilePathName { get { return m_context.MethodFilePathName; } }

        public int[] GetTimeSegments()
        {
            QuantitationDataSet method = m_context.MethodDataSet;
            if (method == null)
                return new int[0];
            return method.TargetCompound.Select().Cast<QuantitationDataSet.TargetCompoundRow>()
                .Where(r => !r.IsTimeSegmentNull()).Select(r => r.TimeSegment).Distinct().OrderBy(t => t).ToArray();
        }

        private QuantitationDataSet.TargetCompoundRow FindCompound(short compoundId)
        {
            QuantitationDataSet method = m_context.MethodDataSet;
            if (method == null)
                return null;
            return method.TargetCompound.Select().Cast<QuantitationDataSet.TargetCompoundRow>().FirstOrDefault(r => r.CompoundID == compoundId);
        }

        public QuantitationDataSet.TargetCompoundRow GetTargetCompoundRow()
        {
            return CurrentObject == EditMethodObject.None ? null : FindCompound(CurrentCompoundId);
        }

        /// <summary>Moves to a compound of the method; an unknown id leaves the state as it was.</summary>
        public void NavigateCompound(short compoundId)
        {
            if (FindCompound(compoundId) == null)
                return;
            CurrentObject = EditMethodObject.TargetCompound;
            CurrentCompoundId = compoundId;
            CurrentQualifierId = -1;
            CurrentLevelId = -1;
        }

        public void NavigateQualifier(short compoundId, short qualifierId)
        {
            QuantitationDataSet.TargetCompoundRow compound = FindCompound(compoundId);
            if (compound == null || !compound.GetTargetQualifierRows().Any(q => q.QualifierID == qualifierId))
                return;
            CurrentObject = EditMethodObject.TargetQualifier;
            CurrentCompoundId = compoundId;
            CurrentQualifierId = qualifierId;
            CurrentLevelId = -1;
        }

        public void NavigateCalibration(short compoundId, short levelId)
        {
            QuantitationDataSet method = m_context.MethodDataSet;
            if (method == null || !method.Calibration.Select().Cast<QuantitationDataSet.CalibrationRow>()
                    .Any(c => c.CompoundID == compoundId && c.LevelID == levelId))
                return;
            CurrentObject = EditMethodObject.Calibration;
            CurrentCompoundId = compoundId;
            CurrentQualifierId = -1;
            CurrentLevelId = levelId;
        }
    }

    public class TargetCompoundRowId
    {
        public TargetCompoundRowId(short compoundId) { CompoundId = compoundId; }
        public short CompoundId { get; private set; }
    }

    public class TargetQualifierRowId
    {
        public TargetQualifierRowId(short compoundId, short qualifierId) { CompoundId = compoundId; QualifierId = qualifierId; }
        public short CompoundId { get; private set; }
        public short QualifierId { get; private set; }
    }

    public class CalibrationRowId
    {
        public CalibrationRowId(short compoundId, short levelId) { CompoundId = compoundId; LevelId = levelId; }
        public short CompoundId { get; private set; }
        public short LevelId { get; private set; }
    }

    public class MethodValidationMessage
    {
        public MethodValidationMessage(ValidationMessageType type, string tableName, string columnName, object rowId, string message)
        {
            MessageType = type;
            TableName = tableName;
            ColumnName = columnName;
            RowId = rowId;
            Message = message;
        }

        public ValidationMessageType MessageType { get; private set; }
        public string TableName { get; private set; }
        public string ColumnName { get; private set; }
        public object RowId { get; private set; }
        public string Message { get; private set; }
    }

    public class MethodSetupSession
    {
        private readonly AppCommandContext m_context;

        private MethodSetupSession(AppCommandContext context)
        {
            m_context = context;
        }

        /// <summary>The session of the method being edited, or null while no method is edited.</summary>
        public static MethodSetupSession GetInstance(AppCommandContext context)
        {
            return context.EditingMethod && context.MethodDataSet != null ? new MethodSetupSession(context) : null;
        }

        /// <summary>
        /// One message per finding in the method's current (not deleted) rows: a compound with no
        /// retention time (Error), a qualifier with no relative response (Warning), a calibration
        /// level with no concentration (Error), a non-ISTD compound with no ISTD while the method
        /// has an ISTD compound (Info).
        /// </summary>
        public MethodValidationMessage[] ValidateMethodSetup()
        {
            QuantitationDataSet method = m_context.MethodDataSet;
            List<MethodValidationMessage> messages = new List<MethodValidationMessage>();
            void Add(ValidationMessageType type, string table, string column, object rowId, string format, params object[] args)
            {
                messages.Add(new MethodValidationMessage(type, table, column, rowId, string.Format(format, args)));
            }

            QuantitationDataSet.TargetCompoundRow[] compounds = method.TargetCompound.Select().Cast<QuantitationDataSet.TargetCompoundRow>().ToArray();
            bool hasIstd = compounds.Any(c => !c.IsISTDFlagNull() && c.ISTDFlag);
            foreach (QuantitationDataSet.TargetCompoundRow c in compounds)
            {
                if (c.IsRetentionTimeNull())
                    Add(ValidationMessageType.Error, SchemaConsts.TargetCompoundTableName, "RetentionTime",
                        new TargetCompoundRowId(c.CompoundID), "Compound {0} has no retention time.", c.CompoundID);
                if (hasIstd && (c.IsISTDFlagNull() || !c.ISTDFlag) && c.IsISTDCompoundIDNull())
                    Add(ValidationMessageType.Info, SchemaConsts.TargetCompoundTableName, "ISTDCompoundID",
                        new TargetCompoundRowId(c.CompoundID), "Compound {0} has no ISTD.", c.CompoundID);
            }
            foreach (QuantitationDataSet.TargetQualifierRow q in method.TargetQualifier.Select())
            {
                if (q.IsNull("RelativeResponse"))
                    Add(ValidationMessageType.Warning, SchemaConsts.TargetQualifierTableName, "RelativeResponse",
                        new TargetQualifierRowId(q.CompoundID, q.QualifierID), "Qualifier {1} of compound {0} has no relative response.",
                        q.CompoundID, q.QualifierID);
            }
            foreach (QuantitationDataSet.CalibrationRow l in method.Calibration.Select())
            {
                if (l.IsNull("LevelConcentration"))
                    Add(ValidationMessageType.Error, SchemaConsts.CalibrationTableName, "LevelConcentration",
                        new CalibrationRowId(l.CompoundID, l.LevelID), "Level {1} of compound {0} has no concentration.",
                        l.CompoundID, l.LevelID);
            }
            return messages.ToArray();
        }
    }
}

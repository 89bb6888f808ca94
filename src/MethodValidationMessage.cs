/*
 * Adapts a validation message from the Quantitative namespace to IMethodValidationMessage for
 * script callers. It derives from MarshalByRefObject, so callers in another application domain can
 * use it by reference. The wrapped message is set once in the internal constructor, and every
 * member reads through to it. The three Is flags each compare its MessageType with one enum value,
 * and GetRowId flattens the typed row id into a short array.
 */
using System;

using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// MethodValidationMessage class
	/// </summary>
	public sealed class MethodValidationMessage : MarshalByRefObject, IMethodValidationMessage
	{
		#region IMethodValidationMessage Members
		/// <summary>
		/// The wrapped type has the same simple name as this class, which is why it is written
		/// fully qualified throughout.
		/// </summary>
		private Agilent.MassSpectrometry.DataAnalysis.Quantitative.MethodValidationMessage m_message;

		/// <summary/>
        internal  MethodValidationMessage(Agilent.MassSpectrometry.DataAnalysis.Quantitative.MethodValidationMessage msg)
        {
            m_message = msg;
        }

        /// <summary/>
        string IMethodValidationMessage.ColumnName
		{
			get { return this.m_message.ColumnName; }
		}

        /// <summary/>
        bool IMethodValidationMessage.IsError
        {
            // If MessageType holds a value other than Error, Info or Warning, all three flags
            // return false.
            get { return ValidationMessageType.Error == this.m_message.MessageType; }
        }

        /// <summary/>
        bool IMethodValidationMessage.IsInfo
        {
            get { return ValidationMessageType.Info == this.m_message.MessageType; }
        }

        /// <summary/>
        bool IMethodValidationMessage.IsWarning
        {
			get { return ValidationMessageType.Warning == this.m_message.MessageType; }
		}

        /// <summary/>
        string IMethodValidationMessage.Message
		{
			get { return this.m_message.Message; }
		}

        /// <summary/>
        short[] IMethodValidationMessage.GetRowId()
        {
            // The array length depends on the row kind: a target compound row gives one element
            // {compoundId}, a qualifier row gives {compoundId, qualifierId} and a calibration row
            // gives {compoundId, levelId}. For example, compound 5 with qualifier 2 gives {5, 2}.
            // Qualifier and calibration results both have length two, so length alone does not
            // tell them apart.
            if (m_message.RowId is Agilent.MassSpectrometry.DataAnalysis.Quantitative.TargetCompoundRowId)
                return new short[] { ((Agilent.MassSpectrometry.DataAnalysis.Quantitative.TargetCompoundRowId)m_message.RowId).CompoundId };
            else if (m_message.RowId is Agilent.MassSpectrometry.DataAnalysis.Quantitative.TargetQualifierRowId)
                return new short[] { ((Agilent.MassSpectrometry.DataAnalysis.Quantitative.TargetQualifierRowId)m_message.RowId).CompoundId,
                                     ((Agilent.MassSpectrometry.DataAnalysis.Quantitative.TargetQualifierRowId)m_message.RowId).QualifierId };
            else if (m_message.RowId is Agilent.MassSpectrometry.DataAnalysis.Quantitative.CalibrationRowId)
                return new short[] { ((Agilent.MassSpectrometry.DataAnalysis.Quantitative.CalibrationRowId)m_message.RowId).CompoundId,
                                     ((Agilent.MassSpectrometry.DataAnalysis.Quantitative.CalibrationRowId)m_message.RowId).LevelId };
            // Reached for any other row id type; a null RowId also lands here, because "is" tests
            // on null are false.
            return null;
        }

        /// <summary/>
        string IMethodValidationMessage.TableName
		{
			get { return this.m_message.TableName; }
		}

		#endregion
	}
}

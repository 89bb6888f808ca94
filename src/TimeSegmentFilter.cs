/*
 * Exposes a TimeSegmentFilterInfo to scripts as a read-only filter object that can be remoted.
 * ToString, Equals and GetHashCode all delegate to the wrapped info. Two wrappers therefore
 * compare equal exactly when their infos do, which keeps hashing consistent with equality.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	/// <summary>
	/// Public members are mapped to the scripting object model
	/// </summary>
	sealed class TimeSegmentFilter : MarshalByRefObject, ITimeSegmentFilter
	{
		/// <summary>
		/// Constructs TimeSegmentFilter object
		/// </summary>
		internal TimeSegmentFilter(TimeSegmentFilterInfo info)
		{
			m_info = info;
		}

		public override string ToString()
		{
			return m_info.ToString();
		}

		public override bool Equals(object obj)
		{
			TimeSegmentFilter other = obj as TimeSegmentFilter;
			// Null, or an object of any other type, compares unequal.
			if (other == null)
			{
				return false;
			}
			return m_info.Equals(other.m_info);
		}

		public override int GetHashCode()
		{
			return m_info.GetHashCode();
		}

		#region ITimeSegmentFilter interface implementation

		CompoundFilterType ITimeSegmentFilter.FilterType
		{
			get { return m_info.Type; }
		}

		int ITimeSegmentFilter.TimeSegment
		{
			get { return m_info.TimeSegment; }
		}

		#endregion

		private TimeSegmentFilterInfo m_info;
	}
}

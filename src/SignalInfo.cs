/*
 * Exposes a Signal to scripts as an ISignalInfo. Equality, the comparison operators, Compare and
 * CompareTo all defer to PlotControl.CompareSignal. The object and interface forms rebuild a
 * Signal from the other side's device name, ordinal number and signal name, so any ISignalInfo
 * implementation can be compared.
 */
using System;

using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.SampleData;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	public sealed class SignalInfo : System.MarshalByRefObject, ISignalInfo, System.IComparable<ISignalInfo>
	{
		private Signal m_signal;

		internal SignalInfo( Signal signal ) {
			m_signal = signal;
		}

		string ISignalInfo.DeviceName {
			get {
				return m_signal.DeviceName;
			}
		}

		int ISignalInfo.OrdinalNumber {
			get {
				return m_signal.OrdinalNumber;
			}
		}

		string ISignalInfo.SignalName {
			get {
				return m_signal.SignalName;
			}
		}

		bool ISignalInfo.IsMS {
			get {
				return m_signal.IsMS;
			}
		}

		public override int GetHashCode() {
			return m_signal.GetHashCode();
		}

		public override string ToString() {
			return m_signal.ToString();
		}

		public override bool Equals( object obj ) {
			ISignalInfo other = obj as ISignalInfo;
			// Objects that are not ISignalInfo, including null, are never equal to this one.
			if( null == other ) {
				return false;
			}

			return ( 0 == PlotControl.CompareSignal( m_signal,
				new Signal( other.DeviceName, other.OrdinalNumber, other.SignalName ) ) );
		}

		public static bool operator ==( SignalInfo signal1, SignalInfo signal2 ) {
			// Two null operands are equal and exactly one null is unequal; CompareSignal is
			// consulted only when both exist.
			if( ReferenceEquals( signal1, null ) || ReferenceEquals( signal2, null ) ) {
				return ReferenceEquals( signal1, signal2 );
			}

			return ( 0 == PlotControl.CompareSignal( signal1.m_signal, signal2.m_signal ) );
		}

		public static bool operator !=( SignalInfo signal1, SignalInfo signal2 ) {
			if( ReferenceEquals( signal1, null ) || ReferenceEquals( signal2, null ) ) {
				return !ReferenceEquals( signal1, signal2 );
			}

			return !( 0 == PlotControl.CompareSignal( signal1.m_signal, signal2.m_signal ) );
		}

		public static bool operator <( SignalInfo signal1, SignalInfo signal2 ) {
			return ( 0 > PlotControl.CompareSignal( signal1.m_signal, signal2.m_signal ) );
		}

		public static bool operator >( SignalInfo signal1, SignalInfo signal2 ) {
			return ( 0 < PlotControl.CompareSignal( signal1.m_signal, signal2.m_signal ) );
		}


		// for sorting
		public int Compare( SignalInfo signal ) {
			// Negative, zero or positive as this signal sorts before, with or after the given one.
			return ( PlotControl.CompareSignal( m_signal, signal.m_signal ) );
		}

		/// <summary>
		/// Used by generic sorts over ISignalInfo; the other side is rebuilt as a Signal, so it
		/// need not be a SignalInfo.
		/// </summary>
		int System.IComparable<ISignalInfo>.CompareTo( ISignalInfo other ) {
			return ( PlotControl.CompareSignal( m_signal,
				new Signal( other.DeviceName, other.OrdinalNumber, other.SignalName ) ) );
		}
	}
}

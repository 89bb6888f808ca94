/*
 * Holds one static trace switch for the assembly and exposes its levels as booleans for code to
 * check before writing trace output. The private constructor means the class is used only through
 * its static members.
 */
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
/// <summary>
/// Trace switch settings for this assembly.
/// </summary>
class ts
{
	private ts() { }
	
	private const string TraceSwitchName = "QuantUIScriptIFImpls";
	private static TraceSwitch _ts =
				new TraceSwitch("QuantUIScriptIFImpls", "QuantUIScriptIFImpls trace switch");

	internal static bool TraceError { get { return _ts.TraceError; } }

	internal static bool TraceWarning { get { return _ts.TraceWarning; } }

	internal static bool TraceVerbose { get { return _ts.TraceVerbose; } }

	/// <summary>
	/// Entry and exit tracing is tied to the switch's Info level.
	/// </summary>
	internal static bool TraceEnterFinish { get { return _ts.TraceInfo; } }
}
}

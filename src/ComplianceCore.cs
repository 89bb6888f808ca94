/*
 * Exposes compliance checks to the script interface by forwarding each ICompliance call to the
 * compliance object held by the shared AppCommandContext. Every member except IsInstalled re-reads
 * the context's ComplianceLight on each call and casts it to the full compliance interface. When
 * that object is absent or only light, queries return null or false and setters and validation do
 * nothing rather than throwing. IsInstalled asks the static ComplianceFactory instead of the
 * context.
 */
using System;
using System.Security;

using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Compliance;
using ICompliance = Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF.ICompliance;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
	public sealed class ComplianceCore : MarshalByRefObject, ICompliance
	{
		/// <summary>
		/// Shared context supplied at construction; read on every call, so a later change to its
		/// ComplianceLight takes effect without rebuilding this object.
		/// </summary>
		private AppCommandContext m_context;

		internal ComplianceCore( AppCommandContext context )
		{
			m_context = context;
		}
		
		~ComplianceCore()
		{
			Dispose( false );
		}

		/// <summary>
		/// Internal Disposal function to ensure script hierarchy is shut down.  
		/// This will normally be called by our MainForm.
		/// </summary>
		internal void Dispose()
		{
			Dispose( true );
		}

		private void Dispose( bool disposing )
		{
		}

		#region ICompliance Members

		bool ICompliance.IsInstalled 
		{ 
			get { return ComplianceFactory.IsInstalled; }
		}
		
		string ICompliance.User 
		{
			get
			{
				// A failed cast reports the user as null instead of throwing.
				IComplianceLight complianceLight = m_context.ComplianceLight as Compliance.ICompliance;
				return ( null == complianceLight ? null : complianceLight.User );
			}
		}

		bool ICompliance.HasPermission( string command )
		{
			Compliance.ICompliance compliance = m_context.ComplianceLight as Compliance.ICompliance;
			// Without a full compliance object the answer is false, so callers see "no permission"
			// rather than an error.
			return ( null == compliance ? false : compliance.HasPermission( command ) );
		}
		bool ICompliance.IsCommandReasonRequired( string command )
		{
			Compliance.ICompliance compliance = m_context.ComplianceLight as Compliance.ICompliance;
			return ( null == compliance ? false : compliance.CommandReasonRequired( command ) );
		}
		bool ICompliance.IsUserValidationRequired( string command )
		{
			Compliance.ICompliance compliance = m_context.ComplianceLight as Compliance.ICompliance;
			return ( null == compliance ? false : compliance.UserValidationRequired( command ) );
		}
		void ICompliance.SetCommandReason( string reason )
		{
			Compliance.ICompliance compliance = m_context.ComplianceLight as Compliance.ICompliance;
			// If the cast fails the reason is silently dropped.
			if( null != compliance )
				compliance.CommandReason = reason;
		}

		void ICompliance.ValidateUser( SecureString user, SecureString password )
		{
			Compliance.ICompliance compliance = m_context.ComplianceLight as Compliance.ICompliance;
			if( null != compliance )
				compliance.Validate( user, password );
		}

		/// <summary>
		/// Plain-string overload of the SecureString version above; it is likewise a no-op when
		/// compliance is absent.
		/// </summary>
		void ICompliance.ValidateUser( string user, string password )
		{
			Compliance.ICompliance compliance = m_context.ComplianceLight as Compliance.ICompliance;
			if( null != compliance )
				compliance.Validate( user, password );
		}
		#endregion
	}
}

/*
 * Wraps a CompoundGroupFilterInfo behind the ICompoundGroupFilter interface, deriving from
 * MarshalByRefObject so callers in another application domain get a proxy rather than a copy.
 * Text, equality and hashing all defer to the wrapped info, so two wrappers built from equal info
 * objects compare equal and hash alike.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    public sealed class CompoundGroupFilter : MarshalByRefObject, ICompoundGroupFilter
    {
        public CompoundGroupFilter(CompoundGroupFilterInfo info)
        {
            m_info = info;
        }

        public override String ToString()
        {
            return m_info.ToString();
        }

        public override bool Equals(Object obj)
        {
            // Any object that is not a CompoundGroupFilter, including null, is unequal; equality
            // is judged on the wrapped info, not on reference.
            CompoundGroupFilter other = obj as CompoundGroupFilter;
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

        //----------------------------------------------------
        // Implements ICompoundGroupFilter
        //----------------------------------------------------
        String ICompoundGroupFilter.CompoundGroup
        {
            get
            {
                return m_info.CompoundGroup;
            }
        }

        CompoundFilterType ICompoundGroupFilter.FilterType
        {
            get
            {
                return m_info.Type;
            }
        }

        #region Private Variables
        private CompoundGroupFilterInfo m_info;
        #endregion
    }
}

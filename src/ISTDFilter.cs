/*
 * Presents an ISTDFilterInfo through IISTDFilter, passing its filter type, compound id and
 * compound name straight through. Text, equality and hash code all come from the wrapped info, so
 * two wrappers around equal infos compare equal, hash alike and can serve as keys in hashed
 * collections. The MarshalByRefObject base lets callers in another application domain reach it
 * through a proxy.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    internal sealed class ISTDFilter : MarshalByRefObject, IISTDFilter
    {
        //-------------------------------------------------------------
        // ctor
        //-------------------------------------------------------------
        #region ctor
        // create with info
        internal ISTDFilter(ISTDFilterInfo info)
        {
            m_info = info;
        }
        #endregion


        //-------------------------------------------------------------
        // public methods
        //-------------------------------------------------------------
        #region public methods

        /// <summary>
        /// Overridden to return the text of the underlying info
        /// </summary>
        public override string ToString()
        {
            return m_info.ToString();
        }

        /// <summary>
        /// Overridden to implement compare
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null, or any object that is not an ISTDFilter (including another IISTDFilter
            // implementation), is unequal.
            ISTDFilter other = obj as ISTDFilter;
            if (null == other) 
            {
                return false;
            }
            // Equality follows the wrapped info, as GetHashCode does, which keeps hashed lookups
            // consistent.
            return m_info.Equals(other.m_info);
        }

        /// <summary>
        /// Overridden to return hashcode of underlying info
        /// </summary>
        public override int GetHashCode()
        {
            return m_info.GetHashCode();
        }
        #endregion

        //-------------------------------------------------------------
        // IISTDFilter members
        //-------------------------------------------------------------
        #region IISTDFilter
        CompoundFilterType IISTDFilter.FilterType
        {
            get
            {
                return m_info.Type;
            }
        }

        short IISTDFilter.ISTDCompoundId
        {
            get
            {
                return m_info.CompoundId;
            }
        }

        /// <summary>
        /// The ISTD text is the compound name, and ISTDCompoundId gives the numeric id of the same
        /// compound.
        /// </summary>
        string IISTDFilter.ISTD
        {
            get
            {
                return m_info.CompoundName;
            }
        }
        #endregion

        #region fields
        private ISTDFilterInfo m_info;
        #endregion
    }
}

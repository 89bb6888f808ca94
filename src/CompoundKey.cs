/*
 * Adapts a UIUtils.CompoundKey to the ICompoundKey interface and to IComparable, as a
 * MarshalByRefObject so other application domains reach it through a proxy. Equality, hashing,
 * text and ordering all pass through to the wrapped key, which _CompoundKey exposes so CompareTo
 * can read another instance's key.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    // CompoundKey is an immutable type so that it can be used as a key
    // in a hash table.
    internal sealed class CompoundKey : MarshalByRefObject, ICompoundKey, IComparable<ICompoundKey>
    {
        // Compound name and time segment are required.
        internal CompoundKey(UIUtils.CompoundKey key)
        {
            m_key = key;
        }

        internal UIUtils.CompoundKey _CompoundKey
        {
            get { return m_key; }
        }

        public override String ToString()
        {
            return m_key.ToString();
        }

        public override bool Equals(Object obj)
        {
            CompoundKey other = obj as CompoundKey;
            if (other == null)
            {
                return false;
            }

            return m_key.Equals(other.m_key);
        }

        public override int GetHashCode()
        {
            return m_key.GetHashCode();
        }

        // ICompoundKey interface
        #region ICompoundKey
        // These are required properties.
        String ICompoundKey.CompoundName
        {
            get { return m_key.CompoundName; }
        }
        bool ICompoundKey.HasTimeSegment
        {
            get { return true; }
        }
        int ICompoundKey.TimeSegment
        {
            get
            {
                // A missing time segment is reported as -1, even though HasTimeSegment returns
                // true in every case.
                return (m_key.TimeSegment == null)
                           ? -1
                           : (m_key.TimeSegment.Value);
            }
        }
        bool ICompoundKey.HasCompoundGroup
        {
            get { return !(null == m_key.CompoundGroup); }
        }
        // These are optional properties.
        String ICompoundKey.CompoundGroup
        {
            get { return m_key.CompoundGroup; }
        }
        #endregion

        int IComparable<ICompoundKey>.CompareTo(ICompoundKey other)
        {
            // Only another instance of this class is ordered by its wrapped key; any other
            // ICompoundKey implementation, or null, yields 1, which places this key after it.
            if (other as CompoundKey != null)
            {
                // Calling through the IComparable interface reaches CompareTo on
                // UIUtils.CompoundKey even if that type implements it explicitly.
                IComparable<UIUtils.CompoundKey> comparable = m_key;
                return comparable.CompareTo(((CompoundKey) other)._CompoundKey);
            }
            else
            {
                return 1;
            }
        }

        private UIUtils.CompoundKey m_key;
    }
}

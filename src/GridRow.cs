/*
 * Wraps one Infragistics grid row for IGridRow callers, giving the key of the row's band and a
 * cell value looked up by column name. Both members are explicit interface implementations, so
 * they are reached only through IGridRow, and the MarshalByRefObject base lets another application
 * domain use the row through a proxy.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    /// <summary>
    /// Implements the UIScriptIF <see cref="IGridRow" /> interface.
    /// </summary>
    public sealed class GridRow : MarshalByRefObject, IGridRow
    {
        //-------------------------------------------------------
        // ctors/factory
        //-------------------------------------------------------
        #region ctors

        // construct with protected value
        internal GridRow(UltraGridRow row)
        {
            // The row is stored without a check, and every member reads it, so a null row fails on
            // first use.
            m_row = row;
        }
        #endregion

        //-------------------------------------------------------
        // public properties
        //-------------------------------------------------------
        #region public properties

        string IGridRow.BandName
        {
            get
            {
                return m_row.Band.Key;
            }
        }

        object IGridRow.this[string columnName]
        {
            get
            {
                UltraGridBand band = m_row.Band;
                // The column is looked up in the row's own band, so the name must be a column key
                // in that band.
                UltraGridColumn column = band.Columns[columnName];
                return m_row.GetCellValue(column);
            }
        }
        #endregion

        //-------------------------------------------------------
        // fields
        //-------------------------------------------------------
        #region fields

        private UltraGridRow m_row;
        #endregion
    }
}

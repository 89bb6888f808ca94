/*
 * Exposes a grid control through the scripting grid interface. The class is abstract, and
 * subclasses supply the grid through GridControl. Most members forward to that control, and when
 * it is null they return null or false or do nothing. The clipboard, printing and Last* members
 * skip that check. The export methods open the target file, wrap it in a writer suited to the
 * format and hand the grid to an exporter; using blocks dispose the exporter, writer and stream in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using Infragistics.Win.UltraWinGrid;

using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;


namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    /// <summary>
    /// Pane base that turns a subclass's grid control into IGrid and the clipboard and printing
    /// overrides of PaneBase.
    /// </summary>
    internal abstract class GridPaneBase : PaneBase, IGrid
    {
        /// <summary>
        /// Supplies the grid every member works on; it may be null, which most members check before
        /// use.
        /// </summary>
        protected abstract GridControlBase GridControl
        {
            get;
        }

        internal GridPaneBase(UIState uiState, string paneKey)
            : base(uiState, paneKey)
        {
        }

        #region Clipboard operations

        /// <summary>
        /// The clipboard and printing members call GridControl without a null check, so they need a
        /// grid to be present.
        /// </summary>
        public override bool CanCopy
        {
            get { return this.GridControl.CanCopy; }
        }
        public override void Copy()
        {
            this.GridControl.Copy();
        }
        public override bool CanDelete
        {
            get { return this.GridControl.CanDelete; }
        }
        public override void Delete()
        {
            this.GridControl.Delete();
        }
        public override bool CanPaste
        {
            get { return this.GridControl.CanPaste; }
        }
        public override void Paste()
        {
            this.GridControl.Paste();
        }
        #endregion


        #region Printing

        public override bool CanPrint
        {
            get { return this.GridControl.CanPrint; }
        }

        public override void PageSetup()
        {
            this.GridControl.PageSetup();
        }

        public override void Print(bool displayDialog)
        {
            this.GridControl.Print(displayDialog);
        }

        public override void PrintPreview()
        {
            this.GridControl.DisplayPrintPreview();
        }

        #endregion

        /// <summary>
        /// Returns the key of the band holding the active row, or null when there is no grid or no
        /// active row.
        /// </summary>
        public string ActiveBandName
        {
            get
            {
                if (null == this.GridControl)
                    return null;

                return (null != this.GridControl.ActiveRow) ? this.GridControl.ActiveRow.Band.Key : null;
            }
        }

        /// <summary>
        /// Returns the key of the active cell's column, or null when there is no grid or no cell is
        /// active.
        /// </summary>
        public string ActiveColumnName
        {
            get
            {
                if (null == this.GridControl)
                    return null;

                return (null != this.GridControl.ActiveCell) ? this.GridControl.ActiveCell.Column.Key : null;
            }
        }

        public bool CanExpandAll
        {
            get
            {
                if (null == this.GridControl)
                    return false;

                return this.GridControl.CanExpandAll;
            }
        }

        public void CollapseAll()
        {
            if (null != this.GridControl)
                this.GridControl.CollapseAll();
        }

        public void ExpandAll()
        {
            if (null != this.GridControl)
                this.GridControl.ExpandAll();
        }

        /// <summary>
        /// Writes nothing when there is no grid; the using block disposes the exporter once Export
        /// returns.
        /// </summary>
        public void ExportToExcel(string file)
        {
            GridControlBase grid = this.GridControl;
            if (null != grid)
            {
                using (GridExcelExporter exporter = new GridExcelExporter(file))
                    exporter.Export(grid);
            }
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. A comma delimiter takes the culture-based
        /// CSV encoding, and any other delimiter uses Encoding.Default. The nested usings dispose
        /// the exporter, then the writer, then the stream, so buffered text is flushed before the
        /// file closes.
        /// </summary>
        public void ExportToText(string file, string delimiter)
        {
            GridControlBase grid = this.GridControl;
            if (null != grid)
            {
                using (Stream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
                {
                    Encoding enc = Encoding.Default;
                    if ("," == delimiter)
                        enc = GetCsvEncoding();

                    using (StreamWriter writer = new StreamWriter(stream, enc))
                    {
                        using (GridTextExporter exporter = new GridTextExporter(writer, delimiter))
                            exporter.Export(grid);
                    }
                }
            }
        }

        /// <summary>
        /// Compares the current culture name without regard to case. For example, "ja-JP" gives
        /// shift_jis, "zh-CN" gives gb2312, and "en-US" falls through to Encoding.Default. Only
        /// these two exact names match, so "ja" or "zh-TW" also get Encoding.Default.
        /// </summary>
        internal static Encoding GetCsvEncoding()
        {
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
            if (string.Compare(ci.Name, "ja-jp", StringComparison.OrdinalIgnoreCase) == 0)
                return Encoding.GetEncoding("shift_jis");
            else if (string.Compare(ci.Name, "zh-cn", StringComparison.OrdinalIgnoreCase) == 0)
                return Encoding.GetEncoding("gb2312");
            else
                return Encoding.Default;
        }

        /// <summary>
        /// Writes indented UTF-8 XML to a created or truncated file, passing "Quant" to the
        /// exporter as given.
        /// </summary>
        public void ExportToXml(string file)
        {
            GridControlBase grid = this.GridControl;
            if (null != grid)
            {
                using (Stream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
                {
                    using (XmlTextWriter xmlWriter = new XmlTextWriter(stream, Encoding.UTF8))
                    {
                        xmlWriter.Formatting = System.Xml.Formatting.Indented;

                        using (GridXmlExporter exporter = new GridXmlExporter(xmlWriter, "Quant"))
                            exporter.Export(grid);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the caption by logical names; returns null when there is no grid.
        /// </summary>
        public string GetColumnCaption(string logicalBandName, string logicalColumnName)
        {
            if (null == this.GridControl)
                return null;

            return this.GridControl.GetColumnCaption(logicalBandName, logicalColumnName);
        }

        /// <summary>
        /// Returns null rather than an empty array when there is no grid.
        /// </summary>
        public string[] GetColumnNames(string logicalBandName)
        {
            if (null == this.GridControl)
                return null;

            return this.GridControl.GetColumnNames(logicalBandName);
        }

        /// <summary>
        /// Maps a raw band and column pair to its logical band name using the grid's own mapping.
        /// </summary>
        public string GetLogicalBandName(string rawBandName, string rawColumnName)
        {
            if (null == this.GridControl)
                return null;

            return this.GridControl.GetLogicalBandName(rawBandName, rawColumnName);
        }

        /// <summary>
        /// Like GetLogicalBandName, but yields the logical column name for the same raw pair.
        /// </summary>
        public string GetLogicalColumnName(string rawBandName, string rawColumnName)
        {
            if (null == this.GridControl)
                return null;

            return this.GridControl.GetLogicalColumnName(rawBandName, rawColumnName);
        }

        public void HideColumn(string logicalBandName, string logicalColumnName)
        {
            if (null != this.GridControl)
                this.GridControl.HideColumn(logicalBandName, logicalColumnName);
        }

        /// <summary>
        /// Reports false both when there is no grid and when the grid says the column is hidden.
        /// </summary>
        public bool IsColumnVisible(string logicalBandName, string logicalColumnName)
        {
            if (null == this.GridControl)
                return false;

            return this.GridControl.IsColumnVisible(logicalBandName, logicalColumnName);
        }

        /// <summary>
        /// Feeds the grid's last raw band and column names back through its logical-name mapping.
        /// There is no null check, so a grid must be present.
        /// </summary>
        public string LastLogicalBandName
        {
            get
            {
                GridControlBase grid = this.GridControl;
                return grid.GetLogicalBandName(grid.LastRawBandName, grid.LastRawColumnName);
            }
        }

        /// <summary>
        /// Same translation as LastLogicalBandName, but for the column name.
        /// </summary>
        public string LastLogicalColumnName
        {
            get
            {
                GridControlBase grid = this.GridControl;
                return grid.GetLogicalColumnName(grid.LastRawBandName, grid.LastRawColumnName);
            }
        }

        /// <summary>
        /// Reads the grid's value directly, with no null guard.
        /// </summary>
        public string LastRawBandName
        {
            get
            {
                return this.GridControl.LastRawBandName;
            }
        }

        public string LastRawColumnName
        {
            get
            {
                return this.GridControl.LastRawColumnName;
            }
        }

        /// <summary>
        /// Forwards the file path to the grid. Callers can check SupportsSaveLoadColumnSettings
        /// first.
        /// </summary>
        public void LoadColumnSettings(string file)
        {
            if (null != this.GridControl)
                this.GridControl.LoadColumnSettings(file);
        }

        public void ResetColumns()
        {
            if (null != this.GridControl)
                this.GridControl.ResetColumns();
        }

        public void ResetSort()
        {
            if (null != this.GridControl)
                this.GridControl.ResetSort();
        }

        public void SaveColumnSettings(string file)
        {
            if (null != this.GridControl)
                this.GridControl.SaveColumnSettings(file);
        }

        /// <summary>
        /// columnNameAfter is passed through unchanged to the grid, which decides where the shown
        /// column is placed.
        /// </summary>
        public void ShowColumn(string logicalBandName, string logicalColumnName, string columnNameAfter)
        {
            if (null != this.GridControl)
                this.GridControl.ShowColumn(logicalBandName, logicalColumnName, columnNameAfter);
        }

        public void ShowColumnsDialog()
        {
            if (null != this.GridControl)
                this.GridControl.ShowColumnsDialog();
        }

        /// <summary>
        /// Sorting takes raw names, unlike the column visibility members, which take logical ones.
        /// </summary>
        public void Sort(string rawBandName, string rawColumnName, bool ascending)
        {
            if (null != this.GridControl)
                this.GridControl.Sort(rawBandName, rawColumnName, ascending);
        }

        /// <summary>
        /// False when there is no grid; otherwise the grid decides.
        /// </summary>
        public bool SupportsSaveLoadColumnSettings()
        {
            if (null == this.GridControl)
                return false;

            return this.GridControl.SupportsSaveLoadColumnSettings();
        }

        /// <summary>
        /// Works on raw names against the grid's display layout rather than through the logical
        /// mapping.
        /// </summary>
        public bool ColumnExists(string rawBandName, string rawColumnName)
        {
            GridControlBase grid = this.GridControl;
            if (null != grid)
            {
                // Checks Exists before indexing, so the band indexer is only used with a key known
                // to be present.
                UltraGridBand band = grid.DisplayLayout.Bands.Exists(rawBandName) ?
                    grid.DisplayLayout.Bands[rawBandName] : null;

                if (null != band)
                    return band.Columns.Exists(rawColumnName);
            }
            // Reached when there is no grid, the band is missing or the column check is skipped.
            return false;
        }

        /// <summary>
        /// Wraps each selected grid row in a GridRow, in the order the selection lists them.
        /// </summary>
        public IGridRow[] GetSelectedRows()
        {
            List<IGridRow> result = new List<IGridRow>();

            GridControlBase grid = this.GridControl;
            if (null != grid)
            {
                foreach (UltraGridRow row in grid.Selected.Rows)
                    result.Add(new GridRow(row));
            }

            // Returns an empty array, never null, when there is no grid or nothing is selected.
            return result.ToArray();
        }

        /// <summary>
        /// Forwards to the grid's own column auto-fit; does nothing without a grid.
        /// </summary>
        public void AutoFitColumns()
        {
            if (null != this.GridControl)
                this.GridControl.AutoFitColumns();
        }

    }
}

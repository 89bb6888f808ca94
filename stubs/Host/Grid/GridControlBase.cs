// Stand-in for the host application's grid (Grid.GridControlBase), built on the grid control
// stand-in: column visibility and order, sorting, column settings files, fill down and the clipboard and print
// members, with logical names equal to the raw band and column keys.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid
{
    public class GridControlBase : UltraGrid, IPlottableGrid
    {
        public string LastRawBandName { get; private set; }
        public string LastRawColumnName { get; private set; }

        private UltraGridBand Band(string band)
        {
            return DisplayLayout.Bands.Exists(band) ? DisplayLayout.Bands[band] : null;
        }

        private UltraGridColumn Column(string band, string column)
        {
            UltraGridBand b = Band(band);
            return b != null && b.Columns.Exists(column) ? b.Columns[column] : null;
        }

        /// <summary>The column a column action (hide, show, sort) works on, kept as the last one acted on.</summary>
        private UltraGridColumn ActOn(string band, string column)
        {
            UltraGridColumn c = Column(band, column);
            if (c != null)
            {
                LastRawBandName = band;
                LastRawColumnName = column;
            }
            return c;
        }

        public string[] GetColumnNames(string logicalBandName)
        {
            UltraGridBand band = Band(logicalBandName);
            return band == null ? new string[0] : band.Columns.Select(c => c.Key).ToArray();
        }

        public string GetColumnCaption(string logicalBandName, string logicalColumnName)
        {
            UltraGridColumn column = Column(logicalBandName, logicalColumnName);
            return column == null ? null : column.Caption;
        }

        public string GetLogicalBandName(string rawBandName, string rawColumnName) { return rawBandName; }
        public string GetLogicalColumnName(string rawBandName, string rawColumnName) { return rawColumnName; }

        public void HideColumn(string logicalBandName, string logicalColumnName)
        {
            UltraGridColumn column = ActOn(logicalBandName, logicalColumnName);
            if (column != null)
                column.Hidden = true;
        }

        /// <summary>Shows a column and moves it after the given column (in place when there is none such).</summary>
        public void ShowColumn(string logicalBandName, string logicalColumnName, string columnNameAfter)
        {
            UltraGridColumn column = ActOn(logicalBandName, logicalColumnName);
            if (column == null)
                return;
            column.Hidden = false;
            ColumnsCollection columns = column.Band.Columns;
            int after = columns.IndexOf(columnNameAfter);
            if (after >= 0)
                columns.Move(column, after < columns.IndexOf(column) ? after + 1 : after);
        }

        public bool IsColumnVisible(string logicalBandName, string logicalColumnName)
        {
            UltraGridColumn column = Column(logicalBandName, logicalColumnName);
            return column != null && !column.Hidden;
        }

        public void Sort(string rawBandName, string rawColumnName, bool ascending)
        {
            UltraGridColumn column = ActOn(rawBandName, rawColumnName);
            if (column == null)
                return;
            List<UltraGridRow> rows = column.Band.Rows;
            List<UltraGridRow> sorted = (ascending ? rows.OrderBy(r => r.GetCellValue(column), Comparer<object>.Create(CompareValues))
                : rows.OrderByDescending(r => r.GetCellValue(column), Comparer<object>.Create(CompareValues))).ToList();
            rows.Clear();
            rows.AddRange(sorted);
        }

        private static int CompareValues(object x, object y)
        {
            if (x == DBNull.Value) return y == DBNull.Value ? 0 : -1;
            if (y == DBNull.Value) return 1;
            return ((IComparable)x).CompareTo(y);
        }

        /// <summary>Puts every band's rows back in the order of its table.</summary>
        public void ResetSort()
        {
            foreach (UltraGridBand band in DisplayLayout.Bands)
                band.Rows.Sort((a, b) => band.Table.Rows.IndexOf(a.ListObject).CompareTo(band.Table.Rows.IndexOf(b.ListObject)));
        }

        /// <summary>Shows every column in the order of its table.</summary>
        public void ResetColumns()
        {
            foreach (UltraGridBand band in DisplayLayout.Bands)
            {
                foreach (DataColumn c in band.Table.Columns)
                {
                    band.Columns[c.ColumnName].Hidden = false;
                    band.Columns.Move(band.Columns[c.ColumnName], c.Ordinal);
                }
            }
        }

        public bool SupportsSaveLoadColumnSettings() { return true; }

        /// <summary>Writes one line per band: its key, then its visible columns in order.</summary>
        public void SaveColumnSettings(string file)
        {
            using (StreamWriter writer = new StreamWriter(file))
            {
                foreach (UltraGridBand band in DisplayLayout.Bands)
                    writer.WriteLine(band.Key + "\t" + string.Join("\t", band.Columns.Where(c => !c.Hidden).Select(c => c.Key)));
            }
        }

        /// <summary>Shows the listed columns of each band in the listed order and hides the others.</summary>
        public void LoadColumnSettings(string file)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                UltraGridBand band = Band(parts[0]);
                if (band == null)
                    continue;
                foreach (UltraGridColumn column in band.Columns)
                    column.Hidden = Array.IndexOf(parts, column.Key, 1) < 0;
                for (int i = 1; i < parts.Length; i++)
                {
                    if (band.Columns.Exists(parts[i]))
                        band.Columns.Move(band.Columns[parts[i]], i - 1);
                }
            }
        }

        public void AutoFitColumns() { HostLog.Write("Grid.AutoFitColumns"); }
        public void ShowColumnsDialog() { HostLog.Write("Grid.ShowColumnsDialog"); }
        public bool CanExpandAll { get { return DisplayLayout.Bands.Count > 1; } }
        public void ExpandAll() { HostLog.Write("Grid.ExpandAll"); }
        public void CollapseAll() { HostLog.Write("Grid.CollapseAll"); }

        /// <summary>True when the row's data row is deleted or no longer in its table.</summary>
        internal static bool IsGone(UltraGridRow row)
        {
            return (row.ListObject.RowState & (DataRowState.Deleted | DataRowState.Detached)) != 0;
        }

        /// <summary>The selected rows of the active cell's band, other than the active cell's row.</summary>
        private List<UltraGridRow> FillDownRows()
        {
            UltraGridCell cell = ActiveCell;
            return cell == null ? new List<UltraGridRow>()
                : Selected.Rows.Where(r => r.Band == cell.Row.Band && r != cell.Row).ToList();
        }

        public bool CanFillDown { get { return FillDownRows().Count > 0; } }

        /// <summary>Copies the active cell's value into its column of the other selected rows.</summary>
        public void FillDown()
        {
            foreach (UltraGridRow row in FillDownRows())
                row.ListObject[ActiveCell.Column.Key] = ActiveCell.Row.GetCellValue(ActiveCell.Column);
        }

        public bool CanCopy { get { return Selected.Rows.Count > 0; } }
        public void Copy() { HostLog.Write("Grid.Copy"); }
        public bool CanDelete { get { return false; } }
        public void Delete() { HostLog.Write("Grid.Delete"); }
        public bool CanPaste { get { return false; } }
        public void Paste() { HostLog.Write("Grid.Paste"); }
        public bool CanPrint { get { return DisplayLayout.Bands.Count > 0; } }
        public void PageSetup() { HostLog.Write("Grid.PageSetup"); }
        public void Print(bool displayDialog) { HostLog.Write("Grid.Print"); }
        public void DisplayPrintPreview() { HostLog.Write("Grid.PrintPreview"); }

        /// <summary>The grid column ("Band.Column") of a column name, given alone or with its band, or null.</summary>
        public string GetPlottableColumn(string column)
        {
            int dot = column.IndexOf('.');
            IEnumerable<UltraGridBand> bands = DisplayLayout.Bands;
            if (dot >= 0)
                bands = bands.Where(b => b.Key == column.Substring(0, dot));
            UltraGridBand band = bands.FirstOrDefault(b => b.Columns.Exists(column.Substring(dot + 1)));
            return band == null ? null : band.Key + "." + column.Substring(dot + 1);
        }

        /// <summary>A column of numbers can be plotted.</summary>
        public bool IsPlottableColumn(string plottableColumn)
        {
            if (plottableColumn == null)
                return false;
            int dot = plottableColumn.IndexOf('.');
            UltraGridBand band = dot < 0 ? null : Band(plottableColumn.Substring(0, dot));
            DataColumn column = band == null ? null : band.Table.Columns[plottableColumn.Substring(dot + 1)];
            return column != null && Type.GetTypeCode(column.DataType) >= TypeCode.SByte && Type.GetTypeCode(column.DataType) <= TypeCode.Decimal;
        }
    }

    /// <summary>A grid whose columns can be plotted.</summary>
    public interface IPlottableGrid
    {
        string GetPlottableColumn(string column);
        bool IsPlottableColumn(string plottableColumn);
    }
}

// Stand-in for the commercial grid control (Infragistics UltraWinGrid): a Control bound to a data
// source that shows one band per table, with the members that the host's grid and the
// script-interface layer call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGrid : Control
    {
        private readonly UltraGridLayout m_layout = new UltraGridLayout();
        private readonly SelectedItems m_selected = new SelectedItems();
        private UltraGridRow m_activeRow;

        public UltraGridLayout DisplayLayout { get { return m_layout; } }
        public SelectedItems Selected { get { return m_selected; } }

        /// <summary>Raised when another row becomes the active row.</summary>
        public event EventHandler AfterRowActivate;

        public UltraGridRow ActiveRow
        {
            get { return m_activeRow; }
            set
            {
                if (m_activeRow == value)
                    return;
                m_activeRow = value;
                if (value != null && AfterRowActivate != null)
                    AfterRowActivate(this, EventArgs.Empty);
            }
        }
        public UltraGridCell ActiveCell { get; set; }

        /// <summary>
        /// Binds a DataSet (one band per table, or only the tables named) or a single DataTable.
        /// </summary>
        public void SetDataBinding(object dataSource, params string[] tableNames)
        {
            m_layout.Bands.Clear();
            m_selected.Rows.Clear();
            ActiveRow = null;
            ActiveCell = null;
            DataSet dataSet = dataSource as DataSet;
            if (dataSet != null)
            {
                foreach (DataTable table in dataSet.Tables)
                {
                    // Each table named (or every table, when no names are given) becomes a flat
                    // band of its own; this stub builds no child bands from the DataSet's
                    // relations, unlike the real grid, which shows related tables as nested child
                    // bands.
                    if (tableNames == null || tableNames.Length == 0 || Array.IndexOf(tableNames, table.TableName) >= 0)
                        m_layout.Bands.Add(new UltraGridBand(table));
                }
            }
            else if (dataSource is DataTable)
            {
                m_layout.Bands.Add(new UltraGridBand((DataTable)dataSource));
            }
        }
    }

    public class UltraGridLayout
    {
        private readonly BandsCollection m_bands = new BandsCollection();
        public BandsCollection Bands { get { return m_bands; } }
    }

    public class KeyedCollection<T> : IEnumerable<T> where T : IKeyedItem
    {
        private readonly List<T> m_items = new List<T>();
        public int Count { get { return m_items.Count; } }
        public T this[string key]
        {
            get
            {
                int i = IndexOf(key);
                if (i < 0) throw new ArgumentException("Key not found: " + key);
                return m_items[i];
            }
        }
        public bool Exists(string key) { return IndexOf(key) >= 0; }
        public int IndexOf(string key) { return m_items.FindIndex(x => x.Key == key); }
        public int IndexOf(T item) { return m_items.IndexOf(item); }
        internal void Add(T item) { m_items.Add(item); }
        internal void Insert(int index, T item) { m_items.Insert(index, item); }
        internal void Remove(T item) { m_items.Remove(item); }
        internal void Clear() { m_items.Clear(); }
        public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
    }

    public interface IKeyedItem { string Key { get; } }

    public class BandsCollection : KeyedCollection<UltraGridBand> { }

    public class ColumnsCollection : KeyedCollection<UltraGridColumn>
    {
        /// <summary>Moves a column to a new position in the display order.</summary>
        public void Move(UltraGridColumn column, int index)
        {
            Remove(column);
            Insert(Math.Max(0, Math.Min(index, Count)), column);
        }
    }

    public class UltraGridBand : IKeyedItem
    {
        private readonly ColumnsCollection m_columns = new ColumnsCollection();
        private readonly List<UltraGridRow> m_rows = new List<UltraGridRow>();

        public UltraGridBand(DataTable table)
        {
            Table = table;
            foreach (DataColumn c in table.Columns)
                m_columns.Add(new UltraGridColumn(this, c));
            // The rows are copied only once, when the band is built, so rows added to or removed
            // from the table afterwards never appear here, unlike the real grid, which follows
            // changes in its bound data source.
            foreach (DataRow r in table.Rows)
                m_rows.Add(new UltraGridRow(this, r));
        }

        public string Key { get { return Table.TableName; } }
        public DataTable Table { get; private set; }
        public ColumnsCollection Columns { get { return m_columns; } }
        public List<UltraGridRow> Rows { get { return m_rows; } }
    }

    public class UltraGridColumn : IKeyedItem
    {
        internal UltraGridColumn(UltraGridBand band, DataColumn column)
        {
            Band = band;
            Key = column.ColumnName;
            Caption = column.Caption;
        }

        public UltraGridBand Band { get; private set; }
        public string Key { get; private set; }
        public string Caption { get; set; }
        public bool Hidden { get; set; }
    }

    public class UltraGridRow
    {
        internal UltraGridRow(UltraGridBand band, DataRow row)
        {
            Band = band;
            ListObject = row;
        }

        public UltraGridBand Band { get; private set; }
        public DataRow ListObject { get; private set; }

        public object GetCellValue(UltraGridColumn column)
        {
            return ListObject[column.Key];
        }
    }

    public class UltraGridCell
    {
        public UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraGridRow Row { get; private set; }
        public UltraGridColumn Column { get; private set; }
    }

    public class SelectedItems
    {
        private readonly List<UltraGridRow> m_rows = new List<UltraGridRow>();
        public List<UltraGridRow> Rows { get { return m_rows; } }
    }
}

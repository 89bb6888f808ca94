// Stand-in for the host application's dialogs (Dialogs): batch attributes, row
// selection with its shift-retention-time and average-qualifier-ratios forms, help ids and plot
// export.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Dialogs
{
    public class BatchAttributesDialog : Form
    {
        private readonly Label m_label = new Label { Dock = DockStyle.Fill };

        public BatchAttributesDialog()
        {
            Text = "Batch Properties";
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(m_label);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = ok;
        }

        public void Initialize(InstrumentType instrumentType, BatchAttributes attributes)
        {
            m_label.Text = "Instrument: " + instrumentType + "\nBatch state: " + attributes.BatchState;
        }
    }

    /// <summary>Ties a help id to a control while it shows.</summary>
    public sealed class ControlHelpMap : IDisposable
    {
        public ControlHelpMap(Control control, int helpId)
        {
            Control = control;
            HelpId = helpId;
        }

        public Control Control { get; private set; }
        public int HelpId { get; private set; }
        public void Dispose() { }
    }

    /// <summary>A plain dialog over the export parameters: a property grid with OK and Cancel.</summary>
    public static class ExportPlotDialog
    {
        public static bool ShowDialog(PlotControl control, IExportPlotParameters parameters)
        {
            using (Form dialog = new Form { Text = "Export Graphics", Size = new Size(400, 350) })
            {
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                dialog.Controls.Add(new PropertyGrid { SelectedObject = parameters, Dock = DockStyle.Fill });
                dialog.Controls.Add(cancel);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                // The grid edits the parameters in place; Cancel puts back the values they had.
                PropertyInfo[] properties = typeof(IExportPlotParameters).GetProperties();
                object[] before = Array.ConvertAll(properties, p => p.GetValue(parameters, null));
                if (dialog.ShowDialog(control) == DialogResult.OK)
                    return true;
                for (int i = 0; i < properties.Length; i++)
                    properties[i].SetValue(parameters, before[i], null);
                return false;
            }
        }
    }

    /// <summary>A grid of the rows of a data view from which the user selects rows.</summary>
    public class SelectDataRowsDialog : Form
    {
        private readonly DataGridView m_grid = new DataGridView();
        private readonly Label m_label = new Label();
        private readonly List<KeyValuePair<string, bool>> m_pendingSelections = new List<KeyValuePair<string, bool>>();
        private DataView m_dataView;

        public SelectDataRowsDialog()
        {
            Size = new Size(500, 400);
            m_grid.Dock = DockStyle.Fill;
            m_grid.AutoGenerateColumns = false;
            m_grid.ReadOnly = true;
            m_grid.AllowUserToAddRows = false;
            m_grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_grid.DataBindingComplete += delegate { ApplySelections(); };
            m_label.Dock = DockStyle.Top;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(m_grid);
            Controls.Add(m_label);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            OptionsPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30 };
            Controls.Add(OptionsPanel);
        }

        /// <summary>Where derived dialogs put their own inputs.</summary>
        protected FlowLayoutPanel OptionsPanel { get; private set; }

        public bool MultiSelect
        {
            get { return m_grid.MultiSelect; }
            set { m_grid.MultiSelect = value; }
        }

        public string LabelText
        {
            get { return m_label.Text; }
            set { m_label.Text = value; }
        }

        public void SetDataView(DataView dataView)
        {
            m_dataView = dataView;
            m_grid.DataSource = dataView;
        }

        public void ClearColumns()
        {
            m_grid.Columns.Clear();
        }

        public void AddColumn(string name, string caption, string format)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.Name = name;
            column.DataPropertyName = name;
            column.HeaderText = caption;
            if (format != null)
                column.DefaultCellStyle.Format = format;
            m_grid.Columns.Add(column);
        }

        /// <summary>
        /// Selects (or unselects) the rows that match the condition; without MultiSelect a selection
        /// replaces the earlier one and takes the first matching row only.
        /// </summary>
        public void SelectRows(string condition, bool select)
        {
            m_pendingSelections.Add(new KeyValuePair<string, bool>(condition, select));
            ApplySelections();
        }

        /// <summary>The grid selects its first row when shown; only the asked-for selection stays.</summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ApplySelections();
        }

        private void ApplySelections()
        {
            if (m_dataView == null || m_grid.Rows.Count == 0)
                return;
            m_grid.ClearSelection();
            foreach (KeyValuePair<string, bool> selection in m_pendingSelections)
            {
                HashSet<DataRow> matches = new HashSet<DataRow>(m_dataView.Table.Select(selection.Key));
                if (selection.Value && !MultiSelect)
                    m_grid.ClearSelection();
                foreach (DataGridViewRow row in m_grid.Rows)
                {
                    DataRowView view = row.DataBoundItem as DataRowView;
                    if (view != null && matches.Contains(view.Row))
                    {
                        row.Selected = selection.Value;
                        if (selection.Value && !MultiSelect)
                            break;
                    }
                }
            }
        }

        public DataRow[] GetSelectedRows()
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                DataRowView view = row.DataBoundItem as DataRowView;
                if (row.Selected && view != null)
                    rows.Add(view.Row);
            }
            return rows.ToArray();
        }
    }

    public class ShiftRetentionTimeDialog : SelectDataRowsDialog
    {
        private readonly NumericUpDown m_absolute = new NumericUpDown { DecimalPlaces = 3, Minimum = -1000, Maximum = 1000 };
        private readonly NumericUpDown m_relative = new NumericUpDown { DecimalPlaces = 1, Minimum = 0, Maximum = 100 };

        public ShiftRetentionTimeDialog()
        {
            Text = "Shift Retention Time";
            OptionsPanel.Controls.Add(new Label { Text = "Absolute shift", AutoSize = true });
            OptionsPanel.Controls.Add(m_absolute);
            OptionsPanel.Controls.Add(new Label { Text = "Relative shift (%)", AutoSize = true });
            OptionsPanel.Controls.Add(m_relative);
        }

        public float AbsoluteShift
        {
            get { return (float)m_absolute.Value; }
            set { m_absolute.Value = (decimal)value; }
        }

        public float RelativeShift
        {
            get { return (float)m_relative.Value; }
            set { m_relative.Value = (decimal)value; }
        }
    }

    public class AverageQualifierRatiosDialog : SelectDataRowsDialog
    {
        private readonly CheckBox m_cals = new CheckBox { Text = "Calibrations", AutoSize = true };
        private readonly CheckBox m_qcs = new CheckBox { Text = "QCs", AutoSize = true };

        public AverageQualifierRatiosDialog()
        {
            Text = "Average Qualifier Ratios";
            OptionsPanel.Controls.Add(m_cals);
            OptionsPanel.Controls.Add(m_qcs);
        }

        public bool CalsChecked
        {
            get { return m_cals.Checked; }
            set { m_cals.Checked = value; }
        }

        public bool QCsChecked
        {
            get { return m_qcs.Checked; }
            set { m_qcs.Checked = value; }
        }
    }
}

// Stand-in for the host application's grid exporters (Grid): delimited text, XML and an Excel
// workbook (SpreadsheetML 2003) of the visible columns of every band.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid
{
    internal static class GridExport
    {
        internal static List<UltraGridColumn> VisibleColumns(UltraGridBand band)
        {
            return band.Columns.Where(c => !c.Hidden).ToList();
        }

        internal static string Text(object value)
        {
            return value == null || value == DBNull.Value ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Per band: a line of column captions, then one line per row.</summary>
    public sealed class GridTextExporter : IDisposable
    {
        private readonly TextWriter m_writer;
        private readonly string m_delimiter;

        public GridTextExporter(TextWriter writer, string delimiter)
        {
            m_writer = writer;
            m_delimiter = delimiter;
        }

        public void Export(GridControlBase grid)
        {
            foreach (UltraGridBand band in grid.DisplayLayout.Bands)
            {
                List<UltraGridColumn> columns = GridExport.VisibleColumns(band);
                m_writer.WriteLine(string.Join(m_delimiter, columns.Select(c => Quote(c.Caption))));
                foreach (UltraGridRow row in band.Rows)
                    m_writer.WriteLine(string.Join(m_delimiter, columns.Select(c => Quote(GridExport.Text(row.GetCellValue(c))))));
            }
        }

        private string Quote(string text)
        {
            if (text.Contains(m_delimiter) || text.Contains("\"") || text.Contains("\n"))
                return "\"" + text.Replace("\"", "\"\"") + "\"";
            return text;
        }

        public void Dispose() { m_writer.Flush(); }
    }

    /// <summary>A root element of the given name holding one element per row, named by its band.</summary>
    public sealed class GridXmlExporter : IDisposable
    {
        private readonly XmlWriter m_writer;
        private readonly string m_rootName;

        public GridXmlExporter(XmlWriter writer, string rootName)
        {
            m_writer = writer;
            m_rootName = rootName;
        }

        public void Export(GridControlBase grid)
        {
            m_writer.WriteStartDocument();
            m_writer.WriteStartElement(m_rootName);
            foreach (UltraGridBand band in grid.DisplayLayout.Bands)
            {
                List<UltraGridColumn> columns = GridExport.VisibleColumns(band);
                foreach (UltraGridRow row in band.Rows)
                {
                    m_writer.WriteStartElement(XmlConvert.EncodeLocalName(band.Key));
                    foreach (UltraGridColumn column in columns)
                        m_writer.WriteElementString(XmlConvert.EncodeLocalName(column.Key), GridExport.Text(row.GetCellValue(column)));
                    m_writer.WriteEndElement();
                }
            }
            m_writer.WriteEndElement();
            m_writer.WriteEndDocument();
        }

        public void Dispose() { m_writer.Flush(); }
    }

    /// <summary>A SpreadsheetML 2003 workbook with one worksheet per band.</summary>
    public sealed class GridExcelExporter : IDisposable
    {
        private const string Ss = "urn:schemas-microsoft-com:office:spreadsheet";
        private readonly string m_file;

        public GridExcelExporter(string file)
        {
            m_file = file;
        }

        public void Export(GridControlBase grid)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(m_file, settings))
            {
                writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                writer.WriteStartElement("Workbook", Ss);
                writer.WriteAttributeString("xmlns", "ss", null, Ss);
                foreach (UltraGridBand band in grid.DisplayLayout.Bands)
                {
                    List<UltraGridColumn> columns = GridExport.VisibleColumns(band);
                    writer.WriteStartElement("Worksheet", Ss);
                    writer.WriteAttributeString("Name", Ss, band.Key);
                    writer.WriteStartElement("Table", Ss);
                    WriteRow(writer, columns.Select(c => (object)c.Caption));
                    foreach (UltraGridRow row in band.Rows)
                        WriteRow(writer, columns.Select(c => row.GetCellValue(c)));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        private static void WriteRow(XmlWriter writer, IEnumerable<object> values)
        {
            writer.WriteStartElement("Row", Ss);
            foreach (object value in values)
            {
                bool number = value is short || value is int || value is double || value is float;
                writer.WriteStartElement("Cell", Ss);
                writer.WriteStartElement("Data", Ss);
                writer.WriteAttributeString("Type", Ss, number ? "Number" : "String");
                writer.WriteString(GridExport.Text(value));
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public void Dispose() { }
    }
}

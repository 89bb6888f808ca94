/*
 * Exercises the IGrid interface on two grids that both show the Calibration band: the worktable
 * pane and the curve-fit assistant table of the calibration-curve pane. Each theory runs once per
 * grid, chosen by the string "Worktable" or anything else, and does its work inside m_host.Run.
 * The HostFixture keeps one application open for the whole "Host" collection. For that reason the
 * constructor reopens the example batch, and Dispose hides the assistant, reopens the batch and
 * deletes every temp file handed out by Temp. Exports are checked by reading the written files
 * back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Grid;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Infragistics.Win.UltraWinGrid;
using Xunit;

/// <summary>IGrid jobs on the Calibration band through GridPaneBase (worktable) and the curve-fit table's own code.</summary>
[Collection("Host")]
public class GridTests : IDisposable
{
    private readonly HostFixture m_host;
    /// <summary>
    /// Every path handed out by Temp, deleted in Dispose whether or not the test wrote it;
    /// File.Delete does not throw for a missing file, which HiddenCurveFitAssistantHasNoGrid relies
    /// on.
    /// </summary>
    private readonly List<string> m_files = new List<string>();

    public GridTests(HostFixture host)
    {
        m_host = host;
        // xUnit builds a new instance per test, so each test starts from the freshly opened
        // example batch whatever earlier tests navigated or edited.
        m_host.OpenExampleBatch();
    }

    public void Dispose()
    {
        // Grid makes the assistant visible; hiding it here keeps later tests in the collection
        // from seeing a shown assistant, since they expect it hidden and gridless.
        m_host.Run(() => m_host.UI.CalCurvePane.CurveFitAssistantTable.Visible = false);
        m_host.OpenExampleBatch();
        m_files.ForEach(File.Delete);
    }

    /// <summary>
    /// Any name other than "Worktable" yields the curve-fit assistant, which is shown first because
    /// its grid exists only while it is visible.
    /// </summary>
    private IGrid Grid(string which)
    {
        if (which == "Worktable")
            return m_host.UI.WorktablePane;
        ICurveFitAssistantTable table = m_host.UI.CalCurvePane.CurveFitAssistantTable;
        table.Visible = true;
        return table;
    }

    /// <summary>
    /// Returns the UltraWinGrid control behind the same choice, so a test can set the active row,
    /// cell and selection directly and then read them back through IGrid.
    /// </summary>
    private GridControlBase HostGrid(string which)
    {
        return which == "Worktable" ? m_host.Form.WorktablePane.GridControl : m_host.Form.CalCurvePane.CurveFitAssistantTable;
    }

    private string Temp(string ext)
    {
        // A new Guid per call keeps names unique, so repeated exports within one test never
        // collide.
        string file = Path.Combine(Path.GetTempPath(), "grid5-" + Guid.NewGuid() + ext);
        m_files.Add(file);
        return file;
    }

    /// <summary>
    /// Exports the whole grid and returns the elements named after the band in document order,
    /// which is how the sort test observes row order; the root must be Quant.
    /// </summary>
    private XElement[] XmlRows(IGrid grid, string band)
    {
        string file = Temp(".xml");
        grid.ExportToXml(file);
        XElement root = XDocument.Load(file).Root;
        Assert.Equal("Quant", root.Name.LocalName);
        return root.Elements(band).ToArray();
    }

    [Theory, InlineData("Worktable"), InlineData("CurveFit")]
    public void ActiveAndSelectedRowsComeFromTheGrid(string which)
    {
        m_host.Run(() =>
        {
            IGrid grid = Grid(which);
            // Opening the batch navigates the worktable to the first sample's first compound row.
            Assert.Equal(which == "Worktable" ? "TargetCompound" : null, grid.ActiveBandName);
            Assert.Null(grid.ActiveColumnName);
            Assert.Empty(grid.GetSelectedRows());

            GridControlBase host = HostGrid(which);
            UltraGridBand band = host.DisplayLayout.Bands["Calibration"];
            // Row index 1 is the second calibration row: level 2, standard file Cal_L2.d, as the
            // asserts below confirm.
            UltraGridRow row = band.Rows[1];
            // Activating a row gives a band but no column; a column appears only once a cell is
            // active.
            host.ActiveRow = row;
            Assert.Equal("Calibration", grid.ActiveBandName);
            Assert.Null(grid.ActiveColumnName);
            host.ActiveCell = new UltraGridCell(row, band.Columns["LevelID"]);
            Assert.Equal("LevelID", grid.ActiveColumnName);

            // Selection is separate from activation; the selected row comes back as an IGridRow
            // indexed by column name, and LevelID is typed short, hence the (short)2.
            host.Selected.Rows.Add(row);
            IGridRow selected = grid.GetSelectedRows().Single();
            Assert.Equal("Calibration", selected.BandName);
            Assert.Equal("Cal_L2.d", selected["CalibrationSTDPathName"]);
            Assert.Equal((short)2, selected["LevelID"]);
        });
    }

    [Theory, InlineData("Worktable"), InlineData("CurveFit")]
    public void ColumnNamesCaptionsAndExistence(string which)
    {
        m_host.Run(() =>
        {
            IGrid grid = Grid(which);
            // This bound order is the baseline for the column-position checks in the hide/show
            // test.
            Assert.Equal(new[] { "BatchID", "SampleID", "CompoundID", "LevelID", "CalibrationType", "CalibrationSTDPathName", "LevelConcentration" },
                grid.GetColumnNames("Calibration"));
            Assert.Equal("LevelID", grid.GetColumnCaption("Calibration", "LevelID"));
            Assert.Equal("Calibration", grid.GetLogicalBandName("Calibration", "LevelID"));
            Assert.Equal("LevelID", grid.GetLogicalColumnName("Calibration", "LevelID"));
            Assert.True(grid.ColumnExists("Calibration", "LevelID"));
            // An unknown band or column yields false rather than an exception.
            Assert.False(grid.ColumnExists("NoBand", "LevelID"));
            Assert.False(grid.ColumnExists("Calibration", "NoColumn"));
        });
    }

    [Theory, InlineData("Worktable"), InlineData("CurveFit")]
    public void HideShowAndResetColumnsRememberTheLastColumn(string which)
    {
        m_host.Run(() =>
        {
            IGrid grid = Grid(which);
            // Hiding records the band and column as both the last raw and last logical names; the
            // pairs match because Calibration names map to themselves, as GetLogicalBandName
            // showed.
            grid.HideColumn("Calibration", "CalibrationType");
            Assert.False(grid.IsColumnVisible("Calibration", "CalibrationType"));
            Assert.Equal("Calibration", grid.LastRawBandName);
            Assert.Equal("CalibrationType", grid.LastRawColumnName);
            Assert.Equal("Calibration", grid.LastLogicalBandName);
            Assert.Equal("CalibrationType", grid.LastLogicalColumnName);

            // The third argument is the column to place it after, so CalibrationType moves to
            // index 1, right behind BatchID.
            grid.ShowColumn("Calibration", "CalibrationType", "BatchID");
            Assert.True(grid.IsColumnVisible("Calibration", "CalibrationType"));
            Assert.Equal("CalibrationType", grid.GetColumnNames("Calibration")[1]);

            grid.HideColumn("Calibration", "LevelID");
            // Reset restores visibility and the original order, putting SampleID back at index 1.
            grid.ResetColumns();
            Assert.True(grid.IsColumnVisible("Calibration", "LevelID"));
            Assert.Equal("SampleID", grid.GetColumnNames("Calibration")[1]);
        });
    }

    /// <summary>
    /// Each character is the LevelID of one exported Calibration row: nine rows in the worktable,
    /// two in the assistant. Sorting with false puts level 2 first, so "121121121" becomes
    /// "222111111"; ResetSort brings back the bound order.
    /// </summary>
    [Theory, InlineData("Worktable", "121121121", "222111111"), InlineData("CurveFit", "12", "21")]
    public void XmlExportListsTheRowsInSortOrder(string which, string levels, string sorted)
    {
        m_host.Run(() =>
        {
            IGrid grid = Grid(which);
            // Re-exported on each call, so every assert sees the grid's current order.
            Func<string> exported = () => string.Concat(XmlRows(grid, "Calibration").Select(e => e.Element("LevelID").Value));
            Assert.Equal(levels, exported());
            grid.Sort("Calibration", "LevelID", false);
            Assert.Equal(sorted, exported());
            grid.ResetSort();
            Assert.Equal(levels, exported());
        });
    }

    [Theory, InlineData("Worktable"), InlineData("CurveFit")]
    public void ColumnSettingsAreSavedAndLoaded(string which)
    {
        m_host.Run(() =>
        {
            IGrid grid = Grid(which);
            string file = Temp(".txt");
            Assert.True(grid.SupportsSaveLoadColumnSettings());
            grid.HideColumn("Calibration", "LevelConcentration");
            // The settings file is saved with the column hidden, ResetColumns shows it again, and
            // loading hides it once more, which shows that the file carries the setting.
            grid.SaveColumnSettings(file);
            grid.ResetColumns();
            Assert.True(grid.IsColumnVisible("Calibration", "LevelConcentration"));
            grid.LoadColumnSettings(file);
            Assert.False(grid.IsColumnVisible("Calibration", "LevelConcentration"));
        });
    }

    [Theory, InlineData("Worktable"), InlineData("CurveFit")]
    public void TextExportWithCommaOrTabReplacesTheFile(string which)
    {
        m_host.Run(() =>
        {
            IGrid grid = Grid(which);
            string file = Temp(".csv");
            // The file holds a header line and one line per row; the empty LevelConcentration
            // leaves a trailing delimiter.
            grid.ExportToText(file, ",");
            string[] comma = File.ReadAllLines(file);
            Assert.Contains("BatchID,SampleID,CompoundID,LevelID,CalibrationType,CalibrationSTDPathName,LevelConcentration", comma);
            Assert.Contains("1,1,1,2,External,Cal_L2.d,", comma);
            // Writing to the same path replaces the file instead of appending, as the equal line
            // counts show.
            grid.ExportToText(file, "\t");
            string[] tab = File.ReadAllLines(file);
            Assert.Contains("1\t1\t1\t2\tExternal\tCal_L2.d\t", tab);
            Assert.Equal(comma.Length, tab.Length);
        });
    }

    /// <summary>
    /// The worktable writes one worksheet per band, six in all; the assistant writes only
    /// Calibration.
    /// </summary>
    [Theory, InlineData("Worktable", 6), InlineData("CurveFit", 1)]
    public void ExcelExportHasOneSheetPerBand(string which, int sheets)
    {
        m_host.Run(() =>
        {
            string file = Temp(".xml");
            Grid(which).ExportToExcel(file);
            // Spreadsheet XML namespace; each worksheet's Name attribute is its band name.
            XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
            XElement[] worksheets = XDocument.Load(file).Root.Elements(ss + "Worksheet").ToArray();
            Assert.Equal(sheets, worksheets.Length);
            XElement[] rows = worksheets.Single(w => (string)w.Attribute(ss + "Name") == "Calibration").Descendants(ss + "Row").ToArray();
            // Cell index 3 is the LevelID column, fourth in bound order; the first row holds the
            // captions and the next two hold levels 1 and 2.
            Assert.Equal(new[] { "LevelID", "1", "2" }, rows.Take(3).Select(r => r.Elements(ss + "Cell").ElementAt(3).Value));
            // Numeric columns are written with Data Type "Number", not as text.
            Assert.Equal("Number", (string)rows[1].Descendants(ss + "Data").ElementAt(3).Attribute(ss + "Type"));
        });
    }

    [Theory, InlineData("Worktable", true), InlineData("CurveFit", false)]
    public void ScreenActionsGoToTheHost(string which, bool canExpand)
    {
        // Logged captures the host's log entries joined by "|"; each screen action logs one entry
        // even on the assistant, where CanExpandAll is false.
        string log = m_host.Logged(() =>
        {
            IGrid grid = Grid(which);
            Assert.Equal(canExpand, grid.CanExpandAll);
            grid.ExpandAll();
            grid.CollapseAll();
            grid.AutoFitColumns();
        });
        Assert.Equal("[host] Grid.ExpandAll|[host] Grid.CollapseAll|[host] Grid.AutoFitColumns", log);
    }

    [Fact]
    public void WorktablePaneClipboardAndPrintMembers()
    {
        string log = m_host.Logged(() =>
        {
            IWorktablePane pane = m_host.UI.WorktablePane;
            GridControlBase host = HostGrid("Worktable");
            // Copy needs a selection; one selected Batch row enables it while Delete and Paste
            // stay off.
            Assert.False(pane.CanCopy);
            host.Selected.Rows.Add(host.DisplayLayout.Bands["Batch"].Rows[0]);
            Assert.True(pane.CanCopy);
            Assert.False(pane.CanDelete);
            Assert.False(pane.CanPaste);
            Assert.True(pane.CanPrint);
            // Each command is called whatever its Can flag says, and the log shows that every one
            // still reaches the host grid.
            pane.Copy();
            pane.Delete();
            pane.Paste();
            pane.PageSetup();
            pane.Print(true);
            pane.PrintPreview();
        });
        Assert.Equal("[host] Grid.Copy|[host] Grid.Delete|[host] Grid.Paste|[host] Grid.PageSetup|[host] Grid.Print|[host] Grid.PrintPreview", log);
    }

    [Fact]
    public void MethodTableGridShowsTheMethodWhileItIsEdited()
    {
        m_host.Run(() =>
        {
            IMethodTablePane pane = m_host.UI.MethodTablePane;
            // The method table shows data only while a method is open for editing.
            m_host.UI.ExecuteCommand(null, typeof(CmdOpenMethod), HostFixture.ExampleFolder, "Example.method.xml");
            try
            {
                // While a method is edited, the pane carries method bands, not batch ones such as
                // Batch.SampleName.
                Assert.False(pane.ColumnExists("Batch", "SampleName"));
                Assert.Equal(new[] { "Caffeine", "Theophylline", "Caffeine-d9" },
                    XmlRows(pane, "TargetCompound").Select(e => e.Element("CompoundName").Value));
            }
            finally
            {
                // Closed in finally so a failed assert never leaves the shared host editing a
                // method.
                m_host.UI.ExecuteCommand(null, typeof(CmdCloseMethod));
            }
            // Once the method is closed, its bands are gone and printing is off.
            Assert.False(pane.ColumnExists("TargetCompound", "CompoundName"));
            Assert.False(pane.CanPrint);
        });
    }

    [Fact]
    public void CurveFitAssistantFollowsTheCurrentCompound()
    {
        m_host.Run(() =>
        {
            ICurveFitAssistantTable table = m_host.UI.CalCurvePane.CurveFitAssistantTable;
            table.Visible = true;
            Assert.True(table.Visible);
            // Two calibration rows for compound 1, the compound current after the batch opens.
            Assert.Equal(new[] { "1", "1" }, XmlRows(table, "Calibration").Select(e => e.Element("CompoundID").Value));
            // Moving to compound 2 rebinds the assistant to that compound's single calibration
            // row.
            m_host.UI.WorktablePane.NextCompound();
            Assert.Equal(new[] { "2" }, XmlRows(table, "Calibration").Select(e => e.Element("CompoundID").Value));
            table.Visible = false;
            Assert.False(table.Visible);
        });
    }

    /// <summary>The assistant's grid is there only while the assistant is shown.</summary>
    [Fact]
    public void HiddenCurveFitAssistantHasNoGrid()
    {
        m_host.Run(() =>
        {
            ICurveFitAssistantTable grid = m_host.UI.CalCurvePane.CurveFitAssistantTable;
            grid.Visible = false;
            // While hidden, the queries return null, false or empty instead of throwing.
            Assert.Null(grid.ActiveBandName);
            Assert.Null(grid.GetColumnNames("Calibration"));
            Assert.Null(grid.GetColumnCaption("Calibration", "LevelID"));
            Assert.False(grid.ColumnExists("Calibration", "LevelID"));
            Assert.False(grid.SupportsSaveLoadColumnSettings());
            Assert.Empty(grid.GetSelectedRows());
            string file = Temp(".csv");
            // Exports and settings saves do nothing while hidden, so the temp file is never
            // created.
            grid.ExportToText(file, ",");
            grid.ExportToXml(file);
            grid.ExportToExcel(file);
            grid.SaveColumnSettings(file);
            Assert.False(File.Exists(file));
            // The last-column properties throw NullReferenceException while hidden; the test fixes
            // that behaviour.
            Assert.Throws<NullReferenceException>(() => grid.LastRawBandName);
            Assert.Throws<NullReferenceException>(() => grid.LastLogicalColumnName);
        });
    }

    [Fact]
    public void CommaExportIsEncodedByCulture()
    {
        // A non-ASCII sample name whose presence in the export shows how the file was encoded.
        string name = "\u8a66\u6599";
        Encoding shiftJis = Encoding.GetEncoding("shift_jis");
        // Sets the UI thread's culture for one export and restores it in finally, because the
        // culture stays on that thread for later tests; the helper returns whether the file,
        // decoded with the given encoding, contains the name.
        Func<string, string, Encoding, bool> export = (culture, delimiter, encoding) => m_host.Run(() =>
        {
            CultureInfo current = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                string file = Temp(".csv");
                m_host.UI.WorktablePane.ExportToText(file, delimiter);
                return encoding.GetString(File.ReadAllBytes(file)).Contains(name);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = current;
            }
        });
        // Writes the name straight into the first Batch row of the data set; Dispose reopens the
        // batch, which drops the edit.
        m_host.Run(() => m_host.Form.PresentationState.Context.BatchDataSet.Batch.Rows[0]["SampleName"] = name);
        // A comma export under ja-JP decodes as Shift-JIS, while a tab export and the neutral "ja"
        // culture decode with Encoding.Default.
        Assert.True(export("ja-JP", ",", shiftJis));
        Assert.True(export("ja-JP", "\t", Encoding.Default));
        Assert.True(export("ja", ",", Encoding.Default));
        // A second name, exported under zh-CN, decodes as GB2312.
        name = "\u836f";
        m_host.Run(() => m_host.Form.PresentationState.Context.BatchDataSet.Batch.Rows[0]["SampleName"] = name);
        Assert.True(export("zh-CN", ",", Encoding.GetEncoding("gb2312")));
    }
}

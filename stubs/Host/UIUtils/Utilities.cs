// Stand-in for the host application's UI utilities (UIUtils): message boxes, help, wait cursor,
// number formats, application configuration and plot printing.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils
{
    public static class Utilities
    {
        public static void ShowExceptionMessage(IWin32Window owner, Exception e)
        {
            MessageBox.Show(owner, e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowMessage(Control parent, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(parent, message, caption, buttons, icon);
        }

        public static void ShowHelpContents(Control parent) { HostLog.Write("Help.Contents"); }
        public static void ShowHelpIndex(Control parent) { HostLog.Write("Help.Index"); }
        public static void ShowHelpSearch(Control parent) { HostLog.Write("Help.Search"); }
        public static void ShowHelpQuantitationDataSet(Control parent) { HostLog.Write("Help.QuantitationDataSet"); }
    }

    /// <summary>Shows the wait cursor until disposed.</summary>
    public sealed class ShowWaitCursor : IDisposable
    {
        private readonly Cursor m_previous = Cursor.Current;
        public ShowWaitCursor() { Cursor.Current = Cursors.WaitCursor; }
        public void Dispose() { Cursor.Current = m_previous; }
    }

    public static class NumberFormats
    {
        public static string GetColumnNumberFormat(InstrumentType instrumentType, string column)
        {
            return column == "RetentionTime" ? "0.000" : "0.####";
        }
    }

    public static class AppConfiguration
    {
        public static void Save()
        {
            Configuration.UIConfiguration.Save();
        }
    }

    public enum PrintPlotZoomType { Explicit, FitToPage, FitToContent }

    /// <summary>Page layout of a printed plot, kept in configuration as a string.</summary>
    public class PlotPageSettings
    {
        public PlotPageSettings()
        {
            Zoom = PrintPlotZoomType.FitToPage;
        }

        public PrintPlotZoomType Zoom { get; set; }

        public string GetConfigurationString()
        {
            return Zoom.ToString();
        }

        /// <summary>Null when the string holds no settings.</summary>
        public static PlotPageSettings LoadConfigurationString(string text)
        {
            PrintPlotZoomType zoom;
            if (string.IsNullOrEmpty(text) || !Enum.TryParse(text, out zoom) || !Enum.IsDefined(typeof(PrintPlotZoomType), zoom))
                return null;
            return new PlotPageSettings { Zoom = zoom };
        }

        public void ShowPageSetupDialog(Control control, PrinterSettings printerSettings, bool metric)
        {
            HostLog.Write("PageSetup " + control.Name + (printerSettings.DefaultPageSettings.Landscape ? " landscape" : " portrait"));
        }
    }

    /// <summary>Prints a plot on one page: fitted to the page's margins, or at its size on screen.</summary>
    public class PlotPrintDocument : PrintDocument
    {
        public PlotPrintDocument(Control control, PrinterSettings printerSettings, PlotPageSettings pageSettings)
        {
            Control = control;
            PageSettingsOfPlot = pageSettings;
            PrinterSettings = printerSettings;
            DefaultPageSettings = printerSettings.DefaultPageSettings;
            DocumentName = control.Name;
        }

        public Control Control { get; private set; }
        public PlotPageSettings PageSettingsOfPlot { get; private set; }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            Rectangle bounds = e.MarginBounds;
            if (PageSettingsOfPlot.Zoom == PrintPlotZoomType.Explicit)
                bounds.Size = Control.ClientSize;
            PlotControl plot = Control as PlotControl;
            if (plot != null)
            {
                plot.DrawPageTo(e.Graphics, bounds);
            }
            else
            {
                using (Bitmap image = new Bitmap(Math.Max(1, Control.Width), Math.Max(1, Control.Height)))
                {
                    Control.DrawToBitmap(image, new Rectangle(Point.Empty, image.Size));
                    e.Graphics.DrawImage(image, bounds);
                }
            }
        }
    }

    public static class PrintUtils
    {
        private static PrinterSettings s_printerSettings;

        public static PrinterSettings PrinterSettings
        {
            get
            {
                if (s_printerSettings == null)
                    s_printerSettings = new PrinterSettings();
                return s_printerSettings;
            }
        }

        /// <summary>
        /// Lays the document's pages out through a preview controller (the printer, a device, gets
        /// nothing) and logs how many there are.
        /// </summary>
        private static void Render(PrintDocument document, string action)
        {
            PreviewPrintController controller = new PreviewPrintController();
            document.PrintController = controller;
            document.Print();
            PreviewPageInfo[] pages = controller.GetPreviewPageInfo();
            foreach (PreviewPageInfo page in pages)
                page.Image.Dispose();
            HostLog.Write(action + " " + document.DocumentName + ": " + pages.Length + " page(s), "
                + (document.DefaultPageSettings.Landscape ? "landscape" : "portrait"));
        }

        public static void PrintPlot(PrintDocument document, bool displayDialog, bool metric)
        {
            Render(document, displayDialog ? "Print (with dialog)" : "Print");
        }

        public static void PrintPreviewPlot(PrintDocument document, bool metric)
        {
            Render(document, "PrintPreview");
        }
    }
}

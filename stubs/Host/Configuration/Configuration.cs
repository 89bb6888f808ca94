// Stand-in for the host application's configuration (Configuration): user settings of the UI and
// of each pane.
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Configuration
{
    public static class UIConfiguration
    {
        private static readonly List<string> s_recentBatches = new List<string>();
        private static readonly Dictionary<string, int> s_userValues = new Dictionary<string, int>();

        public static void AddRecentBatch(string batchPath, string batchFile)
        {
            string path = System.IO.Path.Combine(batchPath, batchFile);
            s_recentBatches.Remove(path);
            s_recentBatches.Insert(0, path);
        }

        public static string[] GetRecentBatches() { return s_recentBatches.ToArray(); }
        public static void ClearRecentBatches() { s_recentBatches.Clear(); }

        public static int GetUserValue(string section, string prefix, string name, int defaultValue)
        {
            int value;
            return s_userValues.TryGetValue(section + "/" + prefix + "/" + name, out value) ? value : defaultValue;
        }

        public static void SetUserValue(string section, string prefix, string name, int value)
        {
            s_userValues[section + "/" + prefix + "/" + name] = value;
        }

        public static void Save() { }

        public static bool ExportGraphicsAllPanes { get; set; }
        public static bool ExportGraphicsFitToPage { get; set; }
        public static float ExportGraphicsScale { get; set; }
        public static float ExportGraphicsPageWidth { get; set; }
        public static float ExportGraphicsPageHeight { get; set; }
        public static ImageFormat ExportGraphicsImageFormat { get; set; }
    }

    public static class ChromSpecConfiguration
    {
        public static string PrintPageSettings { get; set; }
        public static bool PrintLandscape { get; set; }
        public static void CopyTo(System.Configuration.Configuration configuration) { }
    }

    public static class CalCurveConfiguration
    {
        public static void CopyTo(System.Configuration.Configuration configuration) { }
    }

    public static class MetricsPlotConfiguration
    {
        public static string PrintPageSettings { get; set; }
        public static bool PrintLandscape { get; set; }
    }

    public static class SampleDataConfiguration
    {
        public static string PrintPageSettings { get; set; }
        public static bool PrintLandscape { get; set; }
    }

    public static class CompoundAtAGlanceConfiguration
    {
        public static string PrintPageSettings { get; set; }
        public static bool PrintLandscape { get; set; }
    }

    public static class WorktableConfiguration
    {
        /// <summary>The caption of a column: its name with spaces between the words.</summary>
        public static string GetColumnCaption(string table, string column, InstrumentType instrumentType)
        {
            System.Text.StringBuilder caption = new System.Text.StringBuilder();
            for (int i = 0; i < column.Length; i++)
            {
                if (i > 0 && char.IsUpper(column[i]) && char.IsLower(column[i - 1]))
                    caption.Append(' ');
                caption.Append(column[i]);
            }
            return caption.ToString();
        }
    }
}

// Stand-in for the host application's configuration (Configuration): user settings of the UI, kept
// in the user's configuration file, and the settings of each pane.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Configuration
{
    public static class UIConfiguration
    {
        /// <summary>Adds the batch at the top of the recent batches, removing it lower down.</summary>
        public static void AddRecentBatch(string batchPath, string batchFile)
        {
            string path = System.IO.Path.Combine(batchPath, batchFile);
            List<string> batches = new List<string>(GetRecentBatches());
            batches.Remove(path);
            batches.Insert(0, path);
            Change("recentBatches", settings =>
            {
                settings.Clear();
                for (int i = 0; i < batches.Count; i++)
                    settings.Add(i.ToString(CultureInfo.InvariantCulture), batches[i]);
            });
        }

        public static string[] GetRecentBatches()
        {
            List<string> batches = new List<string>();
            foreach (KeyValueConfigurationElement element in Read("recentBatches"))
                batches.Add(element.Value);
            return batches.ToArray();
        }

        public static void ClearRecentBatches() { Change("recentBatches", settings => settings.Clear()); }

        public static int GetUserValue(string section, string prefix, string name, int defaultValue)
        {
            string value = GetValue(section + "/" + prefix + "/" + name);
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetUserValue(string section, string prefix, string name, int value)
        {
            SetValue(section + "/" + prefix + "/" + name, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>A value kept in the user's configuration file, or null where none is kept.</summary>
        internal static string GetValue(string key)
        {
            KeyValueConfigurationElement element = Read("userValues")[key];
            return element == null ? null : element.Value;
        }

        internal static void SetValue(string key, string value)
        {
            Change("userValues", settings =>
            {
                settings.Remove(key);
                if (value != null)
                    settings.Add(key, value);
            });
        }

        internal static bool GetBool(string key, bool defaultValue)
        {
            string value = GetValue(key);
            return value == null ? defaultValue : bool.Parse(value);
        }

        internal static void SetBool(string key, bool value) { SetValue(key, value.ToString(CultureInfo.InvariantCulture)); }

        private static float GetFloat(string key, float defaultValue)
        {
            string value = GetValue(key);
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        private static void SetFloat(string key, float value) { SetValue(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        /// <summary>Values are written to the user's configuration file as they change.</summary>
        public static void Save() { }

        /// <summary>
        /// A section of this program's user configuration file (per user, roaming and local), read
        /// from the file each time, so that what another process saved is found.
        /// </summary>
        private static KeyValueConfigurationCollection Read(string name)
        {
            System.Configuration.Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            AppSettingsSection section = configuration.GetSection(name) as AppSettingsSection;
            return section == null ? new KeyValueConfigurationCollection() : section.Settings;
        }

        private static void Change(string name, Action<KeyValueConfigurationCollection> change)
        {
            System.Configuration.Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            AppSettingsSection section = configuration.GetSection(name) as AppSettingsSection;
            if (section == null)
            {
                section = new AppSettingsSection();
                section.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
                configuration.Sections.Add(name, section);
            }
            change(section.Settings);
            // Full, as Mono does not write a section whose entries were only cleared.
            configuration.Save(ConfigurationSaveMode.Full);
        }

        /// <summary>The export-graphics settings; until first saved, a 1:1 bitmap of all panes, with a 5 x 5 inch page.</summary>
        public static bool ExportGraphicsAllPanes { get { return GetBool("ExportGraphics/AllPanes", true); } set { SetBool("ExportGraphics/AllPanes", value); } }
        public static bool ExportGraphicsFitToPage { get { return GetBool("ExportGraphics/FitToPage", false); } set { SetBool("ExportGraphics/FitToPage", value); } }
        public static float ExportGraphicsScale { get { return GetFloat("ExportGraphics/Scale", 1f); } set { SetFloat("ExportGraphics/Scale", value); } }
        public static float ExportGraphicsPageWidth { get { return GetFloat("ExportGraphics/PageWidth", 5f); } set { SetFloat("ExportGraphics/PageWidth", value); } }
        public static float ExportGraphicsPageHeight { get { return GetFloat("ExportGraphics/PageHeight", 5f); } set { SetFloat("ExportGraphics/PageHeight", value); } }

        public static ImageFormat ExportGraphicsImageFormat
        {
            get
            {
                string value = GetValue("ExportGraphics/ImageFormat");
                return value == null ? ImageFormat.Bmp : (ImageFormat)new ImageFormatConverter().ConvertFromInvariantString(value);
            }
            set { SetValue("ExportGraphics/ImageFormat", new ImageFormatConverter().ConvertToInvariantString(value)); }
        }
    }

    /// <summary>The print settings of a pane, kept in the user's configuration file under the pane's name.</summary>
    internal static class PrintSettings
    {
        internal static string GetPageSettings(string pane) { return UIConfiguration.GetValue(pane + "/PrintPageSettings"); }
        internal static void SetPageSettings(string pane, string value) { UIConfiguration.SetValue(pane + "/PrintPageSettings", value); }
        internal static bool GetLandscape(string pane) { return UIConfiguration.GetBool(pane + "/PrintLandscape", false); }
        internal static void SetLandscape(string pane, bool value) { UIConfiguration.SetBool(pane + "/PrintLandscape", value); }
    }

    public static class ChromSpecConfiguration
    {
        private static readonly Dictionary<string, object> s_settings = new Dictionary<string, object>();

        public static string PrintPageSettings { get { return PrintSettings.GetPageSettings("ChromSpec"); } set { PrintSettings.SetPageSettings("ChromSpec", value); } }
        public static bool PrintLandscape { get { return PrintSettings.GetLandscape("ChromSpec"); } set { PrintSettings.SetLandscape("ChromSpec", value); } }
        /// <summary>The pane's display settings, as its StoreSettings last wrote them.</summary>
        public static IDictionary<string, object> Settings { get { return s_settings; } }
        /// <summary>Writes the settings into the configuration as its section "chromSpec".</summary>
        public static void CopyTo(System.Configuration.Configuration configuration) { PaneSection.Write(configuration, "chromSpec", s_settings); }
    }

    public static class CalCurveConfiguration
    {
        private static readonly Dictionary<string, object> s_settings = new Dictionary<string, object>();

        /// <summary>The pane's display settings, as its StoreSettings last wrote them.</summary>
        public static IDictionary<string, object> Settings { get { return s_settings; } }
        /// <summary>Writes the settings into the configuration as its section "calCurve".</summary>
        public static void CopyTo(System.Configuration.Configuration configuration) { PaneSection.Write(configuration, "calCurve", s_settings); }
    }

    internal static class PaneSection
    {
        /// <summary>Writes each setting as a key and value into the named section, replacing what it held, or into a new section.</summary>
        internal static void Write(System.Configuration.Configuration configuration, string name, IDictionary<string, object> settings)
        {
            AppSettingsSection section = configuration.GetSection(name) as AppSettingsSection;
            if (section == null)
            {
                section = new AppSettingsSection();
                configuration.Sections.Add(name, section);
            }
            section.Settings.Clear();
            foreach (KeyValuePair<string, object> setting in settings)
                section.Settings.Add(setting.Key, Convert.ToString(setting.Value, CultureInfo.InvariantCulture));
        }
    }

    public static class MetricsPlotConfiguration
    {
        public static string PrintPageSettings { get { return PrintSettings.GetPageSettings("MetricsPlot"); } set { PrintSettings.SetPageSettings("MetricsPlot", value); } }
        public static bool PrintLandscape { get { return PrintSettings.GetLandscape("MetricsPlot"); } set { PrintSettings.SetLandscape("MetricsPlot", value); } }
    }

    public static class SampleDataConfiguration
    {
        public static string PrintPageSettings { get { return PrintSettings.GetPageSettings("SampleData"); } set { PrintSettings.SetPageSettings("SampleData", value); } }
        public static bool PrintLandscape { get { return PrintSettings.GetLandscape("SampleData"); } set { PrintSettings.SetLandscape("SampleData", value); } }
    }

    public static class CompoundAtAGlanceConfiguration
    {
        public static string PrintPageSettings { get { return PrintSettings.GetPageSettings("CompoundAtAGlance"); } set { PrintSettings.SetPageSettings("CompoundAtAGlance", value); } }
        public static bool PrintLandscape { get { return PrintSettings.GetLandscape("CompoundAtAGlance"); } set { PrintSettings.SetLandscape("CompoundAtAGlance", value); } }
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

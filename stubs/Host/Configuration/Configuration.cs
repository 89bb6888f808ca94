// Stand-in for the host application's configuration (Configuration): user settings of the UI, kept
// in the user's configuration file, and the settings of each pane.
using System;
using System.Collections.Generic;
using System.Configuration;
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
            KeyValueConfigurationElement element = Read("userValues")[section + "/" + prefix + "/" + name];
            return element == null ? defaultValue : int.Parse(element.Value, CultureInfo.InvariantCulture);
        }

        public static void SetUserValue(string section, string prefix, string name, int value)
        {
            string key = section + "/" + prefix + "/" + name;
            Change("userValues", settings =>
            {
                settings.Remove(key);
                settings.Add(key, value.ToString(CultureInfo.InvariantCulture));
            });
        }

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

        public static bool ExportGraphicsAllPanes { get; set; }
        public static bool ExportGraphicsFitToPage { get; set; }
        public static float ExportGraphicsScale { get; set; }
        public static float ExportGraphicsPageWidth { get; set; }
        public static float ExportGraphicsPageHeight { get; set; }
        public static ImageFormat ExportGraphicsImageFormat { get; set; }
    }

    public static class ChromSpecConfiguration
    {
        private static readonly Dictionary<string, object> s_settings = new Dictionary<string, object>();

        public static string PrintPageSettings { get; set; }
        public static bool PrintLandscape { get; set; }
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
        /// <summary>Replaces the named section with one that holds each setting as a key and value.</summary>
        internal static void Write(System.Configuration.Configuration configuration, string name, IDictionary<string, object> settings)
        {
            AppSettingsSection section = new AppSettingsSection();
            foreach (KeyValuePair<string, object> setting in settings)
                section.Settings.Add(setting.Key, Convert.ToString(setting.Value, CultureInfo.InvariantCulture));
            configuration.Sections.Remove(name);
            configuration.Sections.Add(name, section);
        }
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

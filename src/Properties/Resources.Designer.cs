namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls.Properties
{
    /// <summary>
    /// A strongly-typed resource class for looking up localized strings and images.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager(
                        "Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls.Properties.Resources",
                        typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all resource lookups using
        /// this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Label_Properties
        {
            get { return ResourceManager.GetString("Label_Properties", resourceCulture); }
        }

        internal static string Label_Options
        {
            get { return ResourceManager.GetString("Label_Options", resourceCulture); }
        }

        internal static string Err_NotMethodEditingMode
        {
            get { return ResourceManager.GetString("Err_NotMethodEditingMode", resourceCulture); }
        }

        /// <summary>
        /// A format of three arguments: the step, the total number of steps and the analysis target.
        /// </summary>
        internal static string Deconvolution_Label
        {
            get { return ResourceManager.GetString("Deconvolution_Label", resourceCulture); }
        }

        internal static string FindCompounds_Title
        {
            get { return ResourceManager.GetString("FindCompounds_Title", resourceCulture); }
        }

        internal static string Msg_ComponentNotFound
        {
            get { return ResourceManager.GetString("Msg_ComponentNotFound", resourceCulture); }
        }

        internal static string Column_Message
        {
            get { return ResourceManager.GetString("Column_Message", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Refresh
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Refresh", resourceCulture); }
        }
    }
}

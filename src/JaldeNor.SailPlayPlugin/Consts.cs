/*
 * Compile-time settings for the plugin: license module id, default log endpoints, and the project
 * and release identifiers used to tag log entries.
 */
namespace Plugin
{
    /// <summary>
    /// Константы
    /// </summary>
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        /// <summary>
        /// Used only when the SENTRY_DSN environment variable is unset.
        /// </summary>
        public const string SentryDsn = "<SENTRY_DSN>";
        public const string ElkUrl = "https://logs.elk.example";
        public const string ReleaseVersion = "2.0.0.658583062";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        public const string PluginName = "SailPlayPlugin";
    }
}

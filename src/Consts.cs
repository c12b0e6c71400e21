/*
 * Compile-time constants for the plugin's license module attribute, log destinations and release
 * identity, which EntryPoint reads when it configures logging and starts the plugin.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        public const string SentryDsn = "https://SENTRY_PUBLIC_KEY@sentry.example/56";
        public const string ElkUrl = "https://logs.example";
        public const string ReleaseVersion = "2.0.0.657378071";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        public const string PluginName = "SailPlayPlugin";
    }
}

using System;
using System.Collections.Generic;

namespace SailPlayPlugin
{
    public static class Plugin
    {
        /// <summary>
        /// Starts the module; what it registers with the terminal goes onto subscriptions, which
        /// EntryPoint releases on unload.
        /// </summary>
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType,
            string releaseVersion)
        {
            PluginContext.Log.Information("Module started: {ProjectName:l} {ReleaseType:l} {ReleaseVersion:l}",
                projectName, releaseType, releaseVersion);
        }

        public static void Stop()
        {
            PluginContext.Log.Information("Module stopping.");
        }
    }
}

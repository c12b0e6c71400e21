using Serilog;
using Serilog.Core;

namespace SailPlayPlugin
{
    public static class PluginContext
    {
        /// <summary>
        /// The module's logger; silent until Initialize binds it to the global Serilog logger.
        /// </summary>
        public static ILogger Log { get; private set; } = Logger.None;

        /// <summary>
        /// Binds the module's logger to the global Serilog logger, which EntryPoint must have built
        /// already.
        /// </summary>
        public static void Initialize()
        {
            Log = Serilog.Log.ForContext("PluginName", global::Plugin.Consts.PluginName);
        }
    }
}

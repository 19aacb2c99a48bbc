/*
 * Writes the SailPlay core's start and stop lines through the Serilog logger kept in
 * PluginContext.
 */
using System;
using System.Collections.Generic;

namespace SailPlayPlugin
{
    /// <summary>
    /// Ядро SailPlay
    /// </summary>
    public static class Plugin
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            // The :l format renders each string value without quotes.
            PluginContext.Log.Information("{ProjectName:l} {ReleaseType:l} {ReleaseVersion:l} started.", projectName, releaseType, releaseVersion);
        }

        public static void Stop()
        {
            // The ?. operator lets Stop run without throwing while PluginContext.Log is still
            // null.
            PluginContext.Log?.Information("SailPlay plugin stopping.");
        }
    }
}

/*
 * Entry point that iiko Front creates and disposes. Construction builds a Serilog logger that
 * writes to an HTTP log endpoint, to Sentry and to the iiko log. It then initializes the inner
 * plugin context and the view session, and starts the inner plugin, which receives a shared stack
 * of disposables. Disposal goes the other way: it stops the inner plugin, releases the stacked
 * subscriptions newest first, shuts down the view session and flushes the logger. A failure in any
 * step is logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry.Serilog;
using Serilog;
using static Plugin.Consts;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Filled through SailPlayPlugin.Plugin.Run and emptied by Dispose, so registrations are
        /// released in the reverse of the order they were pushed.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            this.subscriptions = new Stack<IDisposable>();

            // The constructor never throws. A startup failure is only written to the iiko log, and
            // whatever started before it stays running.
            try
            {
                this.InitializeComponents();
                ViewSession.Initialize();

                SailPlayPlugin.Plugin.Run(subscriptions, ProjectName, ReleaseType, ReleaseVersion);
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlayPlugin.PluginContext.Initialize();
        }

        /// <summary>
        /// When the ELK_URL and SENTRY_DSN environment variables are set, they replace the built-in
        /// endpoints.
        /// </summary>
        private static void InitializeLogger()
        {
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", ProjectName, false)
                .Enrich.WithProperty("SourceName", SourceName, false)
                .Enrich.WithProperty("ReleaseVersion", ReleaseVersion, false)
                .Enrich.WithProperty("ReleaseType", ReleaseType, false)
                .WriteTo.Http(Environment.GetEnvironmentVariable("ELK_URL") ?? ElkUrl, null)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = Environment.GetEnvironmentVariable("SENTRY_DSN") ?? SentryDsn;
                    
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 100;
                    item.Environment = ReleaseType;
                    item.Release = ReleaseVersion;

                    // Information and above are kept as Sentry breadcrumbs, but only Warning and
                    // above are sent as Sentry events.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    
                    item.DefaultTags.Add("ProjectName", ProjectName);
                    item.DefaultTags.Add("SourceName", SourceName);
                    item.DefaultTags.Add("ReleaseVersion", ReleaseVersion);
                    item.DefaultTags.Add("ReleaseType", ReleaseType);

                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        /// <summary>
        /// Queries the host terminal and restaurant while the logger is being configured, so
        /// PluginContext.Operations must already be usable at that point.
        /// </summary>
        private static void AddIikoTags(SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        public void Dispose()
        {
            try
            {
                SailPlayPlugin.Plugin.Stop();
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException) { }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Each subscription is disposed in its own try, so one failure does not stop the rest
            // from being released.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException) { }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // After this call Log.Logger is a silent logger, so the final message goes straight to
            // the iiko log.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}

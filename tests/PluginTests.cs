/*
 * Checks, through the text the host writes to the console, that Serilog events reach the host log
 * at the expected levels and that starting and stopping the plug-in write their lines.
 */
using System;
using System.IO;
using Plugin.Extensions;
using Serilog;
using Xunit;

public class PluginTests
{
    private readonly StringWriter console = new StringWriter();

    public PluginTests()
    {
        Console.SetOut(console);
        Host.Setup("Cafe Mira", "D-17");
        Environment.SetEnvironmentVariable("ELK_URL", "http://127.0.0.1:9/");
    }

    /// <summary>
    /// Every line is written with a trailing NewLine, so the split ends in an empty string. That is
    /// the final "" in the expected arrays, and it is why Lines[^2] is the last written line.
    /// </summary>
    private string[] Lines => console.ToString().Split(Environment.NewLine);

    [Fact]
    public void IikoSinkMapsLevelsOntoHostLog()
    {
        // Disposing the logger flushes every event before the check, and Debug comes out as WARN
        // in the host log.
        using (var logger = new LoggerConfiguration().MinimumLevel.Debug().WriteTo.IikoSink().CreateLogger())
        {
            logger.Error(new InvalidOperationException("x"), "a");
            logger.Error("b");
            logger.Information("c");
            logger.Warning("d");
            logger.Debug("e");
        }

        Assert.Equal(new[] { "ERROR a System.InvalidOperationException: x", "ERROR b", "INFO c", "WARN d", "WARN e", "" }, Lines);
    }

    [Fact]
    public void StartAndStopWriteCoreLinesToHostLog()
    {
        Environment.SetEnvironmentVariable("SENTRY_DSN", "http://key@127.0.0.1:9/1");
        new Plugin.EntryPoint().Dispose();

        Assert.Equal(new[] { "INFO iiko-sailplay dev 2.0.0.658583062 started.", "INFO SailPlay plugin stopping.", "INFO Plugin stopped.", "" }, Lines);
    }

    [Fact]
    public void FailedStartIsWrittenToHostLog()
    {
        Environment.SetEnvironmentVariable("SENTRY_DSN", null);
        new Plugin.EntryPoint().Dispose();

        Assert.StartsWith("ERROR Invalid URI: The format of the URI could not be determined. System.UriFormatException", Lines[0]);
        Assert.Equal("INFO Plugin stopped.", Lines[^2]);
    }
}

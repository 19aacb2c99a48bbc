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
    }

    private string[] Lines => console.ToString().Split(Environment.NewLine);

    [Fact]
    public void IikoSinkMapsLevelsOntoHostLog()
    {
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
}

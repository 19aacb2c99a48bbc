/*
 * Runs the plug-in as a console program in place of iiko Front: Host.Setup puts one Host into both
 * PluginContext slots, so the plug-in's log lines go to the console and its terminal and
 * restaurant queries get values built from the two arguments. The plug-in then runs until Enter is
 * pressed, and is disposed after that.
 */
using System;
using Resto.Front.Api;

// Fewer than two arguments throw IndexOutOfRangeException here, before the plug-in is created.
Host.Setup(args[0], args[1]);
var plugin = new Plugin.EntryPoint();
Console.ReadLine();
plugin.Dispose();

/// <summary>
/// Хост плагина вместо iiko Front
/// </summary>
public class Host : ILog, IOperationService
{
    private readonly Terminal terminal = new Terminal { Id = Guid.NewGuid(), Name = Environment.MachineName };
    private Restaurant restaurant;

    public static void Setup(string restaurantName, string departmentCode)
    {
        var host = new Host { restaurant = new Restaurant { Name = restaurantName, DepartmentCode = departmentCode } };
        PluginContext.Log = host;
        PluginContext.Operations = host;
    }

    public void Error(string message, Exception exception) => Console.WriteLine($"ERROR {message} {exception}");
    public void Error(string message) => Console.WriteLine($"ERROR {message}");
    public void Info(string message) => Console.WriteLine($"INFO {message}");
    public void Warn(string message) => Console.WriteLine($"WARN {message}");
    public Terminal GetHostTerminal() => terminal;
    public Restaurant GetHostRestaurant() => restaurant;
}

/*
 * Runs the plug-in from a console. ConsoleLog prints each terminal log call to standard output
 * with a level prefix. Operations answers the plug-in's questions about its host terminal and
 * restaurant from the command-line arguments. Main binds both before it creates EntryPoint, then
 * keeps it alive until Enter.
 */
using System;
using Resto.Front.Api;

namespace Example
{
    /// <summary>
    /// Plays the terminal's part: sets the plug-in's log and operations, loads the plug-in, and
    /// unloads it on Enter. Arguments: terminal name, restaurant name, department code.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // Both PluginContext members are set before EntryPoint is constructed, so the plug-in
            // finds its log and operations as soon as it starts.
            PluginContext.Log = new ConsoleLog();
            PluginContext.Operations = new Operations(args);
            var plugin = new Plugin.EntryPoint();
            // Blocks until a line is read; only then is the plug-in disposed.
            Console.ReadLine();
            plugin.Dispose();
        }
    }

    internal sealed class ConsoleLog : ILog
    {
        public void Info(string message) => Console.WriteLine("INFO  " + message);
        public void Warn(string message) => Console.WriteLine("WARN  " + message);
        public void Error(string message) => Console.WriteLine("ERROR " + message);
        public void Error(string message, Exception exception) => Console.WriteLine("ERROR " + message + Environment.NewLine + exception);
    }

    internal sealed class Operations : IOperationService, ITerminal, IRestaurant
    {
        private readonly string[] _args;

        public Operations(string[] args)
        {
            _args = args;
        }

        /// <summary>
        /// Created once per Operations instance, so each run reports a new terminal id.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();
        /// <summary>
        /// With no arguments this throws IndexOutOfRangeException instead of returning a name.
        /// </summary>
        public string Name => _args[0];
        /// <summary>
        /// Explicit implementation lets one object give two names: with arguments "Front 1" "Cafe"
        /// "D-01", ITerminal.Name is "Front 1" and IRestaurant.Name is "Cafe".
        /// </summary>
        string IRestaurant.Name => _args[1];
        public string DepartmentCode => _args[2];

        public ITerminal GetHostTerminal() => this;

        public IRestaurant GetHostRestaurant()
        {
            // With only a terminal name given, the terminal query still works but this query
            // throws.
            if (_args.Length < 3)
                throw new InvalidOperationException("The host has no restaurant: give its name and department code.");
            return this;
        }
    }
}

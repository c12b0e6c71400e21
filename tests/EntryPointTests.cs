/*
 * Builds an EntryPoint against this class, which acts as the terminal. Each ILog call is recorded
 * as a line of text, so tests can check what the plug-in logged and in what order. A flag lets a
 * test make the host-terminal query fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin;
using Plugin.Extensions;
using Resto.Front.Api;
using Serilog;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Loads the plug-in as the terminal does. All tests stay in this one class, so xunit runs them
    /// one at a time: they share Serilog's Log.Logger, the terminal's PluginContext and the Sentry SDK.
    /// </summary>
    public class EntryPointTests : ILog, IOperationService, ITerminal, IRestaurant
    {
        /// <summary>
        /// Each ILog call is added as "Level message". The overload with an exception records only
        /// the message, under "Error(exception)".
        /// </summary>
        private readonly List<string> _lines = new List<string>();
        /// <summary>
        /// When true, GetHostTerminal throws instead of returning this object.
        /// </summary>
        private bool _terminalFails;

        /// <summary>
        /// xunit creates a new instance for each test, so every test starts with an empty _lines
        /// and rebinds PluginContext to itself.
        /// </summary>
        public EntryPointTests()
        {
            PluginContext.Log = this;
            PluginContext.Operations = this;
        }

        [Fact]
        public void LoadLogsTheModuleStart()
        {
            using (new EntryPoint())
            {
                Assert.Contains(_lines, line => line.StartsWith("Info Module started")
                    && line.Contains(Consts.ProjectName) && line.Contains(Consts.ReleaseVersion));
                Assert.DoesNotContain(_lines, line => line.StartsWith("Error"));
            }
        }

        [Fact]
        public void UnloadStopsTheModuleThenSaysPluginStopped()
        {
            new EntryPoint().Dispose();

            // Takes the last two lines and expects "Module stopping." before "Plugin stopped.". If
            // fewer than two lines were logged, Skip gets zero or less and returns them all, so
            // the lengths differ and the check fails.
            Assert.Equal(new[] { "Info Module stopping.", "Info Plugin stopped." }, _lines.Skip(_lines.Count - 2));
            Assert.DoesNotContain(_lines, line => line.StartsWith("Error"));
        }

        [Fact]
        public void FailedStartIsLoggedAndThePluginStillUnloads()
        {
            // Set before the constructor runs, because the test expects the failure to be logged
            // by the time the constructor returns.
            _terminalFails = true;

            var plugin = new EntryPoint();
            Assert.Contains("Error(exception) No host terminal.", _lines);

            plugin.Dispose();
            Assert.Equal("Info Plugin stopped.", _lines.Last());
        }

        [Fact]
        public void IikoSinkMapsSerilogLevelsOntoTheTerminalLog()
        {
            // Debug is the minimum level, so the Debug event reaches the sink as well.
            using (var logger = new LoggerConfiguration().MinimumLevel.Debug().WriteTo.IikoSink().CreateLogger())
            {
                logger.Error(new InvalidOperationException(), "error {Code}", 1);
                logger.Error("error {Code}", 2);
                logger.Information("information");
                logger.Debug("debug");
                logger.Warning("warning");
                logger.Fatal("fatal");
            }

            // Expected mapping: Error with an exception goes to the exception overload, Error
            // without one goes to Error, Information goes to Info, and Debug, Warning and Fatal
            // all go to Warn. "error {Code}" with 1 renders as "error 1".
            Assert.Equal(new[]
            {
                "Error(exception) error 1", "Error error 2", "Info information", "Warn debug", "Warn warning",
                "Warn fatal"
            }, _lines);
        }

        void ILog.Info(string message) => _lines.Add("Info " + message);
        void ILog.Warn(string message) => _lines.Add("Warn " + message);
        void ILog.Error(string message) => _lines.Add("Error " + message);
        void ILog.Error(string message, Exception exception) => _lines.Add("Error(exception) " + message);

        /// <summary>
        /// Only the terminal query can fail. The restaurant query below always answers.
        /// </summary>
        ITerminal IOperationService.GetHostTerminal() =>
            _terminalFails ? throw new InvalidOperationException("No host terminal.") : (ITerminal)this;
        IRestaurant IOperationService.GetHostRestaurant() => this;
        /// <summary>
        /// Fixed for the life of this instance, so within one test the terminal id never changes.
        /// </summary>
        Guid ITerminal.Id { get; } = Guid.NewGuid();
        string ITerminal.Name => "Front 1";
        string IRestaurant.Name => "Cafe Central";
        string IRestaurant.DepartmentCode => "D-01";
    }
}

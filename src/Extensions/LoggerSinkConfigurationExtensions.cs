/*
 * Adds WriteTo.IikoSink() to Serilog configuration. It registers an IikoSink that renders messages
 * with an optional format provider.
 */
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;

namespace Plugin.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(
            this LoggerSinkConfiguration loggerConfiguration,
            IFormatProvider formatProvider = null)
        {
            return loggerConfiguration.Sink(new LogEventSinks.IikoSink(formatProvider));
        }
    }
}

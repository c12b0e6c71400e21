/*
 * Serilog sink that passes rendered events on to the host application's log. The Serilog level
 * decides which host log method is called. The optional format provider is applied when the
 * message template is rendered.
 */
using System;
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            var renderedMessage = logEvent.RenderMessage(_formatProvider);
            // Only Error and Information map to matching host calls, and an attached exception is
            // passed on only for Error. Every other level goes to Warn, so a Debug or Fatal event
            // is logged as a warning.
            if (logEvent.Level == LogEventLevel.Error && logEvent.Exception != null)
                PluginContext.Log.Error(renderedMessage, logEvent.Exception);
            else if (logEvent.Level == LogEventLevel.Error)
                PluginContext.Log.Error(renderedMessage);
            else if (logEvent.Level == LogEventLevel.Information)
                PluginContext.Log.Info(renderedMessage);
            else
                PluginContext.Log.Warn(renderedMessage);
        }
    }
}

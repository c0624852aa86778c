/*
 * Covers two parts of the IO-Link tool core. MemoryLoggingSink is a singleton that forwards log
 * events through a static EventAggregator, and Disclaimer picks its regional text by culture.
 */
using System;
using System.Collections.Generic;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using Prism.Events;
using Serilog.Events;
using Serilog.Parsing;
using Xunit;

namespace LANRITRO.Wpf.Tests.IOLink
{
    public class ToolCoreTests
    {
        private static LogEvent Event(LogEventLevel level, string text) =>
            new(DateTimeOffset.Now, level, null, new MessageTemplateParser().Parse(text), Array.Empty<LogEventProperty>());

        [Fact]
        public void MemoryLoggingSink_PublishesInformationAndAbove_OnceAnAggregatorIsSet()
        {
            var sink = MemoryLoggingSink.Instance;
            // With no aggregator set, Emit must not fail and nothing can be published.
            MemoryLoggingSink.EventAggregator = null;
            sink.Emit(Event(LogEventLevel.Error, "before the aggregator"));

            var aggregator = new EventAggregator();
            var shown = new List<string>();
            aggregator.GetEvent<LogsEvent>().Subscribe(e => shown.Add(e.MessageTemplate.Text));
            MemoryLoggingSink.EventAggregator = aggregator;
            try
            {
                sink.Emit(Event(LogEventLevel.Debug, "debug"));
                sink.Emit(Event(LogEventLevel.Information, "info"));
                sink.Emit(Event(LogEventLevel.Fatal, "fatal"));
            }
            finally
            {
                // The aggregator is static and shared, so it is reset even when an assertion
                // fails.
                MemoryLoggingSink.EventAggregator = null;
            }

            // Debug is below Information and is dropped; the event emitted before the aggregator
            // was set is not published later either.
            Assert.Equal(new[] { "info", "fatal" }, shown);
        }

        [Fact]
        public void Disclaimer_InTheLanguage_ElseInEnglish()
        {
            // German has its own text.
            Assert.Equal("Haftungsausschluss", new Disclaimer("de-DE").RegionalDisclaimer.DisclaimerHeader);

            // fr-FR has no text of its own and falls back to English.
            var fallback = new Disclaimer("fr-FR").RegionalDisclaimer;
            Assert.Equal("en-US", fallback.Id);
            Assert.False(string.IsNullOrEmpty(fallback.Disclaimer));
            Assert.False(string.IsNullOrEmpty(fallback.ReadAccept));
        }
    }
}

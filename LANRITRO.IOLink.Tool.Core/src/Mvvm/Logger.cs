using Prism.Events;
using Serilog;
using System.Collections.Concurrent;
using System.Threading;

namespace LANRITRO.IOLink.Tool.Core.Mvvm
{
    /// <summary>
    /// Carries a queue of log events for batch delivery.
    /// </summary>
    internal class LoggingMessageEvent : PubSubEvent<ConcurrentQueue<Serilog.Events.LogEvent>> { }

    /// <summary>
    /// Published once per individual log event at Information level or higher.
    /// </summary>
    public class LogsEvent : PubSubEvent<Serilog.Events.LogEvent> { }

    /// <summary>
    /// Implements the ILogEventSink interface for sending log events to the UI.
    /// </summary>
    public class MemoryLoggingSink : Serilog.Core.ILogEventSink
    {
        /// <summary> Instance bug-free as lazy initialization:
        /// <list type="bullet"> 
        /// <item> Static variables cause concurrently running unit tests to fail randomly because they access this shared instance.
        /// </item>
        /// <item> AsyncLocal variables are a good way to provide ambient context.
        /// To prevent the (random) error, replace the current static variable declaration with an AsyncLocal declaration.
        /// </item>
        /// </list>
        /// </summary>
        /// <value>A singleton instance from this sink:
        /// <para> <see cref="MemoryLoggingSink"/> </para>
        /// </value>
        public static MemoryLoggingSink Instance => localInstance.Value ??= new MemoryLoggingSink();
        /// <summary>
        /// AsyncLocal gives each async flow its own sink, so separate flows, such as parallel
        /// tests, do not share one instance.
        /// </summary>
        private static readonly AsyncLocal<MemoryLoggingSink> localInstance = new AsyncLocal<MemoryLoggingSink>();

        /// <summary> Event aggregator used to publish log events to the UI.
        /// </summary>
        public static IEventAggregator EventAggregator { get; set; }

        /// <summary>
        /// Enqueues log events for sending to the UI.
        /// </summary>
        /// <param name="logEvent">The log event.</param>
        public void Emit(Serilog.Events.LogEvent logEvent)
        {
            // Verbose and Debug events are dropped; nothing is published until an EventAggregator
            // has been assigned.
            if (logEvent is not null && EventAggregator is not null && logEvent is not null && logEvent.Level >= Serilog.Events.LogEventLevel.Information)
            {
                EventAggregator.GetEvent<LogsEvent>().Publish(logEvent);
            }
        }
    }
}

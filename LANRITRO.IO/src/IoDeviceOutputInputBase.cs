/*
 * Base for an input or output device that turns its receive and send counters into text once per
 * second and passes change notifications and configuration updates into queues rather than calling
 * subscribers directly. Each of the three channels (Rx counter, Tx counter, configuration update)
 * owns one queue and one semaphore. Its On method snapshots the current handler, returns early
 * when condition.Exists reports a match for it, and otherwise enqueues one EventHandlerWrapper
 * with this object as sender. The OnPropertyChanged override maps a change of DataCounterRx or
 * DataCounterTx to the matching channel.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using LANRITRO.Base;
using LANRITRO.IO.Interfaces;
using log4net;

#pragma warning disable IDE1006 // Benennungsstile

namespace LANRITRO.IO
{
    public class IoDeviceOutputInputBase : BaseObjectImplementation, IIoDeviceOutputInput
    {
        #region Variablen & Properties

        private EventHandler eventHandlerDataCounterRxChanged;

        private readonly Semaphore semaphoreDataCounterRxChanged;

        /// <summary>
        /// Pending Rx wrappers; the queue object is also the lock that serializes
        /// OnDataCounterRxChanged calls on this instance.
        /// </summary>
        private readonly Queue<EventHandlerWrapper> queueDataCounterRxChanged;

        private EventHandler eventHandlerDataCounterTxChanged;

        private readonly Semaphore semaphoreDataCounterTxChanged;

        private readonly Queue<EventHandlerWrapper> queueDataCounterTxChanged;

        private readonly Semaphore semaphoreUpdateConfiguration;

        private readonly Queue<EventHandlerWrapper> queueUpdateConfiguration;

        #endregion


        protected override void Process()
        {
        }

        /// <summary>
        /// Forwards straight to the virtual ProcessUpdateConfiguration, which is empty here, so
        /// without an override the call has no effect; it does not go through the queued
        /// EventHandler_UpdateConfiguration path.
        /// </summary>
        public void UpdateConfiguration(IConfiguration configuration, EventHandler eventHandler)
        {
            ProcessUpdateConfiguration(configuration, eventHandler);
        }

        #region DataCounterRx

        /// <summary>
        /// via Code
        /// </summary>
        public event EventHandler DataCounterRxChanged
        {
            add
            {
                // The custom accessors keep subscribers in a private field that
                // OnDataCounterRxChanged reads; on a multicast delegate, Target and Method in the
                // second log are those of the last subscriber.
                InternalLog($"{nameof(OnDataCounterRxChanged)}(); Add eventHandlerDataCounterRxChanged:{{{value?.Method?.DeclaringType?.FullName}}}.{{{value?.Method?.Name}}}", Log);
                eventHandlerDataCounterRxChanged += value;
                try
                {
                    InternalLog($"{nameof(OnDataCounterRxChanged)}(); set eventHandlerDataCounterRxChanged:{{{eventHandlerDataCounterRxChanged?.Target?.GetType().FullName}}}.{{{eventHandlerDataCounterRxChanged?.Method?.Name}}}", Log);
                }
                finally { InternalLog($"{nameof(OnDataCounterRxChanged)}(); Add eventHandlerDataCounterRxChanged complete", Log); }
            }
            remove
            {
                InternalLog($"{nameof(OnDataCounterRxChanged)}(); Remove eventHandlerDataCounterRxChanged:{{{value?.Method?.DeclaringType?.FullName}}}.{{{value?.Method?.Name}}}", Log);
                // Removing a handler that is not subscribed leaves the delegate unchanged;
                // removing the last one sets the field to null, so the following log prints empty
                // braces.
                eventHandlerDataCounterRxChanged -= value;
                try
                {
                    InternalLog($"{nameof(OnDataCounterRxChanged)}(); set eventHandlerDataCounterRxChanged:{{{eventHandlerDataCounterRxChanged?.Target?.GetType().FullName}}}.{{{eventHandlerDataCounterRxChanged?.Method?.Name}}}", Log);
                }
                finally { InternalLog($"{nameof(OnDataCounterRxChanged)}(); Remove eventHandlerDataCounterRxChanged complete", Log); }
            }
        }

        /// <summary>
        /// via Code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void EventHandler_DataCounterRxChanged(object sender, EventArgs e) => OnDataCounterRxChanged();

        /// <summary>
        /// Enqueues at most one pending call of the Rx counter subscribers; when the predicate
        /// finds one already waiting, the method returns without adding a second.
        /// </summary>
        private void OnDataCounterRxChanged()
        {
            var queue = queueDataCounterRxChanged;
            var semaphore = semaphoreDataCounterRxChanged;
            // Delegates with the same subscribers compare equal, so the == comparison in the
            // predicate matches any earlier wrapper for them.
            EventHandler update = eventHandlerDataCounterRxChanged;
            // The handler is read once into update, so the predicate and the wrapper enqueued
            // below refer to the same delegate even if subscribers change meanwhile; with no
            // subscribers update is null.
            var condition = new AsyncPredicateSemaphore<EventHandlerWrapper>(p => p.Update == update, semaphore);
            // Holding the queue lock keeps two callers of this method from interleaving between
            // the Exists check and the Enqueue.
            lock (queue)
            {
                Release(queue, semaphore);

                if (condition.Exists)
                    return;

                queue.Enqueue(new EventHandlerWrapper(update) { Sender = this, EventArgs = EventArgs.Empty });

                Release(queue, semaphore);

                InternalLog($"{nameof(OnDataCounterRxChanged)}(); condition.Exists == {condition.Exists}", Log);
            }
        }
        #endregion

        #region DataCounterTx

        /// <summary>
        /// via Code
        /// </summary>
        public event EventHandler DataCounterTxChanged
        {
            add
            {
                InternalLog($"Add eventHandler:{{{value?.Method?.Name}}}", Log);
                eventHandlerDataCounterTxChanged += value;
            }
            remove
            {
                InternalLog($"Remove eventHandler:{{{value?.Method?.Name}}}", Log);
                eventHandlerDataCounterTxChanged -= value;
            }
        }

        protected void EventHandler_DataCounterTxChanged(object sender, EventArgs e) => OnDataCounterTxChanged();

        /// <summary>
        /// Same steps as OnDataCounterRxChanged with the Tx queue and semaphore; the third
        /// constructor argument is a fixed text.
        /// </summary>
        private void OnDataCounterTxChanged()
        {
            var queue = queueDataCounterTxChanged;
            var semaphore = semaphoreDataCounterTxChanged;
            EventHandler update = eventHandlerDataCounterTxChanged;
            var condition = new AsyncPredicateSemaphore<EventHandlerWrapper>(p => p.Update == update, semaphore, $"OnDataCounterTxChanged() => new AsyncPredicateSemaphore");
            lock (queue)
            {
                Release(queue, semaphore);

                if (condition.Exists)
                    return;

                queue.Enqueue(new EventHandlerWrapper(update) { Sender = this, EventArgs = EventArgs.Empty });

                Release(queue, semaphore);

                InternalLog($"{nameof(OnDataCounterTxChanged)}(); condition.Exists == {condition.Exists}", Log);
            }
        }
        #endregion

        #region UpdateConfiguration

        private void EventHandler_UpdateConfiguration(object sender, EventArgs e)
        {
            InternalLog($"EventHandler_UpdateConfiguration(); Start ProcessUpdateConfiguration().", Log);

            // Any sender that is not an IConfiguration, including null, throws before anything is
            // queued.
            var configuration = sender as IConfiguration;

            if (configuration == null)
                throw new Exception($"sender == null");

            // First this handler is queued again unless condition.Exists reports it pending, then
            // one Rx and one Tx notification are requested, each through the same Exists check.
            OnUpdateConfiguration();

            EventHandler_DataCounterRxChanged(this, EventArgs.Empty);
            EventHandler_DataCounterTxChanged(this, EventArgs.Empty);

            InternalLog($"EventHandler_UpdateConfiguration(); Stop ProcessUpdateConfiguration().", Log);
        }

        private void OnUpdateConfiguration()
        {
            var queue = queueUpdateConfiguration;
            var semaphore = semaphoreUpdateConfiguration;
            // The queued handler is this class's own method; delegates for the same method and
            // target compare equal, so the predicate matches a wrapper from any earlier call on
            // this instance.
            EventHandler update = EventHandler_UpdateConfiguration;
            var condition = new AsyncPredicateSemaphore<EventHandlerWrapper>(p => p.Update == update, semaphore, $"{nameof(OnUpdateConfiguration)} => new AsyncPredicateSemaphore");
            lock (queue)
            {
                Release(queue, semaphore);

                if (condition.Exists)
                    return;

                queue.Enqueue(new EventHandlerWrapper(update) { Sender = this, EventArgs = EventArgs.Empty });

                Release(queue, semaphore);

                InternalLog($"{nameof(OnUpdateConfiguration)}(); condition.Exists == {condition.Exists}", Log);
            }
        }

        /// <summary>
        /// Hook run only by UpdateConfiguration; an override receives configuration and
        /// eventHandler unchanged.
        /// </summary>
        protected virtual void ProcessUpdateConfiguration(IConfiguration configuration, EventHandler eventHandler) { }
        #endregion

        /// <summary>
        /// Each semaphore starts with one free slot and a maximum of one, so it acts as a binary
        /// gate; each instance has its own (unnamed: named semaphores do not exist on every
        /// platform).
        /// </summary>
        public IoDeviceOutputInputBase()
        {
            semaphoreDataCounterRxChanged = new Semaphore(1, 1);
            queueDataCounterRxChanged = new Queue<EventHandlerWrapper>();

            semaphoreDataCounterTxChanged = new Semaphore(1, 1);
            queueDataCounterTxChanged = new Queue<EventHandlerWrapper>();

            semaphoreUpdateConfiguration = new Semaphore(1, 1);
            queueUpdateConfiguration = new Queue<EventHandlerWrapper>();
        }

        public IoDeviceOutputInputBase(IConfiguration configuration) : this()
        {
            // Chained to this() so the queues and semaphores exist before the configuration is
            // stored; the parameterless constructor leaves Configuration null.
            Configuration = configuration;
        }

        /// <summary>
        /// The settings the device was made with; its manager finds the device by them.
        /// </summary>
        public IConfiguration Configuration { get; }

        /// <summary>
        /// The configuration as the manager holds it, handed back to who asked for an update.
        /// </summary>
        protected IConfiguration ManagerConfiguration => Configuration;

        /// <summary>
        /// Received and sent traffic per second, as text; a change raises DataCounterRxChanged or
        /// DataCounterTxChanged.
        /// </summary>
        public string DataCounterRx { get; protected set; }

        public string DataCounterTx { get; protected set; }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only the two counter names lead to a notification; any other name stops after the
            // base call.
            if (propertyName == nameof(DataCounterRx))
                EventHandler_DataCounterRxChanged(this, EventArgs.Empty);
            else if (propertyName == nameof(DataCounterTx))
                EventHandler_DataCounterTxChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Once a second, the bytes and messages counted become the text of the property named
        /// (DataCounterRx or DataCounterTx), and the counters start again from 0.
        /// </summary>
        protected void ProcessDataCounter(string propertyName, ref DateTime dateTime, ref long counter, ref long counterMessages)
        {
            // Read once, so both checks and the new timestamp use the same instant; exactly 1000
            // ms still returns.
            var time = DateTime.Now;
            if ((time - dateTime).TotalMilliseconds <= 1000)       // один раз в секунду
                return;

            PropertyInfo property = null;
            // Checking again under the lock means that when two threads pass the same fields by
            // ref and both pass the first check, only the first publishes and resets; the second
            // then sees the new dateTime.
            lock (this)                 // чтобы один раз в секунду да за конец
            {
                if ((time - dateTime).TotalMilliseconds > 1000)
                {
                    var sb = new StringBuilder();
                    sb.Append(GetNumberPerSecond(counter));
                    sb.Append(" (");
                    sb.Append(GetReadableSize(counter));
                    sb.Append("Bps),   ");
                    sb.Append(GetNumberPerSecond(counterMessages));
                    sb.Append(" (");
                    // Example: counter 2048 and counterMessages 1200 give "2048/s (2 KBps),
                    // 1200/s (1K m/s)"; messages are rounded to whole thousands, so up to 500
                    // shows 0K.
                    var counterMsg = Math.Round(counterMessages / 1000.0, 0);
                    sb.Append(counterMsg);
                    sb.Append("K m/s)");

                    // propertyName must name a public property of the runtime type, or GetProperty
                    // returns null and the next line throws; a value that is not a string is
                    // passed on as null.
                    property = GetType().GetProperty(propertyName);
                    OnPropertyChanged(property, property.GetValue(this) as string, sb.ToString());

                    // Through the ref parameters the caller's next window starts at the instant
                    // used above, with its counters at zero.
                    dateTime = time;
                    counter = 0;
                    counterMessages = 0;
                }
            }
        }

        protected static string GetNumberPerSecond(long number)
        {
            return $"{number}/s";
        }

        /// <summary>
        /// The size with a K, M or G prefix, e.g. 1536 gives "1.5 K".
        /// </summary>
        protected static string GetReadableSize(long size)
        {
            // Divides by 1024 while the value is at least 1024 and a larger unit remains: 1048576
            // gives "1 M", 2^40 stays at "1024 G", and 500 or any negative size stays unscaled, as
            // "500 " with a trailing space.
            var units = new[] { "", "K", "M", "G" };
            double value = size;
            var unit = 0;
            for (; value >= 1024 && unit < units.Length - 1; unit++)
                value /= 1024;
            // The invariant culture keeps a dot as decimal separator whatever the thread's
            // culture.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.#} {1}", value, units[unit]);
        }
    }
}

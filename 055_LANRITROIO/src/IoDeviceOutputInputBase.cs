using System;
using System.Collections.Generic;
using System.Threading;
using LANRITRO.Base;
using LANRITRO.IO.Interfaces;
using log4net;

#pragma warning disable IDE1006 // Benennungsstile

namespace LANRITRO.IO
{
    /// <summary>
    /// Turns receive/send counter changes and configuration updates into queued EventHandlerWrapper
    /// entries, each guarded by its own semaphore.
    /// </summary>
    public class IoDeviceOutputInputBase : BaseObjectImplementation, IIoDeviceOutputInput
    {
        #region Variablen & Properties

        private EventHandler eventHandlerDataCounterRxChanged;

        private readonly Semaphore semaphoreDataCounterRxChanged;

        private readonly Queue<EventHandlerWrapper> queueDataCounterRxChanged;

        private EventHandler eventHandlerDataCounterTxChanged;

        private readonly Semaphore semaphoreDataCounterTxChanged;

        private readonly Queue<EventHandlerWrapper> queueDataCounterTxChanged;

        private readonly Semaphore semaphoreUpdateConfiguration;

        private readonly Queue<EventHandlerWrapper> queueUpdateConfiguration;

        #endregion


        /// <summary>
        /// Intentionally empty; the work here is driven by the queues, not by the processing cycle.
        /// </summary>
        protected override void Process()
        {
        }

        /// <summary>
        /// Delegates straight to the virtual hook; the base implementation does nothing.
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
                // The log text uses the name of OnDataCounterRxChanged even though this is the add
                // accessor.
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
        /// Enqueues at most one pending EventHandler_UpdateConfiguration entry; when the predicate
        /// finds one already waiting, the method returns without adding a second.
        /// </summary>
        private void OnDataCounterRxChanged()
        {
            var queue = queueDataCounterRxChanged;
            var semaphore = semaphoreDataCounterRxChanged;
            // The delegate is built from the same method every time, so the == comparison in the
            // predicate matches any earlier wrapper for it.
            EventHandler update = EventHandler_UpdateConfiguration;
            var condition = new AsyncPredicateSemaphore<EventHandlerWrapper>(p => p.Update == update, semaphore);
            lock (queue)
            {
                // Release runs both before the check and after the enqueue, all inside the queue
                // lock, so the check and the enqueue cannot interleave with another caller.
                Release(queue, semaphore);

                if (condition.Exists)
                    return;

                queue.Enqueue(new EventHandlerWrapper(update));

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
        /// Same coalescing as the receive path, applied to the send counter queue and its
        /// semaphore.
        /// </summary>
        private void OnDataCounterTxChanged()
        {
            var queue = queueDataCounterTxChanged;
            var semaphore = semaphoreDataCounterTxChanged;
            EventHandler update = EventHandler_UpdateConfiguration;
            var condition = new AsyncPredicateSemaphore<EventHandlerWrapper>(p => p.Update == update, semaphore, $"OnDataCounterTxChanged() => new AsyncPredicateSemaphore");
            lock (queue)
            {
                Release(queue, semaphore);

                if (condition.Exists)
                    return;

                queue.Enqueue(new EventHandlerWrapper(update));

                Release(queue, semaphore);

                InternalLog($"{nameof(OnDataCounterTxChanged)}(); condition.Exists == {condition.Exists}", Log);
            }
        }
        #endregion

        #region UpdateConfiguration

        /// <summary>
        /// Requires the sender to be an IConfiguration and throws otherwise; the message reads as
        /// if it were null even when only the type differs.
        /// </summary>
        private void EventHandler_UpdateConfiguration(object sender, EventArgs e)
        {
            InternalLog($"EventHandler_UpdateConfiguration(); Start ProcessUpdateConfiguration().", Log);

            var configuration = sender as IConfiguration;

            if (configuration == null)
                throw new Exception($"sender == null");

            // Order matters: the configuration queue is served first, then the receive and send
            // counter paths each queue their own update.
            OnUpdateConfiguration();

            EventHandler_DataCounterRxChanged(this, EventArgs.Empty);
            EventHandler_DataCounterTxChanged(this, EventArgs.Empty);

            InternalLog($"EventHandler_UpdateConfiguration(); Stop ProcessUpdateConfiguration().", Log);
        }

        /// <summary>
        /// Same single-pending-entry rule as the counter paths, applied to the configuration queue.
        /// </summary>
        private void OnUpdateConfiguration()
        {
            var queue = queueUpdateConfiguration;
            var semaphore = semaphoreUpdateConfiguration;
            EventHandler update = EventHandler_UpdateConfiguration;
            var condition = new AsyncPredicateSemaphore<EventHandlerWrapper>(p => p.Update == update, semaphore, $"{nameof(OnUpdateConfiguration)} => new AsyncPredicateSemaphore");
            lock (queue)
            {
                Release(queue, semaphore);

                if (condition.Exists)
                    return;

                queue.Enqueue(new EventHandlerWrapper(update));

                Release(queue, semaphore);

                InternalLog($"{nameof(OnUpdateConfiguration)}(); condition.Exists == {condition.Exists}", Log);
            }
        }

        /// <summary>
        /// Override to apply a configuration; UpdateConfiguration always goes through this.
        /// </summary>
        protected virtual void ProcessUpdateConfiguration(IConfiguration configuration, EventHandler eventHandler) { }
        #endregion

        /// <summary>
        /// Each semaphore starts with one free slot and a maximum of one, so it acts as a binary
        /// gate; its system name includes MemberwiseId so that instances do not share it.
        /// </summary>
        public IoDeviceOutputInputBase()
        {
            semaphoreDataCounterRxChanged = new Semaphore(1, 1, $"{MemberwiseId}.semaphoreDataCounterRxChanged");
            queueDataCounterRxChanged = new Queue<EventHandlerWrapper>();

            semaphoreDataCounterTxChanged = new Semaphore(1, 1, $"{MemberwiseId}.semaphoreDataCounterTxChanged");
            queueDataCounterTxChanged = new Queue<EventHandlerWrapper>();

            semaphoreUpdateConfiguration = new Semaphore(1, 1, $"{MemberwiseId}.semaphoreUpdateConfiguration");
            queueUpdateConfiguration = new Queue<EventHandlerWrapper>();
        }
    }
}

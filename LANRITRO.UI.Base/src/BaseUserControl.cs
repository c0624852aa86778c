using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Controls;
using LANRITRO.Base;
using LANRITRO.Base.Interfaces;
using LANRITRO.UI.Interfaces;

namespace LANRITRO.UI
{
    /// <summary>
    /// Shows the control as Id(value) in the debugger, so controls in a list can be told apart.
    /// </summary>
    [DebuggerDisplay("Id({Id})")]

    /// <summary>
    /// Basis-UserControl, alle UserControls leiten sich aus dieser Klasse ab
    /// </summary>
    public class BaseUserControl : UserControl, IComparable, IHasStatus, IIdentifiable, IStartable,
        IEventPublisherStatusChanged, IStoppable, IHasGetParameter, IUiId
    {
        /// <summary>
        /// Definition Logger
        /// </summary>
        protected log4net.ILog Log;

        /// <summary>
        /// StopEvent
        /// </summary>
        protected readonly AutoResetEvent AutoResetEventStop;

        /// <summary>
        /// Volatile so a worker thread sees a stop request set from another thread without taking a
        /// lock.
        /// </summary>
        volatile bool stopRequested = false;
        /// <summary>
        /// stopRequested
        /// </summary>
        public bool StopRequested
        {
            get { return stopRequested; }
            protected set { stopRequested = value; }
        }

        Thread thread;

        /// <summary>
        /// Cycle time in milliseconds between Process runs; it starts at zero until a subclass or
        /// caller sets it.
        /// </summary>
        int processInterval = 0;
        /// <summary>
        /// Prozesszyklus in msec
        /// </summary>
        public int ProcessInterval
        {
            get { return processInterval; }
            set { processInterval = value; }
        }

        /// <summary>
        /// Given once by the UiManager that opens the control (IUiId), from the ID of the open
        /// request or as a new "ID_&lt;guid&gt;"; other code only reads it.
        /// </summary>
        string id;
        /// <summary>
        /// Id
        /// </summary>
        public string Id
        {
            get { return id; }
        }

        string IUiId.Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// StatusChanged Event
        /// </summary>
        public event EventHandler StatusChanged;
        /// <summary>
        /// Only a subclass can change the status; other code can only read it.
        /// </summary>
        int status;

        /// <summary>
        /// Status
        /// </summary>
        public int Status
        {
            get { return status; }
            protected set { status = value; }
        }


        /// <summary>
        /// BaseUserControl, Basis-UserControl, alle anderen UserControls leiten sich aus dieser Klasse ab
        /// </summary>
        public BaseUserControl()
        {
            Log = log4net.LogManager.GetLogger(GetType());
            AutoResetEventStop = new AutoResetEvent(false);
        }

        /// <summary>
        /// Start: runs Process on a background thread, once and then every ProcessInterval msec
        /// (once only while ProcessInterval is 0), until Stop. A second Start while running does
        /// nothing.
        /// </summary>
        public virtual void Start()
        {
            if (thread != null && thread.IsAlive)
                return;

            StopRequested = false;
            AutoResetEventStop.Reset();
            SetStatus(Base.States.Started);

            thread = new Thread(Run) { IsBackground = true, Name = GetType().Name + " " + Id };
            thread.Start();
            StackInfo.Add(new TaskWrapper(thread, this));
        }

        /// <summary>
        /// Stop: asks the thread to end after its current Process; it does not wait for it.
        /// </summary>
        public virtual void Stop()
        {
            StopRequested = true;
            AutoResetEventStop.Set();
        }

        private void Run()
        {
            SetStatus(Base.States.Started | Base.States.Running);
            try
            {
                do
                {
                    Process();
                }
                while (!StopRequested && !AutoResetEventStop.WaitOne(ProcessInterval > 0 ? ProcessInterval : Timeout.Infinite));
            }
            catch (Exception ex)
            {
                Log.Error(Id + " Process", ex);
            }
            SetStatus(Base.States.Stopped);
        }

        private void SetStatus(int value)
        {
            if (Status == value)
                return;

            Status = value;
            OnStatusChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// OnStatusChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnStatusChanged(object sender, EventArgs e)
        {
            StatusChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Liefert einen Dictionary mit den Parametern und den Werten zurück
        /// </summary>
        /// <returns></returns>
        public virtual Dictionary<string, object> GetParameter()
        {
            // Callers must accept null, since the base control reports no parameters.
            return null;
        }

        /// <summary>
        /// Process
        /// </summary>
        protected virtual void Process()
        {
        }

        /// <summary>
        /// CompareTo
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public virtual int CompareTo(object obj)
        {
            // Zero treats every pair of controls as equal, so sorting by this keeps no defined
            // order until a subclass overrides it.
            return 0;
        }
    }
}

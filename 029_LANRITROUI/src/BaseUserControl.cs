using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Controls;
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
        IEventPublisherStatusChanged, IStoppable, IHasGetParameter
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
        /// Readonly, so the identifier can only be set by a constructor and never changes
        /// afterwards.
        /// </summary>
        readonly string id;
        /// <summary>
        /// Id
        /// </summary>
        public string Id
        {
            get { return id; }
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
        }

        /// <summary>
        /// Start
        /// </summary>
        public void Start()
        {
        }

        /// <summary>
        /// Stop
        /// </summary>
        public void Stop()
        {
        }

        /// <summary>
        /// OnStatusChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnStatusChanged(object sender, EventArgs e)
        {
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

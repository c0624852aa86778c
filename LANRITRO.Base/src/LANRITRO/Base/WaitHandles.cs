using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace LANRITRO.Base
{
    /// <summary>
    /// Ordered set of actions keyed by index; handle-backed entries get their position among the
    /// handle-backed entries as index.
    /// </summary>
    [DebuggerDisplay("Count={_list.Count}")]
    public class WaitHandles
    {
        private readonly List<WaitHandleWrapper> list;

        public WaitHandles()
        {
            this.list = new List<WaitHandleWrapper>();
        }

        /// <summary>
        /// Define action with associated WaitHandle wrapped resources
        /// </summary>
        /// <param name="waitHandle"></param>
        /// <param name="action"></param>
        public void Add(WaitHandle waitHandle, System.Action action)
        {
            // The index is the number of handle-backed entries before adding, so it matches the
            // position of this handle in GetWaitHandles.
            list.Add(new WaitHandleWrapper(waitHandle, action, list.Count(l => l.WaitHandle != null)));
        }

        /// <summary>
        /// Define pre/post action resources without WaitHandle
        /// </summary>
        /// <param name="index">Negative for pre-action resources; other for post-action resources</param>
        /// <param name="action"></param>
        public void Add(int index, System.Action action)
        {
            // Duplicates of an existing index are allowed; lookups then return the first one
            // added.
            list.Add(new WaitHandleWrapper(index, action));
        }

        public WaitHandle[] GetWaitHandles()
        {
            // Order follows insertion, so the position in this array is what a WaitAny result
            // refers to.
            return (from l in this.list where l.WaitHandle != null select l.WaitHandle).ToArray();
        }

        public System.Action GetAction(int index)
        {
            // Returns null when no entry has this index.
            return (from l in this.list where l.Index == index select l.Action).FirstOrDefault();
        }

        public bool Exists(int index)
        {
            return (from l in this.list where l.Index == index select l).FirstOrDefault() != null ? true : false;
        }
    }
}

/*
 * Pairs an action with an index and an optional wait handle. WaitHandles stores these, looks
 * actions up by index and leaves handle-less entries out of its handle array. The debugger view
 * shows index, method name and target.
 */
using System.Diagnostics;
using System.Threading;

namespace LANRITRO.Base
{
    [DebuggerDisplay("Index({Index}) Action({Action.Method.Name}) Target({Action.Target})")]
    public class WaitHandleWrapper
    {
        public WaitHandle WaitHandle { get; set; }
        public int Index { get; set; }
        public System.Action Action { get; set; }

        public WaitHandleWrapper(WaitHandle waitHandle, System.Action action, int index)
        {
            WaitHandle = waitHandle;
            Action = action;
            Index = index;
        }
        
        public WaitHandleWrapper(int index, System.Action action)
        {
            WaitHandle = null;
            Action = action;
            Index = index;
        }
    }
}

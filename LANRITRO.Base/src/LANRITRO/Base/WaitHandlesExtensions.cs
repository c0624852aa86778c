/*
 * Chainable versions of the two WaitHandles.Add overloads: each adds one entry and returns the
 * same instance it was called on.
 */
using System.Threading;

namespace LANRITRO.Base
{
    public static class WaitHandlesExtensions
    {
        public static WaitHandles Extend(this WaitHandles waitHandles, WaitHandle waitHandle, System.Action action)
        {
            waitHandles.Add(waitHandle, action);
            return waitHandles;
        }
        public static WaitHandles Extend(this WaitHandles waitHandles, int index, System.Action action)
        {
            waitHandles.Add(index, action);
            return waitHandles;
        }
    }
}

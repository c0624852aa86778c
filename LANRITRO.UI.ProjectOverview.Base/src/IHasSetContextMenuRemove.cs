/*
 * Lets callers give implementers a callback taking a string, for a context-menu remove action.
 */
using System;

namespace LANRITRO.UI.ProjectOverview
{
    public interface IHasSetContextMenuRemove
    {
        void SetContextMenuRemove(Action<string> actionOnRemove);
    }
}

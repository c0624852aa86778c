/*
 * Declares a RemarkChanged event that carries no remark text in its arguments.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IHasEventRemarkChanged
    {


        event EventHandler RemarkChanged;
    }


}

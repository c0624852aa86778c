/*
 * Requires a parameterless TriggerSelectEvent method that returns nothing.
 */
namespace LANRITRO.UI.Interfaces
{
    public interface IHasTriggerSelectEvent
    {
        void TriggerSelectEvent();
    }
}

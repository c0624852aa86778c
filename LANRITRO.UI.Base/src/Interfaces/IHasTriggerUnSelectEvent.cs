/*
 * Requires a parameterless TriggerUnSelectEvent method that returns nothing.
 */
namespace LANRITRO.UI.Interfaces
{
    public interface IHasTriggerUnSelectEvent
    {
        void TriggerUnSelectEvent();
    }
}

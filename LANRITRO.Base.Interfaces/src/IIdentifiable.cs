/*
 * Declares a read-only string Id property for objects that expose an identifier.
 */
namespace LANRITRO.Base.Interfaces
{
    public interface IIdentifiable
    {
        string Id { get; }
    }
}

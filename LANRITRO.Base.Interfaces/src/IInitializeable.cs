/*
 * Declares an Init method that takes any object and returns a bool.
 */
namespace LANRITRO.Base.Interfaces
{
    public interface IInitializeable
    {
        bool Init(object o);
    }
}

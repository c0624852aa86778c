/*
 * Declares a parameterless, void Start method; implementers define what starting does.
 */
namespace LANRITRO.Base.Interfaces
{
    public interface IStartable
    {
        void Start();
    }
}

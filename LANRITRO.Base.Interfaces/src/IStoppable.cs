/*
 * Declares a parameterless, void Stop method; implementers define what stopping does.
 */
namespace LANRITRO.Base.Interfaces
{
    public interface IStoppable
    {
        void Stop();
    }
}

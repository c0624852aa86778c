/*
 * Declares a read-only integer Status property; implementers decide what each value means.
 */
namespace LANRITRO.Base.Interfaces
{
    public interface IHasStatus
    {
        int Status { get; }
    }
}

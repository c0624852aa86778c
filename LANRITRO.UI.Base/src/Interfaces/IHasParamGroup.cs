/*
 * Exposes a read-only ParamGroup string on implementers.
 */
namespace LANRITRO.UI.Interfaces
{
    public interface IHasParamGroup
    {
        string ParamGroup { get; }
    }
}

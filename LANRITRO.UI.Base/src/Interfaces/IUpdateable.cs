/*
 * Requires Update to accept an untyped object, so implementers must check or cast it themselves.
 */
namespace LANRITRO.UI.Interfaces
{
    public interface IUpdateable
    {
        void Update(object o);
    }


}

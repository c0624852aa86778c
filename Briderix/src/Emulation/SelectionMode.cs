/*
 * Two selection modes, with Standard as the zero default.
 */
namespace Briderix.Emulation
{
    public enum SelectionMode
    {
        Standard = 0,
        Block = 1
    }
}

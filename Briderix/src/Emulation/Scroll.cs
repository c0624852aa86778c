/*
 * Scroll modes, matching the SmoothScroll and JumpScroll terminal events.
 */
namespace Briderix.Emulation
{
    public enum Scroll
    {
        Jump = 0,
        Smooth = 1
    }
}

/*
 * Origin for cursor addressing: the whole screen or the scrolling region.
 */
namespace Briderix.Emulation
{
	internal enum Origin
	{
		Screen = 0,
		Scrolling = 1
	}
}

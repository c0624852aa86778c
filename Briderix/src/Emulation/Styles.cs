/*
 * Character styles as bit flags, so values combine with OR; Normal sets no bits.
 */
namespace Briderix.Emulation
{
    public enum Styles
    {
        Normal = 0,
        Inverse = 1,
        Bold = 2,
        Blink = 4,
        Underline = 8,
        DoubleWide = 16,
        DoubleHighTop = 32,
        DoubleHighBottom = 64,
        SpecialGraphic = 128
    }
}

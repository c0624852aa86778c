namespace LANRITRO.SoftwareDesign.Controls;

/// <summary>
/// The items a VirtualizingWrapPanel realizes: the first and last index and where the first one
/// stands, relative to the viewport.
/// </summary>
public class ItemLayoutInfo
{
    public int FirstRealizedItemIndex;

    public double FirstRealizedItemLeft;

    public double FirstRealizedLineTop;

    public int LastRealizedItemIndex;
}

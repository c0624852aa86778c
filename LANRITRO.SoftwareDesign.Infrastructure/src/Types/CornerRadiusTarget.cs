/*
 * Names the side or single corner to which a corner radius applies.
 */
namespace LANRITRO.SoftwareDesign.Infrastructure.Types;

public enum CornerRadiusTarget
{
    Left,
    Right,
    Top,
    Bottom,
    TopLeft,
    TopRight,
    BottomRight,
    BottomLeft
}

/*
 * Six placement options for a flyout: four corners plus top center and bottom center.
 */
namespace LANRITRO.SoftwareDesign.Infrastructure.Types;

public enum FlyoutPosition
{
    BottomLeft,
    BottomRight,
    TopLeft,
    TopRight,
    BottomCenter,
    TopCenter
}

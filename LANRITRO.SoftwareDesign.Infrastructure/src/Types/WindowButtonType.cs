namespace LANRITRO.SoftwareDesign.Infrastructure.Types;

/// <summary>
/// Window action of a window button.
/// </summary>
public enum WindowButtonType
{
    Close,
    Minimize,
    Maximize,
    BackToCenter
}

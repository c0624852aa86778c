namespace LANRITRO.SoftwareDesign.Infrastructure.Types;

/// <summary>
/// Colour of a status tag; Neutral is the default.
/// </summary>
public enum StatusTagState
{
    Neutral,
    ControlRed,
    ControlOrange,
    ControlDarkGreen
}

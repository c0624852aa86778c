namespace LANRITRO.SoftwareDesign.Infrastructure.Types;

/// <summary>
/// Stage the launcher shows: the start screen with the disclaimer, then the role selection.
/// </summary>
public enum LauncherType
{
    LoadingScreen,
    RoleSelection
}

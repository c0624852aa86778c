namespace LANRITRO.SoftwareDesign.Infrastructure.Enums;

/// <summary>
/// Look of a toast.
/// </summary>
public enum ToastStyle
{
    Default
}

/*
 * Supplies string names for UI regions: main layout areas, window command areas, a flyout and
 * dialog popup, and one toolbar region per tool area. Each is a static readonly field whose value
 * comes from nameof.
 */
namespace LANRITRO.IOLink.Tool.Core;

/// <summary>
///   Defines the names of the regions of IOLink.Tool.
/// </summary>
public static class RegionNames {
    /// <summary>
    /// Each value equals its field identifier, e.g. ContentRegion is "ContentRegion". Because these
    /// are static readonly rather than const, they are read at run time and cannot appear in
    /// attribute arguments or switch case labels.
    /// </summary>
    public static readonly string ContentRegion = nameof(ContentRegion);
    public static readonly string LeftContentRegion = nameof(LeftContentRegion);


    public static readonly string MainMenuRegion = nameof(MainMenuRegion);
    public static readonly string ToolBarRegion = nameof(ToolBarRegion);
    public static readonly string MainMenuMixRegion = nameof(MainMenuMixRegion);

    public static readonly string TabSettingsRegion = nameof(TabSettingsRegion);

    public static readonly string StatusBarRegion = nameof(StatusBarRegion);


    public static readonly string MainRegion = nameof(MainRegion);
    public static readonly string FlyoutRegion = nameof(FlyoutRegion);
    public static readonly string LeftWindowCommandsRegion = nameof(LeftWindowCommandsRegion);
    public static readonly string RightWindowCommandsRegion = nameof(RightWindowCommandsRegion);
    public static readonly string DialogPopupRegion = nameof(DialogPopupRegion);

    public static readonly string DeviceConnectionsToolBarRegion = nameof(DeviceConnectionsToolBarRegion);

    public static readonly string ParameteriseToolBarRegion = nameof(ParameteriseToolBarRegion);

    public static readonly string FirmwareFlasherToolBarRegion = nameof(FirmwareFlasherToolBarRegion);

    public static readonly string DiagnosisToolBarRegion = nameof(DiagnosisToolBarRegion);

    public static readonly string OutputsConfigurationToolBarRegion = nameof(OutputsConfigurationToolBarRegion);
}

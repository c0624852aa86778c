/*
 * Central constants for the tool: the vendor ID, status and icon names, theme names, role and
 * language values, and keys such as Roles, IoddPath and Language. Most string constants use
 * nameof, so each value equals its own identifier. SelectableRoles and SelectableLanguages are
 * iterators that build a new fixed-order sequence each time they are enumerated.
 */
namespace LANRITRO.IOLink.Tool.Core;

/// <summary>
///   Contains all constants.
/// </summary>
public static class Keys {
    /// <summary>
    ///   The lanritro vendor ID.
    /// </summary>
    public const int LANRITROVendorId = 1503;

    /// <summary>
    /// Each nameof constant holds its identifier text, e.g. Error is "Error", so renaming a
    /// constant also changes the stored string.
    /// </summary>
    public const string Error = nameof(Error);
    public const string Warning = nameof(Warning);
    public const string Information = nameof(Information);
    public const string Ok = nameof(Ok);
    public const string Disconnect = nameof(Disconnect);
    public const string Unreachable = nameof(Unreachable);

    /// <summary>
    /// Icon names are literal strings that differ from their constant names, e.g. IconNameOk is
    /// "CheckCircle".
    /// </summary>
    public const string IconNameError = "ExclamationTriangle";
    public const string IconNameWarning = "ExclamationCircle";
    public const string IconNameDebug = "Bug";
    public const string IconNameInformation = "Info";
    public const string IconNameOk = "CheckCircle";

    public const string ContrastMode = nameof(ContrastMode);
    public const string Light = nameof(Light);
    public const string Dark = nameof(Dark);

    public const string Time = nameof(Time);
    public const string New = nameof(New);

    public const string Changes = nameof(Changes);
    public const string Valid = nameof(Valid);
    public const string Devices = nameof(Devices);
    public const string Firmware = nameof(Firmware);

    public const string None = nameof(None);
    public const string Observer = nameof(Observer);
    public const string Maintenance = nameof(Maintenance);
    public const string Specialist = nameof(Specialist);

    /// <summary>
    /// Yields Observer, Maintenance and Specialist in that order; None is never included.
    /// </summary>
    public static IEnumerable<string> SelectableRoles {
        get {
            yield return Observer;
            yield return Maintenance;
            yield return Specialist;
        }
    }

    public const string Roles = nameof(Roles);
    public const string IoddPath = nameof(IoddPath);

    /// <summary>
    /// DeDe and EnUs hold culture codes, and SelectableLanguages returns these; DE and EN hold only
    /// their own names.
    /// </summary>
    public const string DeDe = "de-DE";
    public const string EnUs = "en-US";
    public const string DE = nameof(DE);
    public const string EN = nameof(EN);

    public static IEnumerable<string> SelectableLanguages {
        get {
            yield return DeDe;
            yield return EnUs;
        }
    }

    public const string Language = nameof(Language);
    public const string NewIodd = nameof(NewIodd);
    public const string RoleAtProgramStart = nameof(RoleAtProgramStart);
    public const string LanguageAtProgramStart = nameof(LanguageAtProgramStart);
}

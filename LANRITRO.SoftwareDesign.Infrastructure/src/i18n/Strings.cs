using System.Globalization;
using System.Resources;

namespace LANRITRO.SoftwareDesign.Infrastructure.i18n;

/// <summary>
/// Texts of the SoftwareDesign services, from Strings.resx and its translations.
/// </summary>
public static class Strings
{
    public static ResourceManager ResourceManager { get; } = new("LANRITRO.SoftwareDesign.Infrastructure.i18n.Strings", typeof(Strings).Assembly);

    /// <summary>Copied "{0}" to the clipboard.</summary>
    public static string ClipboardService_Toast_ResourceCopied => ResourceManager.GetString(nameof(ClipboardService_Toast_ResourceCopied), CultureInfo.CurrentUICulture);

    /// <summary>The language changes to {0} when the application starts again.</summary>
    public static string LanguageService_Toast_LanguageChanged => ResourceManager.GetString(nameof(LanguageService_Toast_LanguageChanged), CultureInfo.CurrentUICulture);
}

using System.Resources;
using LANRITRO.SoftwareDesign.Infrastructure.Services;

namespace LANRITRO.SoftwareDesign.Infrastructure.Extensions;

public static class ResourceManagerExtensions
{
    /// <summary>
    /// The language's name in the current UI culture, from the entry "Language_" plus the language.
    /// </summary>
    public static string Translate(this ResourceManager resourceManager, Language language) =>
        resourceManager.GetString("Language_" + language);
}

using System.Runtime.CompilerServices;

#pragma warning disable SecurityIntelliSenseCS // MS Security rules violation
namespace LANRITRO.Logging;

public static class Helper
{
    /// <summary>
    /// These entry points have empty bodies, so calling them never configures console or file
    /// logging.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Init()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void InitColoredConsole(string pattern = "%date [%thread] %-5level %logger - %message%newline")
    {
    }

    /// <summary>
    /// maximumFileSize is a size string such as "10MB", not a byte count; maxSizeRollBackups caps
    /// how many rolled files are kept.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void InitRollingFileAppender(string fileName,
                                               bool appendToFile = false,
                                               bool staticLogFileName = true,
                                               string maximumFileSize = "10MB",
                                               int maxSizeRollBackups = 10,
                                               string pattern = "%date [%thread] %-5level %logger.%method() %message%newline")
    {
    }
}

/*
 * Sets up log4net output for the program. Each public method builds one appender, activates it,
 * and registers it through BasicConfigurator with the repository log4net picks for this assembly.
 * The two configurable methods share the private Layout helper, which turns a pattern string into
 * an active PatternLayout. Each call registers one more appender, so calling several methods, or
 * one method twice, writes every message once per appender.
 */
using System.Runtime.CompilerServices;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;

#pragma warning disable SecurityIntelliSenseCS // MS Security rules violation
namespace LANRITRO.Logging;

public static class Helper
{
    /// <summary>
    /// Each entry point adds its appender to the default log4net repository, which every logger
    /// of the program writes to; Init logs to the console with log4net's basic layout.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Init()
    {
        BasicConfigurator.Configure(LogManager.GetRepository(typeof(Helper).Assembly));
    }

    /// <summary>
    /// Only Error and Warn are mapped, to red and yellow. Levels without a mapping keep the
    /// console's default colors.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void InitColoredConsole(string pattern = "%date [%thread] %-5level %logger - %message%newline")
    {
        var appender = new ManagedColoredConsoleAppender { Layout = Layout(pattern) };
        appender.AddMapping(new ManagedColoredConsoleAppender.LevelColors { Level = Level.Error, ForeColor = System.ConsoleColor.Red });
        appender.AddMapping(new ManagedColoredConsoleAppender.LevelColors { Level = Level.Warn, ForeColor = System.ConsoleColor.Yellow });
        // ActivateOptions comes after the mappings are added, so they take effect, and before
        // registration, so the appender is ready when the first message arrives.
        appender.ActivateOptions();
        BasicConfigurator.Configure(LogManager.GetRepository(typeof(Helper).Assembly), appender);
    }

    /// <summary>
    /// RollingMode.Size rolls the file when it reaches maximumFileSize and keeps up to
    /// maxSizeRollBackups older files. With appendToFile false, an existing file is overwritten at
    /// startup instead of extended.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void InitRollingFileAppender(string fileName,
                                               bool appendToFile = false,
                                               bool staticLogFileName = true,
                                               string maximumFileSize = "10MB",
                                               int maxSizeRollBackups = 10,
                                               string pattern = "%date [%thread] %-5level %logger.%method() %message%newline")
    {
        var appender = new RollingFileAppender
        {
            File = fileName,
            AppendToFile = appendToFile,
            StaticLogFileName = staticLogFileName,
            MaximumFileSize = maximumFileSize,
            MaxSizeRollBackups = maxSizeRollBackups,
            RollingStyle = RollingFileAppender.RollingMode.Size,
            Layout = Layout(pattern)
        };
        // This must follow the property assignments, because activation applies them, including
        // opening the file.
        appender.ActivateOptions();
        BasicConfigurator.Configure(LogManager.GetRepository(typeof(Helper).Assembly), appender);
    }

    /// <summary>
    /// Used by both appender builders, so each gets a layout that has already been activated.
    /// </summary>
    private static PatternLayout Layout(string pattern)
    {
        var layout = new PatternLayout(pattern);
        layout.ActivateOptions();
        return layout;
    }
}

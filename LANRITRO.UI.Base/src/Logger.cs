using System.Diagnostics;

namespace LANRITRO.UI
{
    /// <summary>
    /// Log of the UI parts that have no logger of their own.
    /// </summary>
    public static class Logger
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Logger));

        public static void Log(string message)
        {
            log.Info(message);
        }

        public static void Warning(string message, StackTrace stackTrace)
        {
            log.Warn(message + "\n" + stackTrace);
        }
    }
}

using System;

namespace LANRITRO.UI.Plvc.WatchControl
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
    }

    /// <summary>
    /// Logs a message of a class and method with the data the function gives (and the event
    /// arguments, if any) at the level given.
    /// </summary>
    public static class Log4NetHelper
    {
        public static void LogMessageTyped<TData, TEventArgs>(string className, string method, LogLevel level, bool withStackTrace, Func<TData> data, TEventArgs e)
        {
            log4net.ILog log = log4net.LogManager.GetLogger(className);
            string message = $"{method}: {(data == null ? null : (object)data())}{(e == null ? "" : " " + e)}{(withStackTrace ? Environment.NewLine + Environment.StackTrace : "")}";
            switch (level)
            {
                case LogLevel.Debug: log.Debug(message); break;
                case LogLevel.Info: log.Info(message); break;
                case LogLevel.Warn: log.Warn(message); break;
                default: log.Error(message); break;
            }
        }
    }
}

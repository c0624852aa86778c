namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Debug log of the parameter screens; the number tells where the message comes from.
    /// </summary>
    public static class Debug
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Debug));

        public static void Log(int code, string message)
        {
            log.Debug($"{code}: {message}");
        }
    }
}

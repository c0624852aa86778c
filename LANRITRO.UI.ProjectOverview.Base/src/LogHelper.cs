using System.Diagnostics;
using log4net;

namespace LANRITRO.UI.ProjectOverview
{
    public static class LogHelper
    {
        /// <summary>
        /// The logger of the class that calls.
        /// </summary>
        public static ILog GetLogger()
        {
            return LogManager.GetLogger(new StackFrame(1).GetMethod().DeclaringType);
        }
    }
}

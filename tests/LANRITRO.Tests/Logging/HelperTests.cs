/*
 * Checks that the log4net rolling file appender set up by Helper writes a logged line in the given
 * layout to its file.
 */
using System.IO;
using log4net;
using LANRITRO.Logging;
using Xunit;

namespace LANRITRO.Tests.Logging
{
    public class HelperTests
    {
        [Fact]
        public void InitRollingFileAppender_WritesLoggedLinesToTheFile()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            Helper.InitRollingFileAppender(file, pattern: "%level %logger %message%newline");
            LogManager.GetLogger("Probe").Error("valve fault");
            // Shutting the repository down flushes and closes the appender, so the file can be
            // read and deleted.
            LogManager.ShutdownRepository(typeof(Helper).Assembly);

            Assert.Contains("ERROR Probe valve fault", File.ReadAllText(file));
            File.Delete(file);
        }
    }
}

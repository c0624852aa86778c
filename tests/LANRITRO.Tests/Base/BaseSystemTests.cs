using System;
using System.Collections.Generic;
using System.Linq;
using LANRITRO.Base;
using Xunit;

namespace LANRITRO.Tests.Base
{
    /// <summary>
    /// The system screen's root (LANRITRO.UI's SystemInfo, opened from the home tab): the computer's
    /// name as its title, and each fact of the system as a description of its block.
    /// </summary>
    public class BaseSystemTests
    {
        [Fact]
        public void TheSystemScreensRootNamesTheComputerAndDescribesEachFactInItsBlock()
        {
            Assert.Equal("ComputerName: " + Environment.MachineName, BaseSystem.PROJECTOFFSETDESC(0));

            var facts = BaseSystem.ARCHIVEOFFSETDESC().Values.Cast<Dictionary<string, object>>().ToList();
            Assert.Equal(new[] { "Computer", "User", "Program" }, facts.Select(f => (string)f[BaseSystem.ARCHIVE_FIELD_BLOCK]).Distinct());
            Assert.Contains(facts, f => (string)f[BaseSystem.ARCHIVE_FIELD_NAME] == "Path" && (string)f[BaseSystem.ARCHIVE_FIELD_VALUE] == AppContext.BaseDirectory);
        }
    }
}

/*
 * Checks the SmartEnum lookups of the infrastructure library, by name through AlertType's helper
 * and by value through a Type extension. A name or value with no match throws
 * SmartEnumNotFoundException.
 */
using System;
using Ardalis.SmartEnum;
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Extensions;
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using Xunit;

namespace LANRITRO.Tests.SoftwareDesign
{
    public class SmartEnumLookupTests
    {
        [Fact]
        public void LookUpByNameOrValue_FindsTheOption_ElseThrowsNotFound()
        {
            Assert.Same(AlertType.Warning, AlertType.GetAlertTypeFromName("Warning"));
            // The value lookup is reached through the enum's Type and compared with the DarkValue
            // constant of Theme.
            Assert.Same(Theme.Dark, typeof(Theme).GetTypeFromValueExtension<Theme>(Theme.DarkValue));

            // Names match exactly, case included; the failed search is kept as inner exception.
            var notFound = Assert.Throws<SmartEnumNotFoundException>(() => AlertType.GetAlertTypeFromName("warning"));
            Assert.IsType<InvalidOperationException>(notFound.InnerException);
            // 7 matches no Theme value, so the value lookup fails in the same way as the name
            // lookup.
            Assert.Throws<SmartEnumNotFoundException>(() => typeof(Theme).GetTypeFromValueExtension<Theme>(7));
        }
    }
}

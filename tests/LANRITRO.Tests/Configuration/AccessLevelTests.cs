/*
 * Checks AccessLevel's static state: setting the operator role raises AccessLevelChanged and makes
 * Operator the current level, and the visibility, write and scope checks then judge the flags that
 * the flag builders return.
 */
using System;
using LANRITRO.Configuration;
using Xunit;

namespace LANRITRO.Tests.Configuration
{
    public class AccessLevelTests
    {
        [Fact]
        public void ARoleSetIsInForceAndIncludesTheRightsOfTheRolesBelowIt()
        {
            AccessLevelChangedEventArgs told = null;
            EventHandler handler = (s, e) => told = (AccessLevelChangedEventArgs)e;
            AccessLevel.AccessLevelChanged += handler;
            // The handler is detached in finally because the event is static and would otherwise
            // stay subscribed in later tests.
            try
            {
                AccessLevel.SetOperator(storePassword: true);
            }
            finally
            {
                AccessLevel.AccessLevelChanged -= handler;
            }

            Assert.Equal(AccessLevel.AllowanceOperator, AccessLevel.Get());
            Assert.Equal("Operator", told.AuthenticationLevel);
            Assert.True(told.StorePassword);

            // the operator write bit is 16 + 3 = 19
            Assert.Equal(0x80000UL, AccessLevel.GetFlagIsWriteable(false, false, true, false));
            Assert.True(AccessLevel.CheckIsVisible(AccessLevel.GetFlagIsVisible(false, false, false, true)));
            Assert.True(AccessLevel.CheckIsWriteable(AccessLevel.GetFlagIsWriteable(true, true, true, false)));
            // Write bits for the first two roles alone do not pass while Operator is in force,
            // though adding the third argument's bit does.
            Assert.False(AccessLevel.CheckIsWriteable(AccessLevel.GetFlagIsWriteable(true, true, false, false)));
            Assert.False(AccessLevel.CheckIsScopeable(AccessLevel.GetFlagIsReadable(true, true, true, true)));
            Assert.True(AccessLevel.CheckIsVisibleMenu(null));
        }
    }
}

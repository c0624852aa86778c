using System;
using System.ComponentModel;
using System.Reflection;
using Briderix.Emulation;
using Xunit;

namespace Briderix.Tests
{
	public class LicenceTests
	{
		/// <summary>
		/// Without a licence (no licenses.licx entry, no developer licence file) each licensed
		/// component refuses to be created, naming the licx line it lacks.
		/// </summary>
		[Theory]
		[InlineData(typeof(Telnet))]
		[InlineData(typeof(Rlogin))]
		[InlineData(typeof(Rexec))]
		[InlineData(typeof(Rsh))]
		public void ComponentWithoutLicenceIsRefused(Type component)
		{
			TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => Activator.CreateInstance(component));
			LicenseException refusal = Assert.IsType<LicenseException>(e.InnerException);
			Assert.Equal(component, refusal.LicensedType);
			Assert.StartsWith("'" + component.FullName + ", Briderix'", refusal.Message);
			Assert.Contains("is missing from your project's 'licenses.licx' file", refusal.Message);
		}
	}
}

/*
 * Checks that ReuseAddress, once set on a SocketOption bound to a real, unconnected TCP socket,
 * reads back as true.
 */
using System;
using System.Net.Sockets;
using System.Reflection;
using Briderix.Emulation;
using Xunit;

namespace Briderix.Tests
{
	public class SocketOptionTests
	{
		[Fact]
		public void ReuseAddressReadsBackFromTheSocket()
		{
			using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
			{
				// Passing true lets CreateInstance use SocketBase's non-public parameterless
				// constructor; its socket field is then set directly.
				SocketBase owner = (SocketBase)Activator.CreateInstance(typeof(SocketBase), true);
				Internals.Set(owner, "socket", socket);
				SocketOption option = (SocketOption)Activator.CreateInstance(typeof(SocketOption), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { owner }, null);
				option.ReuseAddress = true;
				Assert.True(option.ReuseAddress);
			}
		}
	}
}

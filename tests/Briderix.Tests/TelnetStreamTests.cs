using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Briderix.Tests
{
	public class TelnetStreamTests
	{
		/// <summary>
		/// Hands out the host's bytes, then reads as closed; what the client sends is dropped.
		/// </summary>
		class Host : MemoryStream
		{
			public Host(byte[] bytes) : base(bytes, false)
			{
			}

			public override void Write(byte[] buffer, int offset, int count)
			{
			}
		}

		/// <summary>
		/// The host sends an IAC and closes before the command byte; the read ends with 0.
		/// </summary>
		[Fact]
		public void ConnectionClosedInsideACommandEndsTheRead()
		{
			object telnet = Internals.New("TelnetStream", new object[] { null });
			Internals.Set(telnet, "baseStream", new Host(new byte[] { 0xff }));
			Task<object> read = Task.Run(() => Internals.Call(telnet, "Read", new byte[16], 0, 16));
			Assert.True(read.Wait(5000), "Read did not return");
			Assert.Equal(0, read.Result);
		}
	}
}

using log4net;

namespace LANRITRO.Base
{
	/// <summary>
	/// Channels over which parts of the program report; what is sent on the error channel is
	/// written to the log as an error.
	/// </summary>
	public static class Telegram
	{
		public static class ErrorChannel
		{
			private static readonly ILog log = LogManager.GetLogger(typeof(ErrorChannel));

			public static void SendData(string data)
			{
				log.Error(data);
			}
		}
	}
}

/*
 * Event arguments that add a Data block to the message and user state; ToString shows that data
 * decoded as text.
 */
namespace Briderix.Emulation
{
	public class DataEventArgs: UserStateEventArgs
	{
		Data data;

		internal DataEventArgs(Data data, string message, object userState): base(message, userState)
		{
			this.data=data;
		}

		public Data Data
		{
			get
			{
				return this.data;
			}
		}

		public override string ToString()
		{
			return this.data.ToString();
		}
	}
}

using LANRITRO.IO.Interfaces;
namespace LANRITRO.IO
{
	/// <summary>
	/// The constructor is protected, so a configuration can only be created through a derived
	/// class.
	/// </summary>
	public class Configuration : IConfiguration
	{
		private string id;

		public string Id
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		protected Configuration()
		{
		}
	}
}

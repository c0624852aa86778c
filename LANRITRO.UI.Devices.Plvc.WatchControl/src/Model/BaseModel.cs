using LANRITRO.Base;


namespace LANRITRO.UI.Devices.Plvc.WatchControl.Model
{
   /// <summary>
   /// Basis Model
   ///  Dies ist die Basisklasse für alle Charaktisierungsklasse von Model wie PinAssignment, Parameter,
   ///  die man Anzeigen has
   /// </summary>
	public class BaseModel
	{
		//*******************************************************************/
		//*******************************************************************/

		#region Properties

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// May hold only the part before a question mark when set through the view model.
		/// </summary>
		public string FriendlyName
		{
			get { return friendlyName; }
			set { friendlyName = value; }
		}

		//*******************************************************************/
		public string DisplayName
		{
			// Falls back to Name only when FriendlyName is null; an empty friendly name is shown
			// as empty.
			get
			{
				return FriendlyName ?? Name;
			}
		}

		#endregion

		#region Public

		/// <summary>
		/// Checks the data the model holds; the base holds none.
		/// </summary>
		public virtual void Check()
		{
		}

		#endregion

		#region Fields

		string name;
		string friendlyName;

		#endregion
	}
}

/*
 * Holds the parameters of one pin assignment and passes a check down to them, so that each
 * parameter can drop its value once its own timeout has run out.
 */
using System.Collections.Generic;

using LANRITRO.Base;


namespace LANRITRO.UI.Devices.Plvc.WatchControl.Model
{
   /// <summary>
   /// Ein PinAssignment enthält Y Parameter.
   /// </summary>
	public class PinAssignment
		: BaseModel

	{

		//*******************************************************************/
		//*******************************************************************/

		#region Properties

		public List<Parameter> Parameters
		{
			get { return parameters; }
			set { parameters = value; }
		}

		#endregion

		#region Public

		public override void Check()
		{
			// A null list is skipped. Otherwise every parameter is checked in list order, and each
			// clears only its own value and computed value.
			Parameters?.ForEach(p => p.Check());
		}

		#endregion

		#region Fields

		List<Parameter> parameters;

		#endregion
	}
}

/*
 * Holds a named group of pin assignments as a plain list. The getter returns the stored list
 * itself, so callers that change it change the group, and it stays null until a caller assigns
 * one.
 */
using System.Collections.Generic;

using LANRITRO.Base;


namespace LANRITRO.UI.Devices.Plvc.WatchControl.Model
{
   /// <summary>
   /// Eine Parametergruppe enthält X PinAssignments.
   /// </summary>
	public class ParamGroup
		: BaseModel

	{
		//*******************************************************************/
		//*******************************************************************/

		#region Properties

		public List<PinAssignment> PinAssignments
		{
			get { return pinAssignments; }
			set { pinAssignments = value; }
		}

		 #endregion

		#region Fields

		List<PinAssignment> pinAssignments;

		#endregion
	}
}

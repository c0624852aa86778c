using System.Collections.Generic;

using LANRITRO.Base;


namespace LANRITRO.UI.Devices.Plvc.WatchControl.Model
{
	//*******************************************************************/
	//*******************************************************************/

	public class Device
		: BaseModel

	{
		//*******************************************************************/
		//*******************************************************************/

		#region Properties

		public List<ParamGroup> ParamGroups
		{
			// Not created here, so it is null until assigned; callers must check before iterating.
			get { return paramGroups; }
			set { paramGroups = value; }
		}

		#endregion

		#region Fields

		List<ParamGroup> paramGroups;

		#endregion
	}
}

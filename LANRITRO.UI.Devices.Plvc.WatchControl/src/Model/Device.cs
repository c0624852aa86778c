using System;
using System.Collections.Generic;

using LANRITRO.Base;


namespace LANRITRO.UI.Devices.Plvc.WatchControl.Model
{
	//*******************************************************************/
	//*******************************************************************/

	public class Device
		: BaseModel, IDisposable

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

		/// <summary>
		/// The screen that shows the device; set while it is shown.
		/// </summary>
		public object Parent { get; set; }

		#endregion

		#region Public

		/// <summary>
		/// Detaches the device from its screen, so values that still come for it reach no view.
		/// </summary>
		public void Dispose()
		{
			Parent = null;
		}

		#endregion

		#region Fields

		List<ParamGroup> paramGroups;

		#endregion
	}
}

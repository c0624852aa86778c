/*
 * Shows an error badge for a watch table. Each Check rebuilds the feedback list. If the data
 * object is not valid for the project, the parameter and the table's data object become feedback
 * and the badge is shown. A missing or hidden badge ends the check. Otherwise any invalid other
 * input hides the badge and the valid ones are counted. Validity changes reported from the device
 * are ignored.
 */
using LANRITRO.Base;
using System;
using System.Windows.Threading;
using LANRITRO.UI.Plvc.WatchControl;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Interaktionslogik für <see cref="DataInputBoolError"/>.xaml
    /// </summary>
    public /*ohne sealed*/ partial class DataInputBoolError : DataInputBase
    {
        /// <summary>
        /// Standardkonstruktor für XAML.
        /// </summary>
        public DataInputBoolError()
        {
            InitializeComponent();
        }
		/// <inheritdoc />
		public override void Check(Int32 numberOfParameters)
		{
			base.Check(numberOfParameters);
			Log4NetHelper.LogMessageTyped<object, EventArgs>("DataInputBoolError", "Check", LogLevel.Debug, false, () => new { DisplayName, numberOfParameters }, null);
            // The feedback list is created on first use and cleared on later checks, so feedback
            // from an earlier check never remains.
            if (FeedbackResult == null)
            {
                FeedbackResult = new FeedbackResult();
            }
			else
			{
                FeedbackResult.Clear();
			}
            if (DataObject_IsValidProject == false)
			{
	            FeedbackResult.Add(DataObject_Parameter);
                FeedbackResult.Add(WatchControlTable.DataObject);
				NotificationCountColor.Visibility = System.Windows.Visibility.Visible;
			}
			if(NotificationCountColor == null || NotificationCountColor.Visibility == System.Windows.Visibility.Hidden)
			{
				return;
			}
			Int32 count = 0;
			var error = false;
			foreach (var input in WatchControlTable?.WatchControlInputsList)
			{
				if (input == this)
				{
					continue;
				}
				// Other states count toward neither total nor error. For example, other inputs
				// that are valid, valid and not valid give a count of 2 and hide the badge.
				switch (input.EnumIsValid)
				{
					case IsValidEnum.isNotValid:
						error = true;
						break;
					case IsValidEnum.isValid:
						++count;
						break;
				}
			}
			NotificationCountColor.Visibility = error ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
			NotificationCount.Content = count;
		}
		/// <inheritdoc />
        protected override void ProcessValueComputedReadFromDeviceIsValidChanged(Boolean isvalid)
        {
        }
	}
}

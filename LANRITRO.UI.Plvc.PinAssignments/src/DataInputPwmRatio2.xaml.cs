namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Interaktionslogik für <see cref="DataInputPwmRatio2"/>.xaml
    /// </summary>
	public /*ohne sealed*/ partial class DataInputPwmRatio2 : DataInputBaseInteger
	{
        /// <summary>
        /// Standardkonstruktor für XAML.
        /// </summary>
		public DataInputPwmRatio2()
		{
			// Uses the integer stepping and clamping of DataInputBaseInteger.
			InitializeComponent();
		}
	}
}

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Interaktionslogik für <see cref="DataInputPwmDitherFreq"/>.xaml
    /// </summary>
	public /*ohne sealed*/ partial class DataInputPwmDitherFreq : DataInputBaseInteger
	{
        /// <summary>
        /// Standardkonstruktor für XAML.
        /// </summary>
		public DataInputPwmDitherFreq()
		{
			// Uses the integer stepping and clamping of DataInputBaseInteger.
			InitializeComponent();
		}
	}
}

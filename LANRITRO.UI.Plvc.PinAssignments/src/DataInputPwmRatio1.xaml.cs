namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Interaktionslogik für <see cref="DataInputPwmRatio1"/>.xaml
    /// </summary>
	public /*ohne sealed*/ partial class DataInputPwmRatio1 : DataInputBaseInteger
	{
        /// <summary>
        /// Standardkonstruktor für XAML.
        /// </summary>
		public DataInputPwmRatio1()
		{
			// Uses the integer stepping and clamping of DataInputBaseInteger.
			InitializeComponent();
		}
	}
}

namespace LANRITRO.UI.Plvc.PinAssignments
{
	/// <summary>
	/// Interaktionslogik für <see cref="DataInputDitherAmplitude"/>.xaml
	/// </summary>
	public /*ohne sealed*/ partial class DataInputDitherAmplitude : DataInputBaseInteger
	{
		/// <summary>
		/// Standardkonstruktor für XAML.
		/// </summary>
		public DataInputDitherAmplitude()
		{
			// Uses the integer stepping and clamping of DataInputBaseInteger.
			InitializeComponent();
		}
	}
}

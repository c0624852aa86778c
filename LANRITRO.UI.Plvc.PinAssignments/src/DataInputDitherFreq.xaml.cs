namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Interaktionslogik für <see cref="DataInputDitherFreq"/>.xaml
    /// </summary>
    public /*ohne sealed*/ partial class DataInputDitherFreq : DataInputBaseInteger
	{
		/// <summary>
		/// Standardkonstruktor für XAML.
		/// </summary>
		public DataInputDitherFreq()
        {
            // Uses the integer stepping and clamping of DataInputBaseInteger.
            InitializeComponent();
        }
    }
}

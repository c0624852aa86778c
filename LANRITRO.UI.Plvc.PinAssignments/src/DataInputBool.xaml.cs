namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Interaktionslogik für DataInputBool.xaml
    /// </summary>
    public /*ohne sealed*/ partial class DataInputBool : DataInputBase
    {
        /// <summary>
        /// Standardkonstruktor für XAML.
        /// </summary>
        public DataInputBool()
        {
            // Builds the yes/no field declared in the XAML; all behaviour comes from
            // DataInputBase.
            InitializeComponent();
        }
    }
}

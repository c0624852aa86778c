namespace Briderix.Emulation
{
    /// <summary>
    /// Enumerator values for print 
    /// </summary>
    public enum PrintType
    {
        /// <summary>
        /// Off 
        /// </summary>
        Off = 0,

        /// <summary>
        /// Auto 
        /// </summary>
        Auto = 1,

        /// <summary>
        /// Controller
        /// </summary>
        Controller = 2
    }
}

namespace Briderix.Emulation
{
    /// <summary>
    /// Type of keypad
    /// </summary>
    public enum KeyPad
    {
        /// <summary>
        /// Numeric
        /// </summary>
        Numeric = 0,

        /// <summary>
        /// Application
        /// </summary>
        Application = 1,

        /// <summary>
        /// Pc
        /// </summary>
        Pc = 2 // DEC PC Term
    }
}

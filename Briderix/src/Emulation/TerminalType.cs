namespace Briderix.Emulation
{
    /// <summary>
    /// Type of terminal. Used with subnegotiation TerminalType
    /// </summary>
    public enum TerminalType
    {
        /// <summary>
        /// Tty
        /// </summary>
        Tty = 1,

        /// <summary>
        /// Vt52
        /// </summary>
        Vt52 = 2,

        /// <summary>
        /// Vt100
        /// </summary>
        Vt100 = 3,

        /// <summary>
        /// Vt220(7b)
        /// </summary>
        Vt220_7 = 4,

        /// <summary>
        /// Vt220(8b)
        /// </summary>
        Vt220_8 = 5,

        /// <summary>
        /// Vt320(7b)
        /// </summary>
        Vt320_7 = 45,

        /// <summary>
        /// Vt320(8b)
        /// </summary>
        Vt320_8 = 46
    }
}

namespace Briderix.Emulation
{
    /// <summary>
    /// Option State
    /// </summary>
    public enum OptionState
    {
        /// <summary>
        /// Off
        /// </summary>
        Off = 0,

        /// <summary>
        /// RequestOff
        /// </summary>
        RequestOff = 1,

        /// <summary>
        /// RequestOn
        /// </summary>
        RequestOn = 2,

        /// <summary>
        /// Waiting
        /// </summary>
        Waiting = 3,

        /// <summary>
        /// Allow
        /// </summary>
        Allow = 4,

        /// <summary>
        /// On
        /// </summary>
        On = 5
    }
}

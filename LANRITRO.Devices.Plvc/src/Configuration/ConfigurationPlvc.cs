namespace LANRITRO.Devices.Plvc.Configuration
{
    /// <summary>
    /// basic Plvc device configuration 
    /// </summary>
    public class ConfigurationPlvc : ConfigurationDevice
    {
        /// <summary>
        /// The manager stops the link when no client asked anything for this long.
        /// </summary>
        public int ClientTimeoutInMs { get; set; } = 60000;

        /// <summary>
        /// Whether the rx and tx logic levels are set back to not inverted when the link stops.
        /// </summary>
        public bool DisableRxInversionOnStop { get; set; }

        public bool DisableTxInversionOnStop { get; set; }

        /// <summary>
        /// What the end point tells of itself, as JSON (see IOInfoStream).
        /// </summary>
        public string InfoStream { get; set; }
    }
}

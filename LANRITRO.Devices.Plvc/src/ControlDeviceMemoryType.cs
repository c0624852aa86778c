namespace LANRITRO.Devices.Plvc
{
    /// <summary>
    /// The memories of a control device that PlvcBase.GetMemoryDescriptions describes.
    /// </summary>
    public enum ControlDeviceMemoryType
    {
        /// <summary>
        /// The data the device has read (its DeviceData).
        /// </summary>
        DATALOG,
    }
}

namespace LANRITRO.Devices.Plvc
{
    /// <summary>
    /// A PLVC device reached through a serial port.
    /// </summary>
    public interface IDevicePlvcSerial : IDevicePlvc, IDeviceSerial
    {
    }

    /// <summary>
    /// A PLVC device reached through the network.
    /// </summary>
    public interface IDevicePlvcNetwork : IDevicePlvc, IDeviceNetwork
    {
    }

    /// <summary>
    /// A PLVC device reached through a PEAK CAN adapter.
    /// </summary>
    public interface IDevicePlvcCanPeak : IDevicePlvc, IDeviceCanPeak
    {
    }
}

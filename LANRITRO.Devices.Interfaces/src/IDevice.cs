/*
 * Declares device contracts: a base device with an identifier, an integer status and start/stop
 * control, extended per transport (CAN with a handle byte, serial port, network endpoint), plus a
 * two-way value converter and an identification event.
 */
using System;

namespace LANRITRO.Devices
{
    public interface IDeviceIdentifiedEventPublisher
    {
        event EventHandler DeviceIdentified;
    }

    public interface IValueConverter
    {
        object Convert(object value, object parameter, System.Globalization.CultureInfo culture = null);
        /// <summary>
        /// Unlike Convert, the reverse direction also receives the original value along with the
        /// value to convert back.
        /// </summary>
        object ConvertBack(object value, object valueOriginal, object parameter, System.Globalization.CultureInfo culture = null);
    }
    public interface IDevice
    {
        string Id { get; }
        int Status { get; }
        void Start();
        void Stop();
    }
    public interface IDeviceCan : IDevice
    {
        byte DeviceHandle { get; }
    }
    public interface IDeviceCanPeak : IDeviceCan, IDevice
    {
        int BaudRate { get; }
    }
    public interface IDeviceSerial : IDevice
    {
        string PortName { get; }
        int BaudRate { get; }
    }
    public interface IDeviceNetwork : IDevice
    {
        string IpAddress { get; }
        ushort Port { get; }
    }
}

/*
 * Holds the settings of one serial port (name, baud rate, parity, handshake, stop bits and data
 * bits) on top of the shared Configuration base. Each setter stores a new value and raises
 * OnPropertyChanged only when the value differs from the stored one. DeviceSerial copies these
 * values into a SerialPort when it opens, and DeviceManagerSerial matches devices by PortName
 * alone.
 */
using System.IO.Ports;
using LANRITRO.IO.Interfaces;

// ReSharper disable once CheckNamespace
namespace LANRITRO.IO.Serial
{
    public class ConfigurationSerial : Configuration, IConfigurationSerial
    {
        #region Model Specific Variables/Properties

        private string portname;
        public string PortName
        {
            get { return portname; }
            set
            {
                // Assigning the value already stored raises no notification, so rebinding the same
                // port name stays silent.
                if (portname != value)
                {
                    portname = value;
                    OnPropertyChanged();
                }
            }
        }

        private int baudRate;
        public int BaudRate
        {
            get { return baudRate; }
            set
            {
                if (baudRate != value)
                {
                    baudRate = value;
                    OnPropertyChanged();
                }
            }
        }

        private Parity parity;
        public Parity Parity
        {
            get { return parity; }
            set
            {
                if (parity != value)
                {
                    parity = value;
                    OnPropertyChanged();
                }
            }
        }

        private Handshake handshake;
        public Handshake Handshake
        {
            get { return handshake; }
            set
            {
                if (handshake != value)
                {
                    handshake = value;
                    OnPropertyChanged();
                }
            }
        }

        private StopBits stopBits;
        public StopBits StopBits
        {
            get { return stopBits; }
            set
            {
                if (stopBits != value)
                {
                    stopBits = value;
                    OnPropertyChanged();
                }
            }
        }

        private int dataBits;
        public int DataBits
        {
            get { return dataBits; }
            set
            {
                if (dataBits != value)
                {
                    dataBits = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region Override/Overload Methods

        /// <summary>
        /// Returns an empty string, so any view that shows a configuration through ToString shows
        /// no text for it.
        /// </summary>
        public override string ToString()
        {
            return "";
        }
        
        #endregion
    }
}

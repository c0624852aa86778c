using LANRITRO.Base;
using LANRITRO.Devices.Plvc.Configuration;
using LANRITRO.IO;

namespace LANRITRO.Devices.Plvc.AJ71.RequestPeriodic
{
    /// <summary>
    /// Zpracování požadavků AJ71 PLC na bázi periodických požadavků a odpovědí s využitím sériového komunikační rozhraní
    /// </summary>
    public partial class PlvcAj71RequestPeriodicSerial : PlvcAj71RequestPeriodicBase, IDevicePlvcSerial
    {
        /// <summary>
        /// Inicializace parametrů objektu
        /// </summary>
        /// <param name="configuration">Parametry objektu nastavené z konfigurace</param>
        public PlvcAj71RequestPeriodicSerial(ConfigurationPlvcSerial configuration)
            : base(configuration)
        {
            // Uložit parametry objektu nastavené z konfigurace
            BaudRate = configuration.BaudRate;

            // Inicializace parametrů objektu
            PortName = configuration.PortName;
        }
    }
}

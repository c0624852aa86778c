using System;
using LANRITRO.IO.Interfaces;

namespace LANRITRO.IO
{
    /// <summary>
    /// The configuration a device now runs with, for who asked to update it.
    /// </summary>
    public class FileConfiguration
    {
        private readonly IConfiguration configuration;

        public FileConfiguration(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        /// <summary>
        /// Hands the configuration to the handler, as sender.
        /// </summary>
        public void UpdateData(EventHandler eventHandler)
        {
            eventHandler?.Invoke(configuration, EventArgs.Empty);
        }
    }
}

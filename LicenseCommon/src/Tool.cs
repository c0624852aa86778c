/*
 * Describes the licensing tool as an ITool through plain get/set properties; GetTool supplies the
 * fixed name, version and executable values.
 */
using System;
using System.Management;
using LicenseCommonInterfaces;
using Newtonsoft.Json;

namespace LicenseCommon
{ 
    public class Tool : ITool
    {
        private string name;
        private string version;
        private string exeName;

        public string Name { get => name; set => name = value; }
        public string Version { get => version; set => version = value; }
        public string ExeName { get => exeName; set => exeName = value; }

        /// <summary>
        /// Returns a new object on each call, so changing one result's properties does not affect
        /// later results.
        /// </summary>
        public static ITool GetTool()
        {
            return new Tool()
            {
                Name = "LANRITRO License Service",
                Version = "1.0.1",
                ExeName = "LanritroLicenseService.exe"
            };
        }
    }
}

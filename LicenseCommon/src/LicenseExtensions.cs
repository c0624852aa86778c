using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using LicenseCommonInterfaces;

namespace LicenseCommon
{
    public static class LicenseExtensions
    {
        /// <summary>
        /// The hardware ID of the machine running this call: SHA-256, in hex, of its processor IDs
        /// and mainboard serial number as WMI gives them (Windows only).
        /// </summary>
        public static string GetHardwareID(this IMachine machine)
        {
            var ids = new StringBuilder();
            foreach (var (wmiClass, property) in new[] { ("Win32_Processor", "ProcessorId"), ("Win32_BaseBoard", "SerialNumber") })
                using (var searcher = new ManagementObjectSearcher($"SELECT {property} FROM {wmiClass}"))
                    foreach (ManagementBaseObject item in searcher.Get())
                        ids.Append(item[property]).Append(';');

            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(ids.ToString())));
        }

        /// <summary>
        /// The loaded assembly named as the tool's executable without its extension; null when
        /// none is loaded.
        /// </summary>
        public static Assembly GetAssembly(this ITool tool)
        {
            string name = Path.GetFileNameWithoutExtension(tool.ExeName);
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => string.Equals(a.GetName().Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The company that the assembly names as its maker.
        /// </summary>
        public static IRegistrant GetRegistrant(this Assembly assembly)
        {
            return new Registrant { Company = assembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company };
        }
    }
}

/*
 * Declares what a VisualTool importer offers: loading a .hwv project from a path or from bytes,
 * then reading its parameters, scope and watch entries, pinning and devices.
 */
namespace LANRITRO.HwvImporter.VisualTool
{
    using System.Collections.Generic;

    public interface IHwvImporter
    {
        void Load(byte[] bytes);
        void Load(string path);

        string GetSytecoParameter(string device, int index);

        string GetUserParameter(string device, int index);

        List<string> GetScopeElements();

        List<string> GetWatchElements();

        List<Dictionary<string, object>> GetPinning();

        List<List<string>> GetDevices();

    }
}

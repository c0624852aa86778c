using System.Collections.Generic;
using System.Diagnostics;

using Keys = System.Collections.Generic.List<string>;
using Values = System.Collections.Generic.Dictionary<string, object>;

namespace LANRITRO.Devices.Plvc.Parameters
{
    /// <summary>
    /// Debugger display reads the Name, TypeName and AssemblyName properties.
    /// </summary>
    [DebuggerDisplay("{Name} {TypeName} {AssemblyName}")]
    public sealed class DeviceConverter
    {
        private string name; 
        private string assemblyName; 
        private string typeName;
        public string Name 
        { 
            get { return null; }
            set {  }
        }
        public string AssemblyName 
        { 
            get { return null; }
            set {  }
        }
        public string TypeName 
        { 
            get { return null; }
            set {  }
        } 
        public override string ToString()
        {
            return null;
        }

        /// <summary>
        /// Private so instances come only from FromDictionary.
        /// </summary>
        private DeviceConverter() { }

        /// <summary>
        /// Builds a converter registration from one key/value dictionary.
        /// </summary>
        public static DeviceConverter FromDictionary(Dictionary<string, object> dict)
        {
            return null;
        }

        /// <summary>
        /// Dictionary keys read by FromDictionary; they are static but not readonly, so any code in
        /// this class can reassign them.
        /// </summary>
        private static class Key
        {
            public static string AssemblyName = "AssemblyName";

            public static string Name = "Name";

            public static string TypeName = "TypeName";
        }
    }
}

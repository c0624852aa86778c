/*
 * Describes a converter by name, type name and assembly name, each read from a dictionary under
 * the keys in the nested Key class. The private constructor leaves FromDictionary as the only way
 * to create one.
 */
using System.Collections.Generic;
using System.Diagnostics;
using LANRITRO.Base;

using Keys = System.Collections.Generic.List<string>;
using Values = System.Collections.Generic.Dictionary<string, object>;

namespace LANRITRO.Devices.Plvc.Parameters
{
    [DebuggerDisplay("{Name} {TypeName} {AssemblyName}")]
    public sealed class DeviceConverter
    {
        private string name; 
        private string assemblyName; 
        private string typeName;
        public string Name 
        { 
            get { return name; }
            set { name = value; }
        }
        public string AssemblyName 
        { 
            get { return assemblyName; }
            set { assemblyName = value; }
        }
        public string TypeName 
        { 
            get { return typeName; }
            set { typeName = value; }
        } 
        public override string ToString()
        {
            // Null parts become empty text. For example, Name "X", TypeName "A.B" and AssemblyName
            // "A" give "X A.B, A".
            return Name + " " + TypeName + ", " + AssemblyName;
        }

        private DeviceConverter() { }

        public static DeviceConverter FromDictionary(Dictionary<string, object> dict)
        {
            // A value that is not text leaves that property null.
            return new DeviceConverter
            {
                Name = dict.Get(Key.Name) as string,
                AssemblyName = dict.Get(Key.AssemblyName) as string,
                TypeName = dict.Get(Key.TypeName) as string,
            };
        }

        /// <summary>
        /// Holds the dictionary key for each property.
        /// </summary>
        private static class Key
        {
            public static string AssemblyName = "AssemblyName";

            public static string Name = "Name";

            public static string TypeName = "TypeName";
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;

namespace LANRITRO.IOLink.Tool
{
    /// <summary>
    /// Shows application and machine info
    /// </summary>
    public static class About
    {
        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public static string Version => GitVersionInformation.AssemblySemVer ?? "0.0";

        /// <summary>
        /// Gets the information.
        /// </summary>
        /// <returns>Dictionary&lt;System.String, System.String&gt;.</returns>
        [SuppressMessage("", "S3879")]
        public static Dictionary<string, string> GetInformation()
        {
            // The entry assembly is the executable that started the process, so name and
            // attributes describe the running application rather than the assembly holding this
            // class.
            Assembly assembly = Assembly.GetEntryAssembly();
            NameValueCollection attribs = AssemblyAttribs(assembly);
            Dictionary<string, string> info = new()
            {
                { "applicationName", assembly.GetName().Name },
                { "description", attribs["description"] },
                { "commit", $"[{GitVersionInformation.InformationalVersion ?? "0.0"}]" },
                { "version", Version },
                { "copyright", attribs["copyright"] },
                { "uiculture", Thread.CurrentThread.CurrentUICulture.ToString() },
                { "file", Environment.ProcessPath }
            };
            return info;
        }

        #region Implementation (single-threaded)

        /// <summary>
        /// Keys and placeholder texts used by AssemblyAttribs for the entries it adds after
        /// scanning the attributes.
        /// </summary>
        private static class Labels
        {
            internal const string version = "Version";
            internal const string unknown = "(unknown)";
            internal const string notSupported = "(not supported)";
            internal const string location = "Location";
            internal const string buildDate = "BuildDate";
            internal const string fullName = "FullName";
            internal const string codeBase = "CodeBase";
        }

        private static NameValueCollection AssemblyAttribs(Assembly a)
        {
            NameValueCollection items = new();

            Regex r = new(@"(\.Assembly|\.)(?<Name>[^.]*)Attribute$", RegexOptions.IgnoreCase);

            foreach (var o in a.GetCustomAttributes(false))
            {
                string oType = o.GetType().ToString();
                string name = r.Match(oType).Groups["Name"].ToString();
                string value;
                // Three attribute types get a formatted value; all others go through the generic
                // property scan below.
                switch (oType)
                {
                    case "System.Runtime.InteropServices.ComCompatibleVersionAttribute":
                        ComCompatibleVersionAttribute comCompatibleVersionAttribute = (ComCompatibleVersionAttribute)o;
                        value = comCompatibleVersionAttribute.MajorVersion + "." +
                                comCompatibleVersionAttribute.MinorVersion + "." +
                                comCompatibleVersionAttribute.RevisionNumber + "." +
                                comCompatibleVersionAttribute.BuildNumber;
                        break;
                    case "System.Runtime.InteropServices.TypeLibVersionAttribute":
                        TypeLibVersionAttribute typeLibVersion = (TypeLibVersionAttribute)o;
                        value = typeLibVersion.MajorVersion + "." + typeLibVersion.MinorVersion;
                        break;
                    case "System.Security.AllowPartiallyTrustedCallersAttribute":
                        value = "(Present)";
                        break;
                    default:
                        value = oType;
                        PropertyDescriptorCollection pds = TypeDescriptor.GetProperties(o);
                        foreach (PropertyDescriptor p in pds)
                        {
                            if (!p.Name.Equals("TypeId"))
                            {
                                try
                                {
                                    value = p.GetValue(o).ToString();
                                }
                                catch (Exception)
                                {
                                    // A getter that throws, or a null property value whose
                                    // ToString call throws, leaves an empty string instead of
                                    // aborting the scan.
                                    value = string.Empty;
                                }
                            }
                        }
                        break;
                }

                // Only the first value seen for a key is kept; later attributes that map to the
                // same short name are dropped.
                if (items[name] == null)
                {
                    items.Add(name, value);
                }
            }
            try
            {
                // Reading Location throws NotSupportedException for dynamic assemblies, which is
                // recorded as a placeholder.
                items.Add(Labels.location, a.Location);
            }
            catch (NotSupportedException)
            {
                items.Add(Labels.location, Labels.notSupported);
            }
            try
            {
                if ((a.GetName().Version.Major == 0) && (a.GetName().Version.Minor == 0))
                {
                    items.Add(Labels.version, Labels.unknown);
                }
                else
                {
                    items.Add(Labels.version, a.GetName().Version.ToString());
                }
            }
            catch (Exception)
            {
                items.Add(Labels.version, Labels.unknown);
            }
            items.Add(Labels.fullName, a.FullName);

            return items;
        }

        #endregion
    }
}

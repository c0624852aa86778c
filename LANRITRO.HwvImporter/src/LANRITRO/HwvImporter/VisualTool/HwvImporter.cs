/*
 * Imports a .hwv project by running an external transformer program on the file. It trims the
 * program's standard output to the XML it contains and parses that into dictionaries and lists
 * held in protected fields. Within this class, Load is the only writer of that state: it resets
 * LastError, runs transform, trim and parse in that order, then fills the six fields. On any
 * exception it logs the path, sets LastError and clears those fields to null. The getters only
 * read the fields, so they give null before the first Load or after a failed one, and each Load
 * replaces what an earlier one left.
 */
namespace LANRITRO.HwvImporter.VisualTool
{
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;

    /// <summary>
    /// Runs the transformer on a .hwv file and reads the XML it prints: a root holding one Project
    /// element and UserParameter, SytecoParameter, Module, ScopeLine and WatchValue elements, whose
    /// values stand in child elements.
    /// </summary>
    public class HwvImporter : global::LANRITRO.HwvImporter.IHwvImporter, global::LANRITRO.HwvImporter.VisualTool.IHwvImporter
    {
        /// <summary>
        /// The fixed names the import looks up. The members of AttributeName are matched against
        /// child elements of each XML element, not against XML attributes.
        /// </summary>
        private static class Key
        {
            /// <summary>
            /// Without an extension: Windows adds ".exe" when it starts the file.
            /// </summary>
            public static string TransformerExeName = "HwvTransformer";

            public static class Element
            {
                public static string Project = "Project";
                public static string UserParameter = "UserParameter";
                public static string SytecoParameter = "SytecoParameter";
                public static string Module = "Module";
                public static string ScopeLine = "ScopeLine";
                public static string WatchValue = "WatchValue";
            }

            public static class AttributeName
            {
                public static string ProjectFormat = "ProjectFormat";
                public static string ProjectId = "ProjectId";
                public static string ProjectCreatedBy = "ProjectCreatedBy";
                public static string ProjectModifiedBy = "ProjectModifiedBy";
                public static string ProjectCreatedAt = "ProjectCreatedAt";
                public static string ProjectModifiedAt = "ProjectModifiedAt";
                public static string Device = "Device";
                public static string Value = "Value";
                public static string ParamName = "ParamName";
                public static string ParamType = "ParamType";
                public static string Channel = "Channel";
            }
        }

        /// <summary>
        /// Failed imports are reported through this log4net logger as errors that carry the file
        /// path and the exception message.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(HwvImporter));

        /// <summary>
        /// The shared shape of one scope line or watch value. Its only output is the text from
        /// ToString, which the import stores in place of the object.
        /// </summary>
        [DebuggerDisplay("{ParamName} ({ParamType}) ({Channel})")]
        private class ParamterBase
        {
            /// <summary>
            /// The import can set ParamType and Channel, but only this class can read them, through
            /// ToString and the debugger display.
            /// </summary>
            public string ParamType { private get; set; }

            public string Channel { private get; set; }

            public string ParamName
            {
                get;
            }

            protected ParamterBase(string paramName)
            {
                this.ParamName = paramName;
            }

            /// <summary>
            /// Null parts print as empty text, so a missing ParamType gives "Speed () (2)".
            /// </summary>
            public override string ToString()
            {
                return $"{ParamName} ({ParamType}) ({Channel})";
            }
        }

        /// <summary>
        /// ScopeLine and WatchValue add nothing to the base class; they only name which kind of
        /// entry was read.
        /// </summary>
        private class ScopeLine : ParamterBase
        {
            public ScopeLine(string paramName) : base(paramName)
            {
            }
        }

        private class WatchValue : ParamterBase
        {
            public WatchValue(string paramName) : base(paramName)
            {
            }
        }

        /// <summary>
        /// Each project property looks up its key in Project. It is null before any Load, after a
        /// failed one, or when the file lacks that child of the Project element.
        /// </summary>
        public string ProjectFormat => this.Project?[Key.AttributeName.ProjectFormat] as string;

        public string ProjectId => this.Project?[Key.AttributeName.ProjectId] as string;

        public string ProjectCreatedBy => this.Project?[Key.AttributeName.ProjectCreatedBy] as string;

        public string ProjectModifiedBy => this.Project?[Key.AttributeName.ProjectModifiedBy] as string;

        public string ProjectCreatedAt => this.Project?[Key.AttributeName.ProjectCreatedAt] as string;

        public string ProjectModifiedAt => this.Project?[Key.AttributeName.ProjectModifiedAt] as string;

        /// <summary>
        /// After a successful Load this always holds the six project keys, with a null value for
        /// each one the file does not give.
        /// </summary>
        protected Dictionary<string, object> Project;

        /// <summary>
        /// Keyed by device text; each value is a List&lt;string&gt; stored as object, which
        /// GetParameter and GetDevices cast back.
        /// </summary>
        protected Dictionary<string, object> UserParameters;

        protected Dictionary<string, object> SytecoParameters;

        /// <summary>
        /// One dictionary per Module element, each with the seven keys that Pinning.ToDictionary
        /// writes.
        /// </summary>
        protected List<Dictionary<string, object>> PinningList;

        /// <summary>
        /// The formatted text of each ScopeLine and WatchValue element, in file order.
        /// </summary>
        protected List<string> ScopeElements;

        protected List<string> WatchElements;

        /// <summary>
        /// The index-th Syteco parameter of the device, null when there is none.
        /// </summary>
        public string GetSytecoParameter(string device, int index)
        {
            return GetParameter(this.SytecoParameters, device, index);
        }

        /// <summary>
        /// The index-th user parameter (a JSON object) of the device, null when there is none.
        /// </summary>
        public string GetUserParameter(string device, int index)
        {
            return GetParameter(this.UserParameters, device, index);
        }

        private static string GetParameter(Dictionary<string, object> parameters, string device, int index)
        {
            // Gives null on any miss: no loaded dictionary, an unknown device, or an index outside
            // the list, since ElementAtOrDefault gives null for a negative or too large index.
            // With device "1" holding ["a", "b"], index 1 gives "b" and index 2 gives null. A null
            // device makes TryGetValue throw.
            return parameters != null && parameters.TryGetValue(device, out object values) ? ((List<string>)values).ElementAtOrDefault(index) : null;
        }

        /// <summary>
        /// These three getters hand out the stored list itself, so a caller that changes it changes
        /// what later calls see.
        /// </summary>
        public List<string> GetScopeElements()
        {
            return this.ScopeElements;
        }

        public List<string> GetWatchElements()
        {
            return this.WatchElements;
        }

        public List<Dictionary<string, object>> GetPinning()
        {
            return this.PinningList;
        }

        /// <summary>
        /// The Syteco parameters of each device, in the order the devices first appear.
        /// </summary>
        public List<List<string>> GetDevices()
        {
            // Each call builds a new outer list, but the inner lists are the stored ones. Gives
            // null when nothing is loaded.
            return this.SytecoParameters?.Values.Cast<List<string>>().ToList();
        }

        /// <summary>
        /// Load sets this to 0 when it starts and to 1 when it fails, so it describes only the
        /// latest call.
        /// </summary>
        public int LastError { get; private set; }

        /// <summary>
        /// Milliseconds to wait for the transformer; zero or a negative value waits without limit.
        /// </summary>
        public int TransformerTimeout
        {
            private get;
            set;
        }

        /// <summary>
        /// An encoding name that Encoding.GetEncoding turns into the encoding for the transformer's
        /// output; null keeps the default. An unknown name throws inside Load and counts as a
        /// failed import.
        /// </summary>
        public string TransformerEncoding
        {
            private get;
            set;
        }

        private string transformerExePath;

        /// <summary>
        /// The directory that holds the transformer, joined with its name by Path.Combine. If it is
        /// left null, Path.Combine throws and the import fails.
        /// </summary>
        public string TransformerExePath
        {
            private get { return this.transformerExePath; }
            set { this.transformerExePath = value; }
        }

        /// <summary>
        /// The bytes go through a temporary file, which is deleted afterwards.
        /// </summary>
        public void Load(byte[] bytes)
        {
            // GetTempFileName already creates the empty file that WriteAllBytes then fills.
            // Failures in this method, such as null bytes, go to the caller and are not counted in
            // LastError, while Load(string) catches failures of the import itself. The finally
            // block deletes the file in both cases.
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, bytes);
                Load(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// A failed import is logged and counted in LastError; the getters then give nothing.
        /// </summary>
        public void Load(string path)
        {
            // Reset first, so an earlier failure does not stick to this call.
            this.LastError = 0;
            try
            {
                // Transform, trim and parse must run in this order, because each step takes the
                // previous result.
                XElement xelement = GetXElement(CleanData(PerformTransform(path)));
                // A throw partway through leaves the earlier fields assigned; the catch then
                // clears them, so no mix of old and new data survives.
                this.Project = GetProjectInfo(xelement);
                this.UserParameters = GetProjectUserParameters(xelement);
                this.SytecoParameters = GetProjectSytecoParameters(xelement);
                this.PinningList = GetProjectModules(xelement);
                this.ScopeElements = GetProjectScopeLines(xelement);
                this.WatchElements = GetProjectWatches(xelement);
            }
            catch (Exception e)
            {
                log.Error($"{path}: {e.Message}");
                // Counts up from the 0 set above, so a failure always leaves 1.
                this.LastError++;
                this.Project = this.UserParameters = this.SytecoParameters = null;
                this.PinningList = null;
                this.ScopeElements = this.WatchElements = null;
            }
        }

        /// <summary>
        /// Runs the transformer on the file and returns what it prints; a transformer that runs
        /// longer than TransformerTimeout milliseconds (when set) is stopped.
        /// </summary>
        private string PerformTransform(string hwfFile)
        {
            // Output can only be redirected to this process when UseShellExecute is false.
            var startInfo = new ProcessStartInfo(Path.Combine(this.TransformerExePath, Key.TransformerExeName))
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = this.TransformerEncoding == null ? null : Encoding.GetEncoding(this.TransformerEncoding),
            };
            // ArgumentList passes the path as one argument, so spaces in it need no quoting.
            startInfo.ArgumentList.Add(hwfFile);

            using (Process process = Process.Start(startInfo))
            {
                // Both streams are read asynchronously before waiting, so a transformer that fills
                // one pipe cannot block while this method waits for it to exit.
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                // -1 makes WaitForExit wait without limit.
                if (!process.WaitForExit(this.TransformerTimeout > 0 ? this.TransformerTimeout : -1))
                {
                    // The process is stopped before the exception is thrown, so a hung transformer
                    // does not outlive the import.
                    process.Kill();
                    throw new TimeoutException($"{startInfo.FileName} did not end within {this.TransformerTimeout} ms");
                }
                // A nonzero exit code fails the import, with the transformer's standard error in
                // the message.
                if (process.ExitCode != 0)
                    throw new InvalidDataException($"{startInfo.FileName} ended with {process.ExitCode}: {error.Result}");
                return output.Result;
            }
        }

        /// <summary>
        /// Keeps the XML from the first '&lt;' to the last '&gt;', without what the transformer
        /// prints around it.
        /// </summary>
        private static string CleanData(string content)
        {
            // For "Reading...<Root>x</Root>done" start is 10 and the result is "<Root>x</Root>".
            // No '<' gives an empty string, which then fails to parse. If '>' appears only before
            // the first '<', the length is negative and Substring throws.
            int start = content.IndexOf('<');
            return start < 0 ? string.Empty : content.Substring(start, content.LastIndexOf('>') - start + 1);
        }

        private static XElement GetXElement(string content)
        {
            // Throws XmlException on an empty or malformed string, and Load turns that into a
            // failed import.
            return XElement.Parse(content);
        }

        private static Dictionary<string, object> GetProjectInfo(XElement xelement)
        {
            // Every one of the six names becomes a key, even when the file lacks it.
            return new[] { Key.AttributeName.ProjectFormat, Key.AttributeName.ProjectId, Key.AttributeName.ProjectCreatedBy, Key.AttributeName.ProjectModifiedBy, Key.AttributeName.ProjectCreatedAt, Key.AttributeName.ProjectModifiedAt }
                .ToDictionary(name => name, name => (object)GetProjectAttribute(xelement, name));
        }

        private static IEnumerable<XElement> GetProjectAttributes(XElement xelement)
        {
            // A missing Project element gives an empty sequence, not an exception, so all project
            // values become null.
            return xelement.Element(Key.Element.Project)?.Elements() ?? Enumerable.Empty<XElement>();
        }

        private static string GetProjectAttribute(XElement xelement, string name)
        {
            // Matching is by local name, so a namespace on the child is ignored. The first match
            // wins, and Value joins all of its text.
            return GetProjectAttributes(xelement).FirstOrDefault(k => k.Name.LocalName == name)?.Value;
        }

        private static Dictionary<string, object> GetProjectUserParameters(XElement xelement)
        {
            return GetProjectParameters(xelement, Key.Element.UserParameter);
        }

        private static Dictionary<string, object> GetProjectSytecoParameters(XElement xelement)
        {
            return GetProjectParameters(xelement, Key.Element.SytecoParameter);
        }

        /// <summary>
        /// Per device number the list of its parameter values, in file order.
        /// </summary>
        private static Dictionary<string, object> GetProjectParameters(XElement xelement, string name)
        {
            var parameters = new Dictionary<string, object>();
            foreach (XElement element in xelement.Elements(name))
            {
                // The string cast turns a missing child into null. A missing Device makes
                // TryGetValue throw and fails the import; a missing Value adds a null entry.
                string device = (string)element.Element(Key.AttributeName.Device);
                // For SytecoParameter elements with devices "1", "2", "1", device "1" gets the
                // first and third values and device "2" gets the second.
                if (!parameters.TryGetValue(device, out object values))
                    parameters[device] = values = new List<string>();
                ((List<string>)values).Add((string)element.Element(Key.AttributeName.Value));
            }
            return parameters;
        }

        /// <summary>
        /// Each module must hold every pinning key (see Pinning.FromDictionary).
        /// </summary>
        private static List<Dictionary<string, object>> GetProjectModules(XElement xelement)
        {
            // The children of each Module become keys by local name. Two children with the same
            // name make ToDictionary throw, and a missing pinning key makes FromDictionary throw.
            // Children beyond the seven keys are dropped by the round trip through Pinning.
            return xelement.Elements(Key.Element.Module)
                .Select(module => Pinning.FromDictionary(module.Elements().ToDictionary(k => k.Name.LocalName, k => (object)k.Value)).ToDictionary())
                .ToList();
        }

        private static List<string> GetProjectScopeLines(XElement xelement)
        {
            // Only the formatted text is kept: ParamName "Speed", ParamType "int" and Channel "2"
            // give "Speed (int) (2)".
            return xelement.Elements(Key.Element.ScopeLine)
                .Select(k => new ScopeLine((string)k.Element(Key.AttributeName.ParamName)) { ParamType = (string)k.Element(Key.AttributeName.ParamType), Channel = (string)k.Element(Key.AttributeName.Channel) }.ToString())
                .ToList();
        }

        private static List<string> GetProjectWatches(XElement xelement)
        {
            // Watch values are read exactly as scope lines are, only from WatchValue elements.
            return xelement.Elements(Key.Element.WatchValue)
                .Select(k => new WatchValue((string)k.Element(Key.AttributeName.ParamName)) { ParamType = (string)k.Element(Key.AttributeName.ParamType), Channel = (string)k.Element(Key.AttributeName.Channel) }.ToString())
                .ToList();
        }
    }
}

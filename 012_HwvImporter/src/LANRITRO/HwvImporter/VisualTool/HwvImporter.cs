namespace LANRITRO.HwvImporter.VisualTool
{
    using log4net;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Linq;

    public class HwvImporter : global::LANRITRO.HwvImporter.VisualTool.IHwvImporter
    {
        private static class Key
        {
            public static class Element
            {
            }

            public static class AttributeName
            {
            }
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(HwvImporter));

        /// <summary>
        /// The debugger label reads ParamType and Channel even though their getters are private;
        /// the debugger is not bound by member access.
        /// </summary>
        [DebuggerDisplay("{ParamName} ({ParamType}) ({Channel})")]
        private class ParamterBase
        {
            /// <summary>
            /// ParamType and Channel can be set from outside but read only inside this class, so a
            /// caller cannot read back what it stored.
            /// </summary>
            public string ParamType { private get; set; }

            public string Channel { private get; set; }

            /// <summary>
            /// ParamName has a getter and no setter, so it can be given a value only in a
            /// constructor of this class.
            /// </summary>
            public string ParamName
            {
                get;
            }
        }

        private class ScopeLine : ParamterBase
        {
        }

        private class WatchValue : ParamterBase
        {
        }

        public string ProjectFormat => default;

        public string ProjectId => default;

        public string ProjectCreatedBy => default;

        public string ProjectModifiedBy => default;

        public string ProjectCreatedAt => default;

        public string ProjectModifiedAt => default;

        /// <summary>
        /// The dictionaries and lists below start as null; no constructor or initializer in this
        /// class fills them.
        /// </summary>
        protected Dictionary<string, object> Project;

        protected Dictionary<string, object> UserParameters;

        protected Dictionary<string, object> SytecoParameters;

        protected List<Dictionary<string, object>> PinningList;

        protected List<string> ScopeElements;

        protected List<string> WatchElements;

        public string GetSytecoParameter(string device, int index)
        {
            return default;
        }

        public string GetUserParameter(string device, int index)
        {
            return default;
        }

        public List<string> GetScopeElements()
        {
            return default;
        }

        public List<string> GetWatchElements()
        {
            return default;
        }

        public List<Dictionary<string, object>> GetPinning()
        {
            return default;
        }

        public List<List<string>> GetDevices()
        {
            return default;
        }

        /// <summary>
        /// Only this class can change LastError; callers can read it but not reset it.
        /// </summary>
        public int LastError { get; private set; }

        /// <summary>
        /// The three Transformer properties can be written by callers but read only inside this
        /// class.
        /// </summary>
        public int TransformerTimeout
        {
            private get;
            set;
        }

        public string TransformerEncoding
        {
            private get;
            set;
        }

        private string transformerExePath;

        public string TransformerExePath
        {
            // The private getter and public setter both go straight to the backing field, with no
            // check on the path.
            private get { return this.transformerExePath; }
            set { this.transformerExePath = value; }
        }

        public void Load(byte[] bytes)
        {
        }

        public void Load(string path)
        {
        }

        private string PerformTransform(string hwfFile)
        {
            return default;
        }

        private static string CleanData(string content)
        {
            return default;
        }

        private static XElement GetXElement(string content)
        {
            return default;
        }

        private static Dictionary<string, object> GetProjectInfo(XElement xelement)
        {
            return default;
        }

        private static IEnumerable<XElement> GetProjectAttributes(XElement xelement)
        {
            return default;
        }

        private static string GetProjectAttribute(XElement xelement, string name)
        {
            return default;
        }

        private static Dictionary<string, object> GetProjectUserParameters(XElement xelement)
        {
            return default;
        }

        private static Dictionary<string, object> GetProjectSytecoParameters(XElement xelement)
        {
            return default;
        }

        private static List<Dictionary<string, object>> GetProjectModules(XElement xelement)
        {
            return default;
        }

        private static List<string> GetProjectScopeLines(XElement xelement)
        {
            return default;
        }

        private static List<string> GetProjectWatches(XElement xelement)
        {
            return default;
        }
    }
}

using LANRITRO.Base;
using log4net;

namespace LANRITRO.Devices.Plvc.Parameters
{
    /// <summary>
    /// base class
    /// </summary>
    public abstract class ParameterBase
    {
        protected readonly ILog Log;

        protected ParameterBase()
        {
            // The logger is keyed by GetType(), so log lines carry the concrete subclass name, not
            // ParameterBase.
            Log = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// Always reports success; the filename is not read here.
        /// </summary>
        public bool Init(string filename)
        {
            return true;
        }

        /// <summary>
        /// Always reports success; the content is not inspected here.
        /// </summary>
        public bool Parse(string content)
        {
            return true;
        }

        public bool Init(System.Xml.Linq.XElement xElement)
        {
            return true;
        }

        public bool Add(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> listDict)
        {
            return true;
        }

        public bool Add(System.Collections.Generic.Dictionary<string, object> dict)
        {
            return true;
        }

        /// <summary>
        /// adds an object
        /// </summary>
        protected virtual bool Add(object o)
        {
            return true;
        }

        /// <summary>
        /// get instance from dictionary
        /// </summary>
        protected virtual object GetInstance(System.Collections.Generic.Dictionary<string, object> dict)
        {
            return null;
        }

        /// <summary>
        /// sort list
        /// </summary>
        protected virtual void Sort()
        {

        }

        /// <summary>
        /// Overridable check on an object; the base version accepts every object, including null.
        /// </summary>
        protected virtual bool IsValid(object o)
        {
            return true;
        }
    }
}

using System.Collections;
using System.Xml.Linq;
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
        /// Loads the table file.
        /// </summary>
        public bool Init(string filename)
        {
            return Parse(System.IO.File.ReadAllText(filename));
        }

        /// <summary>
        /// Loads a table given as XML text.
        /// </summary>
        public bool Parse(string content)
        {
            return Init(XElement.Parse(content));
        }

        public bool Init(System.Xml.Linq.XElement xElement)
        {
            return Add(ParameterHelper.Parse(xElement));
        }

        /// <summary>
        /// Builds one entry per row and adds them all, then sorts.
        /// </summary>
        public bool Add(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> listDict)
        {
            var list = new ArrayList();
            foreach (var dict in listDict)
                list.Add(GetInstance(dict));
            return Add(list: list);
        }

        public bool Add(System.Collections.Generic.Dictionary<string, object> dict)
        {
            return Add(list: new ArrayList { GetInstance(dict) });
        }

        /// <summary>
        /// Adds every valid entry; an invalid one is logged and skipped, and the result is then
        /// false. Sorts once at the end.
        /// </summary>
        protected bool Add(IList list)
        {
            bool result = true;
            foreach (object o in list)
            {
                if (IsValid(o) && Add(o))
                    continue;
                Log.Warn($"Entry not added: {o}");
                result = false;
            }
            Sort();
            return result;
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

using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LANRITRO.PlugIn
{
    public class Discovery
    {
        /// <summary>
        /// There is one logger for the Discovery type, shared by both overloads.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(Discovery));

        /// <summary>
        /// This overload takes several folders and returns a list of add-ons.
        /// </summary>
        public static List<IIsVisualToolPlugIn> Get(string[] paths)
        {
            List<IIsVisualToolPlugIn> plugIns = new List<IIsVisualToolPlugIn>();
            foreach (string path in (paths ?? new string[0]).Where(Directory.Exists))
            {
                // Each assembly of the folder, each class of it that is an add-on: created and
                // initialised; one that fails to load or to initialise is logged and left out.
                foreach (string file in Directory.GetFiles(path, "*.dll"))
                {
                    try
                    {
                        foreach (Type type in GetTypes(Assembly.LoadFrom(file)).Where(t => typeof(IIsVisualToolPlugIn).IsAssignableFrom(t)
                            && !t.IsAbstract && !t.IsInterface && t != typeof(VisualToolPlugInBase)))
                        {
                            IIsVisualToolPlugIn plugIn = (IIsVisualToolPlugIn)Activator.CreateInstance(type);
                            if (plugIn.Init(null))
                                plugIns.Add(plugIn);
                            else
                                log.Warn("add-on " + type.FullName + " of " + file + " did not initialise");
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Warn("no add-on from " + file, ex);
                    }
                }
            }
            return plugIns;
        }

        /// <summary>
        /// This overload takes a single folder.
        /// </summary>
        public static IIsVisualToolPlugIn Get(string path)
        {
            return Get(new[] { path }).FirstOrDefault();
        }

        /// <summary>
        /// The classes of the assembly that load; one whose base or field types are not at hand
        /// (another assembly missing) is left out.
        /// </summary>
        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }
}

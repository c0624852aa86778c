/*
 * A base for add-ons in which each property forwards to a virtual getter. A subclass overrides
 * only the getters it needs, and the rest return null. Init accepts any argument and returns true,
 * so Discovery keeps the add-on unless a subclass overrides Init.
 */
using LANRITRO.Base.Interfaces;
using System;

namespace LANRITRO.PlugIn
{
    public class VisualToolPlugInBase : IIsVisualToolPlugIn, IInitializeable
    {
        public string FriendlyName => GetFriendlyName();
        public string Guid => GetGuid();
        public string Version => GetVersion();
        public DateTime? BuildDate => GetBuildDate();
        public Type UserInterface => GetUserInterface();
        public Type TreeItem => GetTreeItem();
        public Type Menu => GetMenu();

        public virtual string GetFriendlyName() { return null; }
        public virtual string GetGuid() { return null; }
        public virtual string GetVersion() { return null; }
        public virtual DateTime? GetBuildDate() { return null; }
        public virtual Type GetUserInterface() { return null; }
        public virtual Type GetMenu() { return null; }
        public virtual Type GetTreeItem() { return null; }

        public virtual bool Init(object o) { return true; }

        /// <summary>
        /// Null unless GetFriendlyName is overridden.
        /// </summary>
        public override string ToString() { return FriendlyName; }
    }
}

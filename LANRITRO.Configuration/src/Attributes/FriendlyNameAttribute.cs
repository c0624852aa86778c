/*
 * Attaches a fixed display name to a field, set once in the constructor and read back through
 * FriendlyName.
 */
using System;

namespace LANRITRO.Configuration.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FriendlyNameAttribute : Attribute
    {
        public string FriendlyName { get; private set; }

        public FriendlyNameAttribute(string friendlyName)
        {
            this.FriendlyName = friendlyName;
        }
    }
}

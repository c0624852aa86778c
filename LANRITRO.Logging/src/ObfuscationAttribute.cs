/*
 * Defines an attribute that can be placed several times on classes, members, parameters, enums,
 * structs or the assembly, and that derived classes do not inherit.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Assembly | AttributeTargets.Field | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Parameter, AllowMultiple = true, Inherited = false)]
public sealed class ObfuscationAttribute : Attribute
{
    private bool m_applyToMembers;
    private bool m_exclude;
    private string m_feature;
    private bool m_strip;

    /// <summary>
    /// Each getter returns a constant, whatever a usage assigns: the three bool properties read
    /// true and Feature reads null.
    /// </summary>
    public bool ApplyToMembers{ get { return true; } set{ } }
    public bool Exclude{ get { return true; } set{ } }
    public string Feature{ get { return null; } set{ } }
    public bool StripAfterObfuscation{ get { return true; } set{ } }
}

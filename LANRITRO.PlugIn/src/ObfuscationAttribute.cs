/*
 * An attribute whose setters ignore the value given. The three bool properties always return true
 * and Feature always returns null, so nothing set on it can be read back.
 */
using System;

/// <summary>
/// AllowMultiple lets one target carry several of these, and Inherited = false keeps it off derived
/// classes.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Struct, AllowMultiple = true, Inherited = false)]
public sealed class ObfuscationAttribute : Attribute
{
    private bool m_applyToMembers;
    private bool m_exclude;
    private string m_feature;
    private bool m_strip;

    public bool ApplyToMembers
    {
        get { return true; }
        set { }
    }

    public bool Exclude
    {
        get { return true; }
        set { }
    }

    public string Feature
    {
        get { return null; }
        set { }
    }

    public bool StripAfterObfuscation
    {
        get { return true; }
        set { }
    }
}

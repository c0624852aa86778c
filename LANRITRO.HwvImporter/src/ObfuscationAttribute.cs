/*
 * Declares an attribute with four options kept in backing fields; three flags start as true and
 * Feature starts as null. It may appear several times on one target, on assemblies, types, members
 * and parameters, and derived types do not inherit it.
 */
using System;

[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Parameter, AllowMultiple = true, Inherited = false)]
public sealed class ObfuscationAttribute : Attribute
{
    private bool m_applyToMembers = true;
    private bool m_exclude = true;
    private string m_feature;
    private bool m_strip = true;

    public bool ApplyToMembers { get => m_applyToMembers; set => m_applyToMembers = value; }

    public bool Exclude { get => m_exclude; set => m_exclude = value; }

    public string Feature { get => m_feature; set => m_feature = value; }

    public bool StripAfterObfuscation { get => m_strip; set => m_strip = value; }
}

/*
 * A sealed attribute that can be applied more than once to assemblies, types, members and
 * parameters, and that derived elements do not inherit. It holds four settings: ApplyToMembers,
 * Exclude and the third boolean start true, and Feature starts null. Each property reads and
 * writes its backing field directly, with no validation.
 */
using System;

/// <summary>
/// This attribute allows to exclude methods from obfuscation.
/// </summary>
[AttributeUsage(
    AttributeTargets.Assembly |
    AttributeTargets.Class |
    AttributeTargets.Delegate |
    AttributeTargets.Enum |
    AttributeTargets.Event |
    AttributeTargets.Field |
    AttributeTargets.Interface |
    AttributeTargets.Method |
    AttributeTargets.Parameter |
    AttributeTargets.Property |
    AttributeTargets.Struct,
    AllowMultiple = true, Inherited = false
)]
public sealed class ObfuscationAttribute : Attribute
{
    private bool m_applyToMembers = true;

    private bool m_exclude = true;

    private string m_feature;

    private bool m_strip = true;

    public bool ApplyToMembers
    {
        get { return m_applyToMembers; }
        set { m_applyToMembers = value; }
    }

    public bool Exclude
    {
        get { return m_exclude; }
        set { m_exclude = value; }
    }

    public string Feature
    {
        get { return m_feature; }
        set { m_feature = value; }
    }

    public bool StripAfterObfuscation
    {
        get { return m_strip; }
        set { m_strip = value; }
    }
}

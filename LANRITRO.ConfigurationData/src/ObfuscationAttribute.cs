/*
 * Declares an attribute that can be placed several times on assemblies, types, members and
 * parameters and carries four settings. Three flags default to true, and Feature defaults to
 * "all".
 */
#pragma warning disable 1591

using System;

/// <summary>
/// AllowMultiple permits several instances on one target, for example with different Feature
/// values. Inherited = false keeps the attribute off derived classes.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Delegate | AttributeTargets.Parameter | AttributeTargets.Struct, AllowMultiple = true, Inherited = false)]
public sealed class ObfuscationAttribute : Attribute
{
	bool m_applyToMembers = true;
	bool m_exclude = true;
	string m_feature = "all";
	bool m_strip = true;
	public bool ApplyToMembers {
		get { return m_applyToMembers; }
		set { m_applyToMembers = value; }
	}
	public bool Exclude {
		get { return m_exclude; }
		set { m_exclude = value; }
	}
	public string Feature {
		get { return m_feature; }
		set { m_feature = value; }
	}
	public bool StripAfterObfuscation {
		get { return m_strip; }
		set { m_strip = value; }
	}
}
#pragma warning restore 1591

/*
 * Declares an attribute that holds three bool settings and a feature string through plain get/set
 * properties, with no behavior of its own. The fields default to false and null until a property
 * is set in the attribute usage.
 */
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// AllowMultiple lets one target carry several instances, e.g. with different Feature values.
/// Inherited = false keeps derived classes from reporting it through inherited attribute lookup.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
public sealed class ObfuscationAttribute : Attribute
{
  private bool m_exclude;
  private bool m_applyToMembers;
  private bool m_strip;
  private string m_feature;

  public ObfuscationAttribute()
  {
  }

  public bool StripAfterObfuscation
  {
    get => this.m_strip;
    set => this.m_strip = value;
  }

  public bool Exclude
  {
    get => this.m_exclude;
    set => this.m_exclude = value;
  }

  public bool ApplyToMembers
  {
    get => this.m_applyToMembers;
    set => this.m_applyToMembers = value;
  }

  public string Feature
  {
    get => this.m_feature;
    set => this.m_feature = value;
  }
}

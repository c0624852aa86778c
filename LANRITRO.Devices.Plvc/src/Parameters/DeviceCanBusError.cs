/*
 * Builds a CAN bus error record, holding a numeric code and English display text, from a
 * string-keyed dictionary whose keys come from the nested Key class. FromDictionary returns null
 * for a null dictionary, and any entry it doesn't find keeps the field's default.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

#nullable disable
namespace LANRITRO.Devices.Plvc.Parameters
{
  [DebuggerDisplay("{Value} {Name}")]
  public sealed class DeviceCanBusError : IHasDisplayNameEnUs
  {
    private int value;
    private string displayNameEnUs;

    public int Value
    {
      get => this.value;
      set => this.value = value;
    }

    public string DisplayNameEnUs
    {
      get => this.displayNameEnUs;
      set => this.displayNameEnUs = value;
    }

    public override string ToString() => $"{this.Value} {this.DisplayNameEnUs}";

    /// <summary>
    /// Being private, this constructor leaves FromDictionary as the only way to create an instance.
    /// </summary>
    private DeviceCanBusError()
    {
    }

    public static DeviceCanBusError FromDictionary(
      Dictionary<string, object> dict)
    {
      if (dict == null)
        return (DeviceCanBusError) null;
      DeviceCanBusError error = new DeviceCanBusError();
      // A missing or null entry leaves Value at 0, while a non-numeric string makes
      // Convert.ToInt32 throw.
      if (dict.TryGetValue(DeviceCanBusError.Key.Value, out object value) && value != null)
        error.Value = Convert.ToInt32(value);
      // Unlike Value, a present null entry is still converted, which gives an empty string.
      if (dict.TryGetValue(DeviceCanBusError.Key.DisplayEnUs, out object displayName))
        error.DisplayNameEnUs = Convert.ToString(displayName);
      return error;
    }

    public static class Key
    {
      public static string Value;
      public static string DisplayEnUs;

      /// <summary>
      /// Inside Key, nameof resolves to Key's own fields, so the keys are "Value" and
      /// "DisplayEnUs".
      /// </summary>
      static Key()
      {
        DeviceCanBusError.Key.Value = nameof (Value);
        DeviceCanBusError.Key.DisplayEnUs = nameof (DisplayEnUs);
      }
    }
  }
}

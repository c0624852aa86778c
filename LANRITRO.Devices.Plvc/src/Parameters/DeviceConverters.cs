using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

#nullable disable
namespace LANRITRO.Devices.Plvc.Parameters
{
  /// <summary>Represents a collection of <see cref="T:LANRITRO.Devices.Plvc.Parameters.DeviceConverter" />.</summary>
  [DebuggerDisplay("Count = {list.Count}")]
  public class DeviceConverters : ParameterBase
  {
    private readonly List<DeviceConverter> list;

    /// <summary>Creates a new instance of the device converters.</summary>
    public DeviceConverters() => this.list = new List<DeviceConverter>();

    protected override bool IsValid(object o) => o is DeviceConverter;

    protected override object GetInstance(Dictionary<string, object> dict)
    {
      return DeviceConverter.FromDictionary(dict);
    }

    /// <summary>
    /// Objects of any other type are refused with false.
    /// </summary>
    protected override bool Add(object o) => o is DeviceConverter deviceConverter && this.Add(deviceConverter);

    protected override void Sort()
    {
    }

    /// <summary>Adds a new device converter to set.</summary>
    /// <param name="deviceConverter">The device converter.</param>
    /// <returns>true on sucess, otherwise false.</returns>
    public bool Add(DeviceConverter deviceConverter)
    {
      // Nulls and entries already present by == are refused, so the set holds no duplicates.
      if (deviceConverter == null || this.list.Any(p => p == deviceConverter))
        return false;
      this.list.Add(deviceConverter);
      return true;
    }

    /// <summary>Set a new set of device converters.</summary>
    /// <param name="list">The set of device converters.</param>
    /// <returns>true on sucess, otherwise false.</returns>
    public bool Add(List<DeviceConverter> list)
    {
      if (list == null)
        return false;
      // The set is cleared first, so this replaces it. Null and repeated entries are skipped
      // silently, and true is still returned.
      this.list.Clear();
      foreach (DeviceConverter deviceConverter in list)
        this.Add(deviceConverter);
      return true;
    }

    /// <summary>Gets all device converters.</summary>
    /// <returns>The device converters.</returns>
    public List<DeviceConverter> Get()
    {
      // This is the internal list itself, so changes made through it bypass the checks in Add.
      return this.list;
    }

    /// <summary>Gets a device converter by name.</summary>
    /// <param name="name">The device converter name.</param>
    /// <returns>The device converter.</returns>
    public DeviceConverter GetByName(string name)
    {
      // When names repeat, the first added wins.
      return this.list.FirstOrDefault(p => p.Name == name);
    }

    /// <summary>
    /// The converter catalogue loaded by PlvcBase.Init, with the parameter catalogue whose
    /// entries name the converters.
    /// </summary>
    public static DeviceConverters Instance { get; set; }

    public DeviceParameters DeviceParameters { get; set; }

    public static DeviceConverters GetDeviceConverters(List<DeviceConverter> deviceConverters)
    {
      var instance = new DeviceConverters();
      instance.Add(deviceConverters);
      return instance;
    }

    /// <summary>Get first matching converter.</summary>
    /// <param name="predicate">Converter predicate.</param>
    /// <returns>Matching converter, or null if no converter matching.</returns>
    public DeviceConverter FirstOrDefault(Func<DeviceConverter, bool> predicate)
    {
      // A null predicate gives null instead of an exception.
      return predicate == null ? (DeviceConverter) null : this.list.FirstOrDefault(predicate);
    }
  }
}

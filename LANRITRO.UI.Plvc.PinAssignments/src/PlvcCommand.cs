namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Commands that ask a parameter screen to read or write the next data (IEC or Modbus
    /// addressing).
    /// </summary>
    public enum PlvcCommand
    {
        ReadNextDataIec,
        ReadNextDataModbus,
        WriteNextDataIec,
        WriteNextDataModbus,
    }
}

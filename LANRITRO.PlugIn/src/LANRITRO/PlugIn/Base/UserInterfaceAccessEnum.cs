namespace LANRITRO.PlugIn.Base
{
    /// <summary>
    /// Access flags of a plug-in's user interface, held as a bit set in a ulong.
    /// </summary>
    [System.Flags]
    public enum UserInterfaceAccessEnum : ulong
    {
        Enabled = 0x1
    }
}

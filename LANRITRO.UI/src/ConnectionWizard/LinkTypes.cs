namespace LANRITRO.UI.Devices.Plvc.Base
{
    /// <summary>
    /// The links the connection wizard offers a new device: a PLVC on RS485, or a CAN node behind
    /// one of the CAN adapters.
    /// </summary>
    public enum LinkType
    {
        Plvc485,
        CanNodeUsbWeinzierl,
        CanNodePeak,
        CanNodeIxxatUsbToCan,
        CanNodeKvaser,
        CanNodeKvaserLeaf,
        CanNodeSystec,
        CanNodePcan,
        CanNodeTinyCanUsb,
        CanNodeWindowsRegistryClient,
    }

    /// <summary>
    /// The hardware (driver) the connection wizard offers: a serial port or a CAN adapter.
    /// </summary>
    public enum DriverType
    {
        Serial,
        Weinzierl,
        Vector,
        Peak,
        IxxatUsbToCan,
        Kvaser,
        Systec,
        Pcan,
        TinyCanUsb,
        SysOnChipCan,
    }
}

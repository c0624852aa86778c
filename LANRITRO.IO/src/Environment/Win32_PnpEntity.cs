using System.Collections.Generic;
using System.Management;
using LANRITRO.Base;

namespace LANRITRO.Devices.WMI
{
    /// <summary>
    /// What happened to a plug-and-play device.
    /// </summary>
    public enum ManagementEventAction
    {
        Created,
        Modified,
        Deleted,
    }

    /// <summary>
    /// A plug-and-play device (WMI Win32_PnPEntity) as an event told it: what happened and the
    /// service (driver) of the device.
    /// </summary>
    public class Win32_PnpEntity
    {
        /// <summary>
        /// The device of the event told last.
        /// </summary>
        public static Win32_PnpEntity Reference { get; private set; } = new Win32_PnpEntity(new Dictionary<string, object>());

        /// <summary>
        /// From the properties of an __InstanceOperationEvent (its class under __CLASS, the device
        /// under TargetInstance).
        /// </summary>
        public Win32_PnpEntity(Dictionary<string, object> properties)
        {
            Action = properties.Get("__CLASS") as string switch
            {
                "__InstanceCreationEvent" => ManagementEventAction.Created,
                "__InstanceDeletionEvent" => ManagementEventAction.Deleted,
                _ => ManagementEventAction.Modified,
            };
            Service = (properties.Get("TargetInstance") as ManagementBaseObject)?["Service"] as string;
        }

        public ManagementEventAction Action { get; }

        public string Service { get; }

        internal static Win32_PnpEntity Tell(Win32_PnpEntity entity) => Reference = entity;
    }

    /// <summary>
    /// A plug-and-play event: the event's properties (ObjectEventArgs) and the device (Data).
    /// </summary>
    public class Win32_PnpEventArgs : ObjectEventArgs
    {
        public Win32_PnpEventArgs(Dictionary<string, object> properties)
            : base(properties)
        {
            Data = Win32_PnpEntity.Tell(new Win32_PnpEntity(properties));
        }

        public Win32_PnpEntity Data { get; }
    }
}

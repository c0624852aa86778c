namespace LANRITRO.Base.Interfaces
{
    /// <summary>
    /// A part of the IO chain (device, data processor, protocol) that runs on its own: it has an
    /// Id and a status, starts and stops, and tells of status changes.
    /// </summary>
    public interface IIoDevice : IIdentifiable, IHasStatus, IStartable, IStoppable, IEventPublisherStatusChanged
    {
        bool IsRunning { get; }
    }
}

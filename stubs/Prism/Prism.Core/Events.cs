// Stand-in for Prism.Core's event aggregator: one event object per event type, whose subscribers
// get every payload published on it, on the publishing thread.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Hands out the same event object for the same event type, so publishers and subscribers meet.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                    _events[typeof(TEventType)] = existing = new TEventType();
                return (TEventType)existing;
            }
        }
    }

    public abstract class EventBase
    {
    }

    /// <summary>
    /// Event carrying a payload. Subscribers are kept until the event is gone and are called in the
    /// order they subscribed; one that subscribes while a publish runs gets the next payload.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> _subscribers = new();

        public void Subscribe(Action<TPayload> action)
        {
            ArgumentNullException.ThrowIfNull(action);
            lock (_subscribers)
                _subscribers.Add(action);
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] subscribers;
            lock (_subscribers)
                subscribers = _subscribers.ToArray();
            foreach (var subscriber in subscribers)
                subscriber(payload);
        }
    }
}

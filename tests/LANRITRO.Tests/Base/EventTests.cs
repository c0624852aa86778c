/*
 * Checks Event.Publish and the dictionary helpers on event arguments. The tests wait on a
 * CountdownEvent or a ManualResetEventSlim with a five-second limit, so handlers may run on other
 * threads. They also compare by reference, so the dictionary and arguments passed in must reach
 * the handlers themselves.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using Xunit;

namespace LANRITRO.Tests.Base
{
    public class EventTests
    {
        [Fact]
        public void Publish_DeliversDataAsDictionaryToEveryHandler_EvenWhenOneThrows()
        {
            var received = new List<Dictionary<string, object>>();
            using var done = new CountdownEvent(2);
            // The first handler in the multicast list throws, yet the two after it must still
            // signal, which calling the combined delegate at once would not do.
            EventHandler handler = (s, e) => throw new InvalidOperationException();
            // received is locked because the handlers may run at the same time on different
            // threads.
            handler += (s, e) => { lock (received) received.Add(e.GetDictionary()); done.Signal(); };
            handler += (s, e) => { lock (received) received.Add(e.GetDictionary()); done.Signal(); };

            var dict = Dictionary.Set("Key", 5);
            Event.Publish(handler, this, dict);

            Assert.True(done.Wait(5000));
            Assert.All(received, d => Assert.Same(dict, d));
        }

        [Fact]
        public void PublishGeneric_DeliversSenderAndArgs()
        {
            var args = new ObjectEventArgs("x");
            object gotSender = null, gotArgs = null;
            using var done = new ManualResetEventSlim();
            EventHandler<ObjectEventArgs> handler = (s, e) => { gotSender = s; gotArgs = e; done.Set(); };

            Event.Publish(handler, this, args);

            Assert.True(done.Wait(5000));
            Assert.Same(this, gotSender);
            Assert.Same(args, gotArgs);
        }

        [Fact]
        public void GetDictionary_OfWrapper_IsNullForArgsWithoutDictionary()
        {
            // ObjectEventArgs here carries a string, not a dictionary, so the wrapper reports no
            // dictionary and gives null.
            var wrapper = new EventHandlerWrapper(this, new ObjectEventArgs("no dictionary"));

            Assert.False(wrapper.IsDictionary());
            Assert.Null(wrapper.GetDictionary());
            Assert.Null(new EventHandlerWrapper(this, EventArgs.Empty).GetDictionary());
        }
    }
}

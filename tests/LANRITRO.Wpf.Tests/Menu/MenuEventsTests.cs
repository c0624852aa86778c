/*
 * Checks how menu events become the UI core's dictionaries, and how Subscribers raises an owner's
 * events. AdtEventArgs.GetDictionary wraps command arguments and view transition requests in keyed
 * dictionaries, and UiOpenRequestedEventArgs reads the screen type, parameters and id back from
 * them. Subscribers finds the owner's event that a subscriber interface names and invokes each
 * handler of that event through the given delegate.
 */
using System;
using System.Collections.Generic;
using LANRITRO.Base.ExtensionMethods;
using LANRITRO.UI;
using LANRITRO.UI.Base.Messages;
using LANRITRO.UI.Interfaces;
using LANRITRO.UI.Menu;
using Xunit;

namespace LANRITRO.Wpf.Tests.Menu
{
    public class MenuEventsTests
    {
        [Fact]
        public void ATabsCommandAndScreenRequestAreTheUiCoresDictionaries()
        {
            // The command, value and target of the tab's command come back under the base keys.
            var command = new AdtEventArgs<CommandArgs>(new CommandArgs(Key.Command.Scope.ScopeAutoScale, "plvc-1", "MenuTabPlvcScope", "PlvcScope_plvc-1")).GetDictionary();
            Assert.Equal(Key.Command.Scope.ScopeAutoScale, command[LANRITRO.Base.Key.Command]);
            Assert.Equal("plvc-1", command[LANRITRO.Base.Key.Value]);
            Assert.Equal("PlvcScope_plvc-1", command[LANRITRO.Base.Key.Target]);

            // The screen asked for has the id the project overview's leaf gives it: key and device.
            var parameters = new Dictionary<string, object> { { "MenuTabSender", new object() }, { "DeviceId", "plvc-1" }, { "Manager", new object() } };
            var request = new UiOpenRequestedEventArgs(new AdtEventArgs<ViewTransitionRequest>(new ViewTransitionRequest(Key.PlvcTerminal, parameters)).GetDictionary());
            Assert.Equal(Key.PlvcTerminal, request.Type);
            // The parameters reach the request as the same dictionary object, not as a copy.
            Assert.Same(parameters, request.GetDictionary()[Constants.PARAMETER]);
            // The screen id joins the key and the DeviceId parameter with an underscore.
            Assert.Equal("PlvcTerminal_plvc-1", request.GetDictionary()[Constants.ID]);
        }

        private class Owner
        {
            public event EventHandler UiCloseRequested;
            public event EventHandler IsActiveChanged;
        }

        [Fact]
        public void RaisingASubscribersEventCallsEveryHandlerOfTheOwnersEventOfThatName()
        {
            var owner = new Owner();
            var heard = new List<object>();
            owner.UiCloseRequested += (s, e) => heard.Add(((EventArgs<string, bool>)e).Arg);
            owner.UiCloseRequested += (s, e) => heard.Add(s);
            var subscribers = new Subscribers(owner);

            // The interface name picks the owner's UiCloseRequested event, and the delegate calls
            // each of its handlers with the given sender and arguments.
            subscribers.RaiseEvent<IUiCloseRequestedEventSubscriber>(new EventHandlerUi<EventHandler<EventArgs<string, bool>>>(h => h("sender", new EventArgs<string, bool>("screen-1", false))));
            // IsActiveChanged has no handlers, so raising it adds nothing.
            subscribers.RaiseEvent<IIsActiveChangedEventSubscriber>(new EventHandlerUi<EventHandler>(h => h(owner, EventArgs.Empty)));

            // The handlers ran in the order they were added.
            Assert.Equal(new object[] { "screen-1", "sender" }, heard);
        }
    }
}

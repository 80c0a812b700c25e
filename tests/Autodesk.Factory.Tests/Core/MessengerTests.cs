/*
 * Checks how Messenger dispatches one message to callbacks registered with no, one or two
 * parameters. Each callback gets as many of the notified values as it takes, and the callbacks run
 * here in the order they were registered. A callback registered with a source is skipped when
 * another sender notifies, and callbacks whose parameter types don't fit the values are skipped.
 */
using System.Collections.Generic;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
using Xunit;

namespace Autodesk.Factory.Tests.Core
{
    public class MessengerTests
    {
        private sealed class Listener
        {
            public readonly List<string> Heard = new List<string>();
            public void Plain() { Heard.Add("plain"); }
            public void One(string args) { Heard.Add("one:" + args); }
            public void Two(string args, int extraInfo) { Heard.Add("two:" + args + extraInfo); }
        }

        [Fact]
        public void CallbacksGetTheValuesTheirParametersTakeAndSourcesFilterSenders()
        {
            var messenger = new Messenger();
            var listener = new Listener();
            object dataService = new object(), otherService = new object();
            messenger.Register("Changed", listener.Plain);
            messenger.Register<string>("Changed", listener.One);
            messenger.Register<string, int>("Changed", dataService, listener.Two);

            // With no sender given, the callback bound to dataService still runs.
            messenger.NotifyColleagues("Changed", args: "a", extraInfo: 1);
            Assert.Equal(new[] { "plain", "one:a", "two:a1" }, listener.Heard);

            listener.Heard.Clear();
            // otherService is not the bound source, so Two is skipped.
            messenger.NotifyColleagues("Changed", otherService, "b", 2);
            Assert.Equal(new[] { "plain", "one:b" }, listener.Heard);

            listener.Heard.Clear();
            // The values 5 and "x" fit neither One nor Two, so only Plain runs. An unknown message
            // reaches no callback.
            messenger.NotifyColleagues("Changed", dataService, 5, "x");
            messenger.NotifyColleagues("Unknown", dataService, "c", 3);
            Assert.Equal(new[] { "plain" }, listener.Heard);
        }
    }
}

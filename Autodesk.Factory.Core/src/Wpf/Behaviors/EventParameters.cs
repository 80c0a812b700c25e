using System;

namespace Autodesk.Factory.Core.Wpf.Behaviors
{
    /// <summary>The sender and arguments of an event passed to a command by EventCommand.</summary>
    public class EventParameters
    {
        public EventParameters(object sender, EventArgs eventArgs)
        {
            Sender = sender;
            EventArgs = eventArgs;
        }

        public object Sender { get; private set; }

        public EventArgs EventArgs { get; private set; }
    }
}

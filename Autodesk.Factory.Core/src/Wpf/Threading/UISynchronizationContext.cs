using System;
using System.Threading;

namespace Autodesk.Factory.Core.Wpf.Threading
{
    /// <summary>
    /// Runs work on the UI thread whose synchronization context Initialize captured. Before that,
    /// or where the capturing thread had none, the work runs on the calling thread.
    /// </summary>
    public sealed class UISynchronizationContext
    {
        private SynchronizationContext _context;

        public static UISynchronizationContext Instance { get; } = new UISynchronizationContext();

        /// <summary>Captures the calling (UI) thread's context; a thread without one keeps the earlier capture.</summary>
        public void Initialize()
        {
            SynchronizationContext current = SynchronizationContext.Current;
            if (current != null)
                _context = current;
        }

        public void InvokeAndBlockUntilCompletion(Action action)
        {
            InvokeAndBlockUntilCompletion(state => action(), null);
        }

        public void InvokeAndBlockUntilCompletion(Action<object> action, object state)
        {
            SynchronizationContext context = _context;
            if (context == null)
                action(state);
            else
                context.Send(s => action(s), state);
        }

        public void InvokeWithoutBlocking(Action action)
        {
            InvokeWithoutBlocking(state => action(), null);
        }

        public void InvokeWithoutBlocking(Action<object> action, object state)
        {
            SynchronizationContext context = _context;
            if (context == null)
                action(state);
            else
                context.Post(s => action(s), state);
        }
    }
}

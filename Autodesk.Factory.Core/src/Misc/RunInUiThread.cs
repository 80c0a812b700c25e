using System;
using Autodesk.Factory.Core.Wpf.Threading;

namespace Autodesk.Factory.Core.Misc
{
    /// <summary>Runs an action on the UI thread and waits for it; its exceptions reach the caller.</summary>
    public static class RunInUiThread
    {
        public static void WrapperInvoke(Action action)
        {
            UISynchronizationContext.Instance.InvokeAndBlockUntilCompletion(action);
        }
    }
}

/*
 * Guards a named action across processes and user sessions with a system-wide mutex, whose name is
 * the executing assembly's GuidAttribute value followed by the action string. Lock creates or
 * opens the mutex and grants Everyone full control over it. It then tries for 100 ms to own the
 * mutex and throws TimeoutException if another holder keeps it. Unlock releases the mutex only if
 * it was owned, then disposes it, with _handledMutex carrying ownership from Lock to Unlock.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Autodesk.Factory.Core.Misc;

namespace Autodesk.Factory.Core.AssetBrowser.Utilities
{
    public class GlobalActionLocker
    {
        public const string ACTION_BATCH_DOWNLOAD= "batch_download";
        Mutex _globalActionMutex;
        bool _handledMutex;
        string _currentAction = string.Empty;

        public GlobalActionLocker(string action)
        {
            _currentAction = action;
        }

        public void Lock()
        {
            InitGlobalActionMutex();
            RequireGlobalActionMutex();
        }

        public void Unlock()
        {
            DisposeGlobalActionMutex();
        }

        private void InitGlobalActionMutex()
        {
            RunInUiThread.WrapperInvoke(() =>
            {

                // GetValue(0) takes the first GuidAttribute on the assembly, so an assembly
                // without one makes this line throw.
                var attribute = (GuidAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), false).GetValue(0);
                string mutexName = attribute.Value.ToString() + _currentAction;
                // The doubled braces give literal braces, so batch_download yields
                // Global\{<guid>batch_download}; the Global\ prefix makes the name visible across
                // sessions.
                string mutexId = string.Format(@"Global\{{{0}}}", mutexName);
                _globalActionMutex = new Mutex(false, mutexId);

                // The WorldSid rule lets processes running as other users open and wait on the
                // same mutex.
                MutexAccessRule allowEveryoneRule = new MutexAccessRule(
                   new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                   MutexRights.FullControl, AccessControlType.Allow);
                MutexSecurity mutexSecurity = new MutexSecurity();
                mutexSecurity.AddAccessRule(allowEveryoneRule);
                _globalActionMutex.SetAccessControl(mutexSecurity);
            });
        }
        private void RequireGlobalActionMutex()
        {
            RunInUiThread.WrapperInvoke(() =>
            {
                // This will take ownership of the Mutex
                // Will throw timeout exception, if timeout
                try
                {
                    // Waits at most 100 ms; the false argument is the exitContext flag, not an
                    // ownership flag.
                    _handledMutex = _globalActionMutex.WaitOne(100, false);
                    if (_handledMutex == false)
                    {
                        throw new System.TimeoutException("Timeout waiting for mutex");
                    }
                }
                catch (AbandonedMutexException)
                {
                    // AbandonedMutexException means the earlier owner ended without releasing it,
                    // yet this thread still gains ownership, so it counts as acquired.
                    _handledMutex = true;
                }
            });
        }

        private void DisposeGlobalActionMutex()
        {
            RunInUiThread.WrapperInvoke(() =>
            {
                if (_globalActionMutex != null)
                {
                    // Release goes through the same RunInUiThread.WrapperInvoke as the wait, since
                    // a Mutex may only be released by the thread that owns it; after a timeout
                    // _handledMutex is false and only Dispose runs.
                    if (_handledMutex == true)
                    {
                        _globalActionMutex.ReleaseMutex();
                    }
                    _globalActionMutex.Dispose();
                }
            });
        }
    }
}

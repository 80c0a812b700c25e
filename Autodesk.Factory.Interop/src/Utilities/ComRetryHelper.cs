using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Autodesk.Factory.Interop.Utilities
{
    /// <summary>
    /// Calls into a COM server that may be busy, for example while it starts or runs a command.
    /// </summary>
    public static class ComRetryHelper
    {
        private const int RPC_E_CALL_REJECTED = unchecked((int)0x80010001);
        private const int RPC_E_SERVERCALL_RETRYLATER = unchecked((int)0x8001010A);
        private const int MaxAttempts = 20;
        private const int RetryInterval = 250;

        /// <summary>
        /// Repeats the call while the server rejects it as busy; after the last attempt, or on any
        /// other error, the exception reaches the caller.
        /// </summary>
        public static void Call(Action call)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    call();
                    return;
                }
                catch (COMException ex) when (attempt < MaxAttempts && (ex.ErrorCode == RPC_E_CALL_REJECTED || ex.ErrorCode == RPC_E_SERVERCALL_RETRYLATER))
                {
                    Thread.Sleep(RetryInterval);
                }
            }
        }
    }
}

using System;

namespace Autodesk.Factory.Core.Misc
{
    /// <summary>Switches silent mode (errors are traced, not shown) on or off for its scope.</summary>
    public sealed class SilentOperationSwitcher : IDisposable
    {
        [ThreadStatic]
        private static bool s_isSilent;

        private readonly bool _previous;

        public SilentOperationSwitcher(bool silent)
        {
            _previous = s_isSilent;
            s_isSilent = silent;
        }

        internal static bool IsSilent
        {
            get { return s_isSilent; }
        }

        public void Dispose()
        {
            s_isSilent = _previous;
        }
    }
}

using System;
using System.Windows.Forms;

namespace Autodesk.Factory.Core.Misc
{
    /// <summary>Shows the wait cursor until disposed, then restores the previous one.</summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor _previous;

        public WaitCursor()
        {
            _previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = _previous;
        }
    }
}

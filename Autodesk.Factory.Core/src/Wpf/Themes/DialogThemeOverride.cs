using System;

namespace Autodesk.Factory.Core.Wpf.Themes
{
    /// <summary>Gives dialogs the light theme for its lifetime, then restores the previous theme.</summary>
    public sealed class DialogThemeOverride : IDisposable
    {
        private readonly bool _wasDark;
        private bool _disposed;

        public DialogThemeOverride()
        {
            _wasDark = PaletteThemes.CurrentTheme.IsDark;
            PaletteThemes.CurrentTheme.IsDark = false;
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            PaletteThemes.CurrentTheme.IsDark = _wasDark;
        }
    }
}

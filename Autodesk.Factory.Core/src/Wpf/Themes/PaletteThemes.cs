using System;

namespace Autodesk.Factory.Core.Wpf.Themes
{
    /// <summary>The palette theme in use; views pick their images by IsDark and refresh on ThemeChanged.</summary>
    public sealed class PaletteThemes
    {
        private bool _isDark;

        public static PaletteThemes CurrentTheme { get; } = new PaletteThemes();

        public event EventHandler ThemeChanged;

        public bool IsDark
        {
            get { return _isDark; }
            internal set
            {
                if (_isDark == value)
                    return;
                _isDark = value;
                ThemeChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

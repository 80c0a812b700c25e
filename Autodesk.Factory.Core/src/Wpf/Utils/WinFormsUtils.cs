using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace Autodesk.Factory.Core.Wpf.Utils
{
    public static class WinFormsUtils
    {
        /// <summary>Wraps a WPF element in a Windows Forms control that fills its parent.</summary>
        public static Control CreateElementHost(UIElement element)
        {
            return new ElementHost { Dock = DockStyle.Fill, Child = element };
        }
    }
}

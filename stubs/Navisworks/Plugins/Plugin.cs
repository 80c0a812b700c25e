// Stand-in for Navisworks' plug-in base classes (Autodesk.Navisworks.Api.Plugins: Plugin and its kinds).
using System.Windows.Forms;

namespace Autodesk.Navisworks.Api.Plugins
{
    /// <summary>
    /// Base of every plug-in; created and loaded through its PluginRecord.
    /// </summary>
    public abstract class Plugin
    {
        protected virtual void OnLoaded()
        {
        }

        protected virtual void OnUnloading()
        {
        }

        internal virtual void Load()
        {
            OnLoaded();
        }

        internal virtual void Unload()
        {
            OnUnloading();
        }
    }

    /// <summary>
    /// A plug-in run with string parameters, from a menu or through automation.
    /// </summary>
    public abstract class AddInPlugin : Plugin
    {
        public abstract int Execute(params string[] parameters);
    }

    /// <summary>
    /// A plug-in that watches the application's events; its OnLoaded and OnUnloading are public.
    /// </summary>
    public abstract class EventWatcherPlugin : Plugin
    {
        public new abstract void OnLoaded();

        public new abstract void OnUnloading();

        internal override void Load()
        {
            OnLoaded();
        }

        internal override void Unload()
        {
            OnUnloading();
        }
    }

    /// <summary>
    /// Handles the commands its CommandAttributes declare.
    /// </summary>
    public abstract class CommandHandlerPlugin : Plugin
    {
        public abstract int ExecuteCommand(string name, params string[] parameters);

        public virtual CommandState CanExecuteCommand(string name)
        {
            return new CommandState { IsEnabled = true };
        }

        public virtual bool CanExecuteRibbonTab(string name)
        {
            return true;
        }

        public virtual bool TryShowCommandHelp(string name)
        {
            return false;
        }
    }

    public class CommandState
    {
        public bool IsEnabled { get; set; }

        public bool IsChecked { get; set; }
    }

    /// <summary>
    /// A pane docked in the main window. The stand-in draws no window, so it never asks for the pane's
    /// control: Visible is the pane's shown state.
    /// </summary>
    public abstract class DockPanePlugin : Plugin
    {
        public abstract Control CreateControlPane();

        public virtual void DestroyControlPane(Control pane)
        {
        }

        public bool Visible { get; set; }
    }

    /// <summary>
    /// Sees the mouse and keys over the views; returning true takes the input.
    /// </summary>
    public abstract class InputPlugin : Plugin
    {
        public virtual bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            return false;
        }

        public virtual bool MouseDown(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            return false;
        }

        public virtual bool MouseUp(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            return false;
        }

        public virtual bool ContextMenu(View view, int x, int y)
        {
            return false;
        }

        public virtual bool KeyDown(View view, KeyModifiers modifiers, ushort key, double timeOffset)
        {
            return false;
        }

        public virtual TooltipResult GetTooltip(View view, int x, int y)
        {
            return null;
        }
    }

    /// <summary>
    /// Draws over the views.
    /// </summary>
    public abstract class RenderPlugin : Plugin
    {
        public virtual void OverlayRender(View view, Graphics graphics)
        {
        }
    }
}

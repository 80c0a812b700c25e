// Stand-in for Navisworks' GUI helpers (Autodesk.Navisworks.Gui: NWMessageBox, ImageUtils, the logical-control layout).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Navisworks.Gui.Interface;

namespace Autodesk.Navisworks.Gui
{
    public enum DialogButtons
    {
        Ok,
        YesNo
    }

    public enum NWDialogResult
    {
        Ok,
        Yes,
        No
    }

    /// <summary>
    /// Navisworks' message box. Shown as a modal Windows Forms message box, unless Handler is set: a
    /// host that runs without a user (and every test) sets it, and Show then asks it instead.
    /// </summary>
    public static class NWMessageBox
    {
        /// <summary>
        /// Answers in place of the window: given the message, the caption and the buttons.
        /// </summary>
        public static Func<string, string, DialogButtons, NWDialogResult> Handler { get; set; }

        public static NWDialogResult Show(string message, string caption)
        {
            return Show(message, caption, DialogButtons.Ok);
        }

        public static NWDialogResult Show(string message, string caption, DialogButtons buttons)
        {
            if (Handler != null)
            {
                return Handler(message, caption, buttons);
            }
            if (buttons == DialogButtons.Ok)
            {
                MessageBox.Show(message, caption, MessageBoxButtons.OK);
                return NWDialogResult.Ok;
            }
            return MessageBox.Show(message, caption, MessageBoxButtons.YesNo) == DialogResult.Yes ? NWDialogResult.Yes : NWDialogResult.No;
        }
    }
}

namespace Autodesk.Navisworks.Gui.Utilities
{
    public static class ImageUtils
    {
        /// <summary>
        /// Loads the images by file name from the "Images" folder beside the registered plug-in
        /// assemblies; FileNotFoundException for an image none has.
        /// </summary>
        public static Image[] LoadImages(string[] fileNames)
        {
            return fileNames.Select(Load).ToArray();
        }

        private static Image Load(string fileName)
        {
            string path = Api.Application.Plugins.Assemblies.Select(a => Path.Combine(Path.GetDirectoryName(a.Location), "Images", fileName)).FirstOrDefault(File.Exists);
            if (path == null)
            {
                throw new FileNotFoundException("No plug-in has the image " + fileName, fileName);
            }
            using (Stream stream = File.OpenRead(path))
            using (Image image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }
    }
}

namespace Autodesk.Navisworks.Gui.Interface
{
    public interface ILogicalControl
    {
    }

    public interface ILogicalContainer
    {
        void AddControl(ILogicalControl control);
    }

    public class CellProperties
    {
    }

    public interface IControlLayoutItem
    {
        CellProperties CellProperties { get; set; }
    }

    public interface IControlLayout
    {
        IControlLayoutItem AddControl(ILogicalControl control);
    }
}

namespace Autodesk.Navisworks.Gui.Logic
{
    public enum LayoutDirection
    {
        ROW
    }

    /// <summary>
    /// A container of logical controls, laid out by its Layout.
    /// </summary>
    public class LogContainer : ILogicalContainer
    {
        private readonly List<ILogicalControl> m_controls = new List<ILogicalControl>();

        public ControlLayout Layout { get; } = new ControlLayout(LayoutDirection.ROW);

        public bool InternalSpacing { get; set; } = true;

        public bool ExternalSpacing { get; set; } = true;

        public void AddControl(ILogicalControl control)
        {
            m_controls.Add(control);
        }
    }

    public class ControlLayout : IControlLayout
    {
        private readonly List<object> m_items = new List<object>();

        internal ControlLayout(LayoutDirection direction)
        {
            Direction = direction;
        }

        public LayoutDirection Direction { get; }

        /// <summary>
        /// Adds a panel whose cells flow in the direction; fill makes it take the space left.
        /// </summary>
        public IControlLayout AddFlowPanel(LayoutDirection direction, bool fill)
        {
            ControlLayout panel = new ControlLayout(direction);
            m_items.Add(panel);
            return panel;
        }

        public IControlLayoutItem AddControl(ILogicalControl control)
        {
            ControlLayoutItem item = new ControlLayoutItem(control);
            m_items.Add(item);
            return item;
        }
    }

    internal class ControlLayoutItem : IControlLayoutItem
    {
        internal ControlLayoutItem(ILogicalControl control)
        {
            Control = control;
        }

        internal ILogicalControl Control { get; }

        public CellProperties CellProperties { get; set; }
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Factory.Utils.Misc
{
    /// <summary>
    /// The tooltip of an asset: a small window at the mouse with the asset's name and rows of
    /// properties (checked rows in bold), shown after a delay; the second rows are added after a
    /// second delay. One is shown at a time.
    /// </summary>
    public static class AnnotationPopupUtil
    {
        internal static AnnotationPopup Popup { get; private set; }

        public static void ShowPopup(string title, Collection<string> names, Collection<string> values, Collection<bool> checks,
            Collection<string> names2nd, Collection<string> values2nd, bool show2nd, int delay, int delay2nd)
        {
            // Disposing the previous popup also stops its timer, so its pending actions never run.
            HidePopup();
            Popup = new AnnotationPopup(title);
            // values needs an entry for every name; checks may be shorter, and missing entries
            // mean not bold.
            for (int i = 0; i < names.Count; i++)
            {
                Popup.AddRow(names[i], values[i], i < checks.Count && checks[i]);
            }
            Popup.ShowAfter(delay, () =>
            {
                // show2nd and names2nd are checked when the first delay has passed, not at the
                // call.
                if (show2nd && names2nd.Count > 0)
                {
                    // The second rows appear delay plus delay2nd after the call; the second tick
                    // first moves the window to the current cursor.
                    Popup.ShowAfter(delay2nd, () =>
                    {
                        for (int i = 0; i < names2nd.Count; i++)
                        {
                            // values2nd may be shorter than names2nd; missing values show as
                            // empty.
                            Popup.AddRow(names2nd[i], i < values2nd.Count ? values2nd[i] : string.Empty, false);
                        }
                    });
                }
            });
        }

        public static void HidePopup()
        {
            if (Popup != null)
            {
                Popup.Dispose();
                Popup = null;
            }
        }
    }

    internal class AnnotationPopup : Form
    {
        private readonly TableLayoutPanel m_table = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
        /// <summary>
        /// A Windows Forms timer, so ticks run on the UI thread.
        /// </summary>
        private readonly Timer m_timer = new Timer();
        private System.Action m_then;

        internal AnnotationPopup(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            StartPosition = FormStartPosition.Manual;
            BackColor = SystemColors.Info;
            Label heading = new Label { Text = title, AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            m_table.Controls.Add(heading, 0, 0);
            m_table.SetColumnSpan(heading, 2);
            Controls.Add(m_table);
            m_timer.Tick += (s, e) =>
            {
                // Stopped first so each ShowAfter fires only once.
                m_timer.Stop();
                // 16 pixels right of and below the cursor, in screen coordinates.
                Location = Cursor.Position + new Size(16, 16);
                Show();
                m_then();
            };
        }

        protected override bool ShowWithoutActivation
        {
            // The popup does not take focus from the window under the mouse.
            get { return true; }
        }

        /// <summary>The rows shown, "name: value" each.</summary>
        internal List<string> Rows { get; } = new List<string>();

        internal void AddRow(string name, string value, bool check)
        {
            // Row 0 holds the heading, so the first property goes into row 1.
            int row = ++m_table.RowCount;
            m_table.Controls.Add(new Label { Text = name, AutoSize = true, Font = check ? new Font(Font, FontStyle.Bold) : Font }, 0, row);
            m_table.Controls.Add(new Label { Text = value, AutoSize = true }, 1, row);
            Rows.Add(name + ": " + value);
        }

        /// <summary>Shows the window at the mouse after the delay (ms), then runs the action.</summary>
        internal void ShowAfter(int delay, System.Action then)
        {
            // A new call replaces any pending action and restarts the delay.
            m_then = then;
            // Forms timers reject intervals below 1, so a zero or negative delay becomes 1 ms.
            m_timer.Interval = System.Math.Max(1, delay);
            m_timer.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Shows a fixed-size window with a message and a progress bar on its own STA thread, which runs
 * the window's message loop. The event m_shown links the two threads: it is set once the window
 * first appears, or when the dialog thread exits, and CloseProgressDialog waits on it before
 * closing.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Autodesk.Factory.Core.Misc
{
    /// <summary>
    /// A small progress window on a thread of its own, so the caller keeps working while it shows.
    /// </summary>
    public class ProgressBar
    {
        private readonly string m_title;
        private readonly string m_message;
        private readonly bool m_topMost;
        /// <summary>
        /// Set by the Shown event or by the finally block in ShowDialog and never reset, so one
        /// instance serves a single show.
        /// </summary>
        private readonly ManualResetEventSlim m_shown = new ManualResetEventSlim();
        private Form m_form;

        public ProgressBar(string title, string message, bool topMost)
        {
            m_title = title;
            m_message = message;
            m_topMost = topMost;
        }

        /// <summary>
        /// A moving bar rather than a measured one; set before StartProgressDialog.
        /// </summary>
        public bool IsIndeterminate { get; set; }

        public void StartProgressDialog(bool waitUntilShown)
        {
            // Background, so a window still open does not keep the process alive; STA because
            // Windows Forms requires it.
            var thread = new Thread(ShowDialog) { IsBackground = true, Name = m_title + " Progress Thread" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (waitUntilShown)
            {
                m_shown.Wait();
            }
        }

        public void CloseProgressDialog()
        {
            // Waiting first means m_form has been assigned. BeginInvoke is used because the form
            // belongs to the dialog thread, and closing it ends Application.Run there.
            m_shown.Wait();
            Form form = m_form;
            if (form != null && form.IsHandleCreated)
            {
                form.BeginInvoke((Action)form.Close);
            }
        }

        private void ShowDialog()
        {
            try
            {
                m_form = new Form
                {
                    Text = m_title,
                    TopMost = m_topMost,
                    FormBorderStyle = FormBorderStyle.FixedDialog,
                    ControlBox = false,
                    ShowInTaskbar = false,
                    StartPosition = FormStartPosition.CenterScreen,
                    Width = 360,
                    Height = 110,
                };
                var bar = new System.Windows.Forms.ProgressBar { Dock = DockStyle.Bottom, Style = IsIndeterminate ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous };
                m_form.Controls.Add(bar);
                m_form.Controls.Add(new Label { Text = m_message, Dock = DockStyle.Fill });
                m_form.Shown += (s, e) => m_shown.Set();
                Application.Run(m_form);
            }
            finally
            {
                // Setting here too releases any waiter if building or running the form throws.
                m_shown.Set();
            }
        }
    }
}

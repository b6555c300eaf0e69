using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Tallenex.LANTAVIA.ProgressBar
{
    /// <summary>
    /// A small progress window. It runs its own message loop on a thread of its own, so it keeps
    /// updating while the caller keeps the UI thread busy with the work it reports on.
    /// </summary>
    public static class Progress
    {
        private static Form _form;
        private static Label _message;
        private static Label _comment;
        private static System.Windows.Forms.ProgressBar _bar;
        private static Thread _thread;

        public static bool IsShown { get; private set; }

        /// <summary>
        /// Shows the window with the message; an indeterminate bar runs until ProgressInit.
        /// </summary>
        public static void Show(string message, bool indeterminate)
        {
            if (IsShown)
                Hide();
            var ready = new ManualResetEventSlim();
            _thread = new Thread(() =>
            {
                _message = new Label { Text = message, Dock = DockStyle.Top, Height = 30, TextAlign = ContentAlignment.MiddleLeft };
                _bar = new System.Windows.Forms.ProgressBar { Dock = DockStyle.Top, Style = indeterminate ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous };
                _comment = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
                _form = new Form
                {
                    FormBorderStyle = FormBorderStyle.FixedToolWindow,
                    ControlBox = false,
                    ShowInTaskbar = false,
                    TopMost = true,
                    StartPosition = FormStartPosition.CenterScreen,
                    ClientSize = new Size(360, 90),
                    Padding = new Padding(10, 5, 10, 5),
                    Text = message,
                };
                _form.Controls.AddRange(new Control[] { _comment, _bar, _message });
                _form.Shown += (s, e) => ready.Set();
                Application.Run(_form);
            });
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.IsBackground = true;
            _thread.Start();
            ready.Wait();
            IsShown = true;
        }

        public static void Hide()
        {
            if (!IsShown)
                return;
            IsShown = false;
            Update(() => _form.Close());
            _thread.Join();
        }

        /// <summary>
        /// Counts from 0 up to count steps.
        /// </summary>
        public static void ProgressInit(int count)
        {
            Update(() =>
            {
                _bar.Style = ProgressBarStyle.Continuous;
                _bar.Maximum = count;
                _bar.Value = 0;
            });
        }

        public static void ProgressNext()
        {
            Update(() =>
            {
                if (_bar.Value < _bar.Maximum)
                    _bar.Value++;
            });
        }

        public static void SetComment(string comment)
        {
            Update(() => _comment.Text = comment);
        }

        /// <summary>
        /// Back to an indeterminate bar.
        /// </summary>
        public static void ProgressMarquee()
        {
            Update(() => _bar.Style = ProgressBarStyle.Marquee);
        }

        /// <summary>
        /// Runs the change on the window's thread and waits for it; nothing when it is not shown.
        /// </summary>
        private static void Update(MethodInvoker change)
        {
            var form = _form;
            if (form != null && !form.IsDisposed)
                form.Invoke(change);
        }
    }
}

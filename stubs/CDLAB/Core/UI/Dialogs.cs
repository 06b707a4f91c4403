// Stand-in for the maker's SDK (CDLAB): message dialogs (shown as MessageBoxes), the progress box, the loading box and the folder picker.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CDLAB.Core.UI.MessageDialogs
{
    /// <summary>
    /// The message boxes pass their text to the WinForms MessageBox. The folder picker sets
    /// FileName only when its dialog returns OK. LoadingBoxGateway keeps a single ProgressBox in a
    /// static field: it closes any previous box, then shows a marquee box centred on the owner.
    /// ProgressBox clamps Progesss to 0–100 and, from its construction on, updates the elapsed time
    /// once a second.
    /// </summary>
    public static class VXMessageBox
    {
        public static DialogResult Show(string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None, object helpInfo = null)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}

namespace CDLAB.Core.UI
{
    public static class LongTextMessageBox
    {
        public static DialogResult Show(string longText, string caption, string message, MessageBoxButtons buttons, Image image = null, bool topMost = false)
        {
            return MessageBox.Show(message + Environment.NewLine + Environment.NewLine + longText, caption, buttons);
        }
    }

    public class FolderSelectDialog
    {
        public string InitialDirectory { get; set; }

        public string FileName { get; set; }

        public bool ShowDialog(IntPtr owner)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = InitialDirectory })
            {
                if (dialog.ShowDialog(NativeWindow.FromHandle(owner)) != DialogResult.OK)
                {
                    return false;
                }

                FileName = dialog.SelectedPath;
                return true;
            }
        }
    }
}

namespace CDLAB.Core
{
    /// A small window with a message, a progress bar, the elapsed time and an optional cancel button.
    public class ProgressBox : Form
    {
        private readonly Label messageLabel = new Label { Dock = DockStyle.Top, Height = 60 };
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top, Maximum = 100 };
        private readonly Label timeLabel = new Label { Dock = DockStyle.Top, Visible = false };
        private readonly Button cancelButton = new Button { Text = "Cancel", Dock = DockStyle.Bottom, Visible = false, DialogResult = DialogResult.Cancel };
        private readonly Timer timer = new Timer { Interval = 1000 };
        private readonly DateTime started = DateTime.Now;

        public ProgressBox()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            Controls.Add(cancelButton);
            Controls.Add(timeLabel);
            Controls.Add(progressBar);
            Controls.Add(messageLabel);
            timer.Tick += (s, e) => timeLabel.Text = (DateTime.Now - started).ToString(@"hh\:mm\:ss");
            timer.Start();
        }

        public string Message
        {
            get => messageLabel.Text;
            set => messageLabel.Text = value;
        }

        public string Caption
        {
            get => Text;
            set => Text = value;
        }

        public int Progesss
        {
            get => progressBar.Value;
            set => progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value));
        }

        public bool ShowTime
        {
            get => timeLabel.Visible;
            set => timeLabel.Visible = value;
        }

        public bool ShowCancelButton
        {
            get => cancelButton.Visible;
            set => cancelButton.Visible = value;
        }

        public void EnableMarquee() => progressBar.Style = ProgressBarStyle.Marquee;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}

namespace CDLAB.TatukWrapper.Helpers
{
    /// One loading box at a time, shown over its owner until Close.
    public static class LoadingBoxGateway
    {
        private static CDLAB.Core.ProgressBox box;

        public static void Show(Form owner, string message, int progress)
        {
            Close();
            box = new CDLAB.Core.ProgressBox { Message = message, Caption = owner?.Text, Progesss = progress, StartPosition = FormStartPosition.CenterParent };
            box.EnableMarquee();
            box.Show(owner);
        }

        public static void Close()
        {
            box?.Close();
            box = null;
        }
    }
}

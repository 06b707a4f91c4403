using System.Drawing;
using System.Windows.Forms;

namespace PeldeVex.Forms
{
    /// <summary>
    /// Start-up picture with the licence level underneath. It stays on top until the main window
    /// has loaded and calls CloseSplash.
    /// </summary>
    public class SplashScreen : Form
    {
        /// <summary>
        /// The text shown by the next ShowSplash.
        /// </summary>
        public static string _label1text = string.Empty;

        private static SplashScreen _splash;

        private Label label1;

        private SplashScreen()
        {
            var picture = new PictureBox
            {
                Image = Properties.Resources._140206_WIN_SplashScreens_Map,
                SizeMode = PictureBoxSizeMode.Zoom,
                Dock = DockStyle.Fill
            };
            label1 = new Label
            {
                Dock = DockStyle.Bottom,
                Height = 30,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Font.FontFamily, 12F, FontStyle.Bold),
                Text = _label1text
            };
            Controls.Add(picture);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(500, 330);
        }

        /// <summary>
        /// Shows the splash, or updates its text when it is already shown, and paints it at once
        /// so it stays readable while start-up goes on.
        /// </summary>
        public static void ShowSplash()
        {
            if (_splash == null || _splash.IsDisposed)
            {
                _splash = new SplashScreen();
                _splash.Show();
            }
            _splash.label1.Text = _label1text;
            _splash.Refresh();
        }

        public static void CloseSplash()
        {
            if (_splash == null)
                return;

            _splash.Close();
            _splash.Dispose();
            _splash = null;
        }
    }
}

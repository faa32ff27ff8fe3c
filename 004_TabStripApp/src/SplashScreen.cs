using System.Drawing;
using System.Windows.Forms;

namespace TabStripApp
{
    /// <summary>
    /// The window shown while the database is checked at start; SetStatus shows each step.
    /// </summary>
    public class SplashScreen : Form
    {
        private static SplashScreen splash;
        private static string status = "";
        private Label lblStatus = new Label();

        public SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(420, 160);
            BackColor = Color.SteelBlue;
            Label title = new Label { Text = "سامانه آب‌بها و حسابداری دهیاری", Dock = DockStyle.Fill, ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 14) };
            lblStatus.Dock = DockStyle.Bottom;
            lblStatus.ForeColor = Color.White;
            lblStatus.Height = 28;
            lblStatus.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(title);
            Controls.Add(lblStatus);
        }

        public static void ShowSplashScreen()
        {
            splash = new SplashScreen();
            splash.Show();
            Application.DoEvents();
        }

        public static void CloseForm()
        {
            if (splash != null)
                splash.Close();
            splash = null;
        }

        /// <summary>The last status line set.</summary>
        public static string Status { get { return status; } }

        public static void SetStatus(string text)
        {
            status = text;
            if (splash == null)
                return;
            splash.lblStatus.Text = text;
            splash.lblStatus.Refresh();
            Application.DoEvents();
        }
    }
}

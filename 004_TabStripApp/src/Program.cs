/*
 * Sets up the database behind a splash screen. It opens Form1 only when DBManager.SetupDatabase
 * reports success; otherwise it shows SplashScreen.Status in a message and exits.
 */
using System;
using System.Windows.Forms;
using TabStripApp.Classes;

namespace TabStripApp
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SplashScreen.ShowSplashScreen();
            bool ready = DBManager.SetupDatabase();
            SplashScreen.CloseForm();
            if (!ready)
            {
                MessageBox.Show("پایگاه داده در دسترس نیست. برنامه بسته می‌شود.\n" + SplashScreen.Status);
                return;
            }
            Application.Run(new Form1());
        }
    }
}

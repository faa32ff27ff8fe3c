using System.IO;
using System.Windows.Forms;

namespace TabStripApp.Classes
{
    static class DBConnection
    {
        /// <summary>The text log that LogException.Write(message) appends to, beside the program.</summary>
        public static string ErrorLogPath = Path.Combine(Application.StartupPath, "ErrorLog.txt");
    }
}

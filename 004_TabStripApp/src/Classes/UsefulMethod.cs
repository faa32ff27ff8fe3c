using System.Windows.Forms;

namespace TabStripApp.Classes
{
    static class UsefulMethod
    {
        /// <summary>
        /// Turns the Arabic forms of yeh and kaf typed into a text box into the Persian letters, so
        /// that searches match the stored Persian text.
        /// </summary>
        public static void farsiTextBox(KeyPressEventArgs e)
        {
            if (e.KeyChar == '\u064A' || e.KeyChar == '\u0649')
                e.KeyChar = '\u06CC';
            else if (e.KeyChar == '\u0643')
                e.KeyChar = '\u06A9';
        }
    }
}

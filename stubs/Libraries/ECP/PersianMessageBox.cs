// Stand-in for the ECP PersianMessageBox library, which no package registry serves: a right-to-left
// message box that returns the button the user clicked. Only the members this project calls.
using System;
using System.Windows.Forms;

namespace ECP
{
    public class PersianMessageBox
    {
        public enum Buttons { OK, OKCancel, YesNo, YesNoCancel, RetryCancel, AbortRetryIgnore }
        public enum Icon { None, Information, INFORMATION, Question, WARNING, Error }
        public enum DefaultButton { Button1, Button2, Button3 }

        /// <summary>When a test sets this, Show answers with it instead of opening a window.</summary>
        public static Func<string, DialogResult> Responder;
        /// <summary>The text of the last message shown.</summary>
        public static string LastText;

        public static DialogResult Show(string text)
        {
            return Show(text, "", Buttons.OK, Icon.None, DefaultButton.Button1, true, null);
        }

        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, Buttons.OK, Icon.None, DefaultButton.Button1, true, null);
        }

        public static DialogResult Show(string text, string caption, Buttons buttons)
        {
            return Show(text, caption, buttons, Icon.None, DefaultButton.Button1, true, null);
        }

        public static DialogResult Show(string text, string caption, Buttons buttons, Icon icon)
        {
            return Show(text, caption, buttons, icon, DefaultButton.Button1, true, null);
        }

        public static DialogResult Show(string text, string caption, Buttons buttons, Icon icon, DefaultButton defaultButton, bool rightToLeft)
        {
            return Show(text, caption, buttons, icon, defaultButton, rightToLeft, null);
        }

        public static DialogResult Show(string text, string caption, Buttons buttons, Icon icon, DefaultButton defaultButton, bool rightToLeft, string fontName)
        {
            LastText = text;
            if (Responder != null)
                return Responder(text);
            MessageBoxOptions options = rightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
            return MessageBox.Show(text, caption, (MessageBoxButtons)Enum.Parse(typeof(MessageBoxButtons), buttons.ToString()),
                ToMessageBoxIcon(icon), (MessageBoxDefaultButton)((int)defaultButton * 0x100), options);
        }

        private static MessageBoxIcon ToMessageBoxIcon(Icon icon)
        {
            switch (icon)
            {
                case Icon.Information:
                case Icon.INFORMATION: return MessageBoxIcon.Information;
                case Icon.Question: return MessageBoxIcon.Question;
                case Icon.WARNING: return MessageBoxIcon.Warning;
                case Icon.Error: return MessageBoxIcon.Error;
                default: return MessageBoxIcon.None;
            }
        }
    }
}

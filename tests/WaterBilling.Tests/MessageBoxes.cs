using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace WaterBilling.Tests
{
    /// <summary>
    /// Answers the Windows Forms message boxes that the code under test opens, so that a test of an
    /// error path does not wait for a click; it keeps the text of each box it closed.
    /// </summary>
    public sealed class MessageBoxes : IDisposable
    {
        private readonly System.Threading.Timer timer;
        public readonly List<string> Texts = new List<string>();

        public MessageBoxes()
        {
            timer = new System.Threading.Timer(_ => CloseOpenBoxes(), null, 200, 200);
        }

        private void CloseOpenBoxes()
        {
            Form[] forms;
            try
            {
                forms = new Form[Application.OpenForms.Count];
                for (int i = 0; i < forms.Length; i++)
                    forms[i] = Application.OpenForms[i];
            }
            catch (Exception)
            {
                return;
            }
            foreach (Form form in forms)
            {
                if (form == null || !form.GetType().Name.Contains("MessageBox"))
                    continue;
                form.BeginInvoke((MethodInvoker)(() =>
                {
                    lock (Texts)
                        Texts.Add(TextOf(form));
                    form.Close();
                }));
            }
        }

        private static string TextOf(Control control)
        {
            // Mono's message box draws its message itself and keeps it in a private field.
            string text = control.Text;
            foreach (var field in control.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                if (field.FieldType == typeof(string) && field.DeclaringType == control.GetType())
                    text += "\n" + field.GetValue(control);
            foreach (Control child in control.Controls)
                text += "\n" + TextOf(child);
            return text;
        }

        public string AllText
        {
            get { lock (Texts) return string.Join("\n", Texts); }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}

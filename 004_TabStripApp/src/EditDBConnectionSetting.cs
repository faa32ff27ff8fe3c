/*
 * Shows a small fixed-size dialog that loads the ServerName setting through MyAppConfig, lets the
 * user edit it, and saves it back on Save. Save with an empty or whitespace-only box does nothing
 * and leaves the dialog open. Otherwise the trimmed name is saved and DialogResult becomes OK.
 * Cancel or Escape returns Cancel without saving.
 */
using System;
using System.Windows.Forms;

namespace TabStripApp
{
    /// <summary>Edits the name of the SQL Server that the program connects to.</summary>
    public class EditDBConnectionSetting : Form
    {
        private TextBox txtServerName = new TextBox();

        public EditDBConnectionSetting()
        {
            Text = "تنظیمات اتصال به پایگاه داده";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(360, 110);

            Label label = new Label { Text = "نام سرور", Left = 260, Top = 20, Width = 90 };
            txtServerName.SetBounds(20, 18, 230, 24);
            // The form is right-to-left, but this box is set left-to-right so a server name is
            // typed and shown in normal order.
            txtServerName.RightToLeft = RightToLeft.No;
            txtServerName.Text = MyAppConfig.Setting("ServerName");
            Button btnSave = new Button { Text = "ذخیره", Left = 20, Top = 60, Width = 100 };
            btnSave.Click += btnSave_Click;
            Button btnCancel = new Button { Text = "انصراف", Left = 130, Top = 60, Width = 100, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { label, txtServerName, btnSave, btnCancel });
            // Enter runs the same save handler as clicking Save, including the blank-name check.
            AcceptButton = btnSave;
            CancelButton = btnCancel;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (txtServerName.Text.Trim().Length == 0)
                return;
            MyAppConfig.SaveSetting("ServerName", txtServerName.Text.Trim());
            // On a form shown with ShowDialog, setting DialogResult closes the form, and the
            // caller receives OK.
            DialogResult = DialogResult.OK;
        }
    }
}

/*
 * Builds a dialog in code with four labelled boxes, filled from MyAppConfig.GetOnlineTaxPayInfo()
 * in the same index order. Saving trims every box, writes all four entries back, and sets
 * DialogResult to OK, which closes the dialog. Cancel closes it without writing anything.
 */
using System;
using System.Windows.Forms;

namespace TabStripApp.SettingApp
{
    /// <summary>
    /// Enters the online tax-pay information that MyAppConfig.GetOnlineTaxPayInfo() returns:
    /// [0] user name and [1] password of the online-pay account, [2] the pay address (link) and
    /// [3] the account identifier. SMSTaxPayHelper needs [2] and [3] before a reminder may carry them.
    /// </summary>
    public class OnlineTaxPaySetting : Form
    {
        private TextBox[] txtInfo = new TextBox[4];

        public OnlineTaxPaySetting()
        {
            Text = "تنظیمات پرداخت آنلاین عوارض";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(420, 200);

            string[] titles = { "نام کاربری", "رمز عبور", "لینک پرداخت", "شناسه حساب" };
            string[] info = MyAppConfig.GetOnlineTaxPayInfo();
            // Four boxes, four titles and four stored entries share each index. A missing setting
            // is null, and a TextBox shows null as empty.
            for (int i = 0; i < txtInfo.Length; i++)
            {
                // Rows are 34 pixels apart, so row 3's label sits at top 20 + 3 × 34 = 122.
                Label label = new Label { Text = titles[i], Left = 320, Top = 20 + i * 34, Width = 90 };
                txtInfo[i] = new TextBox { RightToLeft = RightToLeft.No, Text = info[i] };
                txtInfo[i].SetBounds(20, 18 + i * 34, 290, 24);
                Controls.Add(label);
                Controls.Add(txtInfo[i]);
            }
            // Index 1 holds the password, so its text is masked.
            txtInfo[1].UseSystemPasswordChar = true;

            Button btnSave = new Button { Text = "ذخیره", Left = 20, Top = 160, Width = 100 };
            btnSave.Click += btnSave_Click;
            Button btnCancel = new Button { Text = "انصراف", Left = 130, Top = 160, Width = 100, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { btnSave, btnCancel });
            AcceptButton = btnSave;
            CancelButton = btnCancel;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string[] info = new string[txtInfo.Length];
            for (int i = 0; i < txtInfo.Length; i++)
                info[i] = txtInfo[i].Text.Trim();
            // Each entry is written to the settings file, and the saved values are seen at once by
            // later MyAppConfig.Setting reads.
            MyAppConfig.SaveOnlineTaxPayInfo(info);
            DialogResult = DialogResult.OK;
        }
    }
}

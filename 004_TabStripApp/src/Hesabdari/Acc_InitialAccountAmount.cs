/*
 * The form is tied to Form1.CurrentYear. It reads that year for the label, and every saved row
 * carries it, so Form1 must have set CurrentYear before this form is built. The form keeps the
 * stored row's Id in initialId between the lookup and the save. That Id decides whether the save
 * is an update or an insert. It is reset on every change of account, so it always belongs to the
 * account now shown.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ECP;
using TabStripApp.Classes;
using TabStripApp.Properties;

namespace TabStripApp.Hesabdari
{
    /// <summary>
    /// Opening balance of one account for the current year (Form1.CurrentYear). Choosing an account
    /// shows the amount already stored for it; saving updates that row or inserts a new one.
    /// </summary>
    public class Acc_InitialAccountAmount : Form
    {
        ComboBox comboAccounts;
        TextBox textBoxAmount;
        Button buttonSave;
        Label label1;
        Label label2;
        Label label3;
        Label labelYear;
        // Id of the stored opening balance of the chosen account, "" when it has none yet.
        string initialId = "";
        private System.ComponentModel.IContainer components = null;

        public Acc_InitialAccountAmount()
        {
            InitializeComponent();
            labelYear.Text = Form1.CurrentYear.Year;
            comboAccounts.DisplayMember = "Name";
            comboAccounts.ValueMember = "Id";
            comboAccounts.DataSource = Acc_AccountsManager.SelectAllAcc_Accounts2();
            // Nothing is chosen at first, so the amount box stays empty until the user picks an
            // account.
            comboAccounts.SelectedIndex = -1;
        }

        private void comboAccounts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both values are cleared before the lookup. An account with no stored amount then
            // shows an empty box and leads to an insert, not to an update of the previous
            // account's row.
            initialId = "";
            textBoxAmount.Text = "";
            if (comboAccounts.SelectedIndex < 0)
                return;
            // The lookup uses the account's Id, which is the combo box's ValueMember; only the
            // first returned row is used.
            DataView dv = Acc_InitialAccountAmountManager.SelectAcc_InitialAccountAmountWithAccounts(comboAccounts.SelectedValue.ToString());
            if (dv != null && dv.Count > 0)
            {
                initialId = dv[0]["Id"].ToString();
                textBoxAmount.Text = dv[0]["InitialAmount"].ToString();
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (comboAccounts.SelectedIndex < 0)
                {
                    PersianMessageBox.Show("حساب را انتخاب کنید", "اخطار");
                    return;
                }
                long amount;
                // TryParse rejects an empty box, decimals, group separators and values outside the
                // long range. For example, "1500" gives 1500, but "1,500" and "12.5" show the
                // warning.
                if (!long.TryParse(textBoxAmount.Text, out amount))
                {
                    PersianMessageBox.Show("مبلغ موجودی اولیه را به عدد وارد کنید", "اخطار");
                    textBoxAmount.Focus();
                    return;
                }

                bool done;
                if (initialId == "")
                {
                    // A new row's Id is the stored row count plus one; with 7 rows stored, the new
                    // Id is "8".
                    Classes.Acc_InitialAccountAmount initial = new Classes.Acc_InitialAccountAmount((Acc_InitialAccountAmountManager.CountAcc_InitialAccountAmount() + 1).ToString(), comboAccounts.SelectedValue.ToString(), amount, Form1.CurrentYear.Year);
                    done = Acc_InitialAccountAmountManager.InsertAcc_InitialAccountAmount(initial);
                }
                else
                {
                    Classes.Acc_InitialAccountAmount initial = new Classes.Acc_InitialAccountAmount(initialId, comboAccounts.SelectedValue.ToString(), amount, Form1.CurrentYear.Year);
                    done = Acc_InitialAccountAmountManager.UpdateAcc_InitialAccountAmount(initial);
                }
                // When the manager reports false, no message is shown and the form stays open, so
                // the user can try again.
                if (done)
                {
                    PersianMessageBox.Show("موجودی اولیه ثبت شد", "");
                    Close();
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown during the save is shown as a message, and the form stays
                // open.
                PersianMessageBox.Show(ex.Message, "خطا");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.labelYear = new Label();
            this.comboAccounts = new ComboBox();
            this.textBoxAmount = new TextBox();
            this.buttonSave = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(300, 20);
            this.label1.Name = "label1";
            this.label1.Size = new Size(60, 14);
            this.label1.Text = "سال مالی :";
            // 
            // labelYear
            // 
            this.labelYear.AutoSize = true;
            this.labelYear.Location = new Point(200, 20);
            this.labelYear.Name = "labelYear";
            this.labelYear.Size = new Size(40, 14);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(300, 55);
            this.label2.Name = "label2";
            this.label2.Size = new Size(40, 14);
            this.label2.Text = "حساب :";
            // 
            // comboAccounts
            // 
            this.comboAccounts.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboAccounts.Location = new Point(12, 52);
            this.comboAccounts.Name = "comboAccounts";
            this.comboAccounts.Size = new Size(270, 22);
            this.comboAccounts.TabIndex = 1;
            this.comboAccounts.SelectedIndexChanged += new EventHandler(this.comboAccounts_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(300, 90);
            this.label3.Name = "label3";
            this.label3.Size = new Size(85, 14);
            this.label3.Text = "موجودی اولیه :";
            // 
            // textBoxAmount
            // 
            this.textBoxAmount.Location = new Point(12, 87);
            this.textBoxAmount.Name = "textBoxAmount";
            this.textBoxAmount.Size = new Size(270, 22);
            this.textBoxAmount.TabIndex = 2;
            // 
            // buttonSave
            // 
            this.buttonSave.Image = Resources.mini_che1;
            this.buttonSave.ImageAlign = ContentAlignment.MiddleRight;
            this.buttonSave.Location = new Point(12, 122);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.RightToLeft = RightToLeft.No;
            this.buttonSave.Size = new Size(115, 25);
            this.buttonSave.TabIndex = 3;
            this.buttonSave.Text = "ثبت";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            // 
            // Acc_InitialAccountAmount
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.AliceBlue;
            this.ClientSize = new Size(400, 160);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelYear);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboAccounts);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxAmount);
            this.Controls.Add(this.buttonSave);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Acc_InitialAccountAmount";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "موجودی اولیه حساب";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

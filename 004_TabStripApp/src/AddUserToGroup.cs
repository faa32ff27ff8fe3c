/*
 * Lists contacts in a grid, lets the user filter them by one chosen column, and adds the selected
 * contacts to the group whose Guid is passed in. On Load, the contact DataView is bound to the
 * grid, some columns are removed and the rest are retitled. Filtering rewrites that same view's
 * RowFilter and then renumbers the first column. Confirming, by button or double-click, adds each
 * selected contact not yet in the group, refills the caller's grid with the group's members and
 * disposes the form.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using ECP;
using WaterBilling;

namespace TabStripApp
{
    public class AddUserToGroup : Form
    {
        /// <summary>
        /// Set once by the constructor; it is the target of every add and of the member reload.
        /// </summary>
        private Guid GroupId;
        private GroupBox groupBox4;
        private DataGridView dataGridView1;
        private Button button4;
        private Label label1;
        private Button button1;
        private TextBox textBox_Search;
        private ComboBox comboBox_Search;
        private PictureBox pictureBox2;
        private Panel panel1;
        /// <summary>
        /// The caller's grid, written directly by button4_Click, so its columns must accept six
        /// values in this order: row number, ContactId, Name, PhoneNumber, Tel, BrithdayDate.
        /// </summary>
        private DataGridView datagrid = null;
        /// <summary>
        /// Null until Load runs; filters change what dataGridView1 shows without rebinding.
        /// </summary>
        private DataView myDataView = null;
        private IContainer components = null;

        public AddUserToGroup(Guid groupid, DataGridView Datagrid)
        {
            GroupId = groupid;
            datagrid = Datagrid;
            InitializeComponent();
        }

        private void AddUserToGroup_Load(object sender, EventArgs e)
        {
            try
            {
                myDataView = ContactManager.GetContacts();
                dataGridView1.DataSource = myDataView;

                // Remove by name throws if a column is absent, which sends control to the catch
                // and skips the remaining setup.
                dataGridView1.Columns.Remove("Email");
                dataGridView1.Columns.Remove("MarriedDate");
                dataGridView1.Columns.Remove("RegDate");
                dataGridView1.Columns.Remove("EndBimeh");
                dataGridView1.Columns.Remove("Pishvand");
                dataGridView1.Columns.Remove("Describ");


                // Indexes count only the columns left after removal; column 0 becomes a row-number
                // column and column 1 is hidden.
                dataGridView1.Columns[0].HeaderText = "ردیف";
                dataGridView1.Columns[0].Width = 40;
                dataGridView1.Columns[2].HeaderText = "نام خانوادگی و نام";
                dataGridView1.Columns[2].Width = 180;
                dataGridView1.Columns[3].HeaderText = "شماره موبایل";
                dataGridView1.Columns[3].Width = 110;
                dataGridView1.Columns[4].HeaderText = "تلفن";
                dataGridView1.Columns[4].Width = 110;
                dataGridView1.Columns[5].HeaderText = "تاریخ تولد";
                dataGridView1.Columns[5].Width = 80;
                dataGridView1.Columns[1].Visible = false;

                // Setting the index raises SelectedIndexChanged, which runs button1_Click, so the
                // initial (empty) name filter and row numbers are applied here, after myDataView
                // exists.
                comboBox_Search.SelectedIndex = 1;

            }
            catch (System.Exception ex)
            {
                TabStripApp.Classes.LogException.Write(ex.Message);
            }

        }

        private void button4_Click(object sender, EventArgs e)
        {

            // Ends up holding the result of the last add call only, and stays false when nothing
            // is selected or every selected contact is already in the group.
            bool result = false;
            DataGridViewSelectedRowCollection dgvs = dataGridView1.SelectedRows;
            foreach (DataGridViewRow dgvr in dgvs)
            {

                if (!ContactManager.GetGroupContactExist(GroupId, (Guid)dgvr.Cells["ContactId"].Value))
                    result = ContactManager.AddGroupContacts((Guid)dgvr.Cells["ContactId"].Value, GroupId);
            }


            int i = 1;
            List<Contact> user = UserGroupManager.GetContactsGroup(GroupId);
            // With an empty member list the caller's grid is left as it was rather than cleared.
            if (user.Count > 0)
            {
                datagrid.Rows.Clear();
                foreach (Contact item in user)
                {
                    datagrid.Rows.Add(new object[] { i, item.ContactId, item.Name, item.PhoneNumber, item.Tel, item.BrithdayDate });
                    i++;
                }
            }


            if (result)
                PersianMessageBox.Show("اعضا با موفقیت اضافه شدند", "", PersianMessageBox.Buttons.OK);

            // The form closes after confirming whether or not anything was added.
            Dispose();
        }

        /// <summary>
        /// Wraps *, %, [ and ] in brackets so the LIKE filter reads them literally, and doubles
        /// single quotes so the text stays inside the quoted literal; for example a*b' becomes
        /// a[*]b''. Null or empty input is returned unchanged.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char ch in value)
            {
                if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
                    sb.Append('[').Append(ch).Append(']');
                else if (ch == '\'')
                    sb.Append("''");
                else
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            int selectedindex = comboBox_Search.SelectedIndex;
            string textsearch = EscapeLikeValue(textBox_Search.Text);

            try
            {
                // Cases follow the combo items: 0 shows all, 1 to 4 match Name, PhoneNumber, Tel
                // or BrithdayDate; wrapping the text in * matches it anywhere in the value.
                switch (selectedindex)
                {
                    case 0:
                        myDataView.RowFilter = "";
                        break;
                    case 1:
                        myDataView.RowFilter = "Name Like '*" + textsearch + "*'";
                        break;
                    case 2:
                        myDataView.RowFilter = "PhoneNumber Like '*" + textsearch + "*'";
                        break;
                    case 3:
                        myDataView.RowFilter = "Tel Like '*" + textsearch + "*'";
                        break;
                    case 4:
                        myDataView.RowFilter = "BrithdayDate Like '*" + textsearch + "*'";
                        break;
                    default:
                        myDataView.RowFilter = "";
                        break;

                }
                // Renumbers the visible rows 1..n so the numbers stay consecutive after filtering.
                foreach (DataGridViewRow dr in dataGridView1.Rows)
                {
                    dr.Cells[0].Value = dr.Index + 1;
                }
            }
            catch (System.Exception ex)
            {
                TabStripApp.Classes.LogException.Write(ex.Message);
            }


        }

        private void comboBox_Search_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every combo change re-filters at once, as does every text change below.
            button1_Click(sender, e);
        }

        private void textBox_Search_TextChanged(object sender, EventArgs e)
        {
            button1_Click(sender, e);
        }

        private void textBox_Search_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter only moves focus to the search button; filtering has already happened on each
            // keystroke.
            if (e.KeyCode == Keys.Return) button1.Focus();
        }

        private void dataGridView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            button4_Click(sender, e);
        }

        private void textBox_Search_KeyPress(object sender, KeyPressEventArgs e)
        {
            Classes.UsefulMethod.farsiTextBox(e);
        }

        private void AddUserToGroup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                this.Close();
            // KeyPreview is set, so these keys reach the form even while a child control has
            // focus.
            if (e.KeyCode == Keys.F1) Help.ShowHelp(this, Application.StartupPath + "\\Help\\DehyariHelp.chm", "page_44.html");
        }

        private void dataGridView1_Sorted(object sender, EventArgs e)
        {

            // Sorting reorders rows, so the row-number column is rewritten in the new display
            // order.
            foreach (DataGridViewRow dr in dataGridView1.Rows)
            {
                dr.Cells[0].Value = dr.Index + 1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires every event handler; the constructor stores its fields
        /// before calling it.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle alternatingStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddUserToGroup));
            this.groupBox4 = new GroupBox();
            this.label1 = new Label();
            this.button1 = new Button();
            this.textBox_Search = new TextBox();
            this.comboBox_Search = new ComboBox();
            this.pictureBox2 = new PictureBox();
            this.button4 = new Button();
            this.dataGridView1 = new DataGridView();
            this.panel1 = new Panel();
            this.groupBox4.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.button1);
            this.groupBox4.Controls.Add(this.textBox_Search);
            this.groupBox4.Controls.Add(this.comboBox_Search);
            this.groupBox4.Controls.Add(this.pictureBox2);
            this.groupBox4.Controls.Add(this.button4);
            this.groupBox4.Controls.Add(this.dataGridView1);
            this.groupBox4.Location = new Point(12, 9);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.RightToLeft = RightToLeft.Yes;
            this.groupBox4.Size = new Size(534, 483);
            this.groupBox4.TabIndex = 30;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "لیست افراد";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(403, 31);
            this.label1.Name = "label1";
            this.label1.RightToLeft = RightToLeft.Yes;
            this.label1.Size = new Size(103, 14);
            this.label1.TabIndex = 73;
            this.label1.Text = "جستجو بر اساس :";
            // 
            // button1
            // 
            this.button1.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button1.Image = TabStripApp.Properties.Resources.search;
            this.button1.ImageAlign = ContentAlignment.MiddleRight;
            this.button1.Location = new Point(37, 27);
            this.button1.Name = "button1";
            this.button1.RightToLeft = RightToLeft.No;
            this.button1.Size = new Size(83, 22);
            this.button1.TabIndex = 71;
            this.button1.Text = "جستجو";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // textBox_Search
            // 
            this.textBox_Search.Location = new Point(126, 27);
            this.textBox_Search.Name = "textBox_Search";
            this.textBox_Search.Size = new Size(140, 22);
            this.textBox_Search.TabIndex = 70;
            this.textBox_Search.TextChanged += new EventHandler(this.textBox_Search_TextChanged);
            this.textBox_Search.KeyDown += new KeyEventHandler(this.textBox_Search_KeyDown);
            this.textBox_Search.KeyPress += new KeyPressEventHandler(this.textBox_Search_KeyPress);
            // 
            // comboBox_Search
            // 
            this.comboBox_Search.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_Search.FormattingEnabled = true;
            this.comboBox_Search.Items.AddRange(new object[] {
            "همه",
            "نام و نام خانوادگی",
            "شماره همراه",
            "تلفن ثابت",
            "تاریخ تولد"});
            this.comboBox_Search.Location = new Point(272, 27);
            this.comboBox_Search.Name = "comboBox_Search";
            this.comboBox_Search.RightToLeft = RightToLeft.Yes;
            this.comboBox_Search.Size = new Size(121, 22);
            this.comboBox_Search.TabIndex = 69;
            this.comboBox_Search.SelectedIndexChanged += new EventHandler(this.comboBox_Search_SelectedIndexChanged);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = SystemColors.Control;
            this.pictureBox2.Image = TabStripApp.Properties.Resources.untitledz_copy;
            this.pictureBox2.Location = new Point(15, 58);
            this.pictureBox2.Margin = new Padding(3, 4, 3, 4);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(505, 5);
            this.pictureBox2.TabIndex = 72;
            this.pictureBox2.TabStop = false;
            // 
            // button4
            // 
            this.button4.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button4.Image = TabStripApp.Properties.Resources.mini_che;
            this.button4.ImageAlign = ContentAlignment.MiddleLeft;
            this.button4.Location = new Point(13, 453);
            this.button4.Name = "button4";
            this.button4.Size = new Size(92, 23);
            this.button4.TabIndex = 36;
            this.button4.Text = "انتخاب";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new EventHandler(this.button4_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            alternatingStyle.BackColor = Color.LightBlue;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = alternatingStyle;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new Point(10, 71);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(515, 376);
            this.dataGridView1.TabIndex = 25;
            this.dataGridView1.Sorted += new EventHandler(this.dataGridView1_Sorted);
            this.dataGridView1.MouseDoubleClick += new MouseEventHandler(this.dataGridView1_MouseDoubleClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox4);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(558, 500);
            this.panel1.TabIndex = 31;
            // 
            // AddUserToGroup
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.LightSteelBlue;
            this.ClientSize = new Size(558, 500);
            this.Controls.Add(this.panel1);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = DBManagerResource.Icon_png;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "AddUserToGroup";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "انتخاب فرد";
            this.Load += new EventHandler(this.AddUserToGroup_Load);
            this.KeyDown += new KeyEventHandler(this.AddUserToGroup_KeyDown);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}

/*
 * Builds the main window entirely in code, with no designer file. The menu items each create a
 * fresh form and show it modally. On Load, the first active accounting year goes into the static
 * CurrentYear, and the groups are bound to the combo box. Every change of the selected group
 * clears the grid and refills it from UserGroupManager. The grid columns and the row arrays added
 * to them must stay in the same order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TabStripApp.Classes;
using WaterBilling;

namespace TabStripApp
{
    /// <summary>
    /// The main window. It holds the active accounting year and the SMS service client that the
    /// managers read, opens the program's forms from its menu, and shows the members of a contact
    /// group, which AddUserToGroup refills.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>The active accounting year that the managers and forms read.</summary>
        public static AccountingYear CurrentYear;

        /// <summary>
        /// Built when Form1's static fields are first initialised, so the SmsServiceUrl setting is
        /// read only once; a later change to that setting reaches this client only if Url is set
        /// again.
        /// </summary>
        public static SmsService.SmsWebService SMSWebService = new SmsService.SmsWebService { Url = MyAppConfig.SmsServiceUrl() };

        /// <summary>The code the licence gives; the licence cannot be had here, so it stays 0.</summary>
        public static int MajolCode;

        private ComboBox comboBox_Groups = new ComboBox();
        private DataGridView dataGridView_Members = new DataGridView();
        /// <summary>
        /// Replaced as a whole on Load; the combo box is bound to this list.
        /// </summary>
        private List<UserGroup> groups = new List<UserGroup>();

        public Form1()
        {
            Text = "سامانه آب‌بها و حسابداری دهیاری";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(900, 600);

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem accounting = new ToolStripMenuItem("حسابداری");
            // Each click builds a new dialog, so no state carries over from an earlier opening.
            accounting.DropDownItems.Add("کدینگ حساب‌ها", null, (s, e) => new Hesabdari.Acc_Category_Grid().ShowDialog());
            ToolStripMenuItem subscribers = new ToolStripMenuItem("مشترکین");
            subscribers.DropDownItems.Add("ورود سرپرستان خانوار از اکسل", null, (s, e) => new Import_ExcelToTable.ImportExcelToTable().ShowDialog());
            menu.Items.Add(accounting);
            menu.Items.Add(subscribers);
            MainMenuStrip = menu;

            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            TabPage groupPage = new TabPage("گروه‌های پیامک");
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            comboBox_Groups.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_Groups.Width = 250;
            comboBox_Groups.SelectedIndexChanged += comboBox_Groups_SelectedIndexChanged;
            Button btnAdd = new Button { Text = "افزودن عضو به گروه", AutoSize = true };
            btnAdd.Click += btnAdd_Click;
            bar.Controls.Add(new Label { Text = "گروه", AutoSize = true, Margin = new Padding(3, 8, 3, 3) });
            bar.Controls.Add(comboBox_Groups);
            bar.Controls.Add(btnAdd);

            dataGridView_Members.Dock = DockStyle.Fill;
            dataGridView_Members.AllowUserToAddRows = false;
            dataGridView_Members.ReadOnly = true;
            // The hidden ContactId column keeps each contact's id with its row without showing it;
            // the row arrays in comboBox_Groups_SelectedIndexChanged must follow this column
            // order.
            dataGridView_Members.Columns.Add("Row", "ردیف");
            dataGridView_Members.Columns.Add("ContactId", "ContactId");
            dataGridView_Members.Columns["ContactId"].Visible = false;
            dataGridView_Members.Columns.Add("Name", "نام خانوادگی و نام");
            dataGridView_Members.Columns.Add("PhoneNumber", "شماره موبایل");
            dataGridView_Members.Columns.Add("Tel", "تلفن");
            dataGridView_Members.Columns.Add("BrithdayDate", "تاریخ تولد");

            // The Fill control is added before the Top one because WinForms docks later-added
            // controls first; this way the bar (and, below, the menu) takes its strip before the
            // grid or the tabs fill the rest.
            groupPage.Controls.Add(dataGridView_Members);
            groupPage.Controls.Add(bar);
            tabs.TabPages.Add(groupPage);
            Controls.Add(tabs);
            Controls.Add(menu);

            // Data is loaded on Load rather than in the constructor, so the window and its
            // controls exist before the data calls run.
            Load += Form1_Load;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            List<AccountingYear> active = AccountingYearManager.GetActiveAccountingYearsList();
            // A null or empty list leaves CurrentYear as it was, which is null on the first load.
            if (active != null && active.Count > 0)
                CurrentYear = active[0];
            groups = UserGroupManager.GetUserGroups();
            // Binding a non-empty list selects the first group, which runs the selection handler
            // and fills the grid.
            comboBox_Groups.DataSource = groups;
            comboBox_Groups.DisplayMember = "Name";
        }

        private void comboBox_Groups_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The grid is cleared first, so an empty group list or no selection leaves it empty.
            dataGridView_Members.Rows.Clear();
            UserGroup group = comboBox_Groups.SelectedItem as UserGroup;
            if (group == null)
                return;
            // Row numbers start at 1, so a group with three contacts shows rows 1, 2 and 3.
            int i = 1;
            foreach (Contact item in UserGroupManager.GetContactsGroup(group.GroupId))
                dataGridView_Members.Rows.Add(new object[] { i++, item.ContactId, item.Name, item.PhoneNumber, item.Tel, item.BrithdayDate });
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            UserGroup group = comboBox_Groups.SelectedItem as UserGroup;
            // With no groups there is no selection, and the click does nothing.
            if (group == null)
                return;
            // The grid itself is passed, so the dialog can refill it after it adds members.
            new AddUserToGroup(group.GroupId, dataGridView_Members).ShowDialog();
        }
    }
}

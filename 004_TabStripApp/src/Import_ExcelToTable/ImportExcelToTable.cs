/*
 * Loads the sheet named Sheet1 of a chosen Excel workbook through OLE DB and shows it in a
 * read-only grid bound to a DataView. The user can narrow that view by one of four columns, then
 * import the rows on a BackgroundWorker. The worker turns each grid row into a User, passes it to
 * UserManager.AddUser, and collects failure messages that linkLabel1 shows afterwards. Loading
 * sets myDataView, which the search and reset handlers depend on. The export click sets
 * progressStep and locks groupBox1 before starting the worker, and RunWorkerCompleted unlocks it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TabStripApp;
using TabStripApp.Classes;

namespace Import_ExcelToTable
{
    public class ImportExcelToTable : Form
    {
        /// <summary>
        /// DoWork clears this for each row and adds that row's User to it.
        /// </summary>
        private List<User> users = new List<User>();
        /// <summary>
        /// Set for each row in DoWork and passed to UserManager.AddUser after the building try
        /// block.
        /// </summary>
        private User user = null;
        /// <summary>
        /// Gets one message per row that AddUser accepts; nothing in this form clears it.
        /// </summary>
        private List<string> SuccessList = new List<string>();
        /// <summary>
        /// Cleared when DoWork starts and filled with per-row error messages, so linkLabel1 shows
        /// only the latest run.
        /// </summary>
        private List<string> failedListSar = new List<string>();
        private List<string> failedListTakaf = new List<string>();
        /// <summary>
        /// Stays null until a 16-column sheet loads; the search and show-all handlers filter
        /// through it.
        /// </summary>
        DataView myDataView = null;
        OpenFileDialog openFileDialog1 = new OpenFileDialog();
        /// <summary>
        /// Written on the UI thread before RunWorkerAsync and read by DoWork.
        /// </summary>
        float progressStep;

        private Button btnLoadSarparas;
        private Button btnExportToTable;
        private DataGridView dataGridView1;
        private Label label1;
        private Label label3;
        private Label label6;
        private TextBox textBox_Search;
        private ComboBox comboBox_Search;
        private Label label5;
        private Button button1;
        private GroupBox groupBox1;
        private LinkLabel linkLabel3;
        private Label label8;
        private LinkLabel linkLabel1;
        private Telerik.WinControls.UI.RadProgressBar radProgressBar1;
        private BackgroundWorker backgroundWorker1;
        private IContainer components = null;

        public ImportExcelToTable()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Accepts only a sheet with exactly 16 columns, because DoWork reads cells up to index 15.
        /// It renames the first four columns so that RowFilter expressions can name them.
        /// </summary>
        private void btnLoadSarparas_Click(object sender, EventArgs e)
        {
            try
            {
                openFileDialog1.Filter = "Excel Files (.xlsx)|*.xlsx|(.xls)|*.xls";

                DialogResult DR = this.openFileDialog1.ShowDialog();
                if (DR == System.Windows.Forms.DialogResult.OK)
                {
                    // The ACE 12.0 provider with Excel 12.0 properties reads both .xlsx and .xls,
                    // and the first row supplies the column names.
                    string connectString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + this.openFileDialog1.FileName + ";Extended Properties=Excel 12.0;";
                    // Only the sheet named Sheet1 is read; a workbook without it makes Fill throw,
                    // and the catch below reports it and leaves the grid unchanged.
                    string commandString = string.Format("select * from [{0}$]", "Sheet1");
                    System.Data.OleDb.OleDbDataAdapter da = new System.Data.OleDb.OleDbDataAdapter(commandString, connectString);
                    DataSet ds = new DataSet();
                    da.Fill(ds);

                    if (ds.Tables[0].Columns.Count == 16)
                    {
                        DataColumn column = new DataColumn("S_M");
                        // Both Replace calls act on the plain ASCII literal, so each new name is
                        // just that literal.
                        String data = column.ColumnName.Replace('ك', 'ک');
                        data = column.ColumnName.Replace('ئ', 'ی');
                        ds.Tables[0].Columns[3].ColumnName = data.Trim();

                        DataColumn column1 = new DataColumn("FirstName");
                        String data1 = column1.ColumnName.Replace('ك', 'ک');
                        data1 = column1.ColumnName.Replace('ئ', 'ی');
                        ds.Tables[0].Columns[0].ColumnName = data1.Trim();

                        DataColumn column2 = new DataColumn("LastName");
                        String data2 = column2.ColumnName.Replace('ك', 'ک');
                        data2 = column2.ColumnName.Replace('ئ', 'ی');
                        ds.Tables[0].Columns[1].ColumnName = data2.Trim();

                        DataColumn column3 = new DataColumn("S_S");
                        String data3 = column3.ColumnName.Replace('ك', 'ک');
                        data3 = column3.ColumnName.Replace('ئ', 'ی');
                        ds.Tables[0].Columns[2].ColumnName = data3.Trim();


                        // Wrapping the table in a DataView lets RowFilter narrow the grid without
                        // reloading. AllowUserToAddRows is false, so label1 counts only data rows.
                        myDataView = new DataView(ds.Tables[0]);
                        this.dataGridView1.DataSource = myDataView;
                        this.label1.Text = dataGridView1.Rows.Count.ToString();

                        // Header texts are set after binding because the grid creates its columns
                        // from the DataSource.
                        dataGridView1.Columns[0].HeaderText = "نام";
                        dataGridView1.Columns[1].HeaderText = "نام خانوادگی";
                        dataGridView1.Columns[2].HeaderText = "شماره شناسنامه";
                        dataGridView1.Columns[3].HeaderText = "کد ملی";
                    }
                    else
                        ECP.PersianMessageBox.Show("فایل اکسل سرپرستان را انتخاب کنید");
                }
            }
            catch (Exception ex)
            {
                TabStripApp.Classes.LogException.Write(ex.Message);
                ECP.PersianMessageBox.Show("فایل اکسل خوانده نشد: " + ex.Message);
            }
        }

        private void btnExportToTable_Click(object sender, EventArgs e)
        {
            // A click while the import still runs starts nothing.
            if (backgroundWorker1.IsBusy)
                return;
            label8.Text = @"لطفا صبر کنید ...";
            // This is the progress step per row. With 200 rows, progressStep is 0.5, so pBar reaches 100
            // after the last row. With zero rows progressStep is infinity, but the loop never runs, so it is
            // never used.
            progressStep = (float) 100/dataGridView1.RowCount;
            // The grid, its search and loading stay locked while the worker reads the rows.
            groupBox1.Enabled = false;
            backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// Shows failedListSar from the last run in a modal Erroreperveiw window.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Erroreperveiw ep = new Erroreperveiw(failedListSar,
                "لیست سرپرستانی که اطلاعاتشان دارای خطا میباشند در زیر نمایش داده شده است.");
            ep.ShowDialog();
        }

        /// <summary>
        /// The combo index picks the column: 0 is S_M, 1 FirstName, 2 LastName, 3 S_S. Empty text
        /// keeps the previous filter. Text columns match with Like '*text*' and single quotes
        /// doubled, so O'Neil becomes FirstName Like '*O''Neil*'.
        /// </summary>
        private void textBox_Search_TextChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 while nothing is picked, which matches no case and sets no
            // filter.
            int si = comboBox_Search.SelectedIndex;
            try
            {
                switch (si)
                {
                    case 0:
                    {
                        if (!string.IsNullOrEmpty(this.textBox_Search.Text))
                            if (myDataView.Table.Columns[3].DataType == typeof (double))
                                this.myDataView.RowFilter = "S_M =" + this.textBox_Search.Text.Trim();
                            else
                                this.myDataView.RowFilter = "S_M Like '*" + this.textBox_Search.Text.Trim().Replace("'", "''") + "*'";
                        break;
                    }
                    case 1:
                    {
                        if (!string.IsNullOrEmpty(this.textBox_Search.Text))
                            this.myDataView.RowFilter = "FirstName Like '*" + this.textBox_Search.Text.Replace("'", "''") + "*'";
                        break;
                    }
                    case 2:
                    {
                        if (!string.IsNullOrEmpty(this.textBox_Search.Text))
                            this.myDataView.RowFilter = "LastName Like '*" + this.textBox_Search.Text.Replace("'", "''") + "*'";
                        break;
                    }
                    case 3:
                    {
                        if (!string.IsNullOrEmpty(this.textBox_Search.Text))
                            this.myDataView.RowFilter = "S_S =" + this.textBox_Search.Text.Trim();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                TabStripApp.Classes.LogException.Write(ex.Message);
            }

            // This runs outside the try, so the count reflects whichever filter ended up in
            // effect.
            label1.Text = dataGridView1.Rows.Count.ToString();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Before any sheet loads there is no view, so only the count is refreshed.
            if (myDataView != null)
                myDataView.RowFilter = "";
            label1.Text = dataGridView1.Rows.Count.ToString();
        }

        private void ImportExcelToTable_Load(object sender, EventArgs e)
        {
            // An expired state disables only the import; loading and searching still work.
            if (Initialization.IsExpierd)
            {
                btnExportToTable.Enabled = false;
            }
        }

        private void comboBox_Search_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus on as Tab would; InitializeComponent wires this to both the combo
            // and the search box.
            if (e.KeyCode == Keys.Return)
                SendKeys.Send("{Tab}");
        }

        /// <summary>
        /// File.Copy does not overwrite, so an existing target file throws. The catch then ends the
        /// copy there and tells the user, leaving it partial.
        /// </summary>
        private static void CopyDirectory(string sourcePath, string destPath)
        {
            try
            {
                if (!Directory.Exists(destPath))
                {
                    Directory.CreateDirectory(destPath);
                }

                foreach (string file in Directory.GetFiles(sourcePath))
                {
                    string dest = Path.Combine(destPath, Path.GetFileName(file));
                    File.Copy(file, dest);
                }

                foreach (string folder in Directory.GetDirectories(sourcePath))
                {
                    string dest = Path.Combine(destPath, Path.GetFileName(folder));
                    // Each subfolder is copied into a same-named folder under destPath. A failure
                    // inside a subfolder is caught by that nested call, so the parent goes on with
                    // its remaining folders and each failure shows its own message.
                    CopyDirectory(folder, dest);
                }
            }
            catch (Exception ex)
            {
                TabStripApp.Classes.LogException.Write(ex.Message);
                ECP.PersianMessageBox.Show("نمونه فایل اکسل کامل ذخیره نشد: " + ex.Message);
            }
        }

        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The chosen path becomes the destination folder, and the sample tree under
            // StartupPath\ExcelFile\Khanevar is copied into it.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.OverwritePrompt = true;
            sfd.Title = "Save Excel File Dialog";
            sfd.FileName = "Excel File Khanevar";

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                CopyDirectory(Application.StartupPath + @"\ExcelFile\Khanevar", sfd.FileName);
            }
        }

        private void ImportExcelToTable_KeyDown(object sender, KeyEventArgs e)
        {
            // These keys reach the form even when a child control has focus, because KeyPreview is
            // true.
            if (e.KeyCode == Keys.Escape)
                this.Close();
            if (e.KeyCode == Keys.F1)
                Help.ShowHelp(this, Application.StartupPath + "\\Help\\DehyariHelp.chm", "page_278.html");
        }

        /// <summary>
        /// Walks the grid rows on the worker thread. For each row it checks the cell-3 code, reads
        /// the date, gender flag and cell-12 flag, builds a User and sends it to
        /// UserManager.AddUser, recording each outcome in SuccessList or failedListSar.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            failedListSar.Clear();
            failedListTakaf.Clear();
            bool gender;
            string dateValue = "1300/01/01";
            string name = "", lastname = "", shomareShenasname = "", shomareMeli, phon = "", adresse, ecklas;
            string taarikhTavalod;
            string jensiat, eAdress, Dehestan;
            bool IsHoghoghi;
            string OrganName = "";

            // Refuses the whole import when the limit is not above existing persons plus grid
            // rows. For example, a limit of 500 with 450 stored and 50 rows gives 500 <= 500, so
            // nothing is added.
            if (Initialization.FamilyCounter <= UserManager.GetPersonsCount() + dataGridView1.Rows.Count)
            {
                System.Windows.Forms.MessageBox.Show("  تعداد افراد محل بيشتر از حد مجاز است و قادر به افزودن افراد جديد نخواهيد بود\nجهت در يافت نرم افزار متناسب ، با شركت نمونه تماس حاصل فرماييد.");
                return;
            }
            float pBar = 0.0f;
            // The grid is bound to the filtered view, so with a search active only the rows shown
            // are imported.
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                name = "";
                lastname = "";
                // An empty Excel cell arrives as DBNull, whose ToString gives "", so blank cells
                // become empty strings.
                shomareMeli = dataGridView1.Rows[i].Cells[3].Value.ToString();
                shomareShenasname = dataGridView1.Rows[i].Cells[2].Value.ToString();
                phon = dataGridView1.Rows[i].Cells[4].Value.ToString();
                jensiat = dataGridView1.Rows[i].Cells[8].Value.ToString();
                eAdress = dataGridView1.Rows[i].Cells[9].Value.ToString();
                Dehestan = dataGridView1.Rows[i].Cells[11].Value.ToString();
                taarikhTavalod = dataGridView1.Rows[i].Cells[10].Value.ToString();
                ecklas = dataGridView1.Rows[i].Cells[12].Value.ToString();

                // A code shorter than 10 characters, such as "12345", is listed using cells 0 and
                // 1 and the row is skipped. The continue also skips the progress step, so the bar
                // lags until RunWorkerCompleted sets 100.
                if (shomareMeli == "" || shomareMeli.Length < 10)
                {
                    failedListSar.Add("کد ملی " + dataGridView1.Rows[i].Cells[0].Value.ToString() + " " +
                                      dataGridView1.Rows[i].Cells[1].Value.ToString() + " خالی یااشتباه می باشد ");

                    continue;
                }
                try
                {
                    // An exception here ends the whole run, not just this row; rows already added
                    // stay added.
                    dateValue = dataGridView1.Rows[i].Cells[6].Value.ToString();
                    if (dateValue == "")
                        dateValue = "1300/01/01";
                }
                catch
                {
                    ECP.PersianMessageBox.Show("تاریخ تولد فرد با شماره ملی" + shomareMeli + " را درست وارد کنید، مانند : 1392/01/08");
                    return;
                }
                // Only "زن", "0" or "FALSE" give false; anything else, including an empty cell or
                // "1", gives true.
                if (dataGridView1.Rows[i].Cells[7].Value.ToString() == "زن" || dataGridView1.Rows[i].Cells[7].Value.ToString() == "0" || dataGridView1.Rows[i].Cells[7].Value.ToString() == "FALSE")
                    gender = false;
                else
                    gender = true;
                users.Clear();

                // Only "0", "false" or "FALSE" count as not set. An empty cell gives true, so
                // columns 13 to 15 are then read into the User.
                if (dataGridView1.Rows[i].Cells[12].Value.ToString() == "0" || dataGridView1.Rows[i].Cells[12].Value.ToString() == "false" || dataGridView1.Rows[i].Cells[12].Value.ToString() == "FALSE")
                    IsHoghoghi = false;
                else
                    IsHoghoghi = true;
                try
                {
                    // Arabic yeh and kaf are replaced with their Persian forms in the name, last
                    // name and address.
                    name = dataGridView1.Rows[i].Cells[0].Value.ToString().Replace('ي', 'ی');
                    name = name.Replace('ك', 'ک');
                    lastname = dataGridView1.Rows[i].Cells[1].Value.ToString().Replace('ي', 'ی');
                    lastname = lastname.Replace('ك', 'ک');
                    adresse = dataGridView1.Rows[i].Cells[5].Value.ToString().Replace('ي', 'ی');
                    adresse = adresse.Replace('ك', 'ک');
                    user = new User(shomareMeli, name, lastname, shomareShenasname, phon, "", adresse, dateValue, gender,
                        jensiat, eAdress, Dehestan, ecklas, taarikhTavalod, "");

                    // When Form1.MajolCode is 15, a row flagged this way stops the whole run with
                    // a message, and earlier rows stay added.
                    if (((IsHoghoghi == true) && (Form1.MajolCode != 15)))
                    {
                        OrganName = dataGridView1.Rows[i].Cells[13].Value.ToString().Replace('ي', 'ی');
                        OrganName = OrganName.Replace('ك', 'ک');
                        user.IsHoghoghi = true;
                        user.OrganName = OrganName;
                        user.CodeMelisazman = dataGridView1.Rows[i].Cells[14].Value.ToString();
                        user.ShenaseEghtesadi = dataGridView1.Rows[i].Cells[15].Value.ToString();
                    }
                    else if(((IsHoghoghi == true) && (Form1.MajolCode== 15)))
                    {
                        MessageBox.Show("شما مجاز به ثبت کاربران حقوقی نیستید");
                        return;
                    }
                    else
                    {
                        user.IsHoghoghi = false;
                        user.OrganName = "";
                        user.CodeMelisazman = "";
                        user.ShenaseEghtesadi = "";
                    }
                    users.Add(user);
                }
                catch
                {
                    failedListSar.Add("در ثبت فرد با کد ملی " + shomareMeli + " خطایی رخ داده است ");
                }

                // A result above 0 means added, -2 means the code already exists, and any other
                // value is reported as invalid data.
                int result = UserManager.AddUser(user);
                if (result > 0)
                {
                    SuccessList.Add("فرد با کد ملی  " + shomareMeli + " ثبت شد");
                }
                else
                    if (result == -2)
                    {
                        failedListSar.Add("فردی با شماره ملی " + shomareMeli + " قبلا ثبت شده است");
                    }
                    else
                    {
                        failedListSar.Add("اطلاعات فرد با کد ملی " + shomareMeli + " صحیح نمی باشد ");
                    }

                // The summary message appears only when the last row reaches this point, with the
                // count of failures so far.
                if (i == dataGridView1.Rows.Count - 1)
                    ECP.PersianMessageBox.Show(" افراد با " + failedListSar.Count + "خطا ثبت شدند");
                // The sum is a float and Convert.ToInt16 rounds it. With 3 rows the step is 33.33,
                // so the reports are 33, 67 and 100.
                pBar += progressStep;
                int pr = Convert.ToInt16(pBar);
                this.backgroundWorker1.ReportProgress(pr);
            }
        }

        /// <summary>
        /// Runs on the UI thread, so setting the Telerik bar here needs no marshalling.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.radProgressBar1.Value1 = e.ProgressPercentage;
            this.radProgressBar1.Value2 = e.ProgressPercentage;
        }

        /// <summary>
        /// e.Error holds an exception that DoWork did not catch, such as a failure reading a cell.
        /// In both branches the wait label clears and groupBox1 unlocks.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The bar is forced to 100 even when DoWork returned early, but not when it failed.
            if (e.Error != null)
            {
                TabStripApp.Classes.LogException.Write(e.Error.Message);
                ECP.PersianMessageBox.Show("در ثبت افراد خطایی رخ داده است");
            }
            else
            {
                this.radProgressBar1.Value1 = 100;
                this.radProgressBar1.Value2 = 100;
            }
            label8.Text = "";
            groupBox1.Enabled = true;
        }

        /// <summary>
        /// Disposes the container holding designer components, then the form's controls through the
        /// base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The combo items follow the order of the switch cases in the search handler. groupBox1
        /// holds the grid, search and load controls, so disabling it locks them all.
        /// WorkerReportsProgress is true, which ReportProgress in DoWork needs, and KeyPreview is
        /// true so the form's KeyDown handler receives keys.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportExcelToTable));
            this.btnLoadSarparas = new Button();
            this.btnExportToTable = new Button();
            this.dataGridView1 = new DataGridView();
            this.label1 = new Label();
            this.label3 = new Label();
            this.label6 = new Label();
            this.textBox_Search = new TextBox();
            this.comboBox_Search = new ComboBox();
            this.label5 = new Label();
            this.button1 = new Button();
            this.groupBox1 = new GroupBox();
            this.linkLabel1 = new LinkLabel();
            this.linkLabel3 = new LinkLabel();
            this.label8 = new Label();
            this.radProgressBar1 = new Telerik.WinControls.UI.RadProgressBar();
            this.backgroundWorker1 = new BackgroundWorker();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.radProgressBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnLoadSarparas
            // 
            this.btnLoadSarparas.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnLoadSarparas.Location = new Point(627, 21);
            this.btnLoadSarparas.Name = "btnLoadSarparas";
            this.btnLoadSarparas.Size = new Size(234, 23);
            this.btnLoadSarparas.TabIndex = 0;
            this.btnLoadSarparas.Text = "بارگذاری فایل اکسل افراد";
            this.btnLoadSarparas.UseVisualStyleBackColor = true;
            this.btnLoadSarparas.Click += new EventHandler(this.btnLoadSarparas_Click);
            // 
            // btnExportToTable
            // 
            this.btnExportToTable.Image = TabStripApp.Properties.Resources.addpic;
            this.btnExportToTable.ImageAlign = ContentAlignment.MiddleRight;
            this.btnExportToTable.Location = new Point(12, 345);
            this.btnExportToTable.Name = "btnExportToTable";
            this.btnExportToTable.Size = new Size(154, 23);
            this.btnExportToTable.TabIndex = 2;
            this.btnExportToTable.Text = "ثبت در پایگاه داده";
            this.btnExportToTable.UseVisualStyleBackColor = true;
            this.btnExportToTable.Click += new EventHandler(this.btnExportToTable_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridView1.BackgroundColor = Color.DarkGray;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new Point(13, 52);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RightToLeft = RightToLeft.Yes;
            this.dataGridView1.Size = new Size(863, 194);
            this.dataGridView1.TabIndex = 2;
            this.dataGridView1.TabStop = false;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("B Nazanin", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = Color.Blue;
            this.label1.Location = new Point(686, 250);
            this.label1.Name = "label1";
            this.label1.RightToLeft = RightToLeft.Yes;
            this.label1.Size = new Size(18, 24);
            this.label1.TabIndex = 5;
            this.label1.Text = "0";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(747, 255);
            this.label3.Name = "label3";
            this.label3.RightToLeft = RightToLeft.Yes;
            this.label3.Size = new Size(61, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "تعداد افراد :";
            // 
            // label6
            // 
            this.label6.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label6.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = Color.SeaGreen;
            this.label6.Location = new Point(25, 9);
            this.label6.Name = "label6";
            this.label6.RightToLeft = RightToLeft.Yes;
            this.label6.Size = new Size(863, 35);
            this.label6.TabIndex = 12;
            this.label6.Text = resources.GetString("label6.Text");
            // 
            // textBox_Search
            // 
            this.textBox_Search.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.textBox_Search.Location = new Point(261, 23);
            this.textBox_Search.Margin = new Padding(3, 4, 3, 4);
            this.textBox_Search.Name = "textBox_Search";
            this.textBox_Search.RightToLeft = RightToLeft.Yes;
            this.textBox_Search.Size = new Size(139, 21);
            this.textBox_Search.TabIndex = 2;
            this.textBox_Search.TextChanged += new EventHandler(this.textBox_Search_TextChanged);
            this.textBox_Search.KeyDown += new KeyEventHandler(this.comboBox_Search_KeyDown);
            // 
            // comboBox_Search
            // 
            this.comboBox_Search.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.comboBox_Search.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_Search.FormattingEnabled = true;
            this.comboBox_Search.Items.AddRange(new object[] {
                "شماره ملی",
                "نام",
                "نام خانوادگی",
                "شماره شناسنامه"});
            this.comboBox_Search.Location = new Point(406, 23);
            this.comboBox_Search.Name = "comboBox_Search";
            this.comboBox_Search.RightToLeft = RightToLeft.Yes;
            this.comboBox_Search.Size = new Size(107, 21);
            this.comboBox_Search.TabIndex = 1;
            this.comboBox_Search.KeyDown += new KeyEventHandler(this.comboBox_Search_KeyDown);
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label5.AutoSize = true;
            this.label5.Location = new Point(519, 26);
            this.label5.Name = "label5";
            this.label5.RightToLeft = RightToLeft.Yes;
            this.label5.Size = new Size(93, 13);
            this.label5.TabIndex = 21;
            this.label5.Text = "جستجو بر اساس :";
            // 
            // button1
            // 
            this.button1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button1.Location = new Point(154, 21);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 23);
            this.button1.TabIndex = 26;
            this.button1.TabStop = false;
            this.button1.Text = "نمایش همه";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.textBox_Search);
            this.groupBox1.Controls.Add(this.btnLoadSarparas);
            this.groupBox1.Controls.Add(this.linkLabel1);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.comboBox_Search);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.dataGridView1);
            this.groupBox1.Location = new Point(12, 62);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.RightToLeft = RightToLeft.Yes;
            this.groupBox1.Size = new Size(891, 279);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "سرپرستان خانوار";
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.LinkColor = Color.Red;
            this.linkLabel1.Location = new Point(503, 255);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new Size(82, 13);
            this.linkLabel1.TabIndex = 13;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "نمایش خطا افراد";
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // linkLabel3
            // 
            this.linkLabel3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.linkLabel3.AutoSize = true;
            this.linkLabel3.Location = new Point(740, 45);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.RightToLeft = RightToLeft.Yes;
            this.linkLabel3.Size = new Size(117, 13);
            this.linkLabel3.TabIndex = 31;
            this.linkLabel3.TabStop = true;
            this.linkLabel3.Text = "دریافت نمونه فایل اکسل";
            this.linkLabel3.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked);
            // 
            // label8
            // 
            this.label8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label8.AutoSize = true;
            this.label8.Font = new Font("B Nazanin", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label8.ForeColor = Color.Green;
            this.label8.Location = new Point(279, 357);
            this.label8.Name = "label8";
            this.label8.RightToLeft = RightToLeft.Yes;
            this.label8.Size = new Size(0, 26);
            this.label8.TabIndex = 67;
            this.label8.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // radProgressBar1
            // 
            this.radProgressBar1.Location = new Point(12, 383);
            this.radProgressBar1.Name = "radProgressBar1";
            this.radProgressBar1.ShowProgressIndicators = true;
            this.radProgressBar1.Size = new Size(895, 15);
            this.radProgressBar1.TabIndex = 68;
            this.radProgressBar1.Text = "0 %";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // ImportExcelToTable
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.AliceBlue;
            this.ClientSize = new Size(919, 406);
            this.Controls.Add(this.radProgressBar1);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.linkLabel3);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnExportToTable);
            this.Controls.Add(this.groupBox1);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = TabStripApp.DBManagerResource.Icon_png;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MaximumSize = new Size(935, 445);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(935, 445);
            this.Name = "ImportExcelToTable";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ورود اطلاعات افراد از فایل اکسل";
            this.Load += new EventHandler(this.ImportExcelToTable_Load);
            this.KeyDown += new KeyEventHandler(this.ImportExcelToTable_KeyDown);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.radProgressBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

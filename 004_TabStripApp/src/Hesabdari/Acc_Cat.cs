/*
 * A dialog that adds or edits two levels of accounting categories: main categories, each with a
 * nature of expense (هزینه) or income (درآمد), and subcategories that each belong to a main
 * category. The `mode` passed to a constructor chooses which of four hidden, overlapping panels is
 * shown: 1 adds a main category, 2 adds a subcategory, 3 edits a main category and 4 edits a
 * subcategory, with modes 3 and 4 prefilled from a grid row. Pressing the panel's button checks
 * the fields, then calls `Acc_MainCategoryManager` or `Acc_SubCategoryManager`, and the form
 * closes only when that call returns true. The picker buttons open `Acc_Category_Select_Grid` and
 * store the chosen parent ID in `selecteMainCategoryID`, which the subcategory handlers pass on as
 * the parent. Exceptions are caught in each handler and shown with `PersianMessageBox`.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ECP;
using TabStripApp.Classes;
using TabStripApp.Properties;


namespace TabStripApp.Hesabdari
{
    public class Acc_Cat : Form
    {
       
        string selecteSubCategoryID;
        /// <summary>
        /// Parent main category ID used by `AddSub1_Click` and `EditSub2_Click`. It is set from the
        /// grid row in mode 4 and overwritten by either picker button.
        /// </summary>
        string selecteMainCategoryID;
        string selecteSubCategorytxt;
        string selecteMainCategorytxt;
        TextBox textboxCodeCat1;
        TextBox textboxNameCat1;
        Button buttonAddCat1;
        Label label2;
        Label label1;
        Label labcodecat1;
        Label label5;
        Label label3;
        Label label4;
        TextBox textBoxCodeSub1;
        TextBox textBoxNameSub1;
        Button AddSub1;
        Panel panel1;
        Panel panel2;
        Panel panel3;
        Label label6;
        TextBox textboxNameCat2;
        Button EditCat2;
        Panel panel4;
        Button EditSub2;
        Label label10;
        TextBox textBoxNameSub2;
        Label labcodecat2;
        Label label12;
        Button selectCategory2;
        RadioButton radioCat1incom;
        RadioButton radioCat1exp;
        Label label8;
        RadioButton radioCat2incom;
        RadioButton radioCat2exp;
        Label label9;
        Label lableCodeCat2;
        Button selectCategory;
        Label lableCodeSub2;
        /// <summary>
        /// Stays -1 until a constructor sets it. Only the values 1 to 4 unhide a panel, so any
        /// other value leaves the form empty.
        /// </summary>
        private int mode = -1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor for the edit modes. Mode 3 reads the `ParentName`, `ParentID` and `Nature`
        /// cells, and mode 4 reads `ChildName`, `ChildID`, `ParentName` and `ParentID`. A missing
        /// column or null cell throws; the catch shows the message and leaves the form partly
        /// filled.
        /// </summary>
        public Acc_Cat(int mode, DataGridViewRow dgr)
        {
            InitializeComponent();
            try
            {
                this.mode = mode;
                if (mode == 3)
                {
                    this.Text = "ویرایش معین(دسته)";
                    panel3.Visible = true;
                    textboxNameCat2.Text = dgr.Cells["ParentName"].Value.ToString();
                    // `lableCodeCat2` is invisible and only carries the ID that `EditCat2_Click`
                    // uses as the update key.
                    lableCodeCat2.Text = dgr.Cells["ParentID"].Value.ToString();
                    // Only an exact match with this text selects the expense radio; any other
                    // value selects income.
                    if (dgr.Cells["Nature"].Value.ToString() == "هزینه")
                    {
                        radioCat2exp.Checked = true;
                    }
                    else
                    {
                        radioCat2incom.Checked = true;
                    }
                }

                if (mode == 4)
                {
                    this.Text = "ویرایش تفضیلی(زیردسته)";
                    panel4.Visible = true;
                    textBoxNameSub2.Text = dgr.Cells["ChildName"].Value.ToString();
                    lableCodeSub2.Text = dgr.Cells["ChildID"].Value.ToString();
                    labcodecat2.Text = dgr.Cells["ParentName"].Value.ToString();
                    // Seeds the parent ID so the subcategory can be saved without opening the
                    // picker again.
                    selecteMainCategoryID = dgr.Cells["ParentID"].Value.ToString();
                }
            }
            catch (Exception ex)
            {
                PersianMessageBox.Show(ex.Message, "خطا");
            }

        }

        /// <summary>
        /// Constructor for the add modes; it has no grid row to read, so it has no try block.
        /// </summary>
        public Acc_Cat(int mode)
        {
            InitializeComponent();
            this.mode = mode;
            if (mode == 1)
            {
                this.Text = "افزودن معین (دسته)";
                panel1.Visible = true;
            }

            if (mode == 2)
            {
                this.Text = "افزودن تفضیلی (زیردسته)";
                panel2.Visible = true;
            }
        }

        private void selectCategory_Click(object sender, EventArgs e)
        {
            try
            {
                // `ShowDialog` blocks until the picker closes, so the properties read below hold
                // the user's choice.
                Acc_Category_Select_Grid acc = new Acc_Category_Select_Grid(3, true);
                acc.ShowDialog();
                // The picker returns this prompt text when nothing was chosen. Mapping it to an
                // empty string makes the empty-label check in `AddSub1_Click` refuse the save. The
                // ID and text on the next lines are copied either way.
                labcodecat1.Text = acc.selecteCategory != "کدینگ راانتخاب کنید" ? acc.selecteCategory : "";

                selecteMainCategoryID = acc.selecteMainCategoryID;
                selecteMainCategorytxt = acc.selecteMainCategorytxt;
                // Forms shown with `ShowDialog` are not disposed on close, so the picker is
                // disposed here after its values have been read.
                acc.Dispose();

            }
            catch (Exception ex)
            {
                PersianMessageBox.Show(ex.Message, "خطا");
            }
        }

        private void buttonAddCat1_Click(object sender, EventArgs e)
        {
            try
            {
                // Checks run in order: title, code, nature, then hyphen. The first failure shows a
                // message and returns, focusing the field where one applies.
                if (textboxNameCat1.Text == "")
                {
                    PersianMessageBox.Show("عنوان را وارد کنبد .", "اخطار");
                    textboxNameCat1.Focus();
                    return;
                }
                if (textboxCodeCat1.Text == "")
                {
                    PersianMessageBox.Show("کد را وارد کنبد .", "اخطار");
                    textboxCodeCat1.Focus();
                    return;
                }
                if (!radioCat1exp.Checked && !radioCat1incom.Checked)
                {
                    PersianMessageBox.Show("ماهیت را انتخاب کنبد .", "اخطار");
                    return;
                }
                // A title containing '-' anywhere, such as "A-B", is refused.
                if (textboxNameCat1.Text.Contains('-'))
                {
                    PersianMessageBox.Show("از - نمیتوانید در عنوان استفاده کنید .", "اخطار");
                    return;
                }

                DataView dt;
                // Loads every main category and counts rows whose `Id` text equals the typed code
                // exactly, with a case-sensitive comparison and no trimming. For example, "101" is
                // blocked when "101" exists, but " 101" is not.
                dt = Acc_MainCategoryManager.SelectAllAcc_MainCategory();
                if (dt.OfType<DataRowView>().Count((drv) => string.Equals(textboxCodeCat1.Text, drv["Id"].ToString())) > 0)
                {
                    PersianMessageBox.Show("این کد در دسته معین وجود دارد", "خطا");
                    return;
                }

                // The expense radio gives `هزینه`, otherwise `درآمد`. The earlier check guarantees
                // that one radio is checked.
                Acc_MainCategory main = new Acc_MainCategory(textboxCodeCat1.Text, textboxNameCat1.Text, radioCat1exp.Checked ? Acc_MainCategory.NatureCategory.هزینه : Acc_MainCategory.NatureCategory.درآمد);
                // When the insert returns false, no message is shown and the form stays open.
                if (Acc_MainCategoryManager.InsertAcc_MainCategorys(main))
                {
                    PersianMessageBox.Show("دسته جدید انجام شد", "");
                    Close();
                }
            }
            catch (Exception ex)
            {
                PersianMessageBox.Show(ex.Message, "خطا");
            }
        }

        private void EditCat2_Click(object sender, EventArgs e)
        {
            try
            {
                if (textboxNameCat2.Text == "")
                {
                    PersianMessageBox.Show("عنوان را وارد کنبد .", "اخطار");
                    textboxNameCat2.Focus();
                    return;
                }

                if (!radioCat2exp.Checked && !radioCat2incom.Checked)
                {
                    PersianMessageBox.Show("ماهیت را انتخاب کنبد .", "اخطار");
                    return;
                }
                if (textboxNameCat2.Text.Contains('-'))
                {
                    PersianMessageBox.Show("از - نمیتوانید در عنوان استفاده کنید .", "اخطار");
                    return;
                }
                // The code cannot be edited here, so there is no uniqueness check. Only the title
                // and nature change, keyed by the hidden code label.
                if (Acc_MainCategoryManager.UpdateAcc_MainCategorys(lableCodeCat2.Text, textboxNameCat2.Text, radioCat2exp.Checked ? Acc_MainCategory.NatureCategory.هزینه : Acc_MainCategory.NatureCategory.درآمد))
                {
                    PersianMessageBox.Show("ویرایش دسته انجام شد", "");
                    Close();
                }
            }
            catch (Exception ex)
            {
                PersianMessageBox.Show(ex.Message, "خطا");
            }

        }

        private void AddSub1_Click(object sender, EventArgs e)
        {
            try
            {
                if (textBoxNameSub1.Text == "")
                {
                    PersianMessageBox.Show("عنوان را وارد کنبد .", "اخطار");
                    textBoxNameSub1.Focus();
                    return;
                }
                if (textBoxCodeSub1.Text == "")
                {
                    PersianMessageBox.Show("کد را وارد کنبد .", "اخطار");
                    textBoxCodeSub1.Focus();
                    return;
                }
                // `labcodecat1` is filled only by the picker, so this requires a parent to have
                // been picked.
                if (labcodecat1.Text == "")
                {
                    PersianMessageBox.Show("دسته معین را انتخاب کنید", "اخطار");
                    selectCategory.Focus();
                    return;
                }
                if (textBoxNameSub1.Text.Contains('-'))
                {
                    PersianMessageBox.Show("از - نمیتوانید در عنوان استفاده کنید .", "اخطار");
                    return;
                }

                DataView dt;
                // The code must be unique among all subcategories, not only within the chosen
                // parent.
                dt = Acc_SubCategoryManager.SelectAllAcc_SubCategorsJust();
                if (dt.OfType<DataRowView>().Count((drv) => string.Equals(textBoxCodeSub1.Text, drv["Id"].ToString())) > 0)
                {
                    PersianMessageBox.Show("این کد در زیردسته های تفضیلی وجود دارد", "خطا");
                    return;
                }

                // The parent comes from `selecteMainCategoryID`, set by `selectCategory_Click`.
                Acc_SubCategory sub = new Acc_SubCategory(textBoxCodeSub1.Text, textBoxNameSub1.Text, selecteMainCategoryID);
                if (Acc_SubCategoryManager.InsertAcc_SubCategorys(sub))
                {
                    PersianMessageBox.Show("زیردسته جدید انجام شد", "");
                    Close();
                }
            }
            catch (Exception ex)
            {
                PersianMessageBox.Show(ex.Message, "خطا");
            }
        }

        private void selectCategory2_Click(object sender, EventArgs e)
        {
            try
            {
                Acc_Category_Select_Grid acc = new Acc_Category_Select_Grid(3, true);
                acc.ShowDialog();
                // Works the same way as `selectCategory_Click`, but shows the name in the edit
                // panel's label. Picking here can move the subcategory under another parent.
                labcodecat2.Text = acc.selecteCategory != "کدینگ راانتخاب کنید" ? acc.selecteCategory : "";
                selecteMainCategoryID = acc.selecteMainCategoryID;
                selecteMainCategorytxt = acc.selecteMainCategorytxt;
                acc.Dispose();
            }
            catch (Exception ex)
            {
                PersianMessageBox.Show(ex.Message, "خطا");
            }
        }

        private void EditSub2_Click(object sender, EventArgs e)
        {
            try
            {
                if (textBoxNameSub2.Text == "")
                {
                    PersianMessageBox.Show("عنوان را وارد کنبد .", "اخطار");
                    textBoxNameSub2.Focus();
                    return;
                }
                // Compared only with the empty string. In mode 4 the value starts as the row's
                // `ParentID`.
                if (selecteMainCategoryID == "")
                {
                    PersianMessageBox.Show("دسته معین را انتخاب کنید", "اخطار");
                    selectCategory2.Focus();
                    return;
                }
                if (textBoxNameSub2.Text.Contains('-'))
                {
                    PersianMessageBox.Show("از - نمیتوانید در عنوان استفاده کنید .", "اخطار");
                    return;
                }

                // Keyed by the hidden `lableCodeSub2` text. The title and the parent ID are both
                // written.
                if (Acc_SubCategoryManager.UpdateAcc_SubCategors(lableCodeSub2.Text, textBoxNameSub2.Text, selecteMainCategoryID))
                {
                    PersianMessageBox.Show("ویرایش زیردسته انجام شد", "");
                    Close();
                }
            }
            catch (Exception ex)
            {
                PersianMessageBox.Show(ex.Message, "خطا");
            }
        }

        /// <summary>
        /// Shared `KeyDown` handler for the text boxes and the `selectCategory` button. Enter sends
        /// a Tab keystroke, which moves focus to the next control in tab order.
        /// </summary>
        private void textboxCodeCat1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                SendKeys.Send("{Tab}");
        }

        /// <summary>
        /// `base.Dispose` also releases the child controls added to `Controls`.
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
        /// Builds all four panels with `Visible` set to false at nearly the same position, so only
        /// the one the constructor unhides appears. Layout is suspended while the controls are
        /// added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new Label();
            this.label1 = new Label();
            this.textboxCodeCat1 = new TextBox();
            this.textboxNameCat1 = new TextBox();
            this.buttonAddCat1 = new Button();
            this.labcodecat1 = new Label();
            this.label5 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.textBoxCodeSub1 = new TextBox();
            this.textBoxNameSub1 = new TextBox();
            this.AddSub1 = new Button();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.panel3 = new Panel();
            this.label6 = new Label();
            this.textboxNameCat2 = new TextBox();
            this.EditCat2 = new Button();
            this.panel4 = new Panel();
            this.EditSub2 = new Button();
            this.label10 = new Label();
            this.textBoxNameSub2 = new TextBox();
            this.labcodecat2 = new Label();
            this.label12 = new Label();
            this.selectCategory2 = new Button();
            this.label8 = new Label();
            this.radioCat1exp = new RadioButton();
            this.radioCat1incom = new RadioButton();
            this.radioCat2incom = new RadioButton();
            this.radioCat2exp = new RadioButton();
            this.label9 = new Label();
            this.lableCodeCat2 = new Label();
            this.selectCategory = new Button();
            this.lableCodeSub2 = new Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(498, 77);
            this.label2.Name = "label2";
            this.label2.Size = new Size(42, 14);
            this.label2.TabIndex = 5;
            this.label2.Text = "عنوان :";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(498, 42);
            this.label1.Name = "label1";
            this.label1.Size = new Size(100, 14);
            this.label1.TabIndex = 5;
            this.label1.Text = "کد معین (دسته) :";
            // 
            // textboxCodeCat1
            // 
            this.textboxCodeCat1.Location = new Point(281, 39);
            this.textboxCodeCat1.Name = "textboxCodeCat1";
            this.textboxCodeCat1.Size = new Size(206, 22);
            this.textboxCodeCat1.TabIndex = 14;
            this.textboxCodeCat1.KeyDown += new KeyEventHandler(this.textboxCodeCat1_KeyDown);
            // 
            // textboxNameCat1
            // 
            this.textboxNameCat1.Location = new Point(10, 74);
            this.textboxNameCat1.Name = "textboxNameCat1";
            this.textboxNameCat1.RightToLeft = RightToLeft.Yes;
            this.textboxNameCat1.Size = new Size(477, 22);
            this.textboxNameCat1.TabIndex = 15;
            this.textboxNameCat1.KeyDown += new KeyEventHandler(this.textboxCodeCat1_KeyDown);
            // 
            // buttonAddCat1
            // 
            this.buttonAddCat1.Image = Resources.mini_che1;
            this.buttonAddCat1.ImageAlign = ContentAlignment.MiddleRight;
            this.buttonAddCat1.Location = new Point(10, 106);
            this.buttonAddCat1.Name = "buttonAddCat1";
            this.buttonAddCat1.RightToLeft = RightToLeft.No;
            this.buttonAddCat1.Size = new Size(115, 25);
            this.buttonAddCat1.TabIndex = 16;
            this.buttonAddCat1.Text = "افزودن";
            this.buttonAddCat1.UseVisualStyleBackColor = true;
            this.buttonAddCat1.Click += new EventHandler(this.buttonAddCat1_Click);
            // 
            // labcodecat1
            // 
            this.labcodecat1.Font = new Font("Tahoma", 8F);
            this.labcodecat1.Location = new Point(11, 25);
            this.labcodecat1.Name = "labcodecat1";
            this.labcodecat1.RightToLeft = RightToLeft.Yes;
            this.labcodecat1.Size = new Size(370, 19);
            this.labcodecat1.TabIndex = 11;
            this.labcodecat1.Text = "";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(534, 26);
            this.label5.Name = "label5";
            this.label5.Size = new Size(79, 14);
            this.label5.TabIndex = 11;
            this.label5.Text = "معین (دسته):";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(536, 89);
            this.label3.Name = "label3";
            this.label3.Size = new Size(42, 14);
            this.label3.TabIndex = 9;
            this.label3.Text = "عنوان :";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(533, 59);
            this.label4.Name = "label4";
            this.label4.Size = new Size(125, 14);
            this.label4.TabIndex = 10;
            this.label4.Text = "کد تفضیلی (زیردسته) :";
            // 
            // textBoxCodeSub1
            // 
            this.textBoxCodeSub1.Location = new Point(388, 56);
            this.textBoxCodeSub1.Name = "textBoxCodeSub1";
            this.textBoxCodeSub1.Size = new Size(135, 22);
            this.textBoxCodeSub1.TabIndex = 9;
            this.textBoxCodeSub1.KeyDown += new KeyEventHandler(this.textboxCodeCat1_KeyDown);
            // 
            // textBoxNameSub1
            // 
            this.textBoxNameSub1.Location = new Point(11, 86);
            this.textBoxNameSub1.Name = "textBoxNameSub1";
            this.textBoxNameSub1.RightToLeft = RightToLeft.Yes;
            this.textBoxNameSub1.Size = new Size(512, 22);
            this.textBoxNameSub1.TabIndex = 10;
            this.textBoxNameSub1.KeyDown += new KeyEventHandler(this.textboxCodeCat1_KeyDown);
            // 
            // AddSub1
            // 
            this.AddSub1.Image = Resources.mini_che1;
            this.AddSub1.ImageAlign = ContentAlignment.MiddleRight;
            this.AddSub1.Location = new Point(11, 121);
            this.AddSub1.Name = "AddSub1";
            this.AddSub1.RightToLeft = RightToLeft.No;
            this.AddSub1.Size = new Size(115, 25);
            this.AddSub1.TabIndex = 11;
            this.AddSub1.Text = "افزودن";
            this.AddSub1.UseVisualStyleBackColor = true;
            this.AddSub1.Click += new EventHandler(this.AddSub1_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioCat1incom);
            this.panel1.Controls.Add(this.radioCat1exp);
            this.panel1.Controls.Add(this.buttonAddCat1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.textboxCodeCat1);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.textboxNameCat1);
            this.panel1.Location = new Point(49, 21);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(613, 134);
            this.panel1.TabIndex = 1;
            this.panel1.Visible = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.labcodecat1);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.textBoxCodeSub1);
            this.panel2.Controls.Add(this.textBoxNameSub1);
            this.panel2.Controls.Add(this.selectCategory);
            this.panel2.Controls.Add(this.AddSub1);
            this.panel2.Location = new Point(12, 11);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(662, 158);
            this.panel2.TabIndex = 6;
            this.panel2.Visible = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lableCodeCat2);
            this.panel3.Controls.Add(this.radioCat2incom);
            this.panel3.Controls.Add(this.radioCat2exp);
            this.panel3.Controls.Add(this.label9);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.textboxNameCat2);
            this.panel3.Controls.Add(this.EditCat2);
            this.panel3.Location = new Point(18, 23);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(651, 137);
            this.panel3.TabIndex = 6;
            this.panel3.Visible = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(585, 58);
            this.label6.Name = "label6";
            this.label6.Size = new Size(42, 14);
            this.label6.TabIndex = 16;
            this.label6.Text = "عنوان :";
            // 
            // textboxNameCat2
            // 
            this.textboxNameCat2.Location = new Point(7, 55);
            this.textboxNameCat2.Name = "textboxNameCat2";
            this.textboxNameCat2.RightToLeft = RightToLeft.Yes;
            this.textboxNameCat2.Size = new Size(570, 22);
            this.textboxNameCat2.TabIndex = 6;
            this.textboxNameCat2.KeyDown += new KeyEventHandler(this.textboxCodeCat1_KeyDown);
            // 
            // EditCat2
            // 
            this.EditCat2.Image = Resources.contentlist_0021;
            this.EditCat2.ImageAlign = ContentAlignment.MiddleRight;
            this.EditCat2.Location = new Point(7, 105);
            this.EditCat2.Name = "EditCat2";
            this.EditCat2.RightToLeft = RightToLeft.No;
            this.EditCat2.Size = new Size(115, 25);
            this.EditCat2.TabIndex = 7;
            this.EditCat2.Text = "ویرایش";
            this.EditCat2.UseVisualStyleBackColor = true;
            this.EditCat2.Click += new EventHandler(this.EditCat2_Click);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.lableCodeSub2);
            this.panel4.Controls.Add(this.selectCategory2);
            this.panel4.Controls.Add(this.EditSub2);
            this.panel4.Controls.Add(this.label10);
            this.panel4.Controls.Add(this.textBoxNameSub2);
            this.panel4.Controls.Add(this.labcodecat2);
            this.panel4.Controls.Add(this.label12);
            this.panel4.Location = new Point(14, 23);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(658, 126);
            this.panel4.TabIndex = 7;
            this.panel4.Visible = false;
            // 
            // EditSub2
            // 
            this.EditSub2.Image = Resources.contentlist_0021;
            this.EditSub2.ImageAlign = ContentAlignment.MiddleRight;
            this.EditSub2.Location = new Point(8, 81);
            this.EditSub2.Name = "EditSub2";
            this.EditSub2.RightToLeft = RightToLeft.No;
            this.EditSub2.Size = new Size(122, 25);
            this.EditSub2.TabIndex = 3;
            this.EditSub2.Text = "ویرایش";
            this.EditSub2.UseVisualStyleBackColor = true;
            this.EditSub2.Click += new EventHandler(this.EditSub2_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(569, 47);
            this.label10.Name = "label10";
            this.label10.Size = new Size(42, 14);
            this.label10.TabIndex = 22;
            this.label10.Text = "عنوان :";
            // 
            // textBoxNameSub2
            // 
            this.textBoxNameSub2.Location = new Point(8, 44);
            this.textBoxNameSub2.Name = "textBoxNameSub2";
            this.textBoxNameSub2.RightToLeft = RightToLeft.Yes;
            this.textBoxNameSub2.Size = new Size(558, 22);
            this.textBoxNameSub2.TabIndex = 2;
            this.textBoxNameSub2.KeyDown += new KeyEventHandler(this.textboxCodeCat1_KeyDown);
            // 
            // labcodecat2
            // 
            this.labcodecat2.Location = new Point(136, 12);
            this.labcodecat2.Name = "labcodecat2";
            this.labcodecat2.RightToLeft = RightToLeft.Yes;
            this.labcodecat2.Size = new Size(430, 20);
            this.labcodecat2.TabIndex = 11;
            this.labcodecat2.Text = " ";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(569, 12);
            this.label12.Name = "label12";
            this.label12.Size = new Size(83, 14);
            this.label12.TabIndex = 11;
            this.label12.Text = "معین (دسته ):";
            // 
            // selectCategory2
            // 
            this.selectCategory2.Image = Resources.search;
            this.selectCategory2.ImageAlign = ContentAlignment.MiddleRight;
            this.selectCategory2.Location = new Point(8, 9);
            this.selectCategory2.Name = "selectCategory2";
            this.selectCategory2.RightToLeft = RightToLeft.No;
            this.selectCategory2.Size = new Size(122, 25);
            this.selectCategory2.TabIndex = 1;
            this.selectCategory2.Text = "انتخاب دسته جدید";
            this.selectCategory2.TextAlign = ContentAlignment.MiddleLeft;
            this.selectCategory2.UseVisualStyleBackColor = true;
            this.selectCategory2.Click += new EventHandler(this.selectCategory2_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(498, 9);
            this.label8.Name = "label8";
            this.label8.Size = new Size(48, 14);
            this.label8.TabIndex = 5;
            this.label8.Text = "ماهیت :";
            // 
            // radioCat1exp
            // 
            this.radioCat1exp.AutoSize = true;
            this.radioCat1exp.Location = new Point(435, 7);
            this.radioCat1exp.Name = "radioCat1exp";
            this.radioCat1exp.Size = new Size(52, 18);
            this.radioCat1exp.TabIndex = 12;
            this.radioCat1exp.TabStop = true;
            this.radioCat1exp.Text = "هزینه";
            this.radioCat1exp.UseVisualStyleBackColor = true;
            // 
            // radioCat1incom
            // 
            this.radioCat1incom.AutoSize = true;
            this.radioCat1incom.Location = new Point(378, 7);
            this.radioCat1incom.Name = "radioCat1incom";
            this.radioCat1incom.Size = new Size(51, 18);
            this.radioCat1incom.TabIndex = 13;
            this.radioCat1incom.TabStop = true;
            this.radioCat1incom.Text = "درآمد";
            this.radioCat1incom.UseVisualStyleBackColor = true;
            // 
            // radioCat2incom
            // 
            this.radioCat2incom.AutoSize = true;
            this.radioCat2incom.Location = new Point(465, 12);
            this.radioCat2incom.Name = "radioCat2incom";
            this.radioCat2incom.Size = new Size(51, 18);
            this.radioCat2incom.TabIndex = 5;
            this.radioCat2incom.TabStop = true;
            this.radioCat2incom.Text = "درآمد";
            this.radioCat2incom.UseVisualStyleBackColor = true;
            // 
            // radioCat2exp
            // 
            this.radioCat2exp.AutoSize = true;
            this.radioCat2exp.Location = new Point(525, 12);
            this.radioCat2exp.Name = "radioCat2exp";
            this.radioCat2exp.Size = new Size(52, 18);
            this.radioCat2exp.TabIndex = 4;
            this.radioCat2exp.TabStop = true;
            this.radioCat2exp.Text = "هزینه";
            this.radioCat2exp.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(586, 14);
            this.label9.Name = "label9";
            this.label9.Size = new Size(48, 14);
            this.label9.TabIndex = 18;
            this.label9.Text = "ماهیت :";
            // 
            // lableCodeCat2
            // 
            this.lableCodeCat2.AutoSize = true;
            this.lableCodeCat2.Location = new Point(346, 10);
            this.lableCodeCat2.Name = "lableCodeCat2";
            this.lableCodeCat2.Size = new Size(61, 14);
            this.lableCodeCat2.TabIndex = 21;
            this.lableCodeCat2.Text = "کد دسته :";
            this.lableCodeCat2.Visible = false;
            // 
            // selectCategory
            // 
            this.selectCategory.Image = Resources.search;
            this.selectCategory.ImageAlign = ContentAlignment.MiddleRight;
            this.selectCategory.Location = new Point(388, 21);
            this.selectCategory.Name = "selectCategory";
            this.selectCategory.RightToLeft = RightToLeft.No;
            this.selectCategory.Size = new Size(136, 25);
            this.selectCategory.TabIndex = 8;
            this.selectCategory.Text = "انتخاب";
            this.selectCategory.UseVisualStyleBackColor = true;
            this.selectCategory.Click += new EventHandler(this.selectCategory_Click);
            this.selectCategory.KeyDown += new KeyEventHandler(this.textboxCodeCat1_KeyDown);
            // 
            // lableCodeSub2
            // 
            this.lableCodeSub2.AutoSize = true;
            this.lableCodeSub2.Location = new Point(226, 77);
            this.lableCodeSub2.Name = "lableCodeSub2";
            this.lableCodeSub2.Size = new Size(73, 14);
            this.lableCodeSub2.TabIndex = 27;
            this.lableCodeSub2.Text = "دسته معین :";
            this.lableCodeSub2.Visible = false;
            // 
            // Acc_Cat
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.AliceBlue;
            this.ClientSize = new Size(686, 180);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Acc_Cat";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}

namespace TabStripApp.Hesabdari
{
    partial class Acc_Category_Grid
    {
        private System.ComponentModel.IContainer components = null;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Acc_Category_Grid));
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.print = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.ChildTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ParentTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.BtnSubDelete = new System.Windows.Forms.Button();
            this.BtnCatDelete = new System.Windows.Forms.Button();
            this.BtnSubEdit = new System.Windows.Forms.Button();
            this.BtnCatEdit = new System.Windows.Forms.Button();
            this.AddBtnSub = new System.Windows.Forms.Button();
            this.AddBtnCat = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer1);
            this.splitContainer2.Size = new System.Drawing.Size(1052, 618);
            this.splitContainer2.SplitterDistance = 52;
            this.splitContainer2.TabIndex = 10;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.print);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.ChildTextBox);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.ParentTextBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.groupBox1.Size = new System.Drawing.Size(1052, 52);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "جستجو";
            // 
            // print
            // 
            this.print.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.print.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.print.Image = global::TabStripApp.Properties.Resources.book_publisher1;
            this.print.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.print.Location = new System.Drawing.Point(21, 22);
            this.print.Name = "print";
            this.print.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.print.Size = new System.Drawing.Size(103, 26);
            this.print.TabIndex = 3;
            this.print.Text = "چاپ";
            this.print.UseVisualStyleBackColor = true;
            this.print.Click += new System.EventHandler(this.print_Click);
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.button1.Font = new System.Drawing.Font("Tahoma", 9.5F);
            this.button1.ForeColor = System.Drawing.Color.Black;
            this.button1.Image = global::TabStripApp.Properties.Resources.search1;
            this.button1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button1.Location = new System.Drawing.Point(423, 22);
            this.button1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(97, 26);
            this.button1.TabIndex = 2;
            this.button1.Text = "جستجو";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // ChildTextBox
            // 
            this.ChildTextBox.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.ChildTextBox.Location = new System.Drawing.Point(548, 26);
            this.ChildTextBox.Name = "ChildTextBox";
            this.ChildTextBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChildTextBox.Size = new System.Drawing.Size(157, 21);
            this.ChildTextBox.TabIndex = 1;
            this.ChildTextBox.TextChanged += new System.EventHandler(this.textBox2_TextChanged);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(711, 29);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label1.Size = new System.Drawing.Size(104, 14);
            this.label1.TabIndex = 9;
            this.label1.Text = "تفضیلی (زیردسته):";
            this.label1.Click += new System.EventHandler(this.label2_Click);
            // 
            // ParentTextBox
            // 
            this.ParentTextBox.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.ParentTextBox.Location = new System.Drawing.Point(819, 26);
            this.ParentTextBox.Name = "ParentTextBox";
            this.ParentTextBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ParentTextBox.Size = new System.Drawing.Size(138, 21);
            this.ParentTextBox.TabIndex = 0;
            this.ParentTextBox.TextChanged += new System.EventHandler(this.textBox2_TextChanged_1);
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(963, 29);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label2.Size = new System.Drawing.Size(79, 14);
            this.label2.TabIndex = 9;
            this.label2.Text = "معین (دسته):";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.BtnSubDelete);
            this.splitContainer1.Panel2.Controls.Add(this.BtnCatDelete);
            this.splitContainer1.Panel2.Controls.Add(this.BtnSubEdit);
            this.splitContainer1.Panel2.Controls.Add(this.BtnCatEdit);
            this.splitContainer1.Panel2.Controls.Add(this.AddBtnSub);
            this.splitContainer1.Panel2.Controls.Add(this.AddBtnCat);
            this.splitContainer1.Size = new System.Drawing.Size(1052, 562);
            this.splitContainer1.SplitterDistance = 488;
            this.splitContainer1.TabIndex = 2;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(1052, 488);
            this.dataGridView1.TabIndex = 7;
            this.dataGridView1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseClick);
            // 
            // BtnSubDelete
            // 
            this.BtnSubDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.BtnSubDelete.Image = global::TabStripApp.Properties.Resources.del1;
            this.BtnSubDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnSubDelete.Location = new System.Drawing.Point(21, 6);
            this.BtnSubDelete.Name = "BtnSubDelete";
            this.BtnSubDelete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnSubDelete.Size = new System.Drawing.Size(168, 40);
            this.BtnSubDelete.TabIndex = 6;
            this.BtnSubDelete.Text = "حذف تفضیلی(زیردسته)";
            this.BtnSubDelete.UseVisualStyleBackColor = true;
            this.BtnSubDelete.Click += new System.EventHandler(this.BtnSubDelete_Click);
            // 
            // BtnCatDelete
            // 
            this.BtnCatDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.BtnCatDelete.Image = global::TabStripApp.Properties.Resources.del1;
            this.BtnCatDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnCatDelete.Location = new System.Drawing.Point(191, 6);
            this.BtnCatDelete.Name = "BtnCatDelete";
            this.BtnCatDelete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCatDelete.Size = new System.Drawing.Size(168, 40);
            this.BtnCatDelete.TabIndex = 5;
            this.BtnCatDelete.Text = "حذف معین(دسته)";
            this.BtnCatDelete.UseVisualStyleBackColor = true;
            this.BtnCatDelete.Click += new System.EventHandler(this.BtnCatDelete_Click);
            // 
            // BtnSubEdit
            // 
            this.BtnSubEdit.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.BtnSubEdit.Image = global::TabStripApp.Properties.Resources.contentlist_002;
            this.BtnSubEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnSubEdit.Location = new System.Drawing.Point(361, 6);
            this.BtnSubEdit.Name = "BtnSubEdit";
            this.BtnSubEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnSubEdit.Size = new System.Drawing.Size(168, 40);
            this.BtnSubEdit.TabIndex = 4;
            this.BtnSubEdit.Text = "ویرایش تفضیلی(زیردسته)";
            this.BtnSubEdit.UseVisualStyleBackColor = true;
            this.BtnSubEdit.Click += new System.EventHandler(this.BtnSubEdit_Click);
            // 
            // BtnCatEdit
            // 
            this.BtnCatEdit.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.BtnCatEdit.Image = global::TabStripApp.Properties.Resources.contentlist_002;
            this.BtnCatEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnCatEdit.Location = new System.Drawing.Point(531, 6);
            this.BtnCatEdit.Name = "BtnCatEdit";
            this.BtnCatEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCatEdit.Size = new System.Drawing.Size(168, 40);
            this.BtnCatEdit.TabIndex = 3;
            this.BtnCatEdit.Text = "ویرایش معین(دسته)";
            this.BtnCatEdit.UseVisualStyleBackColor = true;
            this.BtnCatEdit.Click += new System.EventHandler(this.BtnCatEdit_Click);
            // 
            // AddBtnSub
            // 
            this.AddBtnSub.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.AddBtnSub.Font = new System.Drawing.Font("Tahoma", 9.5F);
            this.AddBtnSub.ForeColor = System.Drawing.Color.Black;
            this.AddBtnSub.Image = ((System.Drawing.Image)(resources.GetObject("AddBtnSub.Image")));
            this.AddBtnSub.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.AddBtnSub.Location = new System.Drawing.Point(701, 6);
            this.AddBtnSub.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.AddBtnSub.Name = "AddBtnSub";
            this.AddBtnSub.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.AddBtnSub.Size = new System.Drawing.Size(168, 40);
            this.AddBtnSub.TabIndex = 2;
            this.AddBtnSub.Text = "افزودن تفضیلی (زیردسته)";
            this.AddBtnSub.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.AddBtnSub.UseVisualStyleBackColor = true;
            this.AddBtnSub.Click += new System.EventHandler(this.AddBtnSub_Click);
            // 
            // AddBtnCat
            // 
            this.AddBtnCat.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.AddBtnCat.Font = new System.Drawing.Font("Tahoma", 9.5F);
            this.AddBtnCat.ForeColor = System.Drawing.Color.Black;
            this.AddBtnCat.Image = ((System.Drawing.Image)(resources.GetObject("AddBtnCat.Image")));
            this.AddBtnCat.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.AddBtnCat.Location = new System.Drawing.Point(871, 6);
            this.AddBtnCat.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.AddBtnCat.Name = "AddBtnCat";
            this.AddBtnCat.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.AddBtnCat.Size = new System.Drawing.Size(168, 40);
            this.AddBtnCat.TabIndex = 1;
            this.AddBtnCat.Text = "افزودن معین (دسته)";
            this.AddBtnCat.UseVisualStyleBackColor = true;
            this.AddBtnCat.Click += new System.EventHandler(this.AddBtnCat_Click);
            // 
            // Acc_Category_Grid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(1052, 618);
            this.Controls.Add(this.splitContainer2);
            this.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Acc_Category_Grid";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "مدیریت دسته ها";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Acc_Category_Select_FormClosing);
            this.Load += new System.EventHandler(this.Acc_Category_Select_Load);
            this.Shown += new System.EventHandler(this.Acc_Category_Select_Grid_Shown);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox ChildTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox ParentTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button print;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button AddBtnSub;
        private System.Windows.Forms.Button AddBtnCat;
        private System.Windows.Forms.Button BtnSubDelete;
        private System.Windows.Forms.Button BtnCatDelete;
        private System.Windows.Forms.Button BtnSubEdit;
        private System.Windows.Forms.Button BtnCatEdit;
    }
}

/*
 * Displays a given title and a scrollable list that holds one entry for each string passed in.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Import_ExcelToTable
{
    /// <summary>
    /// Shows a list of lines (the rows an import could not store) under a title.
    /// </summary>
    public class Erroreperveiw : Form
    {
        private Label labelTitle;
        private ListBox listBoxErrors;

        public Erroreperveiw(List<string> lines, string title)
        {
            InitializeComponent();
            labelTitle.Text = title;
            // The entries keep the order of the list passed in; an empty list leaves the box
            // empty.
            listBoxErrors.Items.AddRange(lines.ToArray());
        }

        private void InitializeComponent()
        {
            this.labelTitle = new Label();
            this.listBoxErrors = new ListBox();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Dock = DockStyle.Top;
            this.labelTitle.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.ForeColor = Color.SeaGreen;
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Padding = new Padding(6);
            this.labelTitle.Size = new Size(584, 35);
            this.labelTitle.TabIndex = 0;
            // 
            // listBoxErrors
            // 
            this.listBoxErrors.Dock = DockStyle.Fill;
            this.listBoxErrors.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.listBoxErrors.HorizontalScrollbar = true;
            this.listBoxErrors.IntegralHeight = false;
            this.listBoxErrors.Name = "listBoxErrors";
            this.listBoxErrors.TabIndex = 1;
            // 
            // Erroreperveiw
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(584, 361);
            this.Controls.Add(this.listBoxErrors);
            this.Controls.Add(this.labelTitle);
            this.Name = "Erroreperveiw";
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "خطاها";
            this.ResumeLayout(false);
        }
    }
}

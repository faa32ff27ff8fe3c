/*
 * A form that lists accounting main categories and their subcategories as one flat grid, filters
 * it from two search boxes, and edits it through the Acc_Cat dialog and the two manager classes.
 * LoadData rebuilds the shared table dt, wraps it in a new DataView dvfinal and binds that to the
 * grid. Acc_Category_Select_Grid_Shown then sorts and renumbers the rows, so every add, edit or
 * delete calls the two in that order. The two TextChanged handlers build RowFilter expressions on
 * dvfinal and combine them through childrowfilter and parentrowfilter. In picker mode a
 * double-click returns the row's main category and closes the form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using FarsiLibrary.Win;
using TabStripApp.Classes;
using PersianDate;
using ECP;

namespace TabStripApp.Hesabdari
{
    public partial class Acc_Category_Grid : Form
    {

        /// <summary>
        /// Stored by the two-argument constructor; the shown code does not read it.
        /// </summary>
        public int mode;
        public Acc_Category_Grid()
        {
            // LoadData binds to dataGridView1, so it must run after InitializeComponent has
            // created the grid. The field initializers for dt and dvfinal have already run before
            // this body.
            InitializeComponent();

            LoadData();
        }

        /// <summary>
        /// The picker role (Acc_Category_Select_Grid): a double-click on a row returns its
        /// category through the selecte* properties and closes the form.
        /// </summary>
        public Acc_Category_Grid(int mode, bool flag) : this()
        {
            this.mode = mode;
            // Only this constructor attaches the double-click handler, so a form built with the
            // parameterless constructor never fills the selecte* properties.
            dataGridView1.MouseDoubleClick += new MouseEventHandler(dataGridView1_MouseDoubleClick);
        }

        /// <summary>
        /// Flattens the hierarchy into one row per main/sub pair. Each main category is followed by
        /// its subcategories, and a main category with no subcategories gets a single row.
        /// </summary>
        private void LoadData()
        {
            // Columns are created only on the first call; later calls just clear rows, so the
            // column order stays fixed for the index-based header code below.
            if (dt.Columns.Count == 0)
            {
                dt.Columns.Add("count", typeof(string));
                dt.Columns.Add("Nature", typeof(string));
                dt.Columns.Add("ParentID", typeof(string));
                dt.Columns.Add("ParentCode", typeof(string));
                dt.Columns.Add("ParentName", typeof(string));
                dt.Columns.Add("ChildID", typeof(string));
                dt.Columns.Add("ChildCode", typeof(string));
                dt.Columns.Add("ChildName", typeof(string));
            }
            else
            {
                dt.Rows.Clear();
            }
            int count = 1;
            // In the main-category rows, column 0 is the ID, column 1 the name and column 2 the
            // nature flag.
            DataView dv = Acc_MainCategoryManager.SelectAllAcc_MainCategory();
            for (int j = 0; j < dv.Table.Rows.Count; j++)
            {
                string mainCategoryName = dv.Table.Rows[j].ItemArray[1].ToString();
                string parentid = dv.Table.Rows[j].ItemArray[0].ToString();
                try
                {
                    // Runs one query per main category. If it throws, the outer catch shows the
                    // message and the loop moves on to the next main category.
                    DataView dv1 = Acc_SubCategoryManager.SelectAllAcc_SubCategory(dv.Table.Rows[j].ItemArray[0].ToString());
                    // A main category without children still gets a row with empty child fields so
                    // it stays visible and selectable. BtnSubEdit_Click relies on that empty
                    // ChildName.
                    if (dv1.Table.Rows.Count == 0)
                    {
                        DataRow drr = dt.NewRow();
                        drr["count"] = count.ToString();
                        // A nature value of "1" gets the income label and any other value gets the
                        // expense label.
                        drr["Nature"] = dv.Table.Rows[j].ItemArray[2].ToString() == "1" ? "درآمد": "هزینه"  ;
                        drr["ParentID"] = parentid;
                        // ParentCode holds the same column-0 value as ParentID. ParentID is
                        // hidden, while ParentCode is shown, searched by digits and used for
                        // sorting.
                        drr["ParentCode"] = dv.Table.Rows[j].ItemArray[0];
                        drr["ParentName"] = mainCategoryName;
                        drr["ChildID"] = "";
                        drr["ChildCode"] = "";
                        drr["ChildName"] = "";
                        dt.Rows.Add(drr);
                        count++;
                    }
                    for (int i = 0; i < dv1.Table.Rows.Count; i++)
                    {
                        string subCategoryName = dv1.Table.Rows[i].ItemArray[1].ToString();
                        string childid = dv1.Table.Rows[i].ItemArray[0].ToString();
                        try
                        {
                            DataRow dr = dt.NewRow();
                            dr["count"] = count.ToString();
                            dr["Nature"] = dv.Table.Rows[j].ItemArray[2].ToString() == "1" ? "درآمد" : "هزینه";
                            dr["ParentID"] = parentid;
                            dr["ParentCode"] = dv.Table.Rows[j].ItemArray[0];
                            dr["ParentName"] = mainCategoryName;
                            dr["ChildID"] = childid;
                            dr["ChildCode"] = dv1.Table.Rows[i].ItemArray[0];
                            dr["ChildName"] = subCategoryName;
                            dt.Rows.Add(dr);
                        }
                        catch (Exception ex)
                        {
                            PersianMessageBox.Show(ex.Message);
                        }
                        // The counter advances even when adding the row failed, so the numbers may
                        // skip. The Shown handler renumbers all rows afterwards.
                        count++;
                    }

                }
                catch (Exception ex)
                {
                    PersianMessageBox.Show(ex.Message);
                }
            }
              
            dataGridView1.AutoGenerateColumns = true;
            // Each reload creates a fresh view with no RowFilter or sort. The sort is restored by
            // the Shown handler, but a search filter is not reapplied until a box changes or the
            // search button is pressed.
            dvfinal = new DataView(dt);
            dataGridView1.DataSource = dvfinal;
            // Indexes follow dt's column order: 0 count, 1 Nature, 2 ParentID, 3 ParentCode, 4
            // ParentName, 5 ChildID, 6 ChildCode, 7 ChildName. The two ID columns are hidden.
            dataGridView1.Columns[0].HeaderText = "ردیف";
            dataGridView1.Columns[2].Visible = false;
            dataGridView1.Columns[5].Visible = false;
            dataGridView1.Columns[1].HeaderText = "ماهیت";
            dataGridView1.Columns[4].HeaderText = "دسته معین";
            dataGridView1.Columns[3].HeaderText = "کد معین";
           
            dataGridView1.Columns[7].HeaderText = "سرفصل تفضیلی";
            dataGridView1.Columns[6].HeaderText = "کد تفضیلی";
            dataGridView1.ClearSelection();
        }

        /// <summary>
        /// Set to the row's ParentName on double-click, or to a prompt text on closing if still
        /// empty.
        /// </summary>
        public string selecteCategory { get; internal set; }

        public string selecteSubCategoryID { get; internal set; }
        /// <summary>
        /// Filled on double-click from the hidden ParentID column of the current row.
        /// </summary>
        public string selecteMainCategoryID { get; internal set; }

        public string selecteSubCategorytxt { get; internal set; }
        public string selecteMainCategorytxt { get; internal set; }

        /// <summary>
        /// Holds the last condition each box's handler built, so the other box's handler can AND it
        /// into a combined RowFilter.
        /// </summary>
        string childrowfilter = "";
        string parentrowfilter = "";
        bool Fromsearch = false;

        private DataTable dt = new DataTable();
        /// <summary>
        /// Reapplies the filters of the non-empty boxes: parent first, then child, so the child
        /// handler sees the freshly stored parentrowfilter. Any exception produces one generic
        /// error message.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {


                    if (ParentTextBox.Text != "")
                    {
                        textBox2_TextChanged_1(sender, e);
                    }

                    if (ChildTextBox.Text != "")
                    {
                        textBox2_TextChanged(sender, e);
                    }

                    


                

            }
            catch (Exception ex)
            {
                PersianMessageBox.Show("خطایی در انتخاب دسته بندی به وجود آمده است", "خطا");
            }


        }

        /// <summary>
        /// Guarantees that a caller reading selecteCategory after the form closes gets a non-empty
        /// value, either the chosen name or a prompt text.
        /// </summary>
        private void Acc_Category_Select_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (string.IsNullOrEmpty(selecteCategory) || selecteCategory == "")
            {
                selecteCategory = "کدینگ راانتخاب کنید";
            }

        }

        /// <summary>
        /// Replaced by LoadData with a view over dt; the search handlers set RowFilter on whatever
        /// view is current.
        /// </summary>
        DataView dvfinal = new DataView();

        /// <summary>
        /// Prepares text for a LIKE pattern in a DataView RowFilter. Each of [ ] * % is wrapped in
        /// brackets so it matches literally, and a single quote is doubled so it cannot end the
        /// string literal. Example: "50%" becomes "50[%]", and "O'Neil" becomes "O''Neil".
        /// </summary>
        private string EscapeLikeValue(string value)
        {
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '[' || c == ']' || c == '*' || c == '%')
                    sb.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Filters on the subcategory box. Non-digit text searches ChildName, pure ASCII digits
        /// search ChildCode, and empty text falls back to the parent filter alone or to no filter.
        /// </summary>
        private void textBox2_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(ChildTextBox.Text) && !IsDigitsOnly(ChildTextBox.Text))
            {
                // Splits the trimmed text on single spaces. Consecutive spaces yield empty words,
                // whose '%%' pattern matches every name and so does not narrow the result.
                string[] ChildTextboxSearchWordArray = ChildTextBox.Text.Trim().Split(' ');

                string ChildTextBoxCondetion = "ChildName like '%" + EscapeLikeValue(ChildTextBox.Text.Trim()) + "%'";


                // With several words, every word must occur somewhere in the name. Example: "a b"
                // builds "ChildName like '%a%' AND ChildName like '%b%' AND ", and the Substring
                // below cuts the trailing "AND ".
                if (ChildTextboxSearchWordArray.Length > 1)
                {
                    ChildTextBoxCondetion = "";
                    foreach (var word in ChildTextboxSearchWordArray)
                    {
                        ChildTextBoxCondetion = ChildTextBoxCondetion + "ChildName like '%" + EscapeLikeValue(word) + "%' AND ";

                    }

                    ChildTextBoxCondetion = ChildTextBoxCondetion.Substring(0, ChildTextBoxCondetion.Length - 4);
                }


                // When the parent box has text, this ANDs in the parent condition stored at its
                // last change.
                if (ParentTextBox.Text != "")
                {
                    dvfinal.RowFilter = parentrowfilter + " AND " + ChildTextBoxCondetion;
                }
                else
                {
                    dvfinal.RowFilter = ChildTextBoxCondetion;
                }


                childrowfilter = ChildTextBoxCondetion;
             
            }
            else if (IsDigitsOnly(ChildTextBox.Text) && !string.IsNullOrEmpty(ChildTextBox.Text))
            {
                // No escaping is needed here because only the characters 0–9 reach this branch.
                // The match is a substring, so "12" also matches codes like "112" or "120".
                string temp = "ChildCode like '%" + ChildTextBox.Text + "%'";


                if (ParentTextBox.Text != "")
                {
                    dvfinal.RowFilter = parentrowfilter + " AND " + temp;
                }
                else
                {
                    dvfinal.RowFilter = temp;
                }


                childrowfilter = temp;

               
                

            }

            else
            {
                // The child box is empty. With no parent text the filter is cleared; otherwise the
                // parent handler rebuilds a parent-only filter. That handler does not call back
                // here, because the parent text is non-empty.
                if (ParentTextBox.Text == "")
                dvfinal.RowFilter = "";
                else
                    textBox2_TextChanged_1(sender, e);
            }


            // Writes 1..n into the row column over the rows the filter leaves visible.
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                dataGridView1.Rows[i].Cells[0].Value = (i + 1).ToString();

            }



        }

        private void label2_Click(object sender, EventArgs e)
        {

        }


        private void Acc_Category_Select_Load(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Besides running once when the form is shown, this is called after every reload to
        /// restore column widths, the sort and the row numbers lost with the new view.
        /// </summary>
        private void Acc_Category_Select_Grid_Shown(object sender, EventArgs e)
        {
            dataGridView1.Columns[0].Width = 54; 
            dataGridView1.Columns[1].Width = 100;
            dataGridView1.Columns[3].Width = 100;
            dataGridView1.Columns[6].Width = 100;
            dataGridView1.ClearSelection();

            // ParentCode is a string column, so the order is textual. For example, "10" sorts
            // before "9".
            dataGridView1.Sort(dataGridView1.Columns["ParentCode"], ListSortDirection.Ascending);
 
            // Renumbers the rows 1..n in the sorted order.
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                dataGridView1.Rows[i].Cells[0].Value = (i + 1).ToString();
            }
            dataGridView1.ClearSelection();
        }

        /// <summary>
        /// Returns the main category of the clicked row, even when that row is a subcategory row.
        /// Closing then runs FormClosing, which keeps this value because it is non-empty.
        /// </summary>
        private void dataGridView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (dataGridView1.CurrentRow == null)
                return;
            selecteMainCategoryID = dataGridView1.CurrentRow.Cells["ParentID"].Value.ToString();
            selecteMainCategorytxt = dataGridView1.CurrentRow.Cells["ParentName"].Value.ToString();
            selecteCategory = selecteMainCategorytxt;
            Close();
        }

        /// <summary>
        /// Returns true for an empty string, which is why the callers also test IsNullOrEmpty. Only
        /// ASCII 0–9 count as digits, so any other digit characters send the text to the name
        /// search.
        /// </summary>
        private bool IsDigitsOnly(string str)
        {
            foreach (char c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Mirrors textBox2_TextChanged for the main-category box, searching ParentName or
        /// ParentCode and combining with childrowfilter.
        /// </summary>
        private void textBox2_TextChanged_1(object sender, EventArgs e)
        {
             
            if (!string.IsNullOrEmpty(ParentTextBox.Text) && !IsDigitsOnly(ParentTextBox.Text))
            {
                string[] ParentTextboxSearchWordArray = ParentTextBox.Text.Trim().Split(' ');

                string ParentTextboxCondetion = "ParentName like '%" + EscapeLikeValue(ParentTextBox.Text.Trim()) + "%'";


                if (ParentTextboxSearchWordArray.Length > 1)
                {
                    ParentTextboxCondetion = "";
                    foreach (var word in ParentTextboxSearchWordArray)
                    {
                        ParentTextboxCondetion = ParentTextboxCondetion + "ParentName like '%" + EscapeLikeValue(word) + "%' AND ";

                    }

                    ParentTextboxCondetion = ParentTextboxCondetion.Substring(0, ParentTextboxCondetion.Length - 4);
                }


                if (ChildTextBox.Text != "")
                {
                    dvfinal.RowFilter = childrowfilter + " AND " + ParentTextboxCondetion;
                }
                else
                {
                    dvfinal.RowFilter = ParentTextboxCondetion;
                }

                parentrowfilter = ParentTextboxCondetion;
            
                
            }
            else if (IsDigitsOnly(ParentTextBox.Text) && !string.IsNullOrEmpty(ParentTextBox.Text))
            {
                string temp = "ParentCode like '%" + ParentTextBox.Text + "%'";


                if (ChildTextBox.Text != "")
                {
                    dvfinal.RowFilter = childrowfilter + " AND " + temp;
                }
                else
                {
                    dvfinal.RowFilter = temp;
                }

                parentrowfilter = temp;
                
            }

            else
            {
                // The parent box is empty. With child text present the child handler rebuilds a
                // child-only filter; it does not call back here, because the child text is
                // non-empty.
                if (ChildTextBox.Text == "")
                dvfinal.RowFilter = "";
                else
                    textBox2_TextChanged(sender, e);
            }

            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                dataGridView1.Rows[i].Cells[0].Value = (i + 1).ToString();

            }


        }

        /// <summary>
        /// Hands the grid, in its current filter and sort, to the print helper.
        /// </summary>
        private void print_Click(object sender, EventArgs e)
        {
            PrintDataGrid.PrintDGV.Print_DataGridView(dataGridView1);
        }

        /// <summary>
        /// Any mouse click on the grid enables the edit, delete and add-subcategory buttons, even
        /// one that does not land on a row.
        /// </summary>
        private void dataGridView1_MouseClick(object sender, MouseEventArgs e)
        {
            BtnCatDelete.Enabled = true;
            BtnSubDelete.Enabled = true;
            BtnCatEdit.Enabled = true;
            BtnSubEdit.Enabled = true;
            AddBtnSub.Enabled = true;
        }

        /// <summary>
        /// Opens Acc_Cat in mode 1 modally, then reloads and re-sorts whatever the dialog result
        /// was.
        /// </summary>
        private void AddBtnCat_Click(object sender, EventArgs e)
        {
            Acc_Cat AccCat = new Acc_Cat(1);
            AccCat.ShowDialog();
            LoadData();
            Acc_Category_Select_Grid_Shown( sender,  e);
        }

        /// <summary>
        /// Same flow as AddBtnCat_Click, with Acc_Cat in mode 2.
        /// </summary>
        private void AddBtnSub_Click(object sender, EventArgs e)
        {
            Acc_Cat AccCat = new Acc_Cat(2);
            AccCat.ShowDialog();
            LoadData();
            Acc_Category_Select_Grid_Shown(sender, e);
        }

        /// <summary>
        /// Passes the current row to Acc_Cat in mode 3. The SelectedRows check stands in for a
        /// selection, since FullRowSelect makes a selected row the current one.
        /// </summary>
        private void BtnCatEdit_Click(object sender, EventArgs e)
        {
            if (dataGridView1.SelectedRows.Count > 0)
            {
                Acc_Cat AccCat = new Acc_Cat(3,dataGridView1.CurrentRow);
                AccCat.ShowDialog();
                LoadData();
                Acc_Category_Select_Grid_Shown(sender, e);
            }
            else
            {
                PersianMessageBox.Show("برای ویرایش ابتدا بر روی سطر مورد نظر کلیک کنید");
            }
        }

        private void BtnSubEdit_Click(object sender, EventArgs e)
        {
            if (dataGridView1.SelectedRows.Count > 0)
            {
                // Rejects main-only rows, which LoadData filled with an empty ChildName.
                if (dataGridView1.CurrentRow.Cells["ChildName"].Value.ToString() == "")
                {
                    PersianMessageBox.Show(" سرفصل تفضیلی(زیردسته)جهت ویرایش وجود ندارد");
                }
                
                else
                {
                    Acc_Cat AccCat = new Acc_Cat(4, dataGridView1.CurrentRow);
                    AccCat.ShowDialog();
                    LoadData();
                    Acc_Category_Select_Grid_Shown(sender, e);
                }


            }
            else
            {
                PersianMessageBox.Show("برای ویرایش ابتدا بر روی سطر مورد نظر کلیک کنید");
            }
        }

        private void BtnCatDelete_Click(object sender, EventArgs e)
        {
            if (dataGridView1.SelectedRows.Count > 0)
            {
                if (PersianMessageBox.Show("آیا اطمینان دارید ؟", "", PersianMessageBox.Buttons.YesNo) == DialogResult.Yes)
                {
                    // Deletes by the hidden ParentID. The grid is reloaded only when the manager
                    // reports success.
                    if (Acc_MainCategoryManager.DeleteAcc_MainCategorys(dataGridView1.CurrentRow.Cells["ParentID"].Value.ToString()))
                    {
                        LoadData();
                        Acc_Category_Select_Grid_Shown(sender, e);
                    }
                   

                }
               
            }
            else
            {
                PersianMessageBox.Show("برای حذف ابتدا بر روی سطر مورد نظر کلیک کنید");
            }
        }

        /// <summary>
        /// Same confirm, delete and reload flow as BtnCatDelete_Click, but it deletes the
        /// subcategory identified by the hidden ChildID.
        /// </summary>
        private void BtnSubDelete_Click(object sender, EventArgs e)
        {
            if (dataGridView1.SelectedRows.Count > 0)
            {
                if (PersianMessageBox.Show("آیا اطمینان دارید ؟", "", PersianMessageBox.Buttons.YesNo) == DialogResult.Yes)
                {
                    if (Acc_SubCategoryManager.DeleteAcc_SubCategorys(dataGridView1.CurrentRow.Cells["ChildID"].Value.ToString()))
                    {
                        LoadData();
                        Acc_Category_Select_Grid_Shown(sender, e);
                    }

                }

            }
            else
            {
                PersianMessageBox.Show("برای حذف ابتدا بر روی سطر مورد نظر کلیک کنید");
            }
        }
    }
}

/*
 * Exercises the accounting side of the program against a shared database. Each test builds its
 * rows through the static manager classes, or fills a WinForms screen and calls its click handler
 * by reflection, then reads the rows back through the same managers. The reflection helpers at the
 * top reach private controls and handlers, searching base types too, so no user needs to interact
 * with the screens. The constructor runs before every test and resets the static state the tests
 * rely on: the current accounting year, the message box answer and the last message text. Tests
 * read the last message text to learn which branch a handler took.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TabStripApp;
using TabStripApp.Classes;
using TabStripApp.Hesabdari;
using Xunit;
using PersianMessageBox = ECP.PersianMessageBox;
using InitialAmount = TabStripApp.Classes.Acc_InitialAccountAmount;
using InitialAmountForm = TabStripApp.Hesabdari.Acc_InitialAccountAmount;

namespace WaterBilling.Tests
{
    /// <summary>
    /// The accounting jobs (categories, accounts, opening balances, documents, transfers, persons,
    /// cheques, years, reports) through the program's own managers and forms, and the rules they
    /// rest on. Each test uses its own ids (a distinct hundred) so that the tests stay apart.
    /// </summary>
    [Collection("Database")]
    public class AccountingTests
    {
        /// <summary>
        /// Every document, opening amount and transfer below is filed under this year, and the
        /// searches filtered by it are expected to find them. Rows filed under another year show
        /// what the year filter leaves out.
        /// </summary>
        const string Year = DatabaseFixture.Year;

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. The Database
        /// collection passes in the shared fixture and keeps these tests from running in parallel
        /// with others in that collection.
        /// </summary>
        public AccountingTests(DatabaseFixture db)
        {
            // Sets the static year that forms and managers read. Static state outlives test
            // instances, so it is set again for each test.
            Form1.CurrentYear = AccountingYearManager.GetAccountingYear(Year);
            // Every message box answers OK unless a test swaps in another responder, as the delete
            // and balance tests do to answer Yes or No.
            PersianMessageBox.Responder = text => DialogResult.OK;
            // Cleared so that an assertion on the last text only sees a message raised during the
            // current test.
            PersianMessageBox.LastText = null;
        }

        // ---- helpers reaching the forms' controls and handlers ----

        static FieldInfo FieldOf(Type type, string name)
        {
            // Walks from the runtime type up to object, because GetField does not return private
            // fields declared on a base class. A control may be declared on a base of the form's
            // type.
            for (; type != null; type = type.BaseType)
            {
                FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return f;
            }
            // A mistyped control name fails here at once instead of surfacing later as a null
            // value.
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// Casts the field's value to the caller's type. A wrong T throws InvalidCastException at
        /// this point.
        /// </summary>
        static T Get<T>(object form, string name)
        {
            return (T)FieldOf(form.GetType(), name).GetValue(form);
        }

        /// <summary>
        /// Writes a field directly, as the tests do to hand a picked main category id to a dialog.
        /// </summary>
        static void Set(object form, string name, object value)
        {
            FieldOf(form.GetType(), name).SetValue(form, value);
        }

        /// <summary>
        /// Calls an event handler by name with the form as sender, as the control would. When the
        /// caller gives no arguments, e defaults to EventArgs.Empty.
        /// </summary>
        static void Click(object form, string handler, EventArgs e = null)
        {
            Type type = form.GetType();
            MethodInfo m = null;
            // DeclaredOnly makes each level return only its own methods, so the most derived
            // declaration is found first. If no level has the handler, m stays null and the Invoke
            // call throws.
            for (; m == null && type != null; type = type.BaseType)
                m = type.GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            // Any exception thrown inside the handler comes out wrapped in a
            // TargetInvocationException.
            m.Invoke(form, new object[] { form, e ?? EventArgs.Empty });
        }

        /// <summary>
        /// Finds the first row whose cell text in the given column equals value, then makes that
        /// row current and selected, so a handler that reads either the current row or the selected
        /// rows acts on it.
        /// </summary>
        static DataGridViewRow SelectRow(DataGridView grid, string column, string value)
        {
            // First throws when no row matches. A cell whose value is null throws at ToString.
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[column].Value.ToString() == value);
            // Setting the current cell moves CurrentRow to this row. Every grid passed here must
            // have a ParentName column.
            grid.CurrentCell = row.Cells["ParentName"];
            row.Selected = true;
            return row;
        }

        /// <summary>
        /// Each setup helper asserts that its insert returned true, so a failed setup stops the
        /// test where it went wrong.
        /// </summary>
        static void AddAccount(string id, string number, bool isDefault = false)
        {
            // The id is the key the later calls use. The number is what the lookups by account
            // number use.
            Assert.True(Acc_AccountsManager.AddAcc_Accounts(new Acc_Accounts(id, "1", "حساب " + id, number, "", isDefault)));
        }

        /// <summary>
        /// The main category goes in before its sub-category, because the sub-category names the
        /// main id as its parent.
        /// </summary>
        static void AddCategories(string main, string sub, Acc_MainCategory.NatureCategory nature)
        {
            Assert.True(Acc_MainCategoryManager.InsertAcc_MainCategorys(new Acc_MainCategory(main, "سرفصل " + main, nature)));
            Assert.True(Acc_SubCategoryManager.InsertAcc_SubCategorys(new Acc_SubCategory(sub, "زیر " + sub, main)));
        }

        /// <summary>
        /// Opening amounts are always filed under the test year. That year's balances are built
        /// from them.
        /// </summary>
        static void AddOpening(string id, string account, long amount)
        {
            Assert.True(Acc_InitialAccountAmountManager.InsertAcc_InitialAccountAmount(new InitialAmount(id, account, amount, Year)));
        }

        /// <summary>
        /// The id is added to the family name so that every person row differs.
        /// </summary>
        static void AddPerson(string id)
        {
            Assert.True(Acc_PersonsManager.InsertAcc_Person(new Acc_Persons(id, "علی", "رضایی " + id, "", "1", "تهران", "0912", "021", "")));
        }

        /// <summary>
        /// Returns the Id column in view order, so an Equal on the list also checks the order of
        /// the rows.
        /// </summary>
        static List<string> Ids(DataView view)
        {
            return view.Cast<DataRowView>().Select(r => r["Id"].ToString()).ToList();
        }

        // ---- jobs ----

        [Fact]
        public void Categories_AreBuiltOnTheScreens_ListedAndSearched()
        {
            // Main category through the add dialog.
            Acc_Cat add = new Acc_Cat(1);
            // The test fills the dialog's main-category fields, the ones whose names end in 1.
            Get<TextBox>(add, "textboxCodeCat1").Text = "101";
            Get<TextBox>(add, "textboxNameCat1").Text = "هزینه های جاری";
            // This radio sets the nature that the chart later shows as هزینه for code 101.
            Get<RadioButton>(add, "radioCat1exp").Checked = true;
            Click(add, "buttonAddCat1_Click");
            // The success message is the only sign that the handler reached its insert.
            Assert.Equal("دسته جدید انجام شد", PersianMessageBox.LastText);
            // A second main category is inserted without any sub-category, to check how the chart
            // shows a main category on its own.
            Assert.True(Acc_MainCategoryManager.InsertAcc_MainCategorys(new Acc_MainCategory("102", "درآمد آب", Acc_MainCategory.NatureCategory.درآمد)));

            // The picker returns the main category double-clicked.
            Acc_Category_Select_Grid picker = new Acc_Category_Select_Grid(3, true);
            // Show raises Load, so anything the picker fills on loading is in place before a row
            // is selected.
            picker.Show();
            SelectRow(Get<DataGridView>(picker, "dataGridView1"), "ParentID", "101");
            // A left double-click with a click count of two is the event the picker handles to
            // store its selection and hide itself.
            Click(picker, "dataGridView1_MouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
            Assert.Equal("101", picker.selecteMainCategoryID);
            Assert.Equal("هزینه های جاری", picker.selecteCategory);
            Assert.False(picker.Visible);

            // Sub-category under the picked main category.
            Acc_Cat sub = new Acc_Cat(2);
            // The sub-category dialog's fields are the ones whose names end in 1 with the Sub
            // prefix.
            Get<TextBox>(sub, "textBoxCodeSub1").Text = "101/1";
            Get<TextBox>(sub, "textBoxNameSub1").Text = "حقوق کارکنان";
            // Passes on the picker's result: the label shows the title, and the field carries the
            // id the insert uses.
            Get<Label>(sub, "labcodecat1").Text = picker.selecteCategory;
            Set(sub, "selecteMainCategoryID", picker.selecteMainCategoryID);
            // The handler inserts the sub-category under the id in selecteMainCategoryID.
            Click(sub, "AddSub1_Click");
            Assert.Equal("زیردسته جدید انجام شد", PersianMessageBox.LastText);

            // The chart lists both, one row per sub-category and one for the main without any.
            Acc_Category_Grid grid = new Acc_Category_Grid();
            // Show raises Load, so the chart's grid is filled before it is read.
            grid.Show();
            DataGridView rows = Get<DataGridView>(grid, "dataGridView1");
            // Single also checks that main 101 now has exactly one row, the one for its one
            // sub-category.
            DataGridViewRow r101 = rows.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["ParentID"].Value.ToString() == "101");
            Assert.Equal("حقوق کارکنان", r101.Cells["ChildName"].Value);
            Assert.Equal("هزینه", r101.Cells["Nature"].Value);
            DataGridViewRow r102 = rows.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["ParentID"].Value.ToString() == "102");
            Assert.Equal("درآمد", r102.Cells["Nature"].Value);
            // A main category with no sub-category shows an empty child name, not null.
            Assert.Equal("", r102.Cells["ChildName"].Value);

            // Search by title words and by code.
            Get<TextBox>(grid, "ParentTextBox").Text = "جاری هزینه";
            Assert.Equal(new[] { "101" }, rows.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ParentID"].Value.ToString()).ToArray());
            // The same box also matches category codes.
            Get<TextBox>(grid, "ParentTextBox").Text = "102";
            Assert.Equal(new[] { "102" }, rows.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ParentID"].Value.ToString()).ToArray());
            // Cleared first, so that only the child filter applies in the next check.
            Get<TextBox>(grid, "ParentTextBox").Text = "";
            Get<TextBox>(grid, "ChildTextBox").Text = "کارکنان";
            Assert.Equal(new[] { "101/1" }, rows.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ChildID"].Value.ToString()).ToArray());
            grid.Close();
        }

        [Fact]
        public void Categories_AreEditedMovedAndDeletedOnTheScreens()
        {
            // Both main categories share a nature, so only the title and radio edits below change
            // main 111.
            AddCategories("111", "111/1", Acc_MainCategory.NatureCategory.هزینه);
            Assert.True(Acc_MainCategoryManager.InsertAcc_MainCategorys(new Acc_MainCategory("112", "سرفصل 112", Acc_MainCategory.NatureCategory.هزینه)));
            // Yes answers the confirmation prompts that the delete handlers raise.
            PersianMessageBox.Responder = text => DialogResult.Yes;
            Acc_Category_Grid grid = new Acc_Category_Grid();
            grid.Show();
            // This grid supplies the selected rows that the edit dialogs are opened from.
            DataGridView rows = Get<DataGridView>(grid, "dataGridView1");

            // Edit the title and nature of the main category.
            Acc_Cat edit = new Acc_Cat(3, SelectRow(rows, "ParentID", "111"));
            // The edit dialog takes the grid row it is given, and the test overwrites the title
            // that dialog shows.
            Get<TextBox>(edit, "textboxNameCat2").Text = "عوارض";
            // Switching to the income radio stores Nature as 1, which is read back raw from the
            // row.
            Get<RadioButton>(edit, "radioCat2incom").Checked = true;
            Click(edit, "EditCat2_Click");
            Assert.Equal("ویرایش دسته انجام شد", PersianMessageBox.LastText);
            // The name lookup reads the stored title, confirming the edit reached the database.
            Assert.Equal("عوارض", Acc_MainCategoryManager.GetAcc_MainCategoryName("111"));
            Assert.Equal("1", Acc_MainCategoryManager.SelectAcc_MainCategoryName("111")[0]["Nature"].ToString());

            // Rename the sub-category and move it to the other main category.
            Acc_Cat move = new Acc_Cat(4, SelectRow(rows, "ChildID", "111/1"));
            Get<TextBox>(move, "textBoxNameSub2").Text = "عوارض ساختمان";
            // The move is done by changing the picked main id. The sub-category code stays the
            // same, and only its parent changes.
            Set(move, "selecteMainCategoryID", "112");
            Click(move, "EditSub2_Click");
            Assert.Equal("ویرایش زیردسته انجام شد", PersianMessageBox.LastText);
            // SelectAcc_SubCategors returns the stored row, and its AccMainCategoryId shows the
            // new parent.
            DataRowView moved = Acc_SubCategoryManager.SelectAcc_SubCategors("111/1")[0];
            Assert.Equal("112", moved["AccMainCategoryId"].ToString());
            Assert.Equal("عوارض ساختمان", Acc_SubCategoryManager.GetAcc_SubCategoryName("111/1"));

            // Delete the sub-category, then the main category left without one.
            Acc_Category_Grid fresh = new Acc_Category_Grid();
            fresh.Show();
            rows = Get<DataGridView>(fresh, "dataGridView1");
            SelectRow(rows, "ChildID", "111/1");
            // The delete handler acts on the row just selected.
            Click(fresh, "BtnSubDelete_Click");
            // The selection is moved to the main row before its own delete handler runs, because
            // each handler acts on the selected row.
            SelectRow(rows, "ParentID", "111");
            Click(fresh, "BtnCatDelete_Click");
            // Name lookups return null for a code that has been removed.
            Assert.Null(Acc_SubCategoryManager.GetAcc_SubCategoryName("111/1"));
            Assert.Null(Acc_MainCategoryManager.GetAcc_MainCategoryName("111"));
            // The grid drops the deleted row without being reopened.
            Assert.DoesNotContain(rows.Rows.Cast<DataGridViewRow>(), r => r.Cells["ParentID"].Value.ToString() == "111");
            fresh.Close();
            grid.Close();
        }

        [Fact]
        public void Accounts_AreAddedEditedListedCountedAndMadeDefault()
        {
            // Both accounts are added as default. The second insert leaves 202 as the default
            // account.
            AddAccount("201", "201-1", true);
            AddAccount("202", "202-1", true);
            // The update rewrites the number, the name and the default flag. Its second argument
            // decides the bank read below.
            Assert.True(Acc_AccountsManager.UpdateAcc_Accounts(new Acc_Accounts("201", "5", "صندوق دهیاری", "201-9", "نقدی", false)));
            DataRowView a201 = Acc_AccountsManager.SelectAcc_Accounts("201")[0];
            // Column 3 of the row holds the account number, read by position.
            Assert.Equal("201-9", a201.Row[3].ToString());
            Assert.Equal("صندوق دهیاری", a201["Name"]);
            // The bank is looked up from the row's AccBankId, which the update's second argument
            // set.
            Assert.Equal("بانک ملت", Acc_BanksManager.SelectAcc_Bank(a201["AccBankId"].ToString()).Name);

            // Only one account is the default: the last one marked.
            Assert.False((bool)a201["Default"]);
            Assert.True((bool)Acc_AccountsManager.SelectAcc_Accounts("202")[0]["Default"]);
            // Marking 201 as default clears the flag on 202, so the two reads after it swap
            // values.
            Assert.True(Acc_AccountsManager.UpdateAcc_AccountsDefault("201", true));
            Assert.True((bool)Acc_AccountsManager.SelectAcc_Accounts("201")[0]["Default"]);
            Assert.False((bool)Acc_AccountsManager.SelectAcc_Accounts("202")[0]["Default"]);

            Assert.Contains("202", Ids(Acc_AccountsManager.SelectAllAcc_Accounts()));
            Assert.Contains("201", Ids(Acc_AccountsManager.SelectAllAcc_Accounts2()));
            // The result (true, 0) means the lookup worked and no row uses account 202, which is
            // why the delete below succeeds.
            Assert.Equal(Tuple.Create(true, 0), Acc_AccountsManager.counterOfUsed_Accounts("202"));
            // The count call returns at least the largest id in use, so it is compared with an id,
            // not with a number of accounts.
            Assert.True(Acc_AccountsManager.CountAllAcc_Accounts() >= 202);
            Assert.True(Acc_AccountsManager.DeleteAcc_Accounts("202"));
            Assert.Equal(0, Acc_AccountsManager.SelectAcc_Accounts("202").Count);
        }

        [Fact]
        public void OpeningBalance_IsEnteredOnItsForm_AndRead()
        {
            AddAccount("301", "301-1");
            // This lookup goes by account number, not by account id.
            Assert.False(Acc_InitialAccountAmountManager.ExistAcc_InitialAccountAmountWithAccounts("301-1"));

            InitialAmountForm form = new InitialAmountForm();
            form.Show();
            // The combo's value is the account id. Choosing an account this way runs the form's
            // selection handling.
            Get<ComboBox>(form, "comboAccounts").SelectedValue = "301";
            Get<TextBox>(form, "textBoxAmount").Text = "750000";
            Click(form, "buttonSave_Click");
            // The success message shows that the save handler took its insert path.
            Assert.Equal("موجودی اولیه ثبت شد", PersianMessageBox.LastText);

            Assert.True(Acc_InitialAccountAmountManager.ExistAcc_InitialAccountAmountWithAccounts("301-1"));
            DataRowView stored = Acc_InitialAccountAmountManager.SelectAcc_InitialAccountAmountWithAccounts("301")[0];
            // The amount is stored as a long, as typed into the box.
            Assert.Equal(750000L, (long)stored["InitialAmount"]);
            // The end-of-year lookup by account and numeric year finds the same row.
            Assert.Equal(stored["Id"].ToString(), Acc_InitialAccountAmountManager.GetAcc_InitialAccountWithAccountsIDEndYear("301", int.Parse(Year))[0]["Id"].ToString());
            Assert.Contains(stored["Id"].ToString(), Ids(Acc_InitialAccountAmountManager.SelectAsYearAcc_InitialAccountAmount(int.Parse(Year))));
            // The count call returns the stored row's id, the largest in use, as the NextNumbers
            // test also shows.
            Assert.Equal(int.Parse(stored["Id"].ToString()), Acc_InitialAccountAmountManager.CountAcc_InitialAccountAmount());

            // The form shows the stored amount again and saves a change over it.
            form = new InitialAmountForm();
            form.Show();
            Get<ComboBox>(form, "comboAccounts").SelectedValue = "301";
            // Choosing the account fills the amount box with the stored value.
            Assert.Equal("750000", Get<TextBox>(form, "textBoxAmount").Text);
            Get<TextBox>(form, "textBoxAmount").Text = "800000";
            // Saving with an amount already stored for the account updates that row, so the lookup
            // by number reads 800000.
            Click(form, "buttonSave_Click");
            Assert.Equal(800000L, (long)Acc_InitialAccountAmountManager.SelectAcc_InitialAccountAmountWithAccountsNumber("301-1")[0]["InitialAmount"]);

            // Account 301 has no documents or transfers, so its balance is the opening amount
            // alone: 5.
            Assert.True(Acc_InitialAccountAmountManager.UpdateAcc_InitialAccountAmount(new InitialAmount(stored["Id"].ToString(), "301", 5, Year)));
            Assert.Equal(Tuple.Create(true, 5L), Acc_MoneyTransferManager.GetAccountBalance("301"));
            Assert.True(Acc_InitialAccountAmountManager.DeleteAcc_InitialAccountAmount(stored["Id"].ToString()));
            // After the delete, the account has no opening amount again.
            Assert.False(Acc_InitialAccountAmountManager.ExistAcc_InitialAccountAmountWithAccounts("301-1"));
        }

        [Fact]
        public void Documents_AreInsertedUpdatedFetchedListedSearchedAndDeleted()
        {
            AddAccount("401", "401-1");
            // Two categories of different natures hold the income document and the expense
            // document apart for the category searches.
            AddCategories("401", "401/1", Acc_MainCategory.NatureCategory.درآمد);
            AddCategories("402", "402/1", Acc_MainCategory.NatureCategory.هزینه);

            // The insert returns success and the stored id, here the given 4001.
            Tuple<bool, string> income = Acc_IncomDocumentManager.InsertAcc_IncomeDocument(
                new Acc_IncomDocument("4001", 90000, "401", "401/1", "1403/04/10", "1403/04/10", "آب بها", "401", Year));
            Assert.Equal(Tuple.Create(true, "4001"), income);
            // This update uses the longer constructor, which also sets the accounting code A-1.
            Assert.True(Acc_IncomDocumentManager.UpdateAcc_IncomeDocument(
                new Acc_IncomDocument("4001", 95000, "401", "401/1", "1403/04/11", "1403/04/10", "آب بها تیر", "401", "A-1", Year)));
            // The amount and the code read back from the stored row confirm that the update
            // reached the database.
            DataRowView inc = Acc_IncomDocumentManager.SelectAcc_IncomeDocument("4001")[0];
            Assert.Equal(95000L, (long)inc["Amount"]);
            Assert.Equal("A-1", inc["AccountingCode"]);

            // The expense insert returns the same kind of pair as the income insert.
            Tuple<bool, string> expense = Acc_ExpenseDocumentManager.InsertAcc_ExpenseDocuments(
                new Acc_ExpenseDocument("4002", 30000, "402", "402/1", "1403/04/12", "1403/04/12", "تعمیر", "401", Year));
            Assert.Equal(Tuple.Create(true, "4002"), expense);
            Assert.True(Acc_ExpenseDocumentManager.UpdateAcc_ExpenseDocuments(
                new Acc_ExpenseDocument("4002", 35000, "402", "402/1", "1403/04/12", "1403/04/12", "تعمیر پمپ", "401", Year)));
            Assert.Equal("تعمیر پمپ", Acc_ExpenseDocumentManager.SelectAcc_ExpenseDocuments("4002")[0]["Description"]);

            // The document is listed by numeric year, with no year, and by the second list call.
            Assert.Contains("4001", Ids(Acc_IncomDocumentManager.SelectAllAcc_IncomDocument(int.Parse(Year))));
            Assert.Contains("4001", Ids(Acc_IncomDocumentManager.SelectAllAcc_IncomDocument()));
            Assert.Contains("4001", Ids(Acc_IncomDocumentManager.SelectAllAcc_IncomDocument2()));
            Assert.Contains("4002", Ids(Acc_ExpenseDocumentManager.SelectAllAcc_ExpenseDocuments(int.Parse(Year))));
            // A year with no documents gives an empty list, not every document.
            Assert.Empty(Ids(Acc_ExpenseDocumentManager.SelectAllAcc_ExpenseDocuments(1390)));

            // Searches by date range (all years or one), both kinds together, and by category.
            Assert.Equal(new[] { "4001" }, Ids(Acc_IncomDocumentManager.searchDateFilter("1403/04/11", "1403/04/11", "همه")));
            // Filtered by the test year over a range after 4001's date, the income search is
            // empty, even though 4002 falls in the range, because 4002 is an expense.
            Assert.Empty(Ids(Acc_IncomDocumentManager.searchDateFilter("1403/04/12", "1403/04/30", Year)));
            // An empty year string also searches every year.
            Assert.Equal(new[] { "4002" }, Ids(Acc_ExpenseDocumentManager.searchDateFilter("1403/04/12", "1403/04/12", "")));
            // Both kinds come back in one view, income first, over a range that covers both.
            Assert.Equal(new[] { "4001", "4002" }, Ids(Acc_IncomDocumentManager.searchDateFilterAllDoc("1403/04/11", "1403/04/12")));
            // An empty main id together with a sub id filters by sub-category.
            Assert.Equal(new[] { "4001" }, Ids(Acc_IncomDocumentManager.SelectDocWithCategory("1403/04/01", "1403/04/31", "", "401/1")));
            // A main id together with an empty sub id filters by main category.
            Assert.Equal(new[] { "4002" }, Ids(Acc_ExpenseDocumentManager.SelectDocWithCategory("1403/04/01", "1403/04/31", "402", "")));
            // Expense 4002 sits under main 402, so main 401 finds nothing.
            Assert.Empty(Ids(Acc_ExpenseDocumentManager.SelectDocWithCategory("1403/04/01", "1403/04/31", "401", "")));

            Assert.True(Acc_IncomDocumentManager.DeleteAcc_IncomeDocument("4001"));
            Assert.True(Acc_ExpenseDocumentManager.DeleteAcc_ExpenseDocuments("4002"));
            // Each select returns an empty view once its document is gone.
            Assert.Equal(0, Acc_IncomDocumentManager.SelectAcc_IncomeDocument("4001").Count);
            Assert.Equal(0, Acc_ExpenseDocumentManager.SelectAcc_ExpenseDocuments("4002").Count);
        }

        [Fact]
        public void Transfers_MoveMoneyBetweenAccounts_AndMakeTheBalance()
        {
            AddAccount("501", "501-1");
            AddAccount("502", "502-1");
            AddCategories("501", "501/1", Acc_MainCategory.NatureCategory.درآمد);
            // Account 501 opens with 1000000 and account 502 with zero.
            AddOpening("501", "501", 1000000);
            AddOpening("502", "502", 0);
            Assert.True(Acc_IncomDocumentManager.InsertAcc_IncomeDocument(new Acc_IncomDocument("5001", 250000, "501", "501/1", "1403/05/01", "1403/05/01", "", "501", Year)).Item1);
            Assert.True(Acc_ExpenseDocumentManager.InsertAcc_ExpenseDocuments(new Acc_ExpenseDocument("5002", 50000, "501", "501/1", "1403/05/02", "1403/05/02", "", "501", Year)).Item1);
            // Another year's movements do not count in this year's balance.
            Assert.True(Acc_ExpenseDocumentManager.InsertAcc_ExpenseDocuments(new Acc_ExpenseDocument("5003", 7, "501", "501/1", "1402/05/02", "1402/05/02", "", "501", "1402")).Item1);

            // The transfer moves 300000 from 501 to 502. Balance of 501: 1000000 + 250000 − 50000
            // − 300000 = 900000. The expense of 7 from another year is left out; counting it would
            // give 899993.
            Assert.True(Acc_MoneyTransferManager.InsertAcc_MoneyTransfer(new Acc_MoneyTransfer("5001", "501", "502", 300000, "1403/05/03", "به صندوق", Year)));
            Assert.Equal(Tuple.Create(true, 900000L), Acc_MoneyTransferManager.GetAccountBalance("501"));
            // Balance of 502: 0 + 300000.
            Assert.Equal(Tuple.Create(true, 300000L), Acc_MoneyTransferManager.GetAccountBalance("502"));

            Assert.Contains("5001", Ids(Acc_MoneyTransferManager.SelectAllAcc_MoneyTransfers()));
            Assert.Contains("5001", Ids(Acc_MoneyTransferManager.SelectAllAcc_MoneyTransfers(int.Parse(Year))));
            // With no year, the search covers every year.
            Assert.Equal(new[] { "5001" }, Ids(Acc_MoneyTransferManager.searchDateFilter("1403/05/03", "1403/05/03")));
            // With another year, the same range finds nothing.
            Assert.Empty(Ids(Acc_MoneyTransferManager.searchDateFilter("1403/05/03", "1403/05/03", "1402")));
            // The count is again the largest transfer id, so it is at least 5001.
            Assert.True(Acc_MoneyTransferManager.CountAllAcc_MoneyTransfers() >= 5001);

            Assert.True(Acc_MoneyTransferManager.DeleteAcc_MoneyTransfer("5001"));
            // Removing the transfer gives the 300000 back to 501: 900000 + 300000 = 1200000.
            Assert.Equal(Tuple.Create(true, 1200000L), Acc_MoneyTransferManager.GetAccountBalance("501"));
        }

        [Fact]
        public void Persons_AreAddedEditedListedAndDeleted()
        {
            AddPerson("601");
            // The update rewrites every field, including the organization name and the mobile
            // number.
            Assert.True(Acc_PersonsManager.UpdateAcc_Person(new Acc_Persons("601", "علی", "رضایی", "شرکت آب", "2", "قم", "0935", "025", "پیمانکار")));
            DataRowView p = Acc_PersonsManager.SelectAcc_Person("601")[0];
            Assert.Equal("شرکت آب", p["OrganizationName"]);
            Assert.Equal("0935", p["Mobile"]);
            Assert.Contains("601", Ids(Acc_PersonsManager.SelectAllAcc_Persons()));
            // Here too, the count means the largest id in use.
            Assert.True(Acc_PersonsManager.CountAllAcc_Persons() >= 601);
            Assert.True(Acc_PersonsManager.DeleteAcc_Person("601"));
            Assert.Equal(0, Acc_PersonsManager.SelectAcc_Person("601").Count);
        }

        [Fact]
        public void Cheques_AreRecordedWithStatusAccountAndDocument()
        {
            AddAccount("701", "701-1");
            AddPerson("701");
            AddCategories("701", "701/1", Acc_MainCategory.NatureCategory.هزینه);

            // Issued cheque: insert, edit (its date comes under another parameter name), status, document link.
            Assert.True(Acc_PaymentChequeManager.InsertAcc_PaymentCheque(new Acc_PaymentCheque("7001", "701", "701", 40000, "1403/06/01", "S-7001", "1403/07/01", "", true, Acc_PaymentCheque.PaymentChequeStatus.General)));
            Assert.True(Acc_PaymentChequeManager.UpdateAcc_PaymentCheque(new Acc_PaymentCheque("7001", "701", "701", 45000, "1403/06/02", "S-7001", "1403/07/02", "اصلاح", false, Acc_PaymentCheque.PaymentChequeStatus.General)));
            // The status changes through its own call, without rewriting the rest of the cheque.
            Assert.True(Acc_PaymentChequeManager.UpdateStatusAcc_PaymentCheque("7001", Acc_PaymentCheque.PaymentChequeStatus.Passed));
            // The expense document's returned id is linked to the cheque together with a date.
            Tuple<bool, string> doc = Acc_ExpenseDocumentManager.InsertAcc_ExpenseDocuments(new Acc_ExpenseDocument("7001", 45000, "701", "701/1", "1403/07/02", "1403/07/02", "چک 7001", "701", Year));
            Assert.True(Acc_PaymentChequeManager.UpdateExpenseDocumentIDAcc_PaymentCheque("7001", doc.Item2, "1403/07/02"));
            DataRowView paid = Acc_PaymentChequeManager.SelectAcc_PaymentCheque("7001")[0];
            Assert.Equal(45000L, (long)paid["Amount"]);
            // The date given in the update is read back from the ReceivedDate column.
            Assert.Equal("1403/06/02", paid["ReceivedDate"]);
            // Status is stored as the enum's number and compared as an int.
            Assert.Equal((int)Acc_PaymentCheque.PaymentChequeStatus.Passed, (int)paid["Status"]);
            Assert.Equal("7001", paid["ExpenseDocumentID"]);
            // The payment cheque manager also reads the linked expense document by its id.
            Assert.Equal("چک 7001", Acc_PaymentChequeManager.SelectAcc_ExpenseDocuments(paid["ExpenseDocumentID"].ToString())[0]["Description"]);
            // The search finds 7001 on the day used both for its later cheque date and for its
            // document link.
            Assert.Equal(new[] { "7001" }, Ids(Acc_PaymentChequeManager.searchDateFilter("1403/07/02", "1403/07/02")));
            Assert.Contains("7001", Ids(Acc_PaymentChequeManager.SelectAllAcc_PaymentCheque()));
            Assert.True(Acc_PaymentChequeManager.CountAllAcc_PaymentCheque() >= 7001);

            // Received cheque: insert without an account, status, the account it goes to, document link.
            Assert.True(Acc_ReceivedChequeManager.InsertAcc_ReceivedCheque(new Acc_ReceivedCheque("7002", "", "701", 60000, "1403/06/05", "R-7002", "1403/08/01", "", false, Acc_ReceivedCheque.ReceivedChequeStatus.General)));
            // The status is set with the payment enum's Return, and is read back equal, as a
            // number, to the received enum's Return.
            Assert.True(Acc_ReceivedChequeManager.UpdateStatusAcc_ReceivedCheque("7002", Acc_PaymentCheque.PaymentChequeStatus.Return));
            Assert.True(Acc_ReceivedChequeManager.UpdateAccountNumberAcc_PaymentCheque("7002", "701"));
            // Links income document 7002 together with a date, in the same way as the payment
            // cheque's link.
            Assert.True(Acc_ReceivedChequeManager.UpdateIncomeDocumentIDAcc_ReceivedCheque("7002", "7002", "1403/08/01"));
            DataRowView received = Acc_ReceivedChequeManager.SelectAcc_ReceivedCheque("7002")[0];
            Assert.Equal((int)Acc_ReceivedCheque.ReceivedChequeStatus.Return, (int)received["Status"]);
            Assert.Equal("701", received["AccAccountId"]);
            Assert.Equal("7002", received["IncomeDocumentID"]);
            Assert.Equal(new[] { "7002" }, Ids(Acc_ReceivedChequeManager.searchDateFilter("1403/08/01", "1403/08/01")));
            Assert.Contains("7002", Ids(Acc_ReceivedChequeManager.SelectAllAcc_ReceivedCheque()));
            Assert.True(Acc_ReceivedChequeManager.CountAllAcc_ReceivedCheque() >= 7002);

            Assert.True(Acc_PaymentChequeManager.DeleteAcc_PaymentCheque("7001"));
            Assert.True(Acc_ReceivedChequeManager.DeleteAcc_ReceivedCheque("7002"));
            // After the delete, the select returns an empty view, so FirstOrDefault gives null.
            Assert.Null(Acc_PaymentChequeManager.SelectAcc_PaymentCheque("7001").Cast<DataRowView>().FirstOrDefault());
        }

        [Fact]
        public void AccountingYears_AreAddedEditedActivatedClosedAndRemoved()
        {
            // A new year starts as neither active nor closed, as the reads below check.
            Assert.True(AccountingYearManager.AddAccountingYear("1399", "سال قدیم"));
            Assert.True(AccountingYearManager.EditAccountingYear("1399", "سال ۹۹"));
            AccountingYear y = AccountingYearManager.GetAccountingYear("1399");
            Assert.Equal("سال ۹۹", y.Description);
            Assert.False(y.IsActive);
            Assert.False(y.IsClosed);
            Assert.Contains(AccountingYearManager.GetAccountingYearsList(), a => a.Year == "1399");
            // The table view holds exactly one row for this year.
            Assert.Equal(1, AccountingYearManager.GetAccountingYears().Cast<DataRowView>().Count(r => (string)r["Year"] == "1399"));

            // Marks the year active. The active list then shows it.
            Assert.True(AccountingYearManager.UpdateActiveState("1399", true));
            Assert.Contains(AccountingYearManager.GetActiveAccountingYearsList(), a => a.Year == "1399");
            // The fixture's year stays first in the active list, even while another year is active
            // too.
            Assert.Equal(Year, AccountingYearManager.GetActiveAccountingYearsList()[0].Year);
            Assert.True(AccountingYearManager.UpdateActiveState("1399", false));
            // Once deactivated, the year is gone from the active view.
            Assert.DoesNotContain(AccountingYearManager.GetActiveAccountingYears().Cast<DataRowView>(), r => (string)r["Year"] == "1399");

            Assert.True(AccountingYearManager.RemoveAccountingYear("1399"));
            // A removed year reads back as null.
            Assert.Null(AccountingYearManager.GetAccountingYear("1399"));
        }

        [Fact]
        public void Reports_ListMovementsByDate_AndOneAccountsDetail()
        {
            AddAccount("801", "801-1");
            AddAccount("802", "802-1");
            AddCategories("801", "801/1", Acc_MainCategory.NatureCategory.درآمد);
            // All three movements fall on different days inside one report range.
            Assert.True(Acc_IncomDocumentManager.InsertAcc_IncomeDocument(new Acc_IncomDocument("8001", 100, "801", "801/1", "1403/09/01", "1403/09/01", "", "801", Year)).Item1);
            Assert.True(Acc_ExpenseDocumentManager.InsertAcc_ExpenseDocuments(new Acc_ExpenseDocument("8002", 40, "801", "801/1", "1403/09/02", "1403/09/02", "", "801", Year)).Item1);
            // The transfer sends 10 from 801 to 802.
            Assert.True(Acc_MoneyTransferManager.InsertAcc_MoneyTransfer(new Acc_MoneyTransfer("8003", "801", "802", 10, "1403/09/03", "", Year)));

            // The income, the expense and the transfer each appear once, in the order of their
            // dates.
            DataView all = Acc_ReportManager.SelectAcc_ReportWithDate("1403/09/01", "1403/09/03");
            Assert.Equal(new[] { "8001", "8002", "8003" }, Ids(all));

            // The range covers the whole month, not just the three days of the movements.
            DataView detail = Acc_ReportManager.SelectAcc_ReportWithAccount_Detial("801", "1403/09/01", "1403/09/30");
            // Deposits minus withdrawals for 801: 100 − 40 − 10 = 50. The transfer counts as a
            // withdrawal for the sending account.
            Assert.Equal(100L - 40 - 10, detail.Cast<DataRowView>().Sum(r => Convert.ToInt64(r["Deposit"]) - Convert.ToInt64(r["Withdrawal"])));
            DataView other = Acc_ReportManager.SelectAcc_ReportWithAccount_Detial("802", "1403/09/01", "1403/09/30");
            // Account 802 sees only the transfer.
            Assert.Equal(new[] { "8003" }, Ids(other));
            // For the receiving account, the transfer is a deposit of 10.
            Assert.Equal(10L, Convert.ToInt64(other[0]["Deposit"]));
        }

        [Fact]
        public void NextNumbers_AreTheLargestIdInUse_ComparedAsNumbers()
        {
            // next is one above the largest person id so far, so all three new ids lie above the
            // earlier ones.
            int next = Acc_PersonsManager.CountAllAcc_Persons() + 1;
            AddPerson(next.ToString());
            AddPerson((next * 10).ToString());
            AddPerson((next + 1).ToString());
            // The largest by number is next * 10. For next = 7, the ids are 7, 70 and 8; comparing
            // as text would pick 8.
            Assert.Equal(next * 10, Acc_PersonsManager.CountAllAcc_Persons());

            // Main category 9 is the parent of the two sub-categories below.
            Assert.True(Acc_MainCategoryManager.InsertAcc_MainCategorys(new Acc_MainCategory("9", "نه", Acc_MainCategory.NatureCategory.هزینه)));
            Assert.True(Acc_SubCategoryManager.InsertAcc_SubCategorys(new Acc_SubCategory("9/9", "نه نه", "9")));
            Assert.True(Acc_SubCategoryManager.InsertAcc_SubCategorys(new Acc_SubCategory("9/100000", "نه صد", "9")));
            // With sub ids 9/9 and 9/100000 the result is 100000, so the part after the slash is
            // compared as a number. As text, 9/9 would rank last.
            Assert.Equal(100000, Acc_SubCategoryManager.CountAllAcc_SubCategory());
            // The main category count is again the largest code, so it is at least 9.
            Assert.True(Acc_MainCategoryManager.CountAllAcc_MainCategory() >= 9);
        }

        // ---- rules and error paths ----

        [Fact]
        public void CategoryDelete_IsRefusedWhileUsed_WithTheCodesMessage()
        {
            AddCategories("121", "121/1", Acc_MainCategory.NatureCategory.هزینه);
            AddAccount("121", "121-1");
            // One expense document uses both the main category and the sub-category, and this
            // blocks both deletes.
            Assert.True(Acc_ExpenseDocumentManager.InsertAcc_ExpenseDocuments(new Acc_ExpenseDocument("1201", 1, "121", "121/1", "1403/01/01", "1403/01/01", "", "121", Year)).Item1);

            // The refused delete returns false and shows the message checked next.
            Assert.False(Acc_MainCategoryManager.DeleteAcc_MainCategorys("121"));
            Assert.Equal("این دسته بندی در قسمت های مختلف نرم افزار مانند اسناد استفاده شده است ابتدا تمام آنها را پاک کنید", PersianMessageBox.LastText);
            // Cleared so the next assertion proves the sub-category delete raised its own message.
            PersianMessageBox.LastText = null;
            Assert.False(Acc_SubCategoryManager.DeleteAcc_SubCategorys("121/1"));
            Assert.Equal("این دسته بندی در قسمت های مختلف نرم افزار مانند اسناد استفاده شده است ابتدا تمام آنها را پاک کنید", PersianMessageBox.LastText);
            // The refused delete leaves the row as it was.
            Assert.Equal("زیر 121/1", Acc_SubCategoryManager.GetAcc_SubCategoryName("121/1"));

            // Once the document is gone, both deletes go through, the sub-category before the main
            // category.
            Assert.True(Acc_ExpenseDocumentManager.DeleteAcc_ExpenseDocuments("1201"));
            Assert.True(Acc_SubCategoryManager.DeleteAcc_SubCategorys("121/1"));
            Assert.True(Acc_MainCategoryManager.DeleteAcc_MainCategorys("121"));
        }

        [Fact]
        public void AccountDelete_IsRefusedWhileUsed_AndCountsTheUses()
        {
            AddAccount("221", "221-1");
            AddOpening("221", "221", 10);
            AddPerson("221");
            Assert.True(Acc_PaymentChequeManager.InsertAcc_PaymentCheque(new Acc_PaymentCheque("2201", "221", "221", 5, "1403/01/01", "S", "1403/02/01", "", false, Acc_PaymentCheque.PaymentChequeStatus.General)));
            // There are two uses: the opening amount and the payment cheque that names the
            // account.
            Assert.Equal(Tuple.Create(true, 2), Acc_AccountsManager.counterOfUsed_Accounts("221"));

            Assert.False(Acc_AccountsManager.DeleteAcc_Accounts("221"));
            // Only the start of the message is checked.
            Assert.StartsWith("این حساب در قسمت های مختلف نرم افزار استفاده شده است", PersianMessageBox.LastText);
            // The refused delete leaves the account in place.
            Assert.Equal(1, Acc_AccountsManager.SelectAcc_Accounts("221").Count);
        }

        [Fact]
        public void PersonDelete_IsRefusedWhileAChequeNamesThePerson()
        {
            AddAccount("621", "621-1");
            AddPerson("621");
            // A received cheque that names person 621 blocks the person's delete.
            Assert.True(Acc_ReceivedChequeManager.InsertAcc_ReceivedCheque(new Acc_ReceivedCheque("6201", "621", "621", 5, "1403/01/01", "R", "1403/02/01", "", false, Acc_ReceivedCheque.ReceivedChequeStatus.General)));
            Assert.False(Acc_PersonsManager.DeleteAcc_Person("621"));
            Assert.StartsWith("چک هایی به نام این شخص", PersianMessageBox.LastText);
            // The person row is still there after the refusal.
            Assert.Equal(1, Acc_PersonsManager.SelectAcc_Person("621").Count);
        }

        [Fact]
        public void Balance_WithoutOpeningAmount_AsksAndGivesNothingWhenRefused()
        {
            AddAccount("521", "521-1");
            string asked = null;
            // Answers No to the prompt offering an opening amount, and keeps the question's text.
            PersianMessageBox.Responder = text => { asked = text; return DialogResult.No; };
            // When the prompt is refused, the result is (false, 0) and no balance is worked out.
            Assert.Equal(Tuple.Create(false, 0L), Acc_MoneyTransferManager.GetAccountBalance("521"));
            Assert.Equal("برای این حساب ، تنظیمات ابتدای دوره انجام نشده است، مایل به ثبت موجودی اولیه هستید؟", asked);
            // An id that matches no account also gives (false, 0).
            Assert.Equal(Tuple.Create(false, 0L), Acc_MoneyTransferManager.GetAccountBalance("no such account"));
        }

        [Fact]
        public void ChequeDocumentLink_IsClearedByAnEmptyDate()
        {
            AddAccount("721", "721-1");
            AddPerson("721");
            Assert.True(Acc_PaymentChequeManager.InsertAcc_PaymentCheque(new Acc_PaymentCheque("7201", "721", "721", 5, "1403/01/01", "S", "1403/02/01", "", false, Acc_PaymentCheque.PaymentChequeStatus.General)));
            // The cheque is linked first, then cleared with an empty id and an empty date.
            Assert.True(Acc_PaymentChequeManager.UpdateExpenseDocumentIDAcc_PaymentCheque("7201", "99", "1403/02/01"));
            Assert.True(Acc_PaymentChequeManager.UpdateExpenseDocumentIDAcc_PaymentCheque("7201", "", ""));
            DataRowView cheque = Acc_PaymentChequeManager.SelectAcc_PaymentCheque("7201")[0];
            // Clearing stores DBNull in both columns, not empty strings.
            Assert.Equal(DBNull.Value, cheque["ExpenseDocumentID"]);
            Assert.Equal(DBNull.Value, cheque["ExpenseDocumentDate"]);
        }

        [Fact]
        public void ClosedYear_LeavesTheOpenList_UntilReopened()
        {
            // A new year is open until it is closed.
            Assert.True(AccountingYearManager.AddAccountingYear("1398", ""));
            Assert.Contains(AccountingYearManager.GetOpenAccountingYearsList(), a => a.Year == "1398");
            // Closing the year sets IsClosed and drops the year from both open reads.
            Assert.True(AccountingYearManager.UpdateCloseState("1398", true));
            Assert.True(AccountingYearManager.GetAccountingYear("1398").IsClosed);
            Assert.DoesNotContain(AccountingYearManager.GetOpenAccountingYearsList(), a => a.Year == "1398");
            Assert.DoesNotContain(AccountingYearManager.GetOpenAccountingYears().Cast<DataRowView>(), r => (string)r["Year"] == "1398");
            // Reopening puts the year back in the open list.
            Assert.True(AccountingYearManager.UpdateCloseState("1398", false));
            Assert.Contains(AccountingYearManager.GetOpenAccountingYearsList(), a => a.Year == "1398");
            // The year is removed so that it does not remain in the database for later runs.
            Assert.True(AccountingYearManager.RemoveAccountingYear("1398"));
        }

        [Fact]
        public void AddCategory_RefusesACodeAlreadyUsed()
        {
            Assert.True(Acc_MainCategoryManager.InsertAcc_MainCategorys(new Acc_MainCategory("131", "اول", Acc_MainCategory.NatureCategory.هزینه)));
            Acc_Cat add = new Acc_Cat(1);
            Get<TextBox>(add, "textboxCodeCat1").Text = "131";
            Get<TextBox>(add, "textboxNameCat1").Text = "دوم";
            // The nature differs from the stored row, yet the code alone blocks the insert.
            Get<RadioButton>(add, "radioCat1incom").Checked = true;
            Click(add, "buttonAddCat1_Click");
            // The handler reports the clash instead of inserting.
            Assert.Equal("این کد در دسته معین وجود دارد", PersianMessageBox.LastText);
            // The stored title is unchanged.
            Assert.Equal("اول", Acc_MainCategoryManager.GetAcc_MainCategoryName("131"));
        }

        [Fact]
        public void AddSubCategory_AsksForTheMainCategoryFirst()
        {
            // Opened as the chart screen's add-sub button opens it, with no main category picked.
            Acc_Cat sub = new Acc_Cat(2);
            Get<TextBox>(sub, "textBoxCodeSub1").Text = "141/1";
            Get<TextBox>(sub, "textBoxNameSub1").Text = "بی سرفصل";
            // No main id has been picked, so the handler shows its message and stops before
            // inserting.
            Click(sub, "AddSub1_Click");
            Assert.Equal("دسته معین را انتخاب کنید", PersianMessageBox.LastText);
            // No row exists for the code afterwards.
            Assert.Empty(Acc_SubCategoryManager.SelectAcc_SubCategors("141/1"));
        }

        // ---- grid status icons ----

        [Fact]
        public void RowIcon_IsTheIconOfTheRowStatus_ReadFromItsOwnResource()
        {
            // Each status icon is read from the program's own resources, so no icon file needs to
            // lie in the working folder.
            string folder = Environment.CurrentDirectory;
            // A new empty folder with a unique name becomes the working folder, so any read of an
            // icon file by relative path would fail.
            string empty = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "wb-icons-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(empty);
            Environment.CurrentDirectory = empty;
            try
            {
                // The icon set exposes one byte array for each status.
                DataGridViewIcons icons = new DataGridViewIcons();
                DataTable rows = new DataTable();
                rows.Columns.Add("CompanyStatus", typeof(int));
                rows.Columns.Add("CompanyStatusImage", typeof(byte[]));
                // Statuses 0 to 4 map to Blank, Proof, Edit, Reject and Sent.
                var expected = new Dictionary<int, byte[]> { { 0, icons.Blank }, { 1, icons.Proof }, { 2, icons.Edit }, { 3, icons.Reject }, { 4, icons.Sent } };
                foreach (var status in expected)
                {
                    // Each array must hold data, so an empty array cannot pass the check.
                    Assert.NotEmpty(status.Value);
                    // The row starts with a null image, so the value checked can only come from
                    // DoIconImages.
                    DataRow row = rows.Rows.Add(status.Key, null);
                    ChangeRowsIcon.DoIconImages(row, icons);
                    // Same checks reference identity: the test requires the row to hold the very
                    // array the icon set exposes.
                    Assert.Same(status.Value, row["CompanyStatusImage"]);
                }
            }
            finally
            {
                // The working folder is restored and the temporary folder removed even when an
                // assertion fails.
                Environment.CurrentDirectory = folder;
                System.IO.Directory.Delete(empty, true);
            }
        }
    }
}

/*
 * Calls the program's static tax managers directly, then checks the stored rows and the
 * remaining-debt views built from them. Every tax document needs an existing subscription, so a
 * test first creates its own with AddSubscriber, using numbers counting up from 7101. Refusals are
 * checked through the box text they show: LastMessageOf clears PersianMessageBox.LastText, runs
 * the action and returns whatever text was set, or null when no box appeared. Slip and Desk fill
 * every field except the ones a test varies. Remaining picks the one remainder of a tax code out
 * of a fee view. Tests that change the culture or the saved online-pay settings restore them in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using TabStripApp;
using TabStripApp.Classes;
using TabStripApp.Classes.Tax;
using Xunit;

namespace WaterBilling.Tests
{
    /// <summary>
    /// The tax part (issue 7) through the program's own managers: opening balances and year end, slip and
    /// desk payments, taxes paid online, automation values and reminder templates, then the rules they rest on.
    /// Subscriptions 7100..7199 and national codes 71000000xx belong to these tests. Tax codes are the seeded
    /// ones ("1" water, "2" garbage, "3" renovation), plus "71", whose tariff bands only these tests set.
    /// </summary>
    [Collection("Database")]
    public class TaxTests
    {
        /// <summary>
        /// The fixture's current year. NextYear is the year that year end carries balances into.
        /// </summary>
        private const string Year = DatabaseFixture.Year;
        private const string NextYear = "1404";

        /// <summary>
        /// Adds a subscription whose two numbers are both the given number, with the given national
        /// code and fixed other fields. Tax documents for an unknown subscription are refused, as
        /// the refusal tests show.
        /// </summary>
        private static void AddSubscriber(int number, string nationalCode)
        {
            Assert.True(ParticipationManager.AddParticipation(new Participation(number, number, nationalCode, 1, 1, "", "", "", "1", "",
                "", "", "", ".....................", "", 1, 1, "", 1, 4, true)));
        }

        private static string LastMessageOf(Action action)
        {
            // Cleared first, so null afterwards means the action showed no box.
            ECP.PersianMessageBox.LastText = null;
            action();
            return ECP.PersianMessageBox.LastText;
        }

        private static TaxSlipPaymentDoc Slip(string number, int subscriber, string code, long amount, string date, string slipNumber, string varizId)
        {
            // The payer name, account ACC-1 and year are fixed. slipNumber and varizId are the two
            // values checked for duplicates.
            return new TaxSlipPaymentDoc(number, subscriber, code, amount, date, "پرداخت کننده", slipNumber, "ACC-1", Year, "", varizId);
        }

        private static TaxDirectPaymentDoc Desk(string number, int subscriber, string code, long amount, string date)
        {
            return new TaxDirectPaymentDoc(number, subscriber, code, amount, date, "پرداخت کننده", "صندوقدار", Year, "");
        }

        private static long Remaining(DataView fees, string code)
        {
            // Single() requires exactly one row for the code in the view, so a test fails if a
            // code appears twice.
            return fees.Cast<DataRowView>().Where(r => (string)r["TaxDefinitionCode"] == code).Select(r => Convert.ToInt64(r["Remaining"])).Single();
        }

        // Job 1: opening balances.
        [Fact]
        public void OpeningBalance_IsAddedFoundUpdatedAndDeleted()
        {
            AddSubscriber(7101, "7100000001");
            // The arguments are year, subscription, tax code, debit (Bedehkar) and credit
            // (Bestankar).
            Assert.True(TaxInitialDocManagment.AddTaxInitialDoc(new TaxInitialDoc(Year, 7101, "2", 5000, 0)));

            TaxInitialDoc found = TaxInitialDocManagment.GetTaxInitialDoc_PrimaryKey(Year, 7101, "2").Single();
            Assert.Equal(5000, found.Bedehkar);
            Assert.True(TaxInitialDocManagment.UpdateTaxInitialDoc(new TaxInitialDoc(Year, 7101, "2", 6000, 100)));
            // Looked up by national code with the check flag set, so only entered rows come back.
            found = TaxInitialDocManagment.GetTaxInitialDoc_NationalCode(Year, "7100000001", true).Single();
            // Bedehkar and Bestankar are long, hence 6000L and 100L. Boxed int and long values are
            // not equal.
            Assert.Equal(new object[] { 7101, "2", 6000L, 100L }, new object[] { found.ParticipationNum, found.TaxDefinitionCode, found.Bedehkar, found.Bestankar });
            Assert.Contains(TaxInitialDocManagment.GetTaxInitialDoc(), d => d.ParticipationNum == 7101);

            Assert.True(TaxInitialDocManagment.DeleteTaxInitialDoc(Year, 7101, "2"));
            Assert.Empty(TaxInitialDocManagment.GetTaxInitialDoc_ParticipationNum(Year, 7101, "2"));
        }

        // Opening balances: "check" lists only what was entered; without it every tax type is listed, at zero.
        [Fact]
        public void OpeningBalance_CheckFlag_ListsOnlyEnteredOrEveryTaxType()
        {
            AddSubscriber(7102, "7100000002");
            Assert.True(TaxInitialDocManagment.AddTaxInitialDoc(new TaxInitialDoc(Year, 7102, "3", 800, 0)));

            // With check set, only the entered code 3 is listed.
            Assert.Equal(new[] { "3" }, TaxInitialDocManagment.GetTaxInitialDoc_ParticipationNum(Year, 7102, true).Select(d => d.TaxDefinitionCode));
            var all = TaxInitialDocManagment.GetTaxInitialDoc_ParticipationNum(Year, 7102, false);
            // Without check, every seeded tax type is listed, and the ones not entered appear at
            // zero.
            Assert.Equal(new[] { "1", "2", "3" }, all.Select(d => d.TaxDefinitionCode));
            Assert.Equal(new long[] { 0, 0, 800 }, all.Select(d => d.Bedehkar));
            // Tax 1 was never entered, so the checked list for it is empty. The unchecked one
            // still yields one zero row.
            Assert.Empty(TaxInitialDocManagment.GetTaxInitialDoc_ParticipationNumForOneTax(Year, 7102, "1", true));
            Assert.Single(TaxInitialDocManagment.GetTaxInitialDoc_NationalCodeForOneTax(Year, "7100000002", "1", false));
        }

        // Opening balances: the three refusals the code turns into its own messages.
        [Fact]
        public void OpeningBalance_Refusals_ShowTheCodesMessages()
        {
            AddSubscriber(7103, "7100000003");
            Assert.True(TaxInitialDocManagment.AddTaxInitialDoc(new TaxInitialDoc(Year, 7103, "1", 10, 0)));

            // A second opening balance for the same year, subscription and code is refused. The
            // first value, 10, is kept, as the last assertion shows.
            Assert.Equal("برای این اشتراک مقادیر ثبت شده است",
                LastMessageOf(() => Assert.False(TaxInitialDocManagment.AddTaxInitialDoc(new TaxInitialDoc(Year, 7103, "1", 20, 0)))));
            // Subscription 7199 was never added.
            Assert.Equal("اشتراکی بااین شماره وجود ندارد",
                LastMessageOf(() => Assert.False(TaxInitialDocManagment.AddTaxInitialDoc(new TaxInitialDoc(Year, 7199, "1", 20, 0)))));
            // A null tax code is refused with the choose-a-type message.
            Assert.Equal("نوع قبض را انتخاب کنید",
                LastMessageOf(() => Assert.False(TaxInitialDocManagment.AddTaxInitialDoc(new TaxInitialDoc(Year, 7103, null, 20, 0)))));
            Assert.Equal(10, TaxInitialDocManagment.GetTaxInitialDoc_PrimaryKey(Year, 7103, "1").Single().Bedehkar);
        }

        // Job 1 year end and the sums that make a debt: opening debt + bill's own charge - slip - desk payments,
        // carried into the next year; a credit is carried as a credit.
        [Fact]
        public void YearEnd_CarriesEachTaxDebtIntoTheNextYear()
        {
            AddSubscriber(7104, "7100000004");
            Assert.True(TaxInitialDocManagment.AddTaxInitialDoc(new TaxInitialDoc(Year, 7104, "2", 5000, 0)));
            Assert.True(TaxInitialDocManagment.AddTaxInitialDoc(new TaxInitialDoc(Year, 7104, "3", 0, 700)));
            // A bill shows the earlier debt (1000) in its total; only its own charge (1500) adds to the debt.
            Assert.True(BillManager.AddBill(new Bill(71040001, 7104, "2", "71040001", Year, 1, 2500, "", "", 0, 0, 0, 1000, 0, 0, "", "",
                false, "", "", null, 0, 1500, 1, "")));
            // The slip and desk payments are numbered by GetNextId, so they do not depend on
            // numbers used by other tests.
            Assert.True(TaxSlipPaymentDocMangment.AddTaxSlipPaymentDoc(Slip(TaxSlipPaymentDocMangment.GetNextId(), 7104, "2", 1200, "1403/5/1", "F-7104", "V-7104")));
            Assert.True(TaxDirectPaymentDocManagment.AddTaxDirectPaymentDoc(Desk(TaxDirectPaymentDocManagment.GetNextId(), 7104, "2", 300, "1403/6/1")));

            DataView fees = TaxSlipPaymentDocMangment.GetTaxSlipPaymentDocTax(Year, 7104, true);
            // 5000 + 1500 − 1200 − 300 = 5000. The bill's earlier debt of 1000 is not counted
            // again.
            Assert.Equal(5000 + 1500 - 1200 - 300, Remaining(fees, "2"));
            // Tax 3 has only a credit of 700, so its remainder is −700.
            Assert.Equal(-700, Remaining(fees, "3"));
            // With check set, only the two codes that have entries appear.
            Assert.Equal(2, fees.Count);

            // Writes next year's opening balances from these remainders.
            Assert.True(TaxInitialDocManagment.GetDeptAmountAndAddTaxEndDocs(Year, NextYear, 7104));
            DataView next = TaxDirectPaymentDocManagment.GetTaxPaymentDocTaxByNationalCode(NextYear, "7100000004", true);
            Assert.Equal(5000, Remaining(next, "2"));
            Assert.Equal(-700, Remaining(next, "3"));
            // Running year end a second time does not add on top: the next-year remainder stays at
            // 5000.
            Assert.True(TaxInitialDocManagment.GetDeptAmountAndAddTaxEndDocs(Year, NextYear, 7104));
            Assert.Equal(5000, Remaining(TaxDirectPaymentDocManagment.GetTaxPaymentDocTax(NextYear, 7104, "2", true), "2"));
        }

        // Job 2: payments by bank slip.
        [Fact]
        public void SlipPayment_IsAddedFoundUpdatedAndDeleted()
        {
            AddSubscriber(7105, "7100000005");
            // GetNextId returns the next free document number as a string.
            string number = TaxSlipPaymentDocMangment.GetNextId();
            Assert.True(TaxSlipPaymentDocMangment.AddTaxSlipPaymentDoc(Slip(number, 7105, "1", 42000, "1403/2/5", "F-7105", "V-7105")));

            TaxSlipPaymentDoc found = TaxSlipPaymentDocMangment.GetTaxSlipPaymentDoc(number).Single();
            // The pay date comes back zero-padded, whatever form it was entered in.
            Assert.Equal(new object[] { 7105, "1", 42000L, "1403/02/05", "F-7105", "ACC-1", "V-7105" },
                new object[] { found.ParticipationNum, found.TaxDefinitionCode, found.Amount, found.PayDate, found.SlipNumber, found.AccountId, found.VarizIdentity });
            // The next id is now the saved number plus one.
            Assert.Equal((long.Parse(number) + 1).ToString(), TaxSlipPaymentDocMangment.GetNextId());

            Assert.True(TaxSlipPaymentDocMangment.UpdateTaxSlipPaymentDoc(Slip(number, 7105, "1", 40000, "1403/2/6", "F-7105", "V-7105")));
            Assert.Equal(40000, TaxSlipPaymentDocMangment.GetTaxSlipPaymentDoc(number).Single().Amount);
            // A slip payment with no debt leaves a negative remainder, here a credit of 40000.
            Assert.Equal(-40000, Remaining(TaxSlipPaymentDocMangment.GetTaxSlipPaymentDocTaxByNationalCode(Year, "7100000005", "1", true), "1"));

            Assert.True(TaxSlipPaymentDocMangment.DeleteTaxSlipPaymentDoc(number));
            Assert.Empty(TaxSlipPaymentDocMangment.GetTaxSlipPaymentDoc(number));
        }

        // Slip payments: a deposit id or a slip number already taken is found; an empty one never counts.
        [Fact]
        public void SlipPayment_DuplicateChecks_FindTakenDepositIdsAndSlipNumbers()
        {
            AddSubscriber(7106, "7100000006");
            // Before anything is saved, the deposit id and the slip number each count zero.
            Assert.Equal(0, TaxSlipPaymentDocMangment.GetVarizIdentity("V-7106"));
            Assert.Equal(0, TaxSlipPaymentDocMangment.GetFishNumber("F-7106"));
            Assert.False(TaxSlipPaymentDocMangment.GetTaxSlipPaymentDocExist("F-7106"));

            Assert.True(TaxSlipPaymentDocMangment.AddTaxSlipPaymentDoc(Slip(TaxSlipPaymentDocMangment.GetNextId(), 7106, "1", 100, "1403/1/1", "F-7106", "V-7106")));
            // This second slip has an empty slip number and an empty deposit id.
            Assert.True(TaxSlipPaymentDocMangment.AddTaxSlipPaymentDoc(Slip(TaxSlipPaymentDocMangment.GetNextId(), 7106, "1", 100, "1403/1/1", "", "")));

            Assert.Equal(1, TaxSlipPaymentDocMangment.GetVarizIdentity("V-7106"));
            Assert.Equal(1, TaxSlipPaymentDocMangment.GetFishNumber("F-7106"));
            Assert.True(TaxSlipPaymentDocMangment.GetTaxSlipPaymentDocExist("F-7106"));
            // Empty values count zero, even though a row with empty values now exists.
            Assert.Equal(0, TaxSlipPaymentDocMangment.GetVarizIdentity(""));
            Assert.Equal(0, TaxSlipPaymentDocMangment.GetFishNumber(""));
        }

        // Next numbers of both payment kinds follow the numeric maximum ("100000000" after "99999999").
        [Fact]
        public void NextPaymentNumber_FollowsTheNumericMaximum()
        {
            AddSubscriber(7107, "7100000007");
            // If the maximum were taken over strings, "99999999" would win because '9' sorts after
            // '1'. The expected 100000001 below therefore needs a numeric maximum, for both kinds
            // of payment.
            Assert.True(TaxSlipPaymentDocMangment.AddTaxSlipPaymentDoc(Slip("99999999", 7107, "1", 1, "1403/1/1", "", "")));
            Assert.True(TaxSlipPaymentDocMangment.AddTaxSlipPaymentDoc(Slip("100000000", 7107, "1", 1, "1403/1/1", "", "")));
            Assert.True(TaxDirectPaymentDocManagment.AddTaxDirectPaymentDoc(Desk("99999999", 7107, "1", 1, "1403/1/1")));
            Assert.True(TaxDirectPaymentDocManagment.AddTaxDirectPaymentDoc(Desk("100000000", 7107, "1", 1, "1403/1/1")));

            Assert.Equal("100000001", TaxSlipPaymentDocMangment.GetNextId());
            Assert.Equal("100000001", TaxDirectPaymentDocManagment.GetNextId());
        }

        [Fact]
        public void SlipPayment_Refusals_ShowTheCodesMessages()
        {
            AddSubscriber(7108, "7100000008");
            // This date fails the date check and produces the format message.
            Assert.Equal("تاریخ را با فرمت صحیح وارد نمایید، مانند 1300/01/01",
                LastMessageOf(() => Assert.False(TaxSlipPaymentDocMangment.AddTaxSlipPaymentDoc(Slip("71080001", 7108, "1", 1, "1403/12/31", "", "")))));
            // This date passes the date check, so the refusal comes from the unknown subscription
            // 7198.
            Assert.Equal("اشتراکی با این شماره وجود ندارد",
                LastMessageOf(() => Assert.False(TaxSlipPaymentDocMangment.AddTaxSlipPaymentDoc(Slip("71080001", 7198, "1", 1, "1403/12/30", "", "")))));
            // Neither refused call saved anything.
            Assert.Empty(TaxSlipPaymentDocMangment.GetTaxSlipPaymentDoc("71080001"));
        }

        // Job 3: payments at the desk.
        [Fact]
        public void DeskPayment_IsAddedFoundUpdatedAndDeleted()
        {
            AddSubscriber(7109, "7100000009");
            string number = TaxDirectPaymentDocManagment.GetNextId();
            Assert.True(TaxDirectPaymentDocManagment.AddTaxDirectPaymentDoc(Desk(number, 7109, "2", 15000, "1403/7/1")));

            TaxDirectPaymentDoc found = TaxDirectPaymentDocManagment.GetTaxDirectPaymentDoc(number).Single();
            // ReceiverName holds the fixed receiver given by Desk, and Year holds the document
            // year.
            Assert.Equal(new object[] { 7109, "2", 15000L, "1403/07/01", "صندوقدار", Year },
                new object[] { found.ParticipationNum, found.TaxDefinitionCode, found.Amount, found.PayDate, found.ReceiverName, found.Year });

            Assert.True(TaxDirectPaymentDocManagment.UpdateTaxDirectPaymentDoc(Desk(number, 7109, "2", 16000, "1403/7/2")));
            // A desk payment of 16000 against no debt gives a remainder of −16000.
            Assert.Equal(-16000, Remaining(TaxDirectPaymentDocManagment.GetTaxPaymentDocTax(Year, 7109, true), "2"));

            Assert.True(TaxDirectPaymentDocManagment.DeleteTaxDirectPaymentDoc(number));
            Assert.Empty(TaxDirectPaymentDocManagment.GetTaxDirectPaymentDoc(number));
        }

        // Desk payments: each refusal shows its own message, also on update (a bad date is no missing subscription).
        [Fact]
        public void DeskPayment_Refusals_ShowTheCodesMessages()
        {
            AddSubscriber(7110, "7100000010");
            // The three add refusals come from the date, the subscription and the missing tax
            // code, in that order.
            Assert.Equal("تاریخ را با فرمت صحیح وارد نمایید، مانند 1300/01/01",
                LastMessageOf(() => Assert.False(TaxDirectPaymentDocManagment.AddTaxDirectPaymentDoc(Desk("71100001", 7110, "1", 1, "1403/7/31")))));
            Assert.Equal("اشتراکی با این شماره وجود ندارد",
                LastMessageOf(() => Assert.False(TaxDirectPaymentDocManagment.AddTaxDirectPaymentDoc(Desk("71100001", 7197, "1", 1, "1403/7/30")))));
            Assert.Equal("عوارضی انتخاب نشده است",
                LastMessageOf(() => Assert.False(TaxDirectPaymentDocManagment.AddTaxDirectPaymentDoc(Desk("71100001", 7110, null, 1, "1403/7/30")))));

            // A valid add, so the update refusals below work on an existing document.
            Assert.True(TaxDirectPaymentDocManagment.AddTaxDirectPaymentDoc(Desk("71100001", 7110, "1", 1, "1403/7/30")));
            Assert.Equal("اشتراکی با این شماره وجود ندارد",
                LastMessageOf(() => Assert.False(TaxDirectPaymentDocManagment.UpdateTaxDirectPaymentDoc(Desk("71100001", 7197, "1", 2, "1403/7/30")))));
            // An update with an impossible month is refused without any box, so LastText stays
            // null.
            Assert.Null(LastMessageOf(() => Assert.False(TaxDirectPaymentDocManagment.UpdateTaxDirectPaymentDoc(Desk("71100001", 7110, "1", 2, "1403/13/1")))));
        }

        // Job 4: a tax paid online is taken in as a slip payment once (its deposit id and slip number are then taken).
        [Fact]
        public void OnlinePaidTax_IsTakenInAsASlipPaymentOnce()
        {
            AddSubscriber(7111, "7100000011");
            // PayDate turns PayDateTime into the solar-calendar year/month/day form without zero
            // padding.
            OnlinePaidTax paid = new OnlinePaidTax { VarizId = "V-7111", FishNumber = "F-7111", Amount = "25000",
                PayDateTime = new DateTime(2024, 3, 20), PayerName = "رضا احمدی", Comment = "پرداخت اینترنتی" };
            Assert.Equal("1403/1/1", paid.PayDate);

            // Two passes act like a repeated import. The second pass finds the deposit id already
            // taken and skips the add, so the remainder is −25000, not −50000.
            for (int i = 0; i < 2; i++)
                if (TaxSlipPaymentDocMangment.GetVarizIdentity(paid.VarizId) == 0 && TaxSlipPaymentDocMangment.GetFishNumber(paid.FishNumber) == 0)
                    Assert.True(TaxSlipPaymentDocMangment.AddTaxSlipPaymentDoc(new TaxSlipPaymentDoc(TaxSlipPaymentDocMangment.GetNextId(), 7111, "2",
                        long.Parse(paid.Amount), paid.PayDate, paid.PayerName, paid.FishNumber, "ACC-1", Year, paid.Comment, paid.VarizId)));
            // The slip payment was saved under tax code 2, the code this remainder is read for.
            Assert.Equal(-25000, Remaining(TaxSlipPaymentDocMangment.GetTaxSlipPaymentDocTax(Year, 7111, true), "2"));
        }

        // Job 4: with no online-pay settings the user is told, the settings dialog opens, and what is entered there
        // is what GetOnlineTaxPayInfo returns afterwards.
        [Fact]
        public void OnlinePaySettings_WhenMissing_AreEnteredInTheSettingsDialog()
        {
            // The saved settings are put back in finally.
            string[] saved = MyAppConfig.GetOnlineTaxPayInfo();
            // A WinForms timer ticks while IsTaxPayInfoValid waits on the settings dialog. Its
            // handler finds the visible dialog, fills the dialog's text boxes in control order and
            // clicks save.
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                TabStripApp.SettingApp.OnlineTaxPaySetting dialog = System.Windows.Forms.Application.OpenForms
                    .OfType<TabStripApp.SettingApp.OnlineTaxPaySetting>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                // The timer is stopped first, so the dialog is filled only once.
                answer.Stop();
                // The URL is padded with spaces to check that the saved value is trimmed, as the
                // later assertion expects.
                string[] entered = { "user", "pass", " http://pay.example/tax ", "1000" };
                var boxes = dialog.Controls.OfType<System.Windows.Forms.TextBox>().ToList();
                for (int i = 0; i < boxes.Count; i++)
                    boxes[i].Text = entered[i];
                dialog.Controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == "ذخیره").PerformClick();
            };
            try
            {
                // Emptying all four settings forces the missing-settings path.
                MyAppConfig.SaveOnlineTaxPayInfo(new[] { "", "", "", "" });
                answer.Start();
                // The first call shows the missing-settings message, opens the dialog, and still
                // returns true once the values are saved.
                Assert.Equal("اطلاعات پرداخت آنلاین عوارض وارد نشده است. لطفا در پنجره باز شده اقدام به تکمیل کردن اطلاعات نمائید.",
                    LastMessageOf(() => Assert.True(SMSTaxPayHelper.IsTaxPayInfoValid())));
                Assert.Equal(new[] { "user", "pass", "http://pay.example/tax", "1000" }, MyAppConfig.GetOnlineTaxPayInfo());
                // With the settings present, the call shows no box.
                Assert.Null(LastMessageOf(() => Assert.True(SMSTaxPayHelper.IsTaxPayInfoValid())));
            }
            finally
            {
                answer.Dispose();
                MyAppConfig.SaveOnlineTaxPayInfo(saved);
            }
        }

        // Job 5: automation values through the text-keyed manager.
        [Fact]
        public void AutomationValues_TaxManager_AddListUpdateRemove()
        {
            // The arguments are subscription, tax code, identifier name, previous number and
            // current number. There are two identifiers for the same subscription and code.
            Assert.True(TaxAutomationValuesManager.AddTaxAutomationValue(new TaxAutomationValue("7112", "1", "کنتور", 10, 25)));
            Assert.True(TaxAutomationValuesManager.AddTaxAutomationValue(new TaxAutomationValue("7112", "1", "کنتور دوم", 3, 4)));

            // GetTaxAutomationValue returns the first of the two rows.
            TaxAutomationValue first = TaxAutomationValuesManager.GetTaxAutomationValue("7112", "1");
            Assert.Equal(new object[] { "7112", "کنتور", 10, 25 }, new object[] { first.ParticipationNum, first.Name, first.PreNum, first.NowNum });
            Assert.Equal(2, TaxAutomationValuesManager.GetTaxAutomationValueList("7112", "1").Count);
            Assert.Contains("کنتور دوم", TaxAutomationValuesManager.GetTaxAutomationValueIdentifierList("1"));
            // The count is at least 2, not exactly 2, because other tests' rows may also be
            // present.
            Assert.True(TaxAutomationValuesManager.GetTaxAutomationValuesESS().Count >= 2);

            Assert.True(TaxAutomationValuesManager.UpdateTaxAutomationValue(new TaxAutomationValue("7112", "1", "کنتور", 25, 40)));
            Assert.Equal(40, TaxAutomationValuesManager.GetTaxAutomationValue("7112", "1").NowNum);

            // Removing by identifier deletes only that row and leaves one. Removing by
            // subscription and code then deletes the rest.
            Assert.True(TaxAutomationValuesManager.RemoveTaxAutomationValue_Identifier("کنتور دوم", "1"));
            Assert.Single(TaxAutomationValuesManager.GetTaxAutomationValueList("7112", "1"));
            Assert.True(TaxAutomationValuesManager.RemoveTaxAutomationValue("7112", "1"));
            Assert.Null(TaxAutomationValuesManager.GetTaxAutomationValue("7112", "1"));
        }

        // Job 5: the same values through the number-keyed manager, which sends fewer parameters.
        [Fact]
        public void AutomationValues_NumberKeyedManager_AddGetUpdateRemove()
        {
            // AutomationValue takes the subscription as an int, while TaxAutomationValue takes a
            // string.
            Assert.True(AutomationValuesManager.AddAutomationValue(new AutomationValue(7113, "3", "متراژ", 0, 120)));
            AutomationValue found = AutomationValuesManager.GetAutomationValue(7113, "3");
            Assert.Equal(new object[] { 7113, "3", 120 }, new object[] { found.ParticipationNum, found.TaxDefinitionCode, found.NowNum });
            Assert.True(AutomationValuesManager.UpdateAutomationValue(new AutomationValue(7113, "3", "متراژ", 0, 150)));
            Assert.Equal(150, AutomationValuesManager.GetAutomationValueList(7113, "3").Single().NowNum);
            Assert.Contains("متراژ", AutomationValuesManager.GetAutomationValueIdentifierList());

            // Removal is by subscription alone, passed as a string.
            Assert.True(AutomationValuesManager.RemoveAutomationValue("7113"));
            Assert.Null(AutomationValuesManager.GetAutomationValue(7113, "3"));
        }

        // Job 5 checks: a current number below the previous one is incorrect; a use above the top tariff band is out of AbBaha.
        [Fact]
        public void AutomationValues_Checks_FindIncorrectValuesAndUseOutsideTheTariff()
        {
            // Replaces the tariff rows of code 71 with two AbBaha rows. The last row holds 50, 100
            // and 200.
            Assert.True(AbBahaManager.EditAbBaha(new List<AbBaha> { new AbBaha(0, 50, 100, "71", ""), new AbBaha(50, 100, 200, "71", "") }, "71"));
            Assert.True(TaxAutomationValuesManager.AddTaxAutomationValue(new TaxAutomationValue("7114", "71", "کنتور", 100, 200)));
            Assert.False(AutomationValuesManager.CheckIncorrectAutomationValue());
            // With previous 100 and current 200, nothing is incorrect and the use is within the
            // tariff.
            Assert.True(AutomationValuesManager.GetMaxPreNumAndNowNumAutomationvalueInAbbaha());

            Assert.True(TaxAutomationValuesManager.UpdateTaxAutomationValue(new TaxAutomationValue("7114", "71", "کنتور", 100, 90)));
            // A current number of 90, below the previous 100, is found incorrect.
            Assert.True(AutomationValuesManager.CheckIncorrectAutomationValue());
            Assert.True(TaxAutomationValuesManager.UpdateTaxAutomationValue(new TaxAutomationValue("7114", "71", "کنتور", 100, 201)));
            Assert.False(AutomationValuesManager.CheckIncorrectAutomationValue());
            // A current number of 201 is no longer incorrect but lies beyond the tariff.
            Assert.False(AutomationValuesManager.GetMaxPreNumAndNowNumAutomationvalueInAbbaha());

            // Removing every value of code 71 clears the out-of-tariff finding for later runs.
            Assert.True(TaxAutomationValuesManager.RemoveTaxAutomationValueAll("71"));
            Assert.Empty(TaxAutomationValuesManager.GetTaxAutomationValueIdentifierList("71"));
            Assert.True(AutomationValuesManager.GetMaxPreNumAndNowNumAutomationvalueInAbbaha());
        }

        // Job 6: reminder templates.
        [Fact]
        public void ReminderTemplates_AreAddedEditedListedAndDeleted()
        {
            // AddTemplate returns the new id, and the surrounding spaces are trimmed on save.
            string id = SMSTaxPayTemplatesManager.AddTemplate("  [جنسیت_مشترک] [نام_خانوادگی_مشترک]، بدهی شما [مبلغ_بدهکاری] ریال  ");
            Assert.False(string.IsNullOrEmpty(id));
            Assert.Equal("[جنسیت_مشترک] [نام_خانوادگی_مشترک]، بدهی شما [مبلغ_بدهکاری] ریال", SMSTaxPayTemplatesManager.GetSpecificTemplate(id));

            // Editing trims the same way.
            Assert.True(SMSTaxPayTemplatesManager.EditTemplate(id, " پرداخت: [لینک_پرداخت] "));
            Assert.Contains(SMSTaxPayTemplatesManager.GetAllTemplates(), t => t.ID == id && t.Message == "پرداخت: [لینک_پرداخت]");

            Assert.True(SMSTaxPayTemplatesManager.DeleteTemplate(id));
            // A deleted id reads back as an empty string, not as null.
            Assert.Equal("", SMSTaxPayTemplatesManager.GetSpecificTemplate(id));
        }

        // Job 6: a stored template filled for a subscriber with the debt from the database and the saved pay address.
        [Fact]
        public void ReminderTemplate_IsFilledWithTheDebtAndThePayAddress()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            string[] saved = MyAppConfig.GetOnlineTaxPayInfo();
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                // Only the pay address is set; it is the only setting this template uses.
                MyAppConfig.SaveOnlineTaxPayInfo(new[] { "", "", "http://pay.example/tax", "1000" });
                AddSubscriber(7115, "7100000015");
                Assert.True(TaxInitialDocManagment.AddTaxInitialDoc(new TaxInitialDoc(Year, 7115, "2", 120000, 0)));
                string id = SMSTaxPayTemplatesManager.AddTemplate("[نام_مشترک] عزیز، [مبلغ_بدهکاری] ریال [عنوان_قبض]. [لینک_پرداخت]");
                string template = SMSTaxPayTemplatesManager.GetSpecificTemplate(id);
                // The pay-link placeholder is what makes the settings needed.
                Assert.True(SMSTaxPayHelper.IsOnlineTaxPayInfoNeeded(template));

                // Bedehcount is read from the remaining view, so the 120000 opening debt reaches
                // the text. PayUrl is read back from the saved settings.
                TaxInfo info = new TaxInfo
                {
                    CustomerName = "رضا",
                    TaxTitle = "عوارض زباله",
                    Bedehcount = Remaining(TaxSlipPaymentDocMangment.GetTaxSlipPaymentDocTax(Year, 7115, "2", true), "2").ToString(),
                    PayUrl = MyAppConfig.GetOnlineTaxPayInfo()[2]
                };
                // The debt appears without group separators, unlike the grouped bill amount in
                // GenerateSMS_FillsPlaceholders.
                Assert.Equal("رضا عزیز، 120000 ریال عوارض زباله. http://pay.example/tax", SMSTaxPayHelper.GenerateSMS(template, info));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                MyAppConfig.SaveOnlineTaxPayInfo(saved);
            }
        }

        // Placeholder filling: the amount is grouped (and written back), every occurrence is replaced, a missing
        // value removes its placeholder, an unknown token stays.
        [Fact]
        public void GenerateSMS_FillsPlaceholders()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Invariant culture makes the group separator a comma, so 15000 becomes 15,000.
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                TaxInfo info = new TaxInfo { CustomerName = "رضا", TaxAmount = "15000", VarizId = "1000021" };
                // The template has both name placeholders filled, [کارکرد] with no value removed,
                // and the unknown [نام] kept as written.
                string text = SMSTaxPayHelper.GenerateSMS("[نام_مشترک]/[نام_مشترک] [مبلغ_قبض] [شناسه_واریز] [کارکرد][نام]", info);

                Assert.Equal("رضا/رضا 15,000 1000021 [نام]", text);
                // GenerateSMS writes the grouped amount back into the TaxInfo it was given.
                Assert.Equal("15,000", info.TaxAmount);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // The online-pay settings are needed only by a template that carries the pay link or the account id.
        [Theory]
        [InlineData("پرداخت: [لینک_پرداخت]", true)]
        [InlineData("شناسه: [شناسه_حساب]", true)]
        [InlineData("بدهی: [مبلغ_بدهکاری]", false)]
        [InlineData(null, false)]
        public void IsOnlineTaxPayInfoNeeded_LooksForThePayPlaceholders(string template, bool needed)
        {
            // A null template is accepted and reported as not needed.
            Assert.Equal(needed, SMSTaxPayHelper.IsOnlineTaxPayInfoNeeded(template));
        }
    }
}

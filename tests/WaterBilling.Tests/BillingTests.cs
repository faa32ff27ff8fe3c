/*
 * Runs the water-billing program against a shared database. Subscribers, debts, consumption,
 * tariffs, bills, custom bill fields, bill views and payments go through the program's static
 * manager classes, and the household import goes through its form. Small static helpers build
 * subscriptions, bills and tariff bands from fixed filler values, so each test states only the
 * numbers it checks. The import tests reach the form's private fields and click handlers by
 * reflection and pump the Windows message loop while its background worker runs. They then read
 * the stored persons straight from the Persons table. Message boxes are answered and recorded
 * through PersianMessageBox, and the licence statics are set before every import run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Import_ExcelToTable;
using TabStripApp;
using TabStripApp.Classes;
using Xunit;
using PersianMessageBox = ECP.PersianMessageBox;

namespace WaterBilling.Tests
{
    /// <summary>
    /// Subscribers, debts, consumption, tariffs, bills, extra bill items, bill views and the household
    /// import, through the program's own managers and the import form; then the rules they rest on.
    /// Each test keeps to its own subscription numbers (a distinct hundred from 8100), blocks, use
    /// types and bill years, so that the tests stay apart.
    /// </summary>
    [Collection("Database")]
    public class BillingTests
    {
        const string Water = "1";   // the charge type the seed data gives a tariff

        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test. Every message
        /// box is answered OK so no dialog waits for a user. The recorded text is cleared so a
        /// test's LastText assertion sees only its own messages.
        /// </summary>
        public BillingTests(DatabaseFixture db)
        {
            PersianMessageBox.Responder = text => DialogResult.OK;
            PersianMessageBox.LastText = null;
        }

        /// <summary>
        /// Builds an active, working subscription whose document number defaults to ten times its
        /// number, so 8101 gives 81010. The other arguments are fixed filler, so subscriptions
        /// differ only in number, owner code, block, group, use type and the three optional
        /// switches.
        /// </summary>
        static Participation Subscription(int num, string sm, string block, int group, int useType,
            long documentNum = 0, int isWorking = 1, bool active = true)
        {
            return new Participation(num, documentNum == 0 ? num * 10 : documentNum, sm, 4, 1, "شهر", "بخش", "روستا", block,
                "1234567890", "12", "نشانی " + num, "C" + num, ".....................", "1/2", useType, group, "",
                isWorking, 4, active);
        }

        static void AddSubscription(int num, string sm, string block, int group, int useType)
        {
            // Asserts the insert succeeded, so a clash with a number already stored fails the test
            // here rather than at a later assertion.
            Assert.True(ParticipationManager.AddParticipation(Subscription(num, sm, block, group, useType)));
        }

        /// <summary>
        /// Builds a bill with fixed dates inside the given year; the read date defaults to the
        /// second month. It passes nowNum − preNum as the consumption and total as the payable
        /// amount. For a rolled-over meter such as 9990 to 10 that difference is −9980, while the
        /// consumption test expects 20 from the queries.
        /// </summary>
        static Bill NewBill(long code, int num, string year, int period, long total, int preNum, int nowNum,
            string serial = "", string depositId = null, long bedehkari = 0, string nowReadDate = null)
        {
            return new Bill(code, num, Water, serial, year, period, total, year + "/01/01", nowReadDate ?? year + "/02/01", preNum,
                nowNum, 0, bedehkari, 0, 0, "", year + "/03/01", false, "", "", null, nowNum - preNum, total, 1, depositId);
        }

        /// <summary>
        /// preNum and nowNum default to 0, so a bill given no readings has zero consumption.
        /// </summary>
        static void AddBill(long code, int num, string year, int period, long total, int preNum = 0, int nowNum = 0,
            string serial = "", string depositId = null, long bedehkari = 0, string nowReadDate = null)
        {
            Assert.True(BillManager.AddBill(NewBill(code, num, year, period, total, preNum, nowNum, serial, depositId, bedehkari, nowReadDate)));
        }

        /// <summary>
        /// Keeps the view's own order, so a test compares order as well as content.
        /// </summary>
        static List<int> Numbers(DataView view)
        {
            return view.Cast<DataRowView>().Select(r => Convert.ToInt32(r["ParticipationNum"])).ToList();
        }

        static DataRowView Row(DataView view, int num)
        {
            // Single throws when the subscription's row is missing or repeated, which fails the
            // test.
            return view.Cast<DataRowView>().Single(r => Convert.ToInt32(r["ParticipationNum"]) == num);
        }

        /// <summary>
        /// Takes the bands as flat triples of minimum, maximum and price, so the count must be a
        /// multiple of three. For example, 0, 10, 100, 10, 20, 200 is two bands. EditAbBaha
        /// replaces every band of the code, as the tariff test shows.
        /// </summary>
        static void SetTariff(string code, params int[] minMaxPrice)
        {
            List<AbBaha> bands = new List<AbBaha>();
            for (int i = 0; i < minMaxPrice.Length; i += 3)
                bands.Add(new AbBaha(minMaxPrice[i], minMaxPrice[i + 1], minMaxPrice[i + 2], code, ""));
            Assert.True(AbBahaManager.EditAbBaha(bands, code));
        }

        // ---- jobs ----

        [Fact]
        public void Subscriber_IsRegisteredCheckedEditedAndRenumbered()
        {
            AddSubscription(8101, "8100000001", "81", 81, 81);
            // The next valid number is the highest stored one plus 100. The maximum is read after
            // inserting 8101, so the rule is checked against whatever other tests have stored too.
            int max = Numbers(ParticipationManager.GetParticipationsESS()).Max();
            Assert.Equal(max + 100, ParticipationManager.GetNextValidID());
            // A number already in use is invalid; an unused one in the same hundred is valid.
            Assert.False(ParticipationManager.IsValidParticipationNum(8101));
            Assert.True(ParticipationManager.IsValidParticipationNum(8199));

            Participation p = ParticipationManager.GetParticipation(8101);
            Assert.Equal("8100000001", p.S_M);
            Assert.Equal("81", p.Block);
            // Defaulted from 8101 × 10.
            Assert.Equal(81010, p.DocumentNum);
            // The dotted filler passed to the constructor comes back as the program's placeholder
            // text for an unset install date.
            Assert.Equal("[هیج مقداری انتخاب نشده]", p.CInstallDate);
            Assert.True(p.ActiceParticipation);
            // Existence is checked by owner code and use type together: the same owner under use
            // type 82 is not found.
            Assert.True(ParticipationManager.GetParticipationExist("8100000001", 81));
            Assert.False(ParticipationManager.GetParticipationExist("8100000001", 82));

            // Another owner with the same document number is a duplicate; the owner's own is not.
            Assert.True(ParticipationManager.AddParticipation(Subscription(8102, "8100000002", "81", 81, 81, documentNum: 81010)));
            // The query gets the owner code, the document number and the owner to leave out. Only
            // 8102, held by another owner, is returned; 8101, which belongs to the excluded owner,
            // is not.
            Assert.Equal(new[] { 8102 }, ParticipationManager.GetDuplicateDocumentNumber("8100000001", "81010", "8100000001")
                .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["ParticipationNum"])));

            // Editing with a new number renumbers the subscription. The row stored as 8101 is
            // afterwards found only as 8103, now inactive, and the owner's list holds just 8103.
            Assert.True(ParticipationManager.EditParticipation(Subscription(8103, "8100000001", "81", 81, 81, active: false), 8101));
            Assert.Null(ParticipationManager.GetParticipation(8101));
            Participation moved = ParticipationManager.GetParticipation("8103").Single();
            Assert.False(moved.ActiceParticipation);
            Assert.Equal(new[] { 8103 }, ParticipationManager.GetParticipationForPerson("8100000001").Select(x => x.ParticipationNum));
        }

        [Fact]
        public void Subscriber_MeterStateAndCreditAreRecorded()
        {
            AddSubscription(8111, "8100000011", "81", 81, 81);
            // The working flag and EditContorState both change what GetContorState reads: 0 after
            // the first call, 1 after the second.
            Assert.True(ParticipationManager.UpdateParticipationIsWork(8111, 0));
            Assert.Equal(0, ParticipationManager.GetContorState(8111));
            Assert.True(ParticipationManager.EditContorState(8111, 1));
            Assert.Equal(1, ParticipationManager.GetContorState(8111));
            // Four digits, as every filler subscription has.
            Assert.Equal(4, ParticipationManager.GetContorCountLength(8111));
            // An unknown subscription gives −1 rather than throwing.
            Assert.Equal(-1, ParticipationManager.GetContorState(8198));

            // Credits add up: 2500 + 1500 = 4000.
            Assert.True(ParticipationManager.AddCredit(8111, 2500));
            Assert.True(ParticipationManager.AddCredit(8111, 1500));
            // An edit sends no credit of its own (Participation.Credit is never set): the recorded credit stays.
            Assert.True(ParticipationManager.EditParticipation(Subscription(8111, "8100000011", "81", 81, 81), 8111));
            Assert.Equal(4000L, Convert.ToInt64(Row(ParticipationManager.GetParticipationsESS(), 8111)["Credit"]));
        }

        [Fact]
        public void Subscribers_AreRemovedOneByRangeBlockAndGroup_UnlessUsed()
        {
            // Owner codes run from 8100000121 upward. Subscriptions 8121 to 8124 lie in block 812,
            // and 8125 and 8126 lie in block 813. Only 8126 is in group 812, so each delete call
            // below removes exactly the subscriptions meant for it.
            foreach (int n in new[] { 8121, 8122, 8123, 8124, 8125, 8126 })
                AddSubscription(n, "81000001" + (n - 8100), n < 8125 ? "812" : "813", n == 8126 ? 812 : 811, 81);
            Assert.True(ParticipationManager.RemoveParticipation(8121));
            // The range covers both ends, removing 8122 and 8123.
            Assert.True(ParticipationManager.DeleteParticipationPNum(8122, 8123));
            Assert.True(ParticipationManager.DeleteParticipationBlock("812"));    // 8124
            Assert.True(ParticipationManager.DeleteParticipationGroup(812));      // 8126
            foreach (int n in new[] { 8121, 8122, 8123, 8124, 8126 })
                Assert.Null(ParticipationManager.GetParticipation(n));

            // A bill puts 8125 in use. Both the single delete and the delete of its group 811 are
            // then refused with the in-use message, and 8125 stays.
            AddBill(1370011, 8125, "1370", 1, 1000);
            Assert.False(ParticipationManager.RemoveParticipation(8125));
            Assert.False(ParticipationManager.DeleteParticipationGroup(811));
            Assert.Equal("شما قادر به حذف نمی باشید.این اشتراک در جای دیگر مورد استفاده قرار گرفته است", PersianMessageBox.LastText);
            Assert.NotNull(ParticipationManager.GetParticipation(8125));
        }

        [Fact]
        public void Subscribers_AreBrowsedPagedAndCounted()
        {
            AddSubscription(8201, "8200000001", "82", 82, 82);
            // Same owner as 8201, but not working.
            Assert.True(ParticipationManager.AddParticipation(Subscription(8202, "8200000001", "82", 82, 82, isWorking: 0)));
            AddSubscription(8203, "8200000003", "82", 82, 82);
            // The edit keeps the number and only makes 8203 inactive.
            Assert.True(ParticipationManager.EditParticipation(Subscription(8203, "8200000003", "82", 82, 82, active: false), 8203));

            // The block listing includes inactive and non-working subscriptions, in number order.
            Assert.Equal(new[] { 8201, 8202, 8203 }, Numbers(ParticipationManager.GetParticipationsESSByBlock(82)));
            // The argument 0 lists inactive subscriptions too; 1 lists only active ones.
            Assert.Contains(8203, Numbers(ParticipationManager.GetParticipationsESS(0)));
            Assert.DoesNotContain(8203, Numbers(ParticipationManager.GetParticipationsESS(1)));
            // With active 1 and working 0, only the non-working 8202 is listed.
            Assert.Contains(8202, Numbers(ParticipationManager.GetParticipationsESSByIsWork(1, 0)));
            Assert.DoesNotContain(8201, Numbers(ParticipationManager.GetParticipationsESSByIsWork(1, 0)));

            // The number lists, the total count and the owner list leave out the inactive 8203,
            // while GetCountBlock and GetCountGroup below count all three.
            Assert.Equal(new[] { "8201", "8202" }, ParticipationManager.GetParticipationNumbers(82, "82", "82"));
            Assert.Equal(new[] { "8201", "8202" }, ParticipationManager.GetParticipationNumbersAll("82"));
            Assert.Equal(2, ParticipationManager.GetParticipationTotalCount("82"));
            Assert.Equal(2, ParticipationManager.GetParticipationForPerson("8200000001").Count);

            // Paging skips startRowIndex rows and returns at most maximumRows.
            DataTable page = ParticipationManager.GetParticipationIntervals("82", 1, 1, 0, Water);
            // Of the active 8201 and 8202, skipping one and taking one leaves 8202. The call after
            // it also starts past the first row, so 50 rows still yields only 8202.
            Assert.Equal(8202, Convert.ToInt32(page.Rows.Cast<DataRow>().Single()["ParticipationNum"]));
            Assert.Equal(new[] { 8202 }, Numbers(ParticipationManager.GetParticipationIntervals("82", 1, 50, 1).DefaultView));

            Assert.Equal(3, Convert.ToInt32(ParticipationManager.GetCountBlock().Rows.Cast<DataRow>()
                .Single(r => r["Block"].ToString() == "82")["ParticipationCount"]));
            Assert.Equal(3, Convert.ToInt32(ParticipationManager.GetCountGroup().Rows.Cast<DataRow>()
                .Single(r => Convert.ToInt32(r["Group"]) == 82)["ParticipationCount"]));
        }

        [Fact]
        public void Debts_AreListedPerSubscriberCodeBlockAndAmount()
        {
            AddSubscription(8301, "8300000001", "83", 83, 83);
            AddSubscription(8302, "8300000001", "83", 83, 83);
            // The two subscriptions of one owner in block 83 owe their whole bill totals: 9000 and
            // 2000.
            AddBill(1380011, 8301, "1380", 1, 9000);
            AddBill(1380012, 8302, "1380", 1, 2000);

            // A 5000 threshold keeps 8301 (9000) and drops 8302 (2000). The filter to the 83
            // hundred keeps other tests' debtors out of the comparison.
            Assert.Equal(new[] { 8301 }, Numbers(ParticipationManager.GetParticipationsESSByBedehkari(5000, "1380")).Where(n => n / 100 == 83));
            Assert.Equal(new[] { 8301, 8302 }, Numbers(ParticipationManager.GetParticipationsESSByBlockBedehkar(83, 1, "1380")));
            // The row for one subscription carries the charge type and that subscription's debt
            // alone.
            DataRowView code = Row(ParticipationManager.GetParticipationsBedehkar("1380", "8302"), 8302);
            Assert.Equal(Water, code["TaxDefinitionCode"].ToString());
            Assert.Equal(2000L, Convert.ToInt64(code["Bedehi"]));
            // The block total is 9000 + 2000 = 11000 over two debtors.
            DataRowView block = BillManager.GetBlocksBedehi("1380").Cast<DataRowView>().Single(r => r["Block"].ToString() == "83");
            Assert.Equal(11000L, Convert.ToInt64(block["Bedehi"]));
            Assert.Equal(2, Convert.ToInt32(block["DebtorCount"]));
            // 8301 has paid nothing, so its debt is the whole bill.
            Assert.Equal(9000, ParticipationManager.GetBedehkari(8301));
        }

        [Fact]
        public void Consumption_HighLowAverageAndReadDates()
        {
            AddSubscription(8401, "8400000001", "84", 84, 84);
            AddSubscription(8402, "8400000002", "84", 84, 84);
            AddSubscription(8403, "8400000003", "84", 84, 84);
            // 8401 uses 130 − 100 = 30 in period 1 and 140 − 130 = 10 in period 2.
            AddBill(1381011, 8401, "1381", 1, 0, 100, 130, nowReadDate: "1381/02/01");
            AddBill(1381012, 8402, "1381", 1, 0, 9990, 10);   // the four-digit meter rolled over: 20
            // 8403 uses 5, the lowest in period 1.
            AddBill(1381013, 8403, "1381", 1, 0, 0, 5);
            AddBill(1381021, 8401, "1381", 2, 0, 130, 140, nowReadDate: "1381/04/01");

            // The top two in period 1 are 8401 with 30, then 8402 with the rolled-over 10000 −
            // 9990 + 10 = 20.
            DataView high = ParticipationManager.GetHighConsumptionUsers("1381", Water, 1, 2);
            Assert.Equal(new[] { 8401, 8402 }, Numbers(high));
            Assert.Equal(20L, Convert.ToInt64(high[1]["Consume"]));
            Assert.Equal(new[] { 8403 }, Numbers(ParticipationManager.GetLowConsumptionUsers("1381", Water, 1, 1)));
            // Averaged over 8401's two periods: (30 + 10) / 2 = 20.
            Assert.Equal(20m, Convert.ToDecimal(Row(ParticipationManager.GetAverageConsume("1381"), 8401)["AverageConsume"]));

            // Both the per-subscription and the per-year query give 8401's period-2 read date as
            // its latest.
            Assert.Equal("1381/04/01", BillManager.GetMaxNowReadDate(8401, "1381", Water)[0]["MaxNowReadDate"].ToString());
            Assert.Equal("1381/04/01", Row(BillManager.GetMaxperNowReadDate("1381"), 8401)["MaxNowReadDate"].ToString());
        }

        [Fact]
        public void Tariff_BandsAreReplacedAndListed()
        {
            // Three bands come back in band order, with maxima 10, 20 and 30.
            SetTariff("81", 0, 10, 100, 10, 20, 200, 20, 30, 300);
            Assert.Equal(new[] { 10, 20, 30 }, AbBahaManager.GetAbBahaList("81").Select(b => b.Max));
            // The second edit replaces all three bands with one instead of adding to them.
            SetTariff("81", 0, 50, 700);
            AbBaha only = AbBahaManager.GetAbBahaList("81").Single();
            Assert.Equal(700L, only.Price);
            // The unfiltered list also holds the seeded water-charge band with its title.
            Assert.Contains(AbBahaManager.GetAbBahaList(), b => b.TaxDefinitionCode == Water && b.Title == "آب بها");
            // One band from 0 to 50 at 700: 50 × 700 = 35000.
            Assert.Equal(35000m, BillManager.GetFee(50, "81"));
        }

        [Fact]
        public void Bills_AreIssuedWithCodeSerialItemsAndCounts()
        {
            AddSubscription(8501, "8500000001", "85", 85, 85);
            AddSubscription(8502, "8500000002", "85", 86, 85);
            // Before any bill of this year and period, both checks report none.
            Assert.False(BillManager.GetBill_Year_Period_AllUseType("1382", 3, Water));
            Assert.Null(BillManager.GetLastBill(8501, Water));

            // The code is the year, the two-digit period and a running number from 1: 1382 + 03 +
            // 1.
            string code = BillManager.GetNextId("1382", 3);
            Assert.Equal("1382031", code);
            // One past the highest stored serial is free until the bill below takes it.
            string serial = (BillManager.GetMaxBillSerial() + 1).ToString();
            Assert.False(BillManager.CheckBillSerial(serial));
            AddBill(long.Parse(code), 8501, "1382", 3, 15000, 10, 25, serial);
            // One extra item worth 3000, read back below as V1.
            Assert.True(BillsVariableManager.AddVariableField(new BillsVariable(long.Parse(code), "پسماند", 3000, "", 0, "", 0, "", 0, "", 0, "", 0)));

            Assert.True(BillManager.GetBill_Year_Period_AllUseType("1382", 3, Water));
            // The check filtered to block 85 finds the same bill.
            Assert.True(BillManager.GetBill_Year_Period("1382", 3, Water, "85"));
            Assert.True(BillManager.IsExist(8501, "1382", 3, Water));
            Assert.False(BillManager.IsExist(8502, "1382", 3, Water));
            Assert.True(BillManager.CheckBillSerial(serial));
            Assert.Equal(int.Parse(serial), BillManager.GetMaxBillSerial());
            Assert.Equal(25, BillManager.GetLastBill(8501, "1382", Water).NowNum);
            Assert.Equal(1382031, BillManager.GetLastBill(8501, Water).BillCode);
            Assert.Equal(3000, Convert.ToInt32(BillsVariableManager.GetBillsVariableWithBillsCode(1382031)[0]["V1"]));

            // With 1382031 stored, the running number moves on to 2.
            string next = BillManager.GetNextId("1382", 3);
            Assert.Equal("1382032", next);
            AddBill(long.Parse(next), 8502, "1382", 3, 0);
            // Both subscriptions lie in block 85 and the 8500–8599 range. The flag true counts
            // both bills and false only one. The group filter 86 keeps only 8502, and use type 84
            // matches neither.
            Assert.Equal(2, BillManager.GetBillTotalCount_Year_Period_Block_PNum("1382", 3, "85", 8500, 8599, true, Water));
            Assert.Equal(1, BillManager.GetBillTotalCount_Year_Period_Block_PNum("1382", 3, "85", 8500, 8599, false, Water));
            Assert.Equal(2, BillManager.GetBillTotalCount_Year_Period_Block_PNum_UseType("1382", 3, "85", 8500, 8599, "85", true, Water));
            Assert.Equal(1, BillManager.GetBillTotalCount_Year_Period_Block_PNum_Group("1382", 3, "85", 8500, 8599, 86, true, Water));
            Assert.Equal(0, BillManager.GetBillTotalCount_Year_Period_Block_PNum_Group_UseType("1382", 3, "85", 8500, 8599, 86, "84", true, Water));
        }

        [Fact]
        public void Bills_AreDeleted_UnlessAPaymentRefersToThem()
        {
            AddSubscription(8511, "8500000011", "851", 85, 85);
            // The first two bills carry deposit ids, and only the third has an extra item.
            AddBill(1383011, 8511, "1383", 1, 5000, depositId: "751101");
            AddBill(1383012, 8511, "1383", 2, 5000, depositId: "751102");
            AddBill(1383013, 8511, "1383", 3, 5000);
            Assert.True(BillsVariableManager.AddVariableField(new BillsVariable(1383013, "a", 1, "", 0, "", 0, "", 0, "", 0, "", 0)));
            // The slip's last argument repeats the first bill's deposit id. That is the only
            // reference to a bill here, and it is what puts 1383011 in use.
            Assert.True(TaxSlipPaymentDocMangment.AddTaxSlipPaymentDoc(new TaxSlipPaymentDoc("8511001",
                8511, Water, 5000, "1383/02/10", "پرداخت کننده", "S751101", "", "1383", "", "751101")));

            // Deleting the referenced bill is refused with the in-use message. So is deleting
            // period 1 with the same block, range, use type and group filters.
            Assert.False(BillManager.DeleteBill("1383011"));
            Assert.Equal("شما قادر به حذف نمی باشید.این قبض در جای دیگر مورد استفاده قرار گرفته است", PersianMessageBox.LastText);
            Assert.False(BillManager.DeleteBill_Period(1, "1383", "851", 8500, 8599, "85", 85));
            Assert.True(BillManager.IsExistBill(1383011));

            // A bill no payment names is deleted together with its extra items.
            Assert.True(BillManager.DeleteBill("1383013"));
            Assert.Null(BillManager.GetBill(1383013));
            Assert.Equal(0, BillsVariableManager.GetBillsVariableWithBillsCode(1383013).Count);
            // No payment names period 2's deposit id, so the period delete goes through.
            Assert.True(BillManager.DeleteBill_Period(2, "1383", "851", 8500, 8599, "85", 85));
            Assert.False(BillManager.IsExistBill(1383012));
            Assert.False(BillManager.RemoveBill("1383011"));   // RemoveBill only logs the refusal
            Assert.True(BillManager.IsExistBill(1383011));
        }

        [Fact]
        public void CustomFields_AreAddedCheckedEditedAndRemoved()
        {
            // The second field gives the name check below another field's name to find.
            Assert.True(CustomeFieldManager.AddCustomeField("عوارض آزمون", 500));
            Assert.True(CustomeFieldManager.AddCustomeField("عوارض دوم", 100));
            DataRowView field = CustomeFieldManager.GetCustomeField().Cast<DataRowView>().Single(r => r["FieldName"].ToString() == "عوارض آزمون");
            int id = Convert.ToInt32(field["Id"]);
            // The one-argument check tells whether any field has the name. The two-argument one is
            // false for the field's own name and true for a name another field holds.
            Assert.True(CustomeFieldManager.GetCustomeFieldName("عوارض آزمون"));
            Assert.False(CustomeFieldManager.GetCustomeFieldName(id, "عوارض آزمون"));
            Assert.True(CustomeFieldManager.GetCustomeFieldName(id, "عوارض دوم"));

            // Found by name, the amount 500 becomes 700.
            Assert.True(CustomeFieldManager.EditCustomeField("عوارض آزمون", 700));
            Assert.Equal(700, Convert.ToInt32(CustomeFieldManager.GetCustomeField().Cast<DataRowView>().Single(r => Convert.ToInt32(r["Id"]) == id)["FieldAmount"]));
            // Removing by id deletes only that field; the overload without an argument then
            // deletes every remaining one.
            Assert.True(CustomeFieldManager.RemoveCustomeField(id));
            Assert.False(CustomeFieldManager.GetCustomeFieldName("عوارض آزمون"));
            Assert.True(CustomeFieldManager.RemoveCustomeField());
            Assert.Equal(0, CustomeFieldManager.GetCustomeField().Count);
        }

        [Fact]
        public void Bills_AreViewedPrintedAndPaymentsReported()
        {
            // A person with the subscription's owner code, whose names the print and full views
            // join in. The manager returns a positive number on success.
            Assert.True(UserManager.AddUser(new User("8600000001", "رضا", "کریمی", "1", "", "", "", "1350/01/01", true, "", "", "", "0", "", "")) > 0);
            AddSubscription(8601, "8600000001", "86", 86, 86);
            AddBill(1384011, 8601, "1384", 1, 8000, 0, 10);
            AddBill(1384021, 8601, "1384", 2, 9000, 10, 21);
            // The item's name appears on the print as P1.
            Assert.True(BillsVariableManager.AddVariableField(new BillsVariable(1384021, "پسماند", 2000, "", 0, "", 0, "", 0, "", 0, "", 0)));
            // A third bill in the fixture's year, period 99, outside 1384. It appears only when
            // the year filter is widened and as the latest bill.
            AddBill(1403991, 8601, DatabaseFixture.Year, 99, 4000);
            Assert.True(TaxDirectPaymentDocManagment.AddTaxDirectPaymentDoc(new TaxDirectPaymentDoc("8601001",
                8601, Water, 3000, "1384/03/05", "رضا کریمی", "صندوق", "1384", "")));

            // The print data set holds one row for the bill, with the owner's last name and the
            // extra item's name.
            DataRow print = BillManager.GetBillPrint(1384021).Tables["GetBillESSForPrint"].Rows.Cast<DataRow>().Single();
            Assert.Equal("کریمی", print["LastName"]);
            Assert.Equal("پسماند", print["P1"]);
            // Period 2 of 1384 holds only 1384021.
            Assert.Equal(1384021L, Convert.ToInt64(BillManager.GetAllPeriodBillPrint(1384, 2).Tables["GetAllPeriodBillsESS"].Rows.Cast<DataRow>().Single()["BillCode"]));
            // The block filter finds the bill in block 86 and nothing in block 87.
            Assert.Single(BillManager.GetAllPeriodBillPrintByBlock(1384, 2, 86).Tables["GetAllPeriodBillsESS"].Rows);
            Assert.Empty(BillManager.GetAllPeriodBillPrintByBlock(1384, 2, 87).Tables["GetAllPeriodBillsESS"].Rows);

            // Within 1384 there are two bills; with the flag true, all three of the subscription's
            // bills are returned.
            Assert.Equal(2, BillManager.GetUserBillsByYear(8601, "1384", false).Count);
            Assert.Equal(3, BillManager.GetUserBillsByYear(8601, "1384", true).Count);
            // Returned in code order.
            Assert.Equal(new long[] { 1384011, 1384021 }, BillManager.GetUserBillsBYear(8601, "1384").Select(b => b.BillCode));
            Assert.Equal(2, BillManager.GetUserBillsByYear(8601, "1384", Water, false).Count);
            Assert.Equal(2, BillManager.GetUserBillsByNatinalCode("8600000001", "1384", false).Count);
            Assert.Equal(2, BillManager.GetUserBillsByNatinalCode("8600000001", "1384", Water, false).Count);
            // Across all years the owner has three bills.
            Assert.Equal(3, BillManager.GetUserBills("8600000001").Count);
            Assert.Contains(BillManager.GetBillsESS("1384").Cast<DataRowView>(), r => Convert.ToInt64(r["BillCode"]) == 1384021);
            Assert.Equal("رضا", BillManager.GetBillsESSFull("1384").Cast<DataRowView>().First(r => Convert.ToInt64(r["BillCode"]) == 1384011)["FirstName"]);
            // The latest bill is the one in the fixture's year, period 99.
            Assert.Equal(1403991L, Convert.ToInt64(BillManager.GetLastTaxBill("8601")[0]["BillCode"]));

            // The single direct payment of 3000 is reported for the subscription and year.
            Assert.Equal(3000L, Convert.ToInt64(Row(BillManager.GetAllPayments(8601, "1384"), 8601)["Amount"]));
            // A date range holding the payment's date lists the subscription; the following
            // month's range does not.
            Assert.Contains(BillManager.GetPaymentESSByBlock("1384", "1384/03/01", "1384/03/31").Cast<DataRowView>(),
                r => Convert.ToInt32(r["ParticipationNum"]) == 8601);
            Assert.DoesNotContain(BillManager.GetPaymentESSByBlock("1384", "1384/04/01", "1384/04/31").Cast<DataRowView>(),
                r => Convert.ToInt32(r["ParticipationNum"]) == 8601);
        }

        // ---- the household import, from the filled grid onward (reading the workbook needs the ACE OLE DB provider) ----

        static FieldInfo FieldOf(string name)
        {
            // Looks up a private instance field of the import form; GetField gives null for a
            // wrong name.
            return typeof(ImportExcelToTable).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        static T Get<T>(ImportExcelToTable form, string name)
        {
            // A wrong field name makes FieldOf return null and this call throw, which fails the
            // test.
            return (T)FieldOf(name).GetValue(form);
        }

        static void Call(ImportExcelToTable form, string handler)
        {
            // Calls a private event handler as a click would, with the form as sender and empty
            // event arguments.
            typeof(ImportExcelToTable).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { form, EventArgs.Empty });
        }

        /// <summary>A sheet as the load button leaves it: 16 columns, the first four renamed.</summary>
        static DataTable Sheet(params string[][] rows)
        {
            // The first four column names are the ones the import reads by name; the others are
            // left as the sheet's own headers.
            DataTable t = new DataTable("Sheet1");
            foreach (string c in new[] { "FirstName", "LastName", "S_S", "S_M", "تلفن", "آدرس", "تاریخ", "جنسیت", "جنس",
                "ایمیل", "تاریخ تولد", "دهستان", "حقوقی", "سازمان", "شناسه ملی", "کد اقتصادی" })
                t.Columns.Add(c, typeof(string));
            // Rows shorter than 16 values are padded with empty strings.
            foreach (string[] r in rows)
                t.Rows.Add(r.Concat(Enumerable.Repeat("", 16 - r.Length)).Cast<object>().ToArray());
            return t;
        }

        static string[] Person(string sm, string first, string legal = "0", string organ = "")
        {
            // Builds a row of 16 values. The last name is the first name with a prefixed Arabic
            // yeh, and the address uses the Arabic yeh form. The legal flag defaults to 0 with no
            // organ name, and the last two columns have the same values for every person.
            return new[] { first, "ي" + first, "10", sm, "0912", "نشاني", "", "زن", "", "", "", "", legal, organ, "14001234567", "411" };
        }

        static ImportExcelToTable ImportForm(DataTable sheet)
        {
            // Shows the form so its controls are created. It sets the private view and the grid
            // source as a load would leave them, and DoEvents lets the binding finish before the
            // test clicks.
            ImportExcelToTable form = new ImportExcelToTable();
            form.Show();
            DataView view = new DataView(sheet);
            FieldOf("myDataView").SetValue(form, view);
            Get<DataGridView>(form, "dataGridView1").DataSource = view;
            Application.DoEvents();
            return form;
        }

        static void Export(ImportExcelToTable form)
        {
            // Clicks export, then waits up to 1500 × 20 ms, about 30 seconds, for the worker.
            // Messages are pumped because the worker's completion is posted to this thread, and
            // IsBusy clears only once it runs.
            Call(form, "btnExportToTable_Click");
            BackgroundWorker worker = Get<BackgroundWorker>(form, "backgroundWorker1");
            for (int i = 0; i < 1500 && worker.IsBusy; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // A run still busy after the wait fails the test.
            Assert.False(worker.IsBusy);
        }

        static DataRow StoredPerson(string sm)
        {
            // Reads the row straight from the Persons table with a parameterised query, so the
            // check does not depend on the program's managers. SingleOrDefault gives null when no
            // row exists and throws on two.
            DataTable t = new DataTable();
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM Persons WHERE S_M = @S_M", cn))
            {
                da.SelectCommand.Parameters.AddWithValue("@S_M", sm);
                da.Fill(t);
            }
            return t.Rows.Cast<DataRow>().SingleOrDefault();
        }

        static void Licence(bool expired, int families, int majolCode)
        {
            // Sets the statics the form consults: expiry, the number of persons allowed, and the
            // module code.
            Initialization.IsExpierd = expired;
            Initialization.FamilyCounter = families;
            Form1.MajolCode = majolCode;
        }

        [Fact]
        public void Import_StoresTheGridRowsAndListsTheFailures()
        {
            // An unexpired licence with room for 100000 persons and module code 0.
            Licence(false, 100000, 0);
            int before = UserManager.GetPersonsCount();
            // Four rows: a valid person, a national code too short, the first code again, and a
            // legal person with an organ name.
            ImportExcelToTable form = ImportForm(Sheet(
                Person("8700000001", "علي"),
                Person("77001", "کوتاه"),
                Person("8700000001", "تکراری"),
                Person("8700000002", "شرکت", "1", "شركت آب")));
            try
            {
                Assert.True(Get<Button>(form, "btnExportToTable").Enabled);
                Export(form);
                // Each refused row adds one text, for the short code and the repeated code, in row
                // order.
                List<string> failed = Get<List<string>>(form, "failedListSar");
                Assert.Equal(new[]
                {
                    "کد ملی کوتاه يکوتاه خالی یااشتباه می باشد ",
                    "فردی با شماره ملی 8700000001 قبلا ثبت شده است"
                }, failed);
                // The closing message counts the two failures.
                Assert.Equal(" افراد با 2خطا ثبت شدند", PersianMessageBox.LastText);
            }
            finally
            {
                form.Close();
            }
            // Exactly the two accepted rows were added.
            Assert.Equal(before + 2, UserManager.GetPersonsCount());
            DataRow natural = StoredPerson("8700000001");
            // The Arabic yeh and kaf forms in the sheet are stored in their Persian forms, as the
            // first name, address and organ name show.
            Assert.Equal("علی", natural["FirstName"]);
            Assert.Equal("نشانی", natural["Address"]);
            // The sheet's gender value stores as false, and the empty birth date is replaced by a
            // default.
            Assert.False(Convert.ToBoolean(natural["Gender"]));
            Assert.False(Convert.ToBoolean(natural["IsHoghoghi"]));
            Assert.Equal("1300/01/01", natural["BirthDate"]);
            DataRow legal = StoredPerson("8700000002");
            // The legal flag 1 stores a legal person with its organ name and the value of the
            // sheet's national-id column.
            Assert.True(Convert.ToBoolean(legal["IsHoghoghi"]));
            Assert.Equal("شرکت آب", legal["OrganName"]);
            Assert.Equal("14001234567", legal["CodeMelisazman"]);
        }

        [Fact]
        public void Import_LicenceChecksStayInForce()
        {
            // An expired licence disables the export button as soon as the form shows.
            Licence(true, 0, 0);
            ImportExcelToTable form = ImportForm(Sheet(Person("8700000011", "الف")));
            Assert.False(Get<Button>(form, "btnExportToTable").Enabled);
            form.Close();

            // The licence must allow more persons than are stored plus the rows of the grid.
            Licence(false, UserManager.GetPersonsCount() + 1, 0);
            // A limit of stored + 1 with one grid row is not enough, so the run stops with the
            // limit message and stores nothing.
            form = ImportForm(Sheet(Person("8700000011", "الف")));
            // Gathers the text of every box shown while the run goes on.
            using (MessageBoxes boxes = new MessageBoxes())
            {
                Export(form);
                Assert.Contains("تعداد افراد محل بيشتر از حد مجاز است", boxes.AllText);
            }
            form.Close();
            Assert.Null(StoredPerson("8700000011"));

            // Module 15 may not register legal persons: the run stops at the first one.
            Licence(false, 100000, 15);
            // The row before the legal person is stored; the legal person and the row after it are
            // not.
            form = ImportForm(Sheet(Person("8700000012", "ب"), Person("8700000013", "شرکت", "1", "سازمان"), Person("8700000014", "ج")));
            using (MessageBoxes boxes = new MessageBoxes())
            {
                Export(form);
                Assert.Contains("شما مجاز به ثبت کاربران حقوقی نیستید", boxes.AllText);
            }
            form.Close();
            Assert.NotNull(StoredPerson("8700000012"));
            Assert.Null(StoredPerson("8700000013"));
            Assert.Null(StoredPerson("8700000014"));
        }

        [Fact]
        public void Import_ASecondClickWhileItRuns_StartsNoSecondRun()
        {
            Licence(false, 100000, 0);
            // One row only. A second run would meet the already stored person and list it as a
            // failure, as the first import test shows for a repeated code.
            ImportExcelToTable form = ImportForm(Sheet(Person("8700000021", "د")));
            try
            {
                // The first click starts the worker; Export then clicks again at once and waits.
                Call(form, "btnExportToTable_Click");
                Export(form);   // clicked again while the first run is still busy
                // No failure text, so the second click ran no import over the same row.
                Assert.Empty(Get<List<string>>(form, "failedListSar"));
            }
            finally
            {
                form.Close();
            }
            Assert.NotNull(StoredPerson("8700000021"));
        }

        [Fact]
        public void Import_AFailedRun_IsReportedNotShownAsDone()
        {
            Licence(false, 100000, 0);
            ImportExcelToTable form = ImportForm(Sheet(Person("8700000031", "ه")));
            // The database refuses the program's login while the run counts the stored persons.
            string saved = MyAppConfig.Setting("SqlPassword");
            try
            {
                // With a wrong password the run's database access is refused.
                MyAppConfig.SaveSetting("SqlPassword", saved + "-wrong");
                Export(form);
                // The run reports the error and its progress bar is not left at 100.
                Assert.Equal("در ثبت افراد خطایی رخ داده است", PersianMessageBox.LastText);
                Assert.NotEqual(100, Get<Telerik.WinControls.UI.RadProgressBar>(form, "radProgressBar1").Value1);
            }
            finally
            {
                // Restored before closing, even when an assertion above failed.
                MyAppConfig.SaveSetting("SqlPassword", saved);
                form.Close();
            }
            // Nothing from the failed run is stored.
            Assert.Null(StoredPerson("8700000031"));
        }

        // ---- rules ----

        [Theory]
        [InlineData(0, 0)]
        [InlineData(10, 1000)]
        [InlineData(15, 2000)]
        [InlineData(30, 6000)]
        [InlineData(31, -2)]
        public void Fee_IsProgressiveAcrossBandBoundaries(double consumption, double fee)
        {
            // Bands 0–10 at 100, 10–20 at 200 and 20–30 at 300. So 15 costs 10 × 100 + 5 × 200 =
            // 2000, and 30 costs 1000 + 2000 + 3000 = 6000. Zero costs nothing, and 31 lies past
            // the last band and gives −2.
            SetTariff("82", 0, 10, 100, 10, 20, 200, 20, 30, 300);
            Assert.Equal((decimal)fee, BillManager.GetFee((decimal)consumption, "82"));
        }

        // Bands written end to end (0-10, 11-20, 21-30): a consumption equal to a band's Min lies between its
        // neighbours' fees, charged progressively like them.
        [Theory]
        [InlineData(10, 1000)]
        [InlineData(11, 1100)]
        [InlineData(12, 1300)]
        [InlineData(21, 3100)]
        [InlineData(22, 3400)]
        public void Fee_AtABandsMinIsProgressiveLikeItsNeighbours(double consumption, double fee)
        {
            // By the expected fees, the unit between one band's Max and the next band's Min is
            // charged at the lower band's price. So 12 is 10 × 100 + 1 × 100 + 1 × 200 = 1300, and
            // 22 is 1000 + 100 + 9 × 200 + 200 + 300 = 3400.
            SetTariff("85", 0, 10, 100, 11, 20, 200, 21, 30, 300);
            Assert.Equal((decimal)fee, BillManager.GetFee((decimal)consumption, "85"));
        }

        [Fact]
        public void Fee_BandHelpersAndMissingTariff()
        {
            SetTariff("83", 0, 10, 100, 10, 20, 200, 20, 30, 300);
            // GetMaxContorCount gives the Max of the band holding the consumption. 15 gives 20,
            // and 10, on the shared boundary, gives the lower band's 10. Past the last band it
            // gives −2, and a negative consumption gives −1.
            Assert.Equal(20, BillManager.GetMaxContorCount(15, "83"));
            Assert.Equal(10, BillManager.GetMaxContorCount(10, "83"));
            Assert.Equal(-2, BillManager.GetMaxContorCount(31, "83"));
            Assert.Equal(-1, BillManager.GetMaxContorCount(-1, "83"));
            // GetMaxContorCount2 gives the Max of the band below: 25 gives 20, and 5, in the first
            // band, gives 0.
            Assert.Equal(20, BillManager.GetMaxContorCount2(25, "83"));
            Assert.Equal(0, BillManager.GetMaxContorCount2(5, "83"));
            Assert.Equal(-2m, BillManager.GetFee(5, "84"));   // a charge type without bands
        }

        [Fact]
        public void BillCode_RunsOnPerPeriodBeyondNine()
        {
            AddSubscription(8901, "8900000001", "89", 89, 89);
            // Period 11 is written as is: 1385 + 11 + 1.
            Assert.Equal("1385111", BillManager.GetNextId("1385", 11));
            // Storing running number 9 makes the next one 10, appended unpadded.
            AddBill(1385119, 8901, "1385", 11, 100);
            // Periods from 10 on are not padded, nor is the running number after 9.
            Assert.Equal("13851110", BillManager.GetNextId("1385", 11));
            AddBill(13851110, 8901, "1385", 11, 100);
            // After 10 comes 11.
            Assert.Equal("13851111", BillManager.GetNextId("1385", 11));
            // Another period starts again at 1; periods below 10 are padded.
            Assert.Equal("1385011", BillManager.GetNextId("1385", 1));
        }

        [Fact]
        public void Debt_IsOpeningBalancePlusBillChargesLessPayments()
        {
            AddSubscription(8911, "8900000011", "89", 89, 89);
            AddSubscription(8912, "8900000011", "89", 89, 89);
            // An opening balance of 5000 for 8911 in 1386.
            Assert.True(TaxInitialDocManagment.AddTaxInitialDoc(new TaxInitialDoc("1386", 8911, Water, 5000, 0)));
            // The bill shows the opening 5000 as earlier debt: its own charge is 7000.
            AddBill(1386011, 8911, "1386", 1, 12000, bedehkari: 5000);
            // A direct payment of 3000 against 8911.
            Assert.True(TaxDirectPaymentDocManagment.AddTaxDirectPaymentDoc(new TaxDirectPaymentDoc("8911001",
                8911, Water, 3000, "1386/02/10", "پرداخت کننده", "صندوق", "1386", "")));
            // A second subscription of the same owner, owing 4000.
            AddBill(1386012, 8912, "1386", 1, 4000);

            // 8911 owes 5000 opening + 7000 charge − 3000 paid = 9000 in the second element; the
            // first element is 0 here.
            Assert.Equal(new[] { "0", "9000" }, ParticipationManager.GetDeptAmount("8911", "1386", Water));
            // Nothing is owed under another charge type, so both elements are 0.
            Assert.Equal(new[] { "0", "0" }, ParticipationManager.GetDeptAmount("8911", "1386", "84"));
            // By owner, both subscriptions together: 9000 + 4000 = 13000.
            Assert.Equal(new[] { "0", "13000" }, ParticipationManager.GetDeptAmountByNationalCode("8900000011", "1386"));
            Assert.Equal(9000, ParticipationManager.GetBedehkari(8911));
            // An unknown subscription owes 0.
            Assert.Equal(0, ParticipationManager.GetBedehkari(8998));
        }
    }
}

/*
 * Runs the SMS jobs end to end through SmsWebServiceMethod, which saves message rows via
 * SmsManager and sends them to the gateway at MyAppConfig.SmsServiceUrl. The tests then compare
 * the database rows with what the gateway recorded, which they read from its /messages endpoint.
 * Before every test the constructor stores the accepted account and copies it into the static
 * SmsWebServiceMethod.info, which sends, credit and status calls read. Each test uses its own
 * number prefix, and Batches reads only the newest message group, so rows from other tests do not
 * disturb the counts. Further tests cover the inbox, the SMS log and export, contacts, groups, a
 * form, and the code tables.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using TabStripApp;
using TabStripApp.Classes;
using Xunit;
using DataGridView = System.Windows.Forms.DataGridView;

namespace WaterBilling.Tests
{
    /// <summary>
    /// The SMS jobs through the program's own managers, against the hosts and the SMS gateway
    /// stand-in, and the rules they rest on.
    /// </summary>
    [Collection("Database")]
    public class SmsTests
    {
        /// <summary>
        /// The success reply that every send returns; it is compared verbatim.
        /// </summary>
        const string Sent = "ارسال پیام با موفقیت انجام شده است";
        /// <summary>
        /// GetLeftPart(UriPartial.Authority) keeps only the scheme, host and port. The helpers can
        /// then reach the gateway's /messages, /inbox and /credit endpoints whatever path the
        /// service URL itself has.
        /// </summary>
        static readonly string Gateway = new Uri(MyAppConfig.SmsServiceUrl()).GetLeftPart(UriPartial.Authority);

        /// <summary>
        /// xUnit creates a new instance for each test, so this runs before every test. An Info row
        /// is added first only when none exists, because EditInfo needs a row to change.
        /// </summary>
        public SmsTests(DatabaseFixture db)
        {
            // The account the gateway stand-in accepts, entered as the SMS settings would.
            if (InfoManager.GetInfo() == null)
                InfoManager.AddInfo();
            // The arguments are user name, password and sender number, in that order. The
            // wrong-password test reuses the user name and sender number with a different
            // password.
            InfoManager.EditInfo("smsuser", "smspass", "983000123456");
            // Sends read this static field, not the database, so it must be refreshed after the
            // edit.
            SmsWebServiceMethod.info = InfoManager.GetInfo();
        }

        static string[] Numbers(string prefix, int count)
        {
            // Numbers("0912710", 3) gives 09127100000, 09127100001 and 09127100002. The D4 padding
            // keeps the numbers the same length, so they sort as strings in numeric order.
            return Enumerable.Range(0, count).Select(i => prefix + i.ToString("D4")).ToArray();
        }

        static List<Message> Batches(int type)
        {
            // Only rows of the latest message group count, which are the rows saved by the test's
            // own last SaveMessageMethod call. Type 0 holds rows saved with one shared text and
            // type 1 rows saved with a text per number. Ordering by the joined number list
            // restores batch order, because the numbers rise within a test.
            int group = SmsManager.GetMessageGroupID();
            return SmsManager.GetMessage(type).Where(m => m.GroupID == group).OrderBy(m => m.ReciptionsNumbers).ToList();
        }

        /// <summary>What the gateway stand-in recorded under one usergroupid.</summary>
        static XmlNodeList GatewayMessages(string usergroupid)
        {
            // The gateway reports what it recorded as XML. Its messages are filtered by the
            // usergroupid the sender attached, and the tests pass a message row's ID for that,
            // since a send uses the row ID as the id.
            XmlDocument doc = new XmlDocument();
            using (WebClient web = new WebClient { Encoding = Encoding.UTF8 })
                doc.LoadXml(web.DownloadString(Gateway + "/messages?usergroupid=" + Uri.EscapeDataString(usergroupid)));
            return doc.SelectNodes("/messages/message");
        }

        static void GatewayPost(string path, NameValueCollection values)
        {
            // Posts form fields to a gateway endpoint. The tests use it to put messages into the
            // inbox and to set the account's credit.
            using (WebClient web = new WebClient())
                web.UploadValues(Gateway + path, values);
        }

        static string Joined(IEnumerable<string> items)
        {
            // Mirrors how ReciptionsNumbers and DoreID are stored: each item is followed by a
            // comma, the last one included. For example, a and b become "a,b,".
            return string.Concat(items.Select(s => s + ","));
        }

        [Fact]
        public void SendOneText_SavesBatchesOf80_SendsEachUnderItsRow()
        {
            string[] numbers = Numbers("0912710", 170);
            string text = "قبض آب شما صادر شد";

            // SaveMessageMethod reports success as the string "True". The third argument is the
            // total count, and the 170 numbers are cut into rows of at most 80.
            Assert.Equal("True", SmsWebServiceMethod.SaveMessageMethod(numbers, text, numbers.Length));
            Assert.Equal(Sent, SmsWebServiceMethod.SendMessageMethod(numbers, text));

            List<Message> rows = Batches(0);
            // 170 = 80 + 80 + 10, which gives three rows in save order.
            Assert.Equal(new[] { 80, 80, 10 }, rows.Select(r => r.GroupSmsCount));
            for (int k = 0; k < rows.Count; k++)
            {
                string[] batch = numbers.Skip(80 * k).Take(80).ToArray();
                Assert.Equal(Joined(batch), rows[k].ReciptionsNumbers);
                // Every row carries the size of the whole send in TotalOfSms and its own share in
                // GroupSmsCount.
                Assert.Equal(170, rows[k].TotalOfSms);
                // After the send, each row has StepSend 1.
                Assert.Equal(1, rows[k].StepSend);
                // Each row goes out as its own gateway message under its row ID. The groupmid the
                // gateway returned is then stored on that row.
                XmlNode recorded = GatewayMessages(rows[k].ID).Cast<XmlNode>().Single();
                Assert.Equal(rows[k].GroupMID, recorded.Attributes["groupmid"].Value);
                Assert.Equal(text, recorded["text"].InnerText);
                // The mobiles the gateway recorded for this shared-text send lack the leading 0 of
                // the saved numbers, hence Substring(1).
                Assert.Equal(batch.Select(n => n.Substring(1)), recorded.SelectNodes("recipient").Cast<XmlNode>().Select(r => r.Attributes["mobile"].Value));
            }
        }

        [Fact]
        public void SendTextPerNumber_StoresTheIdsTheGatewayGave()
        {
            string[] numbers = Numbers("0912720", 3);
            // The texts are filled from a template by GenerateSMS, so a per-number send of filled
            // texts is covered as well.
            string[] texts = new[] { "رضا", "مریم", "علی" }.Select(name =>
                SMSTaxPayHelper.GenerateSMS("[نام_مشترک] عزیز، قبض شما [مبلغ_قبض] ریال است", new TaxInfo { CustomerName = name, TaxAmount = "15000" })).ToArray();

            // The overload with the type 1 and a text array saves texts per number rather than one
            // shared text.
            Assert.Equal("True", SmsWebServiceMethod.SaveMessageMethod(numbers, 1, texts));
            Assert.Equal(Sent, SmsWebServiceMethod.SendMessageMethod(numbers, texts));

            Message row = Batches(1).Single();
            // The per-number texts share one MessageBody, each followed by a '{' separator.
            Assert.Equal(string.Concat(texts.Select(t => t + "{")), row.MessageBody);
            XmlNodeList recipients = GatewayMessages(row.ID).Cast<XmlNode>().Single().SelectNodes("recipient");
            // Unlike the shared-text send, these recipients are recorded with the leading 0 kept.
            Assert.Equal(numbers, recipients.Cast<XmlNode>().Select(r => r.Attributes["mobile"].Value));
            Assert.Equal(texts, recipients.Cast<XmlNode>().Select(r => r.InnerText));
            // The gateway assigns an id to each recipient. Those ids, joined with commas in
            // recipient order, are stored in DoreID, and the status query by recipient ids later
            // uses them.
            Assert.Equal(Joined(recipients.Cast<XmlNode>().Select(r => r.Attributes["id"].Value)), row.DoreID);
        }

        [Fact]
        public void ResendSavedMessage_GoesUnderTheSameRow()
        {
            string[] numbers = Numbers("0912730", 2);
            string text = "یادآوری پرداخت قبض";
            SmsWebServiceMethod.SaveMessageMethod(numbers, text, numbers.Length);
            SmsWebServiceMethod.SendMessageMethod(numbers, text);
            Message row = Batches(0).Single();

            // Passing the existing row ID sends again without saving a new row, so the gateway
            // records a second message under the same usergroupid.
            Assert.Equal(Sent, SmsWebServiceMethod.SendMessageMethodWithOutSave(numbers, text, row.ID));

            XmlNodeList recorded = GatewayMessages(row.ID);
            Assert.Equal(2, recorded.Count);
            // The row's GroupMID now holds the groupmid of the latest send. The second argument of
            // GetMessage is the message type.
            Assert.Equal(recorded[1].Attributes["groupmid"].Value, SmsManager.GetMessage(row.ID, 0).GroupMID);
        }

        [Fact]
        public void ScheduledMessage_ReachesTheGatewayWithItsDate()
        {
            string usergroupid = Guid.NewGuid().ToString();
            // A fresh GUID as the usergroupid keeps this message apart from those of earlier runs.
            // The reply is the gateway's raw XML, which carries a groupmid element.
            string reply = SmsWebServiceMethod.SendScheduledMessage("جلسه شورا فردا", usergroupid, "2030-01-05 08:30", Numbers("0912740", 2));

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(reply);
            XmlNode recorded = GatewayMessages(usergroupid).Cast<XmlNode>().Single();
            Assert.Equal(recorded.Attributes["groupmid"].Value, doc.SelectSingleNode("//groupmid").InnerText);
            // The scheduled date string reaches the gateway unchanged.
            Assert.Equal("2030-01-05 08:30", recorded.Attributes["dodate"].Value);
            // The same id is passed as both arguments. A message held for a later time reports the
            // text of group code 2, as listed in GroupStatus_CodesToTexts.
            Assert.Equal("در صف ارسال", SmsWebServiceMethod.GetStatusSendMessage(usergroupid, usergroupid));
        }

        [Fact]
        public void DeliveryStatus_BySendId_StoresEachRecipientsState()
        {
            // One mobile and one landline, so the two recipients get different delivery codes.
            string[] numbers = { "09127500001", "02155550001" };
            SmsWebServiceMethod.SaveMessageMethod(numbers, "hello", numbers.Length);
            SmsWebServiceMethod.SendMessageMethod(numbers, "hello");
            Message row = Batches(0).Single();

            // Querying by send id returns the text for group code 1 and, as a side effect, stores
            // each recipient's code on the row.
            Assert.Equal("ارسال شده", SmsWebServiceMethod.GetStatusSendMessage(row.ID, row.ID));

            Message stored = SmsManager.GetMessage(row.ID, 0);
            // Sorted as numbers: the landline first (not delivered to the operator), then the mobile (delivered).
            Assert.Equal("16,1,", stored.MessageStatus);
            // GroupStatus keeps the group code, 1.
            Assert.Equal(1, stored.GroupStatus);
        }

        [Fact]
        public void DeliveryStatus_ByRecipientIds_StoresEachRecipientsState()
        {
            string[] numbers = Numbers("0912760", 2);
            string[] texts = { "متن یک", "متن دو" };
            SmsWebServiceMethod.SaveMessageMethod(numbers, 1, texts);
            SmsWebServiceMethod.SendMessageMethod(numbers, texts);
            Message row = Batches(1).Single();

            // For per-number sends the status is queried by the recipient ids kept in DoreID.
            Assert.Equal("ارسال شده", SmsWebServiceMethod.GetStatusSendMessageMotenazer(row.ID, row.DoreID));

            // Both mobiles report code 1. The codes are stored in recipient order, each followed
            // by a comma.
            Assert.Equal("1,1,", SmsManager.GetMessage(row.ID, 1).MessageStatus);
        }

        [Fact]
        public void ReceivedMessages_DownloadBrowseSearchDelete()
        {
            // The thread culture is set to invariant while the received dates are parsed and
            // compared. Finally restores the caller's culture.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // Messages left in the stand-in for these dates by an earlier, broken run are fetched first.
                SmsWebServiceMethod.RecieveMessage("2020-01-05", "2020-01-07", "1");
                // Emptying the local inbox table means only the three messages posted next are
                // counted.
                ReciveManager.RemoveReciveMessageAll();
                GatewayPost("/inbox", new NameValueCollection { { "from", "09127700001" }, { "text", "سلام، قبضم نرسیده" }, { "date", "2020-01-05 10:00:00" } });
                GatewayPost("/inbox", new NameValueCollection { { "from", "09127700002" }, { "text", "پرداخت شد" }, { "date", "2020-01-06 11:00:00" } });
                GatewayPost("/inbox", new NameValueCollection { { "from", "02155550002" }, { "text", "تماس بگیرید" }, { "date", "2020-01-07 12:00:00" } });

                // The first fetch stores the three messages in the inbox table and returns an
                // empty string. The second gets the no-messages text, since messages already
                // fetched are not handed out again.
                Assert.Equal("", SmsWebServiceMethod.RecieveMessage("2020-01-05", "2020-01-07", "1"));
                Assert.Equal("پیامی در این تاریخ نداشته اید", SmsWebServiceMethod.RecieveMessage("2020-01-05", "2020-01-07", "1"));

                List<Recive> page1 = ReciveManager.GetReciveMessage(0, 2);
                List<Recive> page2 = ReciveManager.GetReciveMessage(2, 2);
                // Pages list the newest messages first. The landline sender comes back without its
                // leading 0, while the mobiles keep theirs.
                Assert.Equal(new[] { "2155550002", "09127700002" }, page1.Select(r => r.From));
                Assert.Equal("09127700001", page2.Single().From);
                // Each row carries the total number of stored messages, which paging needs.
                Assert.Equal(3, page1[0].TotalCount);

                // A search whose start and end are the same day, with an empty third filter,
                // returns only that day's message.
                Recive found = ReciveManager.GetReciveMessageSearch("2020-01-06", "2020-01-06", "").Single();
                Assert.Equal("پرداخت شد", found.MessageBody);
                Assert.Equal(new DateTime(2020, 1, 6, 11, 0, 0), found.ReciveDate);

                Assert.True(ReciveManager.RemoveReciveMessage(found.ID));
                Assert.Equal(2, ReciveManager.GetReciveMessage(0, 10).Count);
                // RemoveReciveMessageAll also leaves the table empty for the next run.
                Assert.True(ReciveManager.RemoveReciveMessageAll());
                Assert.Empty(ReciveManager.GetReciveMessage(0, 10));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Account_CreditFallsByPartsTimesTariff()
        {
            // 100 Persian letters need two parts, as CalculateMessageCount confirms.
            string text = new string('آ', 100);
            Assert.Equal(2, SmsManager.CalculateMessageCount(text));
            // GetTarefe gives a price per part that depends on the text: 120 for this text and 280
            // for the Latin "hello" below.
            int tariff = SmsWebServiceMethod.GetTarefe(text);
            Assert.Equal(120, tariff);
            long before = long.Parse(SmsWebServiceMethod.GetCredit());

            SmsWebServiceMethod.SaveMessageMethod(new[] { "09127800001" }, text, 1);
            SmsWebServiceMethod.SendMessageMethod(new[] { "09127800001" }, text);

            // With a tariff of 120 and two parts, the credit falls by 2 × 120 = 240.
            Assert.Equal(before - 2 * tariff, long.Parse(SmsWebServiceMethod.GetCredit()));
            Assert.Equal(280, SmsWebServiceMethod.GetTarefe("hello"));
        }

        [Fact]
        public void SmsLog_IsKept_AndExportsToASpreadsheet()
        {
            DateTime date = new DateTime(2024, 5, 1, 9, 30, 0);
            // The arguments are id, recipient, date, body and part count. The logged entry keeps
            // the date and count it was given.
            Assert.True(SmsManager.AddSms(new Sms(0, "09127900001", date, "پیام آزمون", 2)));
            Sms logged = SmsManager.GetSms().Last(s => s.To == "09127900001");
            Assert.Equal(date, logged.Date);
            Assert.Equal(2, logged.Count);
            // GetSmss exposes the same log as data rows, where the recipient appears in the column
            // named From.
            Assert.Contains(SmsManager.GetSmss().Cast<DataRowView>(), r => (string)r["From"] == "09127900001");

            DataTable table = new DataTable();
            table.Columns.Add("شماره");
            table.Columns.Add("تعداد", typeof(int));
            table.Columns.Add("تاریخ", typeof(DateTime));
            table.Rows.Add(logged.To, logged.Count, logged.Date);
            // A DBNull date checks how an empty cell is written.
            table.Rows.Add("09127900002", 1, DBNull.Value);
            string file = Path.Combine(Path.GetTempPath(), "sms-export-" + Guid.NewGuid() + ".xml");
            try
            {
                // With false the file is only written, not opened. It is then read back as a
                // SpreadsheetML workbook.
                SmsManager.ExcelExport(table, file, false);

                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
                XmlNodeList rows = doc.SelectNodes("/ss:Workbook/ss:Worksheet/ss:Table/ss:Row", ns);
                // One header row plus the two data rows.
                Assert.Equal(3, rows.Count);
                // The cell types follow the column types: a string column, an int column and a
                // DateTime column.
                Assert.Equal(new[] { "String", "Number", "DateTime" }, rows[1].SelectNodes("ss:Cell/ss:Data/@ss:Type", ns).Cast<XmlNode>().Select(n => n.Value));
                Assert.Equal("2", rows[1].SelectNodes("ss:Cell/ss:Data", ns)[1].InnerText);
                // The DBNull date becomes an empty Data element.
                Assert.Equal("", rows[2].SelectNodes("ss:Cell/ss:Data", ns)[2].InnerText);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ExcelExport_OpenAfter_LeavesTheFileFreeToWrite()
        {
            DataTable table = new DataTable();
            table.Columns.Add("شماره");
            table.Rows.Add("09127900003");
            string file = Path.Combine(Path.GetTempPath(), "sms-export-" + Guid.NewGuid() + ".xml");
            try
            {
                // With true, ExcelExport also opens the file after writing it.
                SmsManager.ExcelExport(table, file, true);

                // The exclusive FileStream can be opened only if the export left no handle on the
                // file.
                using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ExportToExcel_AFailedWrite_IsShownToTheUser()
        {
            // Under Mono here the fixed path c:\export.xls lies in a folder "c:" that does not exist,
            // so the write fails as it does on a drive root without write rights.
            DataGridView grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add("Number", "شماره");
            grid.Rows.Add("09127900004");
            // LastText is cleared first, so the later assertion sees only a box shown by this
            // export.
            ECP.PersianMessageBox.LastText = null;

            // ExportToExcel writes to its fixed path and reports the failure in a
            // PersianMessageBox. The test does not catch any exception here.
            SmsManager.ExportToExcel(grid, "");

            Assert.False(File.Exists("c:\\export.xls"));
            Assert.False(string.IsNullOrEmpty(ECP.PersianMessageBox.LastText));
        }

        static Contact NewContact(Guid id, string name, string number)
        {
            // Only the id, name and mobile vary between contacts. The landline, dates, email and
            // the final 98 are the same for every contact.
            return new Contact(id, name, number, "02155551234", "1360/01/01", "", "1403/01/01", "", "a@example.com", "", 98);
        }

        [Fact]
        public void Contacts_AddEditFindSearchRemove()
        {
            Guid id = Guid.NewGuid();
            Contact contact = NewContact(id, "کاظمی رضا", "09128000001");
            Assert.True(ContactManager.AddContact(contact));
            ContactManager.AddContact(NewContact(Guid.NewGuid(), "کاظمی مریم", "09128000002"));
            ContactManager.AddContact(NewContact(Guid.NewGuid(), "کاظمی علی", "09128000003"));

            Assert.True(ContactManager.CheckContact("09128000001"));
            Assert.Equal(id, ContactManager.GetExistContact(contact).ContactId);
            // A contact with the same mobile but another id and name is not found.
            Assert.Null(ContactManager.GetExistContact(NewContact(Guid.NewGuid(), "نام دیگر", "09128000001")));
            Assert.Equal("کاظمی رضا", ContactManager.GetContactName("09128000001"));

            Assert.True(ContactManager.EditContact(NewContact(id, "کاظمی رضا قلی", "09128000001")));
            Assert.Equal("کاظمی رضا قلی", ContactManager.GetContact(id).Name);

            // Paging works by offset and count: offset 0 with count 2 gives two of the three
            // contacts, and offset 2 gives the last one. The name and number filters both apply.
            Assert.Equal(2, ContactManager.GetSearchContacts(0, 2, "کاظمی", "0912800").Count);
            Assert.Single(ContactManager.GetSearchContacts(2, 2, "کاظمی", "0912800"));
            // The count ignores paging and sees all three matches.
            Assert.Equal(3, ContactManager.SearchContactCount("کاظمی", "0912800", Guid.Empty));

            Assert.True(ContactManager.RemoveContact(id));
            Assert.False(ContactManager.GetContactExist(id));
        }

        [Fact]
        public void Groups_AddEditListMembersRemove()
        {
            Guid groupId = Guid.NewGuid();
            Guid contactId = Guid.NewGuid();
            ContactManager.AddContact(NewContact(contactId, "صالحی حسن", "09128100001"));
            // The constructor takes the id, name, contact count and a fourth int. GetUserGroup(7)
            // later looks the group up by that fourth value, 7.
            Assert.True(UserGroupManager.AddUserGroup(new UserGroup(groupId, "گروه آزمون پیامک", 0, 7)));
            Assert.True(UserGroupManager.GetUserGroupExist("گروه آزمون پیامک"));
            Assert.True(UserGroupManager.EditUserGroup(new UserGroup(groupId, "گروه آزمون پیامک ۲", 0, 7)));
            Assert.Equal("گروه آزمون پیامک ۲", UserGroupManager.GetUserGroup(groupId).Name);
            Assert.Contains(UserGroupManager.GetUserGroups(), g => g.GroupId == groupId);
            Assert.Equal(groupId, UserGroupManager.GetUserGroup(7).Single().GroupId);

            Assert.True(ContactManager.AddGroupContacts(contactId, groupId));
            Assert.True(ContactManager.GetGroupContactExist(groupId, contactId));
            Assert.Equal(1, UserGroupManager.GetUserGroupContactCount(groupId));
            Assert.Equal("صالحی حسن", UserGroupManager.GetContactsGroup(groupId).Single().Name);
            // The given count, 1, is written into the group row, and GetUserGroup then reads it
            // back as ContactCount.
            UserGroupManager.ReMercheGroupContactCount(groupId, "گروه آزمون پیامک ۲", 7, 1);
            Assert.Equal(1, UserGroupManager.GetUserGroup(groupId).ContactCount);

            Assert.True(UserGroupManager.RemoveUserFromGroup(groupId, contactId));
            Assert.Equal(0, UserGroupManager.GetUserGroupContactCount(groupId));
            Assert.True(UserGroupManager.RemoveUserGroup(groupId));
            Assert.Null(UserGroupManager.GetUserGroup(groupId));
        }

        /// <summary>
        /// Reads a private instance field by name, which gives the test access to the form's
        /// controls.
        /// </summary>
        static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void AddUserToGroup_AddsTheSelectedContacts_AndRefillsTheCallersGrid()
        {
            Guid groupId = Guid.NewGuid();
            UserGroupManager.AddUserGroup(new UserGroup(groupId, "گروه فرم", 0, 1));
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            ContactManager.AddContact(NewContact(first, "فرمی یکم", "09128200001"));
            ContactManager.AddContact(NewContact(second, "فرمی دوم", "09128200002"));
            ContactManager.AddGroupContacts(first, groupId);

            DataGridView members = new DataGridView { AllowUserToAddRows = false };
            foreach (string column in new[] { "Row", "ContactId", "Name", "PhoneNumber", "Tel", "BrithdayDate" })
                members.Columns.Add(column, column);
            // The members grid passed in is the one the form refills when it closes. Its columns
            // must exist beforehand under the names the form fills.
            AddUserToGroup form = new AddUserToGroup(groupId, members);
            form.Show();
            // The search text filters the form's contact grid down to the two contacts added here.
            Field<System.Windows.Forms.TextBox>(form, "textBox_Search").Text = "فرمی";
            DataGridView contacts = Field<DataGridView>(form, "dataGridView1");
            Assert.Equal(2, contacts.Rows.Count);
            // The first column numbers the rows from 1.
            Assert.Equal(new object[] { 1, 2 }, contacts.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Select(r => (object)Convert.ToInt32(r.Cells[0].Value)));
            contacts.SelectAll();

            // button4 adds the selected contacts. The form then shows its success box and closes.
            Field<System.Windows.Forms.Button>(form, "button4").PerformClick();

            Assert.Equal("اعضا با موفقیت اضافه شدند", ECP.PersianMessageBox.LastText);
            Assert.True(form.IsDisposed);
            Assert.Equal(new[] { "فرمی دوم", "فرمی یکم" }, members.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Select(r => (string)r.Cells["Name"].Value));
            // The group ends with two members, although the first contact was already a member and
            // was selected again.
            Assert.Equal(2, UserGroupManager.GetUserGroupContactCount(groupId));
        }

        [Fact]
        public void Batching_AnExactMultipleOf80_LeavesNoRemainderRow()
        {
            string[] numbers = Numbers("0912830", 160);
            // 160 = 2 × 80, so no third, empty row is saved.
            Assert.Equal("True", SmsWebServiceMethod.SaveMessageMethod(numbers, "x", numbers.Length));
            Assert.Equal(new[] { 80, 80 }, Batches(0).Select(r => r.GroupSmsCount));
        }

        [Fact]
        public void Batching_TextPerNumber_EachRowKeepsOnlyItsOwnTexts()
        {
            string[] numbers = Numbers("0912850", 81);
            string[] texts = numbers.Select(n => "متن " + n).ToArray();
            Assert.Equal("True", SmsWebServiceMethod.SaveMessageMethod(numbers, 1, texts));

            List<Message> rows = Batches(1);
            // With 81 texts, the first row holds texts 0 to 79 and the second row only text 80.
            // Each text ends with '{'.
            Assert.Equal(string.Concat(texts.Take(80).Select(t => t + "{")), rows[0].MessageBody);
            Assert.Equal(texts[80] + "{", rows[1].MessageBody);
        }

        [Fact]
        public void SortNumbers_ReadsNumbersAndSortsThem_AsTheSaveStoresThem()
        {
            // Parsing drops the leading zeros, and the result is sorted in ascending order. Rows
            // are saved in this order.
            Assert.Equal(new long[] { 9121234560, 9121234567, 9351234567 }, SortManager.SortNumbers(new[] { "09351234567", "9121234567", "09121234560" }));
        }

        [Theory]
        [InlineData("1", "رسیده به گوشی")]
        [InlineData("2", "نرسیده به گوشی")]
        [InlineData("8", "رسیده به مخابرات")]
        [InlineData("16", "نرسیده به مخابرات")]
        [InlineData("0", "پیام در حال بررسی است")]
        public void RecipientStatus_CodesToTexts(string code, string text)
        {
            // Each recipient delivery code maps to its text; code 0 gives the still-checking text.
            Assert.Equal(text, SmsWebServiceMethod.getstatuse(code));
        }

        [Theory]
        [InlineData("1", "ارسال شده")]
        [InlineData("2", "در صف ارسال")]
        [InlineData("0", "ارسال نشد")]
        public void GroupStatus_CodesToTexts(string code, string text)
        {
            // Each group code maps to its text: 1 sent, 2 queued, 0 not sent.
            Assert.Equal(text, SmsWebServiceMethod.getstatusegroup(code));
        }

        [Theory]
        [InlineData(461)]
        [InlineData(463)]
        [InlineData(464)]
        [InlineData(465)]
        [InlineData(469)]
        [InlineData(1)]
        public void ErrorCodes_GiveTextsTheCallersRecogniseAsErrors(int code)
        {
            // Every listed code, 1 included, yields a message that contains the error word the
            // callers search for.
            Assert.Contains("خطا", new SmsWebServiceErrorMessage(code).Message);
        }

        [Fact]
        public void WrongPassword_GivesTheErrorText_AndTheTariffFallsBackToTheFixedOne()
        {
            // Replaces the static account with one that has a wrong password. Finally restores the
            // stored account so later tests can still send.
            SmsWebServiceMethod.info = new Info("smsuser", "wrong", "983000123456");
            try
            {
                // The gateway's code 461 comes back as GetCredit's return text instead of a
                // number.
                Assert.Equal(new SmsWebServiceErrorMessage(461).Message, SmsWebServiceMethod.GetCredit());
                // When the account fails, GetTarefe falls back to a fixed price of 139.
                Assert.Equal(139, SmsWebServiceMethod.GetTarefe("سلام"));
            }
            finally
            {
                SmsWebServiceMethod.info = InfoManager.GetInfo();
            }
        }

        [Fact]
        public void NoCredit_StopsTheSendWithTheErrorText()
        {
            // The current credit is saved before the gateway's credit is set to zero, and finally
            // puts the saved value back.
            long credit = long.Parse(SmsWebServiceMethod.GetCredit());
            GatewayPost("/credit?value=0", new NameValueCollection());
            try
            {
                string[] numbers = { "09128400001" };
                SmsWebServiceMethod.SaveMessageMethod(numbers, "x", 1);
                // The send is refused with the no-credit error text.
                Assert.Equal("خطا در نداشتن اعتبار", SmsWebServiceMethod.SendMessageMethod(numbers, "x"));
                // The refused send leaves the saved row without a GroupMID.
                Assert.Null(Batches(0).Single().GroupMID);
            }
            finally
            {
                GatewayPost("/credit?value=" + credit, new NameValueCollection());
            }
        }
    }
}

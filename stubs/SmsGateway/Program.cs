// Stands in for the SMS provider's web service, which cannot be had here. It answers the SOAP 1.1
// operation getxml(string xml) at /SmsService.asmx as the program's proxy
// (TabStripApp.SmsService.SmsWebService) calls it, reads the <xmlrequest> the program builds and
// answers each action the program sends (sendmessage types 0 and 1, scheduled; recivemessage;
// credit; price; status types 0 and 1; getgroupmid) in the form the program reads. It keeps its own
// state in <data>/state.json: the messages it was given with their recipients, the ids it gave,
// each recipient's status, the account's credit and the price per language, and the received
// messages a user adds with POST /inbox. GET /messages shows what it was sent; POST /credit sets the
// credit.
//
// Settings (command line --name value, or environment SMSGATEWAY_NAME):
//   data      state folder (default .hosts/sms)
//   user      account user name   (default smsuser)
//   password  account password    (default smspass)
//   number    the account's line  (default 983000123456)
//   credit    credit of a new state, in rials (default 100000000)
// Error codes given in a <code> element: 461 wrong user or password, 463 no line given, 464 wrong
// line, 465 not enough credit, 469 a send date that cannot be read, 462 a request it cannot read.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml.Linq;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();

var commandLine = new ConfigurationBuilder().AddCommandLine(args).Build();
string Setting(string name, string fallback) =>
    commandLine[name] ?? Environment.GetEnvironmentVariable("SMSGATEWAY_" + name.ToUpperInvariant()) ?? fallback;

var account = new Account
{
    User = Setting("user", "smsuser"),
    Password = Setting("password", "smspass"),
    Number = Setting("number", "983000123456"),
};
var store = new Store(Setting("data", Path.Combine(".hosts", "sms")), long.Parse(Setting("credit", "100000000")));
var gateway = new Gateway(store, account);

const string Tns = "http://tempuri.org/";
XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
XNamespace tns = Tns;

app.MapPost("/SmsService.asmx", async (HttpRequest request) =>
{
    string action = request.Headers["SOAPAction"].ToString().Trim('"');
    XElement call;
    try
    {
        var envelope = XDocument.Parse(await new StreamReader(request.Body).ReadToEndAsync());
        call = envelope.Root.Element(soap + "Body")?.Element(tns + "getxml");
    }
    catch (Exception)
    {
        return Fault("The request is not a SOAP message.");
    }
    if (action != Tns + "getxml" || call == null)
        return Fault("Server did not recognize the value of HTTP Header SOAPAction: " + action + ".");

    string reply = gateway.Handle((string)call.Element(tns + "xml") ?? "");
    var response = new XDocument(new XDeclaration("1.0", "utf-8", null),
        new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
            new XElement(soap + "Body",
                new XElement(tns + "getxmlResponse", new XElement(tns + "getxmlResult", reply)))));
    return Results.Text(response.Declaration + response.ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8");
});

// A received message for the account: POST /inbox with form or query fields from (the sender, e.g.
// 09121234567 or 989121234567), text, and optionally date (yyyy-MM-dd HH:mm:ss, default now).
app.MapPost("/inbox", async (HttpRequest request) =>
{
    var fields = request.HasFormContentType ? await request.ReadFormAsync() : null;
    string Field(string name) => fields != null && fields.ContainsKey(name) ? fields[name].ToString() : request.Query[name].ToString();
    DateTime date = DateTime.Now;
    if (Field("date") != "" && !Dates.TryRead(Field("date"), out date))
        return Results.BadRequest("date cannot be read");
    if (Field("from") == "")
        return Results.BadRequest("from is missing");
    return Results.Json(store.AddReceived(Field("from"), account.Number, Field("text"), date), Store.Options);
});

// The messages the stand-in was given (all, or those sent under one usergroupid), as XML:
// GET /messages?usergroupid=G.
app.MapGet("/messages", (string usergroupid) => Results.Text(new XElement("messages",
    store.Messages(usergroupid).Select(m => new XElement("message",
        new XAttribute("groupmid", m.GroupMid), new XAttribute("usergroupid", m.UserGroupId), new XAttribute("type", m.Type),
        new XAttribute("dodate", m.DoDate), new XAttribute("cost", m.Cost), new XElement("text", m.Text),
        m.Recipients.Select(r => new XElement("recipient", new XAttribute("id", r.Id), new XAttribute("mobile", r.Mobile),
            new XAttribute("doreid", r.DoreId ?? ""), new XAttribute("parts", r.Parts), new XAttribute("status", r.Status), r.Text)))))
    .ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8"));

// Sets the account's credit (rials): POST /credit?value=N.
app.MapPost("/credit", (long value) => { store.SetCredit(value); return Results.Ok(value); });

app.Run();

IResult Fault(string text)
{
    var fault = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
        new XElement(soap + "Body", new XElement(soap + "Fault",
            new XElement("faultcode", "soap:Client"), new XElement("faultstring", text))));
    return Results.Text(fault.ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8", null, 500);
}

class Account
{
    public string User, Password, Number;
}

/// <summary>Answers one xmlrequest with the xmlresponse text the program reads.</summary>
class Gateway
{
    readonly Store store;
    readonly Account account;

    public Gateway(Store store, Account account)
    {
        this.store = store;
        this.account = account;
    }

    static string Reply(params object[] content) => new XElement("xmlresponse", content).ToString(SaveOptions.DisableFormatting);
    static string Error(int code) => Reply(new XElement("code", code));

    public string Handle(string xml)
    {
        XElement request;
        try
        {
            request = XDocument.Parse(xml).Root;
        }
        catch (Exception)
        {
            return Error(462);
        }
        string Child(string name) => (string)request.Element(name) ?? "";

        if (Child("username") != account.User || Child("password") != account.Password)
            return Error(461);
        if (Child("number") == "")
            return Error(463);
        if (Child("number") != account.Number)
            return Error(464);

        var recipients = request.Element("body")?.Elements("recipient").ToList() ?? new List<XElement>();
        switch (Child("action"))
        {
            case "sendmessage":
                return Send(Child("type"), Child("dodate"), Child("message"), Child("usergroupid"), recipients);
            case "recivemessage":
                return Receive(Child("startdate"), Child("enddate"), (string)request.Element("body")?.Attribute("page"));
            case "credit":
                return Reply(new XElement("body", store.State.Credit));
            case "price":
                return Reply(new XElement("body", store.State.Prices.Select(p => new XElement("price", new XAttribute("Language", p.Key), p.Value))));
            case "status":
                return Child("type") == "1" ? StatusByRecipient(recipients) : StatusByGroup(Child("usergroupid"));
            case "getgroupmid":
                var latest = store.Latest(Child("usergroupid"));
                return latest == null
                    ? Reply(new XElement("body", new XAttribute("status", "0")))
                    : Reply(new XElement("body", new XAttribute("status", "1"), latest.GroupMid));
            default:
                return Error(462);
        }
    }

    string Send(string type, string dodate, string text, string usergroupid, List<XElement> recipients)
    {
        if (type != "0" && type != "1")
            return Error(462);
        DateTime sendAt = DateTime.Now;
        if (dodate != "" && !Dates.TryRead(dodate, out sendAt))
            return Error(469);
        var message = new SentMessage { UserGroupId = usergroupid, Type = type, Text = text, DoDate = dodate, Received = DateTime.Now, SendAt = sendAt };
        foreach (var r in recipients)
        {
            string body = type == "1" ? r.Value : text;
            message.Recipients.Add(new SentRecipient
            {
                Mobile = (string)r.Attribute("mobile") ?? "",
                DoreId = (string)r.Attribute("doreid"),
                Text = body,
                Parts = Sms.Parts(body),
                Status = Sms.IsMobile((string)r.Attribute("mobile") ?? "") ? 1 : 16,
            });
        }
        if (!store.Accept(message))
            return Error(465);
        if (type == "0")
            return Reply(new XElement("groupmid", message.GroupMid));
        return Reply(new XElement("body", message.Recipients.Select(r =>
            new XElement("recipient", new XAttribute("mobile", r.Mobile), new XAttribute("doreid", r.DoreId ?? ""), r.Id))));
    }

    string Receive(string startdate, string enddate, string page)
    {
        DateTime from = DateTime.MinValue, to = DateTime.MaxValue;
        if (startdate != "" && Dates.TryRead(startdate, out var s))
            from = s;
        if (enddate != "" && Dates.TryRead(enddate, out var e))
            to = e.TimeOfDay == TimeSpan.Zero ? e.AddDays(1).AddTicks(-1) : e;
        int.TryParse(page, out int pageNumber);
        var messages = store.Fetch(from, to, Math.Max(pageNumber, 1));
        return Reply(new XElement("body", messages.Select(m => new XElement("recipient",
            new XAttribute("mobile", m.From), new XAttribute("date", m.Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)), m.Text))));
    }

    string StatusByGroup(string usergroupid)
    {
        var message = store.Latest(usergroupid);
        if (message == null)
            return Reply(new XElement("body", new XAttribute("status", "0")));
        if (message.SendAt > DateTime.Now)
            return Reply(new XElement("body", new XAttribute("status", "2")));
        return Reply(new XElement("body", new XAttribute("status", "1"), message.Recipients.Select(r =>
            new XElement("recipient", new XAttribute("mobile", r.Mobile), r.Status))));
    }

    string StatusByRecipient(List<XElement> recipients)
    {
        return Reply(new XElement("body", recipients.Select(r =>
        {
            string id = (string)r.Attribute("doreid") ?? "";
            return new XElement("recipient", new XAttribute("doreid", id), store.RecipientStatus(id));
        })));
    }
}

static class Sms
{
    /// <summary>
    /// Parts a text takes: 70 characters in one part, 67 a part when longer, for texts with any
    /// non-ASCII character; 160 and 153 otherwise.
    /// </summary>
    public static int Parts(string text)
    {
        bool unicode = text.Any(c => c > 127);
        int single = unicode ? 70 : 160, multi = unicode ? 67 : 153;
        return text.Length <= single ? 1 : (text.Length + multi - 1) / multi;
    }

    public static string Language(string text) => text.Any(c => c > 127) ? "Fa" : "En";

    /// <summary>A mobile number: 9 and nine more digits, after an optional 0, 98 or 0098.</summary>
    public static bool IsMobile(string number) => Regex.IsMatch(number, @"^(0098|98|0)?9\d{9}$");
}

static class Dates
{
    static readonly Regex Persian = new(@"^(\d{4})[/-](\d{1,2})[/-](\d{1,2})(?:[ T](\d{1,2}):(\d{1,2})(?::(\d{1,2}))?)?$");

    /// <summary>
    /// Reads a Gregorian date and time (e.g. 2026-01-05 10:30) or a Persian one with a year below
    /// 1700 (e.g. 1404/10/15 10:30).
    /// </summary>
    public static bool TryRead(string text, out DateTime date)
    {
        var m = Persian.Match(text.Trim());
        if (m.Success && int.Parse(m.Groups[1].Value) < 1700)
        {
            try
            {
                int Part(int i) => m.Groups[i].Success ? int.Parse(m.Groups[i].Value) : 0;
                date = new PersianCalendar().ToDateTime(Part(1), Part(2), Part(3), Part(4), Part(5), Part(6), 0);
                return true;
            }
            catch (ArgumentOutOfRangeException)
            {
                date = default;
                return false;
            }
        }
        return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date);
    }
}

class SentRecipient
{
    public long Id { get; set; }
    public string Mobile { get; set; }
    public string DoreId { get; set; }
    public string Text { get; set; }
    public int Parts { get; set; }
    public int Status { get; set; }
}

class SentMessage
{
    public long GroupMid { get; set; }
    public string UserGroupId { get; set; }
    public string Type { get; set; }
    public string Text { get; set; }
    public string DoDate { get; set; }
    public DateTime Received { get; set; }
    public DateTime SendAt { get; set; }
    public long Cost { get; set; }
    public List<SentRecipient> Recipients { get; set; } = new();
}

class ReceivedMessage
{
    public long Id { get; set; }
    public string From { get; set; }
    public string To { get; set; }
    public string Text { get; set; }
    public DateTime Date { get; set; }
    public bool Fetched { get; set; }
}

class GatewayState
{
    public long Credit { get; set; }
    public Dictionary<string, int> Prices { get; set; } = new() { ["Fa"] = 120, ["En"] = 280 };
    public long NextGroupMid { get; set; } = 700001;
    public long NextRecipientId { get; set; } = 900001;
    public long NextReceivedId { get; set; } = 1;
    public List<SentMessage> Messages { get; set; } = new();
    public List<ReceivedMessage> Inbox { get; set; } = new();
}

/// <summary>The stand-in's state, kept in state.json of its data folder and saved on each change.</summary>
class Store
{
    const int PageSize = 100;
    public static readonly JsonSerializerOptions Options = new() { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    readonly string file;
    readonly object gate = new();
    public GatewayState State { get; }

    public Store(string folder, long credit)
    {
        Directory.CreateDirectory(folder);
        file = Path.Combine(folder, "state.json");
        State = File.Exists(file)
            ? JsonSerializer.Deserialize<GatewayState>(File.ReadAllText(file))
            : new GatewayState { Credit = credit };
        Save();
    }

    void Save()
    {
        File.WriteAllText(file + ".tmp", JsonSerializer.Serialize(State, Options));
        File.Move(file + ".tmp", file, true);
    }

    public List<SentMessage> Messages(string usergroupid)
    {
        lock (gate) return State.Messages.Where(m => usergroupid == null || m.UserGroupId == usergroupid).ToList();
    }

    /// <summary>Takes the cost (parts times the price of the text's language) from the credit and records the message; false when the credit is short.</summary>
    public bool Accept(SentMessage message)
    {
        lock (gate)
        {
            message.Cost = message.Recipients.Sum(r => (long)r.Parts * State.Prices[Sms.Language(r.Text)]);
            if (message.Cost > State.Credit)
                return false;
            State.Credit -= message.Cost;
            message.GroupMid = State.NextGroupMid++;
            foreach (var r in message.Recipients)
                r.Id = State.NextRecipientId++;
            State.Messages.Add(message);
            Save();
            return true;
        }
    }

    public SentMessage Latest(string usergroupid)
    {
        lock (gate) return State.Messages.LastOrDefault(m => m.UserGroupId == usergroupid);
    }

    /// <summary>The status code of a recipient by the id it was given: 0 while not yet sent or unknown.</summary>
    public int RecipientStatus(string id)
    {
        lock (gate)
        {
            foreach (var m in State.Messages)
                foreach (var r in m.Recipients)
                    if (r.Id.ToString() == id)
                        return m.SendAt > DateTime.Now ? 0 : r.Status;
            return 0;
        }
    }

    /// <summary>
    /// Adds a received message; the sender is kept with the country prefix the service gives
    /// (09121234567 becomes 989121234567).
    /// </summary>
    public ReceivedMessage AddReceived(string from, string to, string text, DateTime date)
    {
        from = from.Trim().TrimStart('+');
        if (from.StartsWith("00"))
            from = from.Substring(2);
        else if (from.StartsWith("0"))
            from = "98" + from.Substring(1);
        else if (from.Length == 10 && from.StartsWith("9"))
            from = "98" + from;
        lock (gate)
        {
            var message = new ReceivedMessage { Id = State.NextReceivedId++, From = from, To = to, Text = text, Date = date };
            State.Inbox.Add(message);
            Save();
            return message;
        }
    }

    /// <summary>
    /// The received messages in the date range not handed out before, one page of 100; each is
    /// handed out once.
    /// </summary>
    public List<ReceivedMessage> Fetch(DateTime from, DateTime to, int page)
    {
        lock (gate)
        {
            var messages = State.Inbox.Where(m => !m.Fetched && m.Date >= from && m.Date <= to)
                .Skip((page - 1) * PageSize).Take(PageSize).ToList();
            foreach (var m in messages)
                m.Fetched = true;
            Save();
            return messages;
        }
    }

    public void SetCredit(long value)
    {
        lock (gate)
        {
            State.Credit = value;
            Save();
        }
    }
}

/*
 * Builds XML requests for an SMS web service, sends each one through Form1.SMSWebService.getxml
 * and reads the XML replies, returning outcomes to callers as text. Each request opens with the
 * username, password and number from the shared info object, followed by an action element. Each
 * parsed reply is first searched for a code node, and SmsWebServiceErrorMessage turns that node's
 * number into text. Bulk sending takes two steps over shared static fields: a SaveMessageMethod
 * overload stores batches of 80 recipients through SmsManager and keeps the returned ids in
 * TableID. The matching SendMessageMethod overload then re-splits the same list and sends batch i
 * under TableID[i].
 */
using System.Xml;
using System;

namespace TabStripApp.Classes
{
    /// <summary>
    /// Every field and method is static, so all callers share the same credentials object and the
    /// same batching state; the class keeps no per-instance data.
    /// </summary>
    class SmsWebServiceMethod
    {
        public SmsWebServiceMethod()
        {

        }

        /// <summary>
        /// Read once, when the type is first used, and shared by every request builder below, which
        /// copy its UserName, PassWord and Number into the username, password and number elements
        /// of each request.
        /// </summary>
        public static Info info = InfoManager.GetInfo();

        /// <summary>
        /// Holds one id per saved batch, in batch order, as returned by SmsManager.SaveMessage. The
        /// SaveMessageMethod overloads replace it, and the SendMessageMethod overloads read it by
        /// batch index. A send therefore has to follow the save of the same recipient list, with no
        /// other save in between.
        /// </summary>
        private static string[] TableID;
        /// <summary>
        /// Recipients per batch. Every batching method sets this to 80 again before splitting, so
        /// the value here only matters until the first such call.
        /// </summary>
        private static int batchSize = 80;
        /// <summary>
        /// Number of full batches for the current list. For example, 170 recipients give 170 / 80 =
        /// 2. Each batching method overwrites it.
        /// </summary>
        private static int div = 0;
        /// <summary>
        /// Size of the final partial batch. For 170 recipients, 170 % 80 = 10; zero means there is
        /// no partial batch.
        /// </summary>
        private static int mod = 0;
        #region SmsManager
        //SendMessage
        public static string SendMessage(string MessageBody, string usergroupid, string[] ReciptionNumbers)
        {
            // Builds a type-0 sendmessage request that carries one shared text, an empty dodate
            // and one recipient element per number, and returns the service reply unparsed.
            // Callers such as SendMessageMethod load that reply as XML and look for a code or
            // groupmid node. Any exception while building or sending returns a fixed text that is
            // not XML, so a caller that loads it with LoadXml throws and ends up in its own catch.
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement root = doc.DocumentElement;
                // DocumentElement is still null at this point, and InsertBefore with a null
                // reference node appends. On the empty document that makes the declaration the
                // first child, ahead of the xmlrequest element appended next.
                doc.InsertBefore(xmldecl, root);
                // xmlrequest becomes the document root, and every field is appended under it in
                // the order written: username, password, number, action, type, dodate, message,
                // usergroupid, then body.
                XmlElement request = doc.CreateElement("xmlrequest");
                doc.AppendChild(request);
                // An empty prefix and namespace URI keep each child outside any namespace, which
                // matches the root created by name alone.
                XmlElement userNameElement = doc.CreateElement(string.Empty, "username", string.Empty);
                userNameElement.InnerText = info.UserName;
                request.AppendChild(userNameElement);
                XmlElement passwordElement = doc.CreateElement(string.Empty, "password", string.Empty);
                passwordElement.InnerText = info.PassWord;
                request.AppendChild(passwordElement);
                XmlElement numberElement = doc.CreateElement(string.Empty, "number", string.Empty);
                numberElement.InnerText = info.Number;
                request.AppendChild(numberElement);
                XmlElement actionElement = doc.CreateElement(string.Empty, "action", string.Empty);
                actionElement.InnerText = "sendmessage";
                request.AppendChild(actionElement);
                XmlElement typeElement = doc.CreateElement(string.Empty, "type", string.Empty);
                // Type 0 carries one message text for all recipients. SendMessageMotenazer sends
                // type 1, where each recipient element holds its own text and the message element
                // stays empty.
                typeElement.InnerText = "0";
                request.AppendChild(typeElement);
                XmlElement doDateElement = doc.CreateElement(string.Empty, "dodate", string.Empty);
                // Left empty here. SendScheduledMessage builds the same request but puts its
                // sendDate into this element.
                doDateElement.InnerText = "";
                request.AppendChild(doDateElement);
                XmlElement messageElement = doc.CreateElement(string.Empty, "message", string.Empty);
                messageElement.InnerText = MessageBody;
                request.AppendChild(messageElement);
                XmlElement userGroupIdElement = doc.CreateElement(string.Empty, "usergroupid", string.Empty);
                userGroupIdElement.InnerText = usergroupid;
                request.AppendChild(userGroupIdElement);
                XmlElement bodyElement = doc.CreateElement(string.Empty, "body", string.Empty);
                // The array allocated here is replaced on the next line by the one
                // SortManager.SortNumbers returns. The loop runs over that returned array, so the
                // number of recipient elements follows its length, not ReciptionNumbers.Length.
                long[] List = new long[ReciptionNumbers.Length];
                List = SortManager.SortNumbers(ReciptionNumbers);// for cost optimization sort bumbers
                for (int i = 0; i < List.Length; i++)
                {
                    XmlElement recipientElement = doc.CreateElement(string.Empty, "recipient", string.Empty);
                    XmlAttribute mobile = doc.CreateAttribute("mobile");
                    // The attribute text comes from long.ToString, so a number that began with
                    // zeros in the input string is written without them. For example, an input of
                    // "0912" would be written as "912" if SortNumbers parses it to a long.
                    mobile.Value = List[i].ToString();
                    recipientElement.Attributes.Append(mobile);
                    bodyElement.AppendChild(recipientElement);
                }
                request.AppendChild(bodyElement);

                // The reply is returned as the service sent it. Checking it for a code node or a
                // groupmid node is left to the caller.
                return Form1.SMSWebService.getxml(doc.OuterXml);
            }
            catch
            {
                // This text is not XML, which is why batching callers that pass the result to
                // LoadXml fall into their catch blocks on any failure here.
                return "در دریافت اطلاعات خطایی رخ داده است";
            }
        }
        //RecieveMessage
        public static string RecieveMessage(string StartDate, string EndDate, string Page)
        {
            // Requests the messages received between StartDate and EndDate for the given page, and
            // stores each one through ReciveManager.AddReciveMessage. It returns an empty string
            // when messages were stored, a fixed text when the reply has no recipient nodes, the
            // text for an error code, or a fixed failure text when any exception occurs. The dates
            // and the page are passed through unchanged, so their format must be the one the
            // service accepts.
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement root = doc.DocumentElement;
                doc.InsertBefore(xmldecl, root);

                XmlElement request = doc.CreateElement("xmlrequest");
                doc.AppendChild(request);
                XmlElement userNameElement = doc.CreateElement(string.Empty, "username", string.Empty);
                userNameElement.InnerText = info.UserName.Trim();
                request.AppendChild(userNameElement);
                XmlElement passwordElement = doc.CreateElement(string.Empty, "password", string.Empty);
                passwordElement.InnerText = info.PassWord;
                request.AppendChild(passwordElement);
                XmlElement numberElement = doc.CreateElement(string.Empty, "number", string.Empty);
                numberElement.InnerText = info.Number;
                request.AppendChild(numberElement);
                XmlElement actionElement = doc.CreateElement(string.Empty, "action", string.Empty);
                actionElement.InnerText = "recivemessage";
                request.AppendChild(actionElement);
                XmlElement startDateElement = doc.CreateElement(string.Empty, "startdate", string.Empty);
                startDateElement.InnerText = StartDate;
                request.AppendChild(startDateElement);
                XmlElement endDateElement = doc.CreateElement(string.Empty, "enddate", string.Empty);
                endDateElement.InnerText = EndDate;
                request.AppendChild(endDateElement);
                XmlElement bodyElement = doc.CreateElement(string.Empty, "body", string.Empty);
                // The page number travels as an attribute of an otherwise empty body element, not
                // as a child element.
                XmlAttribute page = doc.CreateAttribute("page");
                page.Value = Page;
                bodyElement.Attributes.Append(page);
                request.AppendChild(bodyElement);

                // The reply is parsed into a second document so that the request document is left
                // as it was.
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities that the
                // reply may reference. Every reply parser in the class sets this before loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(Form1.SMSWebService.getxml(doc.OuterXml));

                // The three slots hold the mobile attribute, the date attribute and the message
                // text of the current recipient node. They are overwritten on each pass of the
                // loop.
                string[] tmpString = new string[3];
                string[] result = new string[1];
                // A code node anywhere in the reply marks an error reply. Only replies without one
                // are read for messages.
                if (xmlDoc.SelectSingleNode("//code") == null)//	اگر پیام خطایی بازگشت نداشت
                {
                    // When the reply holds no recipient node, no messages are stored, and the
                    // method returns the fixed text instead of the empty success string.
                    if (xmlDoc.SelectSingleNode("//recipient") != null)
                    {
                        XmlNodeList nodelist = xmlDoc.SelectNodes("//recipient");
                        foreach (XmlNode node in nodelist)
                        {
                            // A recipient node without a mobile or date attribute makes this
                            // indexer return null, and the NullReferenceException that follows is
                            // turned into the catch block's failure text. Messages stored by
                            // earlier passes stay stored.
                            tmpString[0] = node.Attributes["mobile"].Value;
                            tmpString[1] = node.Attributes["date"].Value;
                            tmpString[2] = node.InnerText;


                            // The third character of the mobile value decides the form of the
                            // stored number. Traced on "98912345678": Substring(2, 1) is "9", so
                            // the stored value is "0" + "912345678" = "0912345678". Traced on
                            // "98212345678": the third character is "2", so only the first two
                            // characters are dropped, giving "212345678". A value shorter than
                            // three characters throws here and ends in the catch.
                            if (tmpString[0].Substring(2, 1).Equals("9"))
                                tmpString[0] = "0" + tmpString[0].Substring(2);
                            else
                                tmpString[0] = tmpString[0].Substring(2);
                            // The date attribute is parsed with Convert.ToDateTime, which follows
                            // the current culture, so a date that culture cannot read throws and
                            // ends the whole loop in the catch. Each message is saved under
                            // info.UserName.
                            ReciveManager.AddReciveMessage(tmpString[0], info.UserName, tmpString[2], Convert.ToDateTime(tmpString[1]));
                        }
                    }
                    else
                    {
                        return "پیامی در این تاریخ نداشته اید";
                    }
                }
                else
                {//این خطا  نمایش داده می شود
                    // The code text must parse as an integer. Otherwise Convert.ToInt32 throws,
                    // and the method returns the catch text instead of the mapped message.
                    return (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                }

                // An empty string is the success result, reached only after every recipient node
                // has been stored.
                return "";
            }
            catch (Exception)
            {
                // Any exception, including a reply that is not valid XML, ends up here.
                return "خطا در دریافت اطلاعات";
            }
        }
        //SendMessageMotenazer
        public static string SendMessageMotenazer(string usergroupid, string[] recnumber, string[] recMess)
        {
            // Builds a type-1 sendmessage request in which each recipient carries its own text and
            // a doreid, and returns the service reply unparsed. recnumber[i] and recMess[i] are
            // paired by position, so the two arrays must be the same length and in the same order.
            // The SendMessageMethod and SendMessageMethodWithOutSave overloads that take a message
            // array call this once per batch of 80.
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement root = doc.DocumentElement;
                doc.InsertBefore(xmldecl, root);
                XmlElement request = doc.CreateElement("xmlrequest");
                doc.AppendChild(request);
                XmlElement userNameElement = doc.CreateElement(string.Empty, "username", string.Empty);
                userNameElement.InnerText = info.UserName.Trim();
                request.AppendChild(userNameElement);
                XmlElement passwordElement = doc.CreateElement(string.Empty, "password", string.Empty);
                passwordElement.InnerText = info.PassWord;
                request.AppendChild(passwordElement);
                XmlElement numberElement = doc.CreateElement(string.Empty, "number", string.Empty);
                numberElement.InnerText = info.Number;
                request.AppendChild(numberElement);
                XmlElement actionElement = doc.CreateElement(string.Empty, "action", string.Empty);
                actionElement.InnerText = "sendmessage";
                request.AppendChild(actionElement);
                XmlElement typeElement = doc.CreateElement(string.Empty, "type", string.Empty);
                // Type 1 marks the per-recipient form. The shared message element below stays
                // empty, because the texts are carried inside each recipient element.
                typeElement.InnerText = "1";
                request.AppendChild(typeElement);
                XmlElement doDateElement = doc.CreateElement(string.Empty, "dodate", string.Empty);
                doDateElement.InnerText = "";
                request.AppendChild(doDateElement);
                XmlElement messageElement = doc.CreateElement(string.Empty, "message", string.Empty);
                messageElement.InnerText = "";
                request.AppendChild(messageElement);
                XmlElement userGroupIdElement = doc.CreateElement(string.Empty, "usergroupid", string.Empty);
                userGroupIdElement.InnerText = usergroupid;
                request.AppendChild(userGroupIdElement);
                XmlElement bodyElement = doc.CreateElement(string.Empty, "body", string.Empty);

                // When the lengths differ, the method returns a fixed text that is not XML.
                // Batching callers then fail in LoadXml and return their own catch text.
                if (recMess.Length == recnumber.Length)
                {
                    for (int i = 0; i < recnumber.Length; i++)
                    {
                        // A pair where either the number or the text is null is skipped, but i
                        // still advances. The doreid values of the remaining recipients keep their
                        // array positions and can have gaps: with a null at index 1, the ids run
                        // 0, 2, 3.
                        if (recnumber[i] != null && recMess[i] != null)
                        {
                            XmlElement recipientElement = doc.CreateElement(string.Empty, "recipient", string.Empty);
                            XmlAttribute mobile = doc.CreateAttribute("mobile");
                            mobile.Value = recnumber[i];
                            recipientElement.Attributes.Append(mobile);
                            XmlAttribute doreid = doc.CreateAttribute("doreid");
                            // doreid is the position within the arrays passed in. The batching
                            // callers pass one batch at a time, so every batch starts again at 0:
                            // recipients 80 to 159 of a list get doreid 0 to 79, just like the
                            // first 80.
                            doreid.Value = i.ToString();
                            recipientElement.Attributes.Append(doreid);
                            recipientElement.InnerText = recMess[i];
                            bodyElement.AppendChild(recipientElement);
                        }
                    }
                    request.AppendChild(bodyElement);

                    // Returned unparsed; the callers collect the text of each recipient node in
                    // the reply.
                    return Form1.SMSWebService.getxml(doc.OuterXml);
                }
                else
                    return "تعداد شماره ها با متن پیام مطابقت ندارد";
            }
            catch
            {
                return "در دریافت اطلاعات خطایی رخ داده است";
            }
        }
        //GetCredit
        public static string GetCredit()
        {
            // Sends a credit request and returns the body text of the reply, the text for an error
            // code, a short failure text when the reply has no body, or the catch text on any
            // exception. Callers receive the credit as text and must parse it themselves if they
            // need a number.
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement root = doc.DocumentElement;
                doc.InsertBefore(xmldecl, root);
                XmlElement request = doc.CreateElement("xmlrequest");
                doc.AppendChild(request);
                XmlElement userNameElement = doc.CreateElement(string.Empty, "username", string.Empty);
                userNameElement.InnerText = info.UserName;
                request.AppendChild(userNameElement);
                XmlElement passwordElement = doc.CreateElement(string.Empty, "password", string.Empty);
                passwordElement.InnerText = info.PassWord;
                request.AppendChild(passwordElement);
                XmlElement numberElement = doc.CreateElement(string.Empty, "number", string.Empty);
                numberElement.InnerText = info.Number;
                request.AppendChild(numberElement);
                XmlElement actionElement = doc.CreateElement(string.Empty, "action", string.Empty);
                actionElement.InnerText = "credit";
                request.AppendChild(actionElement);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(Form1.SMSWebService.getxml(doc.OuterXml));

                if (xmlDoc.SelectSingleNode("//code") == null)//	اگر پیام خطایی بازگشت نداشت
                {
                    // SelectSingleNode with "//body" finds the first body element at any depth, so
                    // the body does not need to be a direct child of the reply root.
                    if (xmlDoc.SelectSingleNode("//body") != null)
                        return xmlDoc.SelectSingleNode("//body").InnerText;
                    else
                        return "خطا ";
                }
                else
                {//این خطا  نمایش داده می شود
                    return (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                }
            }
            catch
            {
                return "در دریافت اطلاعات خطایی رخ داده است";
            }
        }
        //SendScheduledMessage
        public static string SendScheduledMessage(string MessageBody, string usergroupid, string sendDate, string[] recnumber)
        {
            // Builds the same type-0 request as SendMessage, with a trimmed username and sendDate
            // placed in dodate, and returns the raw reply. sendDate is inserted as given, so its
            // format must already be the one the service expects.
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement root = doc.DocumentElement;
                doc.InsertBefore(xmldecl, root);
                XmlElement request = doc.CreateElement("xmlrequest");
                doc.AppendChild(request);
                XmlElement userNameElement = doc.CreateElement(string.Empty, "username", string.Empty);
                userNameElement.InnerText = info.UserName.Trim();
                request.AppendChild(userNameElement);
                XmlElement passwordElement = doc.CreateElement(string.Empty, "password", string.Empty);
                passwordElement.InnerText = info.PassWord;
                request.AppendChild(passwordElement);
                XmlElement numberElement = doc.CreateElement(string.Empty, "number", string.Empty);
                numberElement.InnerText = info.Number;
                request.AppendChild(numberElement);
                XmlElement actionElement = doc.CreateElement(string.Empty, "action", string.Empty);
                actionElement.InnerText = "sendmessage";
                request.AppendChild(actionElement);
                XmlElement typeElement = doc.CreateElement(string.Empty, "type", string.Empty);
                typeElement.InnerText = "0";
                request.AppendChild(typeElement);
                XmlElement doDateElement = doc.CreateElement(string.Empty, "dodate", string.Empty);
                doDateElement.InnerText = sendDate;
                request.AppendChild(doDateElement);
                XmlElement messageElement = doc.CreateElement(string.Empty, "message", string.Empty);
                messageElement.InnerText = MessageBody;
                request.AppendChild(messageElement);
                XmlElement userGroupIdElement = doc.CreateElement(string.Empty, "usergroupid", string.Empty);
                userGroupIdElement.InnerText = usergroupid;
                request.AppendChild(userGroupIdElement);
                XmlElement bodyElement = doc.CreateElement(string.Empty, "body", string.Empty);
                long[] List = new long[recnumber.Length];
                // As in SendMessage, the recipients written are those in the array SortNumbers
                // returns, each written through long.ToString.
                List = SortManager.SortNumbers(recnumber);// for cost optimization sort bumbers
                for (int i = 0; i < List.Length; i++)
                {
                    XmlElement recipientElement = doc.CreateElement(string.Empty, "recipient", string.Empty);
                    XmlAttribute mobile = doc.CreateAttribute("mobile");
                    mobile.Value = List[i].ToString();
                    recipientElement.Attributes.Append(mobile);
                    bodyElement.AppendChild(recipientElement);
                }
                request.AppendChild(bodyElement);

                return Form1.SMSWebService.getxml(doc.OuterXml);
            }
            catch
            {
                return "در دریافت اطلاعات خطایی رخ داده است";
            }
        }
        //Price
        public static string Price(string Language)
        {
            // Requests the price list and returns the text of the first price node whose Language
            // attribute equals the argument. The comparison uses ordinal string equality, so it is
            // case-sensitive: "Fa" does not match "fa". If no node matches, a fixed not-found text
            // is returned. Error-code replies, a missing body, and exceptions each return their
            // own failure text.
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement root = doc.DocumentElement;
                doc.InsertBefore(xmldecl, root);
                XmlElement request = doc.CreateElement("xmlrequest");
                doc.AppendChild(request);
                XmlElement userNameElement = doc.CreateElement(string.Empty, "username", string.Empty);
                userNameElement.InnerText = info.UserName;
                request.AppendChild(userNameElement);
                XmlElement passwordElement = doc.CreateElement(string.Empty, "password", string.Empty);
                passwordElement.InnerText = info.PassWord;
                request.AppendChild(passwordElement);
                XmlElement numberElement = doc.CreateElement(string.Empty, "number", string.Empty);
                numberElement.InnerText = info.Number;
                request.AppendChild(numberElement);
                XmlElement actionElement = doc.CreateElement(string.Empty, "action", string.Empty);
                actionElement.InnerText = "price";
                request.AppendChild(actionElement);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(Form1.SMSWebService.getxml(doc.OuterXml));

                if (xmlDoc.SelectSingleNode("//code") == null)//	اگر پیام خطایی بازگشت نداشت
                {
                    if (xmlDoc.SelectSingleNode("//body") != null)
                    {
                        // Price nodes are searched across the whole reply with "//price", not only
                        // under the body that was just checked.
                        XmlNodeList prices = xmlDoc.SelectNodes("//price");
                        foreach (XmlNode p in prices)
                        {
                            // A price node without a Language attribute makes the indexer return
                            // null, and the comparison throws; the catch then returns its failure
                            // text, even if a later node would have matched.
                            if (p.Attributes["Language"].Value == Language)
                            {
                                return p.InnerText;
                            }
                        }
                        return "تعرفه ای یافت نشد";
                    }
                    else
                        return "خطا ";
                }
                else
                {//این خطا  نمایش داده می شود
                    return (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                }
            }
            catch
            {
                return "در دریافت اطلاعات خطایی رخ داده است";
            }
        }
        //GetTarefe
        public static int GetTarefe(string MessageTex)
        {
            // Chooses the per-message price by the text's encoding. When SmsManager.Encoding
            // returns 2 it asks Price for "Fa"; for any other value it asks for "En". The fixed
            // values 139 and 305 are used only when the returned text contains the marker
            // substring tested with Contains, which every failure text of Price except the
            // not-found text includes.
            if (SmsManager.Encoding(MessageTex) == 2)
            {
                string price = Price("Fa");
                // Price is called again on the next line, and that second reply is the one passed
                // to Convert.ToInt32, so two requests reach the service for one result.
                if (!price.Contains("خطا"))
                    return Convert.ToInt32(Price("Fa"));
                else
                    return 139;
            }
            else
            {
                string price = Price("En");
                if (!price.Contains("خطا"))
                    return Convert.ToInt32(Price("En"));
                else
                    return 305;
            }
        }
        //GetStatusSendMessage
        public static string GetStatusSendMessage(string ID, string UserGroupid)
        {
            // Asks the service for the status of a sent group and returns a text for it. Status 1
            // with recipient ids stores those ids and the status through
            // SmsManager.UpdateStatusSendMessage under ID, then returns the mapped text. Statuses
            // 2 and 3 return their mapped text, and other replies return failure texts.
            // Exceptions, such as a body without a status attribute or an error code that is not
            // numeric, return the catch text.
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement root = doc.DocumentElement;
                doc.InsertBefore(xmldecl, root);
                XmlElement request = doc.CreateElement("xmlrequest");
                doc.AppendChild(request);
                XmlElement userNameElement = doc.CreateElement(string.Empty, "username", string.Empty);
                userNameElement.InnerText = info.UserName;
                request.AppendChild(userNameElement);
                XmlElement passwordElement = doc.CreateElement(string.Empty, "password", string.Empty);
                passwordElement.InnerText = info.PassWord;
                request.AppendChild(passwordElement);
                XmlElement numberElement = doc.CreateElement(string.Empty, "number", string.Empty);
                numberElement.InnerText = info.Number;
                request.AppendChild(numberElement);
                XmlElement actionElement = doc.CreateElement(string.Empty, "action", string.Empty);
                actionElement.InnerText = "status";
                request.AppendChild(actionElement);
                XmlElement typeElement = doc.CreateElement(string.Empty, "type", string.Empty);
                typeElement.InnerText = "0";
                request.AppendChild(typeElement);
                XmlElement userGroupIdElement = doc.CreateElement(string.Empty, "usergroupid", string.Empty);
                // The group is identified only by UserGroupid; ID is used afterwards, and only as
                // the key for the stored update.
                userGroupIdElement.InnerText = UserGroupid;
                request.AppendChild(userGroupIdElement);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(Form1.SMSWebService.getxml(doc.OuterXml));

                // message holds the text to return, statusid the body's status attribute, and mids
                // the comma-terminated list of recipient ids. The final block uses statusid and
                // mids together to decide whether anything is stored.
                string message = "";
                string statusid = "";
                string mids = "";

                if (xmlDoc.SelectSingleNode("//code") == null)//	اگر پیام خطایی بازگشت نداشت
                {
                    if (xmlDoc.SelectSingleNode("//body") != null)
                    {
                        XmlNode body = xmlDoc.SelectSingleNode("//body");
                        // The body must carry a status attribute; without one the indexer returns
                        // null, .Value throws, and the catch text is returned.
                        statusid = body.Attributes["status"].Value;
                        if (statusid == "1")
                        {

                            if (xmlDoc.SelectSingleNode("//recipient") != null)
                            {
                                XmlNodeList recipients = xmlDoc.SelectNodes("//recipient");
                                foreach (XmlNode recipient in recipients)
                                {
                                    // Each id is followed by a comma, including the last:
                                    // recipient texts "11" and "12" give "11,12,".
                                    // UpdateStatusSendMessage receives that trailing comma as it
                                    // stands.
                                    mids = mids + recipient.InnerText + ",";
                                }

                            }
                            else
                                message = "ارسال نشده";
                        }

                        else if (statusid == "2")
                            message = getstatusegroup(statusid);
                        else if (statusid == "3")
                            message = getstatusegroup(statusid);
                        else
                            message = "خطا";


                    }
                    else
                        message = "خطا";
                }
                else
                {//این خطا  نمایش داده می شود
                    // With an error code, statusid stays empty, so the update block below is
                    // skipped and this text is returned.
                    message = (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                }
                // The stored status is updated only when recipient ids were found, which happens
                // only for status 1; every other path returns the text worked out above.
                if (statusid != "" && mids != "")
                {

                    // statusid is "1" whenever this line runs, because only the status-1 branch
                    // fills mids, so the conversion yields 1.
                    SmsManager.UpdateStatusSendMessage(ID, mids, Convert.ToInt32(statusid));
                    message = getstatusegroup(statusid);
                }
                return message;
            }
            catch
            {
                return "در دریافت اطلاعات خطایی رخ داده است";
            }
        }
        public static string GetStatusSendMessageAgain(string ID, string UserGroupid)
        {
            // Sends the same status request as GetStatusSendMessage and stores status-1 recipient
            // ids the same way. Its return value, however, is the comma-terminated id list itself,
            // for example "11,12,". Any reply without status 1 and recipient ids returns an empty
            // string, including error-code replies and statuses 2 and 3. Only an exception returns
            // the catch text.
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement root = doc.DocumentElement;
                doc.InsertBefore(xmldecl, root);
                XmlElement request = doc.CreateElement("xmlrequest");
                doc.AppendChild(request);
                XmlElement userNameElement = doc.CreateElement(string.Empty, "username", string.Empty);
                userNameElement.InnerText = info.UserName;
                request.AppendChild(userNameElement);
                XmlElement passwordElement = doc.CreateElement(string.Empty, "password", string.Empty);
                passwordElement.InnerText = info.PassWord;
                request.AppendChild(passwordElement);
                XmlElement numberElement = doc.CreateElement(string.Empty, "number", string.Empty);
                numberElement.InnerText = info.Number;
                request.AppendChild(numberElement);
                XmlElement actionElement = doc.CreateElement(string.Empty, "action", string.Empty);
                actionElement.InnerText = "status";
                request.AppendChild(actionElement);
                XmlElement typeElement = doc.CreateElement(string.Empty, "type", string.Empty);
                typeElement.InnerText = "0";
                request.AppendChild(typeElement);
                XmlElement userGroupIdElement = doc.CreateElement(string.Empty, "usergroupid", string.Empty);
                userGroupIdElement.InnerText = UserGroupid;
                request.AppendChild(userGroupIdElement);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(Form1.SMSWebService.getxml(doc.OuterXml));

                string message = "";
                string statusid = "";
                string mids = "";

                if (xmlDoc.SelectSingleNode("//code") == null)//	اگر پیام خطایی بازگشت نداشت
                {
                    if (xmlDoc.SelectSingleNode("//body") != null)
                    {
                        XmlNode body = xmlDoc.SelectSingleNode("//body");
                        statusid = body.Attributes["status"].Value;
                        if (statusid == "1")
                        {

                            if (xmlDoc.SelectSingleNode("//recipient") != null)
                            {
                                XmlNodeList recipients = xmlDoc.SelectNodes("//recipient");
                                foreach (XmlNode recipient in recipients)
                                {
                                    mids = mids + recipient.InnerText + ",";
                                }

                            }
                            else
                                message = "ارسال نشده";
                        }

                        else if (statusid == "2")
                            message = getstatusegroup(statusid);
                        else if (statusid == "3")
                            message = getstatusegroup(statusid);
                        else
                            message = "خطا";


                    }
                    else
                        message = "خطا";
                }
                else
                {//این خطا  نمایش داده می شود
                    message = (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                }
                // The message text set in this block and the earlier branches is not returned;
                // only the stored update and the mids returned below depend on the reply.
                if (statusid != "" && mids != "")
                {
                    SmsManager.UpdateStatusSendMessage(ID, mids, Convert.ToInt32(statusid));
                    message = getstatusegroup(statusid);
                }
                else
                {
                    message = "ارسال نشده";
                }
                return mids;
            }
            catch
            {
                return "در دریافت اطلاعات خطایی رخ داده است";
            }
        }
        //GetStatusSendMessageMotenazer
        public static string GetStatusSendMessageMotenazer(string ID, string doreid)
        {
            // Queries the per-recipient (type 1) status of the messages identified by a
            // comma-terminated doreid list. If ids come back, it stores them through
            // UpdateStatusSendMessage with status 1 under ID. It has no try/catch, so a failed
            // service call, a reply that is not XML or a non-numeric error code throws straight to
            // the caller.
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlElement root = doc.DocumentElement;
            doc.InsertBefore(xmldecl, root);
            XmlElement request = doc.CreateElement("xmlrequest");
            doc.AppendChild(request);
            XmlElement userNameElement = doc.CreateElement(string.Empty, "username", string.Empty);
            userNameElement.InnerText = info.UserName;
            request.AppendChild(userNameElement);
            XmlElement passwordElement = doc.CreateElement(string.Empty, "password", string.Empty);
            passwordElement.InnerText = info.PassWord;
            request.AppendChild(passwordElement);
            XmlElement numberElement = doc.CreateElement(string.Empty, "number", string.Empty);
            numberElement.InnerText = info.Number;
            request.AppendChild(numberElement);
            XmlElement actionElement = doc.CreateElement(string.Empty, "action", string.Empty);
            actionElement.InnerText = "status";
            request.AppendChild(actionElement);
            XmlElement typeElement = doc.CreateElement(string.Empty, "type", string.Empty);
            // Type 1 matches the per-recipient send. No usergroupid element is sent; the
            // recipients are named only by their doreid attributes.
            typeElement.InnerText = "1";
            request.AppendChild(typeElement);

            string message = "";

            // For a null or empty doreid, no request is sent and the method returns
            // getstatusegroup(doreid). Neither value is a switch case there, so the result is its
            // fallback text.
            if (doreid != null && doreid != "")
            {
                XmlElement bodyElement = doc.CreateElement("body");
                // The list must end with a comma, as the strings built elsewhere in this class do.
                // Traced: "3,7,12," loses its last character to become "3,7,12", which splits into
                // three recipient elements. Without the trailing comma, the last id would lose its
                // final digit: "3,7,12" would become "3,7,1".
                doreid = doreid.Substring(0, doreid.Length - 1);
                string[] doreids = doreid.Split(new char[] { ',' });
                for (int i = 0; i < doreids.Length; i++)
                {
                    XmlElement recipientElement = doc.CreateElement(string.Empty, "recipient", string.Empty);
                    XmlAttribute doreId = doc.CreateAttribute("doreid");
                    doreId.Value = doreids[i];
                    recipientElement.Attributes.Append(doreId);
                    bodyElement.AppendChild(recipientElement);
                }
                request.AppendChild(bodyElement);
                string mids = "";
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(Form1.SMSWebService.getxml(doc.OuterXml));

                if (xmlDoc.SelectSingleNode("//code") == null)//	اگر پیام خطایی بازگشت نداشت
                {
                    if (xmlDoc.SelectSingleNode("//body") != null)
                    {
                        XmlNode body = xmlDoc.SelectSingleNode("//body");
                        if (xmlDoc.SelectSingleNode("//recipient") != null)
                        {
                            XmlNodeList recipients = xmlDoc.SelectNodes("//recipient");
                            foreach (XmlNode recipient in recipients)
                            {
                                mids = mids + recipient.InnerText + ",";
                            }
                        }
                        else
                            message = "خطا در دریافت وضعیت";
                    }
                    else
                        message = "خطا در دریافت وضعیت";

                }
                else
                {//این خطا  نمایش داده می شود
                    message = (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                    // An error-code reply returns its mapped text at once, so nothing is stored.
                    return message;
                }
                // The ids are stored with status 1 whenever any came back. A missing body or
                // missing recipient nodes sets a message containing the marker substring, which
                // sends the method to the else branch instead.
                if (!message.Contains("خطا") && mids != "")
                {
                    SmsManager.UpdateStatusSendMessage(ID, mids, 1);
                    message = getstatusegroup("1");
                }
                else
                {
                    message = "ارسال نشده";
                }
            }
            else
            {
                // doreid is null or empty here, so getstatusegroup always falls through to its
                // fallback text.
                return getstatusegroup(doreid);
            }
            return message;
        }

        public static string GetStatusSendMessageMotenazerAgain(string ID, string doreid)
        {
            // Sends the same type-1 status request as GetStatusSendMessageMotenazer. It returns
            // the comma-terminated id list when ids come back, after storing them with status 1;
            // otherwise it returns a fixed text, or the mapped text for an error code. There is no
            // null or empty guard and no try/catch.
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlElement root = doc.DocumentElement;
            doc.InsertBefore(xmldecl, root);
            XmlElement request = doc.CreateElement("xmlrequest");
            doc.AppendChild(request);
            XmlElement userNameElement = doc.CreateElement(string.Empty, "username", string.Empty);
            userNameElement.InnerText = info.UserName;
            request.AppendChild(userNameElement);
            XmlElement passwordElement = doc.CreateElement(string.Empty, "password", string.Empty);
            passwordElement.InnerText = info.PassWord;
            request.AppendChild(passwordElement);
            XmlElement numberElement = doc.CreateElement(string.Empty, "number", string.Empty);
            numberElement.InnerText = info.Number;
            request.AppendChild(numberElement);
            XmlElement actionElement = doc.CreateElement(string.Empty, "action", string.Empty);
            actionElement.InnerText = "status";
            request.AppendChild(actionElement);
            XmlElement typeElement = doc.CreateElement(string.Empty, "type", string.Empty);
            typeElement.InnerText = "1";
            request.AppendChild(typeElement);

            XmlElement bodyElement = doc.CreateElement("body");
            // doreid must be non-empty and end with a comma. An empty string makes Substring's
            // length -1, which throws ArgumentOutOfRangeException, and the exception reaches the
            // caller.
            doreid = doreid.Substring(0, doreid.Length - 1);
            string[] doreids = doreid.Split(new char[] { ',' });
            for (int i = 0; i < doreids.Length; i++)
            {
                XmlElement recipientElement = doc.CreateElement(string.Empty, "recipient", string.Empty);
                XmlAttribute doreId = doc.CreateAttribute("doreid");
                doreId.Value = doreids[i];
                recipientElement.Attributes.Append(doreId);
                bodyElement.AppendChild(recipientElement);
            }
            request.AppendChild(bodyElement);
            string mids = "";
            string res = "";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(Form1.SMSWebService.getxml(doc.OuterXml));

            if (xmlDoc.SelectSingleNode("//code") == null)//	اگر پیام خطایی بازگشت نداشت
            {
                if (xmlDoc.SelectSingleNode("//body") != null)
                {
                    XmlNode body = xmlDoc.SelectSingleNode("//body");
                    if (xmlDoc.SelectSingleNode("//recipient") != null)
                    {
                        XmlNodeList recipients = xmlDoc.SelectNodes("//recipient");
                        foreach (XmlNode recipient in recipients)
                        {
                            mids = mids + recipient.InnerText + ",";
                        }
                    }
                    else
                        res = "خطا در دریافت وضعیت";
                }
                else
                    res = "خطا در دریافت وضعیت";

            }
            else
            {//این خطا  نمایش داده می شود
                return (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
            }
            // Storing happens only when ids were collected and res holds no failure text. Both
            // failure texts set above contain the marker substring, so either one skips the
            // update.
            if (!res.Contains("خطا") && mids != "")
            {
                SmsManager.UpdateStatusSendMessage(ID, mids, 1);
                res = getstatusegroup("1");
            }
            else
            {
                res = "ارسال نشده";
            }
            // The id list takes precedence as the return value. res is returned only when no ids
            // came back; in that case the block above has already set it to the fixed not-sent
            // text.
            if (mids != "")
            {
                return mids;
            }
            else
            {
                return res;
            }
        }
        //GetGroupMID
        public static string GetGroupMID(string UserGroupid)
        {
            // Requests the group mid for UserGroupid and returns the body text when the body's
            // status attribute is "1". Any other status, a missing body, or an error code returns
            // a failure text, and exceptions return the catch text. GetStatusAgain relies on all
            // of those failure texts containing the marker substring.
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement root = doc.DocumentElement;
                doc.InsertBefore(xmldecl, root);
                XmlElement request = doc.CreateElement("xmlrequest");
                doc.AppendChild(request);
                XmlElement userNameElement = doc.CreateElement(string.Empty, "username", string.Empty);
                userNameElement.InnerText = info.UserName;
                request.AppendChild(userNameElement);
                XmlElement passwordElement = doc.CreateElement(string.Empty, "password", string.Empty);
                passwordElement.InnerText = info.PassWord;
                request.AppendChild(passwordElement);
                XmlElement numberElement = doc.CreateElement(string.Empty, "number", string.Empty);
                numberElement.InnerText = info.Number;
                request.AppendChild(numberElement);
                XmlElement actionElement = doc.CreateElement(string.Empty, "action", string.Empty);
                actionElement.InnerText = "getgroupmid";
                request.AppendChild(actionElement);
                XmlElement userGroupIdElement = doc.CreateElement(string.Empty, "usergroupid", string.Empty);
                userGroupIdElement.InnerText = UserGroupid;
                request.AppendChild(userGroupIdElement);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(Form1.SMSWebService.getxml(doc.OuterXml));

                if (xmlDoc.SelectSingleNode("//code") == null)//	اگر پیام خطایی بازگشت نداشت
                {
                    if (xmlDoc.SelectSingleNode("//body") != null)
                    {
                        XmlNode body = xmlDoc.SelectSingleNode("//body");
                        string statusid = body.Attributes["status"].Value;
                        if (statusid == "1")
                        {
                            // The whole InnerText of the body is returned, which includes the text
                            // of any child nodes it has.
                            return body.InnerText;
                        }
                        else
                            return "خطا";

                    }
                    else
                        return "خطا";
                }
                else
                {//این خطا  نمایش داده می شود
                    return (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                }
            }
            catch
            {
                return "در دریافت اطلاعات خطایی رخ داده است";
            }
        }
        public static bool GetStatusAgain(string UserGroupID)
        {
            // Returns true only when GetGroupMID produced a value without the marker substring and
            // SmsManager.UpdateGroupMID reported success. Every failure path of GetGroupMID
            // returns false without any update.
            bool flag = false;
            string MID = GetGroupMID(UserGroupID);
            if (!MID.Contains("خطا"))
            {
                if (SmsManager.UpdateGroupMID(UserGroupID, MID)) flag = true;
            }
            return flag;
        }
        //getstatusegroup
        public static string getstatusegroup(string st)
        {
            // Maps the group status codes "1", "2", "3" and "-1" to display texts. Any other
            // value, including null and the empty string, skips every case and reaches the final
            // return. Callers pass the body status attribute or a doreid string here.
            switch (st)
            {
                case "1":
                    return "ارسال شده";
                case "2":
                    return "در صف ارسال";
                case "3":
                    return " فیلتر شده";
                case "-1":
                    return "این گروه از پیام ها مربوط به نسخه قدیم نرم افزار می باشد ";
            }
            return "ارسال نشد";
        }
        //getstatuse
        public static string getstatuse(string st)
        {
            // Maps the per-recipient delivery codes "1", "2", "8", "15", "16", "23" and "27" to
            // display texts, compared as exact strings. Every other value, null included, takes
            // the default text.
            switch (st)
            {
                case "1":
                    return "رسیده به گوشی";
                case "2":
                    return "نرسیده به گوشی";
                case "8":
                    return "رسیده به مخابرات";
                case "16":
                    return "نرسیده به مخابرات";
                case "15":
                    return "پيام را دوباره ارسال نماييد";
                case "27":
                    return "امکان ارسال پیام به این شماره امکان ندارد";
                case "23":
                    return "به دليل ترافيك بالا ،سرور امكان دريافت پيام جديد را ندارد";
                default:
                    return "پیام در حال بررسی است";
            }
        }
        //getResult
        public static string getResult(string st)
        {
            // Maps four result codes to fixed texts, compared as exact strings; any other code,
            // null included, gets the default text.
            switch (st)
            {
                case "465":
                    return "خطا در نداشتن اعتبار";
                case "463":
                    return "شما شماره اختصاصی ندارید !";
                case "464":
                    return "شماره اختصاصی اشتباه می باشد";
                case "469":
                    return "لطفا زمان ارسال پیام را بررسی نمایید";
                default:
                    return "خطا در نرم افزار-تنظیمات سامانه پیامک را دوباره وارد کنید";
            }
        }
        #endregion

        public static string SaveMessageMethod(string[] send, string messagetext, int gridrowcount)
        {
            // Saves one shared message text for every recipient in send, in batches of 80, through
            // SmsManager.SaveMessage. All batches share one new group id and use type 0. The id
            // returned for each batch goes into TableID at that batch's index, so that
            // SendMessageMethod(send, messagetext) can send the same list batch by batch. The
            // method returns "True" or "False" as strings, never throwing. It stops at the first
            // failed batch, and nothing here removes batches already saved.
            try
            {
                // CalculateMessageCount gives the number of message parts for the text. It is
                // multiplied by gridrowcount for the total passed with every batch.
                int MessageCount = SmsManager.CalculateMessageCount(messagetext);
                int Counter = 0;
                int encodingtype = SmsManager.Encoding(messagetext);
                string EncodingType = "";
                // Encoding types 2 and 5 each get their own stored label; every other type gets a
                // third label.
                if (encodingtype == 2)
                {
                    EncodingType = "فارسي";
                }
                else if (encodingtype == 5)
                {
                    EncodingType = "لاتين";
                }
                else
                {
                    EncodingType = "نامشخص";
                }

                // Worked split for 170 recipients: div = 2 and mod = 10, so batch 0 holds
                // send[0..79], batch 1 holds send[80..159] and the partial batch holds
                // send[160..169].
                batchSize = 80;
                div = send.Length / batchSize;
                mod = send.Length % batchSize;
                // The new group id is one more than the value GetMessageGroupID returns. The same
                // id goes to every batch of this save.
                int usergroupid = SmsManager.GetMessageGroupID() + 1;
                //جدول های پیام های ذخیره شده
                if (mod > 0)
                {
                    // For 170 recipients, TableID gets 2 + 1 = 3 slots; for 160 it gets exactly 2;
                    // for 50 it gets div = 0 plus 1. For an empty send it gets 0 slots, so no
                    // batch is saved.
                    TableID = new string[div + 1];
                }
                else
                {
                    TableID = new string[div];
                }
                //جدول ها با همین سایز
                int ListID_Index = 0;
                string[] numbers;
                string TableID_Message = "";
                for (int i = 0; i < div; i++)
                {
                    try
                    {
                        // The literal 80 equals batchSize, which was set to 80 just above. If
                        // batchSize ever changes, this size has to change with it, or the copy
                        // loop will run past the array.
                        numbers = new string[80];
                        for (int j = 0; j < batchSize; j++)
                            numbers[j] = send[batchSize * i + j];
                        // Each batch receives the same total, gridrowcount * MessageCount, and the
                        // batch size as the count. The final argument 0 marks the shared-text
                        // form, while the per-recipient overload passes 1.
                        TableID_Message = SmsManager.SaveMessage(messagetext, System.DateTime.Now, MessageCount, numbers, EncodingType, gridrowcount * MessageCount, usergroupid, batchSize, 0);
                        // A null id means the batch could not be saved. The method returns "False"
                        // straight away, and later batches are not attempted.
                        if (TableID_Message != null)
                        {
                            TableID[ListID_Index] = TableID_Message;
                        }
                        else
                        {
                            return "False";
                        }
                        ListID_Index++;
                    }
                    catch
                    {
                        return "False";
                    }
                }
                // The partial batch reuses the same group id and takes the slot after the last
                // full batch. ListID_Index equals div here.
                if (mod > 0)
                {
                    try
                    {
                        numbers = new string[mod];
                        for (int i = 0; i < mod; i++)
                            numbers[i] = send[batchSize * div + i];
                        TableID_Message = SmsManager.SaveMessage(messagetext, System.DateTime.Now, MessageCount, numbers, EncodingType, gridrowcount * MessageCount, usergroupid, mod, 0);
                        if (TableID_Message != null)
                        {
                            TableID[ListID_Index] = TableID_Message;
                        }
                        else
                        {
                            return "False";
                        }
                        ListID_Index++;
                    }
                    catch
                    {
                        return "False";
                    }
                }
                // TableID_Message holds the id of the last saved batch. It is still empty only
                // when send was empty and no batch ran, so an empty list returns "False".
                if (TableID_Message != "")
                {
                    return "True";
                }
                else
                {
                    return "False";
                }
            }
            catch
            {
                return "False";
            }
        }

        public static string SaveMessageMethod(string[] send, int countofsms, string[] MessageBody)
        {
            // Saves per-recipient texts in batches of 80, pairing send[k] with MessageBody[k].
            // Each batch's texts are joined into one Body string passed to SaveMessage with type
            // 1. The returned ids go into TableID for SendMessageMethod(send, message).
            // MessageBody must be at least as long as send; otherwise the index throws, and the
            // catch returns "False".
            try
            {
                // countofsms is taken as the part count for every recipient instead of being
                // computed from the texts.
                int MessageCount = countofsms;
                int Counter = 0;
                // The encoding is worked out from a fixed one-letter text, not from MessageBody,
                // so the same label is stored whatever the recipients' texts contain.
                int encodingtype = SmsManager.Encoding("ل");
                string EncodingType = "";
                if (encodingtype == 2)
                {
                    EncodingType = "فارسي";
                }
                else if (encodingtype == 5)
                {
                    EncodingType = "لاتين";
                }
                else
                {
                    EncodingType = "نامشخص";
                }
                // Each saved batch holds the texts of its own recipients, each ended by '{'.
                string Body = "";

                // The same batch split as the first overload; for 170 recipients, batches cover
                // 0..79, 80..159 and 160..169.
                batchSize = 80;
                div = send.Length / batchSize;
                mod = send.Length % batchSize;
                // One group id is shared by all batches of this save, as in the shared-text
                // overload.
                int usergroupid = SmsManager.GetMessageGroupID() + 1;
                //جدول های پیام های ذخیره شده
                if (mod > 0)
                {
                    TableID = new string[div + 1];
                }
                else
                {
                    TableID = new string[div];
                }
                //جدول ها با همین سایز
                int ListID_Index = 0;
                string[] numbers;
                string TableID_Message = "";
                for (int i = 0; i < div; i++)
                {
                    try
                    {
                        numbers = new string[batchSize];
                        Body = "";
                        for (int j = 0; j < batchSize; j++)
                        {
                            numbers[j] = send[batchSize * i + j];
                            // Texts are taken at the same positions as the numbers. For batch i =
                            // 1 and j = 0, both come from index 80. With two recipients whose
                            // texts are "a" and "b", Body becomes "a{b{".
                            Body = Body + MessageBody[j + i * batchSize] + "{";
                        }
                        // Unlike the shared-text overload, the total here is this batch's own size
                        // times MessageCount; a full batch with MessageCount 2 gives 160.
                        TableID_Message = SmsManager.SaveMessage(Body, System.DateTime.Now, MessageCount, numbers, EncodingType, numbers.Length * MessageCount, usergroupid, batchSize, 1);
                        if (TableID_Message != null)
                        {
                            TableID[ListID_Index] = TableID_Message;
                        }
                        else
                        {
                            return "False";
                        }
                        ListID_Index++;
                    }
                    catch
                    {
                        return "False";
                    }
                }
                if (mod > 0)
                {
                    try
                    {
                        numbers = new string[mod];
                        Body = "";
                        for (int i = 0; i < mod; i++)
                        {
                            numbers[i] = send[batchSize * div + i];
                            // The partial batch starts at div * batchSize in both arrays, so a
                            // 170-entry list uses texts 160 to 169.
                            Body = Body + MessageBody[i + div * batchSize] + "{";
                        }
                        TableID_Message = SmsManager.SaveMessage(Body, System.DateTime.Now, MessageCount, numbers, EncodingType, numbers.Length * MessageCount, usergroupid, mod, 1);
                        if (TableID_Message != null)
                        {
                            TableID[ListID_Index] = TableID_Message;
                        }
                        else
                        {
                            return "False";
                        }
                        ListID_Index++;
                    }
                    catch
                    {
                        return "False";
                    }
                }
                // As in the first overload, only an empty send leaves TableID_Message empty and
                // returns "False".
                if (TableID_Message != "")
                {
                    return "True";
                }
                else
                {
                    return "False";
                }
            }
            catch
            {
                return "False";
            }
        }

        public static string SendMessageMethod(string[] send, string messagetext)
        {
            // Sends one shared text to send in the batches of 80 that SaveMessageMethod(send,
            // messagetext) stored. Batch i goes out through SendMessage with TableID[i] as its
            // usergroupid. The groupmid from each reply is stored through
            // SmsManager.UpdateSendMessage. The first failure, whether an error code, a missing
            // groupmid or an exception, returns a text at once. Batches sent before the failure
            // stay sent.
            try//ارسال از طريق وب سرويس
            {
                batchSize = 80;
                div = send.Length / batchSize;
                mod = send.Length % batchSize;
                string[] numbers;
                int ListID_Index = 0;
                string result = "";
                // TableID must already exist from a save of the same list. Reading Length on a
                // null TableID throws, and the outer catch returns its text. With an empty list
                // the length is 0, so result stays empty and the final check returns the
                // check-status text.
                if (TableID.Length != 0)
                {
                    for (int i = 0; i < div; i++)
                    {
                        try
                        {
                            result = "";
                            // This local 1, not the saved group id, is what UpdateSendMessage
                            // receives for every batch.
                            int usergroupid = 1;
                            numbers = new string[batchSize];
                            for (int j = 0; j < batchSize; j++)
                                numbers[j] = send[batchSize * i + j];
                            // The saved batch id is sent as the usergroupid, so the service reply
                            // can be tied back to the stored batch. The recomputed div and mod
                            // must match the save, or batch i pairs with the wrong TableID entry,
                            // or runs past TableID and ends in the catch.
                            string doc = SendMessage(messagetext, TableID[ListID_Index], numbers);
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.XmlResolver = null;
                            // When SendMessage failed, it returned its non-XML catch text. LoadXml
                            // then throws, and the catch below returns the check-status text.
                            xmlDoc.LoadXml(doc);
                            if (xmlDoc.SelectSingleNode("//code") == null)//	اگر پیام خطایی بازگشت نداشت
                            {
                                // A reply with neither a code node nor a groupmid node ends the
                                // whole send with the check-status text.
                                if (xmlDoc.SelectSingleNode("//groupmid") != null)
                                {
                                    result = xmlDoc.SelectSingleNode("//groupmid").InnerText;

                                }
                                else
                                {
                                    return "در قسمت پیام های ارسالی وضعیت را بررسی کنید ";
                                }
                            }
                            else
                            {//این خطا  نمایش داده می شود
                                return (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                            }
                            if (!result.Contains("خطا") && result != "")
                            {
                                // ListID_Index advances only after a successful update. It
                                // therefore always equals i for the next full batch and div for
                                // the partial batch.
                                SmsManager.UpdateSendMessage(TableID[ListID_Index], result, usergroupid);
                                ListID_Index++;
                            }
                            else
                            {
                                return "در قسمت پیام های ارسالی وضعیت را بررسی کنید";
                            }
                        }
                        catch
                        {
                            return "در قسمت پیام های ارسالی وضعیت را بررسی کنید";
                        }
                    }
                    if (mod > 0)
                    {
                        try
                        {
                            result = "";
                            int usergroupid = 1;
                            numbers = new string[mod];
                            for (int i = 0; i < mod; i++)
                                numbers[i] = send[batchSize * div + i];
                            string doc = SendMessage(messagetext, TableID[ListID_Index], numbers);
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.XmlResolver = null;
                            xmlDoc.LoadXml(doc);
                            if (xmlDoc.SelectSingleNode("//code") == null)//	اگر پیام خطایی بازگشت نداشت
                            {
                                if (xmlDoc.SelectSingleNode("//groupmid") != null)
                                {
                                    result = xmlDoc.SelectSingleNode("//groupmid").InnerText;
                                }
                                else
                                {
                                    return "در قسمت پیام های ارسالی وضعیت را بررسی کنید ";
                                }
                            }
                            else
                            {//این خطا  نمایش داده می شود
                                return (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                            }
                            if (!result.Contains("خطا") && result != "")
                            {
                                SmsManager.UpdateSendMessage(TableID[ListID_Index], result, usergroupid);
                                ListID_Index++;
                            }
                            else
                            {
                                return "در قسمت پیام های ارسالی وضعیت را بررسی کنید";
                            }
                        }
                        catch
                        {
                            return "در قسمت پیام های ارسالی وضعیت را بررسی کنید";
                        }
                    }
                }
                // result holds the groupmid of the last batch sent, so a non-empty value means
                // every batch got through.
                if (result != "")
                {
                    return "ارسال پیام با موفقیت انجام شده است";
                }
                else
                {
                    return "در قسمت پیام های ارسالی وضعیت را بررسی کنید";
                }
            }
            catch
            {
                return "در قسمت پیام های ارسالی وضعیت را بررسی کنید";
            }
        }

        public static string SendMessageMethod(string[] send, string[] message)
        {
            // Sends per-recipient texts in the batches that SaveMessageMethod(send, countofsms,
            // MessageBody) stored, passing TableID[i] as each batch's usergroupid to
            // SendMessageMotenazer. The recipient ids from each reply are stored through
            // SmsManager.UpdateDoreSendMessageMotenazer under that batch id. The method returns a
            // text on the first failure, and batches already sent are not undone.
            try//ارسال از طريق وب سرويس
            {
                batchSize = 80;
                div = send.Length / batchSize;
                mod = send.Length % batchSize;
                string[] numbers;
                string[] messages;
                int ListID_Index = 0;
                string recipientIds = "";
                if (TableID.Length != 0)
                {
                    for (int i = 0; i < div; i++)
                    {
                        try
                        {
                            recipientIds = "";
                            numbers = new string[batchSize];
                            messages = new string[batchSize];
                            for (int j = 0; j < batchSize; j++)
                            {
                                numbers[j] = send[batchSize * i + j];
                                messages[j] = message[j + i * batchSize];
                            }
                            // numbers and messages stay paired by position, because both are
                            // copied from the same offset j + i * batchSize.
                            string doc = SendMessageMotenazer(TableID[ListID_Index], numbers, messages);
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.XmlResolver = null;
                            xmlDoc.LoadXml(doc);
                            if (xmlDoc.SelectSingleNode("//code") == null)
                            {
                                XmlNodeList recipients = xmlDoc.SelectNodes("//recipient");
                                if (recipients.Count != 0)
                                {
                                    foreach (XmlNode recipient in recipients)
                                    {
                                        // Ids are joined with a trailing comma: "5", "6" and "9"
                                        // give "5,6,9,". This is the form that the Motenazer
                                        // status methods trim and split.
                                        recipientIds += recipient.InnerText + ",";
                                    }
                                    if (recipientIds != "")
                                    {
                                        // Each batch's ids are stored under that batch's TableID
                                        // entry; the index advances only after the store.
                                        SmsManager.UpdateDoreSendMessageMotenazer(TableID[ListID_Index], recipientIds);
                                        ListID_Index++;
                                    }
                                    else
                                    {
                                        return " خطا در دریافت اطلاعات";
                                    }
                                }
                                else
                                {
                                    return " خطا: شماره ای وجود ندارد";
                                }
                            }
                            else
                                return (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                        }
                        catch
                        {
                            return "در قسمت پیام های ارسالی متناظر وضعیت را بررسی کنید";
                        }
                    }
                    if (mod > 0)
                    {
                        try
                        {
                            recipientIds = "";
                            int usergroupid = 1;
                            numbers = new string[mod];
                            messages = new string[mod];
                            for (int i = 0; i < mod; i++)
                            {
                                numbers[i] = send[batchSize * div + i];
                                messages[i] = message[i + div * batchSize];
                            }
                            string doc = SendMessageMotenazer(TableID[ListID_Index], numbers, messages);
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.XmlResolver = null;
                            xmlDoc.LoadXml(doc);
                            if (xmlDoc.SelectSingleNode("//code") == null)
                            {
                                XmlNodeList recipients = xmlDoc.SelectNodes("//recipient");
                                if (recipients.Count != 0)
                                {
                                    foreach (XmlNode recipient in recipients)
                                    {
                                        recipientIds += recipient.InnerText + ",";
                                    }
                                    if (recipientIds != "")
                                    {
                                        SmsManager.UpdateDoreSendMessageMotenazer(TableID[ListID_Index], recipientIds);
                                        ListID_Index++;
                                    }
                                    else
                                    {
                                        return " خطا در دریافت اطلاعات";
                                    }
                                }
                                else
                                {
                                    return " خطا: شماره ای وجود ندارد";
                                }
                            }
                            else
                                return (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                        }
                        catch
                        {
                            return "در قسمت پیام های ارسالی متناظر وضعیت را بررسی کنید";
                        }
                    }
                }
                // recipientIds belongs to the last batch handled. An empty value means no batch
                // ran, which happens when TableID is empty because send was empty.
                if (recipientIds != "")
                {
                    return "ارسال پیام با موفقیت انجام شده است";
                }
                else
                {
                    return "در قسمت پیام های ارسالی متناظر وضعیت را بررسی کنید";
                }
            }
            catch
            {
                return "در قسمت پیام های ارسالی متناظر وضعیت را بررسی کنید";
            }
        }

        public static string SendMessageMethodWithOutSave(string[] send, string messagetext, string MessageID)
        {
            // Sends one shared text to send in batches of 80, all under the single MessageID
            // instead of saved TableID entries, and stores each batch's groupmid through
            // UpdateSendMessage. It neither reads nor changes TableID. The first failure returns a
            // text at once.
            try//ارسال از طريق وب سرويس
            {
                batchSize = 80;
                div = send.Length / batchSize;
                mod = send.Length % batchSize;
                // For an empty MessageID, no batch is sent, and control goes straight to the final
                // success text.
                if (MessageID != "")
                {
                    string[] numbers;
                    for (int i = 0; i < div; i++)
                    {
                        string result = "";
                        try
                        {
                            int usergroupid = 1;
                            numbers = new string[batchSize];
                            for (int j = 0; j < batchSize; j++)
                                numbers[j] = send[batchSize * i + j];
                            // Every batch uses the same MessageID as its usergroupid, so all
                            // batches are stored against that one id.
                            string doc = SendMessage(messagetext, MessageID, numbers);
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.XmlResolver = null;
                            xmlDoc.LoadXml(doc);
                            if (xmlDoc.SelectSingleNode("//code") == null)//	اگر پیام خطایی بازگشت نداشت
                            {
                                if (xmlDoc.SelectSingleNode("//groupmid") != null)
                                {
                                    result = xmlDoc.SelectSingleNode("//groupmid").InnerText;
                                }
                                else
                                {
                                    return "در قسمت پیام های ارسالی وضعیت را بررسی کنید ";
                                }
                            }
                            else
                            {//این خطا  نمایش داده می شود
                                return (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                            }
                            if (!result.Contains("خطا"))
                            {
                                // Each batch's groupmid goes to the same MessageID, with the local
                                // usergroupid 1, so UpdateSendMessage runs once per batch on that
                                // id.
                                SmsManager.UpdateSendMessage(MessageID, result, usergroupid);
                            }
                            else
                            {
                                return "در قسمت پیام های ارسالی وضعیت را بررسی کنید";
                            }
                        }
                        catch
                        {
                            return "در قسمت پیام های ارسالی وضعیت را بررسی کنید";
                        }
                    }
                    if (mod > 0)
                    {
                        string result = "";
                        try
                        {
                            int usergroupid = 1;
                            numbers = new string[mod];
                            for (int i = 0; i < mod; i++)
                                numbers[i] = send[batchSize * div + i];
                            string doc = SendMessage(messagetext, MessageID, numbers);
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.XmlResolver = null;
                            xmlDoc.LoadXml(doc);
                            if (xmlDoc.SelectSingleNode("//code") == null)//	اگر پیام خطایی بازگشت نداشت
                            {
                                if (xmlDoc.SelectSingleNode("//groupmid") != null)
                                {
                                    result = xmlDoc.SelectSingleNode("//groupmid").InnerText;
                                }
                                else
                                {
                                    return "خطا ";
                                }
                            }
                            else
                            {//این خطا  نمایش داده می شود
                                return (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                            }
                            if (!result.Contains("خطا"))
                            {
                                SmsManager.UpdateSendMessage(MessageID, result, usergroupid);
                            }
                            else
                            {
                                return "در قسمت پیام های ارسالی وضعیت را بررسی کنید";
                            }
                        }
                        catch
                        {
                            return "در قسمت پیام های ارسالی وضعیت را بررسی کنید";
                        }
                    }
                }
                // Reached after every batch succeeded, after an empty send, or when MessageID was
                // empty.
                return "ارسال پیام با موفقیت انجام شده است";
            }
            catch
            {
                return "در قسمت پیام های ارسالی وضعیت را بررسی کنید";
            }
        }

        public static string SendMessageMethodWithOutSave(string[] send, string[] message, string MessageID)
        {
            // Sends per-recipient texts in batches of 80 under the single MessageID, storing each
            // batch's comma-terminated recipient ids through UpdateDoreSendMessageMotenazer on
            // that id. As in the shared-text variant, TableID is not touched. An empty MessageID
            // skips all sending and returns the success text.
            try//ارسال از طريق وب سرويس
            {
                batchSize = 80;
                div = send.Length / batchSize;
                mod = send.Length % batchSize;
                if (MessageID != "")
                {
                    string[] numbers;
                    string[] messages;
                    for (int i = 0; i < div; i++)
                    {
                        string recipientIds = "";
                        try
                        {
                            int usergroupid = 1;
                            string result = "";
                            numbers = new string[batchSize];
                            messages = new string[batchSize];
                            for (int j = 0; j < batchSize; j++)
                            {
                                numbers[j] = send[batchSize * i + j];
                                messages[j] = message[j + i * batchSize];
                            }
                            // send and message are paired by position, so message must be at least
                            // as long as send; otherwise the copy above throws, and the catch
                            // returns its text.
                            string doc = SendMessageMotenazer(MessageID, numbers, messages);
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.XmlResolver = null;
                            xmlDoc.LoadXml(doc);
                            if (xmlDoc.SelectSingleNode("//code") == null)
                            {
                                XmlNodeList recipients = xmlDoc.SelectNodes("//recipient");
                                if (recipients.Count != 0)
                                {
                                    foreach (XmlNode recipient in recipients)
                                    {
                                        recipientIds += recipient.InnerText + ",";
                                    }
                                    if (recipientIds != "")
                                    {
                                        // UpdateDoreSendMessageMotenazer runs once per batch on
                                        // the same MessageID, each time with only that batch's id
                                        // list.
                                        SmsManager.UpdateDoreSendMessageMotenazer(MessageID, recipientIds);
                                    }
                                    else
                                    {
                                        return " خطا در دریافت اطلاعات";
                                    }
                                }
                                else
                                {
                                    return " خطا: شماره ای وجود ندارد";
                                }
                            }
                            else
                            {//این خطا  نمایش داده می شود
                                return (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                            }
                        }
                        catch
                        {
                            return "در قسمت پیام های ارسالی متناظر وضعیت را بررسی کنید";
                        }
                    }
                    if (mod > 0)
                    {
                        string recipientIds = "";
                        try
                        {
                            int usergroupid = 1;
                            string result = "";
                            numbers = new string[mod];
                            messages = new string[mod];
                            for (int i = 0; i < mod; i++)
                            {
                                numbers[i] = send[batchSize * div + i];
                                messages[i] = message[i + div * batchSize];
                            }
                            string doc = SendMessageMotenazer(MessageID, numbers, messages);
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.XmlResolver = null;
                            xmlDoc.LoadXml(doc);
                            if (xmlDoc.SelectSingleNode("//code") == null)//	اگر پیام خطایی بازگشت نداشت
                            {
                                XmlNodeList recipients = xmlDoc.SelectNodes("//recipient");
                                if (recipients.Count != 0)
                                {
                                    foreach (XmlNode recipient in recipients)
                                    {
                                        recipientIds += recipient.InnerText + ",";
                                    }
                                    if (recipientIds != "")
                                    {
                                        SmsManager.UpdateDoreSendMessageMotenazer(MessageID, recipientIds);
                                    }
                                    else
                                    {
                                        return " خطا در دریافت اطلاعات";
                                    }
                                }
                                else
                                {
                                    return " خطا: شماره ای وجود ندارد";
                                }
                            }
                            else
                            {//این خطا  نمایش داده می شود
                                return (new SmsWebServiceErrorMessage(Convert.ToInt32(xmlDoc.SelectSingleNode("//code").InnerText))).Message;
                            }
                        }
                        catch
                        {
                            return "در قسمت پیام های ارسالی متناظر وضعیت را بررسی کنید";
                        }
                    }
                }
                // Reached after every batch succeeded, after an empty send, or when MessageID was
                // empty.
                return "ارسال پیام با موفقیت انجام شده است";
            }
            catch
            {
                return "در قسمت پیام های ارسالی متناظر وضعیت را بررسی کنید";
            }
        }

    }
}

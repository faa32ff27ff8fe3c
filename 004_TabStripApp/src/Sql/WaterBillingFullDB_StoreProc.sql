-- ==== core ====
-- ==== end core ====
-- ==== accounting ====
-- ==== end accounting ====
-- ==== billing ====
-- ==== end billing ====
-- ==== tax ====
-- ==== end tax ====
-- ==== sms ====
-- ---- Sent messages (SmsManager, SmsWebServiceMethod) ----
CREATE OR REPLACE PROCEDURE SaveMessage(
  IN p_Message LONGTEXT, IN p_SendDate DATETIME, IN p_SendSmsCount INT, IN p_ReciptionNumbers LONGTEXT,
  IN p_Encoding VARCHAR(50), IN p_TotalOfSms INT, IN p_MessageStatus LONGTEXT, IN p_GroupID INT,
  IN p_GroupSmsCount INT, IN p_Type INT)
BEGIN
  DECLARE v_ID CHAR(36) DEFAULT UUID();
  INSERT INTO Message (ID, Message, SendDate, SendSmsCount, ReciptionsNumbers, Encoding, TotalOfSms, MessageStatus, GroupID, GroupSmsCount, Type)
  VALUES (v_ID, p_Message, p_SendDate, p_SendSmsCount, p_ReciptionNumbers, p_Encoding, p_TotalOfSms, p_MessageStatus, p_GroupID, p_GroupSmsCount, p_Type);
  SELECT ID FROM Message WHERE ID = v_ID;
END
GO
CREATE OR REPLACE PROCEDURE GetMessageGroupID()
BEGIN
  SELECT GroupID FROM Message ORDER BY GroupID DESC LIMIT 1;
END
GO
CREATE OR REPLACE PROCEDURE GetMessages(IN p_Type INT)
BEGIN
  SELECT ID, Message, SendDate, SendSmsCount, ReciptionsNumbers, Encoding, TotalOfSms, MessageStatus, GroupSmsCount,
         StepSend, GroupStatus, GroupMID, GroupID, DoreID, Type
  FROM Message WHERE Type = p_Type ORDER BY SendDate DESC, GroupID DESC;
END
GO
CREATE OR REPLACE PROCEDURE GetMessage(IN p_MessageId VARCHAR(50))
BEGIN
  SELECT ID, Message, SendDate, SendSmsCount, ReciptionsNumbers, Encoding, TotalOfSms, MessageStatus, GroupSmsCount,
         StepSend, GroupStatus, GroupMID, GroupID, DoreID, Type
  FROM Message WHERE ID = p_MessageId;
END
GO
CREATE OR REPLACE PROCEDURE UpdateMessage(IN p_ID UUID, IN p_MessageStatus LONGTEXT)
BEGIN
  UPDATE Message SET MessageStatus = p_MessageStatus WHERE ID = p_ID;
END
GO
CREATE OR REPLACE PROCEDURE RemoveSms(IN p_MessageID UUID)
BEGIN
  DELETE FROM Message WHERE ID = p_MessageID;
END
GO
CREATE OR REPLACE PROCEDURE UpdateSendMessage(IN p_ID UUID, IN p_GroupMID VARCHAR(100), IN p_Step INT)
BEGIN
  UPDATE Message SET GroupMID = p_GroupMID, StepSend = p_Step WHERE ID = p_ID;
END
GO
CREATE OR REPLACE PROCEDURE UpdateGroupMID(IN p_ID UUID, IN p_GroupMID VARCHAR(100))
BEGIN
  UPDATE Message SET GroupMID = p_GroupMID WHERE ID = p_ID;
END
GO
CREATE OR REPLACE PROCEDURE UpdateStatusSendMessage(IN p_ID UUID, IN p_MessageStatus LONGTEXT, IN p_GroupStatus INT)
BEGIN
  UPDATE Message SET MessageStatus = p_MessageStatus, GroupStatus = p_GroupStatus WHERE ID = p_ID;
END
GO
CREATE OR REPLACE PROCEDURE UpdateDoreSendMessageMotenazer(IN p_ID UUID, IN p_DoreID LONGTEXT)
BEGIN
  UPDATE Message SET DoreID = p_DoreID WHERE ID = p_ID;
END
GO
-- ---- SMS log ----
CREATE OR REPLACE PROCEDURE AddSms(IN p_From VARCHAR(50), IN p_Date DATETIME, IN p_Message LONGTEXT, IN p_Count INT)
BEGIN
  INSERT INTO Sms (`From`, Date, Message, Count) VALUES (p_From, p_Date, p_Message, p_Count);
END
GO
CREATE OR REPLACE PROCEDURE GetSmss()
BEGIN
  SELECT SmsID, `From`, Date, Message, Count FROM Sms ORDER BY SmsID;
END
GO
-- ---- Theme and icons ----
CREATE OR REPLACE PROCEDURE UpadteTheme(IN p_ThemeName VARCHAR(100))
BEGIN
  UPDATE Theme SET ThemeName = p_ThemeName;
END
GO
CREATE OR REPLACE PROCEDURE AddTheme(IN p_ThemeName VARCHAR(100))
BEGIN
  INSERT INTO Theme (ThemeName) VALUES (p_ThemeName);
END
GO
CREATE OR REPLACE PROCEDURE GetTheme()
BEGIN
  SELECT ThemeName FROM Theme;
END
GO
CREATE OR REPLACE PROCEDURE GetImageIcon(IN p_ID INT)
BEGIN
  SELECT Image FROM ImageIcon WHERE ID = p_ID;
END
GO
-- ---- Received messages (ReciveManager) ----
CREATE OR REPLACE PROCEDURE AddReciveMessage(IN p_From VARCHAR(50), IN p_To VARCHAR(50), IN p_MessageBody LONGTEXT, IN p_ReciveDate DATETIME)
BEGIN
  INSERT INTO ReciveMessage (`From`, `To`, MessageBody, ReciveDate) VALUES (p_From, p_To, p_MessageBody, p_ReciveDate);
END
GO
-- One page, newest first: rows startRowIndex+1 .. startRowIndex+maximumRows (startRowIndex counts rows from 0)
CREATE OR REPLACE PROCEDURE GetReciceMessages(IN p_startRowIndex INT, IN p_maximumRows INT)
BEGIN
  SELECT ID, `From`, `To`, MessageBody, ReciveDate, `Row_Number`, TotalCount
  FROM (SELECT ID, `From`, `To`, MessageBody, ReciveDate,
               ROW_NUMBER() OVER (ORDER BY ReciveDate DESC, ID DESC) AS `Row_Number`,
               COUNT(*) OVER () AS TotalCount
        FROM ReciveMessage) r
  WHERE `Row_Number` > p_startRowIndex AND `Row_Number` <= p_startRowIndex + p_maximumRows
  ORDER BY `Row_Number`;
END
GO
-- Dates as text (e.g. 2026-01-05 or 2026/01/05), Date2 taken as the whole day; an empty date or text is no filter
CREATE OR REPLACE PROCEDURE GetReciveMessages_SearchDate(IN p_Date1 VARCHAR(50), IN p_MessageBody VARCHAR(4000), IN p_Date2 VARCHAR(50))
BEGIN
  SELECT ID, `From`, `To`, MessageBody, ReciveDate,
         ROW_NUMBER() OVER (ORDER BY ReciveDate DESC, ID DESC) AS `Row_Number`,
         COUNT(*) OVER () AS TotalCount
  FROM ReciveMessage
  WHERE (IFNULL(p_Date1, '') = '' OR ReciveDate >= CAST(p_Date1 AS DATE))
    AND (IFNULL(p_Date2, '') = '' OR ReciveDate < CAST(p_Date2 AS DATE) + INTERVAL 1 DAY)
    AND (IFNULL(p_MessageBody, '') = '' OR MessageBody LIKE CONCAT('%', p_MessageBody, '%'))
  ORDER BY ReciveDate DESC, ID DESC;
END
GO
CREATE OR REPLACE PROCEDURE RemoveReciveMessage(IN p_ID BIGINT)
BEGIN
  DELETE FROM ReciveMessage WHERE ID = p_ID;
END
GO
CREATE OR REPLACE PROCEDURE RemoveReciveMessageAll()
BEGIN
  DELETE FROM ReciveMessage;
END
GO
-- ---- Contacts (ContactManager) ----
CREATE OR REPLACE PROCEDURE AddContact(
  IN p_Name VARCHAR(200), IN p_PhoneNumber VARCHAR(50), IN p_ContactId UUID, IN p_Desc LONGTEXT, IN p_Email VARCHAR(200),
  IN p_BrithdayDate VARCHAR(20), IN p_MarriedDate VARCHAR(20), IN p_RegDate VARCHAR(20), IN p_EndBimeh VARCHAR(20),
  IN p_Tel VARCHAR(50), IN p_Pishvand INT)
BEGIN
  INSERT INTO Contact (ContactId, Name, PhoneNumber, Tel, BrithdayDate, MarriedDate, RegDate, EndBimeh, Email, Describ, Pishvand)
  VALUES (p_ContactId, p_Name, p_PhoneNumber, IFNULL(p_Tel, ''), IFNULL(p_BrithdayDate, ''), IFNULL(p_MarriedDate, ''),
          IFNULL(p_RegDate, ''), IFNULL(p_EndBimeh, ''), IFNULL(p_Email, ''), IFNULL(p_Desc, ''), IFNULL(p_Pishvand, 0));
END
GO
CREATE OR REPLACE PROCEDURE EditContact(
  IN p_ContactID UUID, IN p_Name VARCHAR(200), IN p_PhoneNumber VARCHAR(50), IN p_Desc LONGTEXT, IN p_Email VARCHAR(200),
  IN p_BrithdayDate VARCHAR(20), IN p_MarriedDate VARCHAR(20), IN p_RegDate VARCHAR(20), IN p_EndBimeh VARCHAR(20),
  IN p_Tel VARCHAR(50), IN p_Pishvand INT)
BEGIN
  UPDATE Contact SET Name = p_Name, PhoneNumber = p_PhoneNumber, Tel = IFNULL(p_Tel, ''), BrithdayDate = IFNULL(p_BrithdayDate, ''),
         MarriedDate = IFNULL(p_MarriedDate, ''), RegDate = IFNULL(p_RegDate, ''), EndBimeh = IFNULL(p_EndBimeh, ''),
         Email = IFNULL(p_Email, ''), Describ = IFNULL(p_Desc, ''), Pishvand = IFNULL(p_Pishvand, 0)
  WHERE ContactId = p_ContactID;
END
GO
CREATE OR REPLACE PROCEDURE RemoveContact(IN p_ContactID UUID)
BEGIN
  DELETE FROM Contact WHERE ContactId = p_ContactID;
END
GO
CREATE OR REPLACE PROCEDURE CheckContact(IN p_PhoneNumber VARCHAR(50))
BEGIN
  SELECT ContactId, Name, PhoneNumber, Tel, BrithdayDate, MarriedDate, RegDate, EndBimeh, Email, Describ, Pishvand
  FROM Contact WHERE PhoneNumber = p_PhoneNumber;
END
GO
CREATE OR REPLACE PROCEDURE GetContact(IN p_ContactId UUID)
BEGIN
  SELECT ContactId, Name, PhoneNumber, Tel, BrithdayDate, MarriedDate, RegDate, EndBimeh, Email, Describ, Pishvand
  FROM Contact WHERE ContactId = p_ContactId;
END
GO
-- Column order as the AddUserToGroup grid uses it: row number, ContactId, Name, PhoneNumber, Tel, BrithdayDate, then the rest
CREATE OR REPLACE PROCEDURE GetContacts()
BEGIN
  SELECT ROW_NUMBER() OVER (ORDER BY Name, PhoneNumber) AS `Row_Number`, ContactId, Name, PhoneNumber, Tel, BrithdayDate,
         MarriedDate, RegDate, EndBimeh, Email, Describ, Pishvand
  FROM Contact ORDER BY Name, PhoneNumber;
END
GO
CREATE OR REPLACE PROCEDURE GetGroupUsers(IN p_GroupId UUID)
BEGIN
  SELECT ROW_NUMBER() OVER (ORDER BY c.Name, c.PhoneNumber) AS `Row_Number`, c.ContactId, c.Name, c.PhoneNumber, c.Tel, c.BrithdayDate,
         c.MarriedDate, c.RegDate, c.EndBimeh, c.Email, c.Describ, c.Pishvand
  FROM GroupContact g JOIN Contact c ON c.ContactId = g.ContactId
  WHERE g.GroupId = p_GroupId ORDER BY c.Name, c.PhoneNumber;
END
GO
-- One page of the contacts whose name and number contain the given texts: rows startRowIndex+1 .. startRowIndex+maximumRows
CREATE OR REPLACE PROCEDURE GetSearchContact(IN p_startRowIndex INT, IN p_maximumRows INT, IN p_Name VARCHAR(200), IN p_Number VARCHAR(50))
BEGIN
  SELECT ContactId, Name, PhoneNumber, Tel, BrithdayDate, MarriedDate, RegDate, EndBimeh, Email, Describ, Pishvand
  FROM Contact
  WHERE Name LIKE CONCAT('%', IFNULL(p_Name, ''), '%') AND PhoneNumber LIKE CONCAT('%', IFNULL(p_Number, ''), '%')
  ORDER BY Name, PhoneNumber
  LIMIT p_startRowIndex, p_maximumRows;
END
GO
-- Contacts belong to no user, so p_UserId selects nothing here; the count matches GetSearchContact's filter
CREATE OR REPLACE PROCEDURE SearchContactCount(IN p_Name VARCHAR(200), IN p_Number VARCHAR(50), IN p_UserId UUID)
BEGIN
  DECLARE v_Count INT;
  SELECT COUNT(*) INTO v_Count FROM Contact
  WHERE Name LIKE CONCAT('%', IFNULL(p_Name, ''), '%') AND PhoneNumber LIKE CONCAT('%', IFNULL(p_Number, ''), '%');
  SELECT v_Count AS `Count`;
END
GO
CREATE OR REPLACE PROCEDURE AddGroupContact(IN p_ContactId UUID, IN p_GroupId UUID)
BEGIN
  INSERT INTO GroupContact (GroupId, ContactId) VALUES (p_GroupId, p_ContactId);
END
GO
CREATE OR REPLACE PROCEDURE GetGroupContactExist(IN p_GroupId UUID, IN p_ContactId UUID)
BEGIN
  SELECT GroupId, ContactId FROM GroupContact WHERE GroupId = p_GroupId AND ContactId = p_ContactId;
END
GO
CREATE OR REPLACE PROCEDURE RemoveUserFromGroupContact(IN p_ContactID UUID)
BEGIN
  DELETE FROM GroupContact WHERE ContactId = p_ContactID;
END
GO
-- ---- Groups (WaterBilling.UserGroupManager) ----
CREATE OR REPLACE PROCEDURE AddUserGroup(IN p_GroupId UUID, IN p_Name VARCHAR(200), IN p_ContactCount INT, IN p_GroupIdentifier INT)
BEGIN
  INSERT INTO UserGroup (GroupId, Name, ContactCount, GroupIdentifier) VALUES (p_GroupId, p_Name, p_ContactCount, p_GroupIdentifier);
END
GO
CREATE OR REPLACE PROCEDURE EditUserGroup(IN p_GroupId UUID, IN p_Name VARCHAR(200), IN p_ContactCount INT, IN p_GroupIdentifier INT)
BEGIN
  UPDATE UserGroup SET Name = p_Name, ContactCount = p_ContactCount, GroupIdentifier = p_GroupIdentifier WHERE GroupId = p_GroupId;
END
GO
CREATE OR REPLACE PROCEDURE RemoveUserGroup(IN p_GroupID UUID)
BEGIN
  DELETE FROM UserGroup WHERE GroupId = p_GroupID;
END
GO
CREATE OR REPLACE PROCEDURE GetUserGroup(IN p_GroupIdentifier INT)
BEGIN
  SELECT GroupId, Name, ContactCount, GroupIdentifier FROM UserGroup WHERE GroupIdentifier = p_GroupIdentifier ORDER BY Name;
END
GO
CREATE OR REPLACE PROCEDURE GetUserGroupWithId(IN p_GroupId UUID)
BEGIN
  SELECT GroupId, Name, ContactCount, GroupIdentifier FROM UserGroup WHERE GroupId = p_GroupId;
END
GO
CREATE OR REPLACE PROCEDURE GetUserGroupWithName(IN p_Name VARCHAR(200))
BEGIN
  SELECT GroupId, Name, ContactCount, GroupIdentifier FROM UserGroup WHERE Name = p_Name;
END
GO
CREATE OR REPLACE PROCEDURE GetUserGroups()
BEGIN
  SELECT GroupId, Name, ContactCount, GroupIdentifier FROM UserGroup ORDER BY Name;
END
GO
CREATE OR REPLACE PROCEDURE RemoveUserFromGroup(IN p_GroupId UUID, IN p_ContactId UUID)
BEGIN
  DELETE FROM GroupContact WHERE GroupId = p_GroupId AND ContactId = p_ContactId;
END
GO
CREATE OR REPLACE PROCEDURE GetContactsGroup(IN p_GroupId UUID)
BEGIN
  SELECT c.ContactId, c.Name, c.PhoneNumber, c.Tel, c.BrithdayDate, c.MarriedDate, c.RegDate, c.EndBimeh, c.Email, c.Describ, c.Pishvand
  FROM GroupContact g JOIN Contact c ON c.ContactId = g.ContactId
  WHERE g.GroupId = p_GroupId ORDER BY c.Name, c.PhoneNumber;
END
GO
CREATE OR REPLACE PROCEDURE GetUserGroupContactCount(IN p_GroupId UUID)
BEGIN
  DECLARE v_Count INT;
  SELECT COUNT(*) INTO v_Count FROM GroupContact WHERE GroupId = p_GroupId;
  SELECT v_Count AS `Count`;
END
GO
-- ==== end sms ====
-- ==== backup ====
-- ==== end backup ====

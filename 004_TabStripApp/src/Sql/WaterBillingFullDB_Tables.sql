-- ==== core ====
-- ==== end core ====
-- ==== accounting ====
-- ==== end accounting ====
-- ==== billing ====
-- ==== end billing ====
-- ==== tax ====
-- ==== end tax ====
-- ==== sms ====
-- SMS: sent message batches (one row per batch of up to 80 recipients)
CREATE TABLE IF NOT EXISTS Message (
  ID UUID NOT NULL PRIMARY KEY,
  Message LONGTEXT NOT NULL,
  SendDate DATETIME NOT NULL,
  SendSmsCount INT NOT NULL,
  ReciptionsNumbers LONGTEXT NOT NULL,
  Encoding VARCHAR(50) NOT NULL,
  TotalOfSms INT NOT NULL,
  MessageStatus LONGTEXT NOT NULL,
  GroupSmsCount INT NOT NULL,
  StepSend INT NULL,
  GroupStatus INT NULL,
  GroupMID VARCHAR(100) NULL,
  GroupID INT NOT NULL,
  DoreID LONGTEXT NULL,
  Type INT NOT NULL,
  KEY IX_Message_GroupID (GroupID)
) DEFAULT CHARSET=utf8mb4
GO
-- SMS log
CREATE TABLE IF NOT EXISTS Sms (
  SmsID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `From` VARCHAR(50) NOT NULL,
  Date DATETIME NOT NULL,
  Message LONGTEXT NOT NULL,
  Count INT NOT NULL
) DEFAULT CHARSET=utf8mb4
GO
-- Received messages (inbox)
CREATE TABLE IF NOT EXISTS ReciveMessage (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `From` VARCHAR(50) NOT NULL,
  `To` VARCHAR(50) NOT NULL,
  MessageBody LONGTEXT NOT NULL,
  ReciveDate DATETIME NOT NULL
) DEFAULT CHARSET=utf8mb4
GO
CREATE TABLE IF NOT EXISTS Theme (
  ThemeName VARCHAR(100) NOT NULL
) DEFAULT CHARSET=utf8mb4
GO
CREATE TABLE IF NOT EXISTS ImageIcon (
  ID INT NOT NULL PRIMARY KEY,
  Image LONGBLOB NOT NULL
) DEFAULT CHARSET=utf8mb4
GO
-- Phone book; text columns hold '' rather than NULL, as the readers cast them to string
CREATE TABLE IF NOT EXISTS Contact (
  ContactId UUID NOT NULL PRIMARY KEY,
  Name VARCHAR(200) NOT NULL,
  PhoneNumber VARCHAR(50) NOT NULL,
  Tel VARCHAR(50) NOT NULL DEFAULT '',
  BrithdayDate VARCHAR(20) NOT NULL DEFAULT '',
  MarriedDate VARCHAR(20) NOT NULL DEFAULT '',
  RegDate VARCHAR(20) NOT NULL DEFAULT '',
  EndBimeh VARCHAR(20) NOT NULL DEFAULT '',
  Email VARCHAR(200) NOT NULL DEFAULT '',
  Describ LONGTEXT NOT NULL DEFAULT '',
  Pishvand INT NOT NULL DEFAULT 0,
  KEY IX_Contact_PhoneNumber (PhoneNumber)
) DEFAULT CHARSET=utf8mb4
GO
CREATE TABLE IF NOT EXISTS UserGroup (
  GroupId UUID NOT NULL PRIMARY KEY,
  Name VARCHAR(200) NOT NULL,
  ContactCount INT NOT NULL,
  GroupIdentifier INT NOT NULL
) DEFAULT CHARSET=utf8mb4
GO
CREATE TABLE IF NOT EXISTS GroupContact (
  GroupId UUID NOT NULL,
  ContactId UUID NOT NULL,
  PRIMARY KEY (GroupId, ContactId),
  KEY IX_GroupContact_ContactId (ContactId),
  CONSTRAINT FK_GroupContact_UserGroup FOREIGN KEY (GroupId) REFERENCES UserGroup (GroupId) ON DELETE CASCADE,
  CONSTRAINT FK_GroupContact_Contact FOREIGN KEY (ContactId) REFERENCES Contact (ContactId) ON DELETE CASCADE
) DEFAULT CHARSET=utf8mb4
GO
-- ==== end sms ====
-- ==== backup ====
-- ==== end backup ====

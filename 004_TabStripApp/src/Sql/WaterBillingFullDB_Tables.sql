-- ==== core ====
-- ==== end core ====
-- ==== accounting ====
-- ==== end accounting ====
-- ==== billing ====
-- ==== end billing ====
-- ==== tax ====
-- Tax: charge types (water and other levies). Referenced by code from billing and tax tables.
CREATE TABLE IF NOT EXISTS TaxDefinition (
  Code VARCHAR(20) NOT NULL PRIMARY KEY,
  Title VARCHAR(100) NOT NULL
) DEFAULT CHARSET=utf8mb4
GO
-- Tax: yearly opening balances per subscription and tax type
CREATE TABLE IF NOT EXISTS TaxInitialDoc (
  Year VARCHAR(4) NOT NULL,
  ParticipationNum INT NOT NULL,
  TaxDefinitionCode VARCHAR(20) NOT NULL,
  Bedehkar BIGINT NOT NULL DEFAULT 0,
  Bestankar BIGINT NOT NULL DEFAULT 0,
  PRIMARY KEY (Year, ParticipationNum, TaxDefinitionCode),
  KEY IX_TaxInitialDoc_Participation (ParticipationNum)
) DEFAULT CHARSET=utf8mb4
GO
-- Tax: balances carried into a year at year end (written by AddTaxEndDocs / GetDeptAmountAndAddTaxEndDocs)
CREATE TABLE IF NOT EXISTS TaxEndDoc (
  Year VARCHAR(4) NOT NULL,
  ParticipationNum INT NOT NULL,
  TaxDefinitionCode VARCHAR(20) NOT NULL,
  Bedehkar BIGINT NOT NULL DEFAULT 0,
  Bestankar BIGINT NOT NULL DEFAULT 0,
  PRIMARY KEY (Year, ParticipationNum, TaxDefinitionCode),
  KEY IX_TaxEndDoc_Participation (ParticipationNum)
) DEFAULT CHARSET=utf8mb4
GO
-- Tax: payments by bank slip (also taxes paid online)
CREATE TABLE IF NOT EXISTS TaxSlipPaymentDoc (
  PaymentNum VARCHAR(20) NOT NULL PRIMARY KEY,
  ParticipationNum INT NOT NULL,
  TaxDefinitionCode VARCHAR(20) NOT NULL,
  Amount BIGINT NOT NULL,
  PayDate VARCHAR(10) NOT NULL,
  PayerName VARCHAR(100) NOT NULL DEFAULT '',
  SlipNumber VARCHAR(50) NOT NULL DEFAULT '',
  AccountId VARCHAR(50) NOT NULL DEFAULT '',
  Year VARCHAR(4) NOT NULL,
  Description VARCHAR(500) NOT NULL DEFAULT '',
  VarizIdentity VARCHAR(50) NOT NULL DEFAULT '',
  KEY IX_TaxSlipPaymentDoc_Participation (ParticipationNum, Year),
  KEY IX_TaxSlipPaymentDoc_SlipNumber (SlipNumber),
  KEY IX_TaxSlipPaymentDoc_VarizIdentity (VarizIdentity)
) DEFAULT CHARSET=utf8mb4
GO
-- Tax: payments made at the desk (direct payment documents)
CREATE TABLE IF NOT EXISTS TaxDirectPaymentDoc (
  PaymentNum VARCHAR(20) NOT NULL PRIMARY KEY,
  ParticipationNum INT NOT NULL,
  TaxDefinitionCode VARCHAR(20) NOT NULL,
  Amount BIGINT NOT NULL,
  PayDate VARCHAR(10) NOT NULL,
  PayerName VARCHAR(100) NOT NULL DEFAULT '',
  ReceiverName VARCHAR(100) NOT NULL DEFAULT '',
  Year VARCHAR(4) NOT NULL,
  Description VARCHAR(500) NOT NULL DEFAULT '',
  KEY IX_TaxDirectPaymentDoc_Participation (ParticipationNum, Year)
) DEFAULT CHARSET=utf8mb4
GO
-- Tax: automation values (previous and current number of a named quantity per subscription and tax).
-- The participation number is kept as text, as both managers read it back as text.
CREATE TABLE IF NOT EXISTS TaxAutomationValue (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ParticipationNum VARCHAR(20) NOT NULL,
  TaxDefinitionCode VARCHAR(20) NOT NULL,
  Name VARCHAR(100) NOT NULL DEFAULT '',
  PreNum INT NOT NULL DEFAULT 0,
  NowNum INT NOT NULL DEFAULT 0,
  UNIQUE KEY UX_TaxAutomationValue (ParticipationNum, TaxDefinitionCode, Name),
  KEY IX_TaxAutomationValue_Code (TaxDefinitionCode)
) DEFAULT CHARSET=utf8mb4
GO
-- Tax: reminder SMS templates
CREATE TABLE IF NOT EXISTS SMSTaxPayTemplate (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Message LONGTEXT NOT NULL
) DEFAULT CHARSET=utf8mb4
GO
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

-- ==== core ====
-- WaterBillingFullDB_Tables: every table of the program, one region per part.
-- This file is also the script of every UpdateQuery_Tables_*, UpdateQuery_Data_* and
-- UpdateQuery_UserFunction_* entry of DBManagerResource: an older database of this schema is
-- brought up to the current tables by running it again. So every statement in it must stay
-- idempotent (CREATE TABLE IF NOT EXISTS, ALTER TABLE ... ADD COLUMN IF NOT EXISTS, INSERT IGNORE).
-- The upgrade runs on a fresh session, hence the USE below.
USE WaterBillingV2
GO
-- Core: key/value properties of the program; 'Version' is the schema version DBManager checks
CREATE TABLE IF NOT EXISTS AppInfo (
  Property VARCHAR(50) NOT NULL PRIMARY KEY,
  Value VARCHAR(255) NULL
) DEFAULT CHARSET=utf8mb4
GO
-- Core: the village configuration (ConfigManager); one row
CREATE TABLE IF NOT EXISTS Config (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  City VARCHAR(100) NOT NULL DEFAULT '',
  Bakhsh VARCHAR(100) NOT NULL DEFAULT '',
  Village VARCHAR(100) NOT NULL DEFAULT '',
  Block VARCHAR(100) NOT NULL DEFAULT '',
  `Desc` LONGTEXT NOT NULL,
  AccountNumber VARCHAR(100) NOT NULL DEFAULT '',
  Abonman INT NOT NULL DEFAULT 0,
  Arm LONGBLOB NULL,
  WebSite VARCHAR(255) NULL,
  ContorKharab INT NOT NULL DEFAULT 0,
  FaghedeContor INT NOT NULL DEFAULT 0,
  Round INT NOT NULL DEFAULT 0,
  Duration INT NOT NULL DEFAULT 0,
  Tax DOUBLE NOT NULL DEFAULT 0,
  MaliatBarAbonman BOOLEAN NOT NULL DEFAULT 0,
  MaliatBarParametrha BOOLEAN NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4
GO
-- Core: the SMS panel account (InfoManager)
CREATE TABLE IF NOT EXISTS Info (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserName VARCHAR(100) NOT NULL DEFAULT '',
  Password VARCHAR(100) NOT NULL DEFAULT '',
  Number VARCHAR(50) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4
GO
-- Core: automatic backup settings (BackupSettingManager); one row
CREATE TABLE IF NOT EXISTS BackupSetting (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DefaultPath VARCHAR(1000) NOT NULL,
  BackupOnExit BOOLEAN NOT NULL DEFAULT 0,
  BackupPeriod INT NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4
GO
-- Core: error log (LogException.Write(source, message))
CREATE TABLE IF NOT EXISTS ExceptionLog (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Source VARCHAR(500) NULL,
  Message LONGTEXT NULL,
  Date DATETIME NULL
) DEFAULT CHARSET=utf8mb4
GO
-- Core: operators and their permissions; Password is the MD5 hex of the password
CREATE TABLE IF NOT EXISTS LoginUsers (
  UserId UUID NOT NULL PRIMARY KEY,
  UserName VARCHAR(50) NOT NULL,
  Password VARCHAR(32) NOT NULL,
  FirstName VARCHAR(100) NULL,
  LastName VARCHAR(100) NULL,
  Mobile VARCHAR(50) NULL,
  Email VARCHAR(255) NULL,
  Description LONGTEXT NULL,
  AllowBills BOOLEAN NOT NULL DEFAULT 0,
  AllowWaterPrice BOOLEAN NOT NULL DEFAULT 0,
  AllowSetting BOOLEAN NOT NULL DEFAULT 0,
  AllowSubScriber BOOLEAN NOT NULL DEFAULT 0,
  AllowReporting BOOLEAN NOT NULL DEFAULT 0,
  AllowMessages BOOLEAN NOT NULL DEFAULT 0,
  AllowPayments BOOLEAN NOT NULL DEFAULT 0,
  AllowFirstInfo BOOLEAN NOT NULL DEFAULT 0,
  AllowHesabEbtedayeDore BOOLEAN NOT NULL DEFAULT 0,
  UNIQUE KEY UX_LoginUsers_UserName (UserName)
) DEFAULT CHARSET=utf8mb4
GO
-- Core: the single program password (SP_Caller: UpdateLogin, CheckLoginPass, Get_LoginPass)
CREATE TABLE IF NOT EXISTS LoginPass (
  Id INT NOT NULL PRIMARY KEY,
  Pass VARCHAR(100) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4
GO
-- Core: client/licence records (ClientManager); HId, CIdH, Exp, ExpC and MJ hold ciphertext
CREATE TABLE IF NOT EXISTS Clients (
  Id INT NOT NULL PRIMARY KEY,
  CId VARCHAR(50) NOT NULL,
  HId VARCHAR(255) NULL,
  CIdH VARCHAR(255) NOT NULL,
  Exp VARCHAR(255) NOT NULL,
  ExpC VARCHAR(255) NOT NULL,
  Name VARCHAR(255) NULL,
  MJ VARCHAR(255) NOT NULL,
  KEY IX_Clients_CId (CId)
) DEFAULT CHARSET=utf8mb4
GO
-- Core: bank accounts (AccountIdManagment); TaxSlipPaymentDoc.AccountId refers to Id
CREATE TABLE IF NOT EXISTS BankAccount (
  Id VARCHAR(50) NOT NULL PRIMARY KEY,
  BankName VARCHAR(100) NOT NULL,
  AccountNumber VARCHAR(100) NOT NULL
) DEFAULT CHARSET=utf8mb4
GO
-- Core: the chosen theme of the program (SmsManager.GetTheme/AddTheme/UpdateTheme)
CREATE TABLE IF NOT EXISTS Theme (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ThemeName VARCHAR(100) NOT NULL
) DEFAULT CHARSET=utf8mb4
GO
-- Core: icons kept in the database (SmsManager.GetImageIcon)
CREATE TABLE IF NOT EXISTS ImageIcon (
  ID INT NOT NULL PRIMARY KEY,
  Image LONGBLOB NOT NULL
) DEFAULT CHARSET=utf8mb4
GO
-- ==== end core ====
-- ==== accounting ====
-- Accounting (Hesabdari). Ids are text (the managers read them with Field<string>("Id")); dates are
-- Persian yyyy/mm/dd text compared as strings; amounts are whole numbers.
-- Accounting (fiscal) years: Form1.CurrentYear is the active one.
CREATE TABLE IF NOT EXISTS AccountingYears (
  Year VARCHAR(10) NOT NULL PRIMARY KEY,
  Description VARCHAR(500) NOT NULL DEFAULT '',
  IsActive BOOLEAN NOT NULL DEFAULT 0,
  IsClosed BOOLEAN NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4
GO
-- Main categories (معین); Nature 0 = expense (هزینه), 1 = income (درآمد)
CREATE TABLE IF NOT EXISTS Acc_MainCategory (
  Id VARCHAR(50) NOT NULL PRIMARY KEY,
  Name VARCHAR(200) NOT NULL,
  Nature INT NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4
GO
-- Sub-categories (تفضیلی), codes unique over all sub-categories
CREATE TABLE IF NOT EXISTS Acc_SubCategory (
  Id VARCHAR(50) NOT NULL PRIMARY KEY,
  AccMainCategoryId VARCHAR(50) NOT NULL,
  Name VARCHAR(200) NOT NULL,
  CONSTRAINT FK_Acc_SubCategory_Main FOREIGN KEY (AccMainCategoryId) REFERENCES Acc_MainCategory (Id)
) DEFAULT CHARSET=utf8mb4
GO
-- Banks (seed data)
CREATE TABLE IF NOT EXISTS Acc_Bank (
  Id VARCHAR(50) NOT NULL PRIMARY KEY,
  Name VARCHAR(100) NOT NULL
) DEFAULT CHARSET=utf8mb4
GO
-- Money accounts (bank or cash)
CREATE TABLE IF NOT EXISTS Acc_Accounts (
  Id VARCHAR(50) NOT NULL PRIMARY KEY,
  AccBankId VARCHAR(50) NULL,
  Name VARCHAR(200) NOT NULL,
  AccountNumber VARCHAR(50) NULL,
  Description VARCHAR(500) NULL,
  `Default` BOOLEAN NOT NULL DEFAULT 0,
  CONSTRAINT FK_Acc_Accounts_Bank FOREIGN KEY (AccBankId) REFERENCES Acc_Bank (Id)
) DEFAULT CHARSET=utf8mb4
GO
-- Opening balance of an account (its Id) in a year
CREATE TABLE IF NOT EXISTS Acc_InitialAccountAmount (
  Id VARCHAR(50) NOT NULL PRIMARY KEY,
  AccountID VARCHAR(50) NOT NULL,
  InitialAmount BIGINT NOT NULL DEFAULT 0,
  Year INT NOT NULL,
  UNIQUE KEY UX_Acc_InitialAccountAmount (AccountID, Year),
  CONSTRAINT FK_Acc_InitialAccountAmount_Account FOREIGN KEY (AccountID) REFERENCES Acc_Accounts (Id)
) DEFAULT CHARSET=utf8mb4
GO
-- Income documents (سند درآمد)
CREATE TABLE IF NOT EXISTS Acc_IncomeDocument (
  Id VARCHAR(50) NOT NULL PRIMARY KEY,
  Amount BIGINT NOT NULL,
  AccMainCatId VARCHAR(50) NOT NULL,
  AccSubCatId VARCHAR(50) NULL,
  AccountingCode VARCHAR(50) NULL,
  AccAccountId VARCHAR(50) NOT NULL,
  Date VARCHAR(20) NOT NULL,
  CurrentDate VARCHAR(50) NULL,
  Description VARCHAR(1000) NULL,
  Year INT NOT NULL,
  KEY IX_Acc_IncomeDocument_Date (Date),
  CONSTRAINT FK_Acc_IncomeDocument_Main FOREIGN KEY (AccMainCatId) REFERENCES Acc_MainCategory (Id),
  CONSTRAINT FK_Acc_IncomeDocument_Sub FOREIGN KEY (AccSubCatId) REFERENCES Acc_SubCategory (Id),
  CONSTRAINT FK_Acc_IncomeDocument_Account FOREIGN KEY (AccAccountId) REFERENCES Acc_Accounts (Id)
) DEFAULT CHARSET=utf8mb4
GO
-- Expense documents (سند هزینه)
CREATE TABLE IF NOT EXISTS Acc_ExpenseDocument (
  Id VARCHAR(50) NOT NULL PRIMARY KEY,
  Amount BIGINT NOT NULL,
  AccMainCatId VARCHAR(50) NOT NULL,
  AccSubCatId VARCHAR(50) NULL,
  AccountingCode VARCHAR(50) NULL,
  AccAccountId VARCHAR(50) NOT NULL,
  Date VARCHAR(20) NOT NULL,
  CurrentDate VARCHAR(50) NULL,
  Description VARCHAR(1000) NULL,
  Year INT NOT NULL,
  KEY IX_Acc_ExpenseDocument_Date (Date),
  CONSTRAINT FK_Acc_ExpenseDocument_Main FOREIGN KEY (AccMainCatId) REFERENCES Acc_MainCategory (Id),
  CONSTRAINT FK_Acc_ExpenseDocument_Sub FOREIGN KEY (AccSubCatId) REFERENCES Acc_SubCategory (Id),
  CONSTRAINT FK_Acc_ExpenseDocument_Account FOREIGN KEY (AccAccountId) REFERENCES Acc_Accounts (Id)
) DEFAULT CHARSET=utf8mb4
GO
-- Money transfers between two accounts (انتقال وجه)
CREATE TABLE IF NOT EXISTS Acc_MoneyTransfer (
  Id VARCHAR(50) NOT NULL PRIMARY KEY,
  OriginId VARCHAR(50) NOT NULL,
  DestinationId VARCHAR(50) NOT NULL,
  Amount BIGINT NOT NULL,
  Date VARCHAR(20) NOT NULL,
  Description VARCHAR(1000) NULL,
  Year INT NOT NULL,
  CONSTRAINT FK_Acc_MoneyTransfer_Origin FOREIGN KEY (OriginId) REFERENCES Acc_Accounts (Id),
  CONSTRAINT FK_Acc_MoneyTransfer_Destination FOREIGN KEY (DestinationId) REFERENCES Acc_Accounts (Id)
) DEFAULT CHARSET=utf8mb4
GO
-- Persons, the other party of cheques
CREATE TABLE IF NOT EXISTS Acc_Persons (
  Id VARCHAR(50) NOT NULL PRIMARY KEY,
  Name VARCHAR(100) NULL,
  Family VARCHAR(100) NULL,
  OrganizationName VARCHAR(200) NULL,
  S_M VARCHAR(50) NULL,
  Mobile VARCHAR(50) NULL,
  Phone VARCHAR(50) NULL,
  Address VARCHAR(500) NULL,
  Description VARCHAR(1000) NULL
) DEFAULT CHARSET=utf8mb4
GO
-- Issued cheques; Status 1 Return, 2 Passed, 3 GiveBack, 4 Leep, 5 General
CREATE TABLE IF NOT EXISTS Acc_PaymentCheque (
  Id VARCHAR(50) NOT NULL PRIMARY KEY,
  Amount BIGINT NOT NULL,
  AccAccountId VARCHAR(50) NOT NULL,
  AccPersonId VARCHAR(50) NOT NULL,
  ReceivedDate VARCHAR(20) NULL,
  DueDate VARCHAR(20) NULL,
  SerialCheque VARCHAR(50) NULL,
  Reminder BOOLEAN NOT NULL DEFAULT 0,
  Status INT NOT NULL,
  Description VARCHAR(1000) NULL,
  NoteID INT NULL,
  ExpenseDocumentID VARCHAR(50) NULL,
  ExpenseDocumentDate VARCHAR(20) NULL,
  CONSTRAINT FK_Acc_PaymentCheque_Account FOREIGN KEY (AccAccountId) REFERENCES Acc_Accounts (Id),
  CONSTRAINT FK_Acc_PaymentCheque_Person FOREIGN KEY (AccPersonId) REFERENCES Acc_Persons (Id)
) DEFAULT CHARSET=utf8mb4
GO
-- Received cheques; AccAccountId is the account the cheque goes to
CREATE TABLE IF NOT EXISTS Acc_ReceivedCheque (
  Id VARCHAR(50) NOT NULL PRIMARY KEY,
  Amount BIGINT NOT NULL,
  AccAccountId VARCHAR(50) NULL,
  AccPersonId VARCHAR(50) NOT NULL,
  ReceivedDate VARCHAR(20) NULL,
  DueDate VARCHAR(20) NULL,
  SerialCheque VARCHAR(50) NULL,
  Reminder BOOLEAN NOT NULL DEFAULT 0,
  Status INT NOT NULL,
  Description VARCHAR(1000) NULL,
  NoteID INT NULL,
  IncomeDocumentID VARCHAR(50) NULL,
  IncomeDocumentDate VARCHAR(20) NULL,
  CONSTRAINT FK_Acc_ReceivedCheque_Account FOREIGN KEY (AccAccountId) REFERENCES Acc_Accounts (Id),
  CONSTRAINT FK_Acc_ReceivedCheque_Person FOREIGN KEY (AccPersonId) REFERENCES Acc_Persons (Id)
) DEFAULT CHARSET=utf8mb4
GO
-- ==== end accounting ====
-- ==== billing ====
-- Billing: household heads (persons) imported from Excel (Import_ExcelToTable.UserManager); S_M = national code
CREATE TABLE IF NOT EXISTS Persons (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  S_M VARCHAR(20) NOT NULL,
  FirstName VARCHAR(100) NOT NULL DEFAULT '',
  LastName VARCHAR(100) NOT NULL DEFAULT '',
  S_S VARCHAR(20) NOT NULL DEFAULT '',
  Phone VARCHAR(50) NOT NULL DEFAULT '',
  Mobile VARCHAR(50) NOT NULL DEFAULT '',
  Address VARCHAR(500) NOT NULL DEFAULT '',
  BirthDate VARCHAR(20) NOT NULL DEFAULT '',
  Gender BOOLEAN NOT NULL DEFAULT 1,
  Jensiat VARCHAR(50) NOT NULL DEFAULT '',
  EAdress VARCHAR(200) NOT NULL DEFAULT '',
  Dehestan VARCHAR(100) NOT NULL DEFAULT '',
  Ecklas VARCHAR(100) NOT NULL DEFAULT '',
  TaarikhTavalod VARCHAR(20) NOT NULL DEFAULT '',
  Description VARCHAR(500) NOT NULL DEFAULT '',
  IsHoghoghi BOOLEAN NOT NULL DEFAULT 0,
  OrganName VARCHAR(200) NOT NULL DEFAULT '',
  CodeMelisazman VARCHAR(50) NOT NULL DEFAULT '',
  ShenaseEghtesadi VARCHAR(50) NOT NULL DEFAULT '',
  UNIQUE KEY UX_Persons_S_M (S_M)
) DEFAULT CHARSET=utf8mb4
GO
-- Billing: subscriptions (ParticipationManager). CInstallDate "....................." (21 dots) = not set.
CREATE TABLE IF NOT EXISTS Participation (
  ParticipationNum INT NOT NULL PRIMARY KEY,
  DocumentNum BIGINT NOT NULL DEFAULT 0,
  S_M VARCHAR(20) NOT NULL,
  FamilyCount INT NOT NULL DEFAULT 0,
  UnitCount INT NOT NULL DEFAULT 0,
  City VARCHAR(100) NOT NULL DEFAULT '',
  Section VARCHAR(100) NOT NULL DEFAULT '',
  Village VARCHAR(100) NOT NULL DEFAULT '',
  Block VARCHAR(50) NOT NULL DEFAULT '',
  PostalCode VARCHAR(20) NOT NULL DEFAULT '',
  Pelak VARCHAR(50) NOT NULL DEFAULT '',
  Address VARCHAR(500) NOT NULL DEFAULT '',
  CSerial VARCHAR(50) NOT NULL DEFAULT '',
  CInstallDate VARCHAR(50) NOT NULL DEFAULT '.....................',
  GhotrEnsheab VARCHAR(50) NOT NULL DEFAULT '',
  UseType INT NOT NULL,
  `Group` INT NOT NULL,
  Description VARCHAR(500) NOT NULL DEFAULT '',
  IsWorking INT NOT NULL DEFAULT 1,
  Credit BIGINT NOT NULL DEFAULT 0,
  ContorCountLength INT NOT NULL DEFAULT 4,
  IsActive BOOLEAN NOT NULL DEFAULT 1,
  KEY IX_Participation_S_M (S_M),
  KEY IX_Participation_Block (Block),
  KEY IX_Participation_Group (`Group`)
) DEFAULT CHARSET=utf8mb4
GO
-- Billing: bills, one per subscription, year, period and charge type (BillManager)
CREATE TABLE IF NOT EXISTS Bill (
  BillCode BIGINT NOT NULL PRIMARY KEY,
  ParticipationNum INT NOT NULL,
  TaxDefinitionCode VARCHAR(20) NOT NULL,
  BillSerial VARCHAR(50) NOT NULL DEFAULT '',
  Year VARCHAR(4) NOT NULL,
  Period INT NOT NULL,
  TotalAmount BIGINT NOT NULL DEFAULT 0,
  PreReadDate VARCHAR(20) NOT NULL DEFAULT '',
  NowReadDate VARCHAR(20) NOT NULL DEFAULT '',
  PreNum INT NOT NULL DEFAULT 0,
  NowNum INT NOT NULL DEFAULT 0,
  Abonman INT NOT NULL DEFAULT 0,
  Bedehkari BIGINT NOT NULL DEFAULT 0,
  Bestankari BIGINT NOT NULL DEFAULT 0,
  Tax INT NOT NULL DEFAULT 0,
  BillDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  ExpirationDate VARCHAR(20) NOT NULL DEFAULT '',
  IsPaid BOOLEAN NOT NULL DEFAULT 0,
  PayDate VARCHAR(20) NULL,
  Description VARCHAR(500) NOT NULL DEFAULT '',
  BarCode LONGBLOB NULL,
  FunctionAmount BIGINT NOT NULL DEFAULT 0,
  FeeAmount BIGINT NOT NULL DEFAULT 0,
  IsWorking INT NOT NULL DEFAULT 1,
  DepositID VARCHAR(50) NULL,
  KEY IX_Bill_Participation (ParticipationNum, Year, Period, TaxDefinitionCode),
  KEY IX_Bill_YearPeriod (Year, Period),
  KEY IX_Bill_Serial (BillSerial)
) DEFAULT CHARSET=utf8mb4
GO
-- Billing: the extra items of a bill, up to six name/amount pairs (BillsVariableManager)
CREATE TABLE IF NOT EXISTS BillsVariable (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  BillCode BIGINT NOT NULL,
  P1 VARCHAR(100) NULL,
  V1 INT NOT NULL DEFAULT 0,
  P2 VARCHAR(100) NULL,
  V2 INT NOT NULL DEFAULT 0,
  P3 VARCHAR(100) NULL,
  V3 INT NOT NULL DEFAULT 0,
  P4 VARCHAR(100) NULL,
  V4 INT NOT NULL DEFAULT 0,
  P5 VARCHAR(100) NULL,
  V5 INT NOT NULL DEFAULT 0,
  P6 VARCHAR(100) NULL,
  V6 INT NOT NULL DEFAULT 0,
  KEY IX_BillsVariable_BillCode (BillCode)
) DEFAULT CHARSET=utf8mb4
GO
-- Billing: tariff bands of each charge type (AbBahaManager); bands share their boundaries, the first starts at 0
CREATE TABLE IF NOT EXISTS AbBaha (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Min` INT NOT NULL,
  `Max` INT NOT NULL,
  Price BIGINT NOT NULL,
  TaxDefinitionCode VARCHAR(20) NOT NULL,
  KEY IX_AbBaha_Code (TaxDefinitionCode, `Min`)
) DEFAULT CHARSET=utf8mb4
GO
-- Billing: the catalogue of extra bill items (CustomeFieldManager)
CREATE TABLE IF NOT EXISTS CustomeField (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  FieldName VARCHAR(100) NOT NULL,
  FieldAmount INT NOT NULL DEFAULT 0,
  KEY IX_CustomeField_Name (FieldName)
) DEFAULT CHARSET=utf8mb4
GO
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

-- ==== core ====
-- WaterBillingFullDB_StoreProc: every procedure the program calls, one region per part.
-- It runs again after UpdateQuery_RemoveStoreProc at each upgrade, on a fresh session, hence the USE.
-- A parameter the C# sends as @Name is p_Name here.
USE WaterBillingV2
GO
-- ---- Core: application properties (AppInfoManager) ----
CREATE PROCEDURE UpdateAppInfo(IN p_Property VARCHAR(50), IN p_Value VARCHAR(255))
BEGIN
  INSERT INTO AppInfo (Property, Value) VALUES (p_Property, p_Value)
    ON DUPLICATE KEY UPDATE Value = p_Value;
END
GO
CREATE PROCEDURE GetAppInfo(IN p_Property VARCHAR(50))
BEGIN
  SELECT Property, Value FROM AppInfo WHERE Property = p_Property;
END
GO
-- ---- Core: village configuration (ConfigManager) ----
CREATE PROCEDURE AddCfg(IN p_City VARCHAR(100), IN p_Village VARCHAR(100), IN p_Bakhsh VARCHAR(100),
  IN p_Block VARCHAR(100), IN p_Desc LONGTEXT, IN p_AccountNumber VARCHAR(100), IN p_Abonman INT,
  IN p_Arm LONGBLOB, IN p_WebSite VARCHAR(255), IN p_FaghedeContor INT, IN p_ContorKharab INT,
  IN p_Round INT, IN p_Tax DOUBLE)
BEGIN
  INSERT INTO Config (City, Village, Bakhsh, Block, `Desc`, AccountNumber, Abonman, Arm, WebSite,
    FaghedeContor, ContorKharab, Round, Tax)
  VALUES (p_City, p_Village, p_Bakhsh, p_Block, p_Desc, p_AccountNumber, p_Abonman, p_Arm, p_WebSite,
    p_FaghedeContor, p_ContorKharab, p_Round, p_Tax);
END
GO
CREATE PROCEDURE GetCfg()
BEGIN
  SELECT City, Bakhsh, Village, Block, `Desc`, AccountNumber, Abonman, Arm, WebSite, ContorKharab,
    FaghedeContor, Round, Duration, Tax, MaliatBarAbonman, MaliatBarParametrha
  FROM Config ORDER BY Id;
END
GO
CREATE PROCEDURE EditCfg(IN p_City VARCHAR(100), IN p_Village VARCHAR(100), IN p_Bakhsh VARCHAR(100),
  IN p_Block VARCHAR(100), IN p_Desc LONGTEXT, IN p_AccountNumber VARCHAR(100), IN p_Abonman INT,
  IN p_Arm LONGBLOB, IN p_WebSite VARCHAR(255), IN p_FaghedeContor INT, IN p_ContorKharab INT,
  IN p_Round INT, IN p_Duration INT, IN p_Tax DOUBLE)
BEGIN
  UPDATE Config SET City = p_City, Village = p_Village, Bakhsh = p_Bakhsh, Block = p_Block,
    `Desc` = p_Desc, AccountNumber = p_AccountNumber, Abonman = p_Abonman, Arm = p_Arm,
    WebSite = p_WebSite, FaghedeContor = p_FaghedeContor, ContorKharab = p_ContorKharab,
    Round = p_Round, Duration = p_Duration, Tax = p_Tax;
END
GO
CREATE PROCEDURE UpdateMaliat(IN p_MaliatBarParametrha BOOLEAN, IN p_MaliatBarAbonman BOOLEAN)
BEGIN
  UPDATE Config SET MaliatBarParametrha = p_MaliatBarParametrha, MaliatBarAbonman = p_MaliatBarAbonman;
END
GO
-- ---- Core: SMS panel account (InfoManager) ----
CREATE PROCEDURE GetInfo()
BEGIN
  SELECT UserName AS Username, Password, Number FROM Info ORDER BY Id;
END
GO
CREATE PROCEDURE EditInfo(IN p_UserName VARCHAR(100), IN p_Password VARCHAR(100), IN p_Number VARCHAR(50))
BEGIN
  UPDATE Info SET UserName = p_UserName, Password = p_Password, Number = p_Number;
END
GO
CREATE PROCEDURE AddInfo(IN p_UserName VARCHAR(100), IN p_Password VARCHAR(100), IN p_Number VARCHAR(50))
BEGIN
  INSERT INTO Info (UserName, Password, Number) VALUES (p_UserName, p_Password, p_Number);
END
GO
-- ---- Core: backup settings (BackupSettingManager); saving replaces the one row ----
CREATE PROCEDURE AddBackupSetting(IN p_DefaultPath VARCHAR(1000), IN p_BackupOnExit BOOLEAN, IN p_BackupPeriod INT)
BEGIN
  DELETE FROM BackupSetting;
  INSERT INTO BackupSetting (DefaultPath, BackupOnExit, BackupPeriod) VALUES (p_DefaultPath, p_BackupOnExit, p_BackupPeriod);
END
GO
CREATE PROCEDURE GetBackupSetting()
BEGIN
  SELECT DefaultPath, BackupOnExit, BackupPeriod FROM BackupSetting ORDER BY Id;
END
GO
CREATE PROCEDURE DeleteBackupSetting()
BEGIN
  DELETE FROM BackupSetting;
END
GO
-- ---- Core: error log (LogException) ----
CREATE PROCEDURE AddException(IN p_Source VARCHAR(500), IN p_Message LONGTEXT, IN p_Date DATETIME)
BEGIN
  INSERT INTO ExceptionLog (Source, Message, Date) VALUES (p_Source, p_Message, p_Date);
END
GO
-- ---- Core: operators (LoginUserManager); passwords arrive as MD5 hex except in UpdateLoginPass ----
CREATE PROCEDURE AddLoginUser(IN p_UserName VARCHAR(50), IN p_Password VARCHAR(32), IN p_FirstName VARCHAR(100),
  IN p_LastName VARCHAR(100), IN p_Mobile VARCHAR(50), IN p_Email VARCHAR(255), IN p_Description LONGTEXT,
  IN p_AllowBills BOOLEAN, IN p_AllowWaterPrice BOOLEAN, IN p_AllowSetting BOOLEAN, IN p_AllowSubScriber BOOLEAN,
  IN p_AllowReporting BOOLEAN, IN p_AllowMessages BOOLEAN, IN p_AllowPayments BOOLEAN, IN p_AllowFirstInfo BOOLEAN,
  IN p_AllowHesabEbtedayeDore BOOLEAN)
BEGIN
  INSERT INTO LoginUsers (UserId, UserName, Password, FirstName, LastName, Mobile, Email, Description,
    AllowBills, AllowWaterPrice, AllowSetting, AllowSubScriber, AllowReporting, AllowMessages, AllowPayments,
    AllowFirstInfo, AllowHesabEbtedayeDore)
  VALUES (UUID(), p_UserName, p_Password, p_FirstName, p_LastName, p_Mobile, p_Email, p_Description,
    p_AllowBills, p_AllowWaterPrice, p_AllowSetting, p_AllowSubScriber, p_AllowReporting, p_AllowMessages,
    p_AllowPayments, p_AllowFirstInfo, p_AllowHesabEbtedayeDore);
END
GO
-- A row comes back only when the operator has the opening-balance permission
CREATE PROCEDURE AllowHesabEbtedayeDore(IN p_UserName VARCHAR(50))
BEGIN
  SELECT UserId FROM LoginUsers WHERE UserName = p_UserName AND AllowHesabEbtedayeDore = 1;
END
GO
CREATE PROCEDURE ValidateLoginUser(IN p_UserName VARCHAR(50), IN p_Password VARCHAR(32))
BEGIN
  SELECT UserId FROM LoginUsers WHERE UserName = p_UserName AND Password = p_Password;
END
GO
-- LoginUserManager.UpdateLoginPass sends the new password as typed; it is stored as its MD5 hex
-- (of the UTF-8 bytes, as Security.GetMD5 makes it), so that ValidateLoginUser accepts it
CREATE PROCEDURE UpdateLoginPass(IN p_UserName VARCHAR(50), IN p_Password VARCHAR(255))
BEGIN
  UPDATE LoginUsers SET Password = MD5(p_Password) WHERE UserName = p_UserName;
END
GO
-- Resets an operator's password to the user name
CREATE PROCEDURE RefreshLoginPass(IN p_UserName VARCHAR(50))
BEGIN
  UPDATE LoginUsers SET Password = MD5(UserName) WHERE UserName = p_UserName;
END
GO
CREATE PROCEDURE DeleteLoginUser(IN p_UserId UUID)
BEGIN
  DELETE FROM LoginUsers WHERE UserId = p_UserId;
END
GO
CREATE PROCEDURE EditLoginUser(IN p_UserId UUID, IN p_UserName VARCHAR(50), IN p_FirstName VARCHAR(100),
  IN p_LastName VARCHAR(100), IN p_Mobile VARCHAR(50), IN p_Email VARCHAR(255), IN p_Description LONGTEXT,
  IN p_AllowBills BOOLEAN, IN p_AllowWaterPrice BOOLEAN, IN p_AllowSetting BOOLEAN, IN p_AllowSubScriber BOOLEAN,
  IN p_AllowReporting BOOLEAN, IN p_AllowMessages BOOLEAN, IN p_AllowPayments BOOLEAN, IN p_AllowFirstInfo BOOLEAN,
  IN p_AllowHesabEbtedayeDore BOOLEAN)
BEGIN
  UPDATE LoginUsers SET UserName = p_UserName, FirstName = p_FirstName, LastName = p_LastName, Mobile = p_Mobile,
    Email = p_Email, Description = p_Description, AllowBills = p_AllowBills, AllowWaterPrice = p_AllowWaterPrice,
    AllowSetting = p_AllowSetting, AllowSubScriber = p_AllowSubScriber, AllowReporting = p_AllowReporting,
    AllowMessages = p_AllowMessages, AllowPayments = p_AllowPayments, AllowFirstInfo = p_AllowFirstInfo,
    AllowHesabEbtedayeDore = p_AllowHesabEbtedayeDore
  WHERE UserId = p_UserId;
END
GO
CREATE PROCEDURE GetLoginUser(IN p_UserId UUID)
BEGIN
  SELECT UserId, UserName, Password, FirstName, LastName, Mobile, Email, Description, AllowBills, AllowWaterPrice,
    AllowSetting, AllowSubScriber, AllowReporting, AllowMessages, AllowPayments, AllowFirstInfo, AllowHesabEbtedayeDore
  FROM LoginUsers WHERE UserId = p_UserId;
END
GO
CREATE PROCEDURE GetLoginUserWithUserName(IN p_UserName VARCHAR(50))
BEGIN
  SELECT UserId, UserName, Password, FirstName, LastName, Mobile, Email, Description, AllowBills, AllowWaterPrice,
    AllowSetting, AllowSubScriber, AllowReporting, AllowMessages, AllowPayments, AllowFirstInfo, AllowHesabEbtedayeDore
  FROM LoginUsers WHERE UserName = p_UserName;
END
GO
-- The operators with their permissions, for the operators grid
CREATE PROCEDURE GetLoginUsers()
BEGIN
  SELECT UserId, UserName, FirstName, LastName, Mobile, Email, Description, AllowBills, AllowWaterPrice,
    AllowSetting, AllowSubScriber, AllowReporting, AllowMessages, AllowPayments, AllowFirstInfo, AllowHesabEbtedayeDore
  FROM LoginUsers ORDER BY UserName;
END
GO
-- The operators without their permissions, for a short list
CREATE PROCEDURE GetLoginUsersESS()
BEGIN
  SELECT UserId, UserName, FirstName, LastName, Mobile, Email, Description
  FROM LoginUsers ORDER BY UserName;
END
GO
-- ---- Core: the program password (SP_Caller); kept as typed, compared exactly ----
CREATE PROCEDURE UpdateLogin(IN p_Pass VARCHAR(100))
BEGIN
  INSERT INTO LoginPass (Id, Pass) VALUES (1, p_Pass) ON DUPLICATE KEY UPDATE Pass = p_Pass;
END
GO
CREATE PROCEDURE CheckLoginPass(IN p_Pass VARCHAR(100))
BEGIN
  SELECT Id FROM LoginPass WHERE Pass = BINARY p_Pass;
END
GO
CREATE PROCEDURE Get_LoginPass()
BEGIN
  SELECT Id, Pass FROM LoginPass ORDER BY Id;
END
GO
-- ---- Core: client/licence records (ClientManager); the encrypted values are stored as sent ----
CREATE PROCEDURE AddClient(IN p_Id INT, IN p_CId VARCHAR(50), IN p_HId VARCHAR(255), IN p_CIdH VARCHAR(255),
  IN p_Exp VARCHAR(255), IN p_ExpC VARCHAR(255), IN p_Name VARCHAR(255), IN p_MJ VARCHAR(255))
BEGIN
  INSERT INTO Clients (Id, CId, HId, CIdH, Exp, ExpC, Name, MJ)
  VALUES (p_Id, p_CId, p_HId, p_CIdH, p_Exp, p_ExpC, p_Name, p_MJ);
END
GO
CREATE PROCEDURE UpdateClientHId(IN p_Id INT, IN p_HId VARCHAR(255))
BEGIN
  UPDATE Clients SET HId = p_HId WHERE Id = p_Id;
END
GO
CREATE PROCEDURE GetClients()
BEGIN
  SELECT Id, CId, HId, CIdH, Exp, ExpC, Name, MJ FROM Clients ORDER BY Id;
END
GO
CREATE PROCEDURE GetClient(IN p_Id INT)
BEGIN
  SELECT Id, CId, HId, CIdH, Exp, ExpC, Name, MJ FROM Clients WHERE Id = p_Id;
END
GO
CREATE PROCEDURE GetClientWithCId(IN p_CId VARCHAR(50))
BEGIN
  SELECT Id, CId, HId, CIdH, Exp, ExpC, Name, MJ FROM Clients WHERE CId = p_CId ORDER BY Id;
END
GO
CREATE PROCEDURE RemoveClient(IN p_Id INT)
BEGIN
  DELETE FROM Clients WHERE Id = p_Id;
END
GO
CREATE PROCEDURE RemoveClients()
BEGIN
  DELETE FROM Clients;
END
GO
-- ---- Core: bank accounts (AccountIdManagment) ----
-- A taken Id is refused with SQL Server's number for a key violation (2627), which the caller checks
CREATE PROCEDURE AddBankAccount(IN p_Id VARCHAR(50), IN p_BankName VARCHAR(100), IN p_AccountNumber VARCHAR(100))
BEGIN
  DECLARE EXIT HANDLER FOR 1062
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 2627, MESSAGE_TEXT = 'Violation of PRIMARY KEY constraint: the bank account Id exists.';
  INSERT INTO BankAccount (Id, BankName, AccountNumber) VALUES (p_Id, p_BankName, p_AccountNumber);
END
GO
CREATE PROCEDURE UpdateBankAccount(IN p_Id VARCHAR(50), IN p_BankName VARCHAR(100), IN p_AccountNumber VARCHAR(100))
BEGIN
  UPDATE BankAccount SET BankName = p_BankName, AccountNumber = p_AccountNumber WHERE Id = p_Id;
END
GO
-- An account that a tax payment slip uses is refused with SQL Server's number for a reference conflict (547)
CREATE PROCEDURE DeleteBankAccount(IN p_Id VARCHAR(50))
BEGIN
  IF EXISTS (SELECT 1 FROM TaxSlipPaymentDoc WHERE AccountId = p_Id) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The DELETE statement conflicted with the REFERENCE constraint: TaxSlipPaymentDoc.AccountId.';
  END IF;
  DELETE FROM BankAccount WHERE Id = p_Id;
END
GO
CREATE PROCEDURE GetAccountId()
BEGIN
  SELECT Id, BankName, AccountNumber FROM BankAccount ORDER BY Id;
END
GO
CREATE PROCEDURE GetBankAccount(IN p_Id VARCHAR(50))
BEGIN
  SELECT Id, BankName, AccountNumber FROM BankAccount WHERE Id = p_Id;
END
GO
-- ---- Core: server version (BackUpRestore.GetSqlServerVersion) ----
CREATE PROCEDURE GetSqlServerVersion()
BEGIN
  SELECT CONCAT('MariaDB ', VERSION()) AS SQLServerVersion;
END
GO
-- ---- Core: theme and icons (SmsManager) ----
CREATE PROCEDURE AddTheme(IN p_ThemeName VARCHAR(100))
BEGIN
  INSERT INTO Theme (ThemeName) VALUES (p_ThemeName);
END
GO
CREATE PROCEDURE UpadteTheme(IN p_ThemeName VARCHAR(100))
BEGIN
  UPDATE Theme SET ThemeName = p_ThemeName;
END
GO
CREATE PROCEDURE GetTheme()
BEGIN
  SELECT ThemeName FROM Theme ORDER BY Id;
END
GO
CREATE PROCEDURE GetImageIcon(IN p_ID INT)
BEGIN
  SELECT Image FROM ImageIcon WHERE ID = p_ID;
END
GO
-- ==== end core ====
-- ==== accounting ====
-- ---- Accounting years (AccountingYearManager) ----
CREATE OR REPLACE PROCEDURE AddAccountingYear(IN p_Year VARCHAR(10), IN p_Description VARCHAR(500))
BEGIN
  INSERT INTO AccountingYears (Year, Description, IsActive, IsClosed) VALUES (p_Year, COALESCE(p_Description, ''), 0, 0);
END
GO
CREATE OR REPLACE PROCEDURE GetAccountingYears()
BEGIN
  SELECT Year, Description, IsActive, IsClosed FROM AccountingYears ORDER BY Year;
END
GO
CREATE OR REPLACE PROCEDURE GetActiveAccountingYears()
BEGIN
  SELECT Year, Description, IsActive, IsClosed FROM AccountingYears WHERE IsActive = 1 ORDER BY Year DESC;
END
GO
CREATE OR REPLACE PROCEDURE GetOpenAccountingYears()
BEGIN
  SELECT Year, Description, IsActive, IsClosed FROM AccountingYears WHERE IsClosed = 0 ORDER BY Year;
END
GO
CREATE OR REPLACE PROCEDURE GetAccountingYear(IN p_Year VARCHAR(10))
BEGIN
  SELECT Year, Description, IsActive, IsClosed FROM AccountingYears WHERE Year = p_Year;
END
GO
CREATE OR REPLACE PROCEDURE EditAccountingYear(IN p_Year VARCHAR(10), IN p_Description VARCHAR(500))
BEGIN
  UPDATE AccountingYears SET Description = COALESCE(p_Description, '') WHERE Year = p_Year;
END
GO
CREATE OR REPLACE PROCEDURE RemoveAccountingYear(IN p_Year VARCHAR(10))
BEGIN
  DELETE FROM AccountingYears WHERE Year = p_Year;
END
GO
CREATE OR REPLACE PROCEDURE UpdateActiveState(IN p_Year VARCHAR(10), IN p_IsActive BOOLEAN)
BEGIN
  UPDATE AccountingYears SET IsActive = p_IsActive WHERE Year = p_Year;
END
GO
CREATE OR REPLACE PROCEDURE UpdateCloseState(IN p_Year VARCHAR(10), IN p_IsClosed BOOLEAN)
BEGIN
  UPDATE AccountingYears SET IsClosed = p_IsClosed WHERE Year = p_Year;
END
GO
-- ---- Main categories (Acc_MainCategoryManager); Id, Name, Nature first and in this order ----
CREATE OR REPLACE PROCEDURE SelectAllAcc_MainCategory()
BEGIN
  SELECT Id, Name, Nature FROM Acc_MainCategory ORDER BY Id;
END
GO
CREATE OR REPLACE PROCEDURE SelectAcc_MainCategorys(IN p_Id VARCHAR(50))
BEGIN
  SELECT Id, Name, Nature FROM Acc_MainCategory WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE InsertAcc_MainCategorys(IN p_Id VARCHAR(50), IN p_Name VARCHAR(200), IN p_Nature INT)
BEGIN
  INSERT INTO Acc_MainCategory (Id, Name, Nature) VALUES (p_Id, p_Name, p_Nature);
END
GO
-- @Nature is left out by the two-argument overload: the nature is kept then.
CREATE OR REPLACE PROCEDURE UpdateAcc_MainCategorys(IN p_Id VARCHAR(50), IN p_Name VARCHAR(200), IN p_Nature INT)
BEGIN
  UPDATE Acc_MainCategory SET Name = p_Name, Nature = COALESCE(p_Nature, Nature) WHERE Id = p_Id;
END
GO
-- A category still used by sub-categories or documents is refused with error 547, which the caller checks.
CREATE OR REPLACE PROCEDURE DeleteAcc_MainCategorys(IN p_Id VARCHAR(50))
BEGIN
  DECLARE EXIT HANDLER FOR 1451
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The DELETE statement conflicted with the REFERENCE constraint (Acc_MainCategory).';
  DELETE FROM Acc_MainCategory WHERE Id = p_Id;
END
GO
-- ---- Sub-categories (Acc_SubCategoryManager); Id, Name first and in this order ----
CREATE OR REPLACE PROCEDURE SelectAllAcc_SubCategors(IN p_MainCategoryId VARCHAR(50))
BEGIN
  SELECT Id, Name, AccMainCategoryId FROM Acc_SubCategory WHERE AccMainCategoryId = p_MainCategoryId ORDER BY Id;
END
GO
CREATE OR REPLACE PROCEDURE SelectAcc_SubCategors(IN p_Id VARCHAR(50))
BEGIN
  SELECT Id, Name, AccMainCategoryId FROM Acc_SubCategory WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE SelectAllAcc_SubCategorsJust()
BEGIN
  SELECT Id, Name, AccMainCategoryId FROM Acc_SubCategory ORDER BY Id;
END
GO
-- The sub-category with the largest number after its last '/'.
CREATE OR REPLACE PROCEDURE SelectCountAcc_SubCategors()
BEGIN
  SELECT Id FROM Acc_SubCategory WHERE SUBSTRING_INDEX(Id, '/', -1) REGEXP '^[0-9]{1,9}$'
  ORDER BY CAST(SUBSTRING_INDEX(Id, '/', -1) AS UNSIGNED) DESC LIMIT 1;
END
GO
CREATE OR REPLACE PROCEDURE InsertAcc_SubCategors(IN p_Id VARCHAR(50), IN p_AccMainCategoryId VARCHAR(50), IN p_Name VARCHAR(200))
BEGIN
  INSERT INTO Acc_SubCategory (Id, AccMainCategoryId, Name) VALUES (p_Id, p_AccMainCategoryId, p_Name);
END
GO
-- @AccMainCategoryId is left out by the two-argument overload: the parent is kept then.
CREATE OR REPLACE PROCEDURE UpdateAcc_SubCategors(IN p_Id VARCHAR(50), IN p_Name VARCHAR(200), IN p_AccMainCategoryId VARCHAR(50))
BEGIN
  UPDATE Acc_SubCategory SET Name = p_Name, AccMainCategoryId = COALESCE(p_AccMainCategoryId, AccMainCategoryId) WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE DeleteAcc_SubCategors(IN p_Id VARCHAR(50))
BEGIN
  DECLARE EXIT HANDLER FOR 1451
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The DELETE statement conflicted with the REFERENCE constraint (Acc_SubCategory).';
  DELETE FROM Acc_SubCategory WHERE Id = p_Id;
END
GO
-- ---- Banks and money accounts (Acc_BanksManager, Acc_AccountsManager) ----
CREATE OR REPLACE PROCEDURE SelectAcc_Bank(IN p_Id VARCHAR(50))
BEGIN
  SELECT Id, Name FROM Acc_Bank WHERE Id = p_Id;
END
GO
-- The default account is one: marking an account default clears the flag on the others.
CREATE OR REPLACE PROCEDURE InsertAcc_Accounts(IN p_Id VARCHAR(50), IN p_AccBankId VARCHAR(50), IN p_Name VARCHAR(200),
  IN p_AccountNumber VARCHAR(50), IN p_Description VARCHAR(500), IN p_Default BOOLEAN)
BEGIN
  INSERT INTO Acc_Accounts (Id, AccBankId, Name, AccountNumber, Description, `Default`)
  VALUES (p_Id, NULLIF(p_AccBankId, ''), p_Name, p_AccountNumber, p_Description, COALESCE(p_Default, 0));
  IF p_Default THEN
    UPDATE Acc_Accounts SET `Default` = 0 WHERE Id <> p_Id;
  END IF;
END
GO
-- Column 3 is the account number (Acc_MoneyTransferManager.GetAccountBalance reads it by position).
CREATE OR REPLACE PROCEDURE SelectAcc_Accounts(IN p_Id VARCHAR(50))
BEGIN
  SELECT a.Id, a.AccBankId, a.Name, a.AccountNumber, a.Description, a.`Default`, b.Name AS BankName
  FROM Acc_Accounts a LEFT JOIN Acc_Bank b ON b.Id = a.AccBankId WHERE a.Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE UpdateAcc_Accounts(IN p_Id VARCHAR(50), IN p_AccBankId VARCHAR(50), IN p_Name VARCHAR(200),
  IN p_AccountNumber VARCHAR(50), IN p_Description VARCHAR(500))
BEGIN
  UPDATE Acc_Accounts SET AccBankId = NULLIF(p_AccBankId, ''), Name = p_Name, AccountNumber = p_AccountNumber, Description = p_Description
  WHERE Id = p_Id;
END
GO
-- How many documents, cheques, transfers and opening balances use the account.
CREATE OR REPLACE PROCEDURE CountAllInUseAcc_Accounts(IN p_Id VARCHAR(50))
BEGIN
  DECLARE v_Count INT;
  SET v_Count = (SELECT COUNT(*) FROM Acc_IncomeDocument WHERE AccAccountId = p_Id)
              + (SELECT COUNT(*) FROM Acc_ExpenseDocument WHERE AccAccountId = p_Id)
              + (SELECT COUNT(*) FROM Acc_PaymentCheque WHERE AccAccountId = p_Id)
              + (SELECT COUNT(*) FROM Acc_ReceivedCheque WHERE AccAccountId = p_Id)
              + (SELECT COUNT(*) FROM Acc_MoneyTransfer WHERE OriginId = p_Id OR DestinationId = p_Id)
              + (SELECT COUNT(*) FROM Acc_InitialAccountAmount WHERE AccountID = p_Id);
  SELECT v_Count AS `count`;
END
GO
-- A used account is refused by its references (the caller shows its message on any error).
CREATE OR REPLACE PROCEDURE DeleteAcc_Accounts(IN p_Id VARCHAR(50))
BEGIN
  DELETE FROM Acc_Accounts WHERE Id = p_Id;
END
GO
-- Accounts with their opening balance in the year (NULL when none is set).
CREATE OR REPLACE PROCEDURE SelectAllAcc_Accounts(IN p_Year INT)
BEGIN
  SELECT a.Id, a.AccBankId, a.Name, a.AccountNumber, a.Description, a.`Default`, b.Name AS BankName, i.InitialAmount
  FROM Acc_Accounts a LEFT JOIN Acc_Bank b ON b.Id = a.AccBankId
  LEFT JOIN Acc_InitialAccountAmount i ON i.AccountID = a.Id AND i.Year = p_Year
  ORDER BY CAST(a.Id AS UNSIGNED), a.Id;
END
GO
CREATE OR REPLACE PROCEDURE SelectAllAcc_Accounts2()
BEGIN
  SELECT a.Id, a.AccBankId, a.Name, a.AccountNumber, a.Description, a.`Default`, b.Name AS BankName
  FROM Acc_Accounts a LEFT JOIN Acc_Bank b ON b.Id = a.AccBankId
  ORDER BY CAST(a.Id AS UNSIGNED), a.Id;
END
GO
CREATE OR REPLACE PROCEDURE CountAllAcc_Accounts()
BEGIN
  SELECT Id FROM Acc_Accounts WHERE Id REGEXP '^[0-9]{1,9}$' ORDER BY CAST(Id AS UNSIGNED) DESC LIMIT 1;
END
GO
CREATE OR REPLACE PROCEDURE UpdateAcc_AccountsSetDefualt(IN p_Id VARCHAR(50), IN p_Default BOOLEAN)
BEGIN
  IF p_Default THEN
    UPDATE Acc_Accounts SET `Default` = 0 WHERE Id <> p_Id;
  END IF;
  UPDATE Acc_Accounts SET `Default` = COALESCE(p_Default, 0) WHERE Id = p_Id;
END
GO
-- Balance of an account in a year: opening balance + incomes - expenses + transfers in - transfers out.
CREATE OR REPLACE PROCEDURE CountAllAmountAcc_Accounts(IN p_AccAccountId VARCHAR(50), IN p_Year INT)
BEGIN
  DECLARE v_FinalAmount BIGINT;
  SET v_FinalAmount = COALESCE((SELECT SUM(InitialAmount) FROM Acc_InitialAccountAmount WHERE AccountID = p_AccAccountId AND Year = p_Year), 0)
                    + COALESCE((SELECT SUM(Amount) FROM Acc_IncomeDocument WHERE AccAccountId = p_AccAccountId AND Year = p_Year), 0)
                    - COALESCE((SELECT SUM(Amount) FROM Acc_ExpenseDocument WHERE AccAccountId = p_AccAccountId AND Year = p_Year), 0)
                    + COALESCE((SELECT SUM(Amount) FROM Acc_MoneyTransfer WHERE DestinationId = p_AccAccountId AND Year = p_Year), 0)
                    - COALESCE((SELECT SUM(Amount) FROM Acc_MoneyTransfer WHERE OriginId = p_AccAccountId AND Year = p_Year), 0);
  SELECT v_FinalAmount AS FinalAmount;
END
GO
-- ---- Opening balances (Acc_InitialAccountAmountManager); AccountID holds the account's Id ----
CREATE OR REPLACE PROCEDURE InsertAcc_InitialAccountAmount(IN p_Id VARCHAR(50), IN p_AccountID VARCHAR(50), IN p_InitialAmount BIGINT, IN p_Year VARCHAR(10))
BEGIN
  INSERT INTO Acc_InitialAccountAmount (Id, AccountID, InitialAmount, Year) VALUES (p_Id, p_AccountID, p_InitialAmount, p_Year);
END
GO
CREATE OR REPLACE PROCEDURE UpdateAcc_InitialAccountAmount(IN p_Id VARCHAR(50), IN p_AccountID VARCHAR(50), IN p_InitialAmount BIGINT, IN p_Year VARCHAR(10))
BEGIN
  UPDATE Acc_InitialAccountAmount SET AccountID = p_AccountID, InitialAmount = p_InitialAmount, Year = p_Year WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE DeleteAcc_InitialAccountAmount(IN p_Id VARCHAR(50))
BEGIN
  DELETE FROM Acc_InitialAccountAmount WHERE Id = p_Id;
END
GO
-- By account number (GetAccountBalance passes column 3 of SelectAcc_Accounts) and year.
CREATE OR REPLACE PROCEDURE SelecAcc_InitialAccountAmountWithAccountsNumber(IN p_AccountsNumber VARCHAR(50), IN p_year VARCHAR(10))
BEGIN
  SELECT i.Id, i.AccountID, i.InitialAmount, i.Year, a.Name AS AccountName, a.AccountNumber
  FROM Acc_InitialAccountAmount i JOIN Acc_Accounts a ON a.Id = i.AccountID
  WHERE a.AccountNumber = p_AccountsNumber AND i.Year = p_year;
END
GO
CREATE OR REPLACE PROCEDURE SelecAcc_InitialAccountAmountWithAccounts(IN p_AccountsId VARCHAR(50), IN p_year VARCHAR(10))
BEGIN
  SELECT i.Id, i.AccountID, i.InitialAmount, i.Year, a.Name AS AccountName, a.AccountNumber
  FROM Acc_InitialAccountAmount i JOIN Acc_Accounts a ON a.Id = i.AccountID
  WHERE i.AccountID = p_AccountsId AND i.Year = p_year;
END
GO
CREATE OR REPLACE PROCEDURE SelectAsYearAcc_InitialAccountAmount(IN p_Year INT)
BEGIN
  SELECT i.Id, i.AccountID, i.InitialAmount, i.Year, a.Name AS AccountName, a.AccountNumber
  FROM Acc_InitialAccountAmount i JOIN Acc_Accounts a ON a.Id = i.AccountID
  WHERE i.Year = p_Year ORDER BY CAST(i.Id AS UNSIGNED), i.Id;
END
GO
CREATE OR REPLACE PROCEDURE CountAcc_InitialAccountAmount()
BEGIN
  SELECT Id FROM Acc_InitialAccountAmount WHERE Id REGEXP '^[0-9]{1,9}$' ORDER BY CAST(Id AS UNSIGNED) DESC LIMIT 1;
END
GO
CREATE OR REPLACE PROCEDURE SelectAcc_InitialAccountWithAccountsIDEndYear(IN p_accountid VARCHAR(50), IN p_year INT)
BEGIN
  SELECT i.Id, i.AccountID, i.InitialAmount, i.Year, a.Name AS AccountName, a.AccountNumber
  FROM Acc_InitialAccountAmount i JOIN Acc_Accounts a ON a.Id = i.AccountID
  WHERE i.AccountID = p_accountid AND i.Year = p_year;
END
GO
-- ---- Income documents (Acc_IncomDocumentManager) ----
-- @Year NULL = all years.
CREATE OR REPLACE PROCEDURE SelectAllAcc_IncomDocument(IN p_Year INT)
BEGIN
  SELECT d.Id, d.Amount, d.AccMainCatId, m.Name AS MainCatName, d.AccSubCatId, s.Name AS SubCatName, d.AccountingCode,
         d.AccAccountId, a.Name AS AccountName, d.Date, d.CurrentDate, d.Description, d.Year
  FROM Acc_IncomeDocument d JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  JOIN Acc_Accounts a ON a.Id = d.AccAccountId
  WHERE p_Year IS NULL OR d.Year = p_Year ORDER BY d.Date, CAST(d.Id AS UNSIGNED);
END
GO
CREATE OR REPLACE PROCEDURE SelectAcc_IncomeDocument(IN p_Id VARCHAR(50))
BEGIN
  SELECT d.Id, d.Amount, d.AccMainCatId, m.Name AS MainCatName, d.AccSubCatId, s.Name AS SubCatName, d.AccountingCode,
         d.AccAccountId, a.Name AS AccountName, d.Date, d.CurrentDate, d.Description, d.Year
  FROM Acc_IncomeDocument d JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  JOIN Acc_Accounts a ON a.Id = d.AccAccountId
  WHERE d.Id = p_Id;
END
GO
-- Both the next-number helper (largest Id) and SelectAllAcc_IncomDocument2 (every row) read this.
CREATE OR REPLACE PROCEDURE CountAllAcc_IncomDocument()
BEGIN
  SELECT Id, Amount, AccMainCatId, AccSubCatId, AccountingCode, AccAccountId, Date, CurrentDate, Description, Year
  FROM Acc_IncomeDocument ORDER BY CAST(Id AS UNSIGNED), Id;
END
GO
-- Returns the Id of the document inserted (the next number when none is given).
CREATE OR REPLACE PROCEDURE InsertAcc_IncomeDocument(IN p_Id VARCHAR(50), IN p_Amount BIGINT, IN p_AccMainCatId VARCHAR(50),
  IN p_AccSubCatId VARCHAR(50), IN p_AccountingCode VARCHAR(50), IN p_AccAccountId VARCHAR(50), IN p_Date VARCHAR(20),
  IN p_CurrentDate VARCHAR(50), IN p_Description VARCHAR(1000), IN p_Year INT)
BEGIN
  DECLARE v_Id VARCHAR(50);
  SET v_Id = COALESCE(NULLIF(p_Id, ''), (SELECT CAST(COALESCE(MAX(CAST(Id AS UNSIGNED)), 0) + 1 AS CHAR) FROM Acc_IncomeDocument));
  INSERT INTO Acc_IncomeDocument (Id, Amount, AccMainCatId, AccSubCatId, AccountingCode, AccAccountId, Date, CurrentDate, Description, Year)
  VALUES (v_Id, p_Amount, p_AccMainCatId, NULLIF(p_AccSubCatId, ''), p_AccountingCode, p_AccAccountId, p_Date, p_CurrentDate, p_Description, p_Year);
  SELECT v_Id AS Id;
END
GO
CREATE OR REPLACE PROCEDURE DeleteAcc_IncomeDocument(IN p_Id VARCHAR(50))
BEGIN
  DELETE FROM Acc_IncomeDocument WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE UpdateAcc_IncomeDocument(IN p_Id VARCHAR(50), IN p_Amount BIGINT, IN p_AccMainCatId VARCHAR(50),
  IN p_AccSubCatId VARCHAR(50), IN p_AccountingCode VARCHAR(50), IN p_AccAccountId VARCHAR(50), IN p_Date VARCHAR(20),
  IN p_CurrentDate VARCHAR(50), IN p_Description VARCHAR(1000), IN p_Year INT)
BEGIN
  UPDATE Acc_IncomeDocument SET Amount = p_Amount, AccMainCatId = p_AccMainCatId, AccSubCatId = NULLIF(p_AccSubCatId, ''),
    AccountingCode = p_AccountingCode, AccAccountId = p_AccAccountId, Date = p_Date, CurrentDate = p_CurrentDate,
    Description = p_Description, Year = p_Year
  WHERE Id = p_Id;
END
GO
-- @Year NULL = all years.
CREATE OR REPLACE PROCEDURE SelectAcc_IncomDocumentsWithDate(IN p_StartDate VARCHAR(20), IN p_EndDate VARCHAR(20), IN p_Year INT)
BEGIN
  SELECT d.Id, d.Amount, d.AccMainCatId, m.Name AS MainCatName, d.AccSubCatId, s.Name AS SubCatName, d.AccountingCode,
         d.AccAccountId, a.Name AS AccountName, d.Date, d.CurrentDate, d.Description, d.Year
  FROM Acc_IncomeDocument d JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  JOIN Acc_Accounts a ON a.Id = d.AccAccountId
  WHERE d.Date BETWEEN p_StartDate AND p_EndDate AND (p_Year IS NULL OR d.Year = p_Year)
  ORDER BY d.Date, CAST(d.Id AS UNSIGNED);
END
GO
-- Income and expense documents together; DocType 1 = income, 0 = expense (as Nature).
CREATE OR REPLACE PROCEDURE SelectAcc_DocumentsWithDate(IN p_StartDate VARCHAR(20), IN p_EndDate VARCHAR(20))
BEGIN
  SELECT 1 AS DocType, d.Id, d.Amount, d.AccMainCatId, m.Name AS MainCatName, d.AccSubCatId, s.Name AS SubCatName, d.AccountingCode,
         d.AccAccountId, a.Name AS AccountName, d.Date, d.CurrentDate, d.Description, d.Year
  FROM Acc_IncomeDocument d JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  JOIN Acc_Accounts a ON a.Id = d.AccAccountId
  WHERE d.Date BETWEEN p_StartDate AND p_EndDate
  UNION ALL
  SELECT 0 AS DocType, d.Id, d.Amount, d.AccMainCatId, m.Name, d.AccSubCatId, s.Name, d.AccountingCode,
         d.AccAccountId, a.Name, d.Date, d.CurrentDate, d.Description, d.Year
  FROM Acc_ExpenseDocument d JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  JOIN Acc_Accounts a ON a.Id = d.AccAccountId
  WHERE d.Date BETWEEN p_StartDate AND p_EndDate
  ORDER BY Date, DocType DESC;
END
GO
-- Empty or NULL main/sub category = any (the income caller sends "" for no main category).
CREATE OR REPLACE PROCEDURE SelectAcc_IncomDocumentsWithCategory(IN p_StartDate VARCHAR(20), IN p_EndDate VARCHAR(20),
  IN p_MainCat VARCHAR(50), IN p_SubCat VARCHAR(50))
BEGIN
  SELECT d.Id, d.Amount, d.AccMainCatId, m.Name AS MainCatName, d.AccSubCatId, s.Name AS SubCatName, d.AccountingCode,
         d.AccAccountId, a.Name AS AccountName, d.Date, d.CurrentDate, d.Description, d.Year
  FROM Acc_IncomeDocument d JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  JOIN Acc_Accounts a ON a.Id = d.AccAccountId
  WHERE d.Date BETWEEN p_StartDate AND p_EndDate
    AND (NULLIF(p_MainCat, '') IS NULL OR d.AccMainCatId = p_MainCat)
    AND (NULLIF(p_SubCat, '') IS NULL OR d.AccSubCatId = p_SubCat)
  ORDER BY d.Date, CAST(d.Id AS UNSIGNED);
END
GO
-- ---- Expense documents (Acc_ExpenseDocumentManager) ----
CREATE OR REPLACE PROCEDURE SelectAllAcc_ExpenseDocuments(IN p_Year INT)
BEGIN
  SELECT d.Id, d.Amount, d.AccMainCatId, m.Name AS MainCatName, d.AccSubCatId, s.Name AS SubCatName, d.AccountingCode,
         d.AccAccountId, a.Name AS AccountName, d.Date, d.CurrentDate, d.Description, d.Year
  FROM Acc_ExpenseDocument d JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  JOIN Acc_Accounts a ON a.Id = d.AccAccountId
  WHERE p_Year IS NULL OR d.Year = p_Year ORDER BY d.Date, CAST(d.Id AS UNSIGNED);
END
GO
-- Also read by the two cheque managers with the same @Id.
CREATE OR REPLACE PROCEDURE SelectAcc_ExpenseDocuments(IN p_Id VARCHAR(50))
BEGIN
  SELECT d.Id, d.Amount, d.AccMainCatId, m.Name AS MainCatName, d.AccSubCatId, s.Name AS SubCatName, d.AccountingCode,
         d.AccAccountId, a.Name AS AccountName, d.Date, d.CurrentDate, d.Description, d.Year
  FROM Acc_ExpenseDocument d JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  JOIN Acc_Accounts a ON a.Id = d.AccAccountId
  WHERE d.Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE CountAllAcc_ExpenseDocuments()
BEGIN
  SELECT Id FROM Acc_ExpenseDocument WHERE Id REGEXP '^[0-9]{1,9}$' ORDER BY CAST(Id AS UNSIGNED) DESC LIMIT 1;
END
GO
CREATE OR REPLACE PROCEDURE InsertAcc_ExpenseDocuments(IN p_Id VARCHAR(50), IN p_Amount BIGINT, IN p_AccMainCatId VARCHAR(50),
  IN p_AccSubCatId VARCHAR(50), IN p_AccountingCode VARCHAR(50), IN p_AccAccountId VARCHAR(50), IN p_Date VARCHAR(20),
  IN p_CurrentDate VARCHAR(50), IN p_Description VARCHAR(1000), IN p_Year INT)
BEGIN
  DECLARE v_Id VARCHAR(50);
  SET v_Id = COALESCE(NULLIF(p_Id, ''), (SELECT CAST(COALESCE(MAX(CAST(Id AS UNSIGNED)), 0) + 1 AS CHAR) FROM Acc_ExpenseDocument));
  INSERT INTO Acc_ExpenseDocument (Id, Amount, AccMainCatId, AccSubCatId, AccountingCode, AccAccountId, Date, CurrentDate, Description, Year)
  VALUES (v_Id, p_Amount, p_AccMainCatId, NULLIF(p_AccSubCatId, ''), p_AccountingCode, p_AccAccountId, p_Date, p_CurrentDate, p_Description, p_Year);
  SELECT v_Id AS Id;
END
GO
CREATE OR REPLACE PROCEDURE DeleteAcc_ExpenseDocuments(IN p_Id VARCHAR(50))
BEGIN
  DELETE FROM Acc_ExpenseDocument WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE UpdateAcc_ExpenseDocuments(IN p_Id VARCHAR(50), IN p_Amount BIGINT, IN p_AccMainCatId VARCHAR(50),
  IN p_AccSubCatId VARCHAR(50), IN p_AccountingCode VARCHAR(50), IN p_AccAccountId VARCHAR(50), IN p_Date VARCHAR(20),
  IN p_CurrentDate VARCHAR(50), IN p_Description VARCHAR(1000), IN p_Year INT)
BEGIN
  UPDATE Acc_ExpenseDocument SET Amount = p_Amount, AccMainCatId = p_AccMainCatId, AccSubCatId = NULLIF(p_AccSubCatId, ''),
    AccountingCode = p_AccountingCode, AccAccountId = p_AccAccountId, Date = p_Date, CurrentDate = p_CurrentDate,
    Description = p_Description, Year = p_Year
  WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE SelectAcc_ExpenseDocumentsWithDate(IN p_StartDate VARCHAR(20), IN p_EndDate VARCHAR(20), IN p_Year INT)
BEGIN
  SELECT d.Id, d.Amount, d.AccMainCatId, m.Name AS MainCatName, d.AccSubCatId, s.Name AS SubCatName, d.AccountingCode,
         d.AccAccountId, a.Name AS AccountName, d.Date, d.CurrentDate, d.Description, d.Year
  FROM Acc_ExpenseDocument d JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  JOIN Acc_Accounts a ON a.Id = d.AccAccountId
  WHERE d.Date BETWEEN p_StartDate AND p_EndDate AND (p_Year IS NULL OR d.Year = p_Year)
  ORDER BY d.Date, CAST(d.Id AS UNSIGNED);
END
GO
CREATE OR REPLACE PROCEDURE SelectAcc_ExpenseDocumentsWithCategory(IN p_StartDate VARCHAR(20), IN p_EndDate VARCHAR(20),
  IN p_MainCat VARCHAR(50), IN p_SubCat VARCHAR(50))
BEGIN
  SELECT d.Id, d.Amount, d.AccMainCatId, m.Name AS MainCatName, d.AccSubCatId, s.Name AS SubCatName, d.AccountingCode,
         d.AccAccountId, a.Name AS AccountName, d.Date, d.CurrentDate, d.Description, d.Year
  FROM Acc_ExpenseDocument d JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  JOIN Acc_Accounts a ON a.Id = d.AccAccountId
  WHERE d.Date BETWEEN p_StartDate AND p_EndDate
    AND (NULLIF(p_MainCat, '') IS NULL OR d.AccMainCatId = p_MainCat)
    AND (NULLIF(p_SubCat, '') IS NULL OR d.AccSubCatId = p_SubCat)
  ORDER BY d.Date, CAST(d.Id AS UNSIGNED);
END
GO
-- ---- Money transfers (Acc_MoneyTransferManager) ----
CREATE OR REPLACE PROCEDURE SelectAcc_MoneyTransfersWithDate(IN p_StartDate VARCHAR(20), IN p_EndDate VARCHAR(20), IN p_Year INT)
BEGIN
  SELECT t.Id, t.OriginId, o.Name AS OriginName, t.DestinationId, d.Name AS DestinationName, t.Amount, t.Date, t.Description, t.Year
  FROM Acc_MoneyTransfer t JOIN Acc_Accounts o ON o.Id = t.OriginId JOIN Acc_Accounts d ON d.Id = t.DestinationId
  WHERE t.Date BETWEEN p_StartDate AND p_EndDate AND (p_Year IS NULL OR t.Year = p_Year)
  ORDER BY t.Date, CAST(t.Id AS UNSIGNED);
END
GO
CREATE OR REPLACE PROCEDURE InsertAcc_MoneyTransfer(IN p_Id VARCHAR(50), IN p_DestinationId VARCHAR(50), IN p_OriginId VARCHAR(50),
  IN p_Amount BIGINT, IN p_Date VARCHAR(20), IN p_Description VARCHAR(1000), IN p_Year INT)
BEGIN
  INSERT INTO Acc_MoneyTransfer (Id, OriginId, DestinationId, Amount, Date, Description, Year)
  VALUES (p_Id, p_OriginId, p_DestinationId, p_Amount, p_Date, p_Description, p_Year);
END
GO
CREATE OR REPLACE PROCEDURE DeleteAcc_MoneyTransfer(IN p_Id VARCHAR(50))
BEGIN
  DELETE FROM Acc_MoneyTransfer WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE SelectAllAcc_MoneyTransfers(IN p_Year INT)
BEGIN
  SELECT t.Id, t.OriginId, o.Name AS OriginName, t.DestinationId, d.Name AS DestinationName, t.Amount, t.Date, t.Description, t.Year
  FROM Acc_MoneyTransfer t JOIN Acc_Accounts o ON o.Id = t.OriginId JOIN Acc_Accounts d ON d.Id = t.DestinationId
  WHERE t.Year = p_Year ORDER BY t.Date, CAST(t.Id AS UNSIGNED);
END
GO
CREATE OR REPLACE PROCEDURE CountAllAcc_MoneyTransfers()
BEGIN
  SELECT Id FROM Acc_MoneyTransfer WHERE Id REGEXP '^[0-9]{1,9}$' ORDER BY CAST(Id AS UNSIGNED) DESC LIMIT 1;
END
GO
-- ---- Persons (Acc_PersonsManager) ----
CREATE OR REPLACE PROCEDURE InsertAcc_Person(IN p_Id VARCHAR(50), IN p_Name VARCHAR(100), IN p_Family VARCHAR(100),
  IN p_OrganizationName VARCHAR(200), IN p_S_M VARCHAR(50), IN p_Mobile VARCHAR(50), IN p_Phone VARCHAR(50),
  IN p_Address VARCHAR(500), IN p_Description VARCHAR(1000))
BEGIN
  INSERT INTO Acc_Persons (Id, Name, Family, OrganizationName, S_M, Mobile, Phone, Address, Description)
  VALUES (p_Id, p_Name, p_Family, p_OrganizationName, p_S_M, p_Mobile, p_Phone, p_Address, p_Description);
END
GO
CREATE OR REPLACE PROCEDURE SelectAcc_Person(IN p_Id VARCHAR(50))
BEGIN
  SELECT Id, Name, Family, OrganizationName, S_M, Mobile, Phone, Address, Description FROM Acc_Persons WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE UpdateAcc_Person(IN p_Id VARCHAR(50), IN p_Name VARCHAR(100), IN p_Family VARCHAR(100),
  IN p_OrganizationName VARCHAR(200), IN p_S_M VARCHAR(50), IN p_Mobile VARCHAR(50), IN p_Phone VARCHAR(50),
  IN p_Address VARCHAR(500), IN p_Description VARCHAR(1000))
BEGIN
  UPDATE Acc_Persons SET Name = p_Name, Family = p_Family, OrganizationName = p_OrganizationName, S_M = p_S_M,
    Mobile = p_Mobile, Phone = p_Phone, Address = p_Address, Description = p_Description
  WHERE Id = p_Id;
END
GO
-- A person named on a cheque is refused with error 547, which the caller checks.
CREATE OR REPLACE PROCEDURE DeleteAcc_Person(IN p_Id VARCHAR(50))
BEGIN
  DECLARE EXIT HANDLER FOR 1451
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The DELETE statement conflicted with the REFERENCE constraint (Acc_Persons).';
  DELETE FROM Acc_Persons WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE SelectAllAcc_Persons()
BEGIN
  SELECT Id, Name, Family, OrganizationName, S_M, Mobile, Phone, Address, Description FROM Acc_Persons
  ORDER BY CAST(Id AS UNSIGNED), Id;
END
GO
CREATE OR REPLACE PROCEDURE CountAllAcc_Persons()
BEGIN
  SELECT Id FROM Acc_Persons WHERE Id REGEXP '^[0-9]{1,9}$' ORDER BY CAST(Id AS UNSIGNED) DESC LIMIT 1;
END
GO
-- ---- Issued cheques (Acc_PaymentChequeManager); the issue date comes as @CreationueDate (insert) or @ReceivedDate (update) ----
CREATE OR REPLACE PROCEDURE SelectAllAcc_PaymentCheque()
BEGIN
  SELECT c.Id, c.Amount, c.AccAccountId, a.Name AS AccountName, c.AccPersonId, CONCAT_WS(' ', p.Name, p.Family) AS PersonName,
         c.ReceivedDate, c.DueDate, c.SerialCheque, c.Reminder, c.Status, c.Description, c.NoteID, c.ExpenseDocumentID, c.ExpenseDocumentDate
  FROM Acc_PaymentCheque c JOIN Acc_Accounts a ON a.Id = c.AccAccountId JOIN Acc_Persons p ON p.Id = c.AccPersonId
  ORDER BY c.DueDate, CAST(c.Id AS UNSIGNED);
END
GO
CREATE OR REPLACE PROCEDURE CountAllAcc_PaymentCheque()
BEGIN
  SELECT Id FROM Acc_PaymentCheque WHERE Id REGEXP '^[0-9]{1,9}$' ORDER BY CAST(Id AS UNSIGNED) DESC LIMIT 1;
END
GO
CREATE OR REPLACE PROCEDURE InsertAcc_PaymentCheque(IN p_Id VARCHAR(50), IN p_Amount BIGINT, IN p_AccAccountId VARCHAR(50),
  IN p_AccPersonId VARCHAR(50), IN p_CreationueDate VARCHAR(20), IN p_ReceivedDate VARCHAR(20), IN p_DueDate VARCHAR(20),
  IN p_SerialCheque VARCHAR(50), IN p_Reminder BOOLEAN, IN p_Status INT, IN p_Description VARCHAR(1000), IN p_NoteID INT)
BEGIN
  INSERT INTO Acc_PaymentCheque (Id, Amount, AccAccountId, AccPersonId, ReceivedDate, DueDate, SerialCheque, Reminder, Status, Description, NoteID)
  VALUES (p_Id, p_Amount, p_AccAccountId, p_AccPersonId, COALESCE(p_CreationueDate, p_ReceivedDate), p_DueDate, p_SerialCheque,
          COALESCE(p_Reminder, 0), p_Status, p_Description, p_NoteID);
END
GO
-- Links the cheque to the expense document it was posted as; an empty date arrives as NULL.
CREATE OR REPLACE PROCEDURE UpdateExpenseDocumentIDAcc_PaymentCheque(IN p_Id VARCHAR(50), IN p_ExpenseDocumentID VARCHAR(50), IN p_ExpenseDocumentDate VARCHAR(20))
BEGIN
  UPDATE Acc_PaymentCheque SET ExpenseDocumentID = NULLIF(p_ExpenseDocumentID, ''), ExpenseDocumentDate = p_ExpenseDocumentDate WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE DeleteAcc_PaymentCheque(IN p_Id VARCHAR(50))
BEGIN
  DELETE FROM Acc_PaymentCheque WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE UpdateAcc_PaymentCheque(IN p_Id VARCHAR(50), IN p_Amount BIGINT, IN p_AccAccountId VARCHAR(50),
  IN p_AccPersonId VARCHAR(50), IN p_ReceivedDate VARCHAR(20), IN p_CreationueDate VARCHAR(20), IN p_DueDate VARCHAR(20),
  IN p_SerialCheque VARCHAR(50), IN p_Reminder BOOLEAN, IN p_Status INT, IN p_Description VARCHAR(1000))
BEGIN
  UPDATE Acc_PaymentCheque SET Amount = p_Amount, AccAccountId = p_AccAccountId, AccPersonId = p_AccPersonId,
    ReceivedDate = COALESCE(p_ReceivedDate, p_CreationueDate), DueDate = p_DueDate, SerialCheque = p_SerialCheque,
    Reminder = COALESCE(p_Reminder, 0), Status = p_Status, Description = p_Description
  WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE SelectAcc_PaymentCheque(IN p_Id VARCHAR(50))
BEGIN
  SELECT c.Id, c.Amount, c.AccAccountId, a.Name AS AccountName, c.AccPersonId, CONCAT_WS(' ', p.Name, p.Family) AS PersonName,
         c.ReceivedDate, c.DueDate, c.SerialCheque, c.Reminder, c.Status, c.Description, c.NoteID, c.ExpenseDocumentID, c.ExpenseDocumentDate
  FROM Acc_PaymentCheque c JOIN Acc_Accounts a ON a.Id = c.AccAccountId JOIN Acc_Persons p ON p.Id = c.AccPersonId
  WHERE c.Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE UpdateStatusAcc_PaymentCheque(IN p_Id VARCHAR(50), IN p_Status INT)
BEGIN
  UPDATE Acc_PaymentCheque SET Status = p_Status WHERE Id = p_Id;
END
GO
-- Cheques falling due between the two dates.
CREATE OR REPLACE PROCEDURE SelectAcc_PaymentChequeWithDate(IN p_StartDate VARCHAR(20), IN p_EndDate VARCHAR(20))
BEGIN
  SELECT c.Id, c.Amount, c.AccAccountId, a.Name AS AccountName, c.AccPersonId, CONCAT_WS(' ', p.Name, p.Family) AS PersonName,
         c.ReceivedDate, c.DueDate, c.SerialCheque, c.Reminder, c.Status, c.Description, c.NoteID, c.ExpenseDocumentID, c.ExpenseDocumentDate
  FROM Acc_PaymentCheque c JOIN Acc_Accounts a ON a.Id = c.AccAccountId JOIN Acc_Persons p ON p.Id = c.AccPersonId
  WHERE c.DueDate BETWEEN p_StartDate AND p_EndDate
  ORDER BY c.DueDate, CAST(c.Id AS UNSIGNED);
END
GO
-- ---- Received cheques (Acc_ReceivedChequeManager) ----
CREATE OR REPLACE PROCEDURE SelectAllAcc_ReceivedCheque()
BEGIN
  SELECT c.Id, c.Amount, c.AccAccountId, a.Name AS AccountName, c.AccPersonId, CONCAT_WS(' ', p.Name, p.Family) AS PersonName,
         c.ReceivedDate, c.DueDate, c.SerialCheque, c.Reminder, c.Status, c.Description, c.NoteID, c.IncomeDocumentID, c.IncomeDocumentDate
  FROM Acc_ReceivedCheque c LEFT JOIN Acc_Accounts a ON a.Id = c.AccAccountId JOIN Acc_Persons p ON p.Id = c.AccPersonId
  ORDER BY c.DueDate, CAST(c.Id AS UNSIGNED);
END
GO
CREATE OR REPLACE PROCEDURE CountAllAcc_ReceivedCheque()
BEGIN
  SELECT Id FROM Acc_ReceivedCheque WHERE Id REGEXP '^[0-9]{1,9}$' ORDER BY CAST(Id AS UNSIGNED) DESC LIMIT 1;
END
GO
CREATE OR REPLACE PROCEDURE InsertAcc_ReceivedCheque(IN p_Id VARCHAR(50), IN p_Amount BIGINT, IN p_AccAccountId VARCHAR(50),
  IN p_AccPersonId VARCHAR(50), IN p_ReceivedDate VARCHAR(20), IN p_DueDate VARCHAR(20), IN p_SerialCheque VARCHAR(50),
  IN p_Reminder BOOLEAN, IN p_Status INT, IN p_Description VARCHAR(1000), IN p_NoteID INT)
BEGIN
  INSERT INTO Acc_ReceivedCheque (Id, Amount, AccAccountId, AccPersonId, ReceivedDate, DueDate, SerialCheque, Reminder, Status, Description, NoteID)
  VALUES (p_Id, p_Amount, NULLIF(p_AccAccountId, ''), p_AccPersonId, p_ReceivedDate, p_DueDate, p_SerialCheque,
          COALESCE(p_Reminder, 0), p_Status, p_Description, p_NoteID);
END
GO
CREATE OR REPLACE PROCEDURE DeleteAcc_ReceivedCheque(IN p_Id VARCHAR(50))
BEGIN
  DELETE FROM Acc_ReceivedCheque WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE UpdateAcc_ReceivedCheque(IN p_Id VARCHAR(50), IN p_Amount BIGINT, IN p_AccAccountId VARCHAR(50),
  IN p_AccPersonId VARCHAR(50), IN p_ReceivedDate VARCHAR(20), IN p_DueDate VARCHAR(20), IN p_SerialCheque VARCHAR(50),
  IN p_Reminder BOOLEAN, IN p_Status INT, IN p_Description VARCHAR(1000))
BEGIN
  UPDATE Acc_ReceivedCheque SET Amount = p_Amount, AccAccountId = NULLIF(p_AccAccountId, ''), AccPersonId = p_AccPersonId,
    ReceivedDate = p_ReceivedDate, DueDate = p_DueDate, SerialCheque = p_SerialCheque,
    Reminder = COALESCE(p_Reminder, 0), Status = p_Status, Description = p_Description
  WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE SelectAcc_ReceivedCheque(IN p_Id VARCHAR(50))
BEGIN
  SELECT c.Id, c.Amount, c.AccAccountId, a.Name AS AccountName, c.AccPersonId, CONCAT_WS(' ', p.Name, p.Family) AS PersonName,
         c.ReceivedDate, c.DueDate, c.SerialCheque, c.Reminder, c.Status, c.Description, c.NoteID, c.IncomeDocumentID, c.IncomeDocumentDate
  FROM Acc_ReceivedCheque c LEFT JOIN Acc_Accounts a ON a.Id = c.AccAccountId JOIN Acc_Persons p ON p.Id = c.AccPersonId
  WHERE c.Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE UpdateStatusAcc_ReceivedCheque(IN p_Id VARCHAR(50), IN p_Status INT)
BEGIN
  UPDATE Acc_ReceivedCheque SET Status = p_Status WHERE Id = p_Id;
END
GO
-- Links the cheque to the income document it was posted as; an empty date arrives as NULL.
CREATE OR REPLACE PROCEDURE UpdateIncomeDocumentIDAcc_ReceivedCheque(IN p_Id VARCHAR(50), IN p_IncomeDocumentID VARCHAR(50), IN p_IncomeDocumentDate VARCHAR(20))
BEGIN
  UPDATE Acc_ReceivedCheque SET IncomeDocumentID = NULLIF(p_IncomeDocumentID, ''), IncomeDocumentDate = p_IncomeDocumentDate WHERE Id = p_Id;
END
GO
CREATE OR REPLACE PROCEDURE SelectAcc_ReceivedChequeWithDate(IN p_StartDate VARCHAR(20), IN p_EndDate VARCHAR(20))
BEGIN
  SELECT c.Id, c.Amount, c.AccAccountId, a.Name AS AccountName, c.AccPersonId, CONCAT_WS(' ', p.Name, p.Family) AS PersonName,
         c.ReceivedDate, c.DueDate, c.SerialCheque, c.Reminder, c.Status, c.Description, c.NoteID, c.IncomeDocumentID, c.IncomeDocumentDate
  FROM Acc_ReceivedCheque c LEFT JOIN Acc_Accounts a ON a.Id = c.AccAccountId JOIN Acc_Persons p ON p.Id = c.AccPersonId
  WHERE c.DueDate BETWEEN p_StartDate AND p_EndDate
  ORDER BY c.DueDate, CAST(c.Id AS UNSIGNED);
END
GO
-- Its only caller is the received-cheque manager: sets the account a received cheque goes to.
CREATE OR REPLACE PROCEDURE UpdateAccountNumberAcc_PaymentCheque(IN p_Id VARCHAR(50), IN p_AccountID VARCHAR(50))
BEGIN
  UPDATE Acc_ReceivedCheque SET AccAccountId = NULLIF(p_AccountID, '') WHERE Id = p_Id;
END
GO
-- ---- Reports (Acc_ReportManager) ----
-- Every movement between the two dates: DocType 1 income, 0 expense, 2 transfer.
CREATE OR REPLACE PROCEDURE SelectAcc_ReportWithDate(IN p_StartDate VARCHAR(20), IN p_EndDate VARCHAR(20))
BEGIN
  SELECT 1 AS DocType, d.Id, d.Date, d.Amount, d.AccAccountId, a.Name AS AccountName, CAST(NULL AS CHAR(50)) AS DestinationId,
         CAST(NULL AS CHAR(200)) AS DestinationName, m.Name AS MainCatName, s.Name AS SubCatName, d.Description
  FROM Acc_IncomeDocument d JOIN Acc_Accounts a ON a.Id = d.AccAccountId JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId
  LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  WHERE d.Date BETWEEN p_StartDate AND p_EndDate
  UNION ALL
  SELECT 0, d.Id, d.Date, d.Amount, d.AccAccountId, a.Name, NULL, NULL, m.Name, s.Name, d.Description
  FROM Acc_ExpenseDocument d JOIN Acc_Accounts a ON a.Id = d.AccAccountId JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId
  LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  WHERE d.Date BETWEEN p_StartDate AND p_EndDate
  UNION ALL
  SELECT 2, t.Id, t.Date, t.Amount, t.OriginId, o.Name, t.DestinationId, de.Name, NULL, NULL, t.Description
  FROM Acc_MoneyTransfer t JOIN Acc_Accounts o ON o.Id = t.OriginId JOIN Acc_Accounts de ON de.Id = t.DestinationId
  WHERE t.Date BETWEEN p_StartDate AND p_EndDate
  ORDER BY Date, DocType DESC;
END
GO
-- One account's movements between the two dates: money in (Deposit) and out (Withdrawal).
CREATE OR REPLACE PROCEDURE SelectAcc_ReportWithAccount_Detial(IN p_AccountId VARCHAR(50), IN p_StartDate VARCHAR(20), IN p_EndDate VARCHAR(20))
BEGIN
  SELECT 1 AS DocType, d.Id, d.Date, d.Amount AS Deposit, CAST(0 AS SIGNED) AS Withdrawal, m.Name AS MainCatName, s.Name AS SubCatName, d.Description
  FROM Acc_IncomeDocument d JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  WHERE d.AccAccountId = p_AccountId AND d.Date BETWEEN p_StartDate AND p_EndDate
  UNION ALL
  SELECT 0, d.Id, d.Date, 0, d.Amount, m.Name, s.Name, d.Description
  FROM Acc_ExpenseDocument d JOIN Acc_MainCategory m ON m.Id = d.AccMainCatId LEFT JOIN Acc_SubCategory s ON s.Id = d.AccSubCatId
  WHERE d.AccAccountId = p_AccountId AND d.Date BETWEEN p_StartDate AND p_EndDate
  UNION ALL
  SELECT 2, t.Id, t.Date, t.Amount, 0, NULL, NULL, t.Description
  FROM Acc_MoneyTransfer t WHERE t.DestinationId = p_AccountId AND t.Date BETWEEN p_StartDate AND p_EndDate
  UNION ALL
  SELECT 2, t.Id, t.Date, 0, t.Amount, NULL, NULL, t.Description
  FROM Acc_MoneyTransfer t WHERE t.OriginId = p_AccountId AND t.Date BETWEEN p_StartDate AND p_EndDate
  ORDER BY Date, DocType DESC;
END
GO
-- ==== end accounting ====
-- ==== billing ====
-- ---------------------------------------------------------------------------------------------
-- Billing helpers (not called by the C#). Debts come from the tax part's TaxDebt(year, number, code).
-- In the list, count and bill-delete procedures a Block or UseType filter that is NULL or '' (and a
-- Group that is NULL or 0) stands for every block, use type or group.
-- ---------------------------------------------------------------------------------------------
DROP FUNCTION IF EXISTS BillingConsume
GO
-- Consumption between two meter numbers; a meter that rolled over (current below previous) passes 10^digits.
CREATE FUNCTION BillingConsume(p_PreNum INT, p_NowNum INT, p_Length INT) RETURNS BIGINT DETERMINISTIC NO SQL
BEGIN
  IF p_NowNum >= p_PreNum THEN
    RETURN p_NowNum - p_PreNum;
  END IF;
  RETURN CAST(p_NowNum AS SIGNED) + CAST(POW(10, p_Length) AS SIGNED) - p_PreNum;
END
GO
DROP FUNCTION IF EXISTS BillingDebt
GO
-- The debt (negative: credit) of a subscription in one year over every charge type.
CREATE FUNCTION BillingDebt(p_Year VARCHAR(20), p_ParticipationNum INT) RETURNS BIGINT READS SQL DATA
BEGIN
  RETURN (SELECT COALESCE(SUM(TaxDebt(p_Year, p_ParticipationNum, c.Code)), 0)
          FROM (SELECT Code FROM TaxDefinition
                UNION SELECT TaxDefinitionCode FROM Bill WHERE ParticipationNum = p_ParticipationNum) c);
END
GO
DROP FUNCTION IF EXISTS BillingParticipationUsed
GO
-- Whether bills, tax balances, payments or readings refer to a subscription (refused deletes raise 547).
CREATE FUNCTION BillingParticipationUsed(p_ParticipationNum INT) RETURNS BOOLEAN READS SQL DATA
BEGIN
  RETURN EXISTS (SELECT 1 FROM Bill WHERE ParticipationNum = p_ParticipationNum)
      OR EXISTS (SELECT 1 FROM TaxInitialDoc WHERE ParticipationNum = p_ParticipationNum)
      OR EXISTS (SELECT 1 FROM TaxEndDoc WHERE ParticipationNum = p_ParticipationNum)
      OR EXISTS (SELECT 1 FROM TaxSlipPaymentDoc WHERE ParticipationNum = p_ParticipationNum)
      OR EXISTS (SELECT 1 FROM TaxDirectPaymentDoc WHERE ParticipationNum = p_ParticipationNum)
      OR EXISTS (SELECT 1 FROM TaxAutomationValue WHERE ParticipationNum = CAST(p_ParticipationNum AS CHAR));
END
GO
DROP FUNCTION IF EXISTS BillingBillPaid
GO
-- Whether a bank-slip payment refers to a bill (by its deposit id).
CREATE FUNCTION BillingBillPaid(p_DepositID VARCHAR(50)) RETURNS BOOLEAN READS SQL DATA
BEGIN
  RETURN COALESCE(p_DepositID, '') <> '' AND EXISTS (SELECT 1 FROM TaxSlipPaymentDoc WHERE VarizIdentity = p_DepositID);
END
GO
-- ---------------------------------------------------------------------------------------------
-- Persons (Import_ExcelToTable.UserManager)
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS GetPersonsCount
GO
CREATE PROCEDURE GetPersonsCount()
BEGIN
  DECLARE v INT;
  SELECT COUNT(*) INTO v FROM Persons;
  SELECT v AS PersonsCount;
END
GO
DROP PROCEDURE IF EXISTS AddUser
GO
-- Returns the new person's id, or -2 when the national code is already registered.
CREATE PROCEDURE AddUser(IN p_S_M VARCHAR(20), IN p_FirstName VARCHAR(100), IN p_LastName VARCHAR(100), IN p_S_S VARCHAR(20),
  IN p_Phone VARCHAR(50), IN p_Mobile VARCHAR(50), IN p_Address VARCHAR(500), IN p_BirthDate VARCHAR(20), IN p_Gender BOOLEAN,
  IN p_Jensiat VARCHAR(50), IN p_EAdress VARCHAR(200), IN p_Dehestan VARCHAR(100), IN p_Ecklas VARCHAR(100),
  IN p_TaarikhTavalod VARCHAR(20), IN p_Description VARCHAR(500), IN p_IsHoghoghi BOOLEAN, IN p_OrganName VARCHAR(200),
  IN p_CodeMelisazman VARCHAR(50), IN p_ShenaseEghtesadi VARCHAR(50), OUT p_ReturnValue INT)
BEGIN
  IF EXISTS (SELECT 1 FROM Persons WHERE S_M = p_S_M) THEN
    SET p_ReturnValue = -2;
  ELSE
    INSERT INTO Persons (S_M, FirstName, LastName, S_S, Phone, Mobile, Address, BirthDate, Gender, Jensiat, EAdress, Dehestan,
      Ecklas, TaarikhTavalod, Description, IsHoghoghi, OrganName, CodeMelisazman, ShenaseEghtesadi)
    VALUES (p_S_M, COALESCE(p_FirstName, ''), COALESCE(p_LastName, ''), COALESCE(p_S_S, ''), COALESCE(p_Phone, ''),
      COALESCE(p_Mobile, ''), COALESCE(p_Address, ''), COALESCE(p_BirthDate, ''), COALESCE(p_Gender, 1), COALESCE(p_Jensiat, ''),
      COALESCE(p_EAdress, ''), COALESCE(p_Dehestan, ''), COALESCE(p_Ecklas, ''), COALESCE(p_TaarikhTavalod, ''),
      COALESCE(p_Description, ''), COALESCE(p_IsHoghoghi, 0), COALESCE(p_OrganName, ''), COALESCE(p_CodeMelisazman, ''),
      COALESCE(p_ShenaseEghtesadi, ''));
    SET p_ReturnValue = LAST_INSERT_ID();
  END IF;
END
GO
-- ---------------------------------------------------------------------------------------------
-- Subscriptions (ParticipationManager)
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS GetParticipationActiveCount
GO
-- The numbers of the active subscriptions of a group, block and use type.
CREATE PROCEDURE GetParticipationActiveCount(IN p_Group INT, IN p_Block VARCHAR(50), IN p_UseType VARCHAR(20))
BEGIN
  SELECT ParticipationNum FROM Participation
  WHERE IsActive = 1
    AND (COALESCE(p_Group, 0) = 0 OR `Group` = p_Group)
    AND (COALESCE(p_Block, '') = '' OR Block = p_Block)
    AND (COALESCE(p_UseType, '') = '' OR UseType = p_UseType)
  ORDER BY ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS GetParticipationActiveCountAll
GO
CREATE PROCEDURE GetParticipationActiveCountAll(IN p_UseType VARCHAR(20))
BEGIN
  SELECT ParticipationNum FROM Participation
  WHERE IsActive = 1 AND (COALESCE(p_UseType, '') = '' OR UseType = p_UseType)
  ORDER BY ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS GetParticipationTotalCount
GO
-- The number of active subscriptions of a use type (the length of the lists above).
CREATE PROCEDURE GetParticipationTotalCount(IN p_UseType VARCHAR(20))
BEGIN
  DECLARE v INT;
  SELECT COUNT(*) INTO v FROM Participation
  WHERE IsActive = 1 AND (COALESCE(p_UseType, '') = '' OR UseType = p_UseType);
  SELECT v AS TotalCount;
END
GO
DROP PROCEDURE IF EXISTS GetDeptAmountByNationalCode
GO
-- The debt of every subscription of one national code in one year.
CREATE PROCEDURE GetDeptAmountByNationalCode(IN p_NationalCode VARCHAR(20), IN p_Year VARCHAR(20))
BEGIN
  DECLARE v BIGINT;
  SELECT COALESCE(SUM(BillingDebt(p_Year, ParticipationNum)), 0) INTO v FROM Participation WHERE S_M = p_NationalCode;
  SELECT v AS DeptAmount;
END
GO
DROP PROCEDURE IF EXISTS GetDeptAmount
GO
-- The debt of one subscription for one charge type (every type when none is given) in one year.
CREATE PROCEDURE GetDeptAmount(IN p_ParticipationNum INT, IN p_Year VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  IF p_TaxDefinitionCode IS NULL THEN
    SELECT BillingDebt(p_Year, p_ParticipationNum) AS DeptAmount;
  ELSE
    SELECT TaxDebt(p_Year, p_ParticipationNum, p_TaxDefinitionCode) AS DeptAmount;
  END IF;
END
GO
DROP PROCEDURE IF EXISTS GetMaxParticipationNum
GO
CREATE PROCEDURE GetMaxParticipationNum()
BEGIN
  SELECT MAX(ParticipationNum) AS MaxParticipationNum FROM Participation;
END
GO
DROP PROCEDURE IF EXISTS GetParticipation
GO
CREATE PROCEDURE GetParticipation(IN p_ParticipationNum INT)
BEGIN
  SELECT * FROM Participation WHERE ParticipationNum = p_ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS AddParticipation
GO
-- IsActive is not sent: a new subscription is active.
CREATE PROCEDURE AddParticipation(IN p_ParticipationNum INT, IN p_DocumentNum BIGINT, IN p_S_M VARCHAR(20), IN p_FamilyCount INT,
  IN p_UnitCount INT, IN p_City VARCHAR(100), IN p_Section VARCHAR(100), IN p_Village VARCHAR(100), IN p_Block VARCHAR(50),
  IN p_PostalCode VARCHAR(20), IN p_Pelak VARCHAR(50), IN p_Address VARCHAR(500), IN p_CSerial VARCHAR(50),
  IN p_CInstallDate VARCHAR(50), IN p_GhotrEnsheab VARCHAR(50), IN p_UseType INT, IN p_Group INT, IN p_Description VARCHAR(500),
  IN p_IsWorking INT, IN p_Credit BIGINT, IN p_ContorCountLength INT)
BEGIN
  INSERT INTO Participation (ParticipationNum, DocumentNum, S_M, FamilyCount, UnitCount, City, Section, Village, Block, PostalCode,
    Pelak, Address, CSerial, CInstallDate, GhotrEnsheab, UseType, `Group`, Description, IsWorking, Credit, ContorCountLength)
  VALUES (p_ParticipationNum, COALESCE(p_DocumentNum, 0), p_S_M, COALESCE(p_FamilyCount, 0), COALESCE(p_UnitCount, 0),
    COALESCE(p_City, ''), COALESCE(p_Section, ''), COALESCE(p_Village, ''), COALESCE(p_Block, ''), COALESCE(p_PostalCode, ''),
    COALESCE(p_Pelak, ''), COALESCE(p_Address, ''), COALESCE(p_CSerial, ''), COALESCE(p_CInstallDate, '.....................'),
    COALESCE(p_GhotrEnsheab, ''), p_UseType, p_Group, COALESCE(p_Description, ''), COALESCE(p_IsWorking, 1),
    COALESCE(p_Credit, 0), COALESCE(p_ContorCountLength, 4));
END
GO
DROP PROCEDURE IF EXISTS UpdateParticipationIsWork
GO
CREATE PROCEDURE UpdateParticipationIsWork(IN p_ParticipationNum INT, IN p_isWorking INT)
BEGIN
  UPDATE Participation SET IsWorking = p_isWorking WHERE ParticipationNum = p_ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS EditContorState
GO
CREATE PROCEDURE EditContorState(IN p_ParticipationNum INT, IN p_IsWorking INT)
BEGIN
  UPDATE Participation SET IsWorking = p_IsWorking WHERE ParticipationNum = p_ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS GetContorState
GO
CREATE PROCEDURE GetContorState(IN p_ParticipationNum INT)
BEGIN
  SELECT IsWorking FROM Participation WHERE ParticipationNum = p_ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS GetContorCountLength
GO
CREATE PROCEDURE GetContorCountLength(IN p_ParticipationNum INT)
BEGIN
  SELECT ContorCountLength FROM Participation WHERE ParticipationNum = p_ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS GetParticipationsESS
GO
-- The subscriptions for a grid: 0 every one, 1 the active ones, 2 the inactive ones.
CREATE PROCEDURE GetParticipationsESS(IN p_ActiveParticipation INT)
BEGIN
  SELECT p.*, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName
  FROM Participation p LEFT JOIN Persons u ON u.S_M = p.S_M
  WHERE COALESCE(p_ActiveParticipation, 0) = 0 OR p.IsActive = (p_ActiveParticipation = 1)
  ORDER BY p.ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS GetParticipationForPerson
GO
CREATE PROCEDURE GetParticipationForPerson(IN p_S_M VARCHAR(20))
BEGIN
  SELECT * FROM Participation WHERE S_M = p_S_M ORDER BY ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS EditParticipation
GO
-- Saves a subscription under its old number, which may change; a number in use elsewhere is not renumbered (547).
-- The credit is kept: it is recorded by AddCredit only.
CREATE PROCEDURE EditParticipation(IN p_OldParticipationNum INT, IN p_ParticipationNum INT, IN p_DocumentNum BIGINT, IN p_S_M VARCHAR(20),
  IN p_FamilyCount INT, IN p_UnitCount INT, IN p_City VARCHAR(100), IN p_Section VARCHAR(100), IN p_Village VARCHAR(100),
  IN p_Block VARCHAR(50), IN p_PostalCode VARCHAR(20), IN p_Pelak VARCHAR(50), IN p_Address VARCHAR(500), IN p_CSerial VARCHAR(50),
  IN p_CInstallDate VARCHAR(50), IN p_GhotrEnsheab VARCHAR(50), IN p_UseType INT, IN p_Group INT, IN p_Description VARCHAR(500),
  IN p_IsWorking INT, IN p_Credit BIGINT, IN p_ContorCountLength INT, IN p_IsActive BOOLEAN)
BEGIN
  IF p_ParticipationNum <> p_OldParticipationNum AND BillingParticipationUsed(p_OldParticipationNum) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The UPDATE statement conflicted with a REFERENCE constraint (Participation).';
  END IF;
  UPDATE Participation SET ParticipationNum = p_ParticipationNum, DocumentNum = COALESCE(p_DocumentNum, 0), S_M = p_S_M,
    FamilyCount = COALESCE(p_FamilyCount, 0), UnitCount = COALESCE(p_UnitCount, 0), City = COALESCE(p_City, ''),
    Section = COALESCE(p_Section, ''), Village = COALESCE(p_Village, ''), Block = COALESCE(p_Block, ''),
    PostalCode = COALESCE(p_PostalCode, ''), Pelak = COALESCE(p_Pelak, ''), Address = COALESCE(p_Address, ''),
    CSerial = COALESCE(p_CSerial, ''), CInstallDate = COALESCE(p_CInstallDate, '.....................'),
    GhotrEnsheab = COALESCE(p_GhotrEnsheab, ''), UseType = p_UseType, `Group` = p_Group, Description = COALESCE(p_Description, ''),
    IsWorking = COALESCE(p_IsWorking, 1), ContorCountLength = COALESCE(p_ContorCountLength, 4), IsActive = COALESCE(p_IsActive, 1)
  WHERE ParticipationNum = p_OldParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS AddCredit
GO
-- Adds a prepaid amount to the subscription's credit.
CREATE PROCEDURE AddCredit(IN p_ParticipationNum INT, IN p_Credit DOUBLE)
BEGIN
  UPDATE Participation SET Credit = Credit + ROUND(p_Credit) WHERE ParticipationNum = p_ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS RemoveParticipation
GO
CREATE PROCEDURE RemoveParticipation(IN p_ParticipationNum INT)
BEGIN
  IF BillingParticipationUsed(p_ParticipationNum) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The DELETE statement conflicted with a REFERENCE constraint (Participation).';
  END IF;
  DELETE FROM Participation WHERE ParticipationNum = p_ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS DeleteParticipationPNum
GO
CREATE PROCEDURE DeleteParticipationPNum(IN p_StartPartiNum INT, IN p_EndPartiNum INT)
BEGIN
  IF EXISTS (SELECT 1 FROM Participation WHERE ParticipationNum BETWEEN p_StartPartiNum AND p_EndPartiNum
             AND BillingParticipationUsed(ParticipationNum)) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The DELETE statement conflicted with a REFERENCE constraint (Participation).';
  END IF;
  DELETE FROM Participation WHERE ParticipationNum BETWEEN p_StartPartiNum AND p_EndPartiNum;
END
GO
DROP PROCEDURE IF EXISTS DeleteParticipationBlock
GO
CREATE PROCEDURE DeleteParticipationBlock(IN p_Block VARCHAR(50))
BEGIN
  IF EXISTS (SELECT 1 FROM Participation WHERE Block = p_Block AND BillingParticipationUsed(ParticipationNum)) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The DELETE statement conflicted with a REFERENCE constraint (Participation).';
  END IF;
  DELETE FROM Participation WHERE Block = p_Block;
END
GO
DROP PROCEDURE IF EXISTS DeleteParticipationGroup
GO
CREATE PROCEDURE DeleteParticipationGroup(IN p_Group INT)
BEGIN
  IF EXISTS (SELECT 1 FROM Participation WHERE `Group` = p_Group AND BillingParticipationUsed(ParticipationNum)) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The DELETE statement conflicted with a REFERENCE constraint (Participation).';
  END IF;
  DELETE FROM Participation WHERE `Group` = p_Group;
END
GO
DROP PROCEDURE IF EXISTS GetParticipationsESSByBlock
GO
CREATE PROCEDURE GetParticipationsESSByBlock(IN p_Block VARCHAR(50))
BEGIN
  SELECT p.*, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName
  FROM Participation p LEFT JOIN Persons u ON u.S_M = p.S_M
  WHERE p.Block = p_Block
  ORDER BY p.ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS GetParticipationsESSByIsWork
GO
-- p_ActiveParticipation as in GetParticipationsESS; p_Isworking the meter state (1 working, 0 not).
CREATE PROCEDURE GetParticipationsESSByIsWork(IN p_ActiveParticipation INT, IN p_Isworking INT)
BEGIN
  SELECT p.*, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName
  FROM Participation p LEFT JOIN Persons u ON u.S_M = p.S_M
  WHERE (COALESCE(p_ActiveParticipation, 0) = 0 OR p.IsActive = (p_ActiveParticipation = 1))
    AND p.IsWorking = p_Isworking
  ORDER BY p.ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS GetParticipationsESSByBedehkari
GO
-- Debtors of a year owing at least p_Min.
CREATE PROCEDURE GetParticipationsESSByBedehkari(IN p_Min INT, IN p_Year VARCHAR(20))
BEGIN
  SELECT x.* FROM (
    SELECT p.ParticipationNum, p.S_M, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName,
           p.Block, p.Address, p.UseType, p.`Group`, p_Year AS Year, BillingDebt(p_Year, p.ParticipationNum) AS Bedehi
    FROM Participation p LEFT JOIN Persons u ON u.S_M = p.S_M) x
  WHERE x.Bedehi > 0 AND x.Bedehi >= COALESCE(p_Min, 0)
  ORDER BY x.Bedehi DESC, x.ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS GetParticipationsESSByBlockBedehkar
GO
CREATE PROCEDURE GetParticipationsESSByBlockBedehkar(IN p_Block VARCHAR(50), IN p_Min INT, IN p_Year VARCHAR(20))
BEGIN
  SELECT x.* FROM (
    SELECT p.ParticipationNum, p.S_M, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName,
           p.Block, p.Address, p.UseType, p.`Group`, p_Year AS Year, BillingDebt(p_Year, p.ParticipationNum) AS Bedehi
    FROM Participation p LEFT JOIN Persons u ON u.S_M = p.S_M
    WHERE p.Block = p_Block) x
  WHERE x.Bedehi > 0 AND x.Bedehi >= COALESCE(p_Min, 0)
  ORDER BY x.Bedehi DESC, x.ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS GetParticipationsBedehkar
GO
-- The debts per charge type of a year: of one subscription, or of every debtor when no number is given.
CREATE PROCEDURE GetParticipationsBedehkar(IN p_Year VARCHAR(20), IN p_ParticipationNum VARCHAR(20))
BEGIN
  SELECT x.* FROM (
    SELECT p.ParticipationNum, p.S_M, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName, p.Block,
           p_Year AS Year, t.Code AS TaxDefinitionCode, t.Title, TaxDebt(p_Year, p.ParticipationNum, t.Code) AS Bedehi
    FROM Participation p LEFT JOIN Persons u ON u.S_M = p.S_M CROSS JOIN TaxDefinition t
    WHERE COALESCE(p_ParticipationNum, '') = '' OR p.ParticipationNum = p_ParticipationNum) x
  WHERE x.Bedehi > 0
  ORDER BY x.ParticipationNum, x.TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS GetBedehkari
GO
-- The debt of a subscription in the latest year it has bills, balances or payments in.
CREATE PROCEDURE GetBedehkari(IN p_ParticipationNum INT)
BEGIN
  DECLARE v_Year VARCHAR(4);
  SELECT MAX(y.Year) INTO v_Year FROM (
    SELECT Year FROM Bill WHERE ParticipationNum = p_ParticipationNum
    UNION ALL SELECT Year FROM TaxInitialDoc WHERE ParticipationNum = p_ParticipationNum
    UNION ALL SELECT Year FROM TaxEndDoc WHERE ParticipationNum = p_ParticipationNum
    UNION ALL SELECT Year FROM TaxSlipPaymentDoc WHERE ParticipationNum = p_ParticipationNum
    UNION ALL SELECT Year FROM TaxDirectPaymentDoc WHERE ParticipationNum = p_ParticipationNum) y;
  SELECT IF(v_Year IS NULL, 0, BillingDebt(v_Year, p_ParticipationNum)) AS Bedehkari;
END
GO
DROP PROCEDURE IF EXISTS GetAverageConsume
GO
-- Per subscription and charge type: the year's bills, their total and average consumption.
CREATE PROCEDURE GetAverageConsume(IN p_Year VARCHAR(20))
BEGIN
  SELECT b.ParticipationNum, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName, p.Block,
         b.TaxDefinitionCode, COUNT(*) AS BillsCount,
         SUM(BillingConsume(b.PreNum, b.NowNum, p.ContorCountLength)) AS TotalConsume,
         AVG(BillingConsume(b.PreNum, b.NowNum, p.ContorCountLength)) AS AverageConsume
  FROM Bill b JOIN Participation p ON p.ParticipationNum = b.ParticipationNum LEFT JOIN Persons u ON u.S_M = p.S_M
  WHERE b.Year = p_Year
  GROUP BY b.ParticipationNum, u.FirstName, u.LastName, p.Block, b.TaxDefinitionCode
  ORDER BY b.ParticipationNum, b.TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS GetHighConsumption
GO
-- The p_Count largest consumers of one period and charge type.
CREATE PROCEDURE GetHighConsumption(IN p_Year VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20), IN p_Period INT, IN p_Count INT)
BEGIN
  SELECT b.ParticipationNum, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName, p.Block,
         b.BillCode, b.Year, b.Period, b.PreNum, b.NowNum, BillingConsume(b.PreNum, b.NowNum, p.ContorCountLength) AS Consume
  FROM Bill b JOIN Participation p ON p.ParticipationNum = b.ParticipationNum LEFT JOIN Persons u ON u.S_M = p.S_M
  WHERE b.Year = p_Year AND b.TaxDefinitionCode = p_TaxDefinitionCode AND b.Period = p_Period
  ORDER BY Consume DESC, b.ParticipationNum
  LIMIT p_Count;
END
GO
DROP PROCEDURE IF EXISTS GetLowConsumption
GO
-- The p_Count smallest consumers of one period and charge type.
CREATE PROCEDURE GetLowConsumption(IN p_Year VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20), IN p_Period INT, IN p_Count INT)
BEGIN
  SELECT b.ParticipationNum, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName, p.Block,
         b.BillCode, b.Year, b.Period, b.PreNum, b.NowNum, BillingConsume(b.PreNum, b.NowNum, p.ContorCountLength) AS Consume
  FROM Bill b JOIN Participation p ON p.ParticipationNum = b.ParticipationNum LEFT JOIN Persons u ON u.S_M = p.S_M
  WHERE b.Year = p_Year AND b.TaxDefinitionCode = p_TaxDefinitionCode AND b.Period = p_Period
  ORDER BY Consume ASC, b.ParticipationNum
  LIMIT p_Count;
END
GO
DROP PROCEDURE IF EXISTS GetParticipation_Intervals
GO
-- One page of the active subscriptions of a use type: rows p_startRowIndex+1 .. p_startRowIndex+p_maximumRows,
-- sorted by number (p_SortType 1: by block, then number). With a charge type, the meter number of the
-- subscription's last bill of that type comes as LastNowNum.
CREATE PROCEDURE GetParticipation_Intervals(IN p_startRowIndex INT, IN p_UseType VARCHAR(20), IN p_maximumRows INT, IN p_SortType INT,
  IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT x.* FROM (
    SELECT p.*, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName,
           (SELECT b.NowNum FROM Bill b WHERE b.ParticipationNum = p.ParticipationNum AND b.TaxDefinitionCode = p_TaxDefinitionCode
            ORDER BY b.Year DESC, b.Period DESC, b.BillCode DESC LIMIT 1) AS LastNowNum,
           ROW_NUMBER() OVER (ORDER BY IF(p_SortType = 1, p.Block, ''), p.ParticipationNum) AS RowNum
    FROM Participation p LEFT JOIN Persons u ON u.S_M = p.S_M
    WHERE p.IsActive = 1 AND (COALESCE(p_UseType, '') = '' OR p.UseType = p_UseType)) x
  WHERE x.RowNum > p_startRowIndex AND x.RowNum <= p_startRowIndex + p_maximumRows
  ORDER BY x.RowNum;
END
GO
DROP PROCEDURE IF EXISTS GetDuplicateDocumentNumber
GO
-- Subscriptions of other owners (neither p_S_M nor p_OldS_M) with the same document number.
CREATE PROCEDURE GetDuplicateDocumentNumber(IN p_S_M VARCHAR(20), IN p_DocNum VARCHAR(30), IN p_OldS_M VARCHAR(20))
BEGIN
  SELECT p.ParticipationNum, p.DocumentNum, p.S_M, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName
  FROM Participation p LEFT JOIN Persons u ON u.S_M = p.S_M
  WHERE CAST(p.DocumentNum AS CHAR) = p_DocNum AND p.S_M <> COALESCE(p_S_M, '') AND p.S_M <> COALESCE(p_OldS_M, '')
  ORDER BY p.ParticipationNum;
END
GO
DROP PROCEDURE IF EXISTS GetCountBlock
GO
-- The blocks with the number of subscriptions in each.
CREATE PROCEDURE GetCountBlock()
BEGIN
  SELECT Block, COUNT(*) AS ParticipationCount FROM Participation GROUP BY Block ORDER BY Block;
END
GO
DROP PROCEDURE IF EXISTS GetCountGroup
GO
CREATE PROCEDURE GetCountGroup()
BEGIN
  SELECT `Group`, COUNT(*) AS ParticipationCount FROM Participation GROUP BY `Group` ORDER BY `Group`;
END
GO
DROP PROCEDURE IF EXISTS GetParticipationExist
GO
-- The subscriptions a person already has of one use type.
CREATE PROCEDURE GetParticipationExist(IN p_S_M VARCHAR(20), IN p_UseTypeId INT)
BEGIN
  SELECT ParticipationNum FROM Participation WHERE S_M = p_S_M AND UseType = p_UseTypeId;
END
GO
-- ---------------------------------------------------------------------------------------------
-- Bills (BillManager)
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS GetBillTotalCount_Year_Period_Block_PNum_UseType
GO
-- p_IsShowTotalAmount: 1 counts bills with a zero total too, 0 only bills with an amount.
CREATE PROCEDURE GetBillTotalCount_Year_Period_Block_PNum_UseType(IN p_Year VARCHAR(20), IN p_Period INT, IN p_Block VARCHAR(50),
  IN p_PNum1 INT, IN p_PNum2 INT, IN p_UseType VARCHAR(20), IN p_IsShowTotalAmount BOOLEAN, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DECLARE v INT;
  SELECT COUNT(*) INTO v FROM Bill b JOIN Participation p ON p.ParticipationNum = b.ParticipationNum
  WHERE b.Year = p_Year AND b.Period = p_Period AND b.TaxDefinitionCode = p_TaxDefinitionCode
    AND b.ParticipationNum BETWEEN p_PNum1 AND p_PNum2
    AND (COALESCE(p_Block, '') = '' OR p.Block = p_Block)
    AND (COALESCE(p_UseType, '') = '' OR p.UseType = p_UseType)
    AND (COALESCE(p_IsShowTotalAmount, 0) OR b.TotalAmount <> 0);
  SELECT v AS BillsCount;
END
GO
DROP PROCEDURE IF EXISTS GetBillTotalCount_Year_Period_Block_PNum
GO
CREATE PROCEDURE GetBillTotalCount_Year_Period_Block_PNum(IN p_Year VARCHAR(20), IN p_Period INT, IN p_Block VARCHAR(50),
  IN p_PNum1 INT, IN p_PNum2 INT, IN p_IsShowTotalAmount BOOLEAN, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL GetBillTotalCount_Year_Period_Block_PNum_UseType(p_Year, p_Period, p_Block, p_PNum1, p_PNum2, NULL, p_IsShowTotalAmount, p_TaxDefinitionCode);
END
GO
DROP PROCEDURE IF EXISTS GetBillTotalCount_Year_Period_Block_PNum_Group_UseType
GO
CREATE PROCEDURE GetBillTotalCount_Year_Period_Block_PNum_Group_UseType(IN p_Year VARCHAR(20), IN p_Period INT, IN p_Block VARCHAR(50),
  IN p_PNum1 INT, IN p_PNum2 INT, IN p_Group INT, IN p_UseType VARCHAR(20), IN p_IsShowTotalAmount BOOLEAN, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DECLARE v INT;
  SELECT COUNT(*) INTO v FROM Bill b JOIN Participation p ON p.ParticipationNum = b.ParticipationNum
  WHERE b.Year = p_Year AND b.Period = p_Period AND b.TaxDefinitionCode = p_TaxDefinitionCode
    AND b.ParticipationNum BETWEEN p_PNum1 AND p_PNum2
    AND (COALESCE(p_Block, '') = '' OR p.Block = p_Block)
    AND (COALESCE(p_Group, 0) = 0 OR p.`Group` = p_Group)
    AND (COALESCE(p_UseType, '') = '' OR p.UseType = p_UseType)
    AND (COALESCE(p_IsShowTotalAmount, 0) OR b.TotalAmount <> 0);
  SELECT v AS BillsCount;
END
GO
DROP PROCEDURE IF EXISTS GetBillTotalCount_Year_Period_Block_PNum_Group
GO
CREATE PROCEDURE GetBillTotalCount_Year_Period_Block_PNum_Group(IN p_Year VARCHAR(20), IN p_Period INT, IN p_Block VARCHAR(50),
  IN p_PNum1 INT, IN p_PNum2 INT, IN p_Group INT, IN p_IsShowTotalAmount BOOLEAN, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL GetBillTotalCount_Year_Period_Block_PNum_Group_UseType(p_Year, p_Period, p_Block, p_PNum1, p_PNum2, p_Group, NULL, p_IsShowTotalAmount, p_TaxDefinitionCode);
END
GO
DROP PROCEDURE IF EXISTS DeleteBill_Period
GO
-- Deletes the bills (every charge type) of a period for a block, number range, use type and group, with their
-- extra items; refused (547) while a payment refers to one of them.
CREATE PROCEDURE DeleteBill_Period(IN p_Period INT, IN p_Year VARCHAR(20), IN p_Block VARCHAR(50), IN p_PNum1 INT, IN p_PNum2 INT,
  IN p_UseType VARCHAR(20), IN p_Group INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmp_BillDelete (BillCode BIGINT NOT NULL PRIMARY KEY, DepositID VARCHAR(50) NULL);
  INSERT INTO tmp_BillDelete (BillCode, DepositID)
  SELECT b.BillCode, b.DepositID FROM Bill b JOIN Participation p ON p.ParticipationNum = b.ParticipationNum
  WHERE b.Year = p_Year AND b.Period = p_Period AND b.ParticipationNum BETWEEN p_PNum1 AND p_PNum2
    AND (COALESCE(p_Block, '') = '' OR p.Block = p_Block)
    AND (COALESCE(p_UseType, '') = '' OR p.UseType = p_UseType)
    AND (COALESCE(p_Group, 0) = 0 OR p.`Group` = p_Group);
  IF EXISTS (SELECT 1 FROM tmp_BillDelete WHERE BillingBillPaid(DepositID)) THEN
    DROP TEMPORARY TABLE tmp_BillDelete;
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The DELETE statement conflicted with a REFERENCE constraint (Bill).';
  END IF;
  DELETE v FROM BillsVariable v JOIN tmp_BillDelete d ON d.BillCode = v.BillCode;
  DELETE b FROM Bill b JOIN tmp_BillDelete d ON d.BillCode = b.BillCode;
  DROP TEMPORARY TABLE tmp_BillDelete;
END
GO
DROP PROCEDURE IF EXISTS DeleteBill
GO
-- Deletes one bill with its extra items; refused (547) while a payment refers to it.
CREATE PROCEDURE DeleteBill(IN p_BillCode BIGINT)
BEGIN
  IF EXISTS (SELECT 1 FROM Bill WHERE BillCode = p_BillCode AND BillingBillPaid(DepositID)) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The DELETE statement conflicted with a REFERENCE constraint (Bill).';
  END IF;
  DELETE FROM BillsVariable WHERE BillCode = p_BillCode;
  DELETE FROM Bill WHERE BillCode = p_BillCode;
END
GO
DROP PROCEDURE IF EXISTS RemoveBill
GO
CREATE PROCEDURE RemoveBill(IN p_BillCode BIGINT)
BEGIN
  CALL DeleteBill(p_BillCode);
END
GO
DROP PROCEDURE IF EXISTS GetBill_Year_Period_AllUseType
GO
-- Whether bills of a period and charge type exist.
CREATE PROCEDURE GetBill_Year_Period_AllUseType(IN p_Year VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20), IN p_Period INT)
BEGIN
  SELECT BillCode FROM Bill WHERE Year = p_Year AND Period = p_Period AND TaxDefinitionCode = p_TaxDefinitionCode LIMIT 1;
END
GO
DROP PROCEDURE IF EXISTS GetBill_Year_Period
GO
CREATE PROCEDURE GetBill_Year_Period(IN p_Year VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20), IN p_Period INT, IN p_UseType VARCHAR(20))
BEGIN
  SELECT b.BillCode FROM Bill b JOIN Participation p ON p.ParticipationNum = b.ParticipationNum
  WHERE b.Year = p_Year AND b.Period = p_Period AND b.TaxDefinitionCode = p_TaxDefinitionCode
    AND (COALESCE(p_UseType, '') = '' OR p.UseType = p_UseType)
  LIMIT 1;
END
GO
DROP PROCEDURE IF EXISTS GetMaxBillCode
GO
-- The largest bill code of a period (NULL when it has none; the caller then starts at 1).
CREATE PROCEDURE GetMaxBillCode(IN p_Year VARCHAR(20), IN p_Period INT)
BEGIN
  SELECT MAX(BillCode) AS MaxBillCode FROM Bill WHERE Year = p_Year AND Period = p_Period;
END
GO
DROP PROCEDURE IF EXISTS GetMaxBillID
GO
CREATE PROCEDURE GetMaxBillID()
BEGIN
  SELECT MAX(BillCode) AS MaxBillID FROM Bill;
END
GO
DROP PROCEDURE IF EXISTS AddBill
GO
-- BillDate, IsPaid and PayDate are not sent: the bill is dated now and unpaid.
CREATE PROCEDURE AddBill(IN p_BillCode BIGINT, IN p_ParticipationNum INT, IN p_BillSerial VARCHAR(50), IN p_Year VARCHAR(4), IN p_Period INT,
  IN p_TotalAmount BIGINT, IN p_PreReadDate VARCHAR(20), IN p_NowReadDate VARCHAR(20), IN p_PreNum INT, IN p_NowNum INT,
  IN p_Abonman INT, IN p_Bedehkari BIGINT, IN p_Bestankari BIGINT, IN p_Tax INT, IN p_ExpirationDate VARCHAR(20),
  IN p_Description VARCHAR(500), IN p_BarCode LONGBLOB, IN p_FunctionAmount BIGINT, IN p_FeeAmount BIGINT, IN p_Isworking INT,
  IN p_TaxDefinitionCode VARCHAR(20), IN p_DepositId VARCHAR(50))
BEGIN
  INSERT INTO Bill (BillCode, ParticipationNum, BillSerial, Year, Period, TotalAmount, PreReadDate, NowReadDate, PreNum, NowNum,
    Abonman, Bedehkari, Bestankari, Tax, ExpirationDate, Description, BarCode, FunctionAmount, FeeAmount, IsWorking,
    TaxDefinitionCode, DepositID)
  VALUES (p_BillCode, p_ParticipationNum, COALESCE(p_BillSerial, ''), p_Year, p_Period, COALESCE(p_TotalAmount, 0),
    COALESCE(p_PreReadDate, ''), COALESCE(p_NowReadDate, ''), COALESCE(p_PreNum, 0), COALESCE(p_NowNum, 0), COALESCE(p_Abonman, 0),
    COALESCE(p_Bedehkari, 0), COALESCE(p_Bestankari, 0), COALESCE(p_Tax, 0), COALESCE(p_ExpirationDate, ''),
    COALESCE(p_Description, ''), p_BarCode, COALESCE(p_FunctionAmount, 0), COALESCE(p_FeeAmount, 0), COALESCE(p_Isworking, 1),
    p_TaxDefinitionCode, p_DepositId);
END
GO
DROP PROCEDURE IF EXISTS BillIsExist
GO
CREATE PROCEDURE BillIsExist(IN p_ParticipationNum INT, IN p_Year VARCHAR(20), IN p_Period INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT BillCode FROM Bill
  WHERE ParticipationNum = p_ParticipationNum AND Year = p_Year AND Period = p_Period AND TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS GetBill
GO
CREATE PROCEDURE GetBill(IN p_BillCode BIGINT)
BEGIN
  SELECT * FROM Bill WHERE BillCode = p_BillCode;
END
GO
DROP PROCEDURE IF EXISTS GetLastBill
GO
-- The latest bill of a subscription and charge type in one year.
CREATE PROCEDURE GetLastBill(IN p_ParticipationNum INT, IN p_Year VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT * FROM Bill
  WHERE ParticipationNum = p_ParticipationNum AND Year = p_Year AND TaxDefinitionCode = p_TaxDefinitionCode
  ORDER BY Period DESC, BillCode DESC LIMIT 1;
END
GO
DROP PROCEDURE IF EXISTS GetLastBillAll
GO
-- The latest bill of a subscription and charge type over all years.
CREATE PROCEDURE GetLastBillAll(IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT * FROM Bill
  WHERE ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode
  ORDER BY Year DESC, Period DESC, BillCode DESC LIMIT 1;
END
GO
DROP PROCEDURE IF EXISTS CheckBillSerial
GO
CREATE PROCEDURE CheckBillSerial(IN p_serial VARCHAR(50))
BEGIN
  SELECT BillCode FROM Bill WHERE BillSerial = p_serial LIMIT 1;
END
GO
DROP PROCEDURE IF EXISTS GetMaxBillSerial
GO
-- The largest numeric bill serial (NULL when there is none).
CREATE PROCEDURE GetMaxBillSerial()
BEGIN
  SELECT MAX(CAST(BillSerial AS UNSIGNED)) AS serial FROM Bill WHERE BillSerial REGEXP '^[0-9]+$';
END
GO
DROP PROCEDURE IF EXISTS GetBillsESS
GO
CREATE PROCEDURE GetBillsESS(IN p_Year VARCHAR(20))
BEGIN
  SELECT b.BillCode, b.BillSerial, b.ParticipationNum, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName,
         b.TaxDefinitionCode, COALESCE(t.Title, '') AS Title, b.Year, b.Period, b.TotalAmount, b.ExpirationDate, b.IsPaid
  FROM Bill b LEFT JOIN Participation p ON p.ParticipationNum = b.ParticipationNum LEFT JOIN Persons u ON u.S_M = p.S_M
    LEFT JOIN TaxDefinition t ON t.Code = b.TaxDefinitionCode
  WHERE b.Year = p_Year
  ORDER BY b.Period, b.ParticipationNum, b.BillCode;
END
GO
DROP PROCEDURE IF EXISTS GetBillsESSFull
GO
CREATE PROCEDURE GetBillsESSFull(IN p_Year VARCHAR(20))
BEGIN
  SELECT b.*, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName, p.S_M, p.Block, p.Address,
         COALESCE(t.Title, '') AS Title
  FROM Bill b LEFT JOIN Participation p ON p.ParticipationNum = b.ParticipationNum LEFT JOIN Persons u ON u.S_M = p.S_M
    LEFT JOIN TaxDefinition t ON t.Code = b.TaxDefinitionCode
  WHERE b.Year = p_Year
  ORDER BY b.Period, b.ParticipationNum, b.BillCode;
END
GO
DROP PROCEDURE IF EXISTS GetBillPrintRows
GO
-- The printed bill rows (GetBillESSForPrint, GetAllPeriodBillsESS*): the bill, subscriber, charge type and extra items.
CREATE PROCEDURE GetBillPrintRows(IN p_BillCode BIGINT, IN p_Year VARCHAR(20), IN p_Period INT, IN p_Block VARCHAR(50))
BEGIN
  SELECT b.*, BillingConsume(b.PreNum, b.NowNum, COALESCE(p.ContorCountLength, 4)) AS Consume,
         COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName, p.S_M, p.Block, p.Address, p.Pelak,
         p.PostalCode, p.CSerial, p.UseType, p.`Group`, COALESCE(t.Title, '') AS Title,
         v.P1, COALESCE(v.V1, 0) AS V1, v.P2, COALESCE(v.V2, 0) AS V2, v.P3, COALESCE(v.V3, 0) AS V3,
         v.P4, COALESCE(v.V4, 0) AS V4, v.P5, COALESCE(v.V5, 0) AS V5, v.P6, COALESCE(v.V6, 0) AS V6
  FROM Bill b LEFT JOIN Participation p ON p.ParticipationNum = b.ParticipationNum LEFT JOIN Persons u ON u.S_M = p.S_M
    LEFT JOIN TaxDefinition t ON t.Code = b.TaxDefinitionCode
    LEFT JOIN BillsVariable v ON v.Id = (SELECT MAX(v2.Id) FROM BillsVariable v2 WHERE v2.BillCode = b.BillCode)
  WHERE (p_BillCode IS NULL OR b.BillCode = p_BillCode)
    AND (p_Year IS NULL OR b.Year = p_Year) AND (p_Period IS NULL OR b.Period = p_Period)
    AND (p_Block IS NULL OR p.Block = p_Block)
  ORDER BY p.Block, b.ParticipationNum, b.BillCode;
END
GO
DROP PROCEDURE IF EXISTS GetBillESSForPrint
GO
CREATE PROCEDURE GetBillESSForPrint(IN p_BillCode BIGINT)
BEGIN
  CALL GetBillPrintRows(COALESCE(p_BillCode, -1), NULL, NULL, NULL);
END
GO
DROP PROCEDURE IF EXISTS GetAllPeriodBillsESS
GO
CREATE PROCEDURE GetAllPeriodBillsESS(IN p_Year VARCHAR(20), IN p_Period INT)
BEGIN
  CALL GetBillPrintRows(NULL, COALESCE(p_Year, ''), COALESCE(p_Period, -1), NULL);
END
GO
DROP PROCEDURE IF EXISTS GetAllPeriodBillsESSByBlock
GO
CREATE PROCEDURE GetAllPeriodBillsESSByBlock(IN p_Year VARCHAR(20), IN p_Period INT, IN p_Block VARCHAR(50))
BEGIN
  CALL GetBillPrintRows(NULL, COALESCE(p_Year, ''), COALESCE(p_Period, -1), COALESCE(p_Block, ''));
END
GO
DROP PROCEDURE IF EXISTS GetUserBills
GO
-- Every bill of the subscriptions of one national code.
CREATE PROCEDURE GetUserBills(IN p_S_M VARCHAR(20))
BEGIN
  SELECT b.* FROM Bill b JOIN Participation p ON p.ParticipationNum = b.ParticipationNum
  WHERE p.S_M = p_S_M
  ORDER BY b.Year, b.Period, b.ParticipationNum, b.BillCode;
END
GO
DROP PROCEDURE IF EXISTS GetUserBillRows
GO
-- A subscriber's bills (one subscription or every subscription of a national code), of one year or (p_Check = 1)
-- of every year, of one charge type or of all.
CREATE PROCEDURE GetUserBillRows(IN p_ParticipationNum INT, IN p_NationalCode VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20),
  IN p_Year VARCHAR(20), IN p_Check BOOLEAN)
BEGIN
  SELECT b.*, COALESCE(t.Title, '') AS Title, p.S_M, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName
  FROM Bill b JOIN Participation p ON p.ParticipationNum = b.ParticipationNum LEFT JOIN Persons u ON u.S_M = p.S_M
    LEFT JOIN TaxDefinition t ON t.Code = b.TaxDefinitionCode
  WHERE (p_ParticipationNum IS NULL OR b.ParticipationNum = p_ParticipationNum)
    AND (p_NationalCode IS NULL OR p.S_M = p_NationalCode)
    AND (p_TaxDefinitionCode IS NULL OR b.TaxDefinitionCode = p_TaxDefinitionCode)
    AND (COALESCE(p_Check, 0) OR b.Year = p_Year)
  ORDER BY b.Year, b.Period, b.ParticipationNum, b.BillCode;
END
GO
DROP PROCEDURE IF EXISTS GetUserBillsByYear
GO
CREATE PROCEDURE GetUserBillsByYear(IN p_ParticipationNum INT, IN p_Year VARCHAR(20), IN p_Check BOOLEAN)
BEGIN
  CALL GetUserBillRows(COALESCE(p_ParticipationNum, -1), NULL, NULL, p_Year, p_Check);
END
GO
DROP PROCEDURE IF EXISTS GetUserBillsByNatinalCode
GO
CREATE PROCEDURE GetUserBillsByNatinalCode(IN p_NationalCode VARCHAR(20), IN p_Year VARCHAR(20), IN p_Check BOOLEAN)
BEGIN
  CALL GetUserBillRows(NULL, COALESCE(p_NationalCode, ''), NULL, p_Year, p_Check);
END
GO
DROP PROCEDURE IF EXISTS GetUserBillsByYearAndTaxDefinitionCode
GO
CREATE PROCEDURE GetUserBillsByYearAndTaxDefinitionCode(IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20), IN p_Year VARCHAR(20),
  IN p_Check BOOLEAN)
BEGIN
  CALL GetUserBillRows(COALESCE(p_ParticipationNum, -1), NULL, COALESCE(p_TaxDefinitionCode, ''), p_Year, p_Check);
END
GO
DROP PROCEDURE IF EXISTS GetUserBillsByYearAndTaxDefinitionCodeNationalCode
GO
CREATE PROCEDURE GetUserBillsByYearAndTaxDefinitionCodeNationalCode(IN p_NationalCode VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20),
  IN p_Year VARCHAR(20), IN p_Check BOOLEAN)
BEGIN
  CALL GetUserBillRows(NULL, COALESCE(p_NationalCode, ''), COALESCE(p_TaxDefinitionCode, ''), p_Year, p_Check);
END
GO
DROP PROCEDURE IF EXISTS GetLastTaxBill
GO
-- The latest bill of each charge type of a subscription in one year.
CREATE PROCEDURE GetLastTaxBill(IN p_ParticipationNum INT, IN p_Year VARCHAR(20))
BEGIN
  SELECT b.*, COALESCE(t.Title, '') AS Title FROM Bill b LEFT JOIN TaxDefinition t ON t.Code = b.TaxDefinitionCode
  WHERE b.ParticipationNum = p_ParticipationNum AND b.Year = p_Year
    AND NOT EXISTS (SELECT 1 FROM Bill b2 WHERE b2.ParticipationNum = b.ParticipationNum AND b2.Year = b.Year
                    AND b2.TaxDefinitionCode = b.TaxDefinitionCode
                    AND (b2.Period > b.Period OR (b2.Period = b.Period AND b2.BillCode > b.BillCode)))
  ORDER BY b.TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS GetMaxNowReadDate
GO
CREATE PROCEDURE GetMaxNowReadDate(IN p_ParticipationNum INT, IN p_Year VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT MAX(NowReadDate) AS MaxNowReadDate, MAX(PreReadDate) AS MaxPreReadDate FROM Bill
  WHERE ParticipationNum = p_ParticipationNum AND Year = p_Year AND TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS GetMaxperNowReadDate
GO
-- The latest previous and current read dates of each subscription and charge type in one year.
CREATE PROCEDURE GetMaxperNowReadDate(IN p_Year VARCHAR(20))
BEGIN
  SELECT ParticipationNum, TaxDefinitionCode, MAX(PreReadDate) AS MaxPreReadDate, MAX(NowReadDate) AS MaxNowReadDate
  FROM Bill WHERE Year = p_Year
  GROUP BY ParticipationNum, TaxDefinitionCode
  ORDER BY ParticipationNum, TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS GetBlocksBedehi
GO
-- Per block: subscriptions, debtors and the sum of their debts in one year.
CREATE PROCEDURE GetBlocksBedehi(IN p_Year VARCHAR(20))
BEGIN
  SELECT x.Block, COUNT(*) AS ParticipationCount, SUM(x.Bedehi > 0) AS DebtorCount,
         SUM(IF(x.Bedehi > 0, x.Bedehi, 0)) AS Bedehi
  FROM (SELECT p.Block, BillingDebt(p_Year, p.ParticipationNum) AS Bedehi FROM Participation p) x
  GROUP BY x.Block
  ORDER BY x.Block;
END
GO
DROP PROCEDURE IF EXISTS GetAllPayments
GO
-- A subscription's payments of one year: bank slips and desk payments.
CREATE PROCEDURE GetAllPayments(IN p_ParticipationNum INT, IN p_Year VARCHAR(20))
BEGIN
  SELECT x.*, COALESCE(t.Title, '') AS Title FROM (
    SELECT 'Slip' AS PaymentType, s.PaymentNum, s.ParticipationNum, s.TaxDefinitionCode, s.Amount, s.PayDate, s.PayerName,
           s.SlipNumber, s.VarizIdentity, s.Year, s.Description
    FROM TaxSlipPaymentDoc s WHERE s.ParticipationNum = p_ParticipationNum AND s.Year = p_Year
    UNION ALL
    SELECT 'Desk', d.PaymentNum, d.ParticipationNum, d.TaxDefinitionCode, d.Amount, d.PayDate, d.PayerName,
           '', '', d.Year, d.Description
    FROM TaxDirectPaymentDoc d WHERE d.ParticipationNum = p_ParticipationNum AND d.Year = p_Year) x
    LEFT JOIN TaxDefinition t ON t.Code = x.TaxDefinitionCode
  ORDER BY x.PayDate, x.PaymentNum;
END
GO
DROP PROCEDURE IF EXISTS GetPrintPaymentDocsWithDate
GO
-- The payments of one year made between two dates ("YYYY/MM/DD", ends included).
CREATE PROCEDURE GetPrintPaymentDocsWithDate(IN p_StartDate VARCHAR(20), IN p_EndDate VARCHAR(20), IN p_Year VARCHAR(20))
BEGIN
  DECLARE v_Start VARCHAR(20) DEFAULT COALESCE(TaxPersianDate(p_StartDate), p_StartDate);
  DECLARE v_End VARCHAR(20) DEFAULT COALESCE(TaxPersianDate(p_EndDate), p_EndDate);
  SELECT x.*, COALESCE(u.FirstName, '') AS FirstName, COALESCE(u.LastName, '') AS LastName, p.Block,
         COALESCE(t.Title, '') AS Title FROM (
    SELECT 'Slip' AS PaymentType, s.PaymentNum, s.ParticipationNum, s.TaxDefinitionCode, s.Amount, s.PayDate, s.PayerName,
           s.SlipNumber, s.VarizIdentity, s.Year, s.Description
    FROM TaxSlipPaymentDoc s WHERE s.Year = p_Year AND s.PayDate BETWEEN v_Start AND v_End
    UNION ALL
    SELECT 'Desk', d.PaymentNum, d.ParticipationNum, d.TaxDefinitionCode, d.Amount, d.PayDate, d.PayerName,
           '', '', d.Year, d.Description
    FROM TaxDirectPaymentDoc d WHERE d.Year = p_Year AND d.PayDate BETWEEN v_Start AND v_End) x
    LEFT JOIN Participation p ON p.ParticipationNum = x.ParticipationNum LEFT JOIN Persons u ON u.S_M = p.S_M
    LEFT JOIN TaxDefinition t ON t.Code = x.TaxDefinitionCode
  ORDER BY x.PayDate, x.PaymentNum;
END
GO
-- ---------------------------------------------------------------------------------------------
-- Extra bill items (BillsVariableManager, CustomeFieldManager)
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS AddBillsVariable
GO
CREATE PROCEDURE AddBillsVariable(IN p_BillCode BIGINT, IN p_P1 VARCHAR(100), IN p_V1 INT, IN p_P2 VARCHAR(100), IN p_V2 INT,
  IN p_P3 VARCHAR(100), IN p_V3 INT, IN p_P4 VARCHAR(100), IN p_V4 INT, IN p_P5 VARCHAR(100), IN p_V5 INT,
  IN p_P6 VARCHAR(100), IN p_V6 INT)
BEGIN
  INSERT INTO BillsVariable (BillCode, P1, V1, P2, V2, P3, V3, P4, V4, P5, V5, P6, V6)
  VALUES (p_BillCode, p_P1, COALESCE(p_V1, 0), p_P2, COALESCE(p_V2, 0), p_P3, COALESCE(p_V3, 0), p_P4, COALESCE(p_V4, 0),
    p_P5, COALESCE(p_V5, 0), p_P6, COALESCE(p_V6, 0));
END
GO
DROP PROCEDURE IF EXISTS GetBillsVariableWithBillsCode
GO
CREATE PROCEDURE GetBillsVariableWithBillsCode(IN p_BillsCode BIGINT)
BEGIN
  SELECT * FROM BillsVariable WHERE BillCode = p_BillsCode ORDER BY Id;
END
GO
DROP PROCEDURE IF EXISTS GetCustomeFieldName
GO
-- Returns 1 when an item of that name exists.
CREATE PROCEDURE GetCustomeFieldName(IN p_FieldName VARCHAR(100), OUT p_ReturnValue INT)
BEGIN
  SET p_ReturnValue = EXISTS (SELECT 1 FROM CustomeField WHERE FieldName = p_FieldName);
END
GO
DROP PROCEDURE IF EXISTS GetCustomeFieldNameWithId
GO
-- Returns 1 when another item (not p_Id) has that name.
CREATE PROCEDURE GetCustomeFieldNameWithId(IN p_FieldName VARCHAR(100), IN p_Id INT, OUT p_ReturnValue INT)
BEGIN
  SET p_ReturnValue = EXISTS (SELECT 1 FROM CustomeField WHERE FieldName = p_FieldName AND Id <> p_Id);
END
GO
DROP PROCEDURE IF EXISTS AddCustomeField
GO
CREATE PROCEDURE AddCustomeField(IN p_FieldName VARCHAR(100), IN p_FieldAmount INT)
BEGIN
  INSERT INTO CustomeField (FieldName, FieldAmount) VALUES (p_FieldName, COALESCE(p_FieldAmount, 0));
END
GO
DROP PROCEDURE IF EXISTS EditCustomeField
GO
CREATE PROCEDURE EditCustomeField(IN p_FieldName VARCHAR(100), IN p_FieldAmount INT)
BEGIN
  UPDATE CustomeField SET FieldAmount = COALESCE(p_FieldAmount, 0) WHERE FieldName = p_FieldName;
END
GO
DROP PROCEDURE IF EXISTS GetCustomeField
GO
CREATE PROCEDURE GetCustomeField()
BEGIN
  SELECT Id, FieldName, FieldAmount FROM CustomeField ORDER BY Id;
END
GO
DROP PROCEDURE IF EXISTS RemoveCustomeField
GO
CREATE PROCEDURE RemoveCustomeField(IN p_Id INT)
BEGIN
  DELETE FROM CustomeField WHERE Id = p_Id;
END
GO
DROP PROCEDURE IF EXISTS RemoveCustomeFields
GO
CREATE PROCEDURE RemoveCustomeFields()
BEGIN
  DELETE FROM CustomeField;
END
GO
-- ---------------------------------------------------------------------------------------------
-- Tariff bands (AbBahaManager)
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS GetAbBahaList
GO
-- The bands of one charge type (of every type when none is given), in ascending order as GetFee needs them.
CREATE PROCEDURE GetAbBahaList(IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT a.Id, a.`Min`, a.`Max`, a.Price, a.TaxDefinitionCode AS Code, COALESCE(t.Title, '') AS Title
  FROM AbBaha a LEFT JOIN TaxDefinition t ON t.Code = a.TaxDefinitionCode
  WHERE p_TaxDefinitionCode IS NULL OR a.TaxDefinitionCode = p_TaxDefinitionCode
  ORDER BY a.TaxDefinitionCode, a.`Min`, a.`Max`;
END
GO
DROP PROCEDURE IF EXISTS AddAbBaha
GO
CREATE PROCEDURE AddAbBaha(IN p_Min INT, IN p_Max INT, IN p_Price BIGINT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  INSERT INTO AbBaha (`Min`, `Max`, Price, TaxDefinitionCode) VALUES (p_Min, p_Max, p_Price, p_TaxDefinitionCode);
END
GO
DROP PROCEDURE IF EXISTS RemoveAllAbBaha
GO
CREATE PROCEDURE RemoveAllAbBaha(IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DELETE FROM AbBaha WHERE TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
-- ==== end billing ====
-- ==== tax ====
-- ---------------------------------------------------------------------------------------------
-- Tax helpers (not called by the C#; used by the tax procedures and open to billing's debt procedures)
-- ---------------------------------------------------------------------------------------------
DROP FUNCTION IF EXISTS TaxPersianDate
GO
-- A Persian date "y/m/d" as the PersianDate type accepts it, returned zero-padded "YYYY/MM/DD"; NULL when it is no date.
CREATE FUNCTION TaxPersianDate(p_Date VARCHAR(50)) RETURNS VARCHAR(10) DETERMINISTIC NO SQL
BEGIN
  DECLARE v VARCHAR(50) DEFAULT TRIM(p_Date);
  DECLARE y INT;
  DECLARE m INT;
  DECLARE d INT;
  IF v IS NULL OR v NOT REGEXP '^[0-9]{1,4}/[0-9]{1,2}/[0-9]{1,2}$' THEN
    RETURN NULL;
  END IF;
  SET y = SUBSTRING_INDEX(v, '/', 1);
  SET m = SUBSTRING_INDEX(SUBSTRING_INDEX(v, '/', 2), '/', -1);
  SET d = SUBSTRING_INDEX(v, '/', -1);
  IF y < 1 OR m < 1 OR m > 12 OR d < 1
     OR d > IF(m <= 6, 31, IF(m <= 11, 30, IF(MOD(y, 33) IN (1, 5, 9, 13, 17, 22, 26, 30), 30, 29))) THEN
    RETURN NULL;
  END IF;
  RETURN CONCAT(LPAD(y, 4, '0'), '/', LPAD(m, 2, '0'), '/', LPAD(d, 2, '0'));
END
GO
DROP FUNCTION IF EXISTS TaxCharged
GO
-- What a subscription owes for one tax in one year before payments: opening balance, balance carried into
-- the year, and the year's bills (each bill's own charge: its total less the earlier debt/credit it shows).
CREATE FUNCTION TaxCharged(p_Year VARCHAR(4), p_ParticipationNum INT, p_TaxDefinitionCode VARCHAR(20)) RETURNS BIGINT READS SQL DATA
BEGIN
  RETURN
    (SELECT COALESCE(SUM(Bedehkar - Bestankar), 0) FROM TaxInitialDoc
      WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode)
  + (SELECT COALESCE(SUM(Bedehkar - Bestankar), 0) FROM TaxEndDoc
      WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode)
  + (SELECT COALESCE(SUM(TotalAmount - Bedehkari + Bestankari), 0) FROM Bill
      WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode);
END
GO
DROP FUNCTION IF EXISTS TaxPaid
GO
-- What a subscription paid for one tax in one year: bank slips (and online payments) plus desk payments.
CREATE FUNCTION TaxPaid(p_Year VARCHAR(4), p_ParticipationNum INT, p_TaxDefinitionCode VARCHAR(20)) RETURNS BIGINT READS SQL DATA
BEGIN
  RETURN
    (SELECT COALESCE(SUM(Amount), 0) FROM TaxSlipPaymentDoc
      WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode)
  + (SELECT COALESCE(SUM(Amount), 0) FROM TaxDirectPaymentDoc
      WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode);
END
GO
DROP FUNCTION IF EXISTS TaxDebt
GO
-- The debt (negative: credit) of a subscription for one tax in one year.
CREATE FUNCTION TaxDebt(p_Year VARCHAR(4), p_ParticipationNum INT, p_TaxDefinitionCode VARCHAR(20)) RETURNS BIGINT READS SQL DATA
BEGIN
  RETURN TaxCharged(p_Year, p_ParticipationNum, p_TaxDefinitionCode) - TaxPaid(p_Year, p_ParticipationNum, p_TaxDefinitionCode);
END
GO
DROP PROCEDURE IF EXISTS TaxFeeList
GO
-- The fees of one subscription (or of every subscription of one national code) in one year, optionally of one tax:
-- charged, paid and remaining. p_Check = 1: only fees with something charged or paid; 0: every tax type.
CREATE PROCEDURE TaxFeeList(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_ParticipationNum INT, IN p_NationalCode VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT f.Year, f.ParticipationNum, f.TaxDefinitionCode, f.Title, f.Charged, f.Paid, f.Charged - f.Paid AS Remaining
  FROM (SELECT p_Year AS Year, p.ParticipationNum, t.Code AS TaxDefinitionCode, t.Title,
               TaxCharged(p_Year, p.ParticipationNum, t.Code) AS Charged,
               TaxPaid(p_Year, p.ParticipationNum, t.Code) AS Paid
        FROM Participation p CROSS JOIN TaxDefinition t
        WHERE (p_ParticipationNum IS NULL OR p.ParticipationNum = p_ParticipationNum)
          AND (p_NationalCode IS NULL OR p.S_M = p_NationalCode)
          AND (p_TaxDefinitionCode IS NULL OR t.Code = p_TaxDefinitionCode)) f
  WHERE NOT COALESCE(p_Check, 0) OR f.Charged <> 0 OR f.Paid <> 0
  ORDER BY f.ParticipationNum, f.TaxDefinitionCode;
END
GO
-- ---------------------------------------------------------------------------------------------
-- Opening balances (TaxInitialDocManagment in MyClasses.cs)
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS AddTaxInitialDoc
GO
-- The caller sends the tax code as @TaxDefinitionCod; @TaxDefinitionCode is taken as well.
CREATE PROCEDURE AddTaxInitialDoc(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_Bedehkar BIGINT, IN p_Bestankar BIGINT,
  IN p_TaxDefinitionCod VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DECLARE v_Code VARCHAR(20) DEFAULT COALESCE(p_TaxDefinitionCod, p_TaxDefinitionCode);
  IF v_Code IS NULL THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 515, MESSAGE_TEXT = 'Cannot insert the value NULL into column TaxDefinitionCode, table TaxInitialDoc.';
  END IF;
  IF NOT EXISTS (SELECT 1 FROM Participation WHERE ParticipationNum = p_ParticipationNum)
     OR NOT EXISTS (SELECT 1 FROM TaxDefinition WHERE Code = v_Code) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The INSERT statement conflicted with a FOREIGN KEY constraint (TaxInitialDoc).';
  END IF;
  IF EXISTS (SELECT 1 FROM TaxInitialDoc WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = v_Code) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 2627, MESSAGE_TEXT = 'Violation of PRIMARY KEY constraint. Cannot insert duplicate key in object TaxInitialDoc.';
  END IF;
  INSERT INTO TaxInitialDoc (Year, ParticipationNum, TaxDefinitionCode, Bedehkar, Bestankar)
  VALUES (p_Year, p_ParticipationNum, v_Code, p_Bedehkar, p_Bestankar);
END
GO
DROP PROCEDURE IF EXISTS UpdateTaxInitialDoc
GO
CREATE PROCEDURE UpdateTaxInitialDoc(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_Bedehkar BIGINT, IN p_Bestankar BIGINT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  UPDATE TaxInitialDoc SET Bedehkar = p_Bedehkar, Bestankar = p_Bestankar
  WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS DeleteTaxInitialDoc
GO
CREATE PROCEDURE DeleteTaxInitialDoc(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DELETE FROM TaxInitialDoc WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS DeleteTaxInitialDocs
GO
CREATE PROCEDURE DeleteTaxInitialDocs(IN p_TaxDefinitionCode VARCHAR(20), IN p_Year VARCHAR(4))
BEGIN
  DELETE FROM TaxInitialDoc WHERE Year = p_Year AND TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc
GO
CREATE PROCEDURE GetTaxInitialDoc()
BEGIN
  SELECT Year, ParticipationNum, TaxDefinitionCode, Bedehkar, Bestankar FROM TaxInitialDoc
  ORDER BY Year, ParticipationNum, TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc_PrimaryKey
GO
CREATE PROCEDURE GetTaxInitialDoc_PrimaryKey(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT Year, ParticipationNum, TaxDefinitionCode, Bedehkar, Bestankar FROM TaxInitialDoc
  WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS TaxInitialDocList
GO
-- Opening balances of one year for one subscription or national code, optionally of one tax.
-- p_Check = 1: only the balances entered; 0: every tax type of each subscription, 0/0 where none was entered.
CREATE PROCEDURE TaxInitialDocList(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_ParticipationNum INT, IN p_NationalCode VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT p_Year AS Year, p.ParticipationNum, t.Code AS TaxDefinitionCode,
         COALESCE(d.Bedehkar, 0) AS Bedehkar, COALESCE(d.Bestankar, 0) AS Bestankar
  FROM Participation p CROSS JOIN TaxDefinition t
  LEFT JOIN TaxInitialDoc d ON d.Year = p_Year AND d.ParticipationNum = p.ParticipationNum AND d.TaxDefinitionCode = t.Code
  WHERE (p_ParticipationNum IS NULL OR p.ParticipationNum = p_ParticipationNum)
    AND (p_NationalCode IS NULL OR p.S_M = p_NationalCode)
    AND (p_TaxDefinitionCode IS NULL OR t.Code = p_TaxDefinitionCode)
    AND (NOT COALESCE(p_Check, 0) OR d.Year IS NOT NULL)
  ORDER BY p.ParticipationNum, t.Code;
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc_ParticipationNum
GO
CREATE PROCEDURE GetTaxInitialDoc_ParticipationNum(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_ParticipationNum INT)
BEGIN
  CALL TaxInitialDocList(p_Year, p_Check, COALESCE(p_ParticipationNum, -1), NULL, NULL);
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc_NationalCode
GO
CREATE PROCEDURE GetTaxInitialDoc_NationalCode(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_NationalCode VARCHAR(20))
BEGIN
  CALL TaxInitialDocList(p_Year, p_Check, NULL, COALESCE(p_NationalCode, ''), NULL);
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc_ParticipationNumTaxDefinitionCode
GO
CREATE PROCEDURE GetTaxInitialDoc_ParticipationNumTaxDefinitionCode(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT Year, ParticipationNum, TaxDefinitionCode, Bedehkar, Bestankar FROM TaxInitialDoc
  WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc_ParticipationNumForOneTax
GO
CREATE PROCEDURE GetTaxInitialDoc_ParticipationNumForOneTax(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL TaxInitialDocList(p_Year, p_Check, COALESCE(p_ParticipationNum, -1), NULL, COALESCE(p_TaxDefinitionCode, ''));
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc_NationalCodeForOneTax
GO
CREATE PROCEDURE GetTaxInitialDoc_NationalCodeForOneTax(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_NationalCode VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL TaxInitialDocList(p_Year, p_Check, NULL, COALESCE(p_NationalCode, ''), COALESCE(p_TaxDefinitionCode, ''));
END
GO
DROP PROCEDURE IF EXISTS AddTaxEndDocs
GO
CREATE PROCEDURE AddTaxEndDocs(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_Bedehkar BIGINT, IN p_Bestankar BIGINT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  INSERT INTO TaxEndDoc (Year, ParticipationNum, TaxDefinitionCode, Bedehkar, Bestankar)
  VALUES (p_Year, p_ParticipationNum, p_TaxDefinitionCode, p_Bedehkar, p_Bestankar);
END
GO
DROP PROCEDURE IF EXISTS GetDeptAmountAndAddTaxEndDocs
GO
-- Year end for one subscription: the debt (or credit) of each tax in StartYear is carried into EndYear as its
-- end documents; running it again replaces what it carried before.
CREATE PROCEDURE GetDeptAmountAndAddTaxEndDocs(IN p_StartYear VARCHAR(4), IN p_EndYear VARCHAR(4), IN p_ParticipationNum INT)
BEGIN
  DELETE FROM TaxEndDoc WHERE Year = p_EndYear AND ParticipationNum = p_ParticipationNum;
  INSERT INTO TaxEndDoc (Year, ParticipationNum, TaxDefinitionCode, Bedehkar, Bestankar)
  SELECT p_EndYear, p_ParticipationNum, c.Code, GREATEST(c.Debt, 0), GREATEST(-c.Debt, 0)
  FROM (SELECT Code, TaxDebt(p_StartYear, p_ParticipationNum, Code) AS Debt FROM TaxDefinition) c
  WHERE c.Debt <> 0;
END
GO
-- ---------------------------------------------------------------------------------------------
-- Payments by bank slip (TaxSlipPaymentDocMangment.cs)
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS AddTaxSlipPaymentDoc
GO
CREATE PROCEDURE AddTaxSlipPaymentDoc(IN p_PaymentNum VARCHAR(20), IN p_ParticipationNum INT, IN p_Amount BIGINT, IN p_PayDate VARCHAR(50),
  IN p_PayerName VARCHAR(100), IN p_SlipNumber VARCHAR(50), IN p_AccountId VARCHAR(50), IN p_Year VARCHAR(4), IN p_Description VARCHAR(500),
  IN p_VarizIdentity VARCHAR(50), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DECLARE v_PayDate VARCHAR(10) DEFAULT TaxPersianDate(p_PayDate);
  IF v_PayDate IS NULL THEN
    SIGNAL SQLSTATE '22007' SET MYSQL_ERRNO = 6522, MESSAGE_TEXT = 'PersianDate: the pay date is not a valid date.';
  END IF;
  IF NOT EXISTS (SELECT 1 FROM Participation WHERE ParticipationNum = p_ParticipationNum) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The INSERT statement conflicted with a FOREIGN KEY constraint (TaxSlipPaymentDoc.ParticipationNum).';
  END IF;
  INSERT INTO TaxSlipPaymentDoc (PaymentNum, ParticipationNum, TaxDefinitionCode, Amount, PayDate, PayerName, SlipNumber, AccountId, Year, Description, VarizIdentity)
  VALUES (p_PaymentNum, p_ParticipationNum, p_TaxDefinitionCode, p_Amount, v_PayDate, p_PayerName, p_SlipNumber, p_AccountId, p_Year, p_Description, p_VarizIdentity);
END
GO
DROP PROCEDURE IF EXISTS UpdateTaxSlipPaymentDoc
GO
CREATE PROCEDURE UpdateTaxSlipPaymentDoc(IN p_PaymentNum VARCHAR(20), IN p_ParticipationNum INT, IN p_Amount BIGINT, IN p_PayDate VARCHAR(50),
  IN p_PayerName VARCHAR(100), IN p_SlipNumber VARCHAR(50), IN p_AccountId VARCHAR(50), IN p_Year VARCHAR(4), IN p_Description VARCHAR(500),
  IN p_VarizIdentity VARCHAR(50), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DECLARE v_PayDate VARCHAR(10) DEFAULT TaxPersianDate(p_PayDate);
  IF v_PayDate IS NULL THEN
    SIGNAL SQLSTATE '22007' SET MYSQL_ERRNO = 6522, MESSAGE_TEXT = 'PersianDate: the pay date is not a valid date.';
  END IF;
  IF NOT EXISTS (SELECT 1 FROM Participation WHERE ParticipationNum = p_ParticipationNum) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The UPDATE statement conflicted with a FOREIGN KEY constraint (TaxSlipPaymentDoc.ParticipationNum).';
  END IF;
  UPDATE TaxSlipPaymentDoc SET ParticipationNum = p_ParticipationNum, TaxDefinitionCode = p_TaxDefinitionCode, Amount = p_Amount,
    PayDate = v_PayDate, PayerName = p_PayerName, SlipNumber = p_SlipNumber, AccountId = p_AccountId, Year = p_Year,
    Description = p_Description, VarizIdentity = p_VarizIdentity
  WHERE PaymentNum = p_PaymentNum;
END
GO
DROP PROCEDURE IF EXISTS DeleteTaxSlipPaymentDoc
GO
CREATE PROCEDURE DeleteTaxSlipPaymentDoc(IN p_PaymentNum VARCHAR(20))
BEGIN
  DELETE FROM TaxSlipPaymentDoc WHERE PaymentNum = p_PaymentNum;
END
GO
DROP PROCEDURE IF EXISTS GetTaxSlipPaymentDoc
GO
CREATE PROCEDURE GetTaxSlipPaymentDoc(IN p_PaymentNum VARCHAR(20))
BEGIN
  SELECT PaymentNum, ParticipationNum, TaxDefinitionCode, Amount, PayDate, PayerName, SlipNumber, AccountId, Year, Description, VarizIdentity
  FROM TaxSlipPaymentDoc WHERE PaymentNum = p_PaymentNum;
END
GO
DROP PROCEDURE IF EXISTS GetMaxSlipPaymentNum
GO
-- The numeric maximum, so "10" comes after "9"; no row gives NULL.
CREATE PROCEDURE GetMaxSlipPaymentNum()
BEGIN
  SELECT MAX(CAST(PaymentNum AS SIGNED)) AS MaxPaymentNum FROM TaxSlipPaymentDoc;
END
GO
DROP PROCEDURE IF EXISTS GetVarizIdentity
GO
-- Returns how many slip payments already carry this deposit id (0: none).
CREATE PROCEDURE GetVarizIdentity(IN p_VarizIdentity VARCHAR(50), OUT p_ReturnValue INT)
BEGIN
  SELECT COUNT(*) INTO p_ReturnValue FROM TaxSlipPaymentDoc WHERE VarizIdentity = p_VarizIdentity AND VarizIdentity <> '';
END
GO
DROP PROCEDURE IF EXISTS GetFishNumber
GO
-- Returns how many slip payments already carry this slip number (0: none).
CREATE PROCEDURE GetFishNumber(IN p_FishNumber VARCHAR(50), OUT p_ReturnValue INT)
BEGIN
  SELECT COUNT(*) INTO p_ReturnValue FROM TaxSlipPaymentDoc WHERE SlipNumber = p_FishNumber AND SlipNumber <> '';
END
GO
DROP PROCEDURE IF EXISTS GetTaxSlipPaymentDocExist
GO
CREATE PROCEDURE GetTaxSlipPaymentDocExist(IN p_SlipNumber VARCHAR(50))
BEGIN
  SELECT PaymentNum FROM TaxSlipPaymentDoc WHERE SlipNumber = p_SlipNumber;
END
GO
DROP PROCEDURE IF EXISTS GetTaxSlipPaymentDocTax
GO
CREATE PROCEDURE GetTaxSlipPaymentDocTax(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_Check BOOLEAN)
BEGIN
  CALL TaxFeeList(p_Year, p_Check, COALESCE(p_ParticipationNum, -1), NULL, NULL);
END
GO
DROP PROCEDURE IF EXISTS GetTaxSlipPaymentDocTaxByNationalCode
GO
CREATE PROCEDURE GetTaxSlipPaymentDocTaxByNationalCode(IN p_Year VARCHAR(4), IN p_NationalCode VARCHAR(20), IN p_Check BOOLEAN)
BEGIN
  CALL TaxFeeList(p_Year, p_Check, NULL, COALESCE(p_NationalCode, ''), NULL);
END
GO
DROP PROCEDURE IF EXISTS GetTaxSlipPaymentDocTaxTaxDefinitionCode
GO
CREATE PROCEDURE GetTaxSlipPaymentDocTaxTaxDefinitionCode(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL TaxFeeList(p_Year, p_Check, COALESCE(p_ParticipationNum, -1), NULL, COALESCE(p_TaxDefinitionCode, ''));
END
GO
DROP PROCEDURE IF EXISTS GetTaxSlipPaymentDocTaxTaxDefinitionCode2
GO
CREATE PROCEDURE GetTaxSlipPaymentDocTaxTaxDefinitionCode2(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_NationalCode VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL TaxFeeList(p_Year, p_Check, NULL, COALESCE(p_NationalCode, ''), COALESCE(p_TaxDefinitionCode, ''));
END
GO
-- ---------------------------------------------------------------------------------------------
-- Payments at the desk (TaxDirectPaymentDocManagment.cs)
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS AddTaxDirectPaymentDoc
GO
CREATE PROCEDURE AddTaxDirectPaymentDoc(IN p_PaymentNum VARCHAR(20), IN p_ParticipationNum INT, IN p_Amount BIGINT, IN p_PayDate VARCHAR(50),
  IN p_PayerName VARCHAR(100), IN p_ReceiverName VARCHAR(100), IN p_Year VARCHAR(4), IN p_Description VARCHAR(500), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DECLARE v_PayDate VARCHAR(10) DEFAULT TaxPersianDate(p_PayDate);
  IF p_TaxDefinitionCode IS NULL THEN
    SIGNAL SQLSTATE '42000' SET MYSQL_ERRNO = 201, MESSAGE_TEXT = 'Procedure or function AddTaxDirectPaymentDoc expects parameter @TaxDefinitionCode, which was not supplied.';
  END IF;
  IF v_PayDate IS NULL THEN
    SIGNAL SQLSTATE '22007' SET MYSQL_ERRNO = 6522, MESSAGE_TEXT = 'PersianDate: the pay date is not a valid date.';
  END IF;
  IF NOT EXISTS (SELECT 1 FROM Participation WHERE ParticipationNum = p_ParticipationNum) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The INSERT statement conflicted with a FOREIGN KEY constraint (TaxDirectPaymentDoc.ParticipationNum).';
  END IF;
  INSERT INTO TaxDirectPaymentDoc (PaymentNum, ParticipationNum, TaxDefinitionCode, Amount, PayDate, PayerName, ReceiverName, Year, Description)
  VALUES (p_PaymentNum, p_ParticipationNum, p_TaxDefinitionCode, p_Amount, v_PayDate, p_PayerName, p_ReceiverName, p_Year, p_Description);
END
GO
DROP PROCEDURE IF EXISTS UpdateTaxDirectPaymentDoc
GO
CREATE PROCEDURE UpdateTaxDirectPaymentDoc(IN p_PaymentNum VARCHAR(20), IN p_ParticipationNum INT, IN p_Amount BIGINT, IN p_PayDate VARCHAR(50),
  IN p_PayerName VARCHAR(100), IN p_ReceiverName VARCHAR(100), IN p_Year VARCHAR(4), IN p_Description VARCHAR(500), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DECLARE v_PayDate VARCHAR(10) DEFAULT TaxPersianDate(p_PayDate);
  IF v_PayDate IS NULL THEN
    SIGNAL SQLSTATE '22007' SET MYSQL_ERRNO = 6522, MESSAGE_TEXT = 'PersianDate: the pay date is not a valid date.';
  END IF;
  IF NOT EXISTS (SELECT 1 FROM Participation WHERE ParticipationNum = p_ParticipationNum) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The UPDATE statement conflicted with a FOREIGN KEY constraint (TaxDirectPaymentDoc.ParticipationNum).';
  END IF;
  UPDATE TaxDirectPaymentDoc SET ParticipationNum = p_ParticipationNum, TaxDefinitionCode = p_TaxDefinitionCode, Amount = p_Amount,
    PayDate = v_PayDate, PayerName = p_PayerName, ReceiverName = p_ReceiverName, Year = p_Year, Description = p_Description
  WHERE PaymentNum = p_PaymentNum;
END
GO
DROP PROCEDURE IF EXISTS DeleteTaxDirectPaymentDoc
GO
CREATE PROCEDURE DeleteTaxDirectPaymentDoc(IN p_PaymentNum VARCHAR(20))
BEGIN
  DELETE FROM TaxDirectPaymentDoc WHERE PaymentNum = p_PaymentNum;
END
GO
DROP PROCEDURE IF EXISTS GetTaxDirectPaymentDoc
GO
CREATE PROCEDURE GetTaxDirectPaymentDoc(IN p_PaymentNum VARCHAR(20))
BEGIN
  SELECT PaymentNum, ParticipationNum, TaxDefinitionCode, Amount, PayDate, PayerName, ReceiverName, Year, Description
  FROM TaxDirectPaymentDoc WHERE PaymentNum = p_PaymentNum;
END
GO
DROP PROCEDURE IF EXISTS GetMaxPaymentNum
GO
-- The numeric maximum, so "10" comes after "9"; no row gives NULL.
CREATE PROCEDURE GetMaxPaymentNum()
BEGIN
  SELECT MAX(CAST(PaymentNum AS SIGNED)) AS MaxPaymentNum FROM TaxDirectPaymentDoc;
END
GO
DROP PROCEDURE IF EXISTS GetTaxPaymentDocTax
GO
CREATE PROCEDURE GetTaxPaymentDocTax(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_Check BOOLEAN)
BEGIN
  CALL TaxFeeList(p_Year, p_Check, COALESCE(p_ParticipationNum, -1), NULL, NULL);
END
GO
DROP PROCEDURE IF EXISTS GetTaxPaymentDocTaxByNationalCode
GO
CREATE PROCEDURE GetTaxPaymentDocTaxByNationalCode(IN p_Year VARCHAR(4), IN p_NationalCode VARCHAR(20), IN p_Check BOOLEAN)
BEGIN
  CALL TaxFeeList(p_Year, p_Check, NULL, COALESCE(p_NationalCode, ''), NULL);
END
GO
DROP PROCEDURE IF EXISTS GetTaxPaymentDocTaxAndTaxDefinitionCode
GO
CREATE PROCEDURE GetTaxPaymentDocTaxAndTaxDefinitionCode(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL TaxFeeList(p_Year, p_Check, COALESCE(p_ParticipationNum, -1), NULL, COALESCE(p_TaxDefinitionCode, ''));
END
GO
DROP PROCEDURE IF EXISTS GetTaxPaymentDocTaxByNationalCode2
GO
CREATE PROCEDURE GetTaxPaymentDocTaxByNationalCode2(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_NationalCode VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL TaxFeeList(p_Year, p_Check, NULL, COALESCE(p_NationalCode, ''), COALESCE(p_TaxDefinitionCode, ''));
END
GO
-- ---------------------------------------------------------------------------------------------
-- Automation values (Classes/Tax/TaxAutomationValuesManager.cs and AutomationValuesManager.cs).
-- A value is named (Name); the name is the identifier the identifier procedures list and remove by.
-- A parameter left out (AutomationValuesManager sends fewer) means "any".
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS AddTaxAutomationValue
GO
CREATE PROCEDURE AddTaxAutomationValue(IN p_ParticipationNum VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20), IN p_PreNum INT, IN p_NowNum INT, IN p_Name VARCHAR(100))
BEGIN
  INSERT INTO TaxAutomationValue (ParticipationNum, TaxDefinitionCode, Name, PreNum, NowNum)
  VALUES (p_ParticipationNum, p_TaxDefinitionCode, p_Name, p_PreNum, p_NowNum);
END
GO
DROP PROCEDURE IF EXISTS UpdateTaxAutomationValue
GO
CREATE PROCEDURE UpdateTaxAutomationValue(IN p_ParticipationNum VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20), IN p_PreNum INT, IN p_NowNum INT, IN p_Name VARCHAR(100))
BEGIN
  UPDATE TaxAutomationValue SET PreNum = p_PreNum, NowNum = p_NowNum
  WHERE ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode AND Name = p_Name;
END
GO
DROP PROCEDURE IF EXISTS GetTaxAutomationValuesESS
GO
CREATE PROCEDURE GetTaxAutomationValuesESS()
BEGIN
  SELECT v.ParticipationNum, v.TaxDefinitionCode, t.Title, v.Name, v.PreNum, v.NowNum, v.NowNum - v.PreNum AS Consumption
  FROM TaxAutomationValue v LEFT JOIN TaxDefinition t ON t.Code = v.TaxDefinitionCode
  ORDER BY v.TaxDefinitionCode, CAST(v.ParticipationNum AS SIGNED), v.Name;
END
GO
DROP PROCEDURE IF EXISTS GetTaxAutomationValue
GO
CREATE PROCEDURE GetTaxAutomationValue(IN p_ParticipationNum VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT ParticipationNum, TaxDefinitionCode, Name, PreNum, NowNum FROM TaxAutomationValue
  WHERE ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode
  ORDER BY ID;
END
GO
DROP PROCEDURE IF EXISTS GetTaxAutomationValues_ParticipationNum_TaxDefinitionCode
GO
CREATE PROCEDURE GetTaxAutomationValues_ParticipationNum_TaxDefinitionCode(IN p_ParticipationNum VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT ParticipationNum, TaxDefinitionCode, Name, PreNum, NowNum FROM TaxAutomationValue
  WHERE ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode
  ORDER BY ID;
END
GO
DROP PROCEDURE IF EXISTS GetTaxAutomationValues_Identifier
GO
CREATE PROCEDURE GetTaxAutomationValues_Identifier(IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT DISTINCT Name AS Identifier FROM TaxAutomationValue
  WHERE p_TaxDefinitionCode IS NULL OR TaxDefinitionCode = p_TaxDefinitionCode
  ORDER BY Name;
END
GO
DROP PROCEDURE IF EXISTS RemoveTaxAutomationValue
GO
CREATE PROCEDURE RemoveTaxAutomationValue(IN p_ParticipationNum VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DELETE FROM TaxAutomationValue
  WHERE ParticipationNum = p_ParticipationNum AND (p_TaxDefinitionCode IS NULL OR TaxDefinitionCode = p_TaxDefinitionCode);
END
GO
DROP PROCEDURE IF EXISTS RemoveTaxAutomationValue_Identifier
GO
CREATE PROCEDURE RemoveTaxAutomationValue_Identifier(IN p_Identifier VARCHAR(100), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DELETE FROM TaxAutomationValue
  WHERE (p_Identifier IS NULL OR Name = p_Identifier) AND (p_TaxDefinitionCode IS NULL OR TaxDefinitionCode = p_TaxDefinitionCode);
END
GO
DROP PROCEDURE IF EXISTS RemoveTaxAutomationValueAll
GO
CREATE PROCEDURE RemoveTaxAutomationValueAll(IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DELETE FROM TaxAutomationValue WHERE p_TaxDefinitionCode IS NULL OR TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS CheckIncorrectAutomationValue
GO
-- 1 when some value's current number is below its previous number.
CREATE PROCEDURE CheckIncorrectAutomationValue(OUT p_ReturnValue INT)
BEGIN
  SET p_ReturnValue = IF(EXISTS (SELECT 1 FROM TaxAutomationValue WHERE NowNum < PreNum), 1, 0);
END
GO
DROP PROCEDURE IF EXISTS GetMaxPreNumAndNowNumAutomationvalueInAbbaha
GO
-- 1 when the largest use (current less previous number) of each tariffed tax lies inside its tariff bands (AbBaha).
CREATE PROCEDURE GetMaxPreNumAndNowNumAutomationvalueInAbbaha(OUT p_ReturnValue INT)
BEGIN
  SET p_ReturnValue = IF(EXISTS (
    SELECT 1 FROM TaxAutomationValue v
      JOIN (SELECT TaxDefinitionCode, MAX(`Max`) AS TopMax FROM AbBaha GROUP BY TaxDefinitionCode) b ON b.TaxDefinitionCode = v.TaxDefinitionCode
    WHERE v.NowNum - v.PreNum > b.TopMax), 0, 1);
END
GO
-- ---------------------------------------------------------------------------------------------
-- Reminder templates (Classes/SMSTaxPayTemplatesManager.cs)
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS AddSMSTaxPayTemplate
GO
CREATE PROCEDURE AddSMSTaxPayTemplate(IN p_Message LONGTEXT)
BEGIN
  INSERT INTO SMSTaxPayTemplate (Message) VALUES (p_Message);
  SELECT CAST(LAST_INSERT_ID() AS SIGNED) AS RecordId;
END
GO
DROP PROCEDURE IF EXISTS GetAllSMSTaxPayTemplates
GO
CREATE PROCEDURE GetAllSMSTaxPayTemplates()
BEGIN
  SELECT ID, Message FROM SMSTaxPayTemplate ORDER BY ID;
END
GO
DROP PROCEDURE IF EXISTS DeleteSMSTaxPayTemplate
GO
CREATE PROCEDURE DeleteSMSTaxPayTemplate(IN p_ID VARCHAR(20))
BEGIN
  DELETE FROM SMSTaxPayTemplate WHERE ID = p_ID;
END
GO
DROP PROCEDURE IF EXISTS EditSMSTaxPayTemplate
GO
CREATE PROCEDURE EditSMSTaxPayTemplate(IN p_NewMessage LONGTEXT, IN p_ID VARCHAR(20))
BEGIN
  UPDATE SMSTaxPayTemplate SET Message = p_NewMessage WHERE ID = p_ID;
END
GO
DROP PROCEDURE IF EXISTS GetSmsTaxPayTemplate
GO
CREATE PROCEDURE GetSmsTaxPayTemplate(IN p_id VARCHAR(20))
BEGIN
  SELECT ID, Message FROM SMSTaxPayTemplate WHERE ID = p_id;
END
GO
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
-- BackUpDB: writes every table of database p_DBName to a backup file. p_Path is a folder (the backup
-- setting's DefaultPath): the file is <folder>/<DBName>_<yyyyMMdd_HHmmssffffff>.bak; a p_Path ending in
-- .bak is taken as the file name itself (it must not exist yet). The form is what the SQL Server
-- stand-in's RESTORE DATABASE reads back:
--   V <tab> StandInBackup <tab> 1 <tab> database          first line
--   C <tab> table <tab> column1 <tab> column2 ...          each table
--   R <tab> table <tab> hex1 <tab> hex2 ...                each row: HEX of the value (text or bytes), N for NULL
DROP PROCEDURE IF EXISTS BackUpDB
GO
CREATE PROCEDURE BackUpDB(IN p_DBName VARCHAR(128), IN p_Path VARCHAR(1024))
BEGIN
  DECLARE v_sql LONGTEXT;
  DECLARE v_file VARCHAR(2048) DEFAULT p_Path;
  IF LOWER(RIGHT(p_Path, 4)) <> '.bak' THEN
    IF RIGHT(p_Path, 1) NOT IN ('/', '\\') THEN
      SET v_file = CONCAT(p_Path, IF(LOCATE('/', p_Path) > 0, '/', '\\'));
    END IF;
    SET v_file = CONCAT(v_file, p_DBName, '_', DATE_FORMAT(NOW(6), '%Y%m%d_%H%i%s%f'), '.bak');
  END IF;
  SET SESSION group_concat_max_len = 1073741824;
  SELECT GROUP_CONCAT(x.q SEPARATOR ' UNION ALL ') INTO v_sql
  FROM (
    SELECT CONCAT(
      'SELECT CAST(', QUOTE(CONCAT_WS(CHAR(9), 'C', c.TABLE_NAME,
                                      GROUP_CONCAT(c.COLUMN_NAME ORDER BY c.ORDINAL_POSITION SEPARATOR '\t'))), ' AS BINARY)',
      ' UNION ALL SELECT CAST(CONCAT_WS(CHAR(9), ''R'', ', QUOTE(c.TABLE_NAME), ', ',
      GROUP_CONCAT(CONCAT('IFNULL(HEX(CONCAT(`', REPLACE(c.COLUMN_NAME, '`', '``'), '`)), ''N'')')
                   ORDER BY c.ORDINAL_POSITION SEPARATOR ', '),
      ') AS BINARY) FROM `', REPLACE(c.TABLE_SCHEMA, '`', '``'), '`.`', REPLACE(c.TABLE_NAME, '`', '``'), '`') AS q
    FROM information_schema.COLUMNS c
    JOIN information_schema.TABLES t ON t.TABLE_SCHEMA = c.TABLE_SCHEMA AND t.TABLE_NAME = c.TABLE_NAME
    WHERE c.TABLE_SCHEMA = p_DBName AND t.TABLE_TYPE = 'BASE TABLE'
    GROUP BY c.TABLE_SCHEMA, c.TABLE_NAME
  ) AS x;
  SET @BackUpDB_sql = CONCAT(
    'SELECT line FROM (SELECT CAST(', QUOTE(CONCAT_WS(CHAR(9), 'V', 'StandInBackup', '1', p_DBName)), ' AS BINARY) AS line',
    IFNULL(CONCAT(' UNION ALL ', v_sql), ''),
    ') AS b INTO OUTFILE ', QUOTE(v_file), ' FIELDS TERMINATED BY ', QUOTE(CHAR(9)), ' ESCAPED BY '''' LINES TERMINATED BY ', QUOTE(CHAR(10)));
  PREPARE BackUpDB_stmt FROM @BackUpDB_sql;
  EXECUTE BackUpDB_stmt;
  DEALLOCATE PREPARE BackUpDB_stmt;
END
GO
-- ==== end backup ====

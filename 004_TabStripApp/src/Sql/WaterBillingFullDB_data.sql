-- ==== core ====
-- WaterBillingFullDB_data: the first rows of a new database, one region per part.
USE WaterBillingV2
GO
-- Core: the schema version; equal to WaterBilling.exe's AssemblyVersion (UpdateQuery_Version writes the same)
INSERT IGNORE INTO AppInfo (Property, Value) VALUES ('Version', '5.4.0.0')
GO
-- Core: the first operator, user name admin and password admin (MD5 hex), with every permission;
-- RefreshLoginPass resets an operator's password to the user name
INSERT IGNORE INTO LoginUsers (UserId, UserName, Password, FirstName, LastName, Mobile, Email, Description,
  AllowBills, AllowWaterPrice, AllowSetting, AllowSubScriber, AllowReporting, AllowMessages, AllowPayments,
  AllowFirstInfo, AllowHesabEbtedayeDore)
VALUES (UUID(), 'admin', MD5('admin'), 'مدیر', 'سیستم', '', '', '', 1, 1, 1, 1, 1, 1, 1, 1, 1)
GO
-- Core: the SMS panel account starts empty; the SMS methods read it at their first use
INSERT INTO Info (UserName, Password, Number) SELECT '', '', '' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM Info)
GO
-- Core: the program password starts empty
INSERT IGNORE INTO LoginPass (Id, Pass) VALUES (1, '')
GO
-- ==== end core ====
-- ==== accounting ====
-- Banks (Acc_BanksManager has no insert: the list is seed data)
INSERT IGNORE INTO Acc_Bank (Id, Name) VALUES
  ('1', 'بانک ملی ایران'), ('2', 'بانک سپه'), ('3', 'بانک صادرات ایران'), ('4', 'بانک تجارت'), ('5', 'بانک ملت'),
  ('6', 'بانک کشاورزی'), ('7', 'بانک مسکن'), ('8', 'بانک رفاه کارگران'), ('9', 'پست بانک ایران'), ('10', 'بانک توسعه تعاون'),
  ('11', 'بانک اقتصاد نوین'), ('12', 'بانک پارسیان'), ('13', 'بانک پاسارگاد'), ('14', 'بانک سامان'), ('15', 'بانک سینا'),
  ('16', 'بانک شهر'), ('17', 'بانک دی'), ('18', 'بانک قرض الحسنه مهر ایران'), ('19', 'بانک قرض الحسنه رسالت'), ('20', 'بانک کارآفرین')
GO
-- ==== end accounting ====
-- ==== billing ====
-- Billing: the water tariff (charge type 1) the program starts with, in Rial per cubic metre. Bands share their
-- boundaries and the first starts at 0, as BillManager.GetFee reads them; the tariff screen replaces them.
INSERT INTO AbBaha (`Min`, `Max`, Price, TaxDefinitionCode)
SELECT b.MinV, b.MaxV, b.PriceV, '1' FROM (
  SELECT 0 AS MinV, 5 AS MaxV, 1000 AS PriceV
  UNION ALL SELECT 5, 10, 1500
  UNION ALL SELECT 10, 15, 2500
  UNION ALL SELECT 15, 20, 4000
  UNION ALL SELECT 20, 30, 6000
  UNION ALL SELECT 30, 999999, 9000) b
WHERE NOT EXISTS (SELECT 1 FROM AbBaha WHERE TaxDefinitionCode = '1')
GO
-- ==== end billing ====
-- ==== tax ====
-- Tax: charge types the program starts with (no screen in the code adds them)
INSERT IGNORE INTO TaxDefinition (Code, Title) VALUES
  ('1', 'آب بها'),
  ('2', 'عوارض زباله'),
  ('3', 'عوارض نوسازی')
GO
-- ==== end tax ====
-- ==== sms ====
-- SMS: no seed rows (the SMS account row, table Info, is seeded by core)
GO
-- ==== end sms ====
-- ==== backup ====
-- ==== end backup ====

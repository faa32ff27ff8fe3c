-- Stamps the upgraded database with the program's version (WaterBilling.exe's AssemblyVersion).
USE WaterBillingV2
GO
UPDATE AppInfo SET Value = '5.4.0.0' WHERE Property = 'Version'
GO

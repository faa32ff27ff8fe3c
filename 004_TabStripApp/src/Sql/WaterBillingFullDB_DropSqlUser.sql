-- Drops the program's login (RefreshSqlUser makes it again at once).
DROP USER IF EXISTS 'WaterBillingUser'@'%'
GO
DROP USER IF EXISTS 'WaterBillingUser'@'localhost'
GO

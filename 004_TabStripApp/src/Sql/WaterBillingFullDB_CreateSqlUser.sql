-- The login the program connects with (MyAppConfig: SqlUser, SqlPassword), with every right on
-- its database: tables, procedures (EXECUTE) and the backup the BackUpDB procedure writes.
CREATE OR REPLACE USER 'WaterBillingUser'@'%' IDENTIFIED BY 'WbUser#2026'
GO
CREATE OR REPLACE USER 'WaterBillingUser'@'localhost' IDENTIFIED BY 'WbUser#2026'
GO
GRANT ALL PRIVILEGES ON WaterBillingV2.* TO 'WaterBillingUser'@'%'
GO
GRANT ALL PRIVILEGES ON WaterBillingV2.* TO 'WaterBillingUser'@'localhost'
GO

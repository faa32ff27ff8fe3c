-- Drops the program's database with all its data.
DROP DATABASE IF EXISTS WaterBillingV2
GO

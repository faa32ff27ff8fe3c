-- Functions that the procedures use. None are needed so far; a function added here is written
-- CREATE OR REPLACE FUNCTION, since this script must stay re-runnable.
USE WaterBillingV2
GO

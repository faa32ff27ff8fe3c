-- The server's data folder, read by DBManager before it creates the database.
SELECT @@datadir AS DataPath
GO

-- On SQL Server this step registered the Persian date CLR type and its functions from
-- C:\PersianDate_DataType.dll (DBManager writes the path of the program's own copy here).
-- MariaDB cannot host .NET assemblies, so nothing is registered: the tables keep Persian
-- dates as text (y/m/d).
DO 0
GO

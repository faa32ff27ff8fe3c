-- Creates the program's database. MariaDB keeps the files of a database in its data folder,
-- so no file names are given; DBManager replaces the SQL Server data folder named on the next
-- line with the one SQLQuerypath returns:
-- c:\Program Files\Microsoft SQL Server\MSSQL.1\MSSQL\DATA\
-- utf8mb4_general_ci, the collation the tables get from DEFAULT CHARSET=utf8mb4: procedure parameters
-- take the database's collation, and comparing them with columns needs both to be the same.
CREATE DATABASE WaterBillingV2 CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci
GO
-- The scripts that follow run on this same session.
USE WaterBillingV2
GO

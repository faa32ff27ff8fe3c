-- On SQL Server this step switched the instance to mixed authentication. MariaDB always accepts
-- the password logins it has, so there is nothing to switch.
DO 0
GO

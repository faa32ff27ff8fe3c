-- ==== core ====
-- ==== end core ====
-- ==== accounting ====
-- ==== end accounting ====
-- ==== billing ====
-- ==== end billing ====
-- ==== tax ====
-- ---------------------------------------------------------------------------------------------
-- Tax helpers (not called by the C#; used by the tax procedures and open to billing's debt procedures)
-- ---------------------------------------------------------------------------------------------
DROP FUNCTION IF EXISTS TaxPersianDate
GO
-- A Persian date "y/m/d" as the PersianDate type accepts it, returned zero-padded "YYYY/MM/DD"; NULL when it is no date.
CREATE FUNCTION TaxPersianDate(p_Date VARCHAR(50)) RETURNS VARCHAR(10) DETERMINISTIC NO SQL
BEGIN
  DECLARE v VARCHAR(50) DEFAULT TRIM(p_Date);
  DECLARE y INT;
  DECLARE m INT;
  DECLARE d INT;
  IF v IS NULL OR v NOT REGEXP '^[0-9]{1,4}/[0-9]{1,2}/[0-9]{1,2}$' THEN
    RETURN NULL;
  END IF;
  SET y = SUBSTRING_INDEX(v, '/', 1);
  SET m = SUBSTRING_INDEX(SUBSTRING_INDEX(v, '/', 2), '/', -1);
  SET d = SUBSTRING_INDEX(v, '/', -1);
  IF y < 1 OR m < 1 OR m > 12 OR d < 1
     OR d > IF(m <= 6, 31, IF(m <= 11, 30, IF(MOD(y, 33) IN (1, 5, 9, 13, 17, 22, 26, 30), 30, 29))) THEN
    RETURN NULL;
  END IF;
  RETURN CONCAT(LPAD(y, 4, '0'), '/', LPAD(m, 2, '0'), '/', LPAD(d, 2, '0'));
END
GO
DROP FUNCTION IF EXISTS TaxCharged
GO
-- What a subscription owes for one tax in one year before payments: opening balance, balance carried into
-- the year, and the year's bills (each bill's own charge: its total less the earlier debt/credit it shows).
CREATE FUNCTION TaxCharged(p_Year VARCHAR(4), p_ParticipationNum INT, p_TaxDefinitionCode VARCHAR(20)) RETURNS BIGINT READS SQL DATA
BEGIN
  RETURN
    (SELECT COALESCE(SUM(Bedehkar - Bestankar), 0) FROM TaxInitialDoc
      WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode)
  + (SELECT COALESCE(SUM(Bedehkar - Bestankar), 0) FROM TaxEndDoc
      WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode)
  + (SELECT COALESCE(SUM(TotalAmount - Bedehkari + Bestankari), 0) FROM Bill
      WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode);
END
GO
DROP FUNCTION IF EXISTS TaxPaid
GO
-- What a subscription paid for one tax in one year: bank slips (and online payments) plus desk payments.
CREATE FUNCTION TaxPaid(p_Year VARCHAR(4), p_ParticipationNum INT, p_TaxDefinitionCode VARCHAR(20)) RETURNS BIGINT READS SQL DATA
BEGIN
  RETURN
    (SELECT COALESCE(SUM(Amount), 0) FROM TaxSlipPaymentDoc
      WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode)
  + (SELECT COALESCE(SUM(Amount), 0) FROM TaxDirectPaymentDoc
      WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode);
END
GO
DROP FUNCTION IF EXISTS TaxDebt
GO
-- The debt (negative: credit) of a subscription for one tax in one year.
CREATE FUNCTION TaxDebt(p_Year VARCHAR(4), p_ParticipationNum INT, p_TaxDefinitionCode VARCHAR(20)) RETURNS BIGINT READS SQL DATA
BEGIN
  RETURN TaxCharged(p_Year, p_ParticipationNum, p_TaxDefinitionCode) - TaxPaid(p_Year, p_ParticipationNum, p_TaxDefinitionCode);
END
GO
DROP PROCEDURE IF EXISTS TaxFeeList
GO
-- The fees of one subscription (or of every subscription of one national code) in one year, optionally of one tax:
-- charged, paid and remaining. p_Check = 1: only fees with something charged or paid; 0: every tax type.
CREATE PROCEDURE TaxFeeList(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_ParticipationNum INT, IN p_NationalCode VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT f.Year, f.ParticipationNum, f.TaxDefinitionCode, f.Title, f.Charged, f.Paid, f.Charged - f.Paid AS Remaining
  FROM (SELECT p_Year AS Year, p.ParticipationNum, t.Code AS TaxDefinitionCode, t.Title,
               TaxCharged(p_Year, p.ParticipationNum, t.Code) AS Charged,
               TaxPaid(p_Year, p.ParticipationNum, t.Code) AS Paid
        FROM Participation p CROSS JOIN TaxDefinition t
        WHERE (p_ParticipationNum IS NULL OR p.ParticipationNum = p_ParticipationNum)
          AND (p_NationalCode IS NULL OR p.S_M = p_NationalCode)
          AND (p_TaxDefinitionCode IS NULL OR t.Code = p_TaxDefinitionCode)) f
  WHERE NOT COALESCE(p_Check, 0) OR f.Charged <> 0 OR f.Paid <> 0
  ORDER BY f.ParticipationNum, f.TaxDefinitionCode;
END
GO
-- ---------------------------------------------------------------------------------------------
-- Opening balances (TaxInitialDocManagment in MyClasses.cs)
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS AddTaxInitialDoc
GO
-- The caller sends the tax code as @TaxDefinitionCod; @TaxDefinitionCode is taken as well.
CREATE PROCEDURE AddTaxInitialDoc(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_Bedehkar BIGINT, IN p_Bestankar BIGINT,
  IN p_TaxDefinitionCod VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DECLARE v_Code VARCHAR(20) DEFAULT COALESCE(p_TaxDefinitionCod, p_TaxDefinitionCode);
  IF v_Code IS NULL THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 515, MESSAGE_TEXT = 'Cannot insert the value NULL into column TaxDefinitionCode, table TaxInitialDoc.';
  END IF;
  IF NOT EXISTS (SELECT 1 FROM Participation WHERE ParticipationNum = p_ParticipationNum)
     OR NOT EXISTS (SELECT 1 FROM TaxDefinition WHERE Code = v_Code) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The INSERT statement conflicted with a FOREIGN KEY constraint (TaxInitialDoc).';
  END IF;
  IF EXISTS (SELECT 1 FROM TaxInitialDoc WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = v_Code) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 2627, MESSAGE_TEXT = 'Violation of PRIMARY KEY constraint. Cannot insert duplicate key in object TaxInitialDoc.';
  END IF;
  INSERT INTO TaxInitialDoc (Year, ParticipationNum, TaxDefinitionCode, Bedehkar, Bestankar)
  VALUES (p_Year, p_ParticipationNum, v_Code, p_Bedehkar, p_Bestankar);
END
GO
DROP PROCEDURE IF EXISTS UpdateTaxInitialDoc
GO
CREATE PROCEDURE UpdateTaxInitialDoc(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_Bedehkar BIGINT, IN p_Bestankar BIGINT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  UPDATE TaxInitialDoc SET Bedehkar = p_Bedehkar, Bestankar = p_Bestankar
  WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS DeleteTaxInitialDoc
GO
CREATE PROCEDURE DeleteTaxInitialDoc(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DELETE FROM TaxInitialDoc WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS DeleteTaxInitialDocs
GO
CREATE PROCEDURE DeleteTaxInitialDocs(IN p_TaxDefinitionCode VARCHAR(20), IN p_Year VARCHAR(4))
BEGIN
  DELETE FROM TaxInitialDoc WHERE Year = p_Year AND TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc
GO
CREATE PROCEDURE GetTaxInitialDoc()
BEGIN
  SELECT Year, ParticipationNum, TaxDefinitionCode, Bedehkar, Bestankar FROM TaxInitialDoc
  ORDER BY Year, ParticipationNum, TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc_PrimaryKey
GO
CREATE PROCEDURE GetTaxInitialDoc_PrimaryKey(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT Year, ParticipationNum, TaxDefinitionCode, Bedehkar, Bestankar FROM TaxInitialDoc
  WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS TaxInitialDocList
GO
-- Opening balances of one year for one subscription or national code, optionally of one tax.
-- p_Check = 1: only the balances entered; 0: every tax type of each subscription, 0/0 where none was entered.
CREATE PROCEDURE TaxInitialDocList(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_ParticipationNum INT, IN p_NationalCode VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT p_Year AS Year, p.ParticipationNum, t.Code AS TaxDefinitionCode,
         COALESCE(d.Bedehkar, 0) AS Bedehkar, COALESCE(d.Bestankar, 0) AS Bestankar
  FROM Participation p CROSS JOIN TaxDefinition t
  LEFT JOIN TaxInitialDoc d ON d.Year = p_Year AND d.ParticipationNum = p.ParticipationNum AND d.TaxDefinitionCode = t.Code
  WHERE (p_ParticipationNum IS NULL OR p.ParticipationNum = p_ParticipationNum)
    AND (p_NationalCode IS NULL OR p.S_M = p_NationalCode)
    AND (p_TaxDefinitionCode IS NULL OR t.Code = p_TaxDefinitionCode)
    AND (NOT COALESCE(p_Check, 0) OR d.Year IS NOT NULL)
  ORDER BY p.ParticipationNum, t.Code;
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc_ParticipationNum
GO
CREATE PROCEDURE GetTaxInitialDoc_ParticipationNum(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_ParticipationNum INT)
BEGIN
  CALL TaxInitialDocList(p_Year, p_Check, COALESCE(p_ParticipationNum, -1), NULL, NULL);
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc_NationalCode
GO
CREATE PROCEDURE GetTaxInitialDoc_NationalCode(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_NationalCode VARCHAR(20))
BEGIN
  CALL TaxInitialDocList(p_Year, p_Check, NULL, COALESCE(p_NationalCode, ''), NULL);
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc_ParticipationNumTaxDefinitionCode
GO
CREATE PROCEDURE GetTaxInitialDoc_ParticipationNumTaxDefinitionCode(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT Year, ParticipationNum, TaxDefinitionCode, Bedehkar, Bestankar FROM TaxInitialDoc
  WHERE Year = p_Year AND ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc_ParticipationNumForOneTax
GO
CREATE PROCEDURE GetTaxInitialDoc_ParticipationNumForOneTax(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL TaxInitialDocList(p_Year, p_Check, COALESCE(p_ParticipationNum, -1), NULL, COALESCE(p_TaxDefinitionCode, ''));
END
GO
DROP PROCEDURE IF EXISTS GetTaxInitialDoc_NationalCodeForOneTax
GO
CREATE PROCEDURE GetTaxInitialDoc_NationalCodeForOneTax(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_NationalCode VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL TaxInitialDocList(p_Year, p_Check, NULL, COALESCE(p_NationalCode, ''), COALESCE(p_TaxDefinitionCode, ''));
END
GO
DROP PROCEDURE IF EXISTS AddTaxEndDocs
GO
CREATE PROCEDURE AddTaxEndDocs(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_Bedehkar BIGINT, IN p_Bestankar BIGINT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  INSERT INTO TaxEndDoc (Year, ParticipationNum, TaxDefinitionCode, Bedehkar, Bestankar)
  VALUES (p_Year, p_ParticipationNum, p_TaxDefinitionCode, p_Bedehkar, p_Bestankar);
END
GO
DROP PROCEDURE IF EXISTS GetDeptAmountAndAddTaxEndDocs
GO
-- Year end for one subscription: the debt (or credit) of each tax in StartYear is carried into EndYear as its
-- end documents; running it again replaces what it carried before.
CREATE PROCEDURE GetDeptAmountAndAddTaxEndDocs(IN p_StartYear VARCHAR(4), IN p_EndYear VARCHAR(4), IN p_ParticipationNum INT)
BEGIN
  DELETE FROM TaxEndDoc WHERE Year = p_EndYear AND ParticipationNum = p_ParticipationNum;
  INSERT INTO TaxEndDoc (Year, ParticipationNum, TaxDefinitionCode, Bedehkar, Bestankar)
  SELECT p_EndYear, p_ParticipationNum, c.Code, GREATEST(c.Debt, 0), GREATEST(-c.Debt, 0)
  FROM (SELECT Code, TaxDebt(p_StartYear, p_ParticipationNum, Code) AS Debt FROM TaxDefinition) c
  WHERE c.Debt <> 0;
END
GO
-- ---------------------------------------------------------------------------------------------
-- Payments by bank slip (TaxSlipPaymentDocMangment.cs)
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS AddTaxSlipPaymentDoc
GO
CREATE PROCEDURE AddTaxSlipPaymentDoc(IN p_PaymentNum VARCHAR(20), IN p_ParticipationNum INT, IN p_Amount BIGINT, IN p_PayDate VARCHAR(50),
  IN p_PayerName VARCHAR(100), IN p_SlipNumber VARCHAR(50), IN p_AccountId VARCHAR(50), IN p_Year VARCHAR(4), IN p_Description VARCHAR(500),
  IN p_VarizIdentity VARCHAR(50), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DECLARE v_PayDate VARCHAR(10) DEFAULT TaxPersianDate(p_PayDate);
  IF v_PayDate IS NULL THEN
    SIGNAL SQLSTATE '22007' SET MYSQL_ERRNO = 6522, MESSAGE_TEXT = 'PersianDate: the pay date is not a valid date.';
  END IF;
  IF NOT EXISTS (SELECT 1 FROM Participation WHERE ParticipationNum = p_ParticipationNum) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The INSERT statement conflicted with a FOREIGN KEY constraint (TaxSlipPaymentDoc.ParticipationNum).';
  END IF;
  INSERT INTO TaxSlipPaymentDoc (PaymentNum, ParticipationNum, TaxDefinitionCode, Amount, PayDate, PayerName, SlipNumber, AccountId, Year, Description, VarizIdentity)
  VALUES (p_PaymentNum, p_ParticipationNum, p_TaxDefinitionCode, p_Amount, v_PayDate, p_PayerName, p_SlipNumber, p_AccountId, p_Year, p_Description, p_VarizIdentity);
END
GO
DROP PROCEDURE IF EXISTS UpdateTaxSlipPaymentDoc
GO
CREATE PROCEDURE UpdateTaxSlipPaymentDoc(IN p_PaymentNum VARCHAR(20), IN p_ParticipationNum INT, IN p_Amount BIGINT, IN p_PayDate VARCHAR(50),
  IN p_PayerName VARCHAR(100), IN p_SlipNumber VARCHAR(50), IN p_AccountId VARCHAR(50), IN p_Year VARCHAR(4), IN p_Description VARCHAR(500),
  IN p_VarizIdentity VARCHAR(50), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DECLARE v_PayDate VARCHAR(10) DEFAULT TaxPersianDate(p_PayDate);
  IF v_PayDate IS NULL THEN
    SIGNAL SQLSTATE '22007' SET MYSQL_ERRNO = 6522, MESSAGE_TEXT = 'PersianDate: the pay date is not a valid date.';
  END IF;
  IF NOT EXISTS (SELECT 1 FROM Participation WHERE ParticipationNum = p_ParticipationNum) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The UPDATE statement conflicted with a FOREIGN KEY constraint (TaxSlipPaymentDoc.ParticipationNum).';
  END IF;
  UPDATE TaxSlipPaymentDoc SET ParticipationNum = p_ParticipationNum, TaxDefinitionCode = p_TaxDefinitionCode, Amount = p_Amount,
    PayDate = v_PayDate, PayerName = p_PayerName, SlipNumber = p_SlipNumber, AccountId = p_AccountId, Year = p_Year,
    Description = p_Description, VarizIdentity = p_VarizIdentity
  WHERE PaymentNum = p_PaymentNum;
END
GO
DROP PROCEDURE IF EXISTS DeleteTaxSlipPaymentDoc
GO
CREATE PROCEDURE DeleteTaxSlipPaymentDoc(IN p_PaymentNum VARCHAR(20))
BEGIN
  DELETE FROM TaxSlipPaymentDoc WHERE PaymentNum = p_PaymentNum;
END
GO
DROP PROCEDURE IF EXISTS GetTaxSlipPaymentDoc
GO
CREATE PROCEDURE GetTaxSlipPaymentDoc(IN p_PaymentNum VARCHAR(20))
BEGIN
  SELECT PaymentNum, ParticipationNum, TaxDefinitionCode, Amount, PayDate, PayerName, SlipNumber, AccountId, Year, Description, VarizIdentity
  FROM TaxSlipPaymentDoc WHERE PaymentNum = p_PaymentNum;
END
GO
DROP PROCEDURE IF EXISTS GetMaxSlipPaymentNum
GO
-- The numeric maximum, so "10" comes after "9"; no row gives NULL.
CREATE PROCEDURE GetMaxSlipPaymentNum()
BEGIN
  SELECT MAX(CAST(PaymentNum AS SIGNED)) AS MaxPaymentNum FROM TaxSlipPaymentDoc;
END
GO
DROP PROCEDURE IF EXISTS GetVarizIdentity
GO
-- Returns how many slip payments already carry this deposit id (0: none).
CREATE PROCEDURE GetVarizIdentity(IN p_VarizIdentity VARCHAR(50), OUT p_ReturnValue INT)
BEGIN
  SELECT COUNT(*) INTO p_ReturnValue FROM TaxSlipPaymentDoc WHERE VarizIdentity = p_VarizIdentity AND VarizIdentity <> '';
END
GO
DROP PROCEDURE IF EXISTS GetFishNumber
GO
-- Returns how many slip payments already carry this slip number (0: none).
CREATE PROCEDURE GetFishNumber(IN p_FishNumber VARCHAR(50), OUT p_ReturnValue INT)
BEGIN
  SELECT COUNT(*) INTO p_ReturnValue FROM TaxSlipPaymentDoc WHERE SlipNumber = p_FishNumber AND SlipNumber <> '';
END
GO
DROP PROCEDURE IF EXISTS GetTaxSlipPaymentDocExist
GO
CREATE PROCEDURE GetTaxSlipPaymentDocExist(IN p_SlipNumber VARCHAR(50))
BEGIN
  SELECT PaymentNum FROM TaxSlipPaymentDoc WHERE SlipNumber = p_SlipNumber;
END
GO
DROP PROCEDURE IF EXISTS GetTaxSlipPaymentDocTax
GO
CREATE PROCEDURE GetTaxSlipPaymentDocTax(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_Check BOOLEAN)
BEGIN
  CALL TaxFeeList(p_Year, p_Check, COALESCE(p_ParticipationNum, -1), NULL, NULL);
END
GO
DROP PROCEDURE IF EXISTS GetTaxSlipPaymentDocTaxByNationalCode
GO
CREATE PROCEDURE GetTaxSlipPaymentDocTaxByNationalCode(IN p_Year VARCHAR(4), IN p_NationalCode VARCHAR(20), IN p_Check BOOLEAN)
BEGIN
  CALL TaxFeeList(p_Year, p_Check, NULL, COALESCE(p_NationalCode, ''), NULL);
END
GO
DROP PROCEDURE IF EXISTS GetTaxSlipPaymentDocTaxTaxDefinitionCode
GO
CREATE PROCEDURE GetTaxSlipPaymentDocTaxTaxDefinitionCode(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL TaxFeeList(p_Year, p_Check, COALESCE(p_ParticipationNum, -1), NULL, COALESCE(p_TaxDefinitionCode, ''));
END
GO
DROP PROCEDURE IF EXISTS GetTaxSlipPaymentDocTaxTaxDefinitionCode2
GO
CREATE PROCEDURE GetTaxSlipPaymentDocTaxTaxDefinitionCode2(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_NationalCode VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL TaxFeeList(p_Year, p_Check, NULL, COALESCE(p_NationalCode, ''), COALESCE(p_TaxDefinitionCode, ''));
END
GO
-- ---------------------------------------------------------------------------------------------
-- Payments at the desk (TaxDirectPaymentDocManagment.cs)
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS AddTaxDirectPaymentDoc
GO
CREATE PROCEDURE AddTaxDirectPaymentDoc(IN p_PaymentNum VARCHAR(20), IN p_ParticipationNum INT, IN p_Amount BIGINT, IN p_PayDate VARCHAR(50),
  IN p_PayerName VARCHAR(100), IN p_ReceiverName VARCHAR(100), IN p_Year VARCHAR(4), IN p_Description VARCHAR(500), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DECLARE v_PayDate VARCHAR(10) DEFAULT TaxPersianDate(p_PayDate);
  IF p_TaxDefinitionCode IS NULL THEN
    SIGNAL SQLSTATE '42000' SET MYSQL_ERRNO = 201, MESSAGE_TEXT = 'Procedure or function AddTaxDirectPaymentDoc expects parameter @TaxDefinitionCode, which was not supplied.';
  END IF;
  IF v_PayDate IS NULL THEN
    SIGNAL SQLSTATE '22007' SET MYSQL_ERRNO = 6522, MESSAGE_TEXT = 'PersianDate: the pay date is not a valid date.';
  END IF;
  IF NOT EXISTS (SELECT 1 FROM Participation WHERE ParticipationNum = p_ParticipationNum) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The INSERT statement conflicted with a FOREIGN KEY constraint (TaxDirectPaymentDoc.ParticipationNum).';
  END IF;
  INSERT INTO TaxDirectPaymentDoc (PaymentNum, ParticipationNum, TaxDefinitionCode, Amount, PayDate, PayerName, ReceiverName, Year, Description)
  VALUES (p_PaymentNum, p_ParticipationNum, p_TaxDefinitionCode, p_Amount, v_PayDate, p_PayerName, p_ReceiverName, p_Year, p_Description);
END
GO
DROP PROCEDURE IF EXISTS UpdateTaxDirectPaymentDoc
GO
CREATE PROCEDURE UpdateTaxDirectPaymentDoc(IN p_PaymentNum VARCHAR(20), IN p_ParticipationNum INT, IN p_Amount BIGINT, IN p_PayDate VARCHAR(50),
  IN p_PayerName VARCHAR(100), IN p_ReceiverName VARCHAR(100), IN p_Year VARCHAR(4), IN p_Description VARCHAR(500), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DECLARE v_PayDate VARCHAR(10) DEFAULT TaxPersianDate(p_PayDate);
  IF v_PayDate IS NULL THEN
    SIGNAL SQLSTATE '22007' SET MYSQL_ERRNO = 6522, MESSAGE_TEXT = 'PersianDate: the pay date is not a valid date.';
  END IF;
  IF NOT EXISTS (SELECT 1 FROM Participation WHERE ParticipationNum = p_ParticipationNum) THEN
    SIGNAL SQLSTATE '23000' SET MYSQL_ERRNO = 547, MESSAGE_TEXT = 'The UPDATE statement conflicted with a FOREIGN KEY constraint (TaxDirectPaymentDoc.ParticipationNum).';
  END IF;
  UPDATE TaxDirectPaymentDoc SET ParticipationNum = p_ParticipationNum, TaxDefinitionCode = p_TaxDefinitionCode, Amount = p_Amount,
    PayDate = v_PayDate, PayerName = p_PayerName, ReceiverName = p_ReceiverName, Year = p_Year, Description = p_Description
  WHERE PaymentNum = p_PaymentNum;
END
GO
DROP PROCEDURE IF EXISTS DeleteTaxDirectPaymentDoc
GO
CREATE PROCEDURE DeleteTaxDirectPaymentDoc(IN p_PaymentNum VARCHAR(20))
BEGIN
  DELETE FROM TaxDirectPaymentDoc WHERE PaymentNum = p_PaymentNum;
END
GO
DROP PROCEDURE IF EXISTS GetTaxDirectPaymentDoc
GO
CREATE PROCEDURE GetTaxDirectPaymentDoc(IN p_PaymentNum VARCHAR(20))
BEGIN
  SELECT PaymentNum, ParticipationNum, TaxDefinitionCode, Amount, PayDate, PayerName, ReceiverName, Year, Description
  FROM TaxDirectPaymentDoc WHERE PaymentNum = p_PaymentNum;
END
GO
DROP PROCEDURE IF EXISTS GetMaxPaymentNum
GO
-- The numeric maximum, so "10" comes after "9"; no row gives NULL.
CREATE PROCEDURE GetMaxPaymentNum()
BEGIN
  SELECT MAX(CAST(PaymentNum AS SIGNED)) AS MaxPaymentNum FROM TaxDirectPaymentDoc;
END
GO
DROP PROCEDURE IF EXISTS GetTaxPaymentDocTax
GO
CREATE PROCEDURE GetTaxPaymentDocTax(IN p_Year VARCHAR(4), IN p_ParticipationNum INT, IN p_Check BOOLEAN)
BEGIN
  CALL TaxFeeList(p_Year, p_Check, COALESCE(p_ParticipationNum, -1), NULL, NULL);
END
GO
DROP PROCEDURE IF EXISTS GetTaxPaymentDocTaxByNationalCode
GO
CREATE PROCEDURE GetTaxPaymentDocTaxByNationalCode(IN p_Year VARCHAR(4), IN p_NationalCode VARCHAR(20), IN p_Check BOOLEAN)
BEGIN
  CALL TaxFeeList(p_Year, p_Check, NULL, COALESCE(p_NationalCode, ''), NULL);
END
GO
DROP PROCEDURE IF EXISTS GetTaxPaymentDocTaxAndTaxDefinitionCode
GO
CREATE PROCEDURE GetTaxPaymentDocTaxAndTaxDefinitionCode(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_ParticipationNum INT, IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL TaxFeeList(p_Year, p_Check, COALESCE(p_ParticipationNum, -1), NULL, COALESCE(p_TaxDefinitionCode, ''));
END
GO
DROP PROCEDURE IF EXISTS GetTaxPaymentDocTaxByNationalCode2
GO
CREATE PROCEDURE GetTaxPaymentDocTaxByNationalCode2(IN p_Year VARCHAR(4), IN p_Check BOOLEAN, IN p_NationalCode VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  CALL TaxFeeList(p_Year, p_Check, NULL, COALESCE(p_NationalCode, ''), COALESCE(p_TaxDefinitionCode, ''));
END
GO
-- ---------------------------------------------------------------------------------------------
-- Automation values (Classes/Tax/TaxAutomationValuesManager.cs and AutomationValuesManager.cs).
-- A value is named (Name); the name is the identifier the identifier procedures list and remove by.
-- A parameter left out (AutomationValuesManager sends fewer) means "any".
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS AddTaxAutomationValue
GO
CREATE PROCEDURE AddTaxAutomationValue(IN p_ParticipationNum VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20), IN p_PreNum INT, IN p_NowNum INT, IN p_Name VARCHAR(100))
BEGIN
  INSERT INTO TaxAutomationValue (ParticipationNum, TaxDefinitionCode, Name, PreNum, NowNum)
  VALUES (p_ParticipationNum, p_TaxDefinitionCode, p_Name, p_PreNum, p_NowNum);
END
GO
DROP PROCEDURE IF EXISTS UpdateTaxAutomationValue
GO
CREATE PROCEDURE UpdateTaxAutomationValue(IN p_ParticipationNum VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20), IN p_PreNum INT, IN p_NowNum INT, IN p_Name VARCHAR(100))
BEGIN
  UPDATE TaxAutomationValue SET PreNum = p_PreNum, NowNum = p_NowNum
  WHERE ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode AND Name = p_Name;
END
GO
DROP PROCEDURE IF EXISTS GetTaxAutomationValuesESS
GO
CREATE PROCEDURE GetTaxAutomationValuesESS()
BEGIN
  SELECT v.ParticipationNum, v.TaxDefinitionCode, t.Title, v.Name, v.PreNum, v.NowNum, v.NowNum - v.PreNum AS Consumption
  FROM TaxAutomationValue v LEFT JOIN TaxDefinition t ON t.Code = v.TaxDefinitionCode
  ORDER BY v.TaxDefinitionCode, CAST(v.ParticipationNum AS SIGNED), v.Name;
END
GO
DROP PROCEDURE IF EXISTS GetTaxAutomationValue
GO
CREATE PROCEDURE GetTaxAutomationValue(IN p_ParticipationNum VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT ParticipationNum, TaxDefinitionCode, Name, PreNum, NowNum FROM TaxAutomationValue
  WHERE ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode
  ORDER BY ID;
END
GO
DROP PROCEDURE IF EXISTS GetTaxAutomationValues_ParticipationNum_TaxDefinitionCode
GO
CREATE PROCEDURE GetTaxAutomationValues_ParticipationNum_TaxDefinitionCode(IN p_ParticipationNum VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT ParticipationNum, TaxDefinitionCode, Name, PreNum, NowNum FROM TaxAutomationValue
  WHERE ParticipationNum = p_ParticipationNum AND TaxDefinitionCode = p_TaxDefinitionCode
  ORDER BY ID;
END
GO
DROP PROCEDURE IF EXISTS GetTaxAutomationValues_Identifier
GO
CREATE PROCEDURE GetTaxAutomationValues_Identifier(IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  SELECT DISTINCT Name AS Identifier FROM TaxAutomationValue
  WHERE p_TaxDefinitionCode IS NULL OR TaxDefinitionCode = p_TaxDefinitionCode
  ORDER BY Name;
END
GO
DROP PROCEDURE IF EXISTS RemoveTaxAutomationValue
GO
CREATE PROCEDURE RemoveTaxAutomationValue(IN p_ParticipationNum VARCHAR(20), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DELETE FROM TaxAutomationValue
  WHERE ParticipationNum = p_ParticipationNum AND (p_TaxDefinitionCode IS NULL OR TaxDefinitionCode = p_TaxDefinitionCode);
END
GO
DROP PROCEDURE IF EXISTS RemoveTaxAutomationValue_Identifier
GO
CREATE PROCEDURE RemoveTaxAutomationValue_Identifier(IN p_Identifier VARCHAR(100), IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DELETE FROM TaxAutomationValue
  WHERE (p_Identifier IS NULL OR Name = p_Identifier) AND (p_TaxDefinitionCode IS NULL OR TaxDefinitionCode = p_TaxDefinitionCode);
END
GO
DROP PROCEDURE IF EXISTS RemoveTaxAutomationValueAll
GO
CREATE PROCEDURE RemoveTaxAutomationValueAll(IN p_TaxDefinitionCode VARCHAR(20))
BEGIN
  DELETE FROM TaxAutomationValue WHERE p_TaxDefinitionCode IS NULL OR TaxDefinitionCode = p_TaxDefinitionCode;
END
GO
DROP PROCEDURE IF EXISTS CheckIncorrectAutomationValue
GO
-- 1 when some value's current number is below its previous number.
CREATE PROCEDURE CheckIncorrectAutomationValue(OUT p_ReturnValue INT)
BEGIN
  SET p_ReturnValue = IF(EXISTS (SELECT 1 FROM TaxAutomationValue WHERE NowNum < PreNum), 1, 0);
END
GO
DROP PROCEDURE IF EXISTS GetMaxPreNumAndNowNumAutomationvalueInAbbaha
GO
-- 1 when the largest use (current less previous number) of each tariffed tax lies inside its tariff bands (AbBaha).
CREATE PROCEDURE GetMaxPreNumAndNowNumAutomationvalueInAbbaha(OUT p_ReturnValue INT)
BEGIN
  SET p_ReturnValue = IF(EXISTS (
    SELECT 1 FROM TaxAutomationValue v
      JOIN (SELECT TaxDefinitionCode, MAX(`Max`) AS TopMax FROM AbBaha GROUP BY TaxDefinitionCode) b ON b.TaxDefinitionCode = v.TaxDefinitionCode
    WHERE v.NowNum - v.PreNum > b.TopMax), 0, 1);
END
GO
-- ---------------------------------------------------------------------------------------------
-- Reminder templates (Classes/SMSTaxPayTemplatesManager.cs)
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS AddSMSTaxPayTemplate
GO
CREATE PROCEDURE AddSMSTaxPayTemplate(IN p_Message LONGTEXT)
BEGIN
  INSERT INTO SMSTaxPayTemplate (Message) VALUES (p_Message);
  SELECT CAST(LAST_INSERT_ID() AS SIGNED) AS RecordId;
END
GO
DROP PROCEDURE IF EXISTS GetAllSMSTaxPayTemplates
GO
CREATE PROCEDURE GetAllSMSTaxPayTemplates()
BEGIN
  SELECT ID, Message FROM SMSTaxPayTemplate ORDER BY ID;
END
GO
DROP PROCEDURE IF EXISTS DeleteSMSTaxPayTemplate
GO
CREATE PROCEDURE DeleteSMSTaxPayTemplate(IN p_ID VARCHAR(20))
BEGIN
  DELETE FROM SMSTaxPayTemplate WHERE ID = p_ID;
END
GO
DROP PROCEDURE IF EXISTS EditSMSTaxPayTemplate
GO
CREATE PROCEDURE EditSMSTaxPayTemplate(IN p_NewMessage LONGTEXT, IN p_ID VARCHAR(20))
BEGIN
  UPDATE SMSTaxPayTemplate SET Message = p_NewMessage WHERE ID = p_ID;
END
GO
DROP PROCEDURE IF EXISTS GetSmsTaxPayTemplate
GO
CREATE PROCEDURE GetSmsTaxPayTemplate(IN p_id VARCHAR(20))
BEGIN
  SELECT ID, Message FROM SMSTaxPayTemplate WHERE ID = p_id;
END
GO
-- ==== end tax ====
-- ==== sms ====
-- ---- Sent messages (SmsManager, SmsWebServiceMethod) ----
CREATE OR REPLACE PROCEDURE SaveMessage(
  IN p_Message LONGTEXT, IN p_SendDate DATETIME, IN p_SendSmsCount INT, IN p_ReciptionNumbers LONGTEXT,
  IN p_Encoding VARCHAR(50), IN p_TotalOfSms INT, IN p_MessageStatus LONGTEXT, IN p_GroupID INT,
  IN p_GroupSmsCount INT, IN p_Type INT)
BEGIN
  DECLARE v_ID CHAR(36) DEFAULT UUID();
  INSERT INTO Message (ID, Message, SendDate, SendSmsCount, ReciptionsNumbers, Encoding, TotalOfSms, MessageStatus, GroupID, GroupSmsCount, Type)
  VALUES (v_ID, p_Message, p_SendDate, p_SendSmsCount, p_ReciptionNumbers, p_Encoding, p_TotalOfSms, p_MessageStatus, p_GroupID, p_GroupSmsCount, p_Type);
  SELECT ID FROM Message WHERE ID = v_ID;
END
GO
CREATE OR REPLACE PROCEDURE GetMessageGroupID()
BEGIN
  SELECT GroupID FROM Message ORDER BY GroupID DESC LIMIT 1;
END
GO
CREATE OR REPLACE PROCEDURE GetMessages(IN p_Type INT)
BEGIN
  SELECT ID, Message, SendDate, SendSmsCount, ReciptionsNumbers, Encoding, TotalOfSms, MessageStatus, GroupSmsCount,
         StepSend, GroupStatus, GroupMID, GroupID, DoreID, Type
  FROM Message WHERE Type = p_Type ORDER BY SendDate DESC, GroupID DESC;
END
GO
CREATE OR REPLACE PROCEDURE GetMessage(IN p_MessageId VARCHAR(50))
BEGIN
  SELECT ID, Message, SendDate, SendSmsCount, ReciptionsNumbers, Encoding, TotalOfSms, MessageStatus, GroupSmsCount,
         StepSend, GroupStatus, GroupMID, GroupID, DoreID, Type
  FROM Message WHERE ID = p_MessageId;
END
GO
CREATE OR REPLACE PROCEDURE UpdateMessage(IN p_ID UUID, IN p_MessageStatus LONGTEXT)
BEGIN
  UPDATE Message SET MessageStatus = p_MessageStatus WHERE ID = p_ID;
END
GO
CREATE OR REPLACE PROCEDURE RemoveSms(IN p_MessageID UUID)
BEGIN
  DELETE FROM Message WHERE ID = p_MessageID;
END
GO
CREATE OR REPLACE PROCEDURE UpdateSendMessage(IN p_ID UUID, IN p_GroupMID VARCHAR(100), IN p_Step INT)
BEGIN
  UPDATE Message SET GroupMID = p_GroupMID, StepSend = p_Step WHERE ID = p_ID;
END
GO
CREATE OR REPLACE PROCEDURE UpdateGroupMID(IN p_ID UUID, IN p_GroupMID VARCHAR(100))
BEGIN
  UPDATE Message SET GroupMID = p_GroupMID WHERE ID = p_ID;
END
GO
CREATE OR REPLACE PROCEDURE UpdateStatusSendMessage(IN p_ID UUID, IN p_MessageStatus LONGTEXT, IN p_GroupStatus INT)
BEGIN
  UPDATE Message SET MessageStatus = p_MessageStatus, GroupStatus = p_GroupStatus WHERE ID = p_ID;
END
GO
CREATE OR REPLACE PROCEDURE UpdateDoreSendMessageMotenazer(IN p_ID UUID, IN p_DoreID LONGTEXT)
BEGIN
  UPDATE Message SET DoreID = p_DoreID WHERE ID = p_ID;
END
GO
-- ---- SMS log ----
CREATE OR REPLACE PROCEDURE AddSms(IN p_From VARCHAR(50), IN p_Date DATETIME, IN p_Message LONGTEXT, IN p_Count INT)
BEGIN
  INSERT INTO Sms (`From`, Date, Message, Count) VALUES (p_From, p_Date, p_Message, p_Count);
END
GO
CREATE OR REPLACE PROCEDURE GetSmss()
BEGIN
  SELECT SmsID, `From`, Date, Message, Count FROM Sms ORDER BY SmsID;
END
GO
-- ---- Theme and icons ----
CREATE OR REPLACE PROCEDURE UpadteTheme(IN p_ThemeName VARCHAR(100))
BEGIN
  UPDATE Theme SET ThemeName = p_ThemeName;
END
GO
CREATE OR REPLACE PROCEDURE AddTheme(IN p_ThemeName VARCHAR(100))
BEGIN
  INSERT INTO Theme (ThemeName) VALUES (p_ThemeName);
END
GO
CREATE OR REPLACE PROCEDURE GetTheme()
BEGIN
  SELECT ThemeName FROM Theme;
END
GO
CREATE OR REPLACE PROCEDURE GetImageIcon(IN p_ID INT)
BEGIN
  SELECT Image FROM ImageIcon WHERE ID = p_ID;
END
GO
-- ---- Received messages (ReciveManager) ----
CREATE OR REPLACE PROCEDURE AddReciveMessage(IN p_From VARCHAR(50), IN p_To VARCHAR(50), IN p_MessageBody LONGTEXT, IN p_ReciveDate DATETIME)
BEGIN
  INSERT INTO ReciveMessage (`From`, `To`, MessageBody, ReciveDate) VALUES (p_From, p_To, p_MessageBody, p_ReciveDate);
END
GO
-- One page, newest first: rows startRowIndex+1 .. startRowIndex+maximumRows (startRowIndex counts rows from 0)
CREATE OR REPLACE PROCEDURE GetReciceMessages(IN p_startRowIndex INT, IN p_maximumRows INT)
BEGIN
  SELECT ID, `From`, `To`, MessageBody, ReciveDate, `Row_Number`, TotalCount
  FROM (SELECT ID, `From`, `To`, MessageBody, ReciveDate,
               ROW_NUMBER() OVER (ORDER BY ReciveDate DESC, ID DESC) AS `Row_Number`,
               COUNT(*) OVER () AS TotalCount
        FROM ReciveMessage) r
  WHERE `Row_Number` > p_startRowIndex AND `Row_Number` <= p_startRowIndex + p_maximumRows
  ORDER BY `Row_Number`;
END
GO
-- Dates as text (e.g. 2026-01-05 or 2026/01/05), Date2 taken as the whole day; an empty date or text is no filter
CREATE OR REPLACE PROCEDURE GetReciveMessages_SearchDate(IN p_Date1 VARCHAR(50), IN p_MessageBody VARCHAR(4000), IN p_Date2 VARCHAR(50))
BEGIN
  SELECT ID, `From`, `To`, MessageBody, ReciveDate,
         ROW_NUMBER() OVER (ORDER BY ReciveDate DESC, ID DESC) AS `Row_Number`,
         COUNT(*) OVER () AS TotalCount
  FROM ReciveMessage
  WHERE (IFNULL(p_Date1, '') = '' OR ReciveDate >= CAST(p_Date1 AS DATE))
    AND (IFNULL(p_Date2, '') = '' OR ReciveDate < CAST(p_Date2 AS DATE) + INTERVAL 1 DAY)
    AND (IFNULL(p_MessageBody, '') = '' OR MessageBody LIKE CONCAT('%', p_MessageBody, '%'))
  ORDER BY ReciveDate DESC, ID DESC;
END
GO
CREATE OR REPLACE PROCEDURE RemoveReciveMessage(IN p_ID BIGINT)
BEGIN
  DELETE FROM ReciveMessage WHERE ID = p_ID;
END
GO
CREATE OR REPLACE PROCEDURE RemoveReciveMessageAll()
BEGIN
  DELETE FROM ReciveMessage;
END
GO
-- ---- Contacts (ContactManager) ----
CREATE OR REPLACE PROCEDURE AddContact(
  IN p_Name VARCHAR(200), IN p_PhoneNumber VARCHAR(50), IN p_ContactId UUID, IN p_Desc LONGTEXT, IN p_Email VARCHAR(200),
  IN p_BrithdayDate VARCHAR(20), IN p_MarriedDate VARCHAR(20), IN p_RegDate VARCHAR(20), IN p_EndBimeh VARCHAR(20),
  IN p_Tel VARCHAR(50), IN p_Pishvand INT)
BEGIN
  INSERT INTO Contact (ContactId, Name, PhoneNumber, Tel, BrithdayDate, MarriedDate, RegDate, EndBimeh, Email, Describ, Pishvand)
  VALUES (p_ContactId, p_Name, p_PhoneNumber, IFNULL(p_Tel, ''), IFNULL(p_BrithdayDate, ''), IFNULL(p_MarriedDate, ''),
          IFNULL(p_RegDate, ''), IFNULL(p_EndBimeh, ''), IFNULL(p_Email, ''), IFNULL(p_Desc, ''), IFNULL(p_Pishvand, 0));
END
GO
CREATE OR REPLACE PROCEDURE EditContact(
  IN p_ContactID UUID, IN p_Name VARCHAR(200), IN p_PhoneNumber VARCHAR(50), IN p_Desc LONGTEXT, IN p_Email VARCHAR(200),
  IN p_BrithdayDate VARCHAR(20), IN p_MarriedDate VARCHAR(20), IN p_RegDate VARCHAR(20), IN p_EndBimeh VARCHAR(20),
  IN p_Tel VARCHAR(50), IN p_Pishvand INT)
BEGIN
  UPDATE Contact SET Name = p_Name, PhoneNumber = p_PhoneNumber, Tel = IFNULL(p_Tel, ''), BrithdayDate = IFNULL(p_BrithdayDate, ''),
         MarriedDate = IFNULL(p_MarriedDate, ''), RegDate = IFNULL(p_RegDate, ''), EndBimeh = IFNULL(p_EndBimeh, ''),
         Email = IFNULL(p_Email, ''), Describ = IFNULL(p_Desc, ''), Pishvand = IFNULL(p_Pishvand, 0)
  WHERE ContactId = p_ContactID;
END
GO
CREATE OR REPLACE PROCEDURE RemoveContact(IN p_ContactID UUID)
BEGIN
  DELETE FROM Contact WHERE ContactId = p_ContactID;
END
GO
CREATE OR REPLACE PROCEDURE CheckContact(IN p_PhoneNumber VARCHAR(50))
BEGIN
  SELECT ContactId, Name, PhoneNumber, Tel, BrithdayDate, MarriedDate, RegDate, EndBimeh, Email, Describ, Pishvand
  FROM Contact WHERE PhoneNumber = p_PhoneNumber;
END
GO
CREATE OR REPLACE PROCEDURE GetContact(IN p_ContactId UUID)
BEGIN
  SELECT ContactId, Name, PhoneNumber, Tel, BrithdayDate, MarriedDate, RegDate, EndBimeh, Email, Describ, Pishvand
  FROM Contact WHERE ContactId = p_ContactId;
END
GO
-- Column order as the AddUserToGroup grid uses it: row number, ContactId, Name, PhoneNumber, Tel, BrithdayDate, then the rest
CREATE OR REPLACE PROCEDURE GetContacts()
BEGIN
  SELECT ROW_NUMBER() OVER (ORDER BY Name, PhoneNumber) AS `Row_Number`, ContactId, Name, PhoneNumber, Tel, BrithdayDate,
         MarriedDate, RegDate, EndBimeh, Email, Describ, Pishvand
  FROM Contact ORDER BY Name, PhoneNumber;
END
GO
CREATE OR REPLACE PROCEDURE GetGroupUsers(IN p_GroupId UUID)
BEGIN
  SELECT ROW_NUMBER() OVER (ORDER BY c.Name, c.PhoneNumber) AS `Row_Number`, c.ContactId, c.Name, c.PhoneNumber, c.Tel, c.BrithdayDate,
         c.MarriedDate, c.RegDate, c.EndBimeh, c.Email, c.Describ, c.Pishvand
  FROM GroupContact g JOIN Contact c ON c.ContactId = g.ContactId
  WHERE g.GroupId = p_GroupId ORDER BY c.Name, c.PhoneNumber;
END
GO
-- One page of the contacts whose name and number contain the given texts: rows startRowIndex+1 .. startRowIndex+maximumRows
CREATE OR REPLACE PROCEDURE GetSearchContact(IN p_startRowIndex INT, IN p_maximumRows INT, IN p_Name VARCHAR(200), IN p_Number VARCHAR(50))
BEGIN
  SELECT ContactId, Name, PhoneNumber, Tel, BrithdayDate, MarriedDate, RegDate, EndBimeh, Email, Describ, Pishvand
  FROM Contact
  WHERE Name LIKE CONCAT('%', IFNULL(p_Name, ''), '%') AND PhoneNumber LIKE CONCAT('%', IFNULL(p_Number, ''), '%')
  ORDER BY Name, PhoneNumber
  LIMIT p_startRowIndex, p_maximumRows;
END
GO
-- Contacts belong to no user, so p_UserId selects nothing here; the count matches GetSearchContact's filter
CREATE OR REPLACE PROCEDURE SearchContactCount(IN p_Name VARCHAR(200), IN p_Number VARCHAR(50), IN p_UserId UUID)
BEGIN
  DECLARE v_Count INT;
  SELECT COUNT(*) INTO v_Count FROM Contact
  WHERE Name LIKE CONCAT('%', IFNULL(p_Name, ''), '%') AND PhoneNumber LIKE CONCAT('%', IFNULL(p_Number, ''), '%');
  SELECT v_Count AS `Count`;
END
GO
CREATE OR REPLACE PROCEDURE AddGroupContact(IN p_ContactId UUID, IN p_GroupId UUID)
BEGIN
  INSERT INTO GroupContact (GroupId, ContactId) VALUES (p_GroupId, p_ContactId);
END
GO
CREATE OR REPLACE PROCEDURE GetGroupContactExist(IN p_GroupId UUID, IN p_ContactId UUID)
BEGIN
  SELECT GroupId, ContactId FROM GroupContact WHERE GroupId = p_GroupId AND ContactId = p_ContactId;
END
GO
CREATE OR REPLACE PROCEDURE RemoveUserFromGroupContact(IN p_ContactID UUID)
BEGIN
  DELETE FROM GroupContact WHERE ContactId = p_ContactID;
END
GO
-- ---- Groups (WaterBilling.UserGroupManager) ----
CREATE OR REPLACE PROCEDURE AddUserGroup(IN p_GroupId UUID, IN p_Name VARCHAR(200), IN p_ContactCount INT, IN p_GroupIdentifier INT)
BEGIN
  INSERT INTO UserGroup (GroupId, Name, ContactCount, GroupIdentifier) VALUES (p_GroupId, p_Name, p_ContactCount, p_GroupIdentifier);
END
GO
CREATE OR REPLACE PROCEDURE EditUserGroup(IN p_GroupId UUID, IN p_Name VARCHAR(200), IN p_ContactCount INT, IN p_GroupIdentifier INT)
BEGIN
  UPDATE UserGroup SET Name = p_Name, ContactCount = p_ContactCount, GroupIdentifier = p_GroupIdentifier WHERE GroupId = p_GroupId;
END
GO
CREATE OR REPLACE PROCEDURE RemoveUserGroup(IN p_GroupID UUID)
BEGIN
  DELETE FROM UserGroup WHERE GroupId = p_GroupID;
END
GO
CREATE OR REPLACE PROCEDURE GetUserGroup(IN p_GroupIdentifier INT)
BEGIN
  SELECT GroupId, Name, ContactCount, GroupIdentifier FROM UserGroup WHERE GroupIdentifier = p_GroupIdentifier ORDER BY Name;
END
GO
CREATE OR REPLACE PROCEDURE GetUserGroupWithId(IN p_GroupId UUID)
BEGIN
  SELECT GroupId, Name, ContactCount, GroupIdentifier FROM UserGroup WHERE GroupId = p_GroupId;
END
GO
CREATE OR REPLACE PROCEDURE GetUserGroupWithName(IN p_Name VARCHAR(200))
BEGIN
  SELECT GroupId, Name, ContactCount, GroupIdentifier FROM UserGroup WHERE Name = p_Name;
END
GO
CREATE OR REPLACE PROCEDURE GetUserGroups()
BEGIN
  SELECT GroupId, Name, ContactCount, GroupIdentifier FROM UserGroup ORDER BY Name;
END
GO
CREATE OR REPLACE PROCEDURE RemoveUserFromGroup(IN p_GroupId UUID, IN p_ContactId UUID)
BEGIN
  DELETE FROM GroupContact WHERE GroupId = p_GroupId AND ContactId = p_ContactId;
END
GO
CREATE OR REPLACE PROCEDURE GetContactsGroup(IN p_GroupId UUID)
BEGIN
  SELECT c.ContactId, c.Name, c.PhoneNumber, c.Tel, c.BrithdayDate, c.MarriedDate, c.RegDate, c.EndBimeh, c.Email, c.Describ, c.Pishvand
  FROM GroupContact g JOIN Contact c ON c.ContactId = g.ContactId
  WHERE g.GroupId = p_GroupId ORDER BY c.Name, c.PhoneNumber;
END
GO
CREATE OR REPLACE PROCEDURE GetUserGroupContactCount(IN p_GroupId UUID)
BEGIN
  DECLARE v_Count INT;
  SELECT COUNT(*) INTO v_Count FROM GroupContact WHERE GroupId = p_GroupId;
  SELECT v_Count AS `Count`;
END
GO
-- ==== end sms ====
-- ==== backup ====
-- ==== end backup ====

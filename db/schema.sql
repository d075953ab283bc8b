-- Tables and stored procedures of the challan site. Safe to run again on an existing database.
-- The pages send '' for some numbers and dates as text: the procedures are created without
-- strict mode, so such a value becomes 0 or NULL instead of failing the call.
SET sql_mode = '';

CREATE TABLE IF NOT EXISTS tbUserMaster (
  UserID INT AUTO_INCREMENT PRIMARY KEY,
  UserNm VARCHAR(50) NOT NULL UNIQUE,
  Password CHAR(64) NOT NULL,
  UserRole VARCHAR(20) NOT NULL
);

CREATE TABLE IF NOT EXISTS tbCustMaster (
  CustID INT AUTO_INCREMENT PRIMARY KEY,
  CustNm VARCHAR(100) NOT NULL,
  CustAddress VARCHAR(200),
  CustPhone VARCHAR(20),
  CustEmail VARCHAR(100),
  CustContactPerson VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS tbChallanMaster (
  ChallanID INT AUTO_INCREMENT PRIMARY KEY,
  ChallanDate DATETIME,
  CustID INT NOT NULL,
  Cust_Challanno VARCHAR(50),
  Cust_ChallanDate DATETIME NULL,
  Challan_Description VARCHAR(500),
  ReportDeliveryDate DATETIME NULL,
  ReceivedBy INT,
  ReviewedBy INT,
  Priority INT
);

CREATE TABLE IF NOT EXISTS tbWitness (
  WitnessID INT AUTO_INCREMENT PRIMARY KEY,
  ChallanID INT NOT NULL,
  Witness VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS tbChallanItem (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  ChallanID INT NOT NULL,
  ItemNm VARCHAR(100),
  ItemDesc VARCHAR(500),
  Quantity INT,
  Returnable VARCHAR(1)
);

CREATE TABLE IF NOT EXISTS tbAuditData (
  AuditID INT AUTO_INCREMENT PRIMARY KEY,
  UserID INT,
  ActionDateTime VARCHAR(20),
  ActionCategory INT,
  RecordID INT,
  Operation VARCHAR(150),
  ActionComment INT,
  Status VARCHAR(50)
);

DELIMITER $$

-- The page's dates: 'M/d/yyyy h:mm:ss tt'. NULL when empty.
DROP FUNCTION IF EXISTS fnToDate $$
CREATE FUNCTION fnToDate(DateText VARCHAR(60)) RETURNS DATETIME DETERMINISTIC
  RETURN STR_TO_DATE(TRIM(DateText), '%c/%e/%Y %r') $$

DROP PROCEDURE IF EXISTS sp_UserLogin $$
CREATE PROCEDURE sp_UserLogin(UserNm VARCHAR(50), Password VARCHAR(100))
  SELECT u.UserID, u.UserRole FROM tbUserMaster u
  WHERE u.UserNm = UserNm AND u.Password = SHA2(Password, 256) $$

DROP PROCEDURE IF EXISTS sp_tbCustMaster $$
CREATE PROCEDURE sp_tbCustMaster(flag INT, CustID VARCHAR(20), CustNm VARCHAR(100), CustAddress VARCHAR(200),
  CustPhone VARCHAR(20), CustEmail VARCHAR(100), CustContactPerson VARCHAR(100),
  OUT ResultId INT, OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
  IF flag = 2 THEN
    SELECT c.CustID, c.CustNm FROM tbCustMaster c ORDER BY c.CustNm;
  END IF;
END $$

-- ResultId 1: written, 2: another challan of the customer has the number. OutParaID: the challan.
-- Flag 4 also clears the challan's witnesses and items: the page then sends back all it still lists.
DROP PROCEDURE IF EXISTS sp_tbChallanMaster $$
CREATE PROCEDURE sp_tbChallanMaster(flag INT, ChallanID INT, ChallanDate DATETIME, CustID VARCHAR(20),
  Cust_Challanno VARCHAR(50), Cust_ChallanDate VARCHAR(60), Challan_Description VARCHAR(500),
  ReportDeliveryDate VARCHAR(60), ReceivedBy INT, ReviewedBy INT, Priority VARCHAR(5),
  OUT ResultId INT, OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
  IF flag = 2 THEN
    SELECT c.ChallanID, m.CustNm, c.Cust_Challanno, c.Cust_ChallanDate, c.ReportDeliveryDate
    FROM tbChallanMaster c JOIN tbCustMaster m ON m.CustID = c.CustID ORDER BY c.ChallanID DESC;
  ELSEIF flag = 3 THEN
    SELECT * FROM tbChallanMaster c WHERE c.ChallanID = ChallanID;
  ELSEIF EXISTS (SELECT 1 FROM tbChallanMaster c WHERE c.CustID = CustID
                 AND c.Cust_Challanno = Cust_Challanno AND (flag = 1 OR c.ChallanID <> ChallanID)) THEN
    SET ResultId = 2;
  ELSEIF flag = 1 THEN
    INSERT INTO tbChallanMaster (ChallanDate, CustID, Cust_Challanno, Cust_ChallanDate, Challan_Description,
      ReportDeliveryDate, ReceivedBy, ReviewedBy, Priority)
    VALUES (ChallanDate, CustID, Cust_Challanno, fnToDate(Cust_ChallanDate), Challan_Description,
      fnToDate(ReportDeliveryDate), ReceivedBy, ReviewedBy, Priority);
    SET ResultId = 1, OutParaID = LAST_INSERT_ID(), OutParaTable = 'Insert tbChallanMaster';
  ELSEIF flag = 4 THEN
    UPDATE tbChallanMaster c SET c.CustID = CustID, c.Cust_Challanno = Cust_Challanno,
      c.Cust_ChallanDate = fnToDate(Cust_ChallanDate), c.Challan_Description = Challan_Description,
      c.ReportDeliveryDate = fnToDate(ReportDeliveryDate), c.Priority = Priority
    WHERE c.ChallanID = ChallanID;
    DELETE FROM tbWitness WHERE tbWitness.ChallanID = ChallanID;
    DELETE FROM tbChallanItem WHERE tbChallanItem.ChallanID = ChallanID;
    SET ResultId = 1, OutParaID = ChallanID, OutParaTable = 'Update tbChallanMaster';
  END IF;
END $$

-- Flag 4: ID 0 inserts under the challan, any other ID writes that row back under its ID.
DROP PROCEDURE IF EXISTS sp_tbWitness $$
CREATE PROCEDURE sp_tbWitness(flag INT, WitnessID VARCHAR(20), ChallanID INT, Witness VARCHAR(100),
  OUT ResultId INT, OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
  IF flag = 3 THEN
    SELECT w.WitnessID, w.ChallanID, w.Witness FROM tbWitness w WHERE w.ChallanID = ChallanID ORDER BY w.WitnessID;
  ELSEIF flag = 1 OR (flag = 4 AND WitnessID = 0) THEN
    INSERT INTO tbWitness (ChallanID, Witness) VALUES (ChallanID, Witness);
    SET ResultId = 1, OutParaID = LAST_INSERT_ID(), OutParaTable = 'Insert tbWitness';
  ELSEIF flag = 4 THEN
    INSERT INTO tbWitness (WitnessID, ChallanID, Witness) VALUES (WitnessID, ChallanID, Witness);
    SET ResultId = 1, OutParaID = WitnessID, OutParaTable = 'Update tbWitness';
  END IF;
END $$

DROP PROCEDURE IF EXISTS sp_tbChallanItem $$
CREATE PROCEDURE sp_tbChallanItem(flag INT, ItemID INT, ChallanID INT, ItemNm VARCHAR(100),
  ItemDescription VARCHAR(500), Qty VARCHAR(20), Returnable VARCHAR(5),
  OUT ResultId INT, OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
  IF flag = 3 THEN
    SELECT i.ItemID, i.ItemNm, i.ItemDesc, i.Quantity, i.Returnable FROM tbChallanItem i
    WHERE i.ChallanID = ChallanID ORDER BY i.ItemID;
  ELSEIF flag = 1 OR (flag = 4 AND ItemID = 0) THEN
    INSERT INTO tbChallanItem (ChallanID, ItemNm, ItemDesc, Quantity, Returnable)
    VALUES (ChallanID, ItemNm, ItemDescription, Qty, Returnable);
    SET ResultId = 1, OutParaID = LAST_INSERT_ID(), OutParaTable = 'Insert tbChallanItem';
  ELSEIF flag = 4 THEN
    INSERT INTO tbChallanItem (ItemID, ChallanID, ItemNm, ItemDesc, Quantity, Returnable)
    VALUES (ItemID, ChallanID, ItemNm, ItemDescription, Qty, Returnable);
    SET ResultId = 1, OutParaID = ItemID, OutParaTable = 'Update tbChallanItem';
  END IF;
END $$

DROP PROCEDURE IF EXISTS sp_InsertAuditData $$
CREATE PROCEDURE sp_InsertAuditData(UserID INT, ActionDateTime VARCHAR(20), ActionCategory INT, RecordID INT,
  Operation VARCHAR(150), ActionComment INT, Status VARCHAR(50))
  INSERT INTO tbAuditData (UserID, ActionDateTime, ActionCategory, RecordID, Operation, ActionComment, Status)
  VALUES (UserID, ActionDateTime, ActionCategory, RecordID, Operation, ActionComment, Status) $$

DELIMITER ;

-- Tables that AppLib.Data's own SQL uses (merged into schema.sql by the lead).
-- Plain MySQL/MariaDB DDL; every statement can run again on a loaded database.

-- The options each system user last chose on a report screen (one text per report).
CREATE TABLE IF NOT EXISTS reportsetting (
  SystemUserID INT NOT NULL,
  ReportName VARCHAR(100) NOT NULL,
  SelectedField TEXT NULL,
  PRIMARY KEY (SystemUserID, ReportName)
);

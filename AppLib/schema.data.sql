-- Tables that AppLib.Data's own SQL uses (merged into schema.sql by the lead).
-- Plain MySQL/MariaDB DDL; every statement can run again on a loaded database.

-- The options each system user last chose on a report screen (one text per report).
CREATE TABLE IF NOT EXISTS reportsetting (
  SystemUserID INT NOT NULL,
  ReportName VARCHAR(100) NOT NULL,
  SelectedField TEXT NULL,
  PRIMARY KEY (SystemUserID, ReportName)
);

-- Device groups (a tree: ParentID 0 is the top level).
CREATE TABLE IF NOT EXISTS devicegroup (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL,
  ParentID INT NOT NULL DEFAULT 0,
  FullName VARCHAR(500) NOT NULL DEFAULT ''
);

-- Devices (terminals and controllers) and the group each belongs to.
CREATE TABLE IF NOT EXISTS device (
  iDeviceID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  strDeviceName VARCHAR(200) NOT NULL DEFAULT '',
  strIPAddress VARCHAR(100) NOT NULL DEFAULT '',
  strURL VARCHAR(300) NOT NULL DEFAULT '',
  iPort INT NOT NULL DEFAULT 4370,
  strSerialPort VARCHAR(50) NOT NULL DEFAULT '',
  strSerialNo VARCHAR(100) NOT NULL DEFAULT '',
  iBaudrate INT NOT NULL DEFAULT 0,
  iCommMode INT NOT NULL DEFAULT 0,
  strCommKey VARCHAR(50) NOT NULL DEFAULT '',
  iMachineNo INT NOT NULL DEFAULT 1,
  iEnabled INT NOT NULL DEFAULT 1,
  strRemark VARCHAR(500) NOT NULL DEFAULT '',
  iDeviceGroupID INT NOT NULL DEFAULT 0,
  KEY ix_device_serialno (strSerialNo)
);

-- The sign-ins of the cloud services and servers (one row each: ADMS, WDMS, Webster, WelbeRix,
-- and the WelbeRixCloudSolutions names).
CREATE TABLE IF NOT EXISTS cloudlogin (
  Name VARCHAR(50) NOT NULL PRIMARY KEY,
  sServer VARCHAR(300) NULL,
  iPort VARCHAR(10) NULL,
  port VARCHAR(10) NULL,
  URL VARCHAR(300) NULL,
  adminUrl VARCHAR(300) NULL,
  CompanyName VARCHAR(200) NULL,
  username VARCHAR(200) NULL,
  password VARCHAR(200) NULL,
  token TEXT NULL,
  remark VARCHAR(500) NULL,
  last_upload VARCHAR(50) NULL,
  licenseKey VARCHAR(200) NULL,
  version VARCHAR(50) NULL,
  enabled VARCHAR(10) NULL,
  softwareTypes VARCHAR(200) NULL,
  appId VARCHAR(200) NULL,
  Email VARCHAR(200) NULL,
  txnId VARCHAR(100) NULL
);

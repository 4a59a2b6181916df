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

-- The device columns that AppLib.Data's device calls add to schema.sql's device table.
ALTER TABLE device
  ADD COLUMN IF NOT EXISTS URL VARCHAR(300) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Baudrate INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS CommMode INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS Remark VARCHAR(500) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS DeviceGroupID INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS ZoneID INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS RealTimeFlag TINYINT NOT NULL DEFAULT 0;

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

-- Designations (job titles), a tree: Root is the parent's ID, 0 at the top.
CREATE TABLE IF NOT EXISTS designation (
  nDesignationID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  sDsgDesignation VARCHAR(200) NOT NULL,
  Root INT NOT NULL DEFAULT 0,
  nCreatedBy INT NOT NULL DEFAULT 0
);

-- The entries of the user-detail selection lists (Nationality, Race, Details/EducationInstitute, ...).
CREATE TABLE IF NOT EXISTS hrselection (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  SelectionType VARCHAR(50) NOT NULL,
  Category VARCHAR(50) NOT NULL DEFAULT '',
  Name VARCHAR(200) NOT NULL
);

-- Pay rate of a user for a work code (job costing).
CREATE TABLE IF NOT EXISTS remarkuserrate (
  WorkCode INT NOT NULL,
  UserID INT NOT NULL,
  Rate VARCHAR(50) NOT NULL DEFAULT '',
  PRIMARY KEY (WorkCode, UserID)
);

-- The database cleaning plan: how long each activity's records are kept, and when cleaning runs.
CREATE TABLE IF NOT EXISTS dbcleaning (
  Activity VARCHAR(100) NOT NULL PRIMARY KEY,
  DBcleaning VARCHAR(50) NOT NULL DEFAULT '',
  ExecutionTime VARCHAR(20) NOT NULL DEFAULT ''
);

-- The e-mail address of a user (checked for duplicates when a user is saved).
ALTER TABLE users ADD COLUMN IF NOT EXISTS Email VARCHAR(200) NOT NULL DEFAULT '';

-- The ID of the user's person record on the ADMS server.
ALTER TABLE users ADD COLUMN IF NOT EXISTS IdAdms VARCHAR(100) NOT NULL DEFAULT '';

-- Health screening records (temperature and mask checks) of users and visitors.
CREATE TABLE IF NOT EXISTS healthscreening (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserId VARCHAR(50) NOT NULL DEFAULT '',
  LogDate DATE NOT NULL,
  Time VARCHAR(8) NOT NULL DEFAULT '',
  Temperature VARCHAR(10) NOT NULL DEFAULT '',
  Mask VARCHAR(10) NOT NULL DEFAULT '',
  Remark VARCHAR(500) NOT NULL DEFAULT '',
  Door VARCHAR(100) NOT NULL DEFAULT '',
  Visitor VARCHAR(3) NOT NULL DEFAULT 'No',
  Photo LONGTEXT NULL,
  KEY ix_healthscreening_date (LogDate)
);

-- The IDs that the ADMS server gave time sets and doors' access levels.
ALTER TABLE timeset ADD COLUMN IF NOT EXISTS AdmsID VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS AdmsID VARCHAR(100) NOT NULL DEFAULT '';

-- Alert settings of the event activities (item key, value, e-mail recipients, message).
CREATE TABLE IF NOT EXISTS eventactivity (
  item VARCHAR(100) NOT NULL PRIMARY KEY,
  value VARCHAR(500) NOT NULL DEFAULT '',
  email VARCHAR(1000) NOT NULL DEFAULT '',
  content TEXT NULL
);

-- Events of the server's services (downloads, reports, backups ...), and the last one viewed.
CREATE TABLE IF NOT EXISTS servicesevent (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  eventtype INT NOT NULL DEFAULT 0,
  eventname VARCHAR(200) NOT NULL DEFAULT '',
  subject VARCHAR(500) NOT NULL DEFAULT '',
  description TEXT NULL,
  metadata TEXT NULL,
  metadata_other TEXT NULL,
  starttime DATETIME NULL,
  endtime DATETIME NULL,
  flag INT NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS eventlastview (
  id INT NOT NULL PRIMARY KEY,
  LastID INT NOT NULL DEFAULT 0
);

-- Devices that were removed, with when.
CREATE TABLE IF NOT EXISTS deleteddevice (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DeviceID INT NOT NULL,
  SerialNo VARCHAR(100) NOT NULL DEFAULT '',
  DeviceName VARCHAR(200) NOT NULL DEFAULT '',
  DeletedOn DATETIME NOT NULL
);

-- Tables and columns that AppLib's SQL and the SQL given in 004_Ingress / 005_BRASARIX use.
-- Plain MySQL/MariaDB DDL; `.ci/db` loads it into the database `ingress`.
-- Every statement can run again on a loaded database.

-- Users of the programs (login by name and password or fingerprint).
CREATE TABLE IF NOT EXISTS systemuser (
  SystemUserID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Username VARCHAR(100) NOT NULL,
  Password VARCHAR(100) NOT NULL DEFAULT '',
  SystemRoleID INT NOT NULL DEFAULT 0,
  AllowLogin VARCHAR(1) NOT NULL DEFAULT '1',
  PrimaryFingerPrint TEXT NULL,
  SecondaryFingerPrint TEXT NULL,
  UNIQUE KEY uq_systemuser_username (Username)
);

-- Roles of the system users, and which programs each may use.
CREATE TABLE IF NOT EXISTS systemrole (
  SystemRoleID INT NOT NULL PRIMARY KEY,
  RoleName VARCHAR(100) NOT NULL,
  CanLoginBRASARIX VARCHAR(1) NOT NULL DEFAULT '0'
);

-- System settings: one value for each code (SETTINGS_CODE_n, "DateTimeFormat", ...).
CREATE TABLE IF NOT EXISTS systemsettings (
  Code VARCHAR(100) NOT NULL PRIMARY KEY,
  Value VARCHAR(1000) NOT NULL DEFAULT ''
);

-- Employees (users of the terminals and devices).
CREATE TABLE IF NOT EXISTS users (
  UserID VARCHAR(50) NOT NULL PRIMARY KEY,
  Name VARCHAR(200) NOT NULL DEFAULT '',
  Photo LONGTEXT NULL,
  IsTerminated VARCHAR(1) NOT NULL DEFAULT '0'
);

-- Fingerprint templates of the employees.
CREATE TABLE IF NOT EXISTS usertemplate (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID VARCHAR(50) NOT NULL,
  FingerIndex INT NOT NULL DEFAULT 0,
  Template LONGTEXT NOT NULL,
  KEY ix_usertemplate_userid (UserID)
);

-- Attendance records (punches) with their checksums.
CREATE TABLE IF NOT EXISTS auditdata (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  serialno VARCHAR(50) NOT NULL DEFAULT '',
  userid VARCHAR(50) NOT NULL,
  verifytype VARCHAR(50) NOT NULL DEFAULT '',
  checktime DATETIME NOT NULL,
  checktype VARCHAR(10) NOT NULL DEFAULT '',
  workcode VARCHAR(50) NOT NULL DEFAULT '0',
  username VARCHAR(200) NOT NULL DEFAULT '',
  checksum VARCHAR(64) NOT NULL DEFAULT '',
  memo VARCHAR(200) NOT NULL DEFAULT '',
  attn_date DATE NULL,
  attn_slot INT NULL,
  KEY ix_auditdata_user_time (userid, checktime)
);

-- Transactions reported by devices and terminals.
CREATE TABLE IF NOT EXISTS devicetransactionlog (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  serialno VARCHAR(50) NOT NULL DEFAULT '',
  userid VARCHAR(50) NOT NULL DEFAULT '',
  verifytype INT NOT NULL DEFAULT 0,
  logtime DATETIME NOT NULL,
  checktype INT NOT NULL DEFAULT 0,
  workcode INT NOT NULL DEFAULT 0,
  description VARCHAR(200) NOT NULL DEFAULT '',
  status INT NOT NULL DEFAULT 0
);

-- Audit trail of what the system users did.
CREATE TABLE IF NOT EXISTS audittrail (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  logtime DATETIME NOT NULL,
  tablename VARCHAR(100) NOT NULL DEFAULT '',
  action VARCHAR(200) NOT NULL DEFAULT '',
  userid VARCHAR(50) NOT NULL DEFAULT '',
  username VARCHAR(200) NOT NULL DEFAULT '',
  oldvalue TEXT NULL,
  newvalue TEXT NULL,
  remark TEXT NULL,
  description TEXT NULL
);

-- Defaults that the programs read at start.
INSERT IGNORE INTO systemsettings (Code, Value) VALUES
  ('AppLastUpdatedTime', ''),
  ('DateFormat', 'dd/MM/yyyy'),
  ('DateTimeFormat', 'dd/MM/yyyy HH:mm:ss'),
  ('TimeFormat', '24'),
  ('FirstDayOfWeek', 'Monday'),
  ('PayrollCycle', 'Monthly'),
  ('PayrollDate', '1'),
  ('WorkCode', '0'),
  ('WriteDebugLog', '0'),
  ('CalendarType', '0');

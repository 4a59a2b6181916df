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
  CanLoginBRASARIX VARCHAR(1) NOT NULL DEFAULT '0',
  IsAdministrator TINYINT NOT NULL DEFAULT 0
);

-- The privileges (keys such as "User.View") granted to each role; an administrator role holds all.
CREATE TABLE IF NOT EXISTS systemroleprivilege (
  SystemRoleID INT NOT NULL,
  Privilege VARCHAR(100) NOT NULL,
  PRIMARY KEY (SystemRoleID, Privilege)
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
  IsTerminated VARCHAR(1) NOT NULL DEFAULT '0',
  CardNo VARCHAR(50) NOT NULL DEFAULT '',
  Password VARCHAR(100) NOT NULL DEFAULT '',
  Privilege INT NOT NULL DEFAULT 0,
  Enabled TINYINT NOT NULL DEFAULT 1,
  DepartmentID INT NOT NULL DEFAULT 0,
  DutyGroup VARCHAR(50) NOT NULL DEFAULT '',
  FirstName VARCHAR(100) NOT NULL DEFAULT '',
  LastName VARCHAR(100) NOT NULL DEFAULT '',
  EmployeeID VARCHAR(50) NOT NULL DEFAULT '',
  IssueDate DATETIME NULL,
  IsSuspended TINYINT NOT NULL DEFAULT 0,
  SuspendedDate DATETIME NULL,
  KEY ix_users_cardno (CardNo)
);

-- Further details of the employees (one row each, added when first set).
CREATE TABLE IF NOT EXISTS userinfo (
  UserID VARCHAR(50) NOT NULL PRIMARY KEY,
  PayClass VARCHAR(50) NULL,
  PayClassID VARCHAR(50) NULL,
  SchedulePair_ID VARCHAR(50) NULL,
  LastUpdate VARCHAR(50) NULL
);

-- Fields that the users' records define beyond the standard ones.
CREATE TABLE IF NOT EXISTS userdefinedfield (
  XTypeNo INT NOT NULL PRIMARY KEY,
  XTitle VARCHAR(100) NOT NULL DEFAULT '',
  XType VARCHAR(20) NOT NULL DEFAULT '',
  Alias VARCHAR(100) NOT NULL DEFAULT ''
);

-- Visitor roles and vehicle types.
CREATE TABLE IF NOT EXISTS visitorrole (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL,
  `Desc` VARCHAR(500) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS visitorvehicle (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL,
  `Desc` VARCHAR(500) NOT NULL DEFAULT ''
);

-- Cards reported lost or stolen.
CREATE TABLE IF NOT EXISTS cardloss (
  CardNo VARCHAR(50) NOT NULL PRIMARY KEY,
  ReportedDate DATETIME NULL
);

-- Fingerprint templates of the employees (Version 10, or 9 for the older format).
CREATE TABLE IF NOT EXISTS usertemplate (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID VARCHAR(50) NOT NULL,
  FingerIndex INT NOT NULL DEFAULT 0,
  Template LONGTEXT NOT NULL,
  Version INT NOT NULL DEFAULT 10,
  KEY ix_usertemplate_userid (UserID)
);

-- Face templates of the employees.
CREATE TABLE IF NOT EXISTS userface (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID VARCHAR(50) NOT NULL,
  FaceIndex INT NOT NULL DEFAULT 0,
  Template LONGTEXT NOT NULL,
  Length INT NOT NULL DEFAULT 0,
  KEY ix_userface_userid (UserID)
);

-- Access control: time zones (time spans; holiday time zones too), time sets of up to three
-- time zones, holidays, verify types with the verify mode of each week day, access groups.
CREATE TABLE IF NOT EXISTS timezone (
  TimeZoneID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL,
  Description VARCHAR(500) NOT NULL DEFAULT '',
  TimeSpans VARCHAR(500) NOT NULL DEFAULT '',
  IsHoliday TINYINT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS timeset (
  TimeSetID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL,
  Zone1 INT NOT NULL DEFAULT 0,
  Zone2 INT NOT NULL DEFAULT 0,
  Zone3 INT NOT NULL DEFAULT 0
);

-- Public holidays (a day or a span of days), with the holiday time zone of the doors on them.
CREATE TABLE IF NOT EXISTS holiday (
  HolidayID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL DEFAULT '',
  StartDate DATE NOT NULL,
  EndDate DATE NOT NULL,
  Description VARCHAR(500) NOT NULL DEFAULT '',
  TimeZoneID INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS verify (
  VerifyID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL
);

CREATE TABLE IF NOT EXISTS verifyday (
  VerifyID INT NOT NULL,
  Weekday INT NOT NULL,
  VerifyMode VARCHAR(50) NOT NULL DEFAULT '',
  TimeSpan VARCHAR(100) NOT NULL DEFAULT '',
  PRIMARY KEY (VerifyID, Weekday)
);

CREATE TABLE IF NOT EXISTS accessgroup (
  AccessGroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL,
  UserGroup INT NOT NULL DEFAULT 0,
  TimeSetID INT NOT NULL DEFAULT 0
);

-- Members of the access groups.
CREATE TABLE IF NOT EXISTS accessgroup_user (
  AccessGroupID INT NOT NULL,
  UserID VARCHAR(50) NOT NULL,
  PRIMARY KEY (AccessGroupID, UserID)
);

-- Departments (a tree by ParentID; 0 is the top).
CREATE TABLE IF NOT EXISTS department (
  DepartmentID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DepartmentName VARCHAR(200) NOT NULL,
  ParentID INT NOT NULL DEFAULT 0,
  Description VARCHAR(500) NOT NULL DEFAULT '',
  Color VARCHAR(20) NOT NULL DEFAULT ''
);

-- Leave types.
CREATE TABLE IF NOT EXISTS leavetype (
  LeaveTypeID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(100) NOT NULL,
  Description VARCHAR(500) NOT NULL DEFAULT ''
);

-- Remarks and the work codes that the terminals send.
CREATE TABLE IF NOT EXISTS remark (
  RemarkID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Remark VARCHAR(200) NOT NULL,
  WorkCode VARCHAR(50) NOT NULL DEFAULT '',
  Description VARCHAR(500) NOT NULL DEFAULT ''
);

-- Pay rates of the remarks.
CREATE TABLE IF NOT EXISTS remarkrate (
  RemarkID INT NOT NULL,
  RateName VARCHAR(100) NOT NULL,
  RateValue VARCHAR(50) NOT NULL DEFAULT '',
  PRIMARY KEY (RemarkID, RateName)
);

-- Pay classes.
CREATE TABLE IF NOT EXISTS payclass (
  PayClassID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(100) NOT NULL,
  Description VARCHAR(500) NOT NULL DEFAULT ''
);

-- Day types (workday, rest day, off day, holiday ...).
CREATE TABLE IF NOT EXISTS daytype (
  DayTypeID INT NOT NULL PRIMARY KEY,
  Name VARCHAR(100) NOT NULL,
  Color VARCHAR(20) NOT NULL DEFAULT '',
  IsCalculate TINYINT NOT NULL DEFAULT 1
);

-- Devices (terminals and door controllers).
CREATE TABLE IF NOT EXISTS device (
  DeviceID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DeviceName VARCHAR(200) NOT NULL DEFAULT '',
  IPAddress VARCHAR(100) NOT NULL DEFAULT '',
  Port INT NOT NULL DEFAULT 4370,
  CommKey VARCHAR(20) NOT NULL DEFAULT '0',
  MachineNo INT NOT NULL DEFAULT 1,
  SerialNo VARCHAR(50) NOT NULL DEFAULT '',
  Model VARCHAR(100) NOT NULL DEFAULT '',
  ClassNum INT NOT NULL DEFAULT 0,
  KeyLock VARCHAR(100) NOT NULL DEFAULT '',
  ConnectionStatus VARCHAR(1) NOT NULL DEFAULT '0',
  Enabled TINYINT NOT NULL DEFAULT 1,
  LastDownloadTime DATETIME NULL
);

-- Door groups and doors.
CREATE TABLE IF NOT EXISTS doorgroup (
  DoorGroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL,
  ParentID INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS door (
  DoorID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DoorName VARCHAR(200) NOT NULL DEFAULT '',
  DoorType VARCHAR(50) NOT NULL DEFAULT '',
  DoorNo INT NOT NULL DEFAULT 1,
  DeviceID INT NOT NULL DEFAULT 0,
  DoorGroupID INT NOT NULL DEFAULT 0,
  VerifyID INT NOT NULL DEFAULT 0
);

-- Doors of the access groups.
CREATE TABLE IF NOT EXISTS accessgroup_door (
  AccessGroupID INT NOT NULL,
  DoorID INT NOT NULL,
  PRIMARY KEY (AccessGroupID, DoorID)
);

-- Commands queued for the application server and their results.
CREATE TABLE IF NOT EXISTS clientcmd (
  CmdID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DeviceID INT NOT NULL DEFAULT 0,
  Command TEXT NOT NULL,
  Status INT NOT NULL DEFAULT 0,
  ErrorCode VARCHAR(50) NOT NULL DEFAULT '',
  CreatedTime DATETIME NULL
);

-- Schedules, with their settings and week days kept as named fields.
CREATE TABLE IF NOT EXISTS schedule (
  ScheduleID VARCHAR(50) NOT NULL PRIMARY KEY,
  ScheduleName VARCHAR(200) NOT NULL DEFAULT '',
  Description VARCHAR(500) NOT NULL DEFAULT '',
  ScheduleType INT NOT NULL DEFAULT 0,
  PayClass VARCHAR(50) NOT NULL DEFAULT '',
  WorkMode VARCHAR(50) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS schedulesetting (
  ScheduleID VARCHAR(50) NOT NULL,
  Name VARCHAR(100) NOT NULL,
  Value TEXT NULL,
  PRIMARY KEY (ScheduleID, Name)
);

CREATE TABLE IF NOT EXISTS scheduleweekday (
  ScheduleID VARCHAR(50) NOT NULL,
  Weekday INT NOT NULL,
  Name VARCHAR(100) NOT NULL,
  Value TEXT NULL,
  PRIMARY KEY (ScheduleID, Weekday, Name)
);

-- Rosters and the fields of their calendar days.
CREATE TABLE IF NOT EXISTS roster (
  RosterID VARCHAR(50) NOT NULL PRIMARY KEY,
  RosterName VARCHAR(200) NOT NULL DEFAULT '',
  Description VARCHAR(500) NOT NULL DEFAULT '',
  RosterType INT NOT NULL DEFAULT 0,
  DutyGroup VARCHAR(50) NOT NULL DEFAULT '',
  DuplicateTime VARCHAR(50) NULL,
  OpenScheduleDate VARCHAR(50) NULL,
  OpenSchedCode VARCHAR(50) NULL
);

CREATE TABLE IF NOT EXISTS rostercalendar (
  RosterID VARCHAR(50) NOT NULL,
  WorkDate DATE NOT NULL,
  Name VARCHAR(100) NOT NULL,
  Value TEXT NULL,
  PRIMARY KEY (RosterID, WorkDate, Name)
);

-- Planner: the code (schedule, leave, day type) of each user's day (user "" for all users),
-- and further fields of the day.
CREATE TABLE IF NOT EXISTS planner (
  UserID VARCHAR(50) NOT NULL,
  WorkDate DATE NOT NULL,
  Code VARCHAR(50) NOT NULL DEFAULT '',
  PRIMARY KEY (UserID, WorkDate)
);

CREATE TABLE IF NOT EXISTS plannerfield (
  UserID VARCHAR(50) NOT NULL,
  WorkDate DATE NOT NULL,
  Name VARCHAR(100) NOT NULL,
  Value TEXT NULL,
  PRIMARY KEY (UserID, WorkDate, Name)
);

-- Attendance sheet: the worked-out fields of each user's day, by shift (0: the day as a whole).
CREATE TABLE IF NOT EXISTS attendancesheet (
  UserID VARCHAR(50) NOT NULL,
  WorkDate DATE NOT NULL,
  ShiftNo INT NOT NULL DEFAULT 0,
  Name VARCHAR(100) NOT NULL,
  Value TEXT NULL,
  PRIMARY KEY (UserID, WorkDate, ShiftNo, Name)
);

-- Export settings and the fields of the export templates, as named values.
CREATE TABLE IF NOT EXISTS exportsetting (
  Code VARCHAR(100) NOT NULL,
  Name VARCHAR(100) NOT NULL,
  Value TEXT NULL,
  PRIMARY KEY (Code, Name)
);

CREATE TABLE IF NOT EXISTS exporttemplate (
  TemplateID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  TemplateName VARCHAR(200) NOT NULL DEFAULT '',
  TemplateType VARCHAR(50) NOT NULL DEFAULT '',
  LastUpdateUser VARCHAR(100) NOT NULL DEFAULT '',
  LastUpdateTime DATETIME NULL
);

CREATE TABLE IF NOT EXISTS exporttemplatefield (
  Kind VARCHAR(20) NOT NULL,
  TemplateID VARCHAR(50) NOT NULL,
  Name VARCHAR(100) NOT NULL,
  Value TEXT NULL,
  PRIMARY KEY (Kind, TemplateID, Name)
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

-- Photos that the terminals took with the punches.
CREATE TABLE IF NOT EXISTS attnphoto (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  serialno VARCHAR(50) NOT NULL DEFAULT '',
  userid VARCHAR(50) NOT NULL DEFAULT '',
  checktime DATETIME NOT NULL,
  flag VARCHAR(20) NOT NULL DEFAULT '',
  photo LONGTEXT NULL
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
  status INT NOT NULL DEFAULT 0,
  cardno VARCHAR(50) NULL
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

-- The administrator role.
INSERT IGNORE INTO systemrole (SystemRoleID, RoleName, CanLoginBRASARIX, IsAdministrator) VALUES (1, 'Administrator', '1', 1);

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

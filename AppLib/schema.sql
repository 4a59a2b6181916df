-- Tables and columns that AppLib's SQL and the SQL given in 004_Ingress / 005_BRASARIX use.
-- Plain MySQL/MariaDB DDL; `.ci/db` loads it into the database `ingress`.
-- Every statement can run again on a loaded database.

CREATE TABLE IF NOT EXISTS systemuser (
  SystemUserID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Username VARCHAR(100) NOT NULL,
  Password VARCHAR(100) NOT NULL DEFAULT '',
  SystemRoleID INT NOT NULL DEFAULT 0,
  AllowLogin VARCHAR(1) NOT NULL DEFAULT '1',
  PrimaryFingerPrint TEXT NULL,
  SecondaryFingerPrint TEXT NULL,
  PrimaryFingerID VARCHAR(10) NOT NULL DEFAULT '',
  SecondaryFingerID VARCHAR(10) NOT NULL DEFAULT '',
  Remark VARCHAR(500) NOT NULL DEFAULT '',
  PasswordUpdateOn DATETIME NULL,
  UNIQUE KEY uq_systemuser_username (Username)
);

-- Roles of the system users, and which programs each may use.
CREATE TABLE IF NOT EXISTS systemrole (
  SystemRoleID INT NOT NULL PRIMARY KEY,
  RoleName VARCHAR(100) NOT NULL,
  CanLoginBRASARIX VARCHAR(1) NOT NULL DEFAULT '0',
  IsAdministrator TINYINT NOT NULL DEFAULT 0,
  Remark VARCHAR(500) NOT NULL DEFAULT '',
  Departments TEXT NULL,
  DoorGroups TEXT NULL,
  RolesType VARCHAR(20) NOT NULL DEFAULT ''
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
  ExpiryDate DATETIME NULL,
  DOB DATETIME NULL,
  IsSuspended TINYINT NOT NULL DEFAULT 0,
  SuspendedDate DATETIME NULL,
  FPCount INT NOT NULL DEFAULT 0,
  FaceCount INT NOT NULL DEFAULT 0,
  Description VARCHAR(500) NOT NULL DEFAULT '',
  IC VARCHAR(50) NOT NULL DEFAULT '',
  Designation VARCHAR(100) NOT NULL DEFAULT '',
  Address VARCHAR(500) NOT NULL DEFAULT '',
  Gender VARCHAR(20) NOT NULL DEFAULT '',
  Phone VARCHAR(50) NOT NULL DEFAULT '',
  Email VARCHAR(200) NOT NULL DEFAULT '',
  PayRate VARCHAR(20) NOT NULL DEFAULT '0',
  PayType VARCHAR(20) NOT NULL DEFAULT '',
  Nationality VARCHAR(100) NOT NULL DEFAULT '',
  MaritalStatus INT NOT NULL DEFAULT 0,
  Religion INT NOT NULL DEFAULT 0,
  Race VARCHAR(100) NOT NULL DEFAULT '',
  EmergencyName VARCHAR(200) NOT NULL DEFAULT '',
  EmergencyContact VARCHAR(50) NOT NULL DEFAULT '',
  EmergencyRelation VARCHAR(100) NOT NULL DEFAULT '',
  Remark VARCHAR(500) NOT NULL DEFAULT '',
  IdAdms VARCHAR(100) NOT NULL DEFAULT '',
  -- The user-defined fields (userdefinedfield's XTypeNo 1 to 10, the panel's ten slots) as pnlUser saves them.
  CustomText1 VARCHAR(500) NULL, CustomBoolean1 TINYINT(1) NULL, CustomDate1 DATETIME NULL,
  CustomText2 VARCHAR(500) NULL, CustomBoolean2 TINYINT(1) NULL, CustomDate2 DATETIME NULL,
  CustomText3 VARCHAR(500) NULL, CustomBoolean3 TINYINT(1) NULL, CustomDate3 DATETIME NULL,
  CustomText4 VARCHAR(500) NULL, CustomBoolean4 TINYINT(1) NULL, CustomDate4 DATETIME NULL,
  CustomText5 VARCHAR(500) NULL, CustomBoolean5 TINYINT(1) NULL, CustomDate5 DATETIME NULL,
  CustomText6 VARCHAR(500) NULL, CustomBoolean6 TINYINT(1) NULL, CustomDate6 DATETIME NULL,
  CustomText7 VARCHAR(500) NULL, CustomBoolean7 TINYINT(1) NULL, CustomDate7 DATETIME NULL,
  CustomText8 VARCHAR(500) NULL, CustomBoolean8 TINYINT(1) NULL, CustomDate8 DATETIME NULL,
  CustomText9 VARCHAR(500) NULL, CustomBoolean9 TINYINT(1) NULL, CustomDate9 DATETIME NULL,
  CustomText10 VARCHAR(500) NULL, CustomBoolean10 TINYINT(1) NULL, CustomDate10 DATETIME NULL,
  KEY ix_users_cardno (CardNo)
);

-- Further details of the employees (one row each, added when first set).
CREATE TABLE IF NOT EXISTS userinfo (
  UserID VARCHAR(50) NOT NULL PRIMARY KEY,
  Name VARCHAR(200) NULL,
  VerifyType VARCHAR(20) NULL,
  PayClass VARCHAR(50) NULL,
  PayClassID VARCHAR(50) NULL,
  SchedulePair_ID VARCHAR(50) NULL,
  LastUpdate VARCHAR(50) NULL,
  WGParent INT NOT NULL DEFAULT 0,
  HolidayFlag INT NOT NULL DEFAULT 0
);

-- Fields that the users' records define beyond the standard ones.
CREATE TABLE IF NOT EXISTS userdefinedfield (
  XTypeNo INT NOT NULL PRIMARY KEY,
  XTitle VARCHAR(100) NOT NULL DEFAULT '',
  XType VARCHAR(20) NOT NULL DEFAULT '',
  Alias VARCHAR(100) NOT NULL DEFAULT '',
  ListOfValue VARCHAR(1000) NOT NULL DEFAULT ''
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
  nFPSize INT NOT NULL DEFAULT 0,
  nDeviceID INT NOT NULL DEFAULT 0,
  fpVersion VARCHAR(100) NOT NULL DEFAULT '',
  nFPSourceType INT NOT NULL DEFAULT 0,
  DateCreate DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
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
  Zone3 INT NOT NULL DEFAULT 0,
  AdmsID VARCHAR(100) NOT NULL DEFAULT ''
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

-- A verify type's week days: the verify mode of each of its 50 time zones (two digits each)
-- and each time zone's start and end ("HHmmHHmm", TimeZone1..TimeZone50).
CREATE TABLE IF NOT EXISTS verifyday (
  VerifyID INT NOT NULL,
  Weekday INT NOT NULL,
  VerifyMode VARCHAR(100) NOT NULL DEFAULT '0000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000',
  TimeSpan VARCHAR(100) NOT NULL DEFAULT '',
  TimeZone1 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone2 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone3 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone4 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone5 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone6 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone7 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone8 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone9 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone10 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone11 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone12 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone13 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone14 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone15 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone16 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone17 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone18 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone19 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone20 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone21 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone22 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone23 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone24 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone25 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone26 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone27 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone28 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone29 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone30 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone31 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone32 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone33 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone34 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone35 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone36 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone37 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone38 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone39 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone40 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone41 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone42 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone43 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone44 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone45 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone46 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone47 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone48 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone49 CHAR(8) NOT NULL DEFAULT '00000000',
  TimeZone50 CHAR(8) NOT NULL DEFAULT '00000000',
  PRIMARY KEY (VerifyID, Weekday)
);

CREATE TABLE IF NOT EXISTS accessgroup (
  AccessGroupID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL,
  UserGroup INT NOT NULL DEFAULT 0,
  TimeSetID INT NOT NULL DEFAULT 0,
  MonitorID VARCHAR(500) NOT NULL DEFAULT ''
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

-- Day types (workday, rest day, off day, holiday ...).
CREATE TABLE IF NOT EXISTS daytype (
  DayTypeID INT NOT NULL PRIMARY KEY,
  Name VARCHAR(100) NOT NULL,
  Color VARCHAR(20) NOT NULL DEFAULT '',
  IsCalculate TINYINT NOT NULL DEFAULT 1
);
-- The four day types that the sheet and the roster read by position (IsCalculate: its work counts in the period's totals).
INSERT IGNORE INTO daytype (DayTypeID, Name) VALUES (0, 'Workday'), (1, 'Rest day'), (2, 'Off day'), (3, 'Holiday');
-- The settings page's day types (clsFuncs.UpdateSystemDayType): the name it gives (Description, empty:
-- the default), the colour ID of its palette (Color; false_log_color on the false-log row) and the
-- wage rates with IsCalculate (GetAllDayTypeWages); rows 4 and 5 hold the leave and false-log colours.
ALTER TABLE daytype ADD COLUMN IF NOT EXISTS Description VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS false_log_color VARCHAR(20) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS WorkHour INT NOT NULL DEFAULT 100, ADD COLUMN IF NOT EXISTS OTHour INT NOT NULL DEFAULT 100,
  ADD COLUMN IF NOT EXISTS DiffOTHour INT NOT NULL DEFAULT 100;
INSERT IGNORE INTO daytype (DayTypeID, Name) VALUES (4, 'Leave'), (5, 'False log');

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
  LastDownloadTime DATETIME NULL,
  ActivationKey VARCHAR(200) NOT NULL DEFAULT '',
  Firmware VARCHAR(100) NOT NULL DEFAULT '',
  LicenseKey VARCHAR(2000) NOT NULL DEFAULT '',
  AutoSyncTime TINYINT NOT NULL DEFAULT 0,
  PortForwarding TINYINT NOT NULL DEFAULT 0,
  URL VARCHAR(300) NOT NULL DEFAULT '',
  SerialPort VARCHAR(50) NOT NULL DEFAULT '',
  Baudrate INT NOT NULL DEFAULT 0,
  CommMode INT NOT NULL DEFAULT 0,
  Remark VARCHAR(500) NOT NULL DEFAULT '',
  DeviceGroupID INT NOT NULL DEFAULT 0,
  ZoneID INT NOT NULL DEFAULT 0,
  RealTimeFlag TINYINT NOT NULL DEFAULT 0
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
  VerifyID INT NOT NULL DEFAULT 0,
  AlarmDelay VARCHAR(100) NOT NULL DEFAULT '',
  CloseAndReverseAlarm VARCHAR(100) NOT NULL DEFAULT '',
  DisableAlarm VARCHAR(100) NOT NULL DEFAULT '',
  DoorPassageTZ VARCHAR(100) NOT NULL DEFAULT '',
  DoorPsgHolidayTZ VARCHAR(100) NOT NULL DEFAULT '',
  DoorSensor VARCHAR(100) NOT NULL DEFAULT '',
  DoorStatusDelay VARCHAR(100) NOT NULL DEFAULT '',
  Duress11 VARCHAR(100) NOT NULL DEFAULT '',
  Duress1N VARCHAR(100) NOT NULL DEFAULT '',
  DuressAlarmDelay VARCHAR(100) NOT NULL DEFAULT '',
  DuressPassword VARCHAR(100) NOT NULL DEFAULT '',
  DuressPwd VARCHAR(100) NOT NULL DEFAULT '',
  EmergencyDoor VARCHAR(100) NOT NULL DEFAULT '',
  EmergencyPassword VARCHAR(100) NOT NULL DEFAULT '',
  ErrorTimesAlarm VARCHAR(100) NOT NULL DEFAULT '',
  IIDEntryDevice VARCHAR(100) NOT NULL DEFAULT '',
  IIDFullAccess VARCHAR(100) NOT NULL DEFAULT '',
  LockOpenDuration VARCHAR(100) NOT NULL DEFAULT '',
  PunchInterval VARCHAR(100) NOT NULL DEFAULT '',
  VerifyMode VARCHAR(100) NOT NULL DEFAULT '',
  Description VARCHAR(500) NOT NULL DEFAULT '',
  AdmsID VARCHAR(100) NOT NULL DEFAULT ''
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
  Long_Description VARCHAR(500) NOT NULL DEFAULT '',
  ScheduleType INT NOT NULL DEFAULT 0,
  PayClass VARCHAR(50) NOT NULL DEFAULT '',
  WorkMode VARCHAR(50) NOT NULL DEFAULT ''
);
-- The default schedule a new database starts with, which the setup wizard's first start with
-- Malaysia makes flexible (clsFuncs.SwitchDefaultScheduleToFlexi).
INSERT IGNORE INTO schedule (ScheduleID, ScheduleName) VALUES ('1', 'Default');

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
  OpenSchedCode VARCHAR(50) NULL,
  DailyTotals VARCHAR(10) NOT NULL DEFAULT '0',
  AutoCalcOT VARCHAR(10) NOT NULL DEFAULT '0',
  `7thDayOT` VARCHAR(10) NOT NULL DEFAULT '0',
  OTOnlyAfter VARCHAR(10) NOT NULL DEFAULT '',
  OTOnlyAfterIf VARCHAR(10) NOT NULL DEFAULT '',
  DiffOTOnlyAfter VARCHAR(10) NOT NULL DEFAULT '',
  DiffOTOnlyAfterIf VARCHAR(10) NOT NULL DEFAULT '',
  ShiftsDay VARCHAR(2) NOT NULL DEFAULT '1',
  AutoSche_DayType VARCHAR(50) NULL,
  AutoSche_Sche_1 VARCHAR(50) NULL,
  AutoSche_Sche_2 VARCHAR(50) NULL,
  AutoSche_Sche_3 VARCHAR(50) NULL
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
CREATE TABLE IF NOT EXISTS plannerfield (
  UserID VARCHAR(50) NOT NULL,
  WorkDate DATE NOT NULL,
  Name VARCHAR(100) NOT NULL,
  Value TEXT NULL,
  PRIMARY KEY (UserID, WorkDate, Name)
);

-- The planner: a row per user (or '' for all users) and day (code, "dd/MM/yyyy", as the roster
-- import writes it; WorkDate, the same day as a date); sche_id, the day's code (its first schedule) that the import and the screens give it.
CREATE TABLE IF NOT EXISTS ts_t_planner (
  userid VARCHAR(50) NOT NULL,
  code VARCHAR(20) NOT NULL,
  WorkDate DATE AS (STR_TO_DATE(code, '%d/%m/%Y')) PERSISTENT,
  remark VARCHAR(200) NOT NULL DEFAULT '',
  sche_id VARCHAR(50) NULL,
  sche_id2 VARCHAR(50) NULL,
  sche_id3 VARCHAR(50) NULL,
  day_type VARCHAR(10) NULL,
  wages_work VARCHAR(20) NULL,
  wages_work_str VARCHAR(20) NULL,
  wages_ot VARCHAR(20) NULL,
  wages_diffot VARCHAR(20) NULL,
  leave_hour VARCHAR(20) NULL,
  leave_type VARCHAR(50) NULL,
  change_date VARCHAR(30) NULL,
  PRIMARY KEY (userid, code)
);

-- The tables that the first commit's own SQL names beside AppLib's: a roster's month of schedules
-- (winHolidaySche: A1..A31 a day each), the company's base and nights (pnlUserRosterRTL), and the
-- schedule wizard's week and flexible rules (pnlWScheFlexi).
CREATE TABLE IF NOT EXISTS Atnd_RosterCalendar (
  RosterCode VARCHAR(50) NOT NULL,
  AYear INT NOT NULL,
  AMonth INT NOT NULL,
  A1 VARCHAR(50) NULL, A2 VARCHAR(50) NULL, A3 VARCHAR(50) NULL, A4 VARCHAR(50) NULL, A5 VARCHAR(50) NULL, A6 VARCHAR(50) NULL, A7 VARCHAR(50) NULL, A8 VARCHAR(50) NULL, A9 VARCHAR(50) NULL, A10 VARCHAR(50) NULL, A11 VARCHAR(50) NULL, A12 VARCHAR(50) NULL, A13 VARCHAR(50) NULL, A14 VARCHAR(50) NULL, A15 VARCHAR(50) NULL, A16 VARCHAR(50) NULL, A17 VARCHAR(50) NULL, A18 VARCHAR(50) NULL, A19 VARCHAR(50) NULL, A20 VARCHAR(50) NULL, A21 VARCHAR(50) NULL, A22 VARCHAR(50) NULL, A23 VARCHAR(50) NULL, A24 VARCHAR(50) NULL, A25 VARCHAR(50) NULL, A26 VARCHAR(50) NULL, A27 VARCHAR(50) NULL, A28 VARCHAR(50) NULL, A29 VARCHAR(50) NULL, A30 VARCHAR(50) NULL, A31 VARCHAR(50) NULL,
  PRIMARY KEY (RosterCode, AYear, AMonth)
);

CREATE TABLE IF NOT EXISTS TM_Company (F_CompanyID INT NOT NULL PRIMARY KEY, F_CompanyBase VARCHAR(50) NULL, F_Nights VARCHAR(50) NULL);

CREATE TABLE IF NOT EXISTS Schedule_Weekly_New (Sche_ID VARCHAR(50) NOT NULL, Sche_W_New_ID INT NOT NULL, Sche_W_New_IsWork VARCHAR(10) NULL, PRIMARY KEY (Sche_ID, Sche_W_New_ID));

CREATE TABLE IF NOT EXISTS Schedule_Flexi_New (
  Sche_ID VARCHAR(50) NOT NULL PRIMARY KEY,
  Sche_F_New_LateIn VARCHAR(50) NULL, Sche_F_New_ClockOut VARCHAR(50) NULL, Sche_F_New_Double VARCHAR(50) NULL,
  Sche_F_New_RoundWork INT NULL, Sche_F_New_RoundOT INT NULL, Sche_F_New_RoundShort INT NULL,
  Sche_F_New_RoundMethod_Work VARCHAR(50) NULL, Sche_F_New_RoundMethod_OT VARCHAR(50) NULL, Sche_F_New_RoundMethod_Short VARCHAR(50) NULL,
  Sche_F_New_BreakAllowed VARCHAR(50) NULL, Sche_F_New_BreakDuration1 VARCHAR(50) NULL, Sche_F_New_BreakDuration2 VARCHAR(50) NULL,
  Sche_F_New_Extracted_Start VARCHAR(50) NULL, Sche_F_New_MinOT VARCHAR(50) NULL, Sche_F_New_MaxOT VARCHAR(50) NULL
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

-- The leave types that a MILLION payroll template matches ("id,name|" each).
CREATE TABLE IF NOT EXISTS tblattnexporttemplate (
  TemplateID INT NOT NULL PRIMARY KEY,
  Import_Leave TEXT NULL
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
  downloadtime DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
  processed TINYINT NOT NULL DEFAULT 0,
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

-- The view of the attendance sheet that each system user opens with (clsSQL.SystemUser_GetSelectedView).
CREATE TABLE IF NOT EXISTS systemuserview (
  SystemUserID INT NOT NULL PRIMARY KEY,
  Functions VARCHAR(500) NOT NULL DEFAULT ''
);

-- The company's details, one row (clsFuncs.GetAllCompanyInfo, UpdateSystemCompanyInfo).
CREATE TABLE IF NOT EXISTS companyinfo (
  CompanyInfoID INT NOT NULL PRIMARY KEY,
  Company TEXT NULL,
  Add1 TEXT NULL,
  Add2 TEXT NULL,
  City TEXT NULL,
  State TEXT NULL,
  Zip TEXT NULL,
  Country TEXT NULL,
  country_name TEXT AS (Country) VIRTUAL,
  Contact TEXT NULL,
  Phone TEXT NULL,
  Fax TEXT NULL,
  Email TEXT NULL,
  D_name TEXT NULL,
  D_add TEXT NULL,
  D_city TEXT NULL,
  D_state TEXT NULL,
  TimeZone TEXT NULL,
  DisplayWatermark TEXT NULL,
  WatermarkToggle TEXT NULL,
  ImageFileSQLBase64 TEXT NULL,
  ExportSchedularPath TEXT NULL,
  report_schedular_output TEXT NULL,
  strSystemCompany_MachineLogo TEXT NULL
);

-- Settings of a user (employee) by name (clsFuncs.UpdateUserSettings).
CREATE TABLE IF NOT EXISTS usersetting (
  UserID VARCHAR(50) NOT NULL,
  SettingName VARCHAR(100) NOT NULL,
  Value VARCHAR(1000) NOT NULL DEFAULT '',
  PRIMARY KEY (UserID, SettingName)
);

-- How the events of each priority are announced (clsFuncs.UpdateSystemEventPriority). The alarm page
-- writes its e-mail and push boxes only over the opposite stored literal ("0" or "1").
CREATE TABLE IF NOT EXISTS systemeventpriority (
  Priority INT NOT NULL PRIMARY KEY,
  SoundID VARCHAR(50) NOT NULL DEFAULT '',
  `Loop` VARCHAR(10) NOT NULL DEFAULT '',
  ColorID VARCHAR(50) NOT NULL DEFAULT '',
  PushNotification VARCHAR(10) NOT NULL DEFAULT '0',
  EC2MailReceiver VARCHAR(10) NOT NULL DEFAULT '0'
);

-- E-mail recipients of the system's messages (clsFuncs.GetAllSystemEmail and the rest).
CREATE TABLE IF NOT EXISTS systememail (
  RecipientID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL DEFAULT '',
  Email VARCHAR(200) NOT NULL DEFAULT ''
);

-- The devices of a zone with their modes and fire alarm (clsFuncs.GetDeviceInfoFromZone and the rest).
CREATE TABLE IF NOT EXISTS zonedevice (
  ZoneID INT NOT NULL,
  DeviceID INT NOT NULL,
  ModeAntipassback VARCHAR(50) NOT NULL DEFAULT '',
  ModeInterlocking VARCHAR(50) NOT NULL DEFAULT '',
  IsFireAlarMode VARCHAR(50) NOT NULL DEFAULT '',
  PRIMARY KEY (ZoneID, DeviceID)
);

-- Fire alarms of the zones (clsFuncs.InsertNewFireAlarm and the rest; columns as AppLib.Constants.Database.ZFireAlarm).
CREATE TABLE IF NOT EXISTS zonefirealarm (
  FireAlarmID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EventType VARCHAR(50) NOT NULL DEFAULT '',
  InAddress VARCHAR(50) NOT NULL DEFAULT '',
  OutType VARCHAR(50) NOT NULL DEFAULT '',
  OutAddress VARCHAR(50) NOT NULL DEFAULT '',
  OutTime VARCHAR(50) NOT NULL DEFAULT '',
  IsEnabled VARCHAR(1) NOT NULL DEFAULT '0',
  IsActionConfirmationEnabled VARCHAR(1) NOT NULL DEFAULT '0',
  QueryString TEXT NULL,
  ActionDoorOnceAlarmTriggeredType VARCHAR(10) NOT NULL DEFAULT '',
  ActionDoorOnceAlarmTriggeredDelay VARCHAR(10) NOT NULL DEFAULT ''
);

-- Burglar alarms of the zones, each with the ID of its fire alarm (columns as AppLib.Constants.Database.ZBurglarAlarm).
CREATE TABLE IF NOT EXISTS zoneburglaralarm (
  BurglarAlarmID INT NOT NULL PRIMARY KEY,
  EventType VARCHAR(50) NOT NULL DEFAULT '',
  InAddress VARCHAR(50) NOT NULL DEFAULT '',
  OutType VARCHAR(50) NOT NULL DEFAULT '',
  OutAddress VARCHAR(50) NOT NULL DEFAULT '',
  OutTime VARCHAR(50) NOT NULL DEFAULT '',
  IsEnabled VARCHAR(1) NOT NULL DEFAULT '0',
  TimeZone VARCHAR(100) NOT NULL DEFAULT '',
  IsAllDay VARCHAR(50) NOT NULL DEFAULT '',
  IsManualSyncEnabled VARCHAR(1) NOT NULL DEFAULT '0',
  IsActionConfirmationEnabled VARCHAR(1) NOT NULL DEFAULT '0'
);

-- Zone types and zones (clsFuncs.GetAllZone and the rest).
CREATE TABLE IF NOT EXISTS zonetype (
  ZoneTypeID INT NOT NULL PRIMARY KEY,
  ZoneTypeName VARCHAR(100) NOT NULL DEFAULT ''
);
-- The zone types wAddZone offers and audits by name, by the IDs wZoneAddDevice names (anti-passback 1,
-- interlocking 3, fire alarm 5) and the zone tree's branches (DeviceManagement.LoadTree: types 1 to 5).
INSERT IGNORE INTO zonetype (ZoneTypeID, ZoneTypeName) VALUES (1, 'Antipassback'), (2, 'Rght Group Unlock'), (3, 'Interlocking'), (4, 'First Card Unlock'), (5, 'Fire Alarm'), (6, 'Turnstile Lift');

CREATE TABLE IF NOT EXISTS zone (
  ZoneID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ZoneName VARCHAR(200) NOT NULL DEFAULT '',
  ZoneTypeID INT NOT NULL DEFAULT 0
);

-- Visual maps, their doors and what each system user last viewed (clsFuncs.GetAllVisualMapIDAndName and the rest).
CREATE TABLE IF NOT EXISTS visualmap (
  VisualMapID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  VisualMapName VARCHAR(200) NOT NULL DEFAULT '',
  VisualMapDescription VARCHAR(500) NOT NULL DEFAULT '',
  VisualMapBackgroundLocation VARCHAR(20) NOT NULL DEFAULT '',
  ImageFile LONGBLOB NULL
);

CREATE TABLE IF NOT EXISTS visualmapdoor (
  VisualMapID INT NOT NULL,
  iddoor INT NOT NULL,
  location_x VARCHAR(20) NOT NULL DEFAULT '0',
  location_y VARCHAR(20) NOT NULL DEFAULT '0',
  width VARCHAR(20) NOT NULL DEFAULT '0',
  height VARCHAR(20) NOT NULL DEFAULT '0',
  PRIMARY KEY (VisualMapID, iddoor)
);

CREATE TABLE IF NOT EXISTS visualmaplastview (
  SystemUserID INT NOT NULL,
  VisualMapID INT NOT NULL,
  PRIMARY KEY (SystemUserID, VisualMapID)
);

CREATE TABLE IF NOT EXISTS systemrolemodule (
  SystemRoleID INT NOT NULL,
  ModuleID VARCHAR(50) NOT NULL,
  Status INT NOT NULL DEFAULT 0,
  PRIMARY KEY (SystemRoleID, ModuleID)
);

-- Sounds of the events (clsFuncs.GetAllSystemMedia and the rest) and the users' custom fields (clsFuncs.GetAllFieldCustomization and the rest).
CREATE TABLE IF NOT EXISTS systemmedia (
  MediaID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  MediaName VARCHAR(200) NOT NULL DEFAULT '',
  Media LONGTEXT NULL
);

CREATE TABLE IF NOT EXISTS fieldcustomization (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ItemName VARCHAR(200) NOT NULL DEFAULT '',
  ItemData TEXT NULL,
  ItemType VARCHAR(20) NOT NULL DEFAULT ''
);

-- Short messages for the terminals (clsFuncs.GetAllSMS and the rest).
CREATE TABLE IF NOT EXISTS sms (
  nNo INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  nSMSID INT NOT NULL DEFAULT 0,
  sSMSID VARCHAR(50) NOT NULL DEFAULT '',
  sSMS VARCHAR(500) NOT NULL DEFAULT '',
  sStartDate VARCHAR(50) NOT NULL DEFAULT '',
  sEndDate VARCHAR(50) NOT NULL DEFAULT '',
  sStartDateFormat VARCHAR(50) NOT NULL DEFAULT '',
  nUserType INT NOT NULL DEFAULT 0
);

-- The cameras of the doors, with the description the camera panel shows (clsFuncs.InsertCamera_*, GetAllCameraInfo and the rest).
CREATE TABLE IF NOT EXISTS camera (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(200) NOT NULL DEFAULT '',
  doorid INT NOT NULL DEFAULT 0,
  cameratype VARCHAR(50) NOT NULL DEFAULT '',
  camid VARCHAR(100) NOT NULL DEFAULT '',
  videourl VARCHAR(500) NOT NULL DEFAULT '',
  snapshoturl VARCHAR(500) NOT NULL DEFAULT '',
  cameralogin VARCHAR(100) NOT NULL DEFAULT '',
  camerapassword VARCHAR(100) NOT NULL DEFAULT '',
  description VARCHAR(500) NOT NULL DEFAULT '',
  Type VARCHAR(50) NOT NULL DEFAULT ''
);

-- Multicard opening: user groups with their users, combinations of how many users of which
-- groups open which doors (clsFuncs.GetAllZoneMulticard* and the rest).
CREATE TABLE IF NOT EXISTS zonemulticardusergroup (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS zonemulticardusergroupuser (
  GroupID INT NOT NULL,
  UserID VARCHAR(50) NOT NULL,
  PRIMARY KEY (GroupID, UserID)
);

CREATE TABLE IF NOT EXISTS zonemulticardcombination (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS zonemulticardcombinationusergroup (
  CombinationID INT NOT NULL,
  UserGroupID INT NOT NULL,
  UserCount INT NOT NULL DEFAULT 0,
  PRIMARY KEY (CombinationID, UserGroupID)
);

CREATE TABLE IF NOT EXISTS zonemulticardcombinationdoor (
  CombinationID INT NOT NULL,
  DoorID INT NOT NULL,
  PRIMARY KEY (CombinationID, DoorID)
);

-- First-card unlock zones: their doors, users and time set (clsFuncs.GetAllZoneFirstCard* and the rest).
CREATE TABLE IF NOT EXISTS zonefirstcarddoor (
  ZoneID INT NOT NULL,
  DoorID INT NOT NULL,
  PRIMARY KEY (ZoneID, DoorID)
);

CREATE TABLE IF NOT EXISTS zonefirstcarduser (
  ZoneID INT NOT NULL,
  UserID VARCHAR(50) NOT NULL,
  PRIMARY KEY (ZoneID, UserID)
);

CREATE TABLE IF NOT EXISTS zonefirstcardtimeset (
  ZoneID INT NOT NULL PRIMARY KEY,
  TimeSetID INT NOT NULL DEFAULT 0
);

-- The addresses a scheduled report is mailed to, "To" or "CC" (clsFuncs.GetReportSchedulerDetail_Email and the rest).
CREATE TABLE IF NOT EXISTS reportscheduleremail (
  SchedulerID INT NOT NULL,
  email_address VARCHAR(200) NOT NULL,
  email_type VARCHAR(10) NOT NULL DEFAULT 'To',
  PRIMARY KEY (SchedulerID, email_address, email_type)
);

-- The slave readers of a door (clsFuncs.AddSlaveReaderToDoor, GetAllSlaveReaderUnderDoor and the rest).
CREATE TABLE IF NOT EXISTS doorslavereader (
  ReaderID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DoorID INT NOT NULL,
  ReaderName VARCHAR(200) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS usereducation (
  auto_no INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  userid VARCHAR(50) NOT NULL,
  durationstart DATETIME NULL,
  durationend DATETIME NULL,
  qualification INT NOT NULL DEFAULT 0,
  fieldofstudy INT NOT NULL DEFAULT 0,
  institution VARCHAR(200) NOT NULL DEFAULT '',
  location VARCHAR(200) NOT NULL DEFAULT '',
  grade VARCHAR(20) NOT NULL DEFAULT '',
  KEY ix_usereducation_userid (userid)
);

CREATE TABLE IF NOT EXISTS usercertification (
  auto_no INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  userid VARCHAR(50) NOT NULL,
  certifications VARCHAR(200) NOT NULL DEFAULT '',
  year INT NOT NULL DEFAULT 0,
  KEY ix_usercertification_userid (userid)
);

CREATE TABLE IF NOT EXISTS userskill (
  auto_no INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  userid VARCHAR(50) NOT NULL,
  skill VARCHAR(200) NOT NULL DEFAULT '',
  proficiency INT NOT NULL DEFAULT 0,
  yearsofexperience INT NOT NULL DEFAULT 0,
  KEY ix_userskill_userid (userid)
);

CREATE TABLE IF NOT EXISTS userlanguage (
  auto_no INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  userid VARCHAR(50) NOT NULL,
  language INT NOT NULL DEFAULT 0,
  spoken INT NOT NULL DEFAULT 0,
  written INT NOT NULL DEFAULT 0,
  KEY ix_userlanguage_userid (userid)
);

CREATE TABLE IF NOT EXISTS userjob (
  auto_no INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  userid VARCHAR(50) NOT NULL,
  joineddate DATETIME NULL,
  leavedate DATETIME NULL,
  specialization INT NOT NULL DEFAULT 0,
  industry INT NOT NULL DEFAULT 0,
  companyname VARCHAR(200) NOT NULL DEFAULT '',
  role VARCHAR(200) NOT NULL DEFAULT '',
  positionlevel VARCHAR(100) NOT NULL DEFAULT '',
  monthlysalary VARCHAR(50) NOT NULL DEFAULT '',
  reasonleaving VARCHAR(500) NOT NULL DEFAULT '',
  briefjobfunction VARCHAR(1000) NOT NULL DEFAULT '',
  KEY ix_userjob_userid (userid)
);

CREATE TABLE IF NOT EXISTS userfamily (
  auto_no INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  userid VARCHAR(50) NOT NULL,
  name VARCHAR(200) NOT NULL DEFAULT '',
  occupation VARCHAR(200) NOT NULL DEFAULT '',
  contactno VARCHAR(50) NOT NULL DEFAULT '',
  relation VARCHAR(100) NOT NULL DEFAULT '',
  KEY ix_userfamily_userid (userid)
);

-- Photos and faces of the employees (the given SQL of the option settings; clsSQL.User_ConvertPhoto).
CREATE TABLE IF NOT EXISTS EmployeeCarousel (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ownerID VARCHAR(50) NOT NULL,
  ownertype VARCHAR(20) NOT NULL DEFAULT 'Employee',
  carouselType VARCHAR(20) NOT NULL DEFAULT 'Photo',
  filePath VARCHAR(500) NOT NULL DEFAULT '',
  KEY ix_employeecarousel_owner (ownerID)
);

-- The jobs of an attendance sheet day and their fields by name (clsSQL.Attn_Sheet_Job_*).
CREATE TABLE IF NOT EXISTS attendancejob (
  auto_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID VARCHAR(50) NOT NULL,
  WorkDate DATE NOT NULL,
  ShiftNo INT NOT NULL DEFAULT 0,
  KEY ix_attendancejob_user_date (UserID, WorkDate)
);

CREATE TABLE IF NOT EXISTS attendancejobfield (
  auto_id INT NOT NULL,
  Name VARCHAR(100) NOT NULL,
  Value TEXT NULL,
  PRIMARY KEY (auto_id, Name)
);

-- Tables that AppLib.Data's own SQL uses.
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
-- The last download marker of the time-attendance cloud login, which its settings page shows (pnlTASetting).
ALTER TABLE cloudlogin ADD COLUMN IF NOT EXISTS UpdateInfoDatetime VARCHAR(50) NULL;
ALTER TABLE cloudlogin ADD COLUMN IF NOT EXISTS LastLogID VARCHAR(50) NULL;
-- The reporting (PowerBI) login, whose row the database page's cloud upload reads (wDatabaseManagement); no screen
-- makes it, its server is this machine.
INSERT IGNORE INTO cloudlogin (Name, sServer) VALUES ('PowerBI', '127.0.0.1');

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
-- The pay types (winAddRead's codes).
INSERT IGNORE INTO hrselection (id, SelectionType, Name) VALUES (1, 'PayType', 'Daily'), (2, 'PayType', 'Hourly');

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

-- The door module: the permanent door open/close time zones (TimezoneType 0 week, 1 holiday).
CREATE TABLE IF NOT EXISTS permenantdooropentimezone (
  PermenantDoorOpenTimezone_ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL DEFAULT '',
  Description VARCHAR(500) NOT NULL DEFAULT '',
  TimezoneType INT NOT NULL DEFAULT 0,
  Timezone TEXT NULL,
  DateTimeStart VARCHAR(50) NOT NULL DEFAULT '',
  DateTimeEnd VARCHAR(50) NOT NULL DEFAULT '',
  ForceOpenClose VARCHAR(10) NOT NULL DEFAULT ''
);

-- The current state of each door (its last state event): text and code (255 when normal).
CREATE TABLE IF NOT EXISTS doorstate (
  DoorID INT NOT NULL PRIMARY KEY,
  Status VARCHAR(50) NOT NULL DEFAULT '',
  StatusCode INT NOT NULL DEFAULT 255
);

-- Event types of the door controllers (Kind 'controller') and standalone terminals (Kind 'stand').
CREATE TABLE IF NOT EXISTS eventtype (
  Kind VARCHAR(20) NOT NULL,
  EventID VARCHAR(20) NOT NULL,
  Value VARCHAR(200) NOT NULL DEFAULT '',
  PRIMARY KEY (Kind, EventID)
);
-- The standalone terminals' door events that the program logs (source 'door' and 'remote'), under
-- the language keys that the monitor names them by (winMonitor.GetEventTypeDescription), the door
-- close it logs itself (DoorEvent.EF_CLOSE) and the error card that InsertServerErrorCardLog
-- writes; of the controllers' events ('controller', integer IDs as the alarm priority page reads
-- them) the one that the zone device panel preselects as a new alarm's trigger condition
-- (ControllerEventType.CODE_NONE).
INSERT IGNORE INTO eventtype (Kind, EventID, Value) VALUES ('stand', '1', '[l]$EventTypeStart[/l]'), ('stand', '2', 'EF_CLOSE'), ('stand', '4', '[l]$EventTypeGreetings[/l]'), ('stand', '5', '[l]$EventTypeButtonOpen[/l]'), ('stand', '7', '[l]$EventTypeRemoteOpenDoor[/l]'), ('stand', '8', '[l]$EventTypeRemoteCloseDoor[/l]'), ('stand', '9', '[l]$EventTypeLinkageTriggerOpen[/l]'), ('stand', '10', '[l]$EventTypeLinkageTriggerClose[/l]'), ('stand', '11', '[l]$EventTypeLinkageFirstCardOpen[/l]'), ('stand', '22', '[l]$EventTypeOpenByCard[/l]'), ('stand', '23', '[l]$EventTypeOpenByFuncCode[/l]'), ('stand', '34', '[l]$EventTypeFacepassOpen[/l]'), ('stand', '53', '[l]$EventTypeOpenByVerifycode[/l]'), ('stand', '55', '[l]$EventTypeElevatorOperationNormalArrival[/l]'), ('stand', '58', '[l]$EventTypeElevatorOperationNormalDispatch[/l]'), ('stand', '100', '[l]$EventTypeDoorNotClosed[/l]'), ('stand', '101', '[l]$EventTypeDuress[/l]'), ('stand', '300', '[l]$EventTypeAlarmStart[/l]'), ('stand', '301', '[l]$EventTypeAlarmStopped[/l]'), ('stand', '302', '[l]$EventTypeAlarmStoppedLocally[/l]'), ('stand', 'ErrorCard', 'ErrorCard'), ('controller', '0', 'CODE_NONE');

-- Door events: of the controllers ('controller') and of standalone terminals' doors ('door'),
-- remote openings ('remote') and terminal states ('status').
CREATE TABLE IF NOT EXISTS eventlog (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  source VARCHAR(20) NOT NULL DEFAULT 'controller',
  eventtime DATETIME NOT NULL,
  deviceid INT NOT NULL DEFAULT 0,
  eventtype VARCHAR(20) NOT NULL DEFAULT '',
  description VARCHAR(200) NOT NULL DEFAULT '',
  userid VARCHAR(50) NOT NULL DEFAULT '',
  cardno VARCHAR(50) NOT NULL DEFAULT '',
  inoutstate VARCHAR(1) NOT NULL DEFAULT '',
  flag VARCHAR(10) NOT NULL DEFAULT '',
  bit5 VARCHAR(10) NOT NULL DEFAULT '',
  cameraid VARCHAR(20) NOT NULL DEFAULT '',
  KEY ix_eventlog_time (eventtime)
);

-- The scheduled reports (AppLib.Data.Function.AddUpdateReportScheduler, GetReportScheduler, GetAllReportScheduler,
-- UpdateReportScheduler): one row a schedule, a column a wReportOptions option (objReportOptions); a removed
-- schedule keeps its row with list_order -1.
CREATE TABLE IF NOT EXISTS reportscheduler (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  list_order INT NOT NULL DEFAULT 0,
  created_by INT NOT NULL DEFAULT 0,
  creationdate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `Att_summary` TEXT NULL,
  `Data` TEXT NULL,
  `Desc` TEXT NULL,
  `email_body` TEXT NULL,
  `email_subject` TEXT NULL,
  `Enabled` TEXT NULL,
  `Every` TEXT NULL,
  `export_format` TEXT NULL,
  `export_language` TEXT NULL,
  `HealthScreening` TEXT NULL,
  `objExportOpt` TEXT NULL,
  `Opt_access_type` TEXT NULL,
  `Opt_att_summary_Absent` TEXT NULL,
  `Opt_att_summary_EarlyOut` TEXT NULL,
  `Opt_att_summary_HolidatOT` TEXT NULL,
  `Opt_att_summary_LateIn` TEXT NULL,
  `Opt_att_summary_LeaveTaken` TEXT NULL,
  `Opt_att_summary_MissPunch` TEXT NULL,
  `Opt_att_summary_Offday` TEXT NULL,
  `Opt_att_summary_OffdayOTA` TEXT NULL,
  `Opt_att_summary_Present` TEXT NULL,
  `Opt_att_summary_Restday` TEXT NULL,
  `Opt_att_summary_RestdayOT` TEXT NULL,
  `Opt_att_summary_Sche` TEXT NULL,
  `Opt_att_summary_TotalDays` TEXT NULL,
  `Opt_att_summary_WorkdayOT` TEXT NULL,
  `Opt_att_summary_WorkdayPresent` TEXT NULL,
  `Opt_att_summary_Workrate` TEXT NULL,
  `Opt_clocking_count` TEXT NULL,
  `Opt_department` TEXT NULL,
  `Opt_designation` TEXT NULL,
  `Opt_detailed_summary` TEXT NULL,
  `Opt_detailedshort` TEXT NULL,
  `Opt_device` TEXT NULL,
  `Opt_direction` TEXT NULL,
  `Opt_disable_page_break` TEXT NULL,
  `Opt_door` TEXT NULL,
  `Opt_duty_user` TEXT NULL,
  `Opt_event` TEXT NULL,
  `Opt_event_ingressus` TEXT NULL,
  `Opt_group_by_door` TEXT NULL,
  `Opt_groupby` TEXT NULL,
  `Opt_groupbyroster` TEXT NULL,
  `Opt_healthscreening_mask` TEXT NULL,
  `Opt_healthscreening_rball` TEXT NULL,
  `Opt_healthscreening_temperature` TEXT NULL,
  `Opt_in_out_clocking` TEXT NULL,
  `Opt_incompletepair` TEXT NULL,
  `Opt_job_cost` TEXT NULL,
  `Opt_leave_hour` TEXT NULL,
  `Opt_leavetype` TEXT NULL,
  `Opt_module` TEXT NULL,
  `Opt_orderby` TEXT NULL,
  `Opt_ori_clocking` TEXT NULL,
  `Opt_rate_hour` TEXT NULL,
  `Opt_remark` TEXT NULL,
  `Opt_roster` TEXT NULL,
  `Opt_sche_count` TEXT NULL,
  `Opt_schedule` TEXT NULL,
  `Opt_show_all_users` TEXT NULL,
  `Opt_show_device_zone` TEXT NULL,
  `Opt_tardiness_absent` TEXT NULL,
  `Opt_tardiness_cbooperator` TEXT NULL,
  `Opt_tardiness_earlyout` TEXT NULL,
  `Opt_tardiness_extenedbreak` TEXT NULL,
  `Opt_tardiness_latein` TEXT NULL,
  `Opt_tardiness_mispunch` TEXT NULL,
  `Opt_tardiness_onleave` TEXT NULL,
  `Opt_tardiness_OT` TEXT NULL,
  `Opt_tardiness_rball` TEXT NULL,
  `Opt_tardiness_total` TEXT NULL,
  `Opt_user` TEXT NULL,
  `Opt_user_email` TEXT NULL,
  `Opt_VMS_CompanyName` TEXT NULL,
  `Opt_VMS_Email` TEXT NULL,
  `Opt_VMS_IDCardLicense` TEXT NULL,
  `Opt_VMS_Mobile` TEXT NULL,
  `Opt_VMS_Name` TEXT NULL,
  `Opt_VMS_ReportOutput` TEXT NULL,
  `Opt_work_done_in_days` TEXT NULL,
  `Opt_work_ot_total` TEXT NULL,
  `Opt_zero_hour` TEXT NULL,
  `Opt_zone_type` TEXT NULL,
  `ReportName` TEXT NULL,
  `Runtime` TEXT NULL,
  `StartRun` TEXT NULL,
  `Tardiness` TEXT NULL
);

-- The export schedules of wExportOptions (AppLib.Data.Function.InsertSchedulerExport, GetExportScheduler,
-- GetAllExportScheduler and the rest) and the addresses each is mailed to (Type 0 To, 1 CC).
CREATE TABLE IF NOT EXISTS exportscheduler (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ExportType VARCHAR(50) NOT NULL DEFAULT '',
  Every VARCHAR(50) NOT NULL DEFAULT '',
  Data VARCHAR(50) NOT NULL DEFAULT '',
  RunTime VARCHAR(50) NOT NULL DEFAULT '',
  Start_Run VARCHAR(50) NOT NULL DEFAULT '',
  Enabled VARCHAR(10) NOT NULL DEFAULT '',
  Opt_user TEXT NULL,
  Opt_department TEXT NULL,
  TemplateType VARCHAR(50) NOT NULL DEFAULT '',
  CompanyName VARCHAR(200) NOT NULL DEFAULT '',
  Batch VARCHAR(100) NOT NULL DEFAULT '',
  Description VARCHAR(500) NOT NULL DEFAULT '',
  Email_Subject TEXT NULL,
  Email_Body TEXT NULL,
  ExportPath VARCHAR(500) NOT NULL DEFAULT '',
  AuditListID VARCHAR(200) NOT NULL DEFAULT 'ALL',
  Append VARCHAR(10) NOT NULL DEFAULT '0',
  FileUsage VARCHAR(100) NOT NULL DEFAULT '',
  FalseLog VARCHAR(10) NOT NULL DEFAULT '',
  DeviceId TEXT NULL,
  FileType VARCHAR(20) NOT NULL DEFAULT '',
  FilePath VARCHAR(500) NOT NULL DEFAULT '',
  LastRun DATETIME NULL,
  userid INT NOT NULL DEFAULT 0,
  createdate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS exportscheduleremail (
  SchedulerID INT NOT NULL,
  Email VARCHAR(200) NOT NULL,
  Type INT NOT NULL DEFAULT 0,
  PRIMARY KEY (SchedulerID, Email, Type)
);

-- The runs of the report and export schedules (GetReportSchedulerLastGenerate, GetReportSchedulerHistory,
-- GetExportSchedulerHistory).
CREATE TABLE IF NOT EXISTS reportschedulerhistory (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  reportscheduler_id INT NOT NULL,
  creationdate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS exportschedulerhistory (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  exportscheduler_id INT NOT NULL,
  creationdate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- The system users' earlier passwords, newest last (Function.AddPasswordHistory, IsPasswordReuse).
CREATE TABLE IF NOT EXISTS systemuserpasswordhistory (
  HistoryID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  SystemUserID INT NOT NULL,
  Password VARCHAR(100) NOT NULL DEFAULT '',
  CreatedOn DATETIME NOT NULL,
  KEY ix_systemuserpasswordhistory_user (SystemUserID)
);

-- The system users who get the push notifications of each event priority (clsFuncs.GetAllSystemUserByPriority and the rest).
CREATE TABLE IF NOT EXISTS systemeventpush (
  Priority INT NOT NULL,
  UserID VARCHAR(50) NOT NULL,
  PRIMARY KEY (Priority, UserID)
);

-- The e-mail recipients (systememail) of the alarms of each event priority (clsFuncs.GetSystemEventEmailRecipientByPriority and the rest).
CREATE TABLE IF NOT EXISTS systemeventemail (
  Priority INT NOT NULL,
  RecipientID INT NOT NULL,
  PRIMARY KEY (Priority, RecipientID)
);

-- The alarm e-mail of each event priority: its title and its HTML-encoded message (clsFuncs.GetSystemEventPriorityEmailDetails).
CREATE TABLE IF NOT EXISTS systemeventpriorityemail (
  Priority INT NOT NULL PRIMARY KEY,
  EMAIL_TITLE VARCHAR(500) NOT NULL DEFAULT '',
  EMAIL_MSG TEXT NULL
);

-- The events of each alarm priority (clsFuncs.GetSystemEventPriorityEventType and the rest):
-- EventType 'Ingress' (the controllers' events) or 'Access' (the standalone terminals').
CREATE TABLE IF NOT EXISTS systemeventpriorityevent (
  Priority INT NOT NULL,
  EventType VARCHAR(20) NOT NULL,
  EventID INT NOT NULL,
  PRIMARY KEY (EventType, EventID)
);

-- The administrator role.
INSERT IGNORE INTO systemrole (SystemRoleID, RoleName, CanLoginBRASARIX, IsAdministrator) VALUES (1, 'Administrator', '1', 1);

-- The company's one row and the five alarm priorities, which the settings pages read before they save.
INSERT IGNORE INTO companyinfo (CompanyInfoID) VALUES (1);
INSERT IGNORE INTO systemeventpriority (Priority) VALUES (1), (2), (3), (4), (5);

-- Defaults that the programs read at start.
INSERT IGNORE INTO systemsettings (Code, Value) VALUES
  ('AppLastUpdatedTime', ''),
  ('DateFormat', 'dd/MM/yyyy 24'),
  ('DateTimeFormat', 'dd/MM/yyyy HH:mm:ss'),
  ('TimeFormat', '24 Hours'),
  ('FirstDayOfWeek', '1'),
  ('PayrollCycle', '1'),
  ('PayrollDate', ''),
  ('WriteDebugLog', '0'),
  ('CalendarType', '0');

-- The settings page (pnlSettingsVer2.LoadUI) reads each of these rows, and the watermark columns of the
-- company's row, before it shows any; empty until saved.
INSERT IGNORE INTO systemsettings (Code, Value) VALUES
  ('HourFormat', 'ACTUAL'), ('MiniMapCount', ''), ('ClientLogOffTime', ''),
  ('IsEnableAuthentication', ''), ('CSVFormat', ''), ('PasswordExpiryDay', ''),
  ('IsDisplayCountTreeView', ''), ('DeviceConnectionTimeout', ''), ('SyncUserTerminal', '0'),
  ('WiegandSetup', '0'), ('CheckUpdate', ''), ('AutoUpdate', ''),
  ('RemoveTerminalOffline', '0'), ('DisableRTEvents', '0'), ('DisableOffline', '0'),
  ('DeviceWorkingAutoSyncTime', ''), ('isEnableDeviceWorkingStatus', '0'),
  ('EnableDisplayTimezone', '0'), ('DisplayTimezone', ''), ('TemperatureThreshold', ''),
  ('DisableRealTimeADMS', '0'), ('SpecifyTime', ''), ('ShowPayClass', ''),
  ('AcceptEditData', ''), ('ShowWorkCode', ''),
  ('CurrencySymbol', ''), ('ContentAbsent', ''), ('UserIDFormat', ''), ('ShowSuspendUser', ''),
  ('EmployeeIDSel', ''), ('EnableUserIDEditable', ''), ('ShowLastNameFirst', ''),
  ('DuplicatedPassword', ''), ('FilterUser', ''), ('Payrate3Dp', ''), ('IsDuplicatedEmpID', ''),
  ('EmployeePhotoConvert', ''), ('DisableManualDownload', ''), ('AutoDownloadTimingStart', ''),
  ('AutoDownloadTimingEnd', ''), ('DeleteAttendanceFromDevice', 'N'),
  ('DownloadPhotoWithAttendance', 'N'), ('SpecifyTimeFirst', ''), ('SpecifyTimeSecond', ''),
  ('GenerateAfterComplete', 'N'), ('DeletePhotoFromDevice', 'N'), ('CreateUserOnDevice', 'N'),
  ('VMSStartUser', ''), ('VMSEndUser', ''), ('VMSVisitorPhoto', ''), ('VMSLanguageCode', '');
-- The e-mail page writes its SSL box only over the opposite stored literal ("0" or "1").
INSERT IGNORE INTO systemsettings (Code, Value) VALUES ('SMTPSSLRequired', '0');
-- The load reads under these names what the page's saves write (Store_Report, Store_ServerServices); the show box's 1/0 as the N it compares.
ALTER TABLE companyinfo ADD COLUMN IF NOT EXISTS fdShowWatermark TEXT AS (IF(WatermarkToggle = '0', 'N', 'Y')) VIRTUAL,
  ADD COLUMN IF NOT EXISTS fdWatermarkText TEXT AS (DisplayWatermark) VIRTUAL,
  ADD COLUMN IF NOT EXISTS fdTimingPath TEXT AS (TimeZone) VIRTUAL, ADD COLUMN IF NOT EXISTS fdLogo TEXT AS (ImageFileSQLBase64) VIRTUAL;

-- Attendance export: the leave types that the payroll export templates store with
-- their own statement (winTemplate).
CREATE TABLE IF NOT EXISTS iAS_ExportAttn_PayrollTemplate (
  tbTemplateID INT NOT NULL PRIMARY KEY,
  tbLeaveType_Str TEXT NULL
);
-- Access, Monitoring, Device, Door: a verify type's description; a terminal's
-- kind (face terminal, ID link) as the door's device tree reads them.
ALTER TABLE verify ADD COLUMN IF NOT EXISTS Description VARCHAR(500) NOT NULL DEFAULT '';
ALTER TABLE device ADD COLUMN IF NOT EXISTS IsFace TINYINT(1) NOT NULL DEFAULT 0;
ALTER TABLE device ADD COLUMN IF NOT EXISTS IsIDLink TINYINT(1) NOT NULL DEFAULT 0;
-- root + MainWindow (clsFuncs.MainWindow.cs): which devices are door controllers (IsControllerDoor).
ALTER TABLE device ADD COLUMN IF NOT EXISTS ControllerFlag VARCHAR(10) NOT NULL DEFAULT '0';
-- root + systemsetting (clsFuncs.UpdateEventLastView): the newest event of each kind (eventlog.source) the user has seen.
CREATE TABLE IF NOT EXISTS eventlastviewsource (
  Source VARCHAR(20) NOT NULL PRIMARY KEY,
  LastID INT NOT NULL DEFAULT 0
);
-- Function.ClockingTypes.cs: the clocking types' names (Mode DefaultContent or CustomContent)
-- and the colours of the user scheduler's states.
CREATE TABLE IF NOT EXISTS systemclockingtype (
  ClockingTypeID INT NOT NULL PRIMARY KEY,
  Tag VARCHAR(20) NOT NULL,
  Mode VARCHAR(20) NOT NULL DEFAULT 'DefaultContent',
  Name VARCHAR(100) NOT NULL DEFAULT ''
);
INSERT IGNORE INTO systemclockingtype (ClockingTypeID, Tag) VALUES (0, 'IN'), (1, 'Break'), (2, 'Resume'), (3, 'OUT'), (4, 'OT'), (5, 'Done');
CREATE TABLE IF NOT EXISTS userschedulerstatus (
  StatusID INT NOT NULL PRIMARY KEY,
  Status VARCHAR(50) NOT NULL,
  Color VARCHAR(20) NOT NULL DEFAULT 'Transparent'
);
INSERT IGNORE INTO userschedulerstatus (StatusID, Status) VALUES (0, 'OnHold'), (1, 'Pending'), (2, 'Overdue'), (3, 'Failed'), (4, 'Complete');
-- clsFuncs.IsTFTMachine: whether the terminal is a colour-screen model.
ALTER TABLE device ADD COLUMN IF NOT EXISTS TFTMachine TINYINT NOT NULL DEFAULT 0;
-- The number of days a time set's second and third time zones apply to (pnlTime).
ALTER TABLE timeset ADD COLUMN IF NOT EXISTS Zone2Days INT NOT NULL DEFAULT 0;
ALTER TABLE timeset ADD COLUMN IF NOT EXISTS Zone3Days INT NOT NULL DEFAULT 0;
-- A time set's description (pnlTime's Apply stores it).
ALTER TABLE timeset ADD COLUMN IF NOT EXISTS Description VARCHAR(500) NOT NULL DEFAULT '';
-- The operation logs downloaded from the terminals (pnlDevice).
CREATE TABLE IF NOT EXISTS deviceoplog (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  SerialNo VARCHAR(50) NOT NULL DEFAULT '',
  OpTime DATETIME NULL,
  Admin VARCHAR(50) NOT NULL DEFAULT '',
  Operation VARCHAR(50) NOT NULL DEFAULT '',
  Param1 VARCHAR(50) NOT NULL DEFAULT '',
  Param2 VARCHAR(50) NOT NULL DEFAULT '',
  Param3 VARCHAR(50) NOT NULL DEFAULT '',
  Param4 VARCHAR(50) NOT NULL DEFAULT ''
);
-- The anti-passback and interlocking modes each zone type offers for a number of doors (pnlZoneDevice).
CREATE TABLE IF NOT EXISTS antipassbackmode (
  ModeID INT NOT NULL,
  ZoneTypeID INT NOT NULL DEFAULT 0,
  DoorCount INT NOT NULL DEFAULT 0,
  Description VARCHAR(100) NOT NULL DEFAULT '',
  PRIMARY KEY (ModeID, ZoneTypeID, DoorCount)
);
-- clsFuncs.GetSyncDetailGrid and the rest: the users whose group changed and who wait to be
-- synchronised to the terminals, by kind of change (Source 1 to 6); Flag '1' once acknowledged.
CREATE TABLE IF NOT EXISTS logusergroupsync (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Source INT NOT NULL DEFAULT 1,
  UserID VARCHAR(50) NOT NULL,
  Remark VARCHAR(200) NOT NULL DEFAULT '',
  CreatedTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Flag VARCHAR(1) NOT NULL DEFAULT '0'
);
-- Monitoring centre (winMonitor.ConnectDevice, Ingress.Monitoring.mod): a door device's second device to fall back on (empty: none).
ALTER TABLE device ADD COLUMN IF NOT EXISTS DeviceName2 VARCHAR(200) NOT NULL DEFAULT '';
ALTER TABLE device ADD COLUMN IF NOT EXISTS IPAddress2 VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE device ADD COLUMN IF NOT EXISTS Port2 INT NOT NULL DEFAULT 0;
-- Device panel (pnlDevice): the settings a device reports, read under these names and written by
-- UpdateDeviceSettingByIDDevice (text as the panel compares it; SetConnTypeTimeOut as wAddDevice stores it).
ALTER TABLE device
  ADD COLUMN IF NOT EXISTS Auto_Learning_Begin_Time VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Auto_Learning_Capture_Quantity VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Auto_Learning_Threshold VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Auto_Learning_Time_Period VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Aux1AlarmDurationMinute VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Aux2AlarmDurationMinute VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS AuxInputCount VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Buzzer_Volume VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Capture_FP_Level VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS DNS_Address VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Enabled_Face VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Enabled_Fingerprint VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Face_Compare_Level VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Fingerprint_Compare_Level VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Fingerprint_Image_Display VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Fingerprint_Sensor VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Gateway_Address VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS IsClockOnly VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS IsDHCP VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS LED_Power VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Last_Checktime VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS LockCount VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Low_Battery_Alarm VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Low_Battery_Alarm_Threshold VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS MAC_Address VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Outage_Alarm_Delay_Seconds VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS RS232_Baudrate VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS RS232_Device_Type VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS RS485_Baudrate VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS RS485_Device_ID VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS RS485_Device_Type VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS ReaderCount VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS ReaderInFormat VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS ReaderInType VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS ReaderOutFormat VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS ReaderOutType VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Reader_Power VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS SensorCount VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS SensorType VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS ServerIP VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS ServerPort VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Subnet_Mask VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS TCPIP_Device_IP VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS TCPIP_Device_Port VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS TCPIP_Device_Timeout VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS UPS VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Verification_Method VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Verification_Mode VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Verification_Timeout VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Wiegand_Bits VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Wiegand_Format_Number VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Wiegand_Format_Type VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Wiegand_Option_CompanyCode VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Wiegand_Option_Control VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Wiegand_Option_ConvertType VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Wiegand_Option_Facility_Code VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Wiegand_PIN_Type VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Wiegand_Pulse_Width VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Wiegand_Systemcard_IDType VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS SupportedFunction VARCHAR(500) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS OutputFormat VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS OutputType VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS InputFormat VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS InputFormatSpecific VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS WPulseWidth VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS WPulseInterval VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS WiegandBits VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS InputType VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS OutputWidth VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS OutputInterval VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS FPThr1_1 VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS FPThr1_N VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS FaceThr1_1 VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS FaceThr1_N VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Multi1_1Enable VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS FPAlgVer VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS FaceAlgVer VARCHAR(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS SetConnTypeTimeOut VARCHAR(100) NOT NULL DEFAULT '';
-- The pictures the terminals show: themes and advertisements, by screen area (SQT) and slot (pnlMultimediaManagement).
CREATE TABLE IF NOT EXISTS pic_multimedia_theme (
  ImageId INT NOT NULL DEFAULT 0,
  SQT INT NOT NULL DEFAULT 0,
  FileId INT NOT NULL DEFAULT 0,
  ImageName VARCHAR(200) NOT NULL DEFAULT '',
  Content LONGTEXT NULL,
  PRIMARY KEY (SQT, ImageId)
);
CREATE TABLE IF NOT EXISTS pic_multimedia_advertisement (
  ImageId INT NOT NULL DEFAULT 0,
  SQT INT NOT NULL DEFAULT 0,
  FileId INT NOT NULL DEFAULT 0,
  ImageName VARCHAR(200) NOT NULL DEFAULT '',
  Content LONGTEXT NULL,
  PRIMARY KEY (SQT, ImageId)
);
-- The slots the panel updates (it only updates): themes 3 at SQT 1 and 2 at SQT 2, advertisements 10 at
-- each SQT 1..4; ImageId (and FileId, the slot button's number) is the slot's place in its gallery.
INSERT IGNORE INTO pic_multimedia_theme (SQT, ImageId, FileId) VALUES (1, 0, 0), (1, 1, 1), (1, 2, 2), (2, 0, 0), (2, 1, 1);
INSERT IGNORE INTO pic_multimedia_advertisement (SQT, ImageId, FileId) VALUES
  (1, 0, 0), (1, 1, 1), (1, 2, 2), (1, 3, 3), (1, 4, 4), (1, 5, 5), (1, 6, 6), (1, 7, 7), (1, 8, 8), (1, 9, 9), (2, 0, 0), (2, 1, 1), (2, 2, 2), (2, 3, 3), (2, 4, 4), (2, 5, 5), (2, 6, 6), (2, 7, 7), (2, 8, 8), (2, 9, 9),
  (3, 0, 0), (3, 1, 1), (3, 2, 2), (3, 3, 3), (3, 4, 4), (3, 5, 5), (3, 6, 6), (3, 7, 7), (3, 8, 8), (3, 9, 9), (4, 0, 0), (4, 1, 1), (4, 2, 2), (4, 3, 3), (4, 4, 4), (4, 5, 5), (4, 6, 6), (4, 7, 7), (4, 8, 8), (4, 9, 9);

-- User: the user scheduler's tasks (AppLib.Data.Function.GetAllListObjUserScheduler, InsertUserScheduler
-- and the rest; run by UserSchedulerFunction) and the colour of each task status.
CREATE TABLE IF NOT EXISTS userscheduler (
  iUserSchedulerID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  SystemUserID INT NOT NULL DEFAULT 0,
  Description VARCHAR(500) NOT NULL DEFAULT '',
  iAction INT NOT NULL DEFAULT 0,
  iEnabled INT NOT NULL DEFAULT 1,
  OptUser TEXT NULL,
  OptDepartment TEXT NULL,
  OptDevice TEXT NULL,
  OptUserInfo INT NOT NULL DEFAULT 0,
  OptFp INT NOT NULL DEFAULT 0,
  OptFace INT NOT NULL DEFAULT 0,
  OptCardNo INT NOT NULL DEFAULT 0,
  OptPhoto INT NOT NULL DEFAULT 0,
  OptAccess INT NOT NULL DEFAULT 0,
  StartRun VARCHAR(20) NOT NULL DEFAULT '',
  RunTime VARCHAR(20) NOT NULL DEFAULT '',
  CommandStart VARCHAR(30) NOT NULL DEFAULT '',
  CommandExecute VARCHAR(30) NOT NULL DEFAULT ''
);

-- reports/systemsetting: the tables chosen for backup (Function.GetSelectedBackupTables) and the
-- modules of the system roles (clsFuncs.GetAllModules, GetSystemUserRoleModuleDetails).
CREATE TABLE IF NOT EXISTS backuptable (
  tablename VARCHAR(100) NOT NULL PRIMARY KEY,
  tablegroup VARCHAR(50) NOT NULL DEFAULT 'Common_Files'
);

CREATE TABLE IF NOT EXISTS systemmodule (
  ModuleID INT NOT NULL PRIMARY KEY,
  ModuleName VARCHAR(200) NOT NULL DEFAULT '',
  ModuleRelatedID INT NOT NULL DEFAULT 0,
  IsVisibleStandardVersion TINYINT(1) NOT NULL DEFAULT 1
);
-- The rights the role editor (Role.xaml.cs) lists under its master modules (ModuleRelatedID: 171 Dashboard,
-- 44 Attendance, 36 Database, 38 Device, 45 E-Mail, 53 Personnel, 54 Reports, 56 Roles, 598 Server
-- Administration), each the UserPrivilege key (Privilege) that the ribbon and screens ask; the first of a
-- master, named "Enabled", is its view right, which a read-only role holds.
ALTER TABLE systemmodule ADD COLUMN IF NOT EXISTS Privilege VARCHAR(100) NOT NULL DEFAULT '';
INSERT IGNORE INTO systemmodule (ModuleID, ModuleName, ModuleRelatedID, Privilege) VALUES
  (1001, 'Enabled', 171, 'Monitoring.View'),
  (1002, 'Monitoring.AddRemoveDoor', 171, 'Monitoring.AddRemoveDoor'),
  (1003, 'Monitoring.AddVisualMap', 171, 'Monitoring.AddVisualMap'),
  (1004, 'Monitoring.BRASARIX', 171, 'Monitoring.BRASARIX'),
  (1005, 'Monitoring.DoorAlarmReset', 171, 'Monitoring.DoorAlarmReset'),
  (1006, 'Monitoring.DoorSettings', 171, 'Monitoring.DoorSettings'),
  (1007, 'Monitoring.EditVisualMap', 171, 'Monitoring.EditVisualMap'),
  (1008, 'Monitoring.HealthScreening', 171, 'Monitoring.HealthScreening'),
  (1009, 'Monitoring.OpenDoorRemote', 171, 'Monitoring.OpenDoorRemote'),
  (1010, 'Monitoring.PlaybackCCTV', 171, 'Monitoring.PlaybackCCTV'),
  (1011, 'Monitoring.RemoteCloseDoor', 171, 'Monitoring.RemoteCloseDoor'),
  (1012, 'Monitoring.RemoteOpenDoor', 171, 'Monitoring.RemoteOpenDoor'),
  (1013, 'Monitoring.RemoveVisualMap', 171, 'Monitoring.RemoveVisualMap'),
  (1014, 'Monitoring.SetBackground', 171, 'Monitoring.SetBackground'),
  (1015, 'Monitoring.ShowLiveView', 171, 'Monitoring.ShowLiveView'),
  (1016, 'Enabled', 44, 'Attendance.View'),
  (1017, 'Attendance.AccessData', 44, 'Attendance.AccessData'),
  (1018, 'Attendance.AddClockingSchedule', 44, 'Attendance.AddClockingSchedule'),
  (1019, 'Attendance.AddHoliday', 44, 'Attendance.AddHoliday'),
  (1020, 'Attendance.AddLeaveType', 44, 'Attendance.AddLeaveType'),
  (1021, 'Attendance.AddPayClass', 44, 'Attendance.AddPayClass'),
  (1022, 'Attendance.AddRemark', 44, 'Attendance.AddRemark'),
  (1023, 'Attendance.AddRoster', 44, 'Attendance.AddRoster'),
  (1024, 'Attendance.BatchUpdateRoster', 44, 'Attendance.BatchUpdateRoster'),
  (1025, 'Attendance.DownloadRemark', 44, 'Attendance.DownloadRemark'),
  (1026, 'Attendance.DownloadTransactionLog', 44, 'Attendance.DownloadTransactionLog'),
  (1027, 'Attendance.EditAttendance', 44, 'Attendance.EditAttendance'),
  (1028, 'Attendance.EditClockingSchedule', 44, 'Attendance.EditClockingSchedule'),
  (1029, 'Attendance.EditHoliday', 44, 'Attendance.EditHoliday'),
  (1030, 'Attendance.EditLeaveType', 44, 'Attendance.EditLeaveType'),
  (1031, 'Attendance.EditPayClass', 44, 'Attendance.EditPayClass'),
  (1032, 'Attendance.EditRemark', 44, 'Attendance.EditRemark'),
  (1033, 'Attendance.EditRemarkRateHour', 44, 'Attendance.EditRemarkRateHour'),
  (1034, 'Attendance.EditRoster', 44, 'Attendance.EditRoster'),
  (1035, 'Attendance.EditUserDutyPlanner', 44, 'Attendance.EditUserDutyPlanner'),
  (1036, 'Attendance.ExportAttendance', 44, 'Attendance.ExportAttendance'),
  (1037, 'Attendance.ExportAuditData', 44, 'Attendance.ExportAuditData'),
  (1038, 'Attendance.ExportPayroll', 44, 'Attendance.ExportPayroll'),
  (1039, 'Attendance.ExportPayroll_Edit', 44, 'Attendance.ExportPayroll_Edit'),
  (1040, 'Attendance.ExportSchedular', 44, 'Attendance.ExportSchedular'),
  (1041, 'Attendance.GenerateAttendance', 44, 'Attendance.GenerateAttendance'),
  (1042, 'Attendance.ImportTransactionLog', 44, 'Attendance.ImportTransactionLog'),
  (1043, 'Attendance.PurgeAuditData', 44, 'Attendance.PurgeAuditData'),
  (1044, 'Attendance.RemoveClockingSchedule', 44, 'Attendance.RemoveClockingSchedule'),
  (1045, 'Attendance.RemoveHoliday', 44, 'Attendance.RemoveHoliday'),
  (1046, 'Attendance.RemoveLeaveType', 44, 'Attendance.RemoveLeaveType'),
  (1047, 'Attendance.RemovePayClass', 44, 'Attendance.RemovePayClass'),
  (1048, 'Attendance.RemoveRemark', 44, 'Attendance.RemoveRemark'),
  (1049, 'Attendance.RemoveRoster', 44, 'Attendance.RemoveRoster'),
  (1050, 'Attendance.RemoveTransactionLog', 44, 'Attendance.RemoveTransactionLog'),
  (1051, 'Attendance.RosterAddUser', 44, 'Attendance.RosterAddUser'),
  (1052, 'Attendance.RunScheduledExportJob', 44, 'Attendance.RunScheduledExportJob'),
  (1053, 'Attendance.SearchAuditData', 44, 'Attendance.SearchAuditData'),
  (1054, 'Attendance.TemplateConfiguration_Payroll_Add', 44, 'Attendance.TemplateConfiguration_Payroll_Add'),
  (1055, 'Attendance.TemplateConfiguration_Payroll_Delete', 44, 'Attendance.TemplateConfiguration_Payroll_Delete'),
  (1056, 'Attendance.TemplateConfiguration_Payroll_Edit', 44, 'Attendance.TemplateConfiguration_Payroll_Edit'),
  (1057, 'Attendance.TemplateConfiguration_TemplateDetails_Add', 44, 'Attendance.TemplateConfiguration_TemplateDetails_Add'),
  (1058, 'Attendance.TemplateConfiguration_TemplateDetails_Delete', 44, 'Attendance.TemplateConfiguration_TemplateDetails_Delete'),
  (1059, 'Attendance.TemplateConfiguration_TemplateDetails_Edit', 44, 'Attendance.TemplateConfiguration_TemplateDetails_Edit'),
  (1060, 'Attendance.TemplateConfiguration_TemplateSummary_Add', 44, 'Attendance.TemplateConfiguration_TemplateSummary_Add'),
  (1061, 'Attendance.TemplateConfiguration_TemplateSummary_Delete', 44, 'Attendance.TemplateConfiguration_TemplateSummary_Delete'),
  (1062, 'Attendance.TemplateConfiguration_TemplateSummary_Edit', 44, 'Attendance.TemplateConfiguration_TemplateSummary_Edit'),
  (1063, 'Attendance.TemplateConfiguration_View', 44, 'Attendance.TemplateConfiguration_View'),
  (1064, 'Attendance.UploadRemark', 44, 'Attendance.UploadRemark'),
  (1065, 'Attendance.ViewScheduledExportJob', 44, 'Attendance.ViewScheduledExportJob'),
  (1066, 'DataSynchronize', 36, 'DataSynchronize'),
  (1067, 'MigrationWizard', 36, 'MigrationWizard'),
  (1068, 'QuickSetupWizard', 36, 'QuickSetupWizard'),
  (1069, 'SystemSettings.DatabaseConfiguration', 36, 'SystemSettings.DatabaseConfiguration'),
  (1070, 'Enabled', 38, 'Device.View'),
  (1071, 'AccessLevel.AddAccessGroup', 38, 'AccessLevel.AddAccessGroup'),
  (1072, 'AccessLevel.AddHoliday', 38, 'AccessLevel.AddHoliday'),
  (1073, 'AccessLevel.AddHolidayTimeset', 38, 'AccessLevel.AddHolidayTimeset'),
  (1074, 'AccessLevel.AddTimeset', 38, 'AccessLevel.AddTimeset'),
  (1075, 'AccessLevel.AddVerifyType', 38, 'AccessLevel.AddVerifyType'),
  (1076, 'AccessLevel.EditAccessGroup', 38, 'AccessLevel.EditAccessGroup'),
  (1077, 'AccessLevel.EditAccessGroup_AddAccessControl', 38, 'AccessLevel.EditAccessGroup_AddAccessControl'),
  (1078, 'AccessLevel.EditAccessGroup_RemoveAccessControl', 38, 'AccessLevel.EditAccessGroup_RemoveAccessControl'),
  (1079, 'AccessLevel.EditHoliday', 38, 'AccessLevel.EditHoliday'),
  (1080, 'AccessLevel.EditHolidayTimeset', 38, 'AccessLevel.EditHolidayTimeset'),
  (1081, 'AccessLevel.EditTimeset', 38, 'AccessLevel.EditTimeset'),
  (1082, 'AccessLevel.EditVerifyType', 38, 'AccessLevel.EditVerifyType'),
  (1083, 'AccessLevel.RemoveAccessGroup', 38, 'AccessLevel.RemoveAccessGroup'),
  (1084, 'AccessLevel.RemoveHoliday', 38, 'AccessLevel.RemoveHoliday'),
  (1085, 'AccessLevel.RemoveHolidayTimeset', 38, 'AccessLevel.RemoveHolidayTimeset'),
  (1086, 'AccessLevel.RemoveTimeset', 38, 'AccessLevel.RemoveTimeset'),
  (1087, 'AccessLevel.RemoveVerifyType', 38, 'AccessLevel.RemoveVerifyType'),
  (1088, 'AccessLevel.TransferAccessGroup', 38, 'AccessLevel.TransferAccessGroup'),
  (1089, 'AccessLevel.TransferHoliday', 38, 'AccessLevel.TransferHoliday'),
  (1090, 'AccessLevel.TransferTimeset', 38, 'AccessLevel.TransferTimeset'),
  (1091, 'AccessLevel.TransferVerifyType', 38, 'AccessLevel.TransferVerifyType'),
  (1092, 'AccessLevel.View', 38, 'AccessLevel.View'),
  (1093, 'Device.ActivateDevice', 38, 'Device.ActivateDevice'),
  (1094, 'Device.AddDevice', 38, 'Device.AddDevice'),
  (1095, 'Device.AddSMS', 38, 'Device.AddSMS'),
  (1096, 'Device.ClearAllDeviceData', 38, 'Device.ClearAllDeviceData'),
  (1097, 'Device.ClearAllTransactionLog', 38, 'Device.ClearAllTransactionLog'),
  (1098, 'Device.ClearSMS', 38, 'Device.ClearSMS'),
  (1099, 'Device.ClearSystemAdmin', 38, 'Device.ClearSystemAdmin'),
  (1100, 'Device.DeleteDevice', 38, 'Device.DeleteDevice'),
  (1101, 'Device.DeleteSMS', 38, 'Device.DeleteSMS'),
  (1102, 'Device.DeleteTerminalMultimedia', 38, 'Device.DeleteTerminalMultimedia'),
  (1103, 'Device.DownloadDeviceSetting', 38, 'Device.DownloadDeviceSetting'),
  (1104, 'Device.DownloadOPLog', 38, 'Device.DownloadOPLog'),
  (1105, 'Device.EditDeviceSetting', 38, 'Device.EditDeviceSetting'),
  (1106, 'Device.EnableDisableDevice', 38, 'Device.EnableDisableDevice'),
  (1107, 'Device.ExportDeviceInfo', 38, 'Device.ExportDeviceInfo'),
  (1108, 'Device.PowerOffDevice', 38, 'Device.PowerOffDevice'),
  (1109, 'Device.RebootDevice', 38, 'Device.RebootDevice'),
  (1110, 'Device.ResetAuxiliary', 38, 'Device.ResetAuxiliary'),
  (1111, 'Device.ResetNormalOpenTimezone', 38, 'Device.ResetNormalOpenTimezone'),
  (1112, 'Device.ScanDevice', 38, 'Device.ScanDevice'),
  (1113, 'Device.SearchEvent', 38, 'Device.SearchEvent'),
  (1114, 'Device.SearchOPLog', 38, 'Device.SearchOPLog'),
  (1115, 'Device.SynchronizeDateTime', 38, 'Device.SynchronizeDateTime'),
  (1116, 'Device.TurnOffAlarm', 38, 'Device.TurnOffAlarm'),
  (1117, 'Device.UpdateSMS', 38, 'Device.UpdateSMS'),
  (1118, 'Device.UpdateTerminalMultimedia', 38, 'Device.UpdateTerminalMultimedia'),
  (1119, 'Device.UploadDeviceSetting', 38, 'Device.UploadDeviceSetting'),
  (1120, 'Device.UploadDeviceTA', 38, 'Device.UploadDeviceTA'),
  (1121, 'Device.UploadSMS', 38, 'Device.UploadSMS'),
  (1122, 'Device.UploadTerminalMultimedia', 38, 'Device.UploadTerminalMultimedia'),
  (1123, 'Device.Zone.Antipassback_Add', 38, 'Device.Zone.Antipassback_Add'),
  (1124, 'Device.Zone.Antipassback_AddDevice', 38, 'Device.Zone.Antipassback_AddDevice'),
  (1125, 'Device.Zone.Antipassback_Edit', 38, 'Device.Zone.Antipassback_Edit'),
  (1126, 'Device.Zone.Antipassback_Remove', 38, 'Device.Zone.Antipassback_Remove'),
  (1127, 'Device.Zone.Antipassback_RemoveDevice', 38, 'Device.Zone.Antipassback_RemoveDevice'),
  (1128, 'Device.Zone.FireAlarm_Add', 38, 'Device.Zone.FireAlarm_Add'),
  (1129, 'Device.Zone.FireAlarm_AddDevice', 38, 'Device.Zone.FireAlarm_AddDevice'),
  (1130, 'Device.Zone.FireAlarm_Edit', 38, 'Device.Zone.FireAlarm_Edit'),
  (1131, 'Device.Zone.FireAlarm_Remove', 38, 'Device.Zone.FireAlarm_Remove'),
  (1132, 'Device.Zone.FireAlarm_RemoveDevice', 38, 'Device.Zone.FireAlarm_RemoveDevice'),
  (1133, 'Device.Zone.FirstCardUnlock_Add', 38, 'Device.Zone.FirstCardUnlock_Add'),
  (1134, 'Device.Zone.FirstCardUnlock_Door', 38, 'Device.Zone.FirstCardUnlock_Door'),
  (1135, 'Device.Zone.FirstCardUnlock_Edit', 38, 'Device.Zone.FirstCardUnlock_Edit'),
  (1136, 'Device.Zone.FirstCardUnlock_Remove', 38, 'Device.Zone.FirstCardUnlock_Remove'),
  (1137, 'Device.Zone.FirstCardUnlock_Timeset', 38, 'Device.Zone.FirstCardUnlock_Timeset'),
  (1138, 'Device.Zone.FirstCardUnlock_User', 38, 'Device.Zone.FirstCardUnlock_User'),
  (1139, 'Device.Zone.Interlocking_Add', 38, 'Device.Zone.Interlocking_Add'),
  (1140, 'Device.Zone.Interlocking_AddDevice', 38, 'Device.Zone.Interlocking_AddDevice'),
  (1141, 'Device.Zone.Interlocking_Edit', 38, 'Device.Zone.Interlocking_Edit'),
  (1142, 'Device.Zone.Interlocking_Remove', 38, 'Device.Zone.Interlocking_Remove'),
  (1143, 'Device.Zone.Interlocking_RemoveDevice', 38, 'Device.Zone.Interlocking_RemoveDevice'),
  (1144, 'Device.Zone.MultiCardCombinationGroup_Add', 38, 'Device.Zone.MultiCardCombinationGroup_Add'),
  (1145, 'Device.Zone.MultiCardCombinationGroup_Door', 38, 'Device.Zone.MultiCardCombinationGroup_Door'),
  (1146, 'Device.Zone.MultiCardCombinationGroup_Edit', 38, 'Device.Zone.MultiCardCombinationGroup_Edit'),
  (1147, 'Device.Zone.MultiCardCombinationGroup_Remove', 38, 'Device.Zone.MultiCardCombinationGroup_Remove'),
  (1148, 'Device.Zone.MultiCardCombinationGroup_UserGroup', 38, 'Device.Zone.MultiCardCombinationGroup_UserGroup'),
  (1149, 'Device.Zone.MultiCardUserGroup_Add', 38, 'Device.Zone.MultiCardUserGroup_Add'),
  (1150, 'Device.Zone.MultiCardUserGroup_Edit', 38, 'Device.Zone.MultiCardUserGroup_Edit'),
  (1151, 'Device.Zone.MultiCardUserGroup_Remove', 38, 'Device.Zone.MultiCardUserGroup_Remove'),
  (1152, 'Door.AddDevice', 38, 'Door.AddDevice'),
  (1153, 'Door.AddDoor', 38, 'Door.AddDoor'),
  (1154, 'Door.AddDoorGroup', 38, 'Door.AddDoorGroup'),
  (1155, 'Door.AddIPCamera', 38, 'Door.AddIPCamera'),
  (1156, 'Door.AddPermenantDoorOpenCloseHolidayTimezone', 38, 'Door.AddPermenantDoorOpenCloseHolidayTimezone'),
  (1157, 'Door.AddPermenantDoorOpenCloseTimezone', 38, 'Door.AddPermenantDoorOpenCloseTimezone'),
  (1158, 'Door.EditDoorGroup', 38, 'Door.EditDoorGroup'),
  (1159, 'Door.EditDoorSetting', 38, 'Door.EditDoorSetting'),
  (1160, 'Door.EditPermenantDoorOpenCloseHolidayTimezone', 38, 'Door.EditPermenantDoorOpenCloseHolidayTimezone'),
  (1161, 'Door.EditPermenantDoorOpenCloseTimezone', 38, 'Door.EditPermenantDoorOpenCloseTimezone'),
  (1162, 'Door.PlaybackCCTV', 38, 'Door.PlaybackCCTV'),
  (1163, 'Door.RemoveDevice', 38, 'Door.RemoveDevice'),
  (1164, 'Door.RemoveDoor', 38, 'Door.RemoveDoor'),
  (1165, 'Door.RemoveDoorGroup', 38, 'Door.RemoveDoorGroup'),
  (1166, 'Door.RemoveIPCamera', 38, 'Door.RemoveIPCamera'),
  (1167, 'Door.RemovePermenantDoorOpenCloseHolidayTimezone', 38, 'Door.RemovePermenantDoorOpenCloseHolidayTimezone'),
  (1168, 'Door.RemovePermenantDoorOpenCloseTimezone', 38, 'Door.RemovePermenantDoorOpenCloseTimezone'),
  (1169, 'Door.ResetDoorAccessGroup', 38, 'Door.ResetDoorAccessGroup'),
  (1170, 'Door.SearchEvent', 38, 'Door.SearchEvent'),
  (1171, 'Door.ShowLiveView', 38, 'Door.ShowLiveView'),
  (1172, 'Door.View', 38, 'Door.View'),
  (1173, 'SystemSettings.Email', 45, 'SystemSettings.Email'),
  (1174, 'Enabled', 53, 'User.View'),
  (1175, 'User.AddCard', 53, 'User.AddCard'),
  (1176, 'User.AddDepartment', 53, 'User.AddDepartment'),
  (1177, 'User.AddUser', 53, 'User.AddUser'),
  (1178, 'User.BatchCreateUser', 53, 'User.BatchCreateUser'),
  (1179, 'User.BatchUpdateUser', 53, 'User.BatchUpdateUser'),
  (1180, 'User.DownloadUser', 53, 'User.DownloadUser'),
  (1181, 'User.EditAccessGroup', 53, 'User.EditAccessGroup'),
  (1182, 'User.EditCard', 53, 'User.EditCard'),
  (1183, 'User.EditDepartment', 53, 'User.EditDepartment'),
  (1184, 'User.EditUser', 53, 'User.EditUser'),
  (1185, 'User.ExportUser', 53, 'User.ExportUser'),
  (1186, 'User.ExportUserToUSB', 53, 'User.ExportUserToUSB'),
  (1187, 'User.ImportFromAD', 53, 'User.ImportFromAD'),
  (1188, 'User.ImportFromFile', 53, 'User.ImportFromFile'),
  (1189, 'User.ImportFromUBS', 53, 'User.ImportFromUBS'),
  (1190, 'User.PayRateAndType', 53, 'User.PayRateAndType'),
  (1191, 'User.ReadUserFromUSB', 53, 'User.ReadUserFromUSB'),
  (1192, 'User.RegisterFP', 53, 'User.RegisterFP'),
  (1193, 'User.RemoveCard', 53, 'User.RemoveCard'),
  (1194, 'User.RemoveCurrentUser', 53, 'User.RemoveCurrentUser'),
  (1195, 'User.RemoveDepartment', 53, 'User.RemoveDepartment'),
  (1196, 'User.RemoveDeviceUser', 53, 'User.RemoveDeviceUser'),
  (1197, 'User.RemoveFP', 53, 'User.RemoveFP'),
  (1198, 'User.RunScheduledUserJob', 53, 'User.RunScheduledUserJob'),
  (1199, 'User.Search', 53, 'User.Search'),
  (1200, 'User.SearchEvent', 53, 'User.SearchEvent'),
  (1201, 'User.TimeAttendance', 53, 'User.TimeAttendance'),
  (1202, 'User.UploadUser', 53, 'User.UploadUser'),
  (1203, 'User.UploadUserTA', 53, 'User.UploadUserTA'),
  (1204, 'User.UserSchedular', 53, 'User.UserSchedular'),
  (1205, 'User.VerifyFP', 53, 'User.VerifyFP'),
  (1206, 'User.ViewQRCode', 53, 'User.ViewQRCode'),
  (1207, 'User.ViewScheduledUserJob', 53, 'User.ViewScheduledUserJob'),
  (1208, 'Report.GenerateReport', 54, 'Report.GenerateReport'),
  (1209, 'Report.ReportSchedular', 54, 'Report.ReportSchedular'),
  (1210, 'Report.RunScheduledReportJob', 54, 'Report.RunScheduledReportJob'),
  (1211, 'Report.ViewScheduledReportJob', 54, 'Report.ViewScheduledReportJob'),
  (1212, 'SystemSettings.UserAccount', 56, 'SystemSettings.UserAccount'),
  (1213, 'SystemSettings.UserRoles', 56, 'SystemSettings.UserRoles'),
  (1214, 'SystemSettings.VisitorRole', 56, 'SystemSettings.VisitorRole'),
  (1215, 'Enabled', 598, 'SystemSettings.View'),
  (1216, 'SystemSettings.Activity', 598, 'SystemSettings.Activity'),
  (1217, 'SystemSettings.Alarm', 598, 'SystemSettings.Alarm'),
  (1218, 'SystemSettings.CompanyInfo', 598, 'SystemSettings.CompanyInfo'),
  (1219, 'SystemSettings.Epicamera', 598, 'SystemSettings.Epicamera'),
  (1220, 'SystemSettings.FieldCustomize', 598, 'SystemSettings.FieldCustomize'),
  (1221, 'SystemSettings.Milestone', 598, 'SystemSettings.Milestone'),
  (1222, 'SystemSettings.Sound', 598, 'SystemSettings.Sound'),
  (1223, 'SystemSettings.SystemParamenterSettings', 598, 'SystemSettings.SystemParamenterSettings'),
  (1224, 'SystemSettings.VMSLicenseInformation', 598, 'SystemSettings.VMSLicenseInformation'),
  (1225, 'SystemSettings.WDMSConfiguration', 598, 'SystemSettings.WDMSConfiguration'),
  (1226, 'SystemSettings.WelbeRixCloudConfiguration', 598, 'SystemSettings.WelbeRixCloudConfiguration');

-- systemsetting: the payroll systems an export can be made for, by country (Function.GetAllExportPayrollType).
CREATE TABLE IF NOT EXISTS exportpayrolltype (
  PayrollID INT NOT NULL PRIMARY KEY,
  PayrollName VARCHAR(100) NOT NULL DEFAULT '',
  CountryName VARCHAR(100) NOT NULL DEFAULT ''
);

-- systemsetting: the countries with their ADMS names and continents (Function.ADMS_CountryName,
-- Return_Continents) and the system users' temporary records (clsFuncs.RemoveSystemUserTempData).
CREATE TABLE IF NOT EXISTS country (
  CountryName VARCHAR(100) NOT NULL PRIMARY KEY,
  AdmsName VARCHAR(100) NOT NULL DEFAULT '',
  Continent VARCHAR(50) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS systemusertemp (
  SystemUserID INT NOT NULL,
  Name VARCHAR(100) NOT NULL,
  Value LONGTEXT NULL,
  PRIMARY KEY (SystemUserID, Name)
);

-- reports: the reports the program makes, their type (group) and whether they are made for
-- chosen users or departments (Function.GetAllReportObject, GetSchedulerReportTypeName, Report_HasUserDeptSelection).
CREATE TABLE IF NOT EXISTS reportlist (
  ReportID INT NOT NULL PRIMARY KEY,
  ReportName VARCHAR(200) NOT NULL DEFAULT '',
  ReportTypeID VARCHAR(20) NOT NULL DEFAULT '',
  ReportType VARCHAR(100) NOT NULL DEFAULT '',
  HasUserDept TINYINT NOT NULL DEFAULT 0
);
-- The reports of wReportOptions' cases, named as each case names it; HasUserDept where the case shows txtUserDept.
INSERT IGNORE INTO reportlist (ReportID, ReportName, HasUserDept) VALUES (1, 'rptUserLog', 0), (2, 'rptEventLog', 0), (3, 'rptDevice', 0), (4, 'rptCardholder', 1), (5, 'rptHrCheckClocking', 1), (6, 'rptDoor', 0), (7, 'rptDeviceStatus', 0), (8, 'rptAccessPrivilege', 0), (9, 'rptHoliday', 0), (10, 'rptLeaveType', 0), (11, 'rptCommandLog', 1), (12, 'rptCardholderLog', 1), (13, 'rptDailyAttendance', 1), (14, 'rptDaily_Attendance2', 1), (15, 'rptDaily_Att_NewPage', 1), (16, 'rptDaily_Att_GroupByShift', 1), (17, 'rptWorkingHour', 1), (18, 'rptAMANWorkingHour', 1), (19, 'rptWorkHourGroupByMonth', 1), (20, 'rptMDYWorkingHour', 1), (21, 'rptLeaveApplication', 1), (22, 'rptOTClaim', 1), (23, 'rptDaily_Att_GroupByRosterByDay', 1), (24, 'rptDaily_Att_GroupByRoster', 1), (25, 'rptAbsenceDays', 1), (26, 'rptAbsenceDaysByDay', 1), (27, 'rptRosterCount', 0), (28, 'rptDutyCount', 0), (29, 'rptScheduleCount', 0), (30, 'rptDutyRosterCount', 0), (31, 'rptModule', 0), (32, 'rptSGModule', 0), (33, 'rptSGModulePermit', 0), (34, 'rptSchedule', 0), (35, 'rptUserPermit', 0), (36, 'rptVisitor', 0), (37, 'rptRosterPerson', 0), (38, 'rptVisitorRecord', 0), (39, 'rptVisitorRecordExpired / rptVisitorPendingArrangement', 0), (40, 'rptVisitorReport', 0), (41, 'rptDailyAttendance_Access', 1), (42, 'rptPayroll', 1), (44, 'rptDoorStatus', 1), (47, 'rptHealthDeclaration', 1), (48, 'rptSnapshotHealthDeclaration', 1), (49, 'rptAccessByDate / rptAccess_ExportList_Generic / rptAccess_ExportList_Generic_2L', 0);

-- reports: the kinds of export the export scheduler makes (Function.ExportScheduler_GetAllExportType).
CREATE TABLE IF NOT EXISTS exporttype (
  ExportTypeID INT NOT NULL PRIMARY KEY,
  ExportTypeName VARCHAR(200) NOT NULL DEFAULT ''
);

-- reports: the visitors and their visits (clsSQL.VMS_Report_*).
CREATE TABLE IF NOT EXISTS visitor (
  VisitorID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200) NOT NULL DEFAULT '',
  IDCard VARCHAR(100) NOT NULL DEFAULT '',
  CompanyName VARCHAR(200) NOT NULL DEFAULT '',
  Email VARCHAR(200) NOT NULL DEFAULT '',
  MobileNo VARCHAR(50) NOT NULL DEFAULT '',
  RegisterDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  IsBlacklisted TINYINT NOT NULL DEFAULT 0,
  IsPrebook TINYINT NOT NULL DEFAULT 0,
  PrebookDate DATETIME NULL,
  CheckIn DATETIME NULL,
  CheckOut DATETIME NULL
);


-- User: the Active Directory attributes that the import from a directory maps
-- (clsSQL.User_GetActiveDirectoryProperties): caption, attribute name, read for each account.
CREATE TABLE IF NOT EXISTS adproperty (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DisplayName VARCHAR(100) NOT NULL DEFAULT '',
  Value VARCHAR(100) NOT NULL DEFAULT '',
  IsRead TINYINT NOT NULL DEFAULT 1
);
-- wTCMSMigrationWizard, clsFuncs.UpdateRemarkRate: the pay rates of the remarks get a row number.
ALTER TABLE remarkrate ADD COLUMN IF NOT EXISTS AutoNumberGenerated INT NOT NULL AUTO_INCREMENT UNIQUE;
-- Attendance (wTCMSMigrationWizard.Roster_InsertRosterSetting): the roster settings that the TCMS
-- migration's own statement sets before it lays out the roster's calendars.
ALTER TABLE roster ADD COLUMN IF NOT EXISTS AllowFlexDuration TINYINT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS AllowFlexScheduling TINYINT NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS AllowFlexOTCalculation TINYINT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS DurationDays VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS DurationHours VARCHAR(50) NULL,
  ADD COLUMN IF NOT EXISTS DayTypePHOLPayCode VARCHAR(10) NULL, ADD COLUMN IF NOT EXISTS DayTypeRSTPayCode VARCHAR(10) NULL,
  ADD COLUMN IF NOT EXISTS DayTypeSetting TEXT NULL, ADD COLUMN IF NOT EXISTS DayTypeWorkingDaySche TEXT NULL,
  ADD COLUMN IF NOT EXISTS DayTypeHolidaySche TEXT NULL, ADD COLUMN IF NOT EXISTS DayTypeRestDaySche TEXT NULL;


-- User upload/import: the users' bio templates read from and sent to the terminals
-- (bio_type 8 palm, 9 visible-light face, ...), keyed by the user's ID (workcode).
CREATE TABLE IF NOT EXISTS userbiotemplate (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  workcode VARCHAR(50) NOT NULL,
  bio_type INT NOT NULL DEFAULT 0,
  bio_index INT NOT NULL DEFAULT 0,
  indexno INT NOT NULL DEFAULT 0,
  bio_no INT NOT NULL DEFAULT 0,
  bio_format INT NOT NULL DEFAULT 0,
  template LONGTEXT NOT NULL,
  majorver VARCHAR(20) NOT NULL DEFAULT '',
  minorver VARCHAR(20) NOT NULL DEFAULT '',
  valid INT NOT NULL DEFAULT 1,
  duress INT NOT NULL DEFAULT 0,
  LastUpdateTime VARCHAR(30) NOT NULL DEFAULT '',
  KEY ix_userbiotemplate_workcode (workcode)
);

-- wSyncDeviceSettings: whether a zone's fire/burglar alarm was sent to its controllers.
ALTER TABLE zonefirealarm ADD COLUMN IF NOT EXISTS SyncFlag VARCHAR(1) NOT NULL DEFAULT '0';
ALTER TABLE zoneburglaralarm ADD COLUMN IF NOT EXISTS SyncFlag VARCHAR(1) NOT NULL DEFAULT '0';


-- Tables that the programs' own SQL names.
-- The terminal's registration (BRASARIX Form1.IsBRASARIXActivated, clsApp); the activation check decides.
CREATE TABLE IF NOT EXISTS registrationinfo (
  SerialNo VARCHAR(100) NOT NULL PRIMARY KEY,
  ActivationKey VARCHAR(500) NOT NULL DEFAULT '',
  RegistrationDate VARCHAR(30) NOT NULL DEFAULT ''
);
-- The login screen's release-date tooltip (LoginScreen.ShowToolTip).
CREATE TABLE IF NOT EXISTS SystemSetting (
  ServerAddress VARCHAR(100) NOT NULL DEFAULT ''
);
-- The roster calendar that the database page rebuilds (pnlDatabase.InsertNewRoster).
CREATE TABLE IF NOT EXISTS tblroster (
  rosterid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  rostertype INT NOT NULL DEFAULT 0,
  rosterdate DATETIME NULL,
  rosterweek INT NOT NULL DEFAULT 0,
  rostermonth INT NOT NULL DEFAULT 0,
  rosterday INT NOT NULL DEFAULT 0,
  rosteryear INT NOT NULL DEFAULT 0,
  locked INT NOT NULL DEFAULT 0,
  remark VARCHAR(100) NOT NULL DEFAULT ''
);
-- The user ID tables that the new user's ID is read from (AddNewUser.GetLastUserID).
CREATE TABLE IF NOT EXISTS USERINFO_1 (UserID INT NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS USERINFO_2 (UserID INT NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS USERINFO_3 (UserID INT NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS USERINFO_4 (UserID INT NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS USERINFO_5 (UserID INT NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS USERINFO_6 (UserID INT NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS USERINFO_7 (UserID INT NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS USERINFO_8 (UserID INT NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS USERINFO_9 (UserID INT NOT NULL PRIMARY KEY);
-- The work schedule that the setup wizard gives its new users (pnlWUser).
CREATE TABLE IF NOT EXISTS TMP_SYS_TIMED_TABLE_LIST (
  WORK_SCHEDULE_ID VARCHAR(50) NOT NULL DEFAULT '',
  DISPLAY_TYPE VARCHAR(50) NOT NULL DEFAULT ''
);
-- The HR lookups whose names a renamed tree item is checked against (UiBuilder.IsTreeItemNameValid).
CREATE TABLE IF NOT EXISTS ClassificationMain (CatID INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '', Almnuname VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS ClassificationMainHolding (CatID INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '', Almnuname VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS ClassificationPlace (CatID INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '', Almnuname VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS ClassificationSub (CatID INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '', Almnuname VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS ClassificationSubHolding (CatID INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '', Almnuname VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS ClassificationWork (CatID INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '', Almnuname VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS DeveloperConCat (CatID INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '', Almnuname VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS PositionTypes (CatID INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '', Almnuname VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS Cities (CityID INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '', AlmnuName VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS Countries (CountryID INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '', AlmnuName VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS CoreBusiness (ID INT NOT NULL PRIMARY KEY, BizName VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS Devisions (ID INT NOT NULL PRIMARY KEY, Devisions VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS HRDepartmants (Code INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS HRSections (CatID INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS HRUnits (CatID INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS IsicNames (ID INT NOT NULL PRIMARY KEY, Name VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS Nationalities (ID INT NOT NULL PRIMARY KEY, CountryName VARCHAR(200) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS PostTypes (CatID INT NOT NULL PRIMARY KEY, Type VARCHAR(200) NOT NULL DEFAULT '');
-- Attendance (pnlRoster): the auto schedule's alternate rest day, which the roster panel's Apply
-- saves (AutoSche_Restday) and its load reads back (Roster_GetAllInfo's AutoSchedule_Rest).
ALTER TABLE roster ADD COLUMN IF NOT EXISTS AutoSche_Restday VARCHAR(50) NULL;

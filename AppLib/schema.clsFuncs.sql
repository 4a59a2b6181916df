-- Columns that clsFuncs's SQL needs beyond schema.sql (to be merged into it).

-- The activation key stored for a device (clsFuncs.UpdateDeviceActivationInfo, GetDeviceActivationKey).
ALTER TABLE device ADD COLUMN IF NOT EXISTS ActivationKey VARCHAR(200) NOT NULL DEFAULT '';

-- The settings of a door that the door screens store (clsFuncs.UpdateDoorSettingsByID, named as clsConst.Client_Door).
ALTER TABLE door ADD COLUMN IF NOT EXISTS AlarmDelay VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS CloseAndReverseAlarm VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS DisableAlarm VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS DoorPassageTZ VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS DoorPsgHolidayTZ VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS DoorSensor VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS DoorStatusDelay VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS Duress11 VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS Duress1N VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS DuressAlarmDelay VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS DuressPassword VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS DuressPwd VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS EmergencyDoor VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS EmergencyPassword VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS ErrorTimesAlarm VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS IIDEntryDevice VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS IIDFullAccess VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS LockOpenDuration VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS PunchInterval VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE door ADD COLUMN IF NOT EXISTS VerifyMode VARCHAR(100) NOT NULL DEFAULT '';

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
  country_name TEXT NULL,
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

-- How many fingerprints and faces a user has (clsFuncs.CountFPFaceUser).
ALTER TABLE users ADD COLUMN IF NOT EXISTS FPCount INT NOT NULL DEFAULT 0;
ALTER TABLE users ADD COLUMN IF NOT EXISTS FaceCount INT NOT NULL DEFAULT 0;

-- The fingers of a system user's two fingerprints (clsFuncs.UpdateSystemUserTemplate).
ALTER TABLE systemuser ADD COLUMN IF NOT EXISTS PrimaryFingerID VARCHAR(10) NOT NULL DEFAULT '';
ALTER TABLE systemuser ADD COLUMN IF NOT EXISTS SecondaryFingerID VARCHAR(10) NOT NULL DEFAULT '';

-- The description of a door (clsFuncs.UpdateDoorDescriptionByID).
ALTER TABLE door ADD COLUMN IF NOT EXISTS Description VARCHAR(500) NOT NULL DEFAULT '';

-- Settings of a user (employee) by name (clsFuncs.UpdateUserSettings).
CREATE TABLE IF NOT EXISTS usersetting (
  UserID VARCHAR(50) NOT NULL,
  SettingName VARCHAR(100) NOT NULL,
  Value VARCHAR(1000) NOT NULL DEFAULT '',
  PRIMARY KEY (UserID, SettingName)
);

-- How the events of each priority are announced (clsFuncs.UpdateSystemEventPriority).
CREATE TABLE IF NOT EXISTS systemeventpriority (
  Priority INT NOT NULL PRIMARY KEY,
  SoundID VARCHAR(50) NOT NULL DEFAULT '',
  `Loop` VARCHAR(10) NOT NULL DEFAULT '',
  ColorID VARCHAR(50) NOT NULL DEFAULT '',
  PushNotification VARCHAR(10) NOT NULL DEFAULT ''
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

-- Remarks of system users; remark, departments, door groups and type of roles; the modules a role may use.
ALTER TABLE systemuser ADD COLUMN IF NOT EXISTS Remark VARCHAR(500) NOT NULL DEFAULT '';
ALTER TABLE systemrole ADD COLUMN IF NOT EXISTS Remark VARCHAR(500) NOT NULL DEFAULT '';
ALTER TABLE systemrole ADD COLUMN IF NOT EXISTS Departments TEXT NULL;
ALTER TABLE systemrole ADD COLUMN IF NOT EXISTS DoorGroups TEXT NULL;
ALTER TABLE systemrole ADD COLUMN IF NOT EXISTS RolesType VARCHAR(20) NOT NULL DEFAULT '';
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

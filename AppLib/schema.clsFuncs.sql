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

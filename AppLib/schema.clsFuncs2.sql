-- Tables and columns that the second part of clsFuncs's SQL needs beyond schema.sql,
-- schema.data.sql and schema.clsFuncs.sql (to be merged into schema.sql).

-- Whether a device's clock is set from the PC and whether it is reached through port
-- forwarding (clsFuncs.UpdateDeviceSyncTimeAndPortForwarding, IsPortForwardingDevice).
ALTER TABLE device ADD COLUMN IF NOT EXISTS AutoSyncTime TINYINT NOT NULL DEFAULT 0;
ALTER TABLE device ADD COLUMN IF NOT EXISTS PortForwarding TINYINT NOT NULL DEFAULT 0;

-- The cameras of the doors, as schema.monitoring.sql (branch m1) defines them, and the
-- description the camera panel shows (clsFuncs.InsertCamera_*, GetAllCameraInfo and the rest).
CREATE TABLE IF NOT EXISTS camera (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(200) NOT NULL DEFAULT '',
  doorid INT NOT NULL DEFAULT 0,
  cameratype VARCHAR(50) NOT NULL DEFAULT '',
  camid VARCHAR(100) NOT NULL DEFAULT '',
  videourl VARCHAR(500) NOT NULL DEFAULT '',
  snapshoturl VARCHAR(500) NOT NULL DEFAULT '',
  cameralogin VARCHAR(100) NOT NULL DEFAULT '',
  camerapassword VARCHAR(100) NOT NULL DEFAULT ''
);
ALTER TABLE camera ADD COLUMN IF NOT EXISTS description VARCHAR(500) NOT NULL DEFAULT '';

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

-- Whether the events of a priority are mailed (clsFuncs.GetSystemEventPriorityDetails).
ALTER TABLE systemeventpriority ADD COLUMN IF NOT EXISTS EC2MailReceiver VARCHAR(10) NOT NULL DEFAULT '';

-- The slave readers of a door (clsFuncs.AddSlaveReaderToDoor, GetAllSlaveReaderUnderDoor and the rest).
CREATE TABLE IF NOT EXISTS doorslavereader (
  ReaderID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DoorID INT NOT NULL,
  ReaderName VARCHAR(200) NOT NULL DEFAULT ''
);

-- Tables that the monitoring screens read (AppLib/lib/clsFuncs.Monitoring.cs, Function.Monitoring.cs).

-- Cameras and the door each watches (the same table as AppLib's other camera readers use).
CREATE TABLE IF NOT EXISTS camera (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DoorID INT NOT NULL DEFAULT 0,
  Name VARCHAR(200) NOT NULL DEFAULT '',
  Description VARCHAR(500) NOT NULL DEFAULT '',
  Type VARCHAR(50) NOT NULL DEFAULT '',
  CamID VARCHAR(100) NOT NULL DEFAULT '',
  VideoURL VARCHAR(500) NOT NULL DEFAULT '',
  SnapshotURL VARCHAR(500) NOT NULL DEFAULT '',
  CameraLogin VARCHAR(200) NOT NULL DEFAULT '',
  CameraPassword VARCHAR(200) NOT NULL DEFAULT ''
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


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

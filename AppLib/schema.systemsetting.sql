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

-- The events that the services log (Function.GetServicesEvent_kw and the service log window).
CREATE TABLE IF NOT EXISTS servicesevent (
  id BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  eventtype INT NOT NULL DEFAULT 0,
  subject VARCHAR(500) NOT NULL DEFAULT '',
  eventname VARCHAR(200) NOT NULL DEFAULT '',
  description TEXT NULL,
  starttime DATETIME NULL,
  endtime DATETIME NULL,
  metadata TEXT NULL,
  metadata_other TEXT NULL
);

-- The alerts that the services send on their errors (Function.GetEventActivity, Event_Activity_Update).
CREATE TABLE IF NOT EXISTS eventactivity (
  item VARCHAR(100) NOT NULL PRIMARY KEY,
  value VARCHAR(10) NOT NULL DEFAULT '0',
  email TEXT NULL,
  content TEXT NULL
);

-- The events of each alarm priority (clsFuncs.GetSystemEventPriorityEventType and the rest):
-- EventType 'Ingress' (the controllers' events) or 'Access' (the standalone terminals').
CREATE TABLE IF NOT EXISTS systemeventpriorityevent (
  Priority INT NOT NULL,
  EventType VARCHAR(20) NOT NULL,
  EventID INT NOT NULL,
  PRIMARY KEY (EventType, EventID)
);

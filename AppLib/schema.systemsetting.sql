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

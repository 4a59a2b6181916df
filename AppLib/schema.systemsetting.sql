-- The system users who get the push notifications of each event priority (clsFuncs.GetAllSystemUserByPriority and the rest).
CREATE TABLE IF NOT EXISTS systemeventpush (
  Priority INT NOT NULL,
  UserID VARCHAR(50) NOT NULL,
  PRIMARY KEY (Priority, UserID)
);

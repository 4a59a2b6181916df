-- Tables and columns of the main program's start (Function.Start.cs): the password policy.

-- When the system user's password was last changed under the password policy (NULL: never).
ALTER TABLE systemuser ADD COLUMN IF NOT EXISTS PasswordUpdateOn DATETIME NULL;

-- The system users' earlier passwords, newest last (Function.AddPasswordHistory, IsPasswordReuse).
CREATE TABLE IF NOT EXISTS systemuserpasswordhistory (
  HistoryID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  SystemUserID INT NOT NULL,
  Password VARCHAR(100) NOT NULL DEFAULT '',
  CreatedOn DATETIME NOT NULL,
  KEY ix_systemuserpasswordhistory_user (SystemUserID)
);

-- Tables and columns of the clsSQL members written by applib-e (loaded after schema.sql).
-- Every statement can run again on a loaded database.

-- The details of an employee's profile, a row each (clsSQL.User_GetEducationDisplay ...).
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

-- A note on a user, shown with the users of the attendance export (clsSQL.ExportAttn_GetUser).
ALTER TABLE users ADD COLUMN IF NOT EXISTS Description VARCHAR(500) NOT NULL DEFAULT '';

-- When an attendance record was downloaded, and whether it was worked into the attendance
-- sheet (clsSQL.AuditData_Get_WithoutProcess, AuditData_UpdateFlag).
ALTER TABLE auditdata ADD COLUMN IF NOT EXISTS downloadtime DATETIME NULL DEFAULT CURRENT_TIMESTAMP;
ALTER TABLE auditdata ADD COLUMN IF NOT EXISTS processed TINYINT NOT NULL DEFAULT 0;

-- The personal details of a user that the new-user screen writes (clsSQL.User_AddNewUser).
ALTER TABLE users ADD COLUMN IF NOT EXISTS IC VARCHAR(50) NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN IF NOT EXISTS Designation VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN IF NOT EXISTS Address VARCHAR(500) NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN IF NOT EXISTS Gender VARCHAR(20) NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN IF NOT EXISTS Phone VARCHAR(50) NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN IF NOT EXISTS Email VARCHAR(200) NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN IF NOT EXISTS PayRate VARCHAR(20) NOT NULL DEFAULT '0';
ALTER TABLE users ADD COLUMN IF NOT EXISTS PayType VARCHAR(20) NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN IF NOT EXISTS Nationality VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN IF NOT EXISTS MaritalStatus INT NOT NULL DEFAULT 0;
ALTER TABLE users ADD COLUMN IF NOT EXISTS Religion INT NOT NULL DEFAULT 0;
ALTER TABLE users ADD COLUMN IF NOT EXISTS Race VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN IF NOT EXISTS EmergencyName VARCHAR(200) NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN IF NOT EXISTS EmergencyContact VARCHAR(50) NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN IF NOT EXISTS EmergencyRelation VARCHAR(100) NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN IF NOT EXISTS Remark VARCHAR(500) NOT NULL DEFAULT '';

-- The overtime rules of a roster, as the roster screen writes them (AttendanceAlgorithm.GetCurrentRoster).
ALTER TABLE roster ADD COLUMN IF NOT EXISTS DailyTotals VARCHAR(1) NOT NULL DEFAULT '0';
ALTER TABLE roster ADD COLUMN IF NOT EXISTS AutoCalcOT VARCHAR(1) NOT NULL DEFAULT '0';
ALTER TABLE roster ADD COLUMN IF NOT EXISTS `7thDayOT` VARCHAR(1) NOT NULL DEFAULT '0';
ALTER TABLE roster ADD COLUMN IF NOT EXISTS OTOnlyAfter VARCHAR(10) NOT NULL DEFAULT '';
ALTER TABLE roster ADD COLUMN IF NOT EXISTS OTOnlyAfterIf VARCHAR(10) NOT NULL DEFAULT '0';
ALTER TABLE roster ADD COLUMN IF NOT EXISTS DiffOTOnlyAfter VARCHAR(10) NOT NULL DEFAULT '';
ALTER TABLE roster ADD COLUMN IF NOT EXISTS DiffOTOnlyAfterIf VARCHAR(10) NOT NULL DEFAULT '0';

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
ALTER TABLE roster ADD COLUMN IF NOT EXISTS ShiftsDay VARCHAR(2) NOT NULL DEFAULT '1';

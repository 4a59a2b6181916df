namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The serial number of a PC fingerprint reader that the clock-in terminal program works
        /// with (its product name names that program), kept with each template it enrols;
        /// empty for any other reader.
        /// </summary>
        public static string GetBRASARIXSerialNumber(string sSensorSN, string sProductName)
        {
            if (string.IsNullOrEmpty(sSensorSN) || string.IsNullOrEmpty(sProductName))
                return string.Empty;
            return sProductName.IndexOf("BRASARIX", System.StringComparison.OrdinalIgnoreCase) >= 0 ? sSensorSN : string.Empty;
        }

        /// <summary>
        /// Adds a cardholder with only an ID and a name (the setup wizard's simple list): in the
        /// operator's first department, on the given work schedule (duty group).
        /// </summary>
        public static bool User_AddNewUser_Simple(string sUserID, string sUserName, string sWorkScheduleID)
        {
            return clsSQL.User_InsertUserInfo(sUserID, sUserName, string.Empty, 0, true, Get_UserRoles_FirstDepartment(), sWorkScheduleID ?? string.Empty);
        }

        /// <summary>
        /// Writes the user's sheet day for each shift that has a schedule (its ScheduleID), unless
        /// the day is there already and kept as modified; a day without a schedule on an open
        /// roster gets an empty schedule, to be matched to the punches later.
        /// </summary>
        public static void CreateNewAttendanceRow(System.Data.DataTable dtRosters, System.Data.DataTable dtPlanner, System.Data.DataTable dtUserRoster,
            System.Data.DataTable dtAttn, string sUserID, System.DateTime dDate, int[] iSche, bool isKeepModified, bool[] isRowExisted, bool isOpenSche)
        {
            for (int i = 0; i < (iSche ?? new int[0]).Length; i++)
            {
                if (iSche[i] < 0 && !(i == 0 && isOpenSche))
                    continue;
                if (isKeepModified && isRowExisted != null && i < isRowExisted.Length && isRowExisted[i])
                    continue;
                clsSQL.Attn_Sheet_UpdateMultiRecord(sUserID, dDate, i.ToString(), new[] { "ScheduleID" }, new[] { iSche[i] < 0 ? string.Empty : iSche[i].ToString() });
            }
        }

        /// <summary>The roster's calendar of the days from one date to another (one row a day).</summary>
        public static System.Data.DataTable Roster_GetRosterCalendar_SingleMonth(string sRosterID, System.DateTime dtStart, System.DateTime dtEnd)
        {
            return clsSQL.Roster_GetRosterCalendarDisplay(sRosterID, dtStart, dtEnd);
        }

        /// <summary>
        /// One user's record under the names the user panel reads: pkid, userID, userName, name,
        /// address, department, employeeNo, ic, email, firstName, lastName, desigation, phone,
        /// payType, isPayType, payRate, Gender, cardNo, Password, Privilege, Roster, PayClass,
        /// issueDate, expiryDate, suspendedDate, DOB, Remark, Nationality, Marital_Status, Religion,
        /// Race, the emergency contact, Profile_Pic (and Profile_Pic_Exist 1 when set) and
        /// enroll_exist (the user ID, for the template checks); the record keeps no class or area,
        /// which read as none.
        /// </summary>
        public static System.Data.DataTable GetSingleUserInformation(string sUserID)
        {
            return clsCommon.SQLDataTable("SELECT u.UserID AS pkid, u.UserID AS userID, u.Name AS userName, u.Name AS name, u.Address AS address, d.DepartmentName AS department, " +
                "u.EmployeeID AS employeeNo, u.IC AS ic, u.Email AS email, u.FirstName AS firstName, u.LastName AS lastName, u.Designation AS desigation, u.Phone AS phone, " +
                "u.PayType AS payType, u.PayType AS isPayType, u.PayRate AS payRate, u.Gender, u.CardNo AS cardNo, u.Password, u.Privilege, u.DutyGroup AS Roster, i.PayClassID AS PayClass, " +
                "u.IssueDate AS issueDate, u.ExpiryDate AS expiryDate, u.SuspendedDate AS suspendedDate, u.DOB, u.Remark, u.Nationality, u.MaritalStatus AS Marital_Status, u.Religion, u.Race, " +
                "u.EmergencyName, u.EmergencyContact, u.EmergencyRelation, 0 AS Class, 0 AS Area, 0 AS Verified, '' AS isFace, COALESCE(i.VerifyType, '') AS VerificationType, COALESCE(i.VerifyType, '') AS verifyType, " +
                "u.Photo AS Profile_Pic, CASE WHEN u.Photo IS NULL OR u.Photo = '' THEN 0 ELSE 1 END AS Profile_Pic_Exist, u.UserID AS enroll_exist " +
                "FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID LEFT JOIN userinfo i ON i.UserID = u.UserID WHERE u.UserID = @id",
                new System.Collections.Generic.Dictionary<string, object> { { "@id", sUserID } });
        }

        /// <summary>True when a device of the list works through the push service (ADMS): it is in push mode.</summary>
        public static bool HasADMSDevice(System.Collections.Generic.List<AppLib.model.DeviceInfo> lstDevice)
        {
            return lstDevice != null && lstDevice.Exists(d => d != null && d.PushMode);
        }
    }
}

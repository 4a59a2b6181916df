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
    }
}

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
    }
}

// Stand-in for the terminal SDK zkemkeeper (CZKEMClass). No terminal can be reached: every
// Connect_* fails, and every call returns false with its out values empty.
namespace zkemkeeper
{
    public class CZKEMClass
    {
        /// <summary>
        /// Does nothing here; in the SDK this closes the connection that a Connect_* call opened.
        /// </summary>
        public void Disconnect()
        {
        }

        public bool ACUnlock(int dwMachineNumber, int Delay) => false;

        public bool BatchUpdate(int dwMachineNumber) => false;

        public bool BatchUpdateFace(int dwMachineNumber) => false;

        public bool BeginBatchUpdate(int dwMachineNumber, int UpdateFlag) => false;

        public bool BeginBatchUpdateFace(int dwMachineNumber, int UpdateFlag) => false;

        public bool ClearAdministrators(int dwMachineNumber) => false;

        public bool ClearData(int dwMachineNumber, int DataFlag) => false;

        public bool ClearErrorCard(int dwMachineNumber) => false;

        public bool ClearGLog(int dwMachineNumber) => false;

        public bool ClearKeeperData(int dwMachineNumber) => false;

        public bool ClearPhotoByTime(int dwMachineNumber, int iFlag, string sTime, string eTime) => false;

        public bool ClearSMS(int dwMachineNumber) => false;

        public bool ClearUserSMS(int dwMachineNumber) => false;

        public bool ClearWorkCode() => false;

        public bool Connect_Com(int ComPort, int MachineNumber, int BaudRate) => false;

        public bool Connect_Net(string IPAdd, int Port) => false;

        public bool Connect_USB(int MachineNumber) => false;

        public bool DelUserFace(int dwMachineNumber, string dwEnrollNumber, int dwFaceIndex) => false;

        public bool DeleteEnrollData(int dwMachineNumber, int dwEnrollNumber, int dwEMachineNumber, int dwBackupNumber) => false;

        public bool DeleteHolidayParam(int dwMachineNumber, int HolidayID) => false;

        public bool DeletePicture(int dwMachineNumber, string PictureName) => false;

        public bool DeleteUserPhoto(int dwMachineNumber, string PhotoName) => false;

        public bool DownloadUserPhoto(int dwMachineNumber, string PhotoName, string PhotoPath) => false;

        /// <summary>
        /// Changes nothing on any terminal here; in the SDK, false stops the terminal taking input
        /// from its users and true lets it take input again.
        /// </summary>
        public bool EnableDevice(int dwMachineNumber, bool bFlag) => false;

        public bool GetAllUserID(int dwMachineNumber, ref int dwEnrollNumber, ref int dwEMachineNumber, ref int dwBackupNumber, ref int dwMachinePrivilege, ref int dwEnable) => false;

        public bool GetAllUserInfo(int dwMachineNumber, ref int dwEnrollNumber, ref string Name, ref string Password, ref int Privilege, ref bool Enabled) => false;

        public bool GetDeviceStatus(int dwMachineNumber, int dwStatus, ref int dwValue) => false;

        public bool GetDoorState(int dwMachineNumber, ref int State) => false;

        public bool GetErrorCardData(int dwMachineNumber, ref int CardNumber, ref string DateTime) => false;

        public bool GetGeneralExtLogData(int dwMachineNumber, ref int dwEnrollNumber, ref int dwVerifyMode, ref int dwInOutMode, ref int dwYear, ref int dwMonth, ref int dwDay, ref int dwHour, ref int dwMinute, ref int dwSecond, ref int dwWorkCode, ref int dwReserved) => false;

        public bool GetProductCode(int dwMachineNumber, out string lpszProductCode)
        {
            lpszProductCode = string.Empty;
            return false;
        }

        public bool GetPhotoNamesByTime(int dwMachineNumber, int iFlag, string sTime, string eTime, out string AllPhotoName)
        {
            AllPhotoName = string.Empty;
            return false;
        }

        /// <summary>
        /// Gives null data and a zero length; the SDK fills the photo's bytes from the terminal
        /// when the read succeeds.
        /// </summary>
        public bool GetPhotoByName(int dwMachineNumber, string PhotoName, out byte[] PhotoData, out int PhotoLength)
        {
            PhotoData = null;
            PhotoLength = 0;
            return false;
        }

        public bool GetSerialNumber(int dwMachineNumber, out string dwSerialNumber)
        {
            dwSerialNumber = string.Empty;
            return false;
        }

        public bool GetStrCardNumber(out string ACardNumber)
        {
            ACardNumber = string.Empty;
            return false;
        }

        public bool GetSysOption(int dwMachineNumber, string Option, out string Value)
        {
            Value = string.Empty;
            return false;
        }

        public bool GetUserFace(int dwMachineNumber, string dwEnrollNumber, int dwFaceIndex, ref byte TmpData, ref int TmpLength) => false;

        public bool GetUserFaceStr(int dwMachineNumber, string dwEnrollNumber, int dwFaceIndex, ref string TmpData, ref int TmpLength) => false;

        public bool GetUserInfo(int dwMachineNumber, int dwEnrollNumber, ref string Name, ref string Password, ref int Privilege, ref bool Enabled) => false;

        public bool GetUserTmpExStr(int dwMachineNumber, string dwEnrollNumber, int dwFingerIndex, out int Flag, out string TmpData, out int TmpLength)
        {
            Flag = 0;
            TmpData = string.Empty;
            TmpLength = 0;
            return false;
        }

        public bool GetVendor(ref string strVendor) => false;

        public bool IsTFTMachine(int dwMachineNumber) => false;

        public bool PowerOffDevice(int dwMachineNumber) => false;

        public bool ReadAllErrorCardData(int dwMachineNumber) => false;

        public bool ReadAllGLogData(int dwMachineNumber) => false;

        public bool ReadAllTemplate(int dwMachineNumber) => false;

        /// <summary>
        /// Loads nothing here; in the SDK this fills the buffer that SSR_GetAllUserInfo and
        /// GetAllUserInfo then read one user at a time.
        /// </summary>
        public bool ReadAllUserID(int dwMachineNumber) => false;

        public bool ReadGeneralLogData(int dwMachineNumber) => false;

        public bool ReadSuperLogData(int dwMachineNumber) => false;

        public bool GetSuperLogData(int dwMachineNumber, ref int dwTMachineNumber, ref int dwSEnrollNumber, ref int Params4, ref int Params1, ref int Params2, ref int dwManipulation, ref int Params3, ref int dwYear, ref int dwMonth, ref int dwDay, ref int dwHour, ref int dwMinute) => false;

        public bool RefreshData(int dwMachineNumber) => false;

        public bool RestartDevice(int dwMachineNumber) => false;

        public bool SSR_ClearWorkCode() => false;

        public bool SSR_DeleteEnrollData(int dwMachineNumber, string dwEnrollNumber, int dwBackupNumber) => false;

        public bool SSR_DeleteEnrollDataExt(int dwMachineNumber, string dwEnrollNumber, int dwBackupNumber) => false;

        /// <summary>
        /// False on the very first call, so a loop that reads users until false reads none; the SDK
        /// returns true once for each user that ReadAllUserID loaded.
        /// </summary>
        public bool SSR_GetAllUserInfo(int dwMachineNumber, out string dwEnrollNumber, out string Name, out string Password, out int Privilege, out bool Enabled)
        {
            dwEnrollNumber = string.Empty;
            Name = string.Empty;
            Password = string.Empty;
            Privilege = 0;
            Enabled = false;
            return false;
        }

        /// <summary>
        /// dwWorkCode is left as passed in, and a log loop ends at once; in the SDK each call
        /// yields one record of those ReadGeneralLogData loaded.
        /// </summary>
        public bool SSR_GetGeneralLogData(int dwMachineNumber, out string dwEnrollNumber, out int dwVerifyMode, out int dwInOutMode, out int dwYear, out int dwMonth, out int dwDay, out int dwHour, out int dwMinute, out int dwSecond, ref int dwWorkCode)
        {
            dwEnrollNumber = string.Empty;
            dwVerifyMode = 0;
            dwInOutMode = 0;
            dwYear = 0;
            dwMonth = 0;
            dwDay = 0;
            dwHour = 0;
            dwMinute = 0;
            dwSecond = 0;
            return false;
        }

        public bool SSR_GetUserInfo(int dwMachineNumber, string dwEnrollNumber, out string Name, out string Password, out int Privilege, out bool Enabled)
        {
            Name = string.Empty;
            Password = string.Empty;
            Privilege = 0;
            Enabled = false;
            return false;
        }

        public bool SSR_GetWorkCode(int AWorkCode, out string Name)
        {
            Name = string.Empty;
            return false;
        }

        public bool SSR_SetGroupTZ(int dwMachineNumber, int GroupNo, int Tz1, int Tz2, int Tz3, int HolidayValid, int VerifyStyle) => false;

        public bool SSR_SetHoliday(int dwMachineNumber, int HolidayID, int BeginMonth, int BeginDay, int EndMonth, int EndDay, int TimeZoneID) => false;

        public bool SSR_SetUnLockGroup(int dwMachineNumber, int CombNo, int Group1, int Group2, int Group3, int Group4, int Group5) => false;

        public bool SSR_SetUserInfo(int dwMachineNumber, string dwEnrollNumber, string Name, string Password, int Privilege, bool Enabled) => false;

        public bool SSR_SetUserSMS(int dwMachineNumber, string dwEnrollNumber, int SMSID) => false;

        public bool SSR_SetUserTmpStr(int dwMachineNumber, string dwEnrollNumber, int dwFingerIndex, string TmpData) => false;

        public bool SSR_SetWorkCode(int AWorkCode, string Name) => false;

        public bool SendFile(int dwMachineNumber, string FileName) => false;

        public bool SetCommPassword(int CommKey) => false;

        public bool SetDeviceCommPwd(int dwMachineNumber, int CommKey) => false;

        public bool SetDeviceInfo(int dwMachineNumber, int dwInfo, int dwValue) => false;

        public bool SetDeviceTime(int dwMachineNumber) => false;

        public bool SetEveryWeekTimeZone(int dwMachineNumber, int Day, string TimeZoneType, string WeekType) => false;

        public bool SetGroupHolidayValid(int dwMachineNumber, int GroupNo, int HolidayValid) => false;

        public bool SetGroupTZStr(int dwMachineNumber, int GroupNo, string TZs) => false;

        public bool SetGroupTimeZone(int dwMachineNumber, int GroupNo, string TimeZone, string VerifyTypes) => false;

        public bool SetHolidayParam(int dwMachineNumber, int HolidayID, int TimeZoneID, int BeginMonth, int BeginDay, int EndMonth, int EndDay) => false;

        public bool SetSMS(int dwMachineNumber, int ID, int Tag, int ValidMinutes, string StartTime, string Content) => false;

        public bool SetStrCardNumber(string ACardNumber) => false;

        public bool SetSysOption(int dwMachineNumber, string Option, string Value) => false;

        public bool SetTZInfo(int dwMachineNumber, int TZIndex, string TZ) => false;

        public bool SetUnlockCombo(int dwMachineNumber, int CombNo, string Groups) => false;

        public bool SetUnlockGroups(int dwMachineNumber, string Grps) => false;

        public bool SetUserFace(int dwMachineNumber, string dwEnrollNumber, int dwFaceIndex, ref byte TmpData, int TmpLength) => false;

        public bool SetUserFaceStr(int dwMachineNumber, string dwEnrollNumber, int dwFaceIndex, string TmpData, int TmpLength) => false;

        public bool SetUserGroup(int dwMachineNumber, string dwEnrollNumber, int UserGrp) => false;

        public bool SetUserInfo(int dwMachineNumber, int dwEnrollNumber, string Name, string Password, int Privilege, bool Enabled) => false;

        public bool SetUserInfoEx(int dwMachineNumber, string dwEnrollNumber, int VerifyStyle, ref byte Reserved) => false;

        public bool SetUserSMS(int dwMachineNumber, int dwEnrollNumber, int SMSID) => false;

        public bool SetUserTZStr(int dwMachineNumber, string dwEnrollNumber, string TZs) => false;

        public bool SetUserTmpExStr(int dwMachineNumber, string dwEnrollNumber, int dwFingerIndex, int Flag, string TmpData) => false;

        public bool SetUserTmpStr(int dwMachineNumber, int dwEnrollNumber, int dwFingerIndex, string TmpData) => false;

        public bool SetWorkCode(int AWorkCode, int WorkCode) => false;

        public bool TurnAlarmOff(int dwMachineNumber) => false;

        public bool TurnOffAlarm(int dwMachineNumber) => false;

        public bool UploadTheme(int dwMachineNumber, string FileName) => false;

        public bool UploadUserPhoto(int dwMachineNumber, string FileName) => false;
    }
}

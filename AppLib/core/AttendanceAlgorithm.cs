using System;
using System.Globalization;

namespace AppLib.core
{
    /// <summary>
    /// The rules of attendance records.
    /// </summary>
    public static class AttendanceAlgorithm
    {
        /// <summary>
        /// The checksum stored with an attendance record: MD5 of its time (to the second), user,
        /// device serial number and the caller's key, so a changed record no longer matches.
        /// </summary>
        public static string AuditData_GetCheckSum(DateTime dateTime, string userID, string serialNo, string key)
        {
            return FTEncryption.MD5_Hash(dateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                + "|" + (userID ?? string.Empty).Trim() + "|" + (serialNo ?? string.Empty).Trim() + "|" + key);
        }
    }
}

using System;
using AppLib.core;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        // The punches and photos that the web server of the face terminals hands out, kept as
        // attendance records and attendance photos.

        /// <summary>The highest attendance record ID before a download; empty when there is none.</summary>
        public static string Hep_GetLatestID()
        {
            return AuditData_GetLatestID();
        }

        /// <summary>
        /// The INSERT of one punch from the web server (device serial number, user, date, time,
        /// verify type, in/out state), values written in with the checksum of the records, for
        /// the batches that the caller collects.
        /// </summary>
        public static string Hep_Create(string serialNo, string userID, string date, string time, string verifyType, string state)
        {
            DateTime checkTime = clsCommon.ToDateTime(date + " " + time);
            string sum = AttendanceAlgorithm.AuditData_GetCheckSum(checkTime, userID, serialNo, AuditData_CheckSumKey);
            return "INSERT INTO auditdata (serialno, userid, verifytype, checktime, checktype, workcode, checksum) VALUES (" +
                Lit(serialNo) + ", " + Lit(userID) + ", " + Lit(verifyType) + ", " + Lit(checkTime) + ", " + Lit(state) + ", '0', " + Lit(sum) + ");";
        }

        /// <summary>The ID of the photo of a user's punch (its log key or time) from a device; 0 when there is none.</summary>
        public static long Hep_CheckPhoto(string userID, string logKey, string serialNo)
        {
            DateTime time = clsCommon.ToDateTime(logKey);
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT MIN(id) FROM attnphoto WHERE userid = @userid AND serialno = @serial AND (flag = @key OR checktime = @time)",
                P("@userid", userID, "@serial", serialNo, "@key", logKey, "@time", time)));
        }

        /// <summary>Stores the photo (Base64) of a user's punch (its log key or time) from a device.</summary>
        public static bool Hep_CreatePhoto(string photo, string userID, string logKey, string serialNo)
        {
            DateTime time = clsCommon.ToDateTime(logKey);
            return clsCommon.SQLUpdateCommand("INSERT INTO attnphoto (serialno, userid, checktime, flag, photo) VALUES (@serial, @userid, @time, @key, @photo)",
                P("@serial", serialNo, "@userid", userID, "@time", time == DateTime.MinValue ? DateTime.Now : time, "@key", logKey, "@photo", photo));
        }

        /// <summary>
        /// The INSERT of one transaction of a door controller (time, user, PIN, in/out, event
        /// code, verify mode, pass type, serial number, update state), values written in, for the
        /// batches that callers collect.
        /// </summary>
        public static string TransactionLog_Controller(string checkTime, string userID, string pin, string inOut, string eventCode, string verifyMode,
            string passType, string serialNo, int updated)
        {
            return "INSERT INTO devicetransactionlog (serialno, userid, verifytype, logtime, checktype, workcode, description, status, cardno) VALUES (" +
                Lit(serialNo) + ", " + Lit(userID) + ", " + verifyMode.ToInt() + ", " + Lit(clsCommon.ToDateTime(checkTime)) + ", " + inOut.ToInt() + ", " +
                eventCode.ToInt() + ", " + Lit(passType) + ", " + updated + ", " + Lit(pin) + ");";
        }
    }
}

using System.Collections.Generic;

namespace AppLib.lib
{
    /// <summary>
    /// The SQL of the records that the programs write and read, run through clsCommon with the
    /// values as parameters.
    /// </summary>
    public static class clsSQL
    {
        /// <summary>
        /// Writes one attendance record (a punch): device serial number, user, verify type, time
        /// (text in the database's date-time format), check type, work code, user name, checksum
        /// and memo. True when it was written.
        /// </summary>
        public static bool AuditData_Create(string serialNo, string userID, string verifyType, string checkTime, string checkType,
            string workCode, string userName, string checkSum, string memo)
        {
            return clsCommon.SQLUpdateCommand(
                "INSERT INTO auditdata (serialno, userid, verifytype, checktime, checktype, workcode, username, checksum, memo) " +
                "VALUES (@serialno, @userid, @verifytype, @checktime, @checktype, @workcode, @username, @checksum, @memo)",
                new Dictionary<string, object>
                {
                    { "@serialno", serialNo }, { "@userid", userID }, { "@verifytype", verifyType },
                    { "@checktime", clsCommon.ToDateTime(checkTime) }, { "@checktype", checkType }, { "@workcode", workCode },
                    { "@username", userName }, { "@checksum", checkSum }, { "@memo", memo }
                });
        }
    }
}

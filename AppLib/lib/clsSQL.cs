using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AppLib.core;

namespace AppLib.lib
{
    /// <summary>
    /// The SQL of the records that the programs write and read, run through clsCommon with the
    /// values as parameters. Its members stand in several files by subject.
    /// </summary>
    public static partial class clsSQL
    {
        /// <summary>Parameters from name/value pairs: P("@id", 1, "@name", "x").</summary>
        private static Dictionary<string, object> P(params object[] pairs)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            for (int i = 0; i + 1 < pairs.Length; i += 2) d[(string)pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>A column name that a caller gives, quoted; anything but letters, digits and _ is refused.</summary>
        private static string Col(string name)
        {
            if (string.IsNullOrEmpty(name) || !Regex.IsMatch(name, @"^[\p{L}\p{Nd}_]+$"))
                throw new ArgumentException("Invalid column name: " + name);
            return DatabaseManagement.SQL_ReservedWord(name);
        }

        /// <summary>A value as an SQL literal, for the statements that callers collect into batches.</summary>
        private static string Lit(object value)
        {
            if (value == null || value == DBNull.Value) return "NULL";
            if (value is DateTime dt) return "'" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "'";
            if (value is bool b) return b ? "1" : "0";
            if (value is int || value is long || value is short || value is byte) return value.ToString();
            string s = value.ToString().Replace("'", "''");
            if (IngressLib.SystemSettings.Database == DatabaseType.MySQL) s = s.Replace("\\", "\\\\");
            return "'" + s + "'";
        }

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

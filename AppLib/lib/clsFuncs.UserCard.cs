/*
 * Rewrites a card log entry, which lives in the audit trail table, by mapping the card fields onto
 * that table's audit columns.
 */
using System;
using System.Collections.Generic;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Rewrites one entry of the card log (as SQLInsertCardLog writes it): user, card number, by whom, when, status.</summary>
        public static bool SQLUpdateCardLog(int iCardID, string sUserID, string sCardNo, string sInputBy, DateTime dtInputTime, int iStatus)
        {
            // The time becomes text like "2024-01-05 08:30:00" in remark, and the status becomes
            // text in description. Null strings are stored as empty text. An id belonging to a
            // non-CardLog audit row matches nothing.
            return clsCommon.SQLUpdateCommand("UPDATE audittrail SET userid = @userid, username = @inputby, newvalue = @cardno, remark = @time, description = @status" +
                " WHERE id = @id AND tablename = 'CardLog'",
                new Dictionary<string, object>
                {
                    { "@userid", sUserID ?? string.Empty }, { "@inputby", sInputBy ?? string.Empty }, { "@cardno", sCardNo ?? string.Empty },
                    { "@time", dtInputTime.ToString("yyyy-MM-dd HH:mm:ss") }, { "@status", iStatus.ToString() }, { "@id", iCardID }
                });
        }
    }
}

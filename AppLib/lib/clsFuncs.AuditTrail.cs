using System;
using System.Collections.Generic;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Adds one row to the audit trail; false when it can't be written.</summary>
        private static bool InsertAuditTrail(string sTableName, object objAction, object objUserID, object objUserName, object objOldValue, object objNewValue, string sRemark, object objDescription)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO audittrail (logtime, tablename, action, userid, username, oldvalue, newvalue, remark, description)" +
                                              " VALUES (@logtime, @tablename, @action, @userid, @username, @oldvalue, @newvalue, @remark, @description)",
                new Dictionary<string, object>
                {
                    { "@logtime", DateTime.Now }, { "@tablename", sTableName ?? string.Empty }, { "@action", Convert.ToString(objAction) },
                    { "@userid", Convert.ToString(objUserID) }, { "@username", Convert.ToString(objUserName) },
                    { "@oldvalue", Convert.ToString(objOldValue) }, { "@newvalue", Convert.ToString(objNewValue) },
                    { "@remark", sRemark ?? string.Empty }, { "@description", Convert.ToString(objDescription) }
                });
        }

        /// <summary>The non-empty parts joined by the separator.</summary>
        private static string JoinAuditParts(string sSeparator, params object[] arrParts)
        {
            List<string> lstParts = new List<string>();
            foreach (object objPart in arrParts)
            {
                string sPart = Convert.ToString(objPart);
                if (!string.IsNullOrEmpty(sPart))
                    lstParts.Add(sPart);
            }
            return string.Join(sSeparator, lstParts);
        }

        /// <summary>Records what a user did to an item: the field changed from the old value to the new one.</summary>
        public static void WriteAuditTrail(string sTableName, object objAction, object objID, object objName, object objField, object objOldValue, object objNewValue, object objRemark)
        {
            InsertAuditTrail(sTableName, objAction, objID, objName, objOldValue, objNewValue, Convert.ToString(objField), objRemark);
        }

        /// <summary>Records what a user did to an item, with no values.</summary>
        public static void WriteAuditTrail(string sTableName, object objAction, object objID, object objName, object objField, object objRemark)
        {
            InsertAuditTrail(sTableName, objAction, objID, objName, string.Empty, string.Empty, Convert.ToString(objField), objRemark);
        }

        /// <summary>Records what a user did to an item and the child item it touched (target - ID - name - field).</summary>
        public static void WriteAuditTrail_WithChild(string sTableName, object objAction, object objID, object objName, object objChildTarget, object objChildID, object objChildName, object objField, object objOldValue, object objNewValue, object objRemark)
        {
            InsertAuditTrail(sTableName, objAction, objID, objName, objOldValue, objNewValue, JoinAuditParts(" - ", objChildTarget, objChildID, objChildName, objField), objRemark);
        }

        /// <summary>Records what a user did to an item and the child item it touched, with no values.</summary>
        public static void WriteAuditTrail_WithChild(string sTableName, object objAction, object objID, object objName, object objChildTarget, object objChildID, object objChildName)
        {
            InsertAuditTrail(sTableName, objAction, objID, objName, string.Empty, string.Empty, JoinAuditParts(" - ", objChildTarget, objChildID, objChildName), string.Empty);
        }

        /// <summary>As WriteAuditTrail_WithChild, the child's parts written one after the other without separators.</summary>
        public static void WriteAuditTrail_WithChildNoHyphen(string sTableName, object objAction, object objID, object objName, object objChildTarget, object objChildID, object objField, object objOldValue, object objNewValue, object objRemark)
        {
            InsertAuditTrail(sTableName, objAction, objID, objName, objOldValue, objNewValue, JoinAuditParts(string.Empty, objChildTarget, objChildID, objField), objRemark);
        }

        /// <summary>Records what a user did to an item, as one remark.</summary>
        public static void WriteAuditTrail_NoHyphen(string sTableName, object objAction, object objID, object objName, object objRemark)
        {
            InsertAuditTrail(sTableName, objAction, objID, objName, string.Empty, string.Empty, string.Empty, objRemark);
        }

        /// <summary>Records the field of an item that changed from the old value to the new one, the field's text as given.</summary>
        public static void WriteAuditTrail_NoHyphenWithChildNoHyphen(string sTableName, object objAction, object objID, object objField, object objOldValue, object objNewValue, object objRemark)
        {
            InsertAuditTrail(sTableName, objAction, objID, string.Empty, objOldValue, objNewValue, Convert.ToString(objField), objRemark);
        }

        /// <summary>
        /// Records a client's change in the audit trail under the kind of log: the first part as
        /// its action, the last two as the old and new value, the rest as its remark, and the
        /// signed-in system user.
        /// </summary>
        private static bool WriteClientLog(string sKind, params object[] arrParts)
        {
            int iCount = arrParts.Length;
            object[] arrMiddle = new object[iCount - 3];
            Array.Copy(arrParts, 1, arrMiddle, 0, iCount - 3);
            return InsertAuditTrail(sKind, arrParts[0], SystemSettings.SystemUserID, SystemSettings.SystemUserName,
                                    arrParts[iCount - 2], arrParts[iCount - 1], JoinAuditParts(" | ", arrMiddle), string.Empty);
        }

        /// <summary>Records a change to attendance data (action, details..., old value, new value).</summary>
        public static bool WriteClientAttendanceLog(object objAction, object objContent, object objCategory, object objOperation, object objOldValue, object objNewValue)
        {
            return WriteClientLog("ClientAttendanceLog", objAction, objContent, objCategory, objOperation, objOldValue, objNewValue);
        }

        /// <summary>Records a change to attendance data (action, details..., old value, new value).</summary>
        public static bool WriteClientAttendanceLog(object objAction, object objContent, object objCategory, object objOperation, object objField, object objOldValue, object objNewValue)
        {
            return WriteClientLog("ClientAttendanceLog", objAction, objContent, objCategory, objOperation, objField, objOldValue, objNewValue);
        }

        /// <summary>Records a change to users or departments (action, details..., old value, new value).</summary>
        public static bool WriteClientUserLog(object objAction, object objContent, object objCategory, object objOperation, object objOldValue, object objNewValue)
        {
            return WriteClientLog("ClientUserLog", objAction, objContent, objCategory, objOperation, objOldValue, objNewValue);
        }

        /// <summary>Records a change to access control (action, details..., old value, new value).</summary>
        public static bool WriteClientAccessLog(object objAction, object objContent, object objCategory, object objOperation, object objOldValue, object objNewValue)
        {
            return WriteClientLog("ClientAccessLog", objAction, objContent, objCategory, objOperation, objOldValue, objNewValue);
        }

        /// <summary>Records a change to access control (action, details..., old value, new value).</summary>
        public static bool WriteClientAccessLog(object objAction, object objContent, object objCategory, object objOperation, object objTable, object objField, object objOldValue, object objNewValue)
        {
            return WriteClientLog("ClientAccessLog", objAction, objContent, objCategory, objOperation, objTable, objField, objOldValue, objNewValue);
        }

        /// <summary>Records a change to the system settings (action, details..., old value, new value).</summary>
        public static bool WriteClientSystemLog(object objAction, object objContent, object objCategory, object objOperation, object objTable, object objField, object objOldValue, object objNewValue)
        {
            return WriteClientLog("ClientSystemLog", objAction, objContent, objCategory, objOperation, objTable, objField, objOldValue, objNewValue);
        }
        /// <summary>Records the card number given to a user (user ID, name, card number, remark).</summary>
        public static bool InsertCardClientLog(object objUserID, object objUserName, object objCardNo, object objRemark)
        {
            return InsertAuditTrail("ClientCardLog", "Card", objUserID, objUserName, string.Empty, objCardNo, string.Empty, objRemark);
        }

        /// <summary>Records what was done to a user (user ID, name, what was done).</summary>
        public static bool InsertUserClientLog(object objUserID, object objUserName, object objAction)
        {
            return InsertAuditTrail("ClientUserLog", objAction, objUserID, objUserName, string.Empty, string.Empty, string.Empty, string.Empty);
        }
        /// <summary>Records a card given to (or taken from) a user in the card log: user, card number, by whom, when, status.</summary>
        public static bool SQLInsertCardLog(string sUserID, string sCardNo, string sInputBy, DateTime dtInputTime, int iStatus)
        {
            return InsertAuditTrail("CardLog", "Card", sUserID, sInputBy, string.Empty, sCardNo, dtInputTime.ToString("yyyy-MM-dd HH:mm:ss"), iStatus);
        }
    }
}

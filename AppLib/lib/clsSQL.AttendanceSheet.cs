using System;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// The users of one pay class, as its screen lists them: PersonID, Name, DepartmentID, their
        /// card (AttCode), employee ID (HouseTag), duty group (SubgroupName) and "1" in Assigned.
        /// </summary>
        public static DataTable PayClass_GetUser(string payClassID)
        {
            return clsCommon.SQLDataTable("SELECT u.UserID AS PersonID, u.Name, u.DepartmentID, u.CardNo AS AttCode, '1' AS Assigned, " +
                "u.EmployeeID AS HouseTag, u.DutyGroup AS SubgroupName FROM users u JOIN userinfo i ON i.UserID = u.UserID " +
                "WHERE i.PayClassID = @payclassid ORDER BY u.UserID", P("@payclassid", payClassID));
        }

        /// <summary>Deletes the attendance records (punches) taken before a date.</summary>
        public static bool AuditData_DeleteBefore(DateTime before)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE checktime < @before", P("@before", before));
        }
    }
}

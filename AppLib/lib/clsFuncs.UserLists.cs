using System.Collections.Generic;
using System.Data;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The terminal privilege levels (0 user to 3 super administrator) with their names.</summary>
        public static List<Combo> List_GetPrivilege()
        {
            List<Combo> list = new List<Combo>();
            for (int i = 0; i <= 3; i++)
                list.Add(new Combo { iValue = i, sDisplay = ReturnStringPrivilegeByIntPrivilege(i) });
            return list;
        }

        /// <summary>Every roster (duty group), by name.</summary>
        public static List<DutyGroup> List_GetAllRoster()
        {
            List<DutyGroup> list = new List<DutyGroup>();
            using (DataTable dt = clsCommon.SQLDataTable("SELECT RosterID, RosterName FROM roster ORDER BY RosterName"))
            {
                foreach (DataRow row in dt.Rows)
                    list.Add(new DutyGroup { RosterID = row["RosterID"].ToString(), RosterName = row["RosterName"].ToString() });
            }
            return list;
        }

        /// <summary>Every pay class, by name.</summary>
        public static List<Combo> List_GetAllPayClass()
        {
            return ListCombo("SELECT ScheduleID, ScheduleName FROM schedule WHERE ScheduleType = 3 ORDER BY ScheduleName", null);
        }

        /// <summary>Every verification type that users can be given, by number.</summary>
        public static List<Combo> List_GetVerifyType()
        {
            return ListCombo("SELECT VerifyID, Name FROM verify ORDER BY VerifyID", null);
        }

        /// <summary>The pay types kept in the HR selection lists.</summary>
        public static List<PayType> List_GetPayType()
        {
            List<PayType> list = new List<PayType>();
            foreach (Combo item in ListSelection("PayType"))
                list.Add(new PayType { Pkey = item.iValue, Name = item.sDisplay });
            return list;
        }

        /// <summary>The marital statuses kept in the HR selection lists.</summary>
        public static List<Combo> List_GetMaritalStatus()
        {
            return ListSelection("MaritalStatus");
        }

        /// <summary>The education levels kept in the HR selection lists.</summary>
        public static List<Combo> List_GetEducation()
        {
            return ListSelection("Education");
        }

        /// <summary>The religions kept in the HR selection lists.</summary>
        public static List<Combo> List_GetReligion()
        {
            return ListSelection("Religion");
        }

        /// <summary>Every leave type, by name.</summary>
        public static List<LeaveType> List_GetAllLeaveType()
        {
            List<LeaveType> list = new List<LeaveType>();
            using (DataTable dt = clsCommon.SQLDataTable("SELECT LeaveTypeID, Name FROM leavetype ORDER BY Name"))
            {
                foreach (DataRow row in dt.Rows)
                    list.Add(new LeaveType { iLeave = clsCommon.ToInt(row["LeaveTypeID"]), sLeave = row["Name"].ToString(), sLeaveTypeName = row["Name"].ToString(), iLeaveTypeCode = clsCommon.ToInt(row["LeaveTypeID"]) });
            }
            return list;
        }

        /// <summary>The name of a marital status code (the code itself when the list has no such entry).</summary>
        public static string ReturnStringMaritalStatus(string sCode)
        {
            return SelectionName(List_GetMaritalStatus(), sCode);
        }

        /// <summary>The name of a religion code (the code itself when the list has no such entry).</summary>
        public static string ReturnStringReligion(string sCode)
        {
            return SelectionName(List_GetReligion(), sCode);
        }

        private static string SelectionName(List<Combo> list, string sCode)
        {
            foreach (Combo item in list)
                if (item.iValue.ToString() == (sCode ?? string.Empty).Trim())
                    return item.sDisplay;
            return sCode ?? string.Empty;
        }

        private static List<Combo> ListSelection(string sSelectionType)
        {
            return ListCombo("SELECT id, Name FROM hrselection WHERE SelectionType = @type ORDER BY Name", new Dictionary<string, object> { { "@type", sSelectionType } });
        }

        private static List<Combo> ListCombo(string sql, IDictionary<string, object> parameters)
        {
            List<Combo> list = new List<Combo>();
            using (DataTable dt = parameters == null ? clsCommon.SQLDataTable(sql) : clsCommon.SQLDataTable(sql, parameters))
            {
                foreach (DataRow row in dt.Rows)
                    list.Add(new Combo { iValue = clsCommon.ToInt(row[0]), sDisplay = row[1].ToString() });
            }
            return list;
        }
    }
}

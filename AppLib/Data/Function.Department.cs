using System.Collections.Generic;
using System.Data;
using AppLib.lib;
using AppLib.model;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>All departments, by name.</summary>
        public static List<Department> List_GetDepartment()
        {
            List<Department> list = new List<Department>();
            using (DataTable dt = clsCommon.SQLDataTable("SELECT DepartmentID, DepartmentName, ParentID FROM department ORDER BY DepartmentName"))
            {
                foreach (DataRow row in dt.Rows)
                    list.Add(new Department { DEPT_NO = clsCommon.ToInt(row["DepartmentID"]), DEPT_Name = row["DepartmentName"].ToString(), ParentID = clsCommon.ToInt(row["ParentID"]) });
            }
            return list;
        }

        /// <summary>True when some department stands under another, so the department tree is needed.</summary>
        public static bool IsDepartmentHaveSubChild()
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM department WHERE ParentID <> 0")) > 0;
        }

        /// <summary>The departments (DepartmentID, DepartmentName, the ID also in the column wReportOptions stores from and in DeptSchedulerDetailID, which wUserSchedulerOptions stores from, and as wExportOptions reads them: Display_ID, Dep_FullName) whose IDs are listed, comma-separated, each maybe in pipes ("|3|,|5|") or quotes (",'3','5", as wExportOptions stores them).</summary>
        public static DataTable GetDepartmentNameByDepartmentId(string departmentIDs)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            List<string> names = new List<string>();
            foreach (string id in (departmentIDs ?? string.Empty).Split(','))
            {
                if (id.Trim().Length == 0) continue;
                names.Add("@id" + names.Count);
                parameters[names[names.Count - 1]] = clsCommon.ToInt(id.Trim().Trim('|', '\''));
            }
            if (names.Count == 0) return new DataTable();
            return clsCommon.SQLDataTable("SELECT DepartmentID, DepartmentName, DepartmentID AS " + clsFuncs.GetMultiLanguageDataColumn() + ", DepartmentID AS Display_ID, DepartmentName AS Dep_FullName, DepartmentID AS DeptSchedulerDetailID FROM department WHERE DepartmentID IN (" + string.Join(",", names) + ") ORDER BY DepartmentName", parameters);
        }

        /// <summary>
        /// All departments with their colours and the department above each, under the names the
        /// department screens read: DepartmentNumber / DepartmentID, Name / DepartmentName,
        /// DesColor, Fk_Department (parent, 0 at the top), GroupDepartmentID (parent, null at the
        /// top) and GroupDeptName (the parent's name); for the user tree Level and Memo0 (the
        /// department), ParentLevel and Memo2 (the parent, null at the top).
        /// </summary>
        public static DataTable RearrangeDepartmentColor_Get()
        {
            return clsCommon.SQLDataTable(
                "SELECT d.DepartmentID AS DepartmentNumber, d.DepartmentID, d.DepartmentName AS Name, d.DepartmentName, d.Color AS DesColor, " +
                "d.ParentID AS Fk_Department, CASE WHEN d.ParentID = 0 THEN NULL ELSE d.ParentID END AS GroupDepartmentID, " +
                "COALESCE(p.DepartmentName, '') AS GroupDeptName, d.DepartmentID AS Level, d.DepartmentID AS Memo0, NULLIF(d.ParentID, 0) AS ParentLevel, NULLIF(d.ParentID, 0) AS Memo2 " +
                "FROM department d LEFT JOIN department p ON p.DepartmentID = d.ParentID ORDER BY d.ParentID, d.DepartmentName");
        }
    }
}

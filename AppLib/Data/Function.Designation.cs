using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        // The name first and as Column2: the report designation box (MultiSelectComboBoxControl) shows the first column and hands Column2
        // on as the pick, which Report_GetMonthlyStaffRoster matches against users.Designation (the name pnlUser stores).
        private const string DesignationColumns =
            "sDsgDesignation, sDsgDesignation AS Column2, nDesignationID, Root, nDesignationID AS ID, nDesignationID AS Root_Id, sDsgDesignation AS Title";

        /// <summary>All designations (a tree: Root is the parent's ID, 0 at the top).</summary>
        public static DataTable GetDesignation()
        {
            return clsCommon.SQLDataTable("SELECT " + DesignationColumns + " FROM designation ORDER BY sDsgDesignation");
        }

        /// <summary>Adds a designation under the top level and returns its ID; 0 when it failed.</summary>
        public static long InsertDesignation(string designation, int systemUserID)
        {
            if (!clsCommon.SQLUpdateCommand("INSERT INTO designation (sDsgDesignation, Root, nCreatedBy) VALUES (@name, 0, @user)",
                P("@name", designation, "@user", systemUserID)))
                return 0;
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT MAX(nDesignationID) FROM designation WHERE sDsgDesignation = @name", P("@name", designation)));
        }

        /// <summary>
        /// The choices of one selection list of the user details, by name: designations, or the
        /// entries kept for that list (nationality, race, ...), optionally of one category.
        /// </summary>
        public static List<string> GetAllSelection(string selectionType, string category = "")
        {
            DataTable dt = string.Equals(selectionType, "Designation", System.StringComparison.OrdinalIgnoreCase)
                ? clsCommon.SQLDataTable("SELECT sDsgDesignation FROM designation ORDER BY sDsgDesignation")
                : clsCommon.SQLDataTable("SELECT Name FROM hrselection WHERE SelectionType = @type AND Category = @category ORDER BY Name",
                    P("@type", selectionType, "@category", category ?? string.Empty));
            List<string> list = new List<string>();
            using (dt)
            {
                foreach (DataRow row in dt.Rows)
                    list.Add(row[0].ToString());
            }
            return list;
        }
    }
}

using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The users that have an e-mail address, for the e-mail recipient pickers: ClientName, DepartmentName, Email, Lastname, Firstname, UserLogin (the user's ID).</summary>
        public static DataTable GetAllUserEmails()
        {
            return clsCommon.SQLDataTable("SELECT u.Name AS ClientName, COALESCE(d.DepartmentName, '') AS DepartmentName, u.Email, u.LastName AS Lastname, u.FirstName AS Firstname, u.UserID AS UserLogin FROM users u " +
                "LEFT JOIN department d ON d.DepartmentID = u.DepartmentID WHERE u.Email <> '' ORDER BY u.Name");
        }

        /// <summary>The name of a custom field's item type (0 to 3) in the chosen language.</summary>
        public static string ItemType_ConvertString(int iItemType)
        {
            return PopulateMultilangual("ItemType_" + iItemType);
        }
    }
}

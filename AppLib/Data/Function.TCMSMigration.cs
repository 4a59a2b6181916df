using System.Data;
using AppLib.lib;
using AppLib.model;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The user groups (the department tree): ID, Name and ParentID.</summary>
        public static DataTable UserGroup_Get()
        {
            return clsCommon.SQLDataTable("SELECT DepartmentID AS ID, DepartmentName AS Name, ParentID FROM department ORDER BY DepartmentID");
        }

        /// <summary>Adds a user that the migration brings over (its details as the new-user screen stores them).</summary>
        public static bool Migration_InsertUser_kw(ObjUser user)
        {
            return clsSQL.User_AddNewUser(user, string.Empty);
        }

        /// <summary>
        /// Stores the details of a user that the migration replaces: IC, name (when given),
        /// designation, address, first name, phone, e-mail, department and pay type; the user
        /// table has no overtime group.
        /// </summary>
        public static bool Migration_UpdateUser_kw(string sIC, string sName, string sDesignation, string sAddress, string sFirstName, string sPhoneNo,
            string sEmail, string sDepartment, string sPayType, string sOTGroup, string sUserID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET IC = @ic, Name = CASE WHEN @name = '' THEN Name ELSE @name END, Designation = @designation, " +
                "Address = @address, FirstName = @firstname, Phone = @phone, Email = @email, DepartmentID = @department, PayType = @paytype WHERE UserID = @user",
                P("@ic", sIC ?? string.Empty, "@name", (sName ?? string.Empty).Trim(), "@designation", sDesignation ?? string.Empty, "@address", sAddress ?? string.Empty,
                  "@firstname", sFirstName ?? string.Empty, "@phone", sPhoneNo ?? string.Empty, "@email", sEmail ?? string.Empty,
                  "@department", clsCommon.ToInt(sDepartment), "@paytype", sPayType ?? string.Empty, "@user", (sUserID ?? string.Empty).Trim()));
        }
    }
}

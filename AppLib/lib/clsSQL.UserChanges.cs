using System.Collections.Generic;
using System.Data;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// Adds a user from the new-user screen: ID, name, employee number, names, department
        /// and the personal details (schema.sql), with the remark. True when added.
        /// </summary>
        public static bool User_AddNewUser(ObjUser user, string remark)
        {
            return clsCommon.SQLUpdateCommand(
                "INSERT INTO users (UserID, Name, EmployeeID, FirstName, LastName, DepartmentID, IC, Designation, Address, Gender, Phone, Email, PayRate, PayType, " +
                "Nationality, MaritalStatus, Religion, Race, EmergencyName, EmergencyContact, EmergencyRelation, Remark) VALUES (@userid, @name, @employeeid, @firstname, " +
                "@lastname, @department, @ic, @designation, @address, @gender, @phone, @email, @payrate, @paytype, @nationality, @marital, @religion, @race, " +
                "@emergencyname, @emergencycontact, @emergencyrelation, @remark)",
                new Dictionary<string, object>
                {
                    { "@userid", user.sUserID }, { "@name", user.sUsername ?? string.Empty }, { "@employeeid", user.sEmployeeNo ?? string.Empty },
                    { "@firstname", user.sFirstName ?? string.Empty }, { "@lastname", user.sLastName ?? string.Empty },
                    { "@department", string.IsNullOrEmpty(user.sDepartment) ? user.iDepartment : user.sDepartment.ToInt() },
                    { "@ic", user.sIC ?? string.Empty }, { "@designation", user.sDesignation ?? string.Empty }, { "@address", user.sAddress ?? string.Empty },
                    { "@gender", user.sGender ?? string.Empty }, { "@phone", user.sPhoneNo ?? string.Empty }, { "@email", user.sEmail ?? string.Empty },
                    { "@payrate", user.sPayRate ?? string.Empty }, { "@paytype", user.sPayType ?? string.Empty }, { "@nationality", user.sNationality ?? string.Empty },
                    { "@marital", user.iMaritalStatus }, { "@religion", user.iReligion }, { "@race", user.sRace ?? string.Empty },
                    { "@emergencyname", user.sEmergencyName ?? string.Empty }, { "@emergencycontact", user.sEmergencyContact ?? string.Empty },
                    { "@emergencyrelation", user.sEmergencyRelation ?? string.Empty }, { "@remark", remark ?? string.Empty }
                });
        }
            /// <summary>The users of a comma-separated list of user IDs or card numbers: UserID, CardNumber, FullName (for the leave import).</summary>
        public static DataTable User_GetUserInfo_ImportLeave(string userList)
        {
            Dictionary<string, object> p = P();
            string list = InList(userList, p, "u");
            return clsCommon.SQLDataTable("SELECT UserID, CardNo AS CardNumber, Name AS FullName FROM users WHERE UserID IN (" + list + ") OR CardNo IN (" + list + ") ORDER BY UserID", p);
        }

        /// <summary>
        /// The users that the signed-in system user may send to devices (all for an administrator,
        /// else those of the role's departments): No (from 1), UserID, Name, LastName,
        /// Department and dtUpdate (when the user's details last changed).
        /// </summary>
        public static DataTable User_GetUploadList(string systemUserID, bool isAdmin)
        {
            DataTable all = clsCommon.SQLDataTable("SELECT u.UserID, u.Name, u.LastName, u.DepartmentID, d.DepartmentName AS Department, i.LastUpdate AS dtUpdate FROM users u " +
                "LEFT JOIN department d ON d.DepartmentID = u.DepartmentID LEFT JOIN userinfo i ON i.UserID = u.UserID ORDER BY u.UserID");
            DataTable dt = all.Clone();
            dt.Columns["dtUpdate"].MaxLength = -1;
            dt.Columns["dtUpdate"].DataType = typeof(object);
            dt.Columns.Add("No", typeof(int)).SetOrdinal(0);
            foreach (DataRow row in all.Rows)
            {
                if (!isAdmin && !Department_CheckUserRight(row["DepartmentID"].ToInt(), IngressLib.SystemSettings.UserRoleDepartment)) continue;
                DataRow r = dt.NewRow();
                foreach (DataColumn c in all.Columns) r[c.ColumnName] = row[c];
                r["dtUpdate"] = clsCommon.ToDateTime(row["dtUpdate"]) == System.DateTime.MinValue ? (object)System.DBNull.Value : clsCommon.ToDateTime(row["dtUpdate"]);
                r["No"] = dt.Rows.Count + 1;
                dt.Rows.Add(r);
            }
            return dt;
        }

        /// <summary>Clears one column of a user (sets it to NULL).</summary>
        public static bool User_UpdateSingleRecord_ToNull(string userID, string column)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET " + Col(column) + " = NULL WHERE UserID = @userid", P("@userid", userID));
        }

        /// <summary>
        /// Makes an employee's photo (a carousel entry) their face too: a "Face" entry of the same
        /// owner with the photo's file; with <paramref name="replace"/> the owner's faces before it
        /// are removed first.
        /// </summary>
        public static bool User_ConvertPhoto(string photoID, string filePath, bool replace)
        {
            Dictionary<string, object> p = P("@id", photoID.ToInt(), "@path", filePath);
            if (replace)
                clsCommon.SQLUpdateCommand("DELETE FROM EmployeeCarousel WHERE carouselType = 'Face' AND ownertype = 'Employee' AND ownerID = " +
                    "(SELECT ownerID FROM (SELECT ownerID FROM EmployeeCarousel WHERE ID = @id) photo)", p);
            return clsCommon.SQLUpdateCommand("INSERT INTO EmployeeCarousel (ownerID, ownertype, carouselType, filePath) " +
                "SELECT ownerID, ownertype, 'Face', @path FROM EmployeeCarousel WHERE ID = @id", p);
        }
    }
}

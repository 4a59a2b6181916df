using System.Collections.Generic;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// Adds a user from the new-user screen: ID, name, employee number, names, department
        /// and the personal details (schema.clsSQL2.sql), with the remark. True when added.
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
    }
}

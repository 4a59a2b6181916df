using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        // The details of an employee's profile (education, certifications, skills, languages,
        // job experience, family), a row each with its own number (auto_no); tables in
        // schema.sql.

        /// <summary>The user's education, earliest first.</summary>
        public static DataTable User_GetEducationDisplay(string userID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM usereducation WHERE userid = @userid ORDER BY durationstart, auto_no", P("@userid", userID));
        }

        /// <summary>The user's certifications.</summary>
        public static DataTable User_GetCertifications(string userID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM usercertification WHERE userid = @userid ORDER BY year, auto_no", P("@userid", userID));
        }

        /// <summary>The user's skills.</summary>
        public static DataTable User_GetSkills(string userID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM userskill WHERE userid = @userid ORDER BY auto_no", P("@userid", userID));
        }

        /// <summary>The languages the user speaks and writes.</summary>
        public static DataTable User_GetLanguages(string userID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM userlanguage WHERE userid = @userid ORDER BY auto_no", P("@userid", userID));
        }

        /// <summary>The user's job experience, earliest first.</summary>
        public static DataTable User_GetJobExperience(string userID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM userjob WHERE userid = @userid ORDER BY joineddate, auto_no", P("@userid", userID));
        }

        /// <summary>The user's family members.</summary>
        public static DataTable User_GetFamilyDetails(string userID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM userfamily WHERE userid = @userid ORDER BY auto_no", P("@userid", userID));
        }
    }
}

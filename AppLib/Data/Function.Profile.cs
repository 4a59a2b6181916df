/*
 * Saves one row of an employee's profile per call. Each public Update method turns its object's
 * fields into column name and value pairs, then passes them to SaveProfileRow with the row's
 * auto_no, its delete flag and the user ID. SaveProfileRow builds a parameterised DELETE, INSERT
 * or UPDATE from those pairs.
 */
using AppLib.lib;
using AppLib.model;

namespace AppLib.Data
{
    public static partial class Function
    {
        // The rows of an employee's profile (winProfileDetails): a row marked for deletion is
        // deleted, a new row (auto_no 0) is added, any other row is updated. False when the
        // database refuses. Tables in schema.sql.

        public static bool UpdateEducation(ObjEducation o)
        {
            return SaveProfileRow("usereducation", o.Auto_no, o.isDelete, o.UserId,
                "durationstart", o.DurationStart, "durationend", o.DurationEnd, "qualification", o.Qualification,
                "fieldofstudy", o.FieldofStudy, "institution", o.Institution ?? "", "location", o.Location ?? "",
                "grade", o.Grade.ToString());
        }

        public static bool UpdateCert(ObjCert o)
        {
            return SaveProfileRow("usercertification", o.Auto_no, o.isDelete, o.UserId,
                "certifications", o.Certifications ?? "", "year", o.Year);
        }

        public static bool UpdateSkill(ObjSkill o)
        {
            return SaveProfileRow("userskill", o.Auto_no, o.isDelete, o.UserId,
                "skill", o.Skill ?? "", "proficiency", o.Proficiency, "yearsofexperience", o.YearsofExperience);
        }

        public static bool UpdateLanguage(ObjLanguage o)
        {
            return SaveProfileRow("userlanguage", o.Auto_no, o.isDelete, o.UserId,
                "language", o.Language, "spoken", o.Spoken, "written", o.Written);
        }

        public static bool UpdateJob(ObjJob o)
        {
            return SaveProfileRow("userjob", o.Auto_no, o.isDelete, o.UserId,
                "joineddate", o.JoinedDate, "leavedate", o.LeaveDate, "specialization", o.Specialization,
                "industry", o.Industry, "companyname", o.CompanyName ?? "", "role", o.Role ?? "",
                "positionlevel", o.PositionLevel ?? "", "monthlysalary", o.MonthlySalary.ToString(),
                "reasonleaving", o.ReasonLeaving ?? "", "briefjobfunction", o.BriefJobFunction ?? "");
        }

        public static bool UpdateFamily(ObjFamily o)
        {
            return SaveProfileRow("userfamily", o.Auto_no, o.isDelete, o.UserId,
                "name", o.Name ?? "", "occupation", o.Occupation ?? "", "contactno", o.ContactNo ?? "",
                "relation", o.Relation ?? "");
        }

        /// <summary>Deletes, adds or updates one profile row; columns and values come in pairs.</summary>
        private static bool SaveProfileRow(string table, int autoNo, bool isDelete, string userID, params object[] columnValues)
        {
            // A row marked for deletion whose auto_no is 0 was never stored, so this returns true
            // without touching the database.
            if (isDelete)
                return autoNo == 0 || clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE auto_no = @auto_no", P("@auto_no", autoNo));
            var parameters = P("@userid", userID ?? "", "@auto_no", autoNo);
            // Integer division pairs the arguments, so an odd trailing value is dropped; for
            // example, 7 arguments give 3 columns.
            var columns = new string[columnValues.Length / 2];
            for (int i = 0; i < columns.Length; i++)
            {
                // Each even argument must be a string column name, or the cast throws; each
                // parameter takes its column's name, so "grade" becomes @grade.
                columns[i] = (string)columnValues[2 * i];
                parameters["@" + columns[i]] = columnValues[2 * i + 1];
            }
            // For UpdateCert this builds "INSERT INTO usercertification (userid, certifications,
            // year) VALUES (@userid, @certifications, @year)"; auto_no is not listed among the
            // inserted columns.
            if (autoNo == 0)
                return clsCommon.SQLUpdateCommand("INSERT INTO " + table + " (userid, " + string.Join(", ", columns) + ") VALUES (@userid, @" + string.Join(", @", columns) + ")", parameters);
            var sets = new string[columns.Length];
            for (int i = 0; i < columns.Length; i++) sets[i] = columns[i] + " = @" + columns[i];
            // Only auto_no picks the row, and userid is not in the SET list, so an update never
            // moves a row to another user.
            return clsCommon.SQLUpdateCommand("UPDATE " + table + " SET " + string.Join(", ", sets) + " WHERE auto_no = @auto_no", parameters);
        }
    }
}

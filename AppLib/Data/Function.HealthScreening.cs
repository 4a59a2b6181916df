using System;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The users to screen: UserId, Name, Department (name) and Visitor ("No").</summary>
        public static DataTable HealthScreening_User()
        {
            return clsCommon.SQLDataTable(
                "SELECT u.UserID AS UserId, u.Name, COALESCE(d.DepartmentName, '') AS Department, 'No' AS Visitor " +
                "FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID ORDER BY u.UserID");
        }

        /// <summary>
        /// The health screening records of one day, in the order winTemperature's Add fills by
        /// position (Id, LogPersonId, UserId, Date, Time, Temperature, Mask, Photo: 1 when one is
        /// stored, Remark, Door, Visitor), then Operation: empty on these, "I" on rows added to the
        /// table (or a copy) later. <paramref name="isNepaliCalendar"/>: the screen works in the
        /// Nepali calendar; the day is given as a Gregorian date either way.
        /// </summary>
        public static DataTable HealthScreening_Get(DateTime date, bool isNepaliCalendar)
        {
            DataTable dt = clsCommon.SQLDataTable(
                "SELECT Id, UserId AS LogPersonId, UserId, LogDate AS Date, Time, Temperature, Mask, COALESCE(Photo, '') <> '' AS Photo, Remark, Door, Visitor " +
                "FROM healthscreening WHERE LogDate = @date ORDER BY UserId, Time", P("@date", date.Date));
            dt.Columns.Add("Operation").DefaultValue = "I";
            return dt;
        }

        /// <summary>
        /// Stores a screening: with an <paramref name="id"/> the temperature, mask and remark of
        /// that record change; without one a record of the user at that date and time is added.
        /// </summary>
        public static bool HealthScreening_SaveRow(string id, string userID, string time, string date, string temperature, string mask, string remark)
        {
            if (!string.IsNullOrEmpty(id))
                return clsCommon.SQLUpdateCommand("UPDATE healthscreening SET Temperature = @temp, Mask = @mask, Remark = @remark WHERE Id = @id",
                    P("@temp", temperature, "@mask", mask, "@remark", remark, "@id", clsCommon.ToInt(id)));
            return clsCommon.SQLUpdateCommand(
                "INSERT INTO healthscreening (UserId, LogDate, Time, Temperature, Mask, Remark) VALUES (@user, @date, @time, @temp, @mask, @remark)",
                P("@user", userID, "@date", clsCommon.ToDateTime(date).Date, "@time", time, "@temp", temperature, "@mask", mask, "@remark", remark));
        }

        /// <summary>Removes a screening record.</summary>
        public static bool HealthScreening_DeleteRow(string id)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM healthscreening WHERE Id = @id", P("@id", clsCommon.ToInt(id)));
        }

        /// <summary>Sets the remark of a screening record.</summary>
        public static bool HealthScreening_UpdateRemark(string id, string remark)
        {
            return clsCommon.SQLUpdateCommand("UPDATE healthscreening SET Remark = @remark WHERE Id = @id", P("@remark", remark, "@id", clsCommon.ToInt(id)));
        }

        /// <summary>The photo (Base64) taken with a screening, and its remark; empty when there is none.</summary>
        public static string HealthScreening_GetPhoto(string id, ref string remark)
        {
            using (DataTable dt = clsCommon.SQLDataTable("SELECT Photo, Remark FROM healthscreening WHERE Id = @id", P("@id", clsCommon.ToInt(id))))
            {
                if (dt.Rows.Count == 0) return string.Empty;
                remark = dt.Rows[0]["Remark"].ToString();
                return dt.Rows[0]["Photo"].ToString();
            }
        }
    }
}

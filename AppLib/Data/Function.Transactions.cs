using System;
using System.Collections.Generic;
using System.Data;
using AppLib.Data.api;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The check types that the attendance record list shows (the codes of the check type
        /// filter: check in, check out, overtime in and out, card, fingerprint).
        /// </summary>
        public static List<AppLib.model.VerifyTypeCollection> List_GetCheckType()
        {
            List<AppLib.model.VerifyTypeCollection> list = new List<AppLib.model.VerifyTypeCollection>();
            string[] names = { "Checking", "CheckOut", "OverTimeIn", "OverTimeOut" };
            for (int i = 0; i < names.Length; i++)
                list.Add(new AppLib.model.VerifyTypeCollection { iVerify = i + 2, sVerify = clsFuncs.PopulateMultilangual(names[i]) });
            list.Add(new AppLib.model.VerifyTypeCollection { iVerify = 100, sVerify = clsFuncs.PopulateMultilangual("Card") });
            list.Add(new AppLib.model.VerifyTypeCollection { iVerify = 101, sVerify = clsFuncs.PopulateMultilangual("Fingerprint") });
            return list;
        }

        /// <summary>The attendance photos of a user on one day (USERID, id, checktime).</summary>
        public static DataTable AttendancePhoto(DateTime date, string userID)
        {
            return clsCommon.SQLDataTable("SELECT userid AS USERID, id, checktime FROM attnphoto WHERE userid = @user AND checktime >= @from AND checktime < @to ORDER BY checktime",
                P("@user", userID, "@from", date.Date, "@to", date.Date.AddDays(1)));
        }

        /// <summary>The punches that the face terminals' web server holds for a terminal over a period.</summary>
        public static DataTable HepTransaction(string serialNo, DateTime start, DateTime end)
        {
            return ADMSapi.GetTransaction(serialNo, start, end);
        }

        /// <summary>The punch photos that the face terminals' web server holds for a terminal over a period.</summary>
        public static DataTable HepTransactionPhoto(string serialNo, DateTime start, DateTime end)
        {
            return ADMSapi.GetTransactionPhoto(serialNo, start, end);
        }

        /// <summary>
        /// The attendance punches that the ADMS server keeps for a device (its storage name or
        /// serial number) from a time on (all when empty); count is set to the punches with no user.
        /// </summary>
        public static DataTable GetAllAttTransaction(string serialNo, string startTime, ref int count)
        {
            DataTable dt = ToDataTable(System.Threading.Tasks.Task.Run(() => ADMSapi.GetAttTransactionBySn(serialNo, startTime ?? string.Empty, string.Empty)).Result);
            count = dt.Select("pin IS NULL OR pin = ''").Length;
            return dt;
        }

        /// <summary>The access events that the ADMS server keeps for a device from a time on (all when empty); count is set to the events with no user.</summary>
        public static DataTable GetAllAccTransaction(string serialNo, string startTime, ref int count)
        {
            DateTime from = clsCommon.ToDateTime(startTime);
            List<AdmsAccTransaction> events = System.Threading.Tasks.Task.Run(() => ADMSapi.GetAccTransactionByDeviceSN(serialNo)).Result;
            DataTable dt = ToDataTable(events.FindAll(e => string.IsNullOrEmpty(startTime) || clsCommon.ToDateTime(e.checkTime) > from));
            count = dt.Select("pin IS NULL OR pin = ''").Length;
            return dt;
        }

        /// <summary>
        /// Whether a screen option (its key, with the condition text that describes it) is set to
        /// the expected value in the system settings; the default when it isn't set.
        /// </summary>
        public static bool CheckCommandScript(string key, string condition, string expected, bool defaultValue)
        {
            string value = SystemSettings_Get(key);
            return string.IsNullOrEmpty(value) ? defaultValue : value == expected;
        }

        /// <summary>
        /// The style settings that a remark (by its text, any case) keeps with its rates
        /// (RateName, RateValue: Color, Sequence, PreceedBy1, PreceedBy2, Abbr).
        /// </summary>
        public static DataTable Remark_GetStyle(string remark)
        {
            return clsCommon.SQLDataTable("SELECT r.RateName, r.RateValue FROM remarkrate r JOIN remark m ON m.RemarkID = r.RemarkID " +
                "WHERE UPPER(TRIM(m.Remark)) = @remark AND r.RateName IN ('Color', 'Sequence', 'PreceedBy1', 'PreceedBy2', 'Abbr')",
                P("@remark", (remark ?? string.Empty).Trim().ToUpperInvariant()));
        }
    }
}

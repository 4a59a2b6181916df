/*
 * Loads one system user's duty calendar report options from the text saved under DutyCalendar,
 * split on ';' and read by index. Defaults come first: today from 00:00 to 23:59 on a 24-hour
 * clock, with all rosters. Fewer than seven fields leaves every default.
 */
using System;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The duty calendar report options a system user saved ("date option;start;end;rosters;
    /// order;direction;show ID", rosters "0" for all or "[id],,[id]"); defaults when none are saved.
    /// </summary>
    public class DutyCalendarReport
    {
        public int CboDateSelectedIndex { get; set; }
        public string DateStart { get; set; }
        public string DateEnd { get; set; }
        public bool bAllDuty { get; set; }
        public DataTable dtDuty { get; set; }
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }
        public bool ChkUser { get; set; }

        public DutyCalendarReport(int systemUserID)
        {
            DateStart = DateTime.Today.ToString("yyyy/MM/dd HH:mm");
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("yyyy/MM/dd HH:mm");
            bAllDuty = true;
            // Rows added below fill only the first two columns of this table.
            dtDuty = ReportSettingFields.NewPickedSelection("layer_code", "roster", "DutyRosterID", "DutyRosterID1", "RosterID");

            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "DutyCalendar").Split(';');
            // Empty saved text splits into a single field, so this check also covers nothing
            // saved. Fields after the seventh are ignored.
            if (f.Length < 7) return;
            CboDateSelectedIndex = clsCommon.ToInt(f[0]);
            // Both dates are taken as saved, without parsing or checking.
            DateStart = f[1];
            DateEnd = f[2];
            // Any value other than exactly "0" is read as a roster list; an empty field therefore
            // gives no rows and not all rosters.
            bAllDuty = f[3] == "0";
            if (!bAllDuty)
            {
                foreach (string id in f[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // For example, "[12],,[15]" splits on ',' into "[12]" and "[15]" with the
                    // empty entry dropped. Trimming gives 12 and 15, each added with the ID in
                    // both of the first two columns.
                    string rosterID = id.Trim().Trim('[', ']');
                    dtDuty.Rows.Add(rosterID, rosterID);
                }
            }
            CboOrderBy = clsCommon.ToInt(f[4]);
            CboDirection = clsCommon.ToInt(f[5]);
            // Only the text "1" turns this on; anything else leaves it off.
            ChkUser = f[6] == "1";
        }
    }
}

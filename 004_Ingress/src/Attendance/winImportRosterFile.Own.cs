using System;
using System.Data;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress.Attendance
{
    // What the roster panels read of the import window and hand it, that its first-commit file lacks.
    public partial class winImportRosterFile
    {
        /// <summary>True once an import has run to its end.</summary>
        public bool isImportSuccess;
        /// <summary>The rows of the file that the last import read.</summary>
        public DataTable dTableCurrent { get { return dtGlobal; } }

        /// <summary>
        /// Opened from a roster panel: the same file import, and once it has run, each imported
        /// schedule of the panel's year is shown in the panel's grid (a month a row) under its
        /// day: SCH&lt;day&gt; on the shift roster, Schedule&lt;day&gt; on the roster.
        /// </summary>
        public winImportRosterFile(DevExpress.Xpf.Grid.GridControl gridRoster, int iYear, DataTable dTableRoster, bool isShift) : this()
        {
            Closed += delegate
            {
                System.Globalization.Calendar calendar = SystemSettings.CurrentCalendar;
                foreach (DataRow row in isImportSuccess ? dtGlobal.Select("isValid = '0' AND sche_id <> ''") : new DataRow[0])
                {
                    DateTime date = clsCommon.ToDateTime(row["date"].ToString());
                    if (calendar.GetYear(date) == iYear) gridRoster.SetCellValue(calendar.GetMonth(date) - 1, (isShift ? "SCH" : "Schedule") + calendar.GetDayOfMonth(date), row["sche_id"]);
                }
            };
        }
    }
}

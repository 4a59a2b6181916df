using System;
using System.Data;

namespace Ingress.Attendance
{
    /// <summary>
    /// The fields of pnlHolidayList's lost pieces, as its pieces use them.
    /// </summary>
    public partial class pnlHolidayList
    {
        private DateTime Qy9HNdY1fJ1;
        private DataTable HQoHNy0q9iB;
        private bool cuBHpYwmNjp, ypfHpVhthBj, rI3HpUWG7Qu, GULHpbLb5Fv, IVrHpRgw98U, tkZHpQ1yNwn, JcfHpJ36mQP, quPHpN7eUkU;
        private string wmOHpfQmI8W = string.Empty, vWhHpc1Gdw8 = string.Empty;
        private double qGvHppI0TDs;
        private int intDay;

        // The holidays of the list; with isSelectedOnly, only the ticked ones (isEdit).
        private int CountTotalHolidayInList(bool isSelectedOnly)
        {
            DataTable dt = gridControl1.ItemsSource as DataTable;
            if (dt == null) return 0;
            if (!isSelectedOnly || !dt.Columns.Contains("isEdit")) return dt.Rows.Count;
            int count = 0;
            foreach (DataRow row in dt.Rows) if (row["isEdit"] is bool && (bool)row["isEdit"]) count++;
            return count;
        }

        // The number of holidays a list may hold: 50 for IngressusProV2, 24 for the other types.
        private static int HolidayLimit()
        {
            return AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.IngressusProV2 ? 50 : 24;
        }

        // Whether one more holiday fits the list.
        private bool CheckTotalHoliday()
        {
            return CountTotalHolidayInList(false) < HolidayLimit();
        }

        private bool CheckTotalHolidayInImport()
        {
            return CheckTotalHoliday();
        }

        private bool CheckTotalHolidayInImportFromFile()
        {
            return CheckTotalHoliday();
        }

        // An imported holiday joins the list as a new row (saved with the list).
        private void SetDataRow(string name, int monthStart, int dayStart, int monthEnd, int dayEnd, int color, int country)
        {
            DataRow row = dtHoliday.NewRow();
            row["Description"] = name;
            row["startMonth"] = monthStart;
            row["startDay"] = dayStart;
            row["endMonth"] = monthEnd;
            row["endDay"] = dayEnd;
            row["HolidayLocale"] = country.ToString();
            row["isEdit"] = false;
            dtHoliday.Rows.Add(row);
        }

        // A holiday read from a file joins the list when the shown year lies in its years.
        private void SaveImportRow(string name, int yearFrom, int yearTo, int monthStart, int dayStart, int monthEnd, int dayEnd)
        {
            int year = getDate(false);
            if (year < yearFrom || (yearTo != 0 && year > yearTo)) return;
            SetDataRow(name, monthStart, dayStart, monthEnd, dayEnd, 0, 0);
        }

        // The year the calendar shows: the chosen one, else this year.
        private int getDate(bool isNext)
        {
            if (currentYear == 0) currentYear = DateTime.Now.Year;
            return currentYear;
        }
    }
}

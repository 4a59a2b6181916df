/*
 * Turns the text values of an imported row into what the database and other calls expect.
 * Localized option labels become numeric or flag codes, names become ids from a lookup DataTable,
 * and a date string is put in the form for the configured calendar and date format.
 * CreateDepartment reads columns of a DataRow and passes them to clsSQL.Department_Create, picking
 * its arguments from the module name and the main window's Tag. ToDataBase uses GetYearMonthDay to
 * split a date string and SetYearMonthDay to put it back together. Both read
 * SystemSettings.DateFormat, and the separator found by the first is handed to the second.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;

using DevExpress.Xpf.Core;

using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

using MessageBox = AppLib.MessageBox;

namespace Ingress.User
{
    public partial class winAddRead : DXWindow
    {
        /// <summary>
        /// Returns the nonzero code from Department_Create after logging it against the row's
        /// _recCode. Returns 0 when that call returns 0, or when anything in the try throws; in
        /// that case the exception text goes to the error log.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int CreateDepartment(DataRow item)
        {
            int iResult = 0;

            try
            {
                // In the Visitor module, the first element of the main window's Tag decides the
                // arguments. Any value other than "__Ingress__" is passed trimmed, with the
                // current device and _plusData joined by " -> " as the third argument.
                // "__Ingress__" passes _departmentID, the same as the access control branch.
                if (SystemSettings.ModuleName == "Visitor")
                {
                    //using visitor
                    if (((object[])MainWindow.mainWindow.Tag)[0].ToString() != "__Ingress__")
                        iResult = clsSQL.Department_Create(item["_cardNo"].ToString(), ((object[])MainWindow.mainWindow.Tag)[0].ToString().Trim(), MainWindow.mainWindow.GetCurrentDevice() + " -> " + item["_plusData"]?.ToString());
                    else
                        iResult = clsSQL.Department_Create(item["_cardNo"].ToString(), "__Ingress__", item["_departmentID"].ToString());
                }
                else
                {//access control
                    iResult = clsSQL.Department_Create(item["_cardNo"].ToString(), "__Ingress__", item["_departmentID"].ToString());
                }

                if (iResult != 0)//be altar dade ast
                {
                    string key = item["_recCode"].ToString();
                    // For a result of 5 and card 123 the logged text is "5 -> 123 -> Altar Data".
                    string params1 = iResult.ToString() + " -> " + item["_cardNo"].ToString() + " -> Altar Data";
                    clsFuncs.WriteClientUserLog("CreateDepartment()-SetVerify", params1, "LOG_TYPE", "LOG_SOURCE", "", key);

                    return iResult;
                }
                return 0;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "CreateDepartment()", "", ex.ToString());
                return 0;
            }
        }
        /// <summary>
        /// Maps a localized visit type label to "0", "1" or "2"; any other text gives an empty
        /// string rather than a number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetType(string spy)
        {
            if (spy == clsFuncs.PopulateMultilangual("Normal"))
                return "0";
            else if (spy == clsFuncs.PopulateMultilangual("Official"))
                return "1";
            else if (spy == clsFuncs.PopulateMultilangual("Task"))
                return "2";
            else
                return string.Empty;
        }
        /// <summary>
        /// Text matching neither label falls through to 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetPeriod(string spt)
        {
            if (spt == clsFuncs.PopulateMultilangual("Daily"))
                return 1;
            else if (spt == clsFuncs.PopulateMultilangual("Monthly"))
                return 2;
            else
                return 0;
        }
        /// <summary>
        /// Labels map to 1, 2 and 3 in the order checked; unmatched text gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetLockOption(string spl)
        {
            if (spl == clsFuncs.PopulateMultilangual("Unlocked"))
                return 1;
            else if (spl == clsFuncs.PopulateMultilangual("Locked"))
                return 2;
            else if (spl == clsFuncs.PopulateMultilangual("Double Unlock"))
                return 3;
            else
                return 0;
        }
        /// <summary>
        /// An empty name gives 0 without touching the table, and so does a name with no matching
        /// row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetDepartmentID(string sv, DataTable dt)
        {
            if (sv == string.Empty)
                return 0;
            else
            {
                // Single quotes are doubled so a name such as O'Neil stays inside the filter
                // literal. The % on both sides make this a contains match, so "Sales" matches a
                // _name of "Pre-Sales". The first row Select returns supplies the id.
                DataRow[] drFilter = dt.Select("[_name] LIKE '%" + sv.Replace("'", "''") + "%'");
                if (drFilter.Length > 0)
                    return clsCommon.ToInt(drFilter[0]["_id"].ToString());
                else
                    return 0;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetZoneID(string sv, DataTable dt)
        {
            if (sv == string.Empty)
                return 0;
            else
            {
                // No wildcards are added here, so the name must equal the whole _name value,
                // unlike the department lookup.
                DataRow[] drFilter = dt.Select("[_name] LIKE '" + sv.Replace("'", "''") + "'");
                if (drFilter.Length > 0)
                    return clsCommon.ToInt(drFilter[0]["_id"].ToString());
                else
                    return 0;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetLevelID(string sv, DataTable dt)
        {
            if (sv == string.Empty)
                return 0;
            else
            {
                // Only a trailing % is added, so this is a prefix match: "Lev" finds "Level 2",
                // but "2" does not.
                DataRow[] drFilter = dt.Select("[_name] LIKE '" + sv.Replace("'", "''") + "%'");
                if (drFilter.Length > 0)
                    return clsCommon.ToInt(drFilter[0]["_id"].ToString());
                else
                    return 0;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetEventTypeID(string sv, DataTable dt)
        {
            // Unlike the other lookups, an empty value gives 1, while a name with no matching row
            // still gives 0.
            if (sv == string.Empty)
                return 1;
            else
            {
                DataRow[] drFilter = dt.Select("[_name] LIKE '%" + sv.Replace("'", "''") + "%'");
                if (drFilter.Length > 0)
                    return clsCommon.ToInt(drFilter[0]["_id"].ToString());
                else
                    return 0;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetZoneDirection(string sv, DataTable dt)
        {
            if (sv == string.Empty)
                return 0;
            else
            {
                // Contains match, with the same quote doubling and first-row rule as
                // GetDepartmentID.
                DataRow[] drFilter = dt.Select("[_name] LIKE '%" + sv.Replace("'", "''") + "%'");
                if (drFilter.Length > 0)
                    return clsCommon.ToInt(drFilter[0]["_id"].ToString());
                else
                    return 0;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetRelayOption(string sbr)
        {
            // Text that is neither label gives true, the same as Enable.
            if (sbr == clsFuncs.PopulateMultilangual("Enable"))
                return true;
            else if (sbr == clsFuncs.PopulateMultilangual("Disable"))
                return false;
            else
                return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetGuardTourNotification(string sgt)
        {
            // Labels map to 1 through 5 in the order checked; anything else gives 0.
            if (sgt == clsFuncs.PopulateMultilangual("No"))
                return 1;
            else if (sgt == clsFuncs.PopulateMultilangual("Alarm"))
                return 2;
            else if (sgt == clsFuncs.PopulateMultilangual("Email"))
                return 3;
            else if (sgt == clsFuncs.PopulateMultilangual("Both"))
                return 4;
            else if (sgt == clsFuncs.PopulateMultilangual("Sms"))
                return 5;
            else
                return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetBanOption(string sbo)
        {
            // Each label is compared in turn and the first equal one decides its code, from 1 to
            // 10; unmatched text gives 0.
            if (sbo == clsFuncs.PopulateMultilangual("Visit"))
                return 1;
            else if (sbo == clsFuncs.PopulateMultilangual("Country"))
                return 2;
            else if (sbo == clsFuncs.PopulateMultilangual("Broker"))
                return 3;
            else if (sbo == clsFuncs.PopulateMultilangual("Company"))
                return 4;
            else if (sbo == clsFuncs.PopulateMultilangual("Place to enter"))
                return 5;
            else if (sbo == clsFuncs.PopulateMultilangual("Person to see"))
                return 6;
            else if (sbo == clsFuncs.PopulateMultilangual("Purpose of visit"))
                return 7;
            else if (sbo == clsFuncs.PopulateMultilangual("Reason the entry / exit"))
                return 8;
            else if (sbo == clsFuncs.PopulateMultilangual("Visitor"))
                return 9;
            else if (sbo == clsFuncs.PopulateMultilangual("Other"))
                return 10;
            else
                return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetTypeWorkAreas(string stw)
        {
            // Codes 1 to 9 follow the order of the checks, some of which pass non-English label
            // text to PopulateMultilangual; unmatched text gives 0.
            if (stw == clsFuncs.PopulateMultilangual("Floor"))
                return 1;
            else if (stw == clsFuncs.PopulateMultilangual("Ward"))
                return 2;
            else if (stw == clsFuncs.PopulateMultilangual("Department"))
                return 3;
            else if (stw == clsFuncs.PopulateMultilangual("Meeting Room"))
                return 4;
            else if (stw == clsFuncs.PopulateMultilangual("Salon"))
                return 5;
            else if (stw == clsFuncs.PopulateMultilangual("المكاتب"))
                return 6;
            else if (stw == clsFuncs.PopulateMultilangual("منطقة الممرضة"))
                return 7;
            else if (stw == clsFuncs.PopulateMultilangual("Warehouse"))
                return 8;
            else if (stw == clsFuncs.PopulateMultilangual("Other"))
                return 9;
            else
                return 0;
        }
        /// <summary>
        /// Returns the date as text in the configured format, or an empty string when parsing or
        /// building the date throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ToDataBase(string spd)
        {
            DateTime dtNull = new DateTime(1900, 1, 1);
            int year = 0;
            int month = 0;
            int day = 0;
            char chrDateSeparator0 = '/';

            try
            {
                switch (SystemSettings.Calendar)
                {
                    // Gregorian input is parsed with clsCommon.ToDateTime. A result other than
                    // dtNull is formatted with the application's date format; otherwise ToDateOnly
                    // is tried on the same text.
                    case CalendarType.Gregorian:
                        DateTime dt1 = clsCommon.ToDateTime(spd);
                        if (dtNull != dt1)
                            return dt1.ToString(clsFuncs.GetToStringDateFormat());
                        dt1 = ToDateOnly(spd);
                        return (DateTime.Now != dt1) ? dt1.ToString(clsFuncs.GetToStringDateFormat()) : string.Empty;

                    // Persian input is split into numbers and rebuilt through DateTime with
                    // SystemSettings.CurrentCalendar. An impossible day or month therefore throws,
                    // and the catch returns an empty string. A valid date is written back with
                    // SetYearMonthDay, using the input's own separator.
                    case CalendarType.Persian:
                        GetYearMonthDay(spd, ref year, ref month, ref day, ref chrDateSeparator0);
                        DateTime dt2 = new DateTime(year, month, day, SystemSettings.CurrentCalendar);
                        if (dtNull != dt2)
                            return SetYearMonthDay(year, month, day, chrDateSeparator0);
                        dt2 = ToDateOnly(spd);
                        return (DateTime.Now != dt2) ? SetYearMonthDay(year, month, day, chrDateSeparator0) : string.Empty;

                    // Hijri follows the same steps as Persian, relying on
                    // SystemSettings.CurrentCalendar to interpret the numbers.
                    case CalendarType.Hijri:
                        GetYearMonthDay(spd, ref year, ref month, ref day, ref chrDateSeparator0);
                        DateTime dt3 = new DateTime(year, month, day, SystemSettings.CurrentCalendar);
                        if (dtNull != dt3)
                            return SetYearMonthDay(year, month, day, chrDateSeparator0);
                        dt3 = ToDateOnly(spd);
                        return (DateTime.Now != dt3) ? SetYearMonthDay(year, month, day, chrDateSeparator0) : string.Empty;

                    // Any other calendar setting returns dtNull formatted, whatever the input.
                    default:
                        return dtNull.ToString(clsFuncs.GetToStringDateFormat());
                }
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// The separator keeps its incoming value ('/' from ToDataBase) unless the text contains
        /// '-', '\\', '.' or ','. These are checked in that order, so a string holding both '-' and
        /// '.' splits on '-'.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void GetYearMonthDay(string sValue, ref int iYear, ref int iMonth, ref int iDay, ref char sSeparate)
        {
            if (sValue.Contains('-')) sSeparate = '-';
            else if (sValue.Contains('\\')) sSeparate = '\\';
            else if (sValue.Contains('.')) sSeparate = '.';
            else if (sValue.Contains(',')) sSeparate = ',';

            // Fewer than three parts makes the indexing below throw IndexOutOfRangeException,
            // which ToDataBase's catch turns into an empty string.
            string[] str = sValue.Split(sSeparate);

            // Each format reads the parts from the same positions SetYearMonthDay writes them to,
            // so splitting and rebuilding keeps the input's part order. Under the default format,
            // "1402-7-5" gives year 1402, month 7 and day 5.
            switch (SystemSettings.DateFormat.ToUpper())
            {
                case "YYYY/MM/DD":
                    iYear = clsCommon.ToInt(str[2]);
                    iMonth = clsCommon.ToInt(str[1]);
                    iDay = clsCommon.ToInt(str[0]);
                    break;

                case "DD/MM/YYYY":
                    iYear = clsCommon.ToInt(str[2]);
                    iMonth = clsCommon.ToInt(str[0]);
                    iDay = clsCommon.ToInt(str[1]);
                    break;

                default:
                    iYear = clsCommon.ToInt(str[0]);
                    iMonth = clsCommon.ToInt(str[1]);
                    iDay = clsCommon.ToInt(str[2]);
                    break;
            }
        }
        /// <summary>
        /// Month and day are zero-padded to two digits and the year is left as is. With the default
        /// format, 1402, 7, 5 and '/' give "1402/07/05".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string SetYearMonthDay(int iYear, int iMonth, int iDay, char sSeparate)
        {
            string sYear = iYear.ToString();
            string sMonth = iMonth.ToString().PadLeft(2, '0');
            string sDay = iDay.ToString().PadLeft(2, '0');

            switch (SystemSettings.DateFormat.ToUpper())
            {
                case "YYYY/MM/DD":
                    return sDay + sSeparate + sMonth + sSeparate + sYear;
                case "DD/MM/YYYY":
                    return sMonth + sSeparate + sDay + sSeparate + sYear;
                default:
                    return sYear + sSeparate + sMonth + sSeparate + sDay;
            }
        }
    }
}

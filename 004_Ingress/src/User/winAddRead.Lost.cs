/*
 * Helpers of the user import that turn a file cell's text into the value a user's record stores.
 * FromList matches against option lists that clsFuncs builds, and FromTable matches against a
 * DataTable passed in by the caller, with the ID and name columns given by name. The Verify
 * methods, getDeptId and VerifyGender are thin wrappers over these, each with its own default.
 * ToDateOnly splits a date cell by the configured date format and builds the date in the
 * configured calendar.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;

namespace Ingress.User
{
    public partial class winAddRead
    {
        // The import turns the text of a file's cell into the value a user's record stores: a
        // list entry matches by its caption (any case) or its number; no match gives the default.

        private static int FromList(IEnumerable<Combo> list, string sText, int iDefault)
        {
            sText = (sText ?? string.Empty).Trim();
            // The first matching entry wins, and the number is compared as exact text, so "01"
            // does not match an entry whose value is 1.
            Combo found = list.FirstOrDefault(c => string.Equals(c.sDisplay, sText, StringComparison.OrdinalIgnoreCase) || c.iValue.ToString() == sText);
            return found == null ? iDefault : found.iValue;
        }

        private static int FromTable(DataTable dt, string sIDColumn, string sNameColumn, string sText, int iDefault)
        {
            sText = (sText ?? string.Empty).Trim();
            // With no table loaded, every cell gets the default.
            if (dt == null)
                return iDefault;
            // Only the name side is trimmed and case-folded; the ID cell must equal the ID
            // column's text exactly.
            DataRow found = dt.Rows.Cast<DataRow>().FirstOrDefault(r => string.Equals(r[sNameColumn].ToString().Trim(), sText, StringComparison.OrdinalIgnoreCase) || r[sIDColumn].ToString() == sText);
            return found == null ? iDefault : clsCommon.ToInt(found[sIDColumn]);
        }

        /// <summary>M for male (M, Male, L, Lelaki), F for female (F, Female, P, Perempuan), else empty.</summary>
        private string VerifyGender(string sText)
        {
            switch ((sText ?? string.Empty).Trim().ToUpperInvariant())
            {
                case "M": case "MALE": case "L": case "LELAKI": return "M";
                case "F": case "FEMALE": case "P": case "PEREMPUAN": return "F";
                default: return string.Empty;
            }
        }

        private DateTime ToDateOnly(string sv)
        {
            // An empty cell gives the current date and time, not midnight.
            if (sv == string.Empty)
                return DateTime.Now;
            else
            {
                // Each part starts as today's, so a cell too short to hold a part keeps today's
                // value for it.
                string year = DateTime.Now.ToString("yyyy");
                string month = DateTime.Now.ToString("MM");
                string day = DateTime.Now.ToString("dd");

                switch (SystemSettings.DateFormat)
                {
                    case "yyyy/MM/dd":
                        //0----10----20
                        //2019/06/07
                        //yyyy/MM/dd
                        year = (sv.Length > 3) ? sv.Substring(0, 4) : year;
                        // For example, "2019/06/07" gives year 2019, month 06 and day 07, while
                        // "2019/06" (length 7) gives 2019, 06 and today's day.
                        month = (sv.Length > 6) ? sv.Substring(5, 2) : month;
                        day = (sv.Length > 9) ? sv.Substring(8, 2) : day;
                        break;

                    case "dd/MM/yyyy":
                        //0----10
                        //07/06/2019
                        //dd/MM/yyyy
                        month = (sv.Length > 1) ? sv.Substring(0, 2) : month;
                        // The two-character pieces sit at offsets 0 and 3 and the year at 6. A
                        // cell such as "07/06" (length 5) fills both pieces and keeps the current
                        // year.
                        day = (sv.Length > 4) ? sv.Substring(3, 2) : day;
                        year = (sv.Length > 9) ? sv.Substring(6, 4) : year;
                        break;

                    case "MM/dd/yyyy":
                        //0----10
                        //06/07/2019
                        //MM/dd/yyyy
                        day = (sv.Length > 1) ? sv.Substring(0, 2) : day;
                        month = (sv.Length > 4) ? sv.Substring(3, 2) : month;
                        year = (sv.Length > 9) ? sv.Substring(6, 4) : year;
                        break;
                }

                // Under the Persian or Hijri calendar the parts are read as that calendar's
                // numbers and clsFuncs converts them to a DateTime. Otherwise the Gregorian
                // constructor is used, which throws on an impossible part such as month 13.
                if (SystemSettings.Calendar == CalendarType.Persian || SystemSettings.Calendar == CalendarType.Hijri)
                {
                    return clsFuncs.Convert_ToActualDateTime(clsCommon.ToInt(year), clsCommon.ToInt(month), clsCommon.ToInt(day));
                }
                else
                {
                    return new DateTime(clsCommon.ToInt(year), clsCommon.ToInt(month), clsCommon.ToInt(day));
                }
            }
        }
        private int VerifyUserPayType(string sText)
        {
            // Pay types are projected into Combo entries (Pkey as value, Name as caption) so that
            // they share FromList's matching.
            return FromList(clsFuncs.List_GetPayType().Select(p => new Combo { iValue = p.Pkey, sDisplay = p.Name }), sText, 0);
        }

        private int getDeptId(string sText, DataTable dtDepartment)
        {
            return FromTable(dtDepartment, "DepartmentID", "DepartmentName", sText, 0);
        }

        private int VerifyMaritalStatus(string sText)
        {
            return FromList(clsFuncs.List_GetMaritalStatus(), sText, 0);
        }

        private int VerifyReligion(string sText)
        {
            return FromList(clsFuncs.List_GetReligion(), sText, 0);
        }

        private int VerifyPrivilege(string sText)
        {
            return FromList(clsFuncs.List_GetPrivilege(), sText, 0);
        }

        /// <summary>Disabled only when the cell says so (0, false, no, n); anything else enables.</summary>
        private bool VerifyEnabled(string sText)
        {
            string s = (sText ?? string.Empty).Trim().ToUpperInvariant();
            // An empty cell also enables.
            return !(s == "0" || s == "FALSE" || s == "NO" || s == "N");
        }

        private int VerifyAccessGroup(string sText, DataTable dtAccessGroup)
        {
            return FromTable(dtAccessGroup, "intGRP_ID", "strGRP_Description", sText, 0);
        }

        private int VerifyRoster(string sText, DataTable dtRoster)
        {
            // Unlike the other lookups, an unmatched roster falls back to roster ID 1 rather than
            // 0.
            return FromTable(dtRoster, "RosterID", "RosterName", sText, 1);
        }

        private int VerifyPayClass(string sText, DataTable dtPayClass)
        {
            return FromTable(dtPayClass, "PayClassID", "Name", sText, 0);
        }

        private int VerifyUserVerifyType(string sText, DataTable dtVerifyType)
        {
            return FromTable(dtVerifyType, "VerifyID", "Name", sText, 0);
        }
    }
}

/*
 * Builds the tables behind a batch duty window: each method starts from a copy of InitialValues
 * and appends rows taken from the shared dtSourceUsers table, mapped into display columns with the
 * two flag columns reset. The search methods take source rows whose user ID differs from the
 * search value, pre-sorted by sNameColumn and sNoColumn descending, while the all-values methods
 * take the whole source table. Apart from the all-values path with an empty InitialValues, source
 * rows that DataRowsComparer_UserID matches to an InitialValues row are dropped, and the rest are
 * ordered with blank tax values first, then by name and surname. dtSourceUsers and both sort
 * column names must be set before any method here runs. DefaultSearchAdvValues and SearchAdvValues
 * share one body, as do DefaultAllValues and AllValues.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using Ingress.Resources;
using System.Linq;
using System.Data.SqlClient;

namespace Ingress.Attendance
{
    public partial class winUserDutyBatch : DXWindow
    {
        // The source employees and the two columns their rows are sorted by (descending).
        DataTable dtSourceUsers;
        /// <summary>
        /// Both names are pasted into a DataTable sort expression, so each must be a column of
        /// dtSourceUsers that Select can parse.
        /// </summary>
        string sNameColumn, sNoColumn;

        /// <summary>
        /// Returns the caller's rows followed by one new row per source user left after the filter
        /// and dedupe; a blank or whitespace search value returns only the copy of InitialValues.
        /// </summary>
        DataTable DefaultSearchAdvValues(DataTable InitialValues, DataTable MelValues, string searchvalue)
        {
            string FilterLeft = string.Empty;
            // Copy brings schema and rows, so the result always begins with the caller's rows and
            // new rows must fit its columns; InitialValues itself is not changed.
            DataTable MelValues2 = InitialValues.Copy();

            // Builds a filter of the form <user ID column> <>'value', doubling single quotes so an
            // input like a'b becomes 'a''b' and stays one string literal; blank input leaves
            // FilterLeft empty.
            FilterLeft = string.IsNullOrWhiteSpace(searchvalue) ? FilterLeft : (Ingress.Resources.StringsEn.resUsers_UserID + "<>'" + searchvalue.Replace("'", "''") + "'");

            // An empty filter would make Select return every row, so a blank search stops here
            // with just the copy.
            if (string.IsNullOrWhiteSpace(FilterLeft))
                return MelValues2;

            DataRow newRow;
            // This descending order by sNameColumn, then sNoColumn, survives the sort below only
            // among rows that tie on both of its keys.
            DataRow[] original = dtSourceUsers.Select(FilterLeft, sNameColumn + " DESC," + sNoColumn + " DESC");

            // Except keeps source order, drops rows that DataRowsComparer_UserID matches to an
            // InitialValues row, and drops later rows matching an earlier one. The key is false
            // for a blank tax value and false sorts before true, so users without a tax value come
            // first; each group then sorts by trimmed name, a space and trimmed surname, and
            // OrderBy is stable.
            var temp = original.AsEnumerable().Except(InitialValues.AsEnumerable(), new DataRowsComparer_UserID()).OrderBy(h => (string.IsNullOrWhiteSpace(h == null ? string.Empty : h[Ingress.Resources.StringsEn.resUsers_tax].ToString().Trim()) ? false : true)).ThenBy(jj => jj[Ingress.Resources.StringsEn.resUsers_Name].ToString().Trim() + " " + jj[Ingress.Resources.StringsEn.resUsers_surName].ToString().Trim());

            // CopyToDataTable throws on an empty sequence, hence the Any check; Clone gives an
            // empty table with InitialValues' schema so the loop adds nothing. The incoming
            // MelValues argument is replaced here, and the caller's variable keeps its own table.
            MelValues = temp.Any() ? temp.CopyToDataTable() : InitialValues.Clone();

            // Each source row becomes a fresh row appended after the copied rows; the indexers
            // throw if a named column is absent from either table.
            foreach (DataRow item in MelValues.Rows)
            {
                newRow = MelValues2.NewRow();
                // ToString turns DBNull into an empty string, so missing source values appear as
                // blank text.
                newRow[Ingress.Resources.StringsEn.resUsers_UserID] = item[Ingress.Resources.StringsEn.resUsers_UserID].ToString();
                newRow[Ingress.Resources.StringsEn.resUsers_Name] = item[Ingress.Resources.StringsEn.resUsers_Name].ToString();
                newRow[Ingress.Resources.StringsEn.resUsers_surName] = item[Ingress.Resources.StringsEn.resUsers_surName].ToString();
                // From here target columns use AppStrings names while source columns keep
                // StringsEn names; the start date, for example, goes into resworkYear as its
                // ToString result.
                newRow[Ingress.Resources.AppStrings.resbtnDayPlan] = item[Ingress.Resources.StringsEn.resDef_dayplanWC].ToString();
                newRow[Ingress.Resources.AppStrings.resbtnDWs] = item[Ingress.Resources.StringsEn.resDef_DayworkScheduleName].ToString();
                newRow[Ingress.Resources.AppStrings.restxtshift] = item[Ingress.Resources.StringsEn.resDef_shiftName].ToString();
                newRow[Ingress.Resources.AppStrings.resPosition] = item[Ingress.Resources.StringsEn.resUsers_position].ToString();
                newRow[Ingress.Resources.AppStrings.resUnitDepartmant] = item[Ingress.Resources.StringsEn.resUsers_unit].ToString();
                newRow[Ingress.Resources.AppStrings.resworkYear] = item[Ingress.Resources.StringsEn.resUsers_started_Date].ToString();
                newRow[Ingress.Resources.StringsEn.resUsers_LGroup] = item[Ingress.Resources.StringsEn.resUsers_LGroup].ToString();
                // Every appended row starts with resUnitCoef false and reschkSelect 0, whatever
                // the source row holds.
                newRow[Ingress.Resources.AppStrings.resUnitCoef] = false;
                newRow[Ingress.Resources.AppStrings.reschkSelect] = 0;
                MelValues2.Rows.Add(newRow);
            }

            return MelValues2;
        }

        /// <summary>
        /// Returns the caller's rows plus source users; whether those users are deduped and
        /// reordered depends on InitialValues having rows.
        /// </summary>
        DataTable DefaultAllValues(DataTable InitialValues, DataTable MelValues)
        {
            DataTable MelValues2 = InitialValues.Copy();
            DataRow newRow;
            // Only this branch dedupes and reorders; an empty InitialValues goes to the else
            // branch.
            if (InitialValues.Rows.Count > 0)
            {
                // Same dedupe and ordering as the search path. Because there is no Select here,
                // ties keep the row order of dtSourceUsers itself.
                var temp = dtSourceUsers.AsEnumerable().Except(InitialValues.AsEnumerable(), new DataRowsComparer_UserID()).OrderBy(h => (string.IsNullOrWhiteSpace(h == null ? string.Empty : h[Ingress.Resources.StringsEn.resUsers_tax].ToString().Trim()) ? false : true)).ThenBy(jj => jj[Ingress.Resources.StringsEn.resUsers_Name].ToString().Trim() + " " + jj[Ingress.Resources.StringsEn.resUsers_surName].ToString().Trim());
                // Any guards CopyToDataTable for the case where every source row already matches
                // InitialValues; the result then equals the copy of InitialValues.
                MelValues = temp.Any() ? temp.CopyToDataTable() : InitialValues.Clone();
                foreach (DataRow item in MelValues.Rows)
                {
                    newRow = MelValues2.NewRow();
                    newRow[Ingress.Resources.StringsEn.resUsers_UserID] = item[Ingress.Resources.StringsEn.resUsers_UserID].ToString();
                    newRow[Ingress.Resources.StringsEn.resUsers_Name] = item[Ingress.Resources.StringsEn.resUsers_Name].ToString();
                    newRow[Ingress.Resources.StringsEn.resUsers_surName] = item[Ingress.Resources.StringsEn.resUsers_surName].ToString();
                    newRow[Ingress.Resources.AppStrings.resbtnDayPlan] = item[Ingress.Resources.StringsEn.resDef_dayplanWC].ToString();
                    newRow[Ingress.Resources.AppStrings.resbtnDWs] = item[Ingress.Resources.StringsEn.resDef_DayworkScheduleName].ToString();
                    newRow[Ingress.Resources.AppStrings.restxtshift] = item[Ingress.Resources.StringsEn.resDef_shiftName].ToString();
                    newRow[Ingress.Resources.AppStrings.resPosition] = item[Ingress.Resources.StringsEn.resUsers_position].ToString();
                    newRow[Ingress.Resources.AppStrings.resUnitDepartmant] = item[Ingress.Resources.StringsEn.resUsers_unit].ToString();
                    newRow[Ingress.Resources.AppStrings.resworkYear] = item[Ingress.Resources.StringsEn.resUsers_started_Date].ToString();
                    newRow[Ingress.Resources.StringsEn.resUsers_LGroup] = item[Ingress.Resources.StringsEn.resUsers_LGroup].ToString();
                    newRow[Ingress.Resources.AppStrings.resUnitCoef] = false;
                    newRow[Ingress.Resources.AppStrings.reschkSelect] = 0;
                    MelValues2.Rows.Add(newRow);
                }
                return MelValues2;
            }
            else
            {
                // Every row of dtSourceUsers is mapped as it stands, with no Except and no tax or
                // name ordering, so rows sharing a user ID all appear in table order.
                foreach (DataRow item in dtSourceUsers.Rows)
                {
                    newRow = MelValues2.NewRow();
                    newRow[Ingress.Resources.StringsEn.resUsers_UserID] = item[Ingress.Resources.StringsEn.resUsers_UserID].ToString();
                    newRow[Ingress.Resources.StringsEn.resUsers_Name] = item[Ingress.Resources.StringsEn.resUsers_Name].ToString();
                    newRow[Ingress.Resources.StringsEn.resUsers_surName] = item[Ingress.Resources.StringsEn.resUsers_surName].ToString();
                    newRow[Ingress.Resources.AppStrings.resbtnDayPlan] = item[Ingress.Resources.StringsEn.resDef_dayplanWC].ToString();
                    newRow[Ingress.Resources.AppStrings.resbtnDWs] = item[Ingress.Resources.StringsEn.resDef_DayworkScheduleName].ToString();
                    newRow[Ingress.Resources.AppStrings.restxtshift] = item[Ingress.Resources.StringsEn.resDef_shiftName].ToString();
                    newRow[Ingress.Resources.AppStrings.resPosition] = item[Ingress.Resources.StringsEn.resUsers_position].ToString();
                    newRow[Ingress.Resources.AppStrings.resUnitDepartmant] = item[Ingress.Resources.StringsEn.resUsers_unit].ToString();
                    newRow[Ingress.Resources.AppStrings.resworkYear] = item[Ingress.Resources.StringsEn.resUsers_started_Date].ToString();
                    newRow[Ingress.Resources.StringsEn.resUsers_LGroup] = item[Ingress.Resources.StringsEn.resUsers_LGroup].ToString();
                    newRow[Ingress.Resources.AppStrings.resUnitCoef] = false;
                    newRow[Ingress.Resources.AppStrings.reschkSelect] = 0;
                    MelValues2.Rows.Add(newRow);
                }
                return MelValues2;
            }
        }

        /// <summary>
        /// Same steps and result as DefaultSearchAdvValues: the copy of InitialValues, then source
        /// rows whose user ID differs from searchvalue, deduped and ordered blank tax first, then
        /// by name.
        /// </summary>
        DataTable SearchAdvValues(DataTable InitialValues, DataTable MelValues, string searchvalue)
        {
            string FilterLeft = string.Empty;
            DataTable MelValues2 = InitialValues.Copy();

            // Quotes are doubled before the value enters the filter, and a blank value returns the
            // copy unchanged at the next check.
            FilterLeft = string.IsNullOrWhiteSpace(searchvalue) ? FilterLeft : (Ingress.Resources.StringsEn.resUsers_UserID + "<>'" + searchvalue.Replace("'", "''") + "'");

            if (string.IsNullOrWhiteSpace(FilterLeft))
                return MelValues2;

            DataRow newRow;
            // The Select order decides position only among rows with the same tax group and full
            // name.
            DataRow[] original = dtSourceUsers.Select(FilterLeft, sNameColumn + " DESC," + sNoColumn + " DESC");

            var temp = original.AsEnumerable().Except(InitialValues.AsEnumerable(), new DataRowsComparer_UserID()).OrderBy(h => (string.IsNullOrWhiteSpace(h == null ? string.Empty : h[Ingress.Resources.StringsEn.resUsers_tax].ToString().Trim()) ? false : true)).ThenBy(jj => jj[Ingress.Resources.StringsEn.resUsers_Name].ToString().Trim() + " " + jj[Ingress.Resources.StringsEn.resUsers_surName].ToString().Trim());

            // The Any check avoids the exception CopyToDataTable raises for an empty sequence.
            MelValues = temp.Any() ? temp.CopyToDataTable() : InitialValues.Clone();

            // This mapping and the flag defaults are repeated in the other three methods, so a
            // change made in one does not reach the others.
            foreach (DataRow item in MelValues.Rows)
            {
                newRow = MelValues2.NewRow();
                newRow[Ingress.Resources.StringsEn.resUsers_UserID] = item[Ingress.Resources.StringsEn.resUsers_UserID].ToString();
                newRow[Ingress.Resources.StringsEn.resUsers_Name] = item[Ingress.Resources.StringsEn.resUsers_Name].ToString();
                newRow[Ingress.Resources.StringsEn.resUsers_surName] = item[Ingress.Resources.StringsEn.resUsers_surName].ToString();
                newRow[Ingress.Resources.AppStrings.resbtnDayPlan] = item[Ingress.Resources.StringsEn.resDef_dayplanWC].ToString();
                newRow[Ingress.Resources.AppStrings.resbtnDWs] = item[Ingress.Resources.StringsEn.resDef_DayworkScheduleName].ToString();
                newRow[Ingress.Resources.AppStrings.restxtshift] = item[Ingress.Resources.StringsEn.resDef_shiftName].ToString();
                newRow[Ingress.Resources.AppStrings.resPosition] = item[Ingress.Resources.StringsEn.resUsers_position].ToString();
                newRow[Ingress.Resources.AppStrings.resUnitDepartmant] = item[Ingress.Resources.StringsEn.resUsers_unit].ToString();
                newRow[Ingress.Resources.AppStrings.resworkYear] = item[Ingress.Resources.StringsEn.resUsers_started_Date].ToString();
                newRow[Ingress.Resources.StringsEn.resUsers_LGroup] = item[Ingress.Resources.StringsEn.resUsers_LGroup].ToString();
                newRow[Ingress.Resources.AppStrings.resUnitCoef] = false;
                newRow[Ingress.Resources.AppStrings.reschkSelect] = 0;
                MelValues2.Rows.Add(newRow);
            }

            return MelValues2;
        }

        /// <summary>
        /// Same logic as DefaultAllValues: dedupe and order when InitialValues has rows, otherwise
        /// append every source row in table order.
        /// </summary>
        DataTable AllValues(DataTable InitialValues, DataTable MelValues)
        {
            DataTable MelValues2 = InitialValues.Copy();
            DataRow newRow;
            if (InitialValues.Rows.Count > 0)
            {
                // Example: source rows (name C, tax blank), (name A, tax 7) and (name B, tax
                // blank) come out as B, C, A, since blank-tax rows lead and each group sorts by
                // name.
                var temp = dtSourceUsers.AsEnumerable().Except(InitialValues.AsEnumerable(), new DataRowsComparer_UserID()).OrderBy(h => (string.IsNullOrWhiteSpace(h == null ? string.Empty : h[Ingress.Resources.StringsEn.resUsers_tax].ToString().Trim()) ? false : true)).ThenBy(jj => jj[Ingress.Resources.StringsEn.resUsers_Name].ToString().Trim() + " " + jj[Ingress.Resources.StringsEn.resUsers_surName].ToString().Trim());
                // Clone keeps the schema when nothing is left after Except, so the loop adds no
                // rows.
                MelValues = temp.Any() ? temp.CopyToDataTable() : InitialValues.Clone();
                foreach (DataRow item in MelValues.Rows)
                {
                    newRow = MelValues2.NewRow();
                    newRow[Ingress.Resources.StringsEn.resUsers_UserID] = item[Ingress.Resources.StringsEn.resUsers_UserID].ToString();
                    newRow[Ingress.Resources.StringsEn.resUsers_Name] = item[Ingress.Resources.StringsEn.resUsers_Name].ToString();
                    newRow[Ingress.Resources.StringsEn.resUsers_surName] = item[Ingress.Resources.StringsEn.resUsers_surName].ToString();
                    newRow[Ingress.Resources.AppStrings.resbtnDayPlan] = item[Ingress.Resources.StringsEn.resDef_dayplanWC].ToString();
                    newRow[Ingress.Resources.AppStrings.resbtnDWs] = item[Ingress.Resources.StringsEn.resDef_DayworkScheduleName].ToString();
                    newRow[Ingress.Resources.AppStrings.restxtshift] = item[Ingress.Resources.StringsEn.resDef_shiftName].ToString();
                    newRow[Ingress.Resources.AppStrings.resPosition] = item[Ingress.Resources.StringsEn.resUsers_position].ToString();
                    newRow[Ingress.Resources.AppStrings.resUnitDepartmant] = item[Ingress.Resources.StringsEn.resUsers_unit].ToString();
                    newRow[Ingress.Resources.AppStrings.resworkYear] = item[Ingress.Resources.StringsEn.resUsers_started_Date].ToString();
                    newRow[Ingress.Resources.StringsEn.resUsers_LGroup] = item[Ingress.Resources.StringsEn.resUsers_LGroup].ToString();
                    newRow[Ingress.Resources.AppStrings.resUnitCoef] = false;
                    newRow[Ingress.Resources.AppStrings.reschkSelect] = 0;
                    MelValues2.Rows.Add(newRow);
                }
                return MelValues2;
            }
            else
            {
                // With an empty InitialValues, MelValues2 starts empty and ends with one row per
                // source row, duplicates included.
                foreach (DataRow item in dtSourceUsers.Rows)
                {
                    newRow = MelValues2.NewRow();
                    newRow[Ingress.Resources.StringsEn.resUsers_UserID] = item[Ingress.Resources.StringsEn.resUsers_UserID].ToString();
                    newRow[Ingress.Resources.StringsEn.resUsers_Name] = item[Ingress.Resources.StringsEn.resUsers_Name].ToString();
                    newRow[Ingress.Resources.StringsEn.resUsers_surName] = item[Ingress.Resources.StringsEn.resUsers_surName].ToString();
                    newRow[Ingress.Resources.AppStrings.resbtnDayPlan] = item[Ingress.Resources.StringsEn.resDef_dayplanWC].ToString();
                    newRow[Ingress.Resources.AppStrings.resbtnDWs] = item[Ingress.Resources.StringsEn.resDef_DayworkScheduleName].ToString();
                    newRow[Ingress.Resources.AppStrings.restxtshift] = item[Ingress.Resources.StringsEn.resDef_shiftName].ToString();
                    newRow[Ingress.Resources.AppStrings.resPosition] = item[Ingress.Resources.StringsEn.resUsers_position].ToString();
                    newRow[Ingress.Resources.AppStrings.resUnitDepartmant] = item[Ingress.Resources.StringsEn.resUsers_unit].ToString();
                    newRow[Ingress.Resources.AppStrings.resworkYear] = item[Ingress.Resources.StringsEn.resUsers_started_Date].ToString();
                    newRow[Ingress.Resources.StringsEn.resUsers_LGroup] = item[Ingress.Resources.StringsEn.resUsers_LGroup].ToString();
                    newRow[Ingress.Resources.AppStrings.resUnitCoef] = false;
                    newRow[Ingress.Resources.AppStrings.reschkSelect] = 0;
                    MelValues2.Rows.Add(newRow);
                }
                return MelValues2;
            }
        }
    }
}

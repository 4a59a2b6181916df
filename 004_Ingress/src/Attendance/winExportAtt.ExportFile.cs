/*
 * Builds an attendance export table and writes DataTables to separator-joined text files for the
 * export window. GetExportData loads the people for a period and adds one Dept_Level_n column per
 * level of the deepest department node. It then adds one column per day holding each person's
 * entry strings, and advances the progress bar as rows are filled. WriteDataTable and
 * WriteDataTablePadded accept any DataTable: they create the target folder, then overwrite or
 * append the rows with no header line. The padded writer also aligns the Person_ID and Pers_ID
 * values, using widths passed in and format suffixes read from the application settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup.Primitives;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using AppLib;
using AppLib.lib;
using AppLib.Data;
using System.Configuration;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winExportAtt.xaml
    /// </summary>
    public partial class winExportAtt : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Returns one row per person from the period's user list, with name, department,
        /// department levels, and a List&lt;string&gt; of entries per day; any exception raised
        /// inside the try makes it return null instead of a partial table.
        /// </summary>
        private DataTable GetExportData(string period, string empIds, string cBegin, string cEnd)
        {
            string empls = string.Empty;
            // Only Dept_ID is ever filled here; it collects the distinct department ids of the
            // listed people so they can be passed on as one comma list.
            DataTable dt_emp_filter = new DataTable();
            dt_emp_filter.Columns.Add("Emp_ID");
            dt_emp_filter.Columns.Add("Dept_ID", typeof(object));
            DataRow dr_emp_filter;

            DataTable result_att = new DataTable();
            result_att.Columns.Add("Name");
            result_att.Columns.Add("Dept_Name");
            result_att.Columns.Add("Pers_ID");
            result_att.Columns.Add("Dept_ID");

            DataRow dr_result_att;

            // These Now values are overwritten by the parse below; a parse failure goes to the
            // catch and returns null.
            DateTime beginDate = DateTime.Now;
            DateTime endDate = DateTime.Now;

            bool print_last_date = false;
            try
            {
                beginDate = clsCommon.ToDateTime(cBegin);
                endDate = clsCommon.ToDateTime(cEnd);


                // When the range ends on the day before today, both day loops stop before reaching
                // endDate, so that day gets neither a column nor entries. Comparing yyyy-MM-dd
                // strings ignores the time of day.
                print_last_date = endDate.ToString("yyyy-MM-dd") == DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");


                using (DataTable emp_filter = AppLib.Data.Function.ExportAuditData_GetUser_Type3(period))
                {
                    DependencyPropertySetter SetProgressBarValue;
                    for (int i = 0; i < emp_filter.Rows.Count; i++)
                    {
                        // People with an empty Dept_ID are skipped here but still get a result row
                        // in the fill loop below.
                        if (!string.IsNullOrEmpty(emp_filter.Rows[i]["Dept_ID"].ToString()))
                        {
                            // The Select keeps the list distinct: for department ids 5, 7, 5 the
                            // table ends up holding 5 and 7.
                            DataRow[] select_e = dt_emp_filter.Select("Dept_ID=" + emp_filter.Rows[i]["Dept_ID"]?.ToString());
                            if (select_e.Length == 0)
                            {
                                dr_emp_filter = dt_emp_filter.NewRow();
                                dr_emp_filter["Dept_ID"] = emp_filter.Rows[i]["Dept_ID"].ToString();
                                dt_emp_filter.Rows.Add(dr_emp_filter);
                            }

                        }
                    }
                    foreach (DataRow dr in dt_emp_filter.Rows)
                        empls += dr["Dept_ID"].ToString() + ",";
                    // Drops the trailing comma, so "5,7," becomes "5,7"; an empty string is left
                    // as it is.
                    empls = empls != string.Empty ? empls.Remove(empls.Length - 1, 1) : empls;

                    barProgress.Visibility = Visibility.Visible;


                    SetProgressBarValue = null;
                    // Maximum equals the person count and the loop sets the value to i + 1, so the
                    // bar is full on the last row.
                    barProgress.Maximum = emp_filter.Rows.Count;
                    using (DataTable dt_d = clsSQL.Department_Get())
                    using (DataTable dt_m = clsSQL.Department_GetSelected(empls))
                    {
                        // GetDeepestNodeLevel compares all departments with the selected ones; a
                        // result of 3 adds Dept_Level_1 to Dept_Level_3. The call is repeated at
                        // each loop test.
                        for (int d = 1; d <= AppLib.Data.Function.GetDeepestNodeLevel(dt_d, dt_m); d++)
                        {
                            result_att.Columns.Add("Dept_Level_" + d.ToString());
                        }
                        // Description sits between the level columns and the day columns; this
                        // method leaves it empty.
                        result_att.Columns.Add("Description");
                        // Day columns are added only when both bounds were given; their yyyyMMdd
                        // names are the same keys the fill loop writes to and the Shift_Date
                        // filter uses.
                        if (cBegin != string.Empty && cEnd != string.Empty)
                        {
                            foreach (DateTime day in clsFuncs.EachDay(beginDate, endDate))
                            {
                                if (print_last_date && day == endDate)
                                    break;

                                result_att.Columns.Add(day.ToString("yyyyMMdd"), typeof(List<string>));
                            }
                        }

                        using (DataTable atts = AppLib.Data.Function.ExportAttn_Type3(period, empIds, cBegin, cEnd))
                        {
                            for (int i = 0; i < emp_filter.Rows.Count; i++)
                            {
                                // The bar is set through the Dispatcher at Background priority and
                                // DoEvents is pumped, so the bar can repaint while this loop holds
                                // the thread that owns it.
                                SetProgressBarValue = new DependencyPropertySetter(barProgress.SetValue);
                                Dispatcher.Invoke(SetProgressBarValue, DispatcherPriority.Background, DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, (double)(i + 1));
                                DoEvents();

                                dr_result_att = result_att.NewRow();
                                dr_result_att["Pers_ID"] = emp_filter.Rows[i]["Person_ID"].ToString();
                                dr_result_att["Dept_Name"] = emp_filter.Rows[i]["Dept_Name"].ToString();
                                // With IsLastNameFirst set, first name A and last name B give "B -
                                // A"; otherwise "A - B".
                                dr_result_att["Name"] = AppLib.IngressLib.SystemSettings.IsLastNameFirst ? (emp_filter.Rows[i]["Last_Name"].ToString() + " - " + emp_filter.Rows[i]["First_Name"].ToString()) : (emp_filter.Rows[i]["First_Name"].ToString() + " - " + emp_filter.Rows[i]["Last_Name"].ToString());
                                dr_result_att["Dept_ID"] = emp_filter.Rows[i]["Dept_ID"].ToString();
                                // Looks up the person's department in the full list; when none
                                // matches, every Dept_Level column stays empty.
                                DataRow[] d_col_h = dt_d.Select("Dept_ID=" + emp_filter.Rows[i]["Dept_ID"].ToString());
                                if (d_col_h.Length != 0)
                                {
                                    bool d_lev = false;
                                    // Ehesab_Code is split on '/', and each segment must itself be
                                    // some department's Ehesab_Code. For "A/B/C" with all three
                                    // found, Dept_Level_1..3 get A, B, C.
                                    string[] tags = d_col_h[0]["Ehesab_Code"].ToString().Split('/');
                                    for (int l = 1; l <= tags.Length; l++)
                                    {
                                        // The segment passes through EscapeLikeValue before being
                                        // placed in the filter expression.
                                        DataRow[] d_ed = dt_d.Select("Ehesab_Code=" + AppLib.Data.Function.EscapeLikeValue(tags[l - 1]));
                                        if (d_ed.Length != 0)
                                            dr_result_att["Dept_Level_" + l.ToString()] = tags[l - 1];
                                        else
                                        {
                                            // The first unmatched segment stops the tag loop and
                                            // switches to the parent walk below; levels already
                                            // written from earlier segments stay unless the walk
                                            // overwrites them.
                                            d_lev = true;
                                            break;
                                        }
                                    }
                                    if (d_lev)
                                    {
                                        // Collects names from the person's own department upward:
                                        // its own name first, then each ancestor's.
                                        List<string> dlest = new List<string>();
                                        dlest.Add(d_col_h[0]["Dept_Name"].ToString());
                                        if (!string.IsNullOrEmpty(d_col_h[0]["Parent_ID"].ToString()))
                                        {
                                            int pp = clsCommon.ToInt(d_col_h[0]["Parent_ID"]);
                                            // The walk ends when the parent id converts to 0 or
                                            // less, or when no department row has that id.
                                            while (pp > 0)
                                            {
                                                DataRow[] d_row = dt_d.Select("Dept_ID=" + pp.ToString());
                                                if (d_row.Length != 0)
                                                {
                                                    dlest.Add(d_row[0]["Dept_Name"].ToString());
                                                    if (string.IsNullOrEmpty(d_col_h[0]["Parent_ID"].ToString()))
                                                        break;
                                                    pp = clsCommon.ToInt(d_row[0]["Parent_ID"]);
                                                }
                                                else
                                                    break;
                                            }
                                        }
                                        // Reverses the collected order so the topmost ancestor
                                        // lands in Dept_Level_1. For [Team, Dept, Division], chk 3
                                        // writes Team to Level_3, chk 2 writes Dept to Level_2,
                                        // and chk 1 writes Division to Level_1.
                                        for (int chk = dlest.Count; chk > 0; chk--)
                                        {
                                            dr_result_att["Dept_Level_" + chk.ToString()] = dlest[dlest.Count - chk];
                                        }
                                    }
                                }

                                foreach (DateTime day in clsFuncs.EachDay(beginDate, endDate))
                                {
                                    if (print_last_date && day == endDate)
                                        break;

                                    List<string> entry_lines = new List<string>();
                                    // Matches rows by person id and by the day as a quoted
                                    // yyyyMMdd string; each match adds its Entry value.
                                    DataRow[] dr_ep = atts.Select("Pers_ID=" + emp_filter.Rows[i]["Person_ID"].ToString() + " and Shift_Date='" + day.ToString("yyyyMMdd") + "'");
                                    if (dr_ep.Length != 0)
                                        for (int rs = 0; rs < dr_ep.Length; rs++)
                                            entry_lines.Add(dr_ep[rs]["Entry"].ToString());
                                    // A day with no matches still gets an empty list, so each
                                    // filled day cell holds a list rather than DBNull.
                                    dr_result_att[day.ToString("yyyyMMdd")] = entry_lines;
                                }
                                result_att.Rows.Add(dr_result_att);
                            }
                        }
                    }
                }

                // Only the success path hides the bar; the catch returns without changing its
                // visibility.
                barProgress.Visibility = Visibility.Hidden;

                return result_att;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Writes each row of Dt as one line, with values joined by Separater. Person_ID values are
        /// trimmed and left-padded to ColCount1, Pers_ID values to ColCount2, and both then pass
        /// through a format suffix from the settings. All other columns are written untrimmed with
        /// their own suffix.
        /// </summary>
        private void WriteDataTablePadded(DataTable Dt, string FileName, string Separater, string nullCaptionType, Int32 ColCount1, Int32 ColCount2)
        {
            // --ایجاد مسیر فایل در صورت عدم وجود و درج اطلاعات در داخل فایل

            string[] CurPath = FileName.Split('\\');
            string S = CurPath[CurPath.Length - 1];

            // The folder is found by removing a backslash plus the last path segment, so
            // C:\Out\att.txt gives C:\Out.
            string newPath = FileName.Replace(@"\" + S, "");

            if (!Directory.Exists(newPath))
            {
                Directory.CreateDirectory(newPath);
            }

            // "NULL" always creates or overwrites the file. Any other value creates the file only
            // when it is missing and otherwise appends to it. No branch writes a header line.
            if (nullCaptionType == "NULL")
            {
                using (StreamWriter sw = File.CreateText(FileName))
                {
                    foreach (DataRow dr in Dt.Rows)
                    {
                        bool firstColumn = true;
                        foreach (DataColumn dc in Dt.Columns)
                        {
                            // The separator goes before every value except the first, so a line
                            // has one separator fewer than there are columns.
                            if (!firstColumn)
                                sw.Write(Separater);

                            // add value for the next required field
                            if (dc.ColumnName == "Person_ID")
                                sw.Write(string.Format("{0" + ConfigurationManager.AppSettings["ExportPadColumn1"].ToString() + "}", dr[dc].ToString().Trim().PadLeft(ColCount1, ' ')));
                            else if (dc.ColumnName == "Pers_ID")
                                sw.Write(string.Format("{0" + ConfigurationManager.AppSettings["ExportPadColumn2"].ToString() + "}", dr[dc].ToString().Trim().PadLeft(ColCount2, ' ')));
                            else sw.Write(string.Format("{0" + ConfigurationManager.AppSettings["ExportPadColumnOther"].ToString() + "}", dr[dc].ToString()));
                            firstColumn = false;
                        }
                        sw.WriteLine();
                    }
                }
            }
            else
            {
                // This branch creates the file; the branch below appends the rows after the file's
                // existing content.
                if (!File.Exists(FileName))
                {
                    using (StreamWriter sw = File.CreateText(FileName))
                    {
                        foreach (DataRow dr in Dt.Rows)
                        {
                            bool firstColumn = true;
                            foreach (DataColumn dc in Dt.Columns)
                            {
                                if (!firstColumn)
                                    sw.Write(Separater);

                                if (dc.ColumnName == "Person_ID")
                                    sw.Write(string.Format("{0" + ConfigurationManager.AppSettings["ExportPadColumn1"].ToString() + "}", dr[dc].ToString().Trim().PadLeft(ColCount1, ' ')));
                                else if (dc.ColumnName == "Pers_ID")
                                    sw.Write(string.Format("{0" + ConfigurationManager.AppSettings["ExportPadColumn2"].ToString() + "}", dr[dc].ToString().Trim().PadLeft(ColCount2, ' ')));
                                else sw.Write(string.Format("{0" + ConfigurationManager.AppSettings["ExportPadColumnOther"].ToString() + "}", dr[dc].ToString()));
                                firstColumn = false;
                            }
                            sw.WriteLine();
                        }
                    }
                }
                else
                {
                    // AppendText opens the existing file and creates it if it is missing.
                    using (StreamWriter sw = File.AppendText(FileName))
                    {
                        foreach (DataRow dr in Dt.Rows)
                        {
                            bool firstColumn = true;
                            foreach (DataColumn dc in Dt.Columns)
                            {
                                if (!firstColumn)
                                    sw.Write(Separater);

                                if (dc.ColumnName == "Person_ID")
                                    sw.Write(string.Format("{0" + ConfigurationManager.AppSettings["ExportPadColumn1"].ToString() + "}", dr[dc].ToString().Trim().PadLeft(ColCount1, ' ')));
                                else if (dc.ColumnName == "Pers_ID")
                                    sw.Write(string.Format("{0" + ConfigurationManager.AppSettings["ExportPadColumn2"].ToString() + "}", dr[dc].ToString().Trim().PadLeft(ColCount2, ' ')));
                                else sw.Write(string.Format("{0" + ConfigurationManager.AppSettings["ExportPadColumnOther"].ToString() + "}", dr[dc].ToString()));
                                firstColumn = false;
                            }
                            sw.WriteLine();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same folder creation and overwrite-or-append rules as WriteDataTablePadded, but each
        /// value is written exactly as its ToString gives it, with no trimming, padding or settings
        /// lookup.
        /// </summary>
        private void WriteDataTable(DataTable Dt, string FileName, string Separater, string nullCaptionType)
        {
            // --ایجاد مسیر فایل در صورت عدم وجود و درج اطلاعات در داخل فایل

            string[] CurPath = FileName.Split('\\');
            string S = CurPath[CurPath.Length - 1];

            string newPath = FileName.Replace(@"\" + S, "");

            if (!Directory.Exists(newPath))
            {
                Directory.CreateDirectory(newPath);
            }

            // "NULL" overwrites; any other value appends when the file exists.
            if (nullCaptionType == "NULL")
            {
                using (StreamWriter sw = File.CreateText(FileName))
                {
                    foreach (DataRow dr in Dt.Rows)
                    {
                        bool firstColumn = true;
                        foreach (DataColumn dc in Dt.Columns)
                        {
                            if (!firstColumn)
                                sw.Write(Separater);


                            // "{0}" writes the plain string; a value that contains Separater is
                            // written unquoted and unescaped, so it splits into extra fields when
                            // read back.
                            sw.Write(string.Format("{0}", dr[dc].ToString()));
                            firstColumn = false;
                        }
                        sw.WriteLine();
                    }
                }
            }
            else
            {
                if (!File.Exists(FileName))
                {
                    using (StreamWriter sw = File.CreateText(FileName))
                    {
                        foreach (DataRow dr in Dt.Rows)
                        {
                            bool firstColumn = true;
                            foreach (DataColumn dc in Dt.Columns)
                            {
                                if (!firstColumn)
                                    sw.Write(Separater);

                                sw.Write(string.Format("{0}", dr[dc].ToString()));
                                firstColumn = false;
                            }
                            sw.WriteLine();
                        }
                    }
                }
                else
                {
                    // Appended rows follow the existing lines with no header and no separating
                    // blank line.
                    using (StreamWriter sw = File.AppendText(FileName))
                    {
                        foreach (DataRow dr in Dt.Rows)
                        {
                            bool firstColumn = true;
                            foreach (DataColumn dc in Dt.Columns)
                            {
                                if (!firstColumn)
                                    sw.Write(Separater);

                                sw.Write(string.Format("{0}", dr[dc].ToString()));
                                firstColumn = false;
                            }
                            sw.WriteLine();
                        }
                    }
                }
            }
        }
    }
}

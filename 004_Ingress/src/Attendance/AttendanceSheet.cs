/*
 * Loads the attendance sheet for the chosen period on a background thread and hands the result to
 * GetJobCostData. A date-selection string is built from the type, month and year controls. The
 * worker counts matching records, caps the query when the count is too high, fetches the rows into
 * the shared dtAttnSheet table, and rewrites some column text depending on the database type, PC
 * culture and calendar. Local variables captured by both worker lambdas carry the date range and
 * flags from the DoWork handler to the completion handler.
 */
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using Jqjn5mRAshI2bvUF4lw;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static Ingress.MainWindow;

namespace Ingress.Attendance
{
    public partial class AttendanceSheet : UserControl
    {
        /// <summary>
        /// Event handler that starts the load. It returns at once; the grid data arrives later
        /// through the RunWorkerCompleted handler.
        /// </summary>
        private void _lstRecord_Load(object o, EventArgs e)
        {
            // Stays empty unless the record count exceeds the display limit, so by default the
            // fetch below is not capped.
            string sLimit = "";
            // Joins the type tag, the month number and the year with "/" into the selection string
            // that both data calls receive.
            string sDateSelection = _selType.SelectItemTag.F16Wg9Qpw1CLymh3B7V(0x1F8F332) + "/" + ((int)_selMonth.Value).ToString(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F8F32B).ToString()) + "/" + _selYear.Value.t7uWLTR9RE2();
            // Both range bounds start as default DateTime values and are passed by ref to the data
            // calls, which can overwrite them.
            DateTime dTimeStart = new DateTime();
            DateTime dTimeEnd = new DateTime();
            bool isLimit = false;
            // These two flags are set inside DoWork and read in the completion handler. That is
            // sound only because RunWorkerCompleted runs after DoWork has finished.
            bool isCheckingDecimal = false;
            bool isCheckingTime = false;

            // Background worker keeps the application from hanging while the sheet loads
            BackgroundWorker backgroundWorker = new BackgroundWorker();

            // All database work and row rewriting happens here, off the thread that started the
            // worker.
            backgroundWorker.DoWork += (sender, args) =>
            {
                int iTotalRecord = 0;
                // Returns the number of matching records. The ref arguments let the call fill in
                // the start and end of the range.
                iTotalRecord = AppLib.Data.Function.Attn_Sheet_Count(bAllUser, dtUser, sDateSelection, ref dTimeStart, ref dTimeEnd);
                // The limit is considered only when the start and end dates, formatted as text,
                // differ.
                if (dTimeStart.ToString(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0A4E)) != dTimeEnd.ToString(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0A66)))
                {
                    // For example, with a display count of 500 and a total of 1200 records,
                    // isLimit becomes true. With exactly 500 records it stays false, because the
                    // comparison is strict.
                    isLimit = iTotalRecord > gAttendanceSheet_DisplayCount;
                    // Produces the row-limit clause for the display count, which the fetch below
                    // receives as sLimit.
                    if (isLimit) sLimit = AppLib.lib.clsFuncs.SQLGetRow(gAttendanceSheet_DisplayCount);
                }
                // Assigns the fetched table to the shared dtAttnSheet field, which is what the
                // later steps and the completion handler read.
                using (DataTable dDatatable = dtAttnSheet = AppLib.Data.Function.Attn_Sheet_Get(bAllUser, isEditing, dtUser, sDateSelection, ref dTimeStart, ref dTimeEnd, sLimit))
                {
                    // Both checks apply only to MySQL and compare the PC culture's number and time
                    // separators against fixed strings.
                    if (SystemSettings.Database == DatabaseType.MySQL && SystemSettings.CulturePC.NumberFormat.NumberDecimalSeparator == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0A7E)) isCheckingDecimal = true;
                    if (SystemSettings.Database == DatabaseType.MySQL && SystemSettings.CulturePC.DateTimeFormat.TimeSeparator == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0A84)) isCheckingTime = true;

                    // Row rewriting runs only when the decimal check passed. The time check alone
                    // therefore changes nothing.
                    if (isCheckingDecimal)
                    {
                        // BeginInit and EndInit bracket the bulk edits of every row.
                        dtAttnSheet.BeginInit();

                        for (int i = 0; i < dtAttnSheet.Rows.Count; i++)
                        {
                            // Runs only when both the decimal and the time checks passed.
                            if (isCheckingTime)
                            {
                                // Each of these lines writes a column back from a column's text
                                // with one substring replaced, so the value is stored as a string.
                                dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0A8A)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0A98)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0AA6), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0AAC));
                                dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0AB2)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0AC6)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0ADA), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0AE0));
                                dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0AE6)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0AFC)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B12), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B18));
                                dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B1E)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B2E)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B3E), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B44));
                                dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B4A)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B58)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B66), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B6C));
                                dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B72)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B84)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B96), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0B9C));
                            }
                            // These replacements run for every row whenever the decimal check
                            // passed, whatever the time flag is.
                            dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0BA2)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0BAE)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0BBA), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0BC0));
                            dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0BC6)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0BCE)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0BD6), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0BDC));
                            dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0BE2)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0BF2)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C02), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C08));
                            dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C0E)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C1C)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C2A), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C30));
                            dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C36)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C44)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C52), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C58));
                            dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C5E)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C68)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C72), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C78));
                            dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C7E)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0C90)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0CA2), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0CA8));
                            dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0CAE)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0CBC)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0CCA), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0CD0));
                            dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0CD6)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0CE0)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0CEA), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0CF0));
                            dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0CF6)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0D08)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0D1A), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0D20));
                            dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0D26)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0D36)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0D46), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0D4C));
                            dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0D52)] = dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0D60)].ToString().Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0D6E), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0D74));
                        }

                        dtAttnSheet.EndInit();
                    }

                    // For a Persian calendar, each row's date column is rewritten as text through
                    // the calendar-aware formatter.
                    if (SystemSettings.Calendar == CalendarType.Persian || SystemSettings.Calendar == CalendarType.Persian)
                    {
                        for (int i = 0; i < dtAttnSheet.Rows.Count; i++)
                        {
                            dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0D7A)] = AppLib.Data.Function.ToDateFormatByCalendarType(dtAttnSheet.Rows[i][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(0x1F0D92)].ToString());
                        }
                    }

                }
            };
            // Passes the table, the range and both flags to GetJobCostData once the worker
            // finishes.
            backgroundWorker.RunWorkerCompleted += (sender, args) => GetJobCostData(dtAttnSheet, dTimeStart, dTimeEnd, isCheckingDecimal, isCheckingTime);
            // The handlers must be attached before this call, or the work and the completion step
            // would not run.
            backgroundWorker.RunWorkerAsync();
        }
    }
}

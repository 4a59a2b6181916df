/*
 * Builds the two weekly schedule tables shown in gridControl1 and gridControl2, with one row per
 * weekday, and gives a combo-box column in each grid the shift list from ShiftInfo.
 * SetLocalizedTitles first picks a caption order from SystemSettings.WorkingDay. It then fills DT1
 * and DT2 with the same 16 columns, row captions and start/end markers, rewrites WeekId according
 * to SystemSettings.FirstDayOfWeek, and sorts each table's default view by WeekId. The fields
 * fDayCap and hDayCap are shared state: they receive calendar-dependent defaults only when empty,
 * and both tables read them. Any exception is written to the error log and swallowed, so a failure
 * part-way can leave the first grid bound and the second not.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.IngressLib;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using AppLib.lib;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ingress.Attendance
{
    public partial class pnlScheExpandWeekly : UserControl
    {
        /// <summary>
        /// Must run after both grids have their columns, because it looks up WeekHO and WeekDayFI
        /// by name and casts their EditSettings to ComboBoxEditSettings. A missing column or
        /// another editor type throws and lands in the catch. Each call replaces DT1, DT2 and
        /// drpSource with new objects.
        /// </summary>
        private void SetLocalizedTitles()
        {
            try
            {
                // drpSource is loaded once and shared as the item list of the combo columns in
                // both grids.
                drpSource = ShiftInfo.GetAll(false);

                string[] weekDayCaption;

                // Each array holds the same seven captions, rotated so the chosen working day
                // comes first. For example, Monday puts دوشنبه at index 0 and یک شنبه at index 6.
                // Any value without its own case falls to default, which gives the same order as
                // Saturday.
                switch (SystemSettings.WorkingDay)
                {
                    case WorkdaySelection.Saturday:
                        weekDayCaption = new string[]
                            {"شنبه", "یک شنبه", "دوشنبه", "سه شنبه", "چهار شنبه", "پنج شنبه", "جمعه"};
                        break;
                    case WorkdaySelection.Monday:
                        weekDayCaption = new string[]
                            {"دوشنبه", "سه شنبه", "چهار شنبه", "پنج شنبه", "جمعه", "شنبه", "یک شنبه"};
                        break;
                    case WorkdaySelection.Sunday:
                        weekDayCaption = new string[]
                            {"یک شنبه", "دوشنبه", "سه شنبه", "چهار شنبه", "پنج شنبه", "جمعه", "شنبه"};
                        break;
                    case WorkdaySelection.Tuesday:
                        weekDayCaption = new string[]
                            {"سه شنبه", "چهار شنبه", "پنج شنبه", "جمعه", "شنبه", "یک شنبه", "دوشنبه"};
                        break;
                    default:
                        weekDayCaption = new string[]
                            {"شنبه", "یک شنبه", "دوشنبه", "سه شنبه", "چهار شنبه", "پنج شنبه", "جمعه"};
                        break;
                }


                // Only WeekId is typed as int, so the view sorts it numerically; the other 15
                // columns are strings, and the columns with suffix 2 repeat the first set. The
                // grid later finds its WeekHO column under this same name.
                DT1 = new DataTable();
                DT1.Columns.Add("WeekId", typeof(int));
                DT1.Columns.Add("WeekDayN");
                DT1.Columns.Add("WeekDayFD");
                DT1.Columns.Add("WeekDayFT");
                DT1.Columns.Add("WeekDayFI");
                DT1.Columns.Add("WeekDayLD");
                DT1.Columns.Add("WeekDayLT");
                DT1.Columns.Add("WeekDayLI");
                DT1.Columns.Add("WeekHO");
                DT1.Columns.Add("WeekDayFD2");
                DT1.Columns.Add("WeekDayFT2");
                DT1.Columns.Add("WeekDayFI2");
                DT1.Columns.Add("WeekDayLD2");
                DT1.Columns.Add("WeekDayLT2");
                DT1.Columns.Add("WeekDayLI2");
                DT1.Columns.Add("WeekHO2");

                string strF = string.Empty;
                strF = SystemSettings.FirstDayOfWeek.ToString();

                // The default captions for fDayCap and hDayCap depend on the calendar: a
                // PersianCalendar gets one pair and any other calendar gets another. A caption
                // that is already non-empty is kept, so a value set before this call, or by an
                // earlier call, wins.
                if (SystemSettings.CurrentCalendar is System.Globalization.PersianCalendar)
                {
                    fDayCap = fDayCap == string.Empty ? "ابتدا" : fDayCap;
                    hDayCap = hDayCap == string.Empty ? "انتها" : hDayCap;
                }
                else
                {
                    fDayCap = fDayCap == string.Empty ? "شروع" : fDayCap;
                    hDayCap = hDayCap == string.Empty ? "پایان" : hDayCap;
                }

                DataRow row;
                // Rows get provisional ids 1 to 7 in caption order. Only the row captioned جمعه
                // receives fDayCap in WeekDayFD, and only the row captioned شنبه receives hDayCap
                // in WeekDayLD; every other row gets an empty string there. Every row's WeekHO
                // starts as the fixed text ندارد.
                for (int i = 1; i <= 7; i++)
                {
                    row = DT1.NewRow();
                    row["WeekId"] = i;
                    row["WeekDayN"] = weekDayCaption[i - 1];
                    row["WeekDayFD"] = weekDayCaption[i - 1] == "جمعه" ? fDayCap : "";
                    row["WeekDayLD"] = weekDayCaption[i - 1] == "شنبه" ? hDayCap : "";
                    row["WeekHO"] = "ندارد";
                    DT1.Rows.Add(row);
                }

                // Each case assigns ids 0 to 6 counted from FirstDayOfWeek, but a row's id is
                // rewritten only when its caption equals the one the case expects at that index:
                // جمعه at 0, شنبه at 1, and so on through پنج شنبه at 6. A row that does not match
                // keeps its id from the loop. For example, with the default order row 0 holds
                // شنبه, so the جمعه test fails and it stays 1. Under Monday, a matching شنبه row
                // at index 1 would become 0 and a جمعه row at index 0 would become 6.
                switch (SystemSettings.FirstDayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        if (DT1.Rows[0]["WeekDayN"].ToString() == "جمعه") DT1.Rows[0]["WeekId"] = 0;
                        if (DT1.Rows[1]["WeekDayN"].ToString() == "شنبه") DT1.Rows[1]["WeekId"] = 1;
                        if (DT1.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT1.Rows[2]["WeekId"] = 2;
                        if (DT1.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT1.Rows[3]["WeekId"] = 3;
                        if (DT1.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT1.Rows[4]["WeekId"] = 4;
                        if (DT1.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT1.Rows[5]["WeekId"] = 5;
                        if (DT1.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT1.Rows[6]["WeekId"] = 6;
                        break;
                    case DayOfWeek.Monday:
                        if (DT1.Rows[0]["WeekDayN"].ToString() == "جمعه") DT1.Rows[0]["WeekId"] = 6;
                        if (DT1.Rows[1]["WeekDayN"].ToString() == "شنبه") DT1.Rows[1]["WeekId"] = 0;
                        if (DT1.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT1.Rows[2]["WeekId"] = 1;
                        if (DT1.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT1.Rows[3]["WeekId"] = 2;
                        if (DT1.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT1.Rows[4]["WeekId"] = 3;
                        if (DT1.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT1.Rows[5]["WeekId"] = 4;
                        if (DT1.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT1.Rows[6]["WeekId"] = 5;
                        break;
                    case DayOfWeek.Tuesday:
                        if (DT1.Rows[0]["WeekDayN"].ToString() == "جمعه") DT1.Rows[0]["WeekId"] = 5;
                        if (DT1.Rows[1]["WeekDayN"].ToString() == "شنبه") DT1.Rows[1]["WeekId"] = 6;
                        if (DT1.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT1.Rows[2]["WeekId"] = 0;
                        if (DT1.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT1.Rows[3]["WeekId"] = 1;
                        if (DT1.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT1.Rows[4]["WeekId"] = 2;
                        if (DT1.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT1.Rows[5]["WeekId"] = 3;
                        if (DT1.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT1.Rows[6]["WeekId"] = 4;
                        break;
                    case DayOfWeek.Wednesday:
                        if (DT1.Rows[0]["WeekDayN"].ToString() == "جمعه") DT1.Rows[0]["WeekId"] = 4;
                        if (DT1.Rows[1]["WeekDayN"].ToString() == "شنبه") DT1.Rows[1]["WeekId"] = 5;
                        if (DT1.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT1.Rows[2]["WeekId"] = 6;
                        if (DT1.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT1.Rows[3]["WeekId"] = 0;
                        if (DT1.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT1.Rows[4]["WeekId"] = 1;
                        if (DT1.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT1.Rows[5]["WeekId"] = 2;
                        if (DT1.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT1.Rows[6]["WeekId"] = 3;
                        break;
                    case DayOfWeek.Thursday:
                        if (DT1.Rows[0]["WeekDayN"].ToString() == "جمعه") DT1.Rows[0]["WeekId"] = 3;
                        if (DT1.Rows[1]["WeekDayN"].ToString() == "شنبه") DT1.Rows[1]["WeekId"] = 4;
                        if (DT1.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT1.Rows[2]["WeekId"] = 5;
                        if (DT1.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT1.Rows[3]["WeekId"] = 6;
                        if (DT1.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT1.Rows[4]["WeekId"] = 0;
                        if (DT1.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT1.Rows[5]["WeekId"] = 1;
                        if (DT1.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT1.Rows[6]["WeekId"] = 2;
                        break;
                    case DayOfWeek.Friday:
                        if (DT1.Rows[0]["WeekDayN"].ToString() == "جمعه") DT1.Rows[0]["WeekId"] = 2;
                        if (DT1.Rows[1]["WeekDayN"].ToString() == "شنبه") DT1.Rows[1]["WeekId"] = 3;
                        if (DT1.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT1.Rows[2]["WeekId"] = 4;
                        if (DT1.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT1.Rows[3]["WeekId"] = 5;
                        if (DT1.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT1.Rows[4]["WeekId"] = 6;
                        if (DT1.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT1.Rows[5]["WeekId"] = 0;
                        if (DT1.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT1.Rows[6]["WeekId"] = 1;
                        break;
                    case DayOfWeek.Saturday:
                        if (DT1.Rows[0]["WeekDayN"].ToString() == "جمعه") DT1.Rows[0]["WeekId"] = 1;
                        if (DT1.Rows[1]["WeekDayN"].ToString() == "شنبه") DT1.Rows[1]["WeekId"] = 2;
                        if (DT1.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT1.Rows[2]["WeekId"] = 3;
                        if (DT1.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT1.Rows[3]["WeekId"] = 4;
                        if (DT1.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT1.Rows[4]["WeekId"] = 5;
                        if (DT1.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT1.Rows[5]["WeekId"] = 6;
                        if (DT1.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT1.Rows[6]["WeekId"] = 0;
                        break;
                }

                // The sort orders only the DataView the grid shows. The rows themselves stay in
                // insertion order, so the Rows[i] indexing above does not depend on it.
                DT1.DefaultView.Sort = "WeekId asc";
                // After binding, the WeekHO column's combo gets the shift list. The cast throws if
                // that column's editor is not a ComboBoxEditSettings, and the exception goes to
                // the catch below.
                gridControl1.ItemsSource = DT1;

                ((ComboBoxEditSettings)gridControl1.Columns["WeekHO"].
                    EditSettings).ItemsSource = drpSource;

                // DT2 repeats DT1's schema and row build for gridControl2, so the two grids hold
                // separate data. Its rows differ in two ways: WeekHO is left unset, and WeekDayFI
                // is prefilled with a fixed string.
                DT2 = new DataTable();
                DT2.Columns.Add("WeekId", typeof(int));
                DT2.Columns.Add("WeekDayN");
                DT2.Columns.Add("WeekDayFD");
                DT2.Columns.Add("WeekDayFT");
                DT2.Columns.Add("WeekDayFI");
                DT2.Columns.Add("WeekDayLD");
                DT2.Columns.Add("WeekDayLT");
                DT2.Columns.Add("WeekDayLI");
                DT2.Columns.Add("WeekHO");
                DT2.Columns.Add("WeekDayFD2");
                DT2.Columns.Add("WeekDayFT2");
                DT2.Columns.Add("WeekDayFI2");
                DT2.Columns.Add("WeekDayLD2");
                DT2.Columns.Add("WeekDayLT2");
                DT2.Columns.Add("WeekDayLI2");
                DT2.Columns.Add("WeekHO2");

                strF = string.Empty;
                strF = SystemSettings.FirstDayOfWeek.ToString();

                // Uses the same captions and start/end markers as DT1, read from the same
                // weekDayCaption and the fDayCap and hDayCap values resolved above.
                for (int i = 1; i <= 7; i++)
                {
                    row = DT2.NewRow();
                    row["WeekId"] = i;
                    row["WeekDayN"] = weekDayCaption[i - 1];
                    row["WeekDayFD"] = weekDayCaption[i - 1] == "جمعه" ? fDayCap : "";
                    row["WeekDayLD"] = weekDayCaption[i - 1] == "شنبه" ? hDayCap : "";
                    // Every DT2 row gets this fixed value in WeekDayFI, the column whose combo is
                    // bound to drpSource below.
                    row["WeekDayFI"] = "しナ";
                    DT2.Rows.Add(row);
                }

                // This is the same id mapping as DT1, so both tables get identical WeekId values
                // for the same settings and their sorted views list the days in the same order.
                switch (SystemSettings.FirstDayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        if (DT2.Rows[0]["WeekDayN"].ToString() == "جمعه") DT2.Rows[0]["WeekId"] = 0;
                        if (DT2.Rows[1]["WeekDayN"].ToString() == "شنبه") DT2.Rows[1]["WeekId"] = 1;
                        if (DT2.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT2.Rows[2]["WeekId"] = 2;
                        if (DT2.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT2.Rows[3]["WeekId"] = 3;
                        if (DT2.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT2.Rows[4]["WeekId"] = 4;
                        if (DT2.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT2.Rows[5]["WeekId"] = 5;
                        if (DT2.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT2.Rows[6]["WeekId"] = 6;
                        break;
                    case DayOfWeek.Monday:
                        if (DT2.Rows[0]["WeekDayN"].ToString() == "جمعه") DT2.Rows[0]["WeekId"] = 6;
                        if (DT2.Rows[1]["WeekDayN"].ToString() == "شنبه") DT2.Rows[1]["WeekId"] = 0;
                        if (DT2.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT2.Rows[2]["WeekId"] = 1;
                        if (DT2.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT2.Rows[3]["WeekId"] = 2;
                        if (DT2.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT2.Rows[4]["WeekId"] = 3;
                        if (DT2.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT2.Rows[5]["WeekId"] = 4;
                        if (DT2.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT2.Rows[6]["WeekId"] = 5;
                        break;
                    case DayOfWeek.Tuesday:
                        if (DT2.Rows[0]["WeekDayN"].ToString() == "جمعه") DT2.Rows[0]["WeekId"] = 5;
                        if (DT2.Rows[1]["WeekDayN"].ToString() == "شنبه") DT2.Rows[1]["WeekId"] = 6;
                        if (DT2.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT2.Rows[2]["WeekId"] = 0;
                        if (DT2.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT2.Rows[3]["WeekId"] = 1;
                        if (DT2.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT2.Rows[4]["WeekId"] = 2;
                        if (DT2.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT2.Rows[5]["WeekId"] = 3;
                        if (DT2.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT2.Rows[6]["WeekId"] = 4;
                        break;
                    case DayOfWeek.Wednesday:
                        if (DT2.Rows[0]["WeekDayN"].ToString() == "جمعه") DT2.Rows[0]["WeekId"] = 4;
                        if (DT2.Rows[1]["WeekDayN"].ToString() == "شنبه") DT2.Rows[1]["WeekId"] = 5;
                        if (DT2.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT2.Rows[2]["WeekId"] = 6;
                        if (DT2.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT2.Rows[3]["WeekId"] = 0;
                        if (DT2.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT2.Rows[4]["WeekId"] = 1;
                        if (DT2.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT2.Rows[5]["WeekId"] = 2;
                        if (DT2.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT2.Rows[6]["WeekId"] = 3;
                        break;
                    case DayOfWeek.Thursday:
                        if (DT2.Rows[0]["WeekDayN"].ToString() == "جمعه") DT2.Rows[0]["WeekId"] = 3;
                        if (DT2.Rows[1]["WeekDayN"].ToString() == "شنبه") DT2.Rows[1]["WeekId"] = 4;
                        if (DT2.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT2.Rows[2]["WeekId"] = 5;
                        if (DT2.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT2.Rows[3]["WeekId"] = 6;
                        if (DT2.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT2.Rows[4]["WeekId"] = 0;
                        if (DT2.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT2.Rows[5]["WeekId"] = 1;
                        if (DT2.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT2.Rows[6]["WeekId"] = 2;
                        break;
                    case DayOfWeek.Friday:
                        if (DT2.Rows[0]["WeekDayN"].ToString() == "جمعه") DT2.Rows[0]["WeekId"] = 2;
                        if (DT2.Rows[1]["WeekDayN"].ToString() == "شنبه") DT2.Rows[1]["WeekId"] = 3;
                        if (DT2.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT2.Rows[2]["WeekId"] = 4;
                        if (DT2.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT2.Rows[3]["WeekId"] = 5;
                        if (DT2.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT2.Rows[4]["WeekId"] = 6;
                        if (DT2.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT2.Rows[5]["WeekId"] = 0;
                        if (DT2.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT2.Rows[6]["WeekId"] = 1;
                        break;
                    case DayOfWeek.Saturday:
                        if (DT2.Rows[0]["WeekDayN"].ToString() == "جمعه") DT2.Rows[0]["WeekId"] = 1;
                        if (DT2.Rows[1]["WeekDayN"].ToString() == "شنبه") DT2.Rows[1]["WeekId"] = 2;
                        if (DT2.Rows[2]["WeekDayN"].ToString() == "یک شنبه") DT2.Rows[2]["WeekId"] = 3;
                        if (DT2.Rows[3]["WeekDayN"].ToString() == "دوشنبه") DT2.Rows[3]["WeekId"] = 4;
                        if (DT2.Rows[4]["WeekDayN"].ToString() == "سه شنبه") DT2.Rows[4]["WeekId"] = 5;
                        if (DT2.Rows[5]["WeekDayN"].ToString() == "چهار شنبه") DT2.Rows[5]["WeekId"] = 6;
                        if (DT2.Rows[6]["WeekDayN"].ToString() == "پنج شنبه") DT2.Rows[6]["WeekId"] = 0;
                        break;
                }

                // DT2 is sorted and bound like DT1, but here the combo item list goes on WeekDayFI
                // rather than WeekHO.
                DT2.DefaultView.Sort = "WeekId asc";
                gridControl2.ItemsSource = DT2;

                ((ComboBoxEditSettings)gridControl2.Columns["WeekDayFI"].
                    EditSettings).ItemsSource = drpSource;
            }
            catch (Exception ex)
            {
                // The error is logged with the module name and a fixed tag, then swallowed. The
                // caller gets no signal, and any fields set before the failure keep their new
                // values.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "90/09/28", "", ex.ToString());
            }
        }
    }
}

/*
 * Lets the user choose, for each active roster, a schedule to apply over a holiday date range,
 * then writes those choices into the roster calendar. The constructor stores the holiday name and
 * range, fills the schedule list held in the static _scheCollection, and loads one grid row per
 * active roster showing the schedule currently set on the start day. A copy of that loaded table
 * is kept in dts, so Update writes only the rows whose schedule the user changed.
 * SToItemsSourceConverter gives the grid's schedule editor the static list, which is whatever the
 * most recently opened dialog built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Threading;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using model = AppLib.model;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winHolidaySche.xaml
    /// </summary>
    public partial class winHolidaySche : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Static, so it is shared by all instances; each new dialog replaces it in
        /// FillItemSchedule.
        /// </summary>
        public static List<model.Schedule> _scheCollection;
        private string _sHolidayName;
        private int _year;
        private int _startMonth;
        private int _startDay;
        private int _endMonth;
        private int _endDay;
        /// <summary>
        /// Snapshot of the grid table as first loaded, compared against the edited grid in
        /// btnUpdate_Click.
        /// </summary>
        private DataTable dts;

        public winHolidaySche(string sHolidayName, int year, int startMonth, int startDay, int endMonth, int endDay)
        {
            // These today-based defaults are always overwritten by the constructor arguments
            // below.
            _sHolidayName = string.Empty;
            _year = DateTime.Now.Year;
            _startMonth = DateTime.Now.Month;
            _startDay = DateTime.Now.Day;
            _endMonth = DateTime.Now.Month;
            _endDay = DateTime.Now.Day;
            dts = new DataTable();

            InitializeComponent();
            DataTemplateMultilangualLib.ApplyLocalization(this);
            this.DataContext = MainWindow.objMainWindow;

            _sHolidayName = sHolidayName;
            _year = year;
            _startMonth = startMonth;
            _startDay = startDay;
            _endMonth = endMonth;
            _endDay = endDay;

            // Runs after the fields are assigned because the header uses _sHolidayName and
            // DisplayMain reads the year, start month and start day.
            Localization();
            FillItemSchedule();
            DisplayMain();
        }

        private void Localization()
        {
            this.Title = clsFuncs.PopulateMultilangual("Select Schedule");
            grpGrid.Header = _sHolidayName;
            grcNo.HeaderTemplate = DataTemplateMultilangualLib.GetItemTemplate(clsFuncs.PopulateMultilangual("No"));
            grcRosterID.HeaderTemplate = DataTemplateMultilangualLib.GetItemTemplate(clsFuncs.PopulateMultilangual("ID"));
            grcRoster.HeaderTemplate = DataTemplateMultilangualLib.GetItemTemplate(clsFuncs.PopulateMultilangual("Roster"));
            grcSchedule.HeaderTemplate = DataTemplateMultilangualLib.GetItemTemplate(clsFuncs.PopulateMultilangual("Schedule"));
            btnUpdate.Content = clsFuncs.PopulateMultilangual("Update");
            btnClose.Content = clsFuncs.PopulateMultilangual("Close");
        }

        private void FillItemSchedule()
        {
            string sScheName = string.Empty;
            int iScheCode = 0, PayClass = 0;
            try
            {
                // The leading blank entry with code 0 lets a roster be left with no schedule
                // chosen.
                _scheCollection = new List<model.Schedule>();
                _scheCollection.Add(new model.Schedule() { sSchedule = "", iSchedule = 0 });

                using (DataTable dtsSche = clsSQL.Sche_Get())
                {
                    if (dtsSche != null && dtsSche.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtsSche.Rows)
                        {
                            PayClass = clsCommon.ToInt(dr["PayClass"]);
                            // Schedules of PayClass 3 are hidden whenever the ShowPayClass setting
                            // is "0".
                            if (SystemSettings.ShowPayClass == "0" && PayClass == 3)
                            { continue; }

                            iScheCode = clsCommon.ToInt(dr["SCHE_CODE"]);
                            sScheName = dr["SCHE_NAME"].ToString();
                            // Display text joins code and name, e.g. code 5 and name "Day" give "5
                            // - Day".
                            _scheCollection.Add(new model.Schedule() { sSchedule = iScheCode.ToString() + " - " + sScheName, iSchedule = iScheCode });
                        }// end-foreach
                    }// end-if
                } // end-using
            }//try
            catch (Exception ex)
            {
                // On failure the list keeps whatever entries were added before the error.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "FillItemSchedule()", "", ex.ToString());
            }
        }

        private void DisplayMain()
        {
            DataTable dtbl = new DataTable();
            dtbl.Columns.Add("RosterID", typeof(int));
            dtbl.Columns.Add("ScheCode", typeof(int));
            dtbl.Columns.Add("RosterName", typeof(string));
            // Typed object so it can hold the calendar cell as read, or DBNull when the roster has
            // no calendar row.
            dtbl.Columns.Add("Schedule", typeof(object));
            try
            {
                DataRow drRow = null;
                // Only the calendar for _year and _startMonth is loaded, so the shown schedule
                // always comes from the start month.
                using (DataTable dtRoster = clsSQL.Roster_Get())
                using (DataTable dtCalendar = Function.RosterCalendar_GetYearandMonth(_year, _startMonth))
                {
                    for (int i = 0; i < dtRoster.Rows.Count; i++)
                    {
                        // Rosters with any Status other than "Active" are left out of the grid.
                        if (dtRoster.Rows[i]["Status"].ToString() == "Active")
                        {
                            drRow = dtbl.NewRow();
                            drRow["RosterID"] = dtRoster.Rows[i]["RosterID"];
                            drRow["ScheCode"] = dtRoster.Rows[i]["ScheCode"];
                            drRow["RosterName"] = dtRoster.Rows[i]["RosterName"];

                            // With no matching calendar row, Schedule stays DBNull.
                            DataRow[] dr = dtCalendar.Select("RosterCode=" + dtRoster.Rows[i]["RosterCode"]?.ToString());
                            if (dr.Length != 0)
                            {
                                // Calendar columns are named A plus the day number, e.g. _startDay
                                // 25 reads column "A25".
                                drRow["Schedule"] = dr[0]["A" + _startDay.ToString()];
                            }
                            dtbl.Rows.Add(drRow);
                        }
                    }
                }
                // Copied before binding so grid edits change dtbl but never dts.
                dts = dtbl.Copy();
                gridControl1.ItemsSource = dtbl;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "DisplayMain()", "", ex.ToString());
            }
        }

        #region GridEvents
        private void gridControl1_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // The No column shows the row handle plus one, so handle 0 displays 1.
            if (e.Column.FieldName == "grcNo")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }
        #endregion

        #region Event
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            string sMea = string.Empty;
            string sDate_mul = string.Empty;
            string sDate = string.Empty;
            int _total = 0;
            try
            {
                // Last day of the start month; for a range crossing into the next month every day
                // from _startDay up to this day is set.
                int mDaysTo = clsCommon.ToDateTime(clsCommon.GetLastDayOfMonth(_startMonth, _year)).Day;
                ProgressBarSetValue Pro = null;
                // Resets the bar to 0, then Delay lets the window repaint before the loop starts.
                ProgressBarSet(Pro, 0);
                Delay();

                using (DataTable dtGridItems = ((this.gridControl1.ItemsSource) as DataTable))
                {
                    barProgress.Maximum = dtGridItems.Rows.Count;
                    barProgress.Visibility = dtGridItems.Rows.Count > 0 ? Visibility.Visible : Visibility.Hidden;

                    foreach (DataRow dr in dtGridItems.Rows)
                    {
                        // Finds the row as originally loaded by RosterID to detect a changed
                        // schedule.
                        DataRow[] drr = dts.Select("RosterID = " + dr["RosterID"]?.ToString());
                        // Unchanged rows run no SQL but still advance the progress count.
                        if (drr[0]["Schedule"].ToString() != dr["Schedule"].ToString())
                        {
                            sDate_mul = "";
                            sDate = "";

                            // Three cases: a single day, a range within one month, or a range
                            // spanning the start and end months.
                            if (_startDay != _endDay || _startMonth != _endMonth)
                            {
                                if (_startMonth != _endMonth)
                                {
                                    // E.g. start 3/30, end 4/2 and mDaysTo 31 give sDate_mul "A30
                                    // = s, A31 = s" and sDate "A1 = s, A2 = s".
                                    for (int i = _startDay; i <= mDaysTo; i++)
                                    {
                                        sDate_mul += "A" + i.ToString() + " = " + dr["Schedule"].ToString() + ", ";
                                    }
                                    for (int i = 1; i <= _endDay; i++)
                                    {
                                        sDate += "A" + i.ToString() + " = " + dr["Schedule"].ToString() + ", ";
                                    }
                                }
                                else
                                {
                                    for (int i = _startDay; i <= _endDay; i++)
                                    {
                                        sDate_mul += "A" + i.ToString() + " = " + dr["Schedule"].ToString() + ", ";
                                    }
                                }
                            }
                            else
                                sDate_mul += "A" + _startDay.ToString() + " = " + dr["Schedule"].ToString() + ", ";

                            // Every day appended ends with ", ", so the last two characters are
                            // trimmed; if the range produced no day the string is empty, Remove
                            // throws and the catch below logs it with the dialog left open.
                            sDate_mul = sDate_mul.Remove(sDate_mul.Length - 2, 2); //Remove ", "
                            if (_startMonth != _endMonth)
                            {
                                sDate = sDate.Remove(sDate.Length - 2, 2);  //Remove ", "
                                // Both month statements are joined with ";" and sent in one
                                // SQLUpdateCommand call; the start month gets sDate_mul and the
                                // end month gets sDate.
                                sMea = sMea + "Update Atnd_RosterCalendar Set " + sDate_mul + " Where RosterCode = '" + dr["RosterID"]?.ToString() + "' and AYear = " + _year.ToString() + " and AMonth = " + _startMonth.ToString() + "; ";
                                sMea = sMea + "Update Atnd_RosterCalendar Set " + sDate + " Where RosterCode = '" + dr["RosterID"]?.ToString() + "' and AYear = " + _year.ToString() + " and AMonth = " + _endMonth.ToString() + "; ";
                            }
                            else
                            {
                                sMea = "Update Atnd_RosterCalendar Set " + sDate_mul + " Where RosterCode = '" + dr["RosterID"]?.ToString() + "' and AYear = " + _year.ToString() + " and AMonth = " + _startMonth.ToString() + ";";
                            }
                            // One command is run per changed roster, before moving to the next
                            // row.
                            clsCommon.SQLUpdateCommand(sMea);
                        }
                        _total += 1;
                        ProgressBarSet(Pro, _total);
                        Delay();
                    }
                }
                // Closes without setting DialogResult, unlike btnClose_Click.
                barProgress.Visibility = Visibility.Hidden;
                this.Close();
            }
            catch (Exception ex)
            {
                // Updates for rosters handled before the error have already run and are not
                // undone.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnUpdate_Click()", " ", ex.ToString());
            }
        }

        private void ProgressBarSet(ProgressBarSetValue pbsv, int count)
        {
            try
            {
                // The passed-in delegate is replaced; Invoke at Background priority runs
                // barProgress.SetValue on the window's dispatcher and waits for it.
                pbsv = new ProgressBarSetValue(barProgress.SetValue);
                this.Dispatcher.Invoke(pbsv, DispatcherPriority.Background, new object[] { DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, (double)count });
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ProgressBarSet()", " ", ex.ToString());
            }
        }

        private void Delay()
        {
            // Pushes a nested frame that ends only when the dispatcher reaches this Background
            // callback, so pending render and input work runs first and the progress bar repaints
            // inside the loop.
            DispatcherFrame f = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action<object>((arg) => { var frame = arg as DispatcherFrame; frame.Continue = false; }), f);
            Dispatcher.PushFrame(f);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing by this button is the only path that sets DialogResult to true.
            this.DialogResult = true;
            this.Close();
        }
        #endregion

        /// <summary>
        /// Matches the signature of SetValue on a dependency object, so barProgress.SetValue can be
        /// wrapped.
        /// </summary>
        private delegate void ProgressBarSetValue(DependencyProperty dp, object value);
    }

    /// <summary>
    /// Ignores the bound value and always returns the shared schedule list; ProvideValue returns
    /// the instance itself, so XAML can use it directly as a markup extension.
    /// </summary>
    public class SToItemsSourceConverter : MarkupExtension, System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return winHolidaySche._scheCollection;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding is one-way only; writing back always throws.
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

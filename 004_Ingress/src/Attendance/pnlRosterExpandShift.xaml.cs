/*
 * Builds a panel that shows a roster's name and description and a 31-row grid where each row picks
 * a day type and up to three schedules. The constructor stores the roster ID and type, sets the
 * label texts, sizes the grid for the shift count, fills the shift combo and the shared static
 * schedule and day-type lists, and binds a fresh table to the grid, in that order. The schedule
 * and day-type lists are static so that RosterShiftToItemsSourceConverter can hand the schedule
 * list to the grid's cells without an instance of the panel. Changing the shift combo resizes the
 * columns and shows one, two or three schedule columns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using AppLib;
using AppLib.lib;
using AppLib.Data;
using AppLib.model;
using AppLib.IngressLib;
using DevExpress.Xpf.Editors.Settings;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlRosterExpandShift.xaml
    /// </summary>
    public partial class pnlRosterExpandShift : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Shared by every instance and replaced each time a panel is built, so an older open
        /// panel's converter sees the newest lists.
        /// </summary>
        public static List<DayType> _daytypeCollection;
        public static List<Schedule> _scheCollection;

        /// <summary>
        /// Holds display text, "Automatic Schedule" or "Rotation Schedule", not a number;
        /// CreateSchedulesCollection compares it as text.
        /// </summary>
        string _strRosterType = string.Empty, _strSchedule = string.Empty, _strRosterID = string.Empty;
        int _iRosterID = 0, _iRosterType = 0;

        System.Data.DataTable dtExpand = new System.Data.DataTable();
        DateTime dtFrom = DateTime.Now;
        DateTime dtTo = DateTime.Now;

        public pnlRosterExpandShift(string sIdRoster,
                                   int iRosterType,
                                   string sRosterDesc,
                                   string sRosterName)
        {
            try
            {
                InitializeComponent();
                this.DataContext = MainWindow.objMainWindow;
                _strRosterID = sIdRoster;

                txtName.Text = sRosterName;
                txtDesc.Text = sRosterDesc;

                // clsCommon.ToInt turns the string ID into a number for the integer field.
                _iRosterID = clsCommon.ToInt(_strRosterID);
                _iRosterType = iRosterType;

                // Type 0 maps to the automatic label; any other value, not just 1, maps to the
                // rotation label.
                if (_iRosterType == 0)
                    _strRosterType = "Automatic Schedule";
                else
                    _strRosterType = "Rotation Schedule";

                // InitControl runs before CreateSchedulesCollection sets the shift combo's items,
                // so it sizes the grid from whatever EditValue the combo holds at that moment.
                PopulateTextInfo();
                InitControl();
                CreateSchedulesCollection();
                InitExpandAutoSchedule();
            }

            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Roster Window", "pnlRosterExpandShift", ex.ToString());
            }
        }
        private void PopulateTextInfo()
        {
            // Auto Schedule
            gbAutoSchedule.Header = clsFuncs.PopulateMultilangual("0001094");
            grcWeekday.Header = clsFuncs.PopulateMultilangual("0000019");
            grcDayType.Header = clsFuncs.PopulateMultilangual("0001093");

            /*- Details Information -*/
            tblName.Text = clsFuncs.PopulateMultilangual("0000001");
            tblDesc.Text = clsFuncs.PopulateMultilangual("0000010");
            tblShiftDay.Text = clsFuncs.PopulateMultilangual("0000004") + " (" + clsFuncs.PopulateMultilangual("0000019") + ")";
            tblMultiShifts.Text = clsFuncs.PopulateMultilangual("0000004");
        }
        private void InitControl()
        {
            try
            {
                // Shift count sets the width of the multi-shift column: 1 gives 300, 2 gives 200,
                // 3 gives 150. Any other value leaves all widths unchanged.
                switch (clsCommon.ToInt(cboShift.EditValue))
                {
                    case 1:
                        grcWeekday.Width = 100.0000;
                        grcDayType.Width = 100.0000;
                        columnMultiShift.Width = new GridLength(300);
                        break;

                    case 2:
                        grcWeekday.Width = 100.0000;
                        grcDayType.Width = 100.0000;
                        columnMultiShift.Width = new GridLength(200);
                        break;

                    case 3:
                        grcWeekday.Width = 100.0000;
                        grcDayType.Width = 100.0000;
                        columnMultiShift.Width = new GridLength(150);
                        break;
                }
                grcSchedule.Header = "1";
                grcSchedule_2.Header = "2";
                grcSchedule_3.Header = "3";

                // Visibility follows the count: 1 hides columns 2 and 3, 2 shows column 2 only, 3
                // shows both. Column 1 is never hidden here.
                grcSchedule_3.Visible = clsCommon.ToInt(cboShift.EditValue) == 3 ? true : false;
                grcSchedule_2.Visible = clsCommon.ToInt(cboShift.EditValue) == 2 ||
                                       clsCommon.ToInt(cboShift.EditValue) == 3 ? true : false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Roster", "InitControl", ex.ToString());
            }
        }
        private void CreateSchedulesCollection()
        {
            // 1. Shift Combo Item
            cboShift.ItemsSource = Function.List_ShiftCollection();
            cboShift.DisplayMember = "ShiftType";
            cboShift.ValueMember = "Id";
            // Choosing index 0 makes the first shift type the initial selection once the items are
            // set.
            cboShift.SelectedIndex = 0;

            // 2. Schedules List
            string sSche = string.Empty;
            int iSche = 0;
            int iStatus = 0;

            _scheCollection = new List<AppLib.model.Schedule>();
            // The leading entry with an empty name and ID 0 lets a cell be left with no schedule.
            _scheCollection.Add(new AppLib.model.Schedule() { sSchedule = "", iSchedule = 0 });

            using (System.Data.DataTable dt = clsSQL.Sche_Get())
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        iSche = clsCommon.ToInt(dr["Sche_Id"]);
                        sSche = dr["Sche_Name"].ToString();
                        iStatus = clsCommon.ToInt(dr["Status"]);

                        // A schedule is listed only when its Status is 1 and _strRosterType equals
                        // the text of clsCommon.iAutoSchedule. Otherwise the list keeps just the
                        // blank entry.
                        if (_strRosterType == clsCommon.iAutoSchedule.ToString() && iStatus == 1)
                            _scheCollection.Add(new AppLib.model.Schedule() { sSchedule = iSche + " | " + sSche, iSchedule = iSche });

                    } // foreach
                } // if
            }

            // The day-type list is loaded after the schedules. InitExpandAutoSchedule then binds
            // it as the DayType column's choices, so this call must come first.
            _daytypeCollection = clsFuncs.Get_DayTypesCollection(true);
        }
        private void InitExpandAutoSchedule()
        {
            try
            {
                string sWeekDay = string.Empty;
                string sDate = string.Empty;
                string sYear = string.Empty;
                string sMonth = string.Empty;

                // 1. Create DataTable
                System.Data.DataTable dt = new System.Data.DataTable();
                dt.Columns.Add("WeekDay", typeof(string));
                dt.Columns.Add("DayType", typeof(object));
                dt.Columns.Add("Schedule", typeof(object));
                dt.Columns.Add("Schedule_2", typeof(object));
                dt.Columns.Add("Schedule_3", typeof(object));

                System.Data.DataRow dr;
                // One row for each possible day of a month, 1 to 31, numbered as text in WeekDay.
                // Every schedule column starts empty, and assigning null to a DataRow cell stores
                // DBNull.
                for (int iRow = 1; iRow <= 31; iRow++)
                {
                    dr = dt.NewRow();
                    dr["WeekDay"] = iRow.ToString();
                    dr["DayType"] = null;
                    dt.Rows.Add(dr);
                }

                // The grid edits this local table directly; it is not kept in a field, so later
                // code reaches it through ItemsSource.
                grdAutoSchedule.ItemsSource = dt;
                ((ComboBoxEditSettings)grdAutoSchedule.Columns["DayType"].EditSettings).ItemsSource = _daytypeCollection;
            }

            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Roster", "InitExpandAutoSchedule", ex.ToString());
            }
        }
        /// <summary>
        /// Repeats InitControl's sizing and visibility rules for the newly chosen shift count. A
        /// change to one must be made in both.
        /// </summary>
        private void cboShift_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            switch (clsCommon.ToInt(cboShift.EditValue))
            {
                case 1:
                    grcWeekday.Width = 100.0000;
                    grcDayType.Width = 100.000; 
                    columnMultiShift.Width = new GridLength(300);
                    break;

                case 2:
                    grcWeekday.Width = 100.0000;
                    grcDayType.Width = 100.000;
                    columnMultiShift.Width = new GridLength(200);
                    break;

                case 3:
                    grcWeekday.Width = 100.0000;
                    grcDayType.Width = 100.000;
                    columnMultiShift.Width = new GridLength(150);
                    break;
            }

            grcSchedule.Header = "1";
            grcSchedule_2.Header = "2";
            grcSchedule_3.Header = "3";

            grcSchedule_3.Visible = clsCommon.ToInt(cboShift.EditValue) == 3 ? true : false;
            grcSchedule_2.Visible = clsCommon.ToInt(cboShift.EditValue) == 2 ||                                               
                                       clsCommon.ToInt(cboShift.EditValue) == 3? true : false;
        }
    }

    /// <summary>
    /// Gives grid cells their schedule choices. Because it derives from MarkupExtension and
    /// ProvideValue returns itself, XAML can create it inline without a resource entry.
    /// </summary>
    public class RosterShiftToItemsSourceConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Ignores the bound value and always returns the current static schedule list. That list
        /// is null until a panel has run CreateSchedulesCollection.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Attendance.pnlRosterExpandShift._scheCollection;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding is one-way only. A two-way binding that writes back through this
            // converter would throw here.
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

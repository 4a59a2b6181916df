/*
 * Loads the holidays for one year and shows them in the grid on an attendance panel. ShowPanel is
 * the entry point. It refreshes the captions when the language has changed and sets the Edit
 * button from the user's privileges. It then calls Access_GridPopulation and Access_ShowData, in
 * that order. Access_GridPopulation (through Create_CalendarFilter) fills the year combo, the
 * month and day editors of the grid and the weekday headers, and sets currentMonth.
 * Access_ShowData then reads the selected year from cboYear, queries that year's holidays, binds
 * them to gridControl1 and copies their idHolidayDay values into deleteHoliday.
 */
using AppLib.lib;
using AppLib.model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Threading;
using System.Drawing.Imaging;
using System.Data.OleDb;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors.Settings;
using Ingress.Access;
using Ingress;
using AppLib.Data;
using AppLib.IngressLib;


namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlHolidayList.xaml
    /// </summary>
    public partial class pnlHolidayList : UserControl
    {
        #region Variable Declarations

        private DateTime dtNow;
        /// <summary>
        /// Filled from clsSQL.Access_GetHoliday with no arguments each time the grid is populated.
        /// </summary>
        private DataTable defaultDTable;
        private DataTable dtHoliday = new DataTable();
        /// <summary>
        /// A single-column table of the idHolidayDay values of the rows last bound to the grid;
        /// Access_ShowData rebuilds it on every call.
        /// </summary>
        public DataTable deleteHoliday;

        /// <summary>
        /// Year choices for cboYear: the current year from clsFuncs.GetCurrentYear_Globalization,
        /// plus one before and two after, at indices 0 to 3.
        /// </summary>
        private List<CalendarHoliday> _CalendarYear;
        /// <summary>
        /// Shared by the start and end month editors of the grid, just as _GridDay is shared by the
        /// start and end day editors.
        /// </summary>
        private List<CalendarHoliday> _GridMonth;
        private List<CalendarHoliday> _GridDay;

        winImportHoliday _winImportHoliday = null;
        winImportHolidayList _winImportHolidayList = null;

        private string languageCode = string.Empty;
        private string tempStartMonth = string.Empty;
        private string tempEndMonth = string.Empty;
        /// <summary>
        /// currentMonth is set during grid population; currentYear chooses the cboYear index and
        /// survives between calls only in save mode.
        /// </summary>
        private int currentMonth = 0;
        private int currentYear = 0;

        private bool isAdd = false;
        private bool isTableRow = false;
        private bool isDelete = false;
        private bool isShowData = false;
        private bool isCreating = false;
        private bool isSave = false;

        private bool isButtonColumn = false;
        private bool isCalendarView = false;
        private bool isListView = false;
        /// <summary>
        /// Set by ShowPanel and read during the next grid population, which sets it back to false,
        /// so later calls fall back to the current date and year.
        /// </summary>
        private bool isSaveMode = false;
        private double pageHeight = 840;

        private winHolidaySche _hoi = null;
        private Access.UpdateHoliday uHoliday = null;
        private List<HolidaySchedule> lssHoliday = new List<HolidaySchedule>();
        #endregion

        #region Constructor & Loaded Event

        /// <summary>
        /// Constructor
        /// </summary>
        public pnlHolidayList()
        {
            InitializeComponent();
            HookEvents();
        }

        #endregion

        #region Main Operation

        /// <summary>
        /// To display user control panel
        /// </summary>
        public void ShowPanel(bool isSave)
        {
            try
            {
                isSaveMode = isSave;

                // Gives cboYear a selection before Access_ShowData reads its EditValue.
                if (cboYear.SelectedItem == null)
                    cboYear.SelectedIndex = 0;

                // Captions are rebuilt only when the language differs from the one cached at the
                // last refresh, which keeps repeated ShowPanel calls cheap.
                if (languageCode != SystemSettings.LanguageCode)
                {
                    SetLanguageCaption();
                    languageCode = SystemSettings.LanguageCode;
                }

                // enable edit berdasarkan privilege yg diberikan oleh admin
                btnEdit.IsEnabled = (UserPrivilege.Attendance.AddHoliday == false && UserPrivilege.Attendance.EditHoliday == false && UserPrivilege.Attendance.RemoveHoliday == false) ? false : true;

                // The order matters: population rebuilds the year items and selection that
                // Access_ShowData then reads to pick the year to query.
                Access_GridPopulation();
                Access_ShowData();

            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failure part way through leaves
                // whatever controls were already updated.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Attendance", "pnlHolidayList.ShowPanel", ex.ToString());
            }
        }

        /// <summary>
        /// Set language caption
        /// </summary>
        private void SetLanguageCaption()
        {
            MainWindow._tiHoliday.Caption = clsFuncs.PopulateMultilangual("Attendance_Holiday_TabTitle");

            rdbCalendarView.Content = clsFuncs.PopulateMultilangual("Attendance_Holiday_CalendarView");
            rdbListView.Content = clsFuncs.PopulateMultilangual("Attendance_Holiday_ListView");

            btnEdit.Content = clsFuncs.PopulateMultilangual("Attendance_Holiday_Button_Edit");
            btnApply.Content = clsFuncs.PopulateMultilangual("Attendance_Holiday_Button_Apply");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Attendance_Holiday_Button_Cancel");
            btnAdd.Content = clsFuncs.PopulateMultilangual("Attendance_Holiday_Button_Add");
            btnDelete.Content = clsFuncs.PopulateMultilangual("Attendance_Holiday_Button_Delete");
            btnImport.Content = clsFuncs.PopulateMultilangual("Attendance_Holiday_Button_ImportPersonalHoliday");
            btnImportFromFile.Content = clsFuncs.PopulateMultilangual("Attendance_Holiday_Button_Import");

            grcNo.Header = clsFuncs.PopulateMultilangual("Attendance_Holiday_No");
            grcDesc.Header = clsFuncs.PopulateMultilangual("Attendance_Holiday_HolidayDesc");
            grcStartMonth.Header = clsFuncs.PopulateMultilangual("Attendance_Holiday_StartMonth");
            grcStartDay.Header = clsFuncs.PopulateMultilangual("Attendance_Holiday_StartDay");
            grcEndMonth.Header = clsFuncs.PopulateMultilangual("Attendance_Holiday_EndMonth");
            grcEndDay.Header = clsFuncs.PopulateMultilangual("Attendance_Holiday_EndDay");
            grcEdit.Header = clsFuncs.PopulateMultilangual("Attendance_Holiday_Edit");

            // For the Arabic, Farsi and Hebrew language codes, the next and previous arrow images
            // are swapped so they follow right-to-left reading.
            if (SystemSettings.LanguageCode == "ar" || SystemSettings.LanguageCode == "fa" || SystemSettings.LanguageCode == "iw")
            {
                imgPreviousMonth.Source = new BitmapImage(new Uri("/Bin/Resources_General/Images_Common/next.png", UriKind.Relative));
                imgNextMonth.Source = new BitmapImage(new Uri("/Bin/Resources_General/Images_Common/previous.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// Populate Initial Component
        /// </summary>
        private void Access_GridPopulation()
        {
            Create_CalendarFilter();

            dtHoliday = new DataTable();
            dtHoliday.Columns.Add("idHolidayMonth", typeof(int));
            dtHoliday.Columns.Add("idHolidayDay", typeof(int));
            dtHoliday.Columns.Add("Description", typeof(string));
            dtHoliday.Columns.Add("startMonth", typeof(int));
            dtHoliday.Columns.Add("startDay", typeof(int));
            dtHoliday.Columns.Add("endMonth", typeof(int));
            dtHoliday.Columns.Add("endDay", typeof(int));
            dtHoliday.Columns.Add("HolidayID", typeof(int));
            dtHoliday.Columns.Add("HolidayLocale", typeof(string));
            dtHoliday.Columns.Add("isEdit", typeof(bool));

            // In save mode the month is recovered from the month name currently shown, parsed in
            // the current culture, so "March" gives 3; otherwise it is the current month in the
            // calendar of FarsiLibrary's CultureHelper.
            if (isSaveMode)
            {
                string ms = tblMonthValue.Text;
                currentMonth = DateTime.ParseExact(ms, "MMMM", System.Globalization.CultureInfo.CurrentCulture).Month;
            }
            else
                currentMonth = FarsiLibrary.FX.Utils.CultureHelper.CurrentCalendar.GetMonth(DateTime.Now);

            // Loaded on every population, independent of the year selected in cboYear.
            defaultDTable = clsSQL.Access_GetHoliday();

            // Reset here so save mode affects only this one population pass.
            isSaveMode = false;
        }

        /// <summary>
        /// Create combobox calendar filter
        /// </summary>
        private void Create_CalendarFilter()
        {
            try
            {
                int year = clsFuncs.GetCurrentYear_Globalization();

                _CalendarYear = new List<CalendarHoliday>();
                _CalendarYear.Add(new CalendarHoliday { iValue = year - 1, sValue = (year - 1).ToString() });
                _CalendarYear.Add(new CalendarHoliday { iValue = year, sValue = (year).ToString() });
                _CalendarYear.Add(new CalendarHoliday { iValue = year + 1, sValue = (year + 1).ToString() });
                _CalendarYear.Add(new CalendarHoliday { iValue = year + 2, sValue = (year + 2).ToString() });

                cboYear.ItemsSource = _CalendarYear;
                cboYear.DisplayMember = "sValue";
                cboYear.ValueMember = "iValue";

                // Outside save mode the remembered year is dropped, so the current year is chosen
                // again below; in save mode the year shown before saving is kept.
                if (isSaveMode == false)
                    currentYear = 0;

                // When the combo has no selected text and no year is remembered, currentYear
                // becomes the current year, which matches the second item, so index 1 is selected.
                if (cboYear.SelectedText == "" && currentYear == 0)
                {
                    currentYear = clsFuncs.GetCurrentYear_Globalization();

                    if (currentYear == year - 1)
                        cboYear.SelectedIndex = 0;
                    else if (currentYear == year)
                        cboYear.SelectedIndex = 1;
                    else if (currentYear == year + 1)
                        cboYear.SelectedIndex = 2;
                    else if (currentYear == year + 2)
                        cboYear.SelectedIndex = 3;
                }

                // currentYear of 0 maps to index 0, the previous year; a remembered year in save
                // mode reselects its own index; a year outside the four choices leaves the
                // selection unchanged.
                if (currentYear == 0 || currentYear == year - 1)
                    cboYear.SelectedIndex = 0;
                else if (currentYear == year)
                    cboYear.SelectedIndex = 1;
                else if (currentYear == year + 1)
                    cboYear.SelectedIndex = 2;
                else if (currentYear == year + 2)
                    cboYear.SelectedIndex = 3;

                // The month and day lists come from clsFuncs and feed the combo editors of the
                // four start and end columns.
                _GridMonth = new List<CalendarHoliday>();
                clsFuncs.List_ReturnMonth(_GridMonth);
                _GridDay = new List<CalendarHoliday>();
                clsFuncs.List_ReturnDay_Max(_GridDay);

                ((ComboBoxEditSettings)gridControl1.Columns["startMonth"].EditSettings).ItemsSource = _GridMonth;
                ((ComboBoxEditSettings)gridControl1.Columns["endMonth"].EditSettings).ItemsSource = _GridMonth;

                ((ComboBoxEditSettings)gridControl1.Columns["startDay"].EditSettings).ItemsSource = _GridDay;
                ((ComboBoxEditSettings)gridControl1.Columns["endDay"].EditSettings).ItemsSource = _GridDay;

                // The seven names are applied in array order to the columns grcOne to grcSeven, so
                // the column headers follow whatever first day SystemSettings.FirstDayOfWeek sets.
                string[] d = clsFuncs.TimeZone_GetLanguageDayOfWeek(SystemSettings.FirstDayOfWeek);

                grcOne.HeaderTemplate = Function.DayHeader(d[0]);
                grcTwo.HeaderTemplate = Function.DayHeader(d[1]);
                grcThree.HeaderTemplate = Function.DayHeader(d[2]);
                grcFour.HeaderTemplate = Function.DayHeader(d[3]);
                grcFive.HeaderTemplate = Function.DayHeader(d[4]);
                grcSix.HeaderTemplate = Function.DayHeader(d[5]);
                grcSeven.HeaderTemplate = Function.DayHeader(d[6]);

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Attendance", "Create_CalendarFilter", ex.ToString());
            }
        }

        /// <summary>
        /// Show initial data
        /// </summary>
        private void Access_ShowData()
        {
            // create datatable to hold previous data table
            deleteHoliday = new DataTable();
            // Only idHoliday is defined, and it is filled positionally below with each displayed
            // row's idHolidayDay.
            deleteHoliday.Columns.Add("idHoliday", typeof(int));

            dtHoliday = new DataTable();
            dtHoliday.Columns.Add("idHolidayMonth", typeof(int));
            dtHoliday.Columns.Add("idHolidayDay", typeof(int));
            dtHoliday.Columns.Add("idHoliday", typeof(int));
            dtHoliday.Columns.Add("Description", typeof(string));
            dtHoliday.Columns.Add("startMonth", typeof(int));
            dtHoliday.Columns.Add("startDay", typeof(int));
            dtHoliday.Columns.Add("endMonth", typeof(int));
            dtHoliday.Columns.Add("endDay", typeof(int));
            dtHoliday.Columns.Add("HolidayID", typeof(int));
            dtHoliday.Columns.Add("HolidayLocale", typeof(string));
            dtHoliday.Columns.Add("isEdit", typeof(bool));

            int y;
            int sM, sD;
            int eM, eD;

            DateTime startYear, endYear, sHoliday, eHoliday;

            startYear = DateTime.MinValue;
            endYear = DateTime.MinValue;
            sHoliday = DateTime.MinValue;
            eHoliday = DateTime.MinValue;

            try
            {
                // The year selected in cboYear drives the query; Get_CurrentYearStartEnd turns it
                // into the startYear and endYear bounds and also sets isTableRow.
                y = clsCommon.ToInt(cboYear.EditValue);

                clsFuncs.Get_CurrentYearStartEnd(y, ref startYear, ref endYear, ref isTableRow);
                DataTable dt = clsSQL.Access_GetHoliday(startYear.Year, endYear.Year);

                try
                {

                    // A null or empty result still binds an empty dtHoliday to the grid, so the
                    // grid is cleared.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // The row's idHolidayDay value is used as the year when the start and
                            // end DateTime values are built.
                            y = clsCommon.ToInt(dr["idHolidayDay"]);
                            sM = clsCommon.ToInt(dr["startMonth"]);
                            sD = clsCommon.ToInt(dr["startDay"]);
                            eM = clsCommon.ToInt(dr["endMonth"]);
                            eD = clsCommon.ToInt(dr["endDay"]);
                            sHoliday = new DateTime(y, sM, sD);
                            eHoliday = new DateTime(y, eM, eD);

                            // A holiday that crosses the year end has its end moved into the next
                            // year; with start month 12, day 30 and end month 1, day 2, the end
                            // becomes 2 January of y + 1.
                            if (eHoliday < sHoliday)
                                eHoliday = new DateTime(y + 1, eM, eD);

                            // A row is kept only when its start date lies inside the selected
                            // year's range, inclusive of both ends; the end date may fall outside.
                            if (startYear <= sHoliday && endYear >= sHoliday)
                            {
                                // Splits both dates back into parts through clsFuncs, overwriting
                                // y, sM, sD, eM and eD, so the grid shows the values that helper
                                // returns.
                                clsFuncs.DateTime_GetYearMonthDay(sHoliday, ref y, ref sM, ref sD);
                                clsFuncs.DateTime_GetYearMonthDay(eHoliday, ref y, ref eM, ref eD);

                                DataRow iRow = dtHoliday.NewRow();
                                iRow["idHolidayMonth"] = dr["idHolidayMonth"];
                                iRow["idHolidayDay"] = dr["idHolidayDay"];

                                iRow["Description"] = dr["Description"];
                                iRow["startMonth"] = sM;
                                iRow["startDay"] = sD;
                                iRow["endMonth"] = eM;
                                iRow["endDay"] = eD;
                                iRow["HolidayLocale"] = dr["HolidayLocale"].ToString();
                                iRow["HolidayID"] = dr["HolidayID"];

                                iRow["isEdit"] = false;
                                dtHoliday.Rows.Add(iRow);

                            }
                        }
                    }
                }
                finally
                {
                    // The query table is disposed once its rows have been copied, whether or not
                    // the copy loop throws.
                    if (dt != null) dt.Dispose();
                }

                // The grid is bound to the new table, so edits in the grid go into dtHoliday.
                gridControl1.ItemsSource = dtHoliday;

                SetViewHeaderChecked(false);
                Access_SetButtons();

                //*** Store previous data into DataTable
                deleteHoliday.Clear();

                // Records every idHolidayDay that was bound to the grid, giving the set of rows
                // loaded from the database at this point.
                foreach (DataRow dr in dtHoliday.Rows)
                    deleteHoliday.Rows.Add(dr["idHolidayDay"]);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Attendance", "pnlHolidayList.Access_ShowData", ex.ToString());
            }
        }

        #endregion

    }
}

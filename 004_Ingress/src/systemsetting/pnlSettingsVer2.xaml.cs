/*
 * A WPF settings panel that keeps a reference to the main window and holds field state for
 * payroll-style options: version and category tables, colours and names per day type, rounding
 * choices and several flags. The constructor builds the XAML controls, fills the payroll defaults
 * and then the fixed dropdown lists, stores the window, and sets the payroll start date editor to
 * ignore blanks. That order matters, because the loaders run before _main is assigned.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using AppLib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlSettingsVer2.xaml
    /// </summary>
    public partial class pnlSettingsVer2: UserControl
    {
        /// <summary>
        /// Stays null while both dropdown loaders run in the constructor, and also if either loader
        /// throws, since the catch then skips the assignment.
        /// </summary>
        MainWindow _main = null;
        DataTable dtVersion = null;
        DataTable dtCategory = null;

        DateTimeFormat_HourFormat _datetimeHourformat = default(DateTimeFormat_HourFormat);

        int _MiniMapCount = 0;
        
        bool bAllowUpdate = false;
        bool bSending = false;
        bool bUpdateCurrent = false;

        #region Variable Declaration

        string DayWork = string.Empty;
        string DayRestday = string.Empty;

        string ColorWorking = string.Empty;
        string ColorHoliday = string.Empty;
        string ColorRestday = string.Empty;
        string ColorOffday = string.Empty;
        string ColorLeaveType = string.Empty;
        string Name_Working = string.Empty;
        string Name_Holiday = string.Empty;
        string Name_Restday = string.Empty;
        string Name_Offday = string.Empty;
        string Name_LeaveType = string.Empty;
        string Name_Absent = string.Empty;
        string W_Work = string.Empty;
        string W_OT = string.Empty;
        string W_DiffOT = string.Empty;
        string W_total = string.Empty;

        string H_Work = string.Empty;
        string H_OT = string.Empty;
        string H_DiffOT = string.Empty;
        string H_total = string.Empty;

        string R_Work = string.Empty;
        string R_OT = string.Empty;
        string R_DiffOT = string.Empty;
        string R_total = string.Empty;

        string O_Work = string.Empty;
        string O_OT = string.Empty;
        string O_DiffOT = string.Empty;
        string O_total = string.Empty;

        /// <summary>
        /// The rounding settings form a grid of type, unit and pay calculation for the hourly,
        /// daily and monthly cases, and the OT fields below repeat that grid.
        /// </summary>
        string sRoundHourlyType = string.Empty;
        string sRoundDailyType = string.Empty;
        string sRoundMonthlyType = string.Empty;

        string sRoundHourlyUnit = string.Empty;
        string sRoundDailyUnit = string.Empty;
        string sRoundMonthlyUnit = string.Empty;

        string sRoundHourlyPayCalc = string.Empty;
        string sRoundDailyPayCalc = string.Empty;
        string sRoundMonthlyPayCalc = string.Empty;

        string sOTRoundHourlyType = string.Empty;
        string sOTRoundDailyType = string.Empty;
        string sOTRoundMonthlyType = string.Empty;

        string sOTRoundHourlyUnit = string.Empty;
        string sOTRoundDailyUnit = string.Empty;
        string sOTRoundMonthlyUnit = string.Empty;

        string sOTRoundHourlyPayCalc = string.Empty;
        string sOTRoundDailyPayCalc = string.Empty;
        string sOTRoundMonthlyPayCalc = string.Empty;

        /// <summary>
        /// These integer fields pair with the string fields above, with one per day type or per
        /// work/OT/DiffOT column.
        /// </summary>
        int iCol_Working = 0;
        int iCol_Holiday = 0;
        int iCol_Restday = 0;
        int iCol_Offday = 0;
        int iCol_LeaveType = 0;

        int iDay_Work = 0;
        int iDay_Restday = 0;

        int iW_Work = 0;
        int iW_OT = 0;
        int iW_DiffOT = 0;

        int iH_Work = 0;
        int iH_OT = 0;
        int iH_DiffOT = 0;

        int iR_Work = 0;
        int iR_OT = 0;
        int iR_DiffOT = 0;

        int iO_Work = 0;
        int iO_OT = 0;
        int iO_DiffOT = 0;

        bool bSaved = false;

        #endregion

        public pnlSettingsVer2(MainWindow main)
        {
            try
            {
                // This has to run first, because the combo boxes and txtPayrollStartDate only
                // exist once the XAML has been loaded.
                InitializeComponent();
                LoadDropdownDefaultPayroll();
                LoadDropdownItems();
                _main = main;
                // An exception in any earlier step jumps straight to the empty catch, so this
                // setting would then stay at its default.
                txtPayrollStartDate.IgnoreBlank = true;
            }
            catch
            {
            }
        }
        protected void LoadDropdownItems()
        {
            // Each list is cleared before it is filled, so calling this method again does not
            // duplicate the entries.
            cboDateFormat.Items.Clear();
            cboDateFormat.Items.Add("DD/MM/YYYY");
            cboDateFormat.Items.Add("YYYY/MM/DD");
            cboDateFormat.Items.Add("MM/DD/YYYY");

            cboTimeFormat.Items.Clear();
            cboTimeFormat.Items.Add("24 Hours");
            cboTimeFormat.Items.Add("12 Hours");

            cboHourFormat.Items.Clear();
            // The hours-and-minutes entry is added first and the decimal entry second, so index 0
            // is hours and minutes; code that reads the selection by index depends on this order.
            cboHourFormat.Items.Add("ACTUAL");
            cboHourFormat.Items.Add("DECIMAL");

            // The mini map choices are stored as text from "1" to "3", so any code that uses the
            // selection as a count has to parse it first.
            cboMiniMapCount.Items.Clear();
            cboMiniMapCount.Items.Add("1");
            cboMiniMapCount.Items.Add("2");
            cboMiniMapCount.Items.Add("3");
        }
    }
}

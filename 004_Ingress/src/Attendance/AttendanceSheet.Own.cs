/*
 * Holds the column-name constants, the state shared across the attendance sheet's partial class,
 * and two small lateness helpers. The constants name the DataRow columns the sheet reads and
 * writes. The fields hold editing flags, loaded tables, view switches and the rules the sheet is
 * read with, and every part of the class reads and writes the same instance. NewAttendanceData
 * builds the empty queue of rows waiting to be saved. fn_cal_in and fn_cal_done compare a punch
 * with its scheduled minute, apply a grace, and write late or early minutes straight into the
 * first row of the array they are given.
 */
using AppLib.lib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Ingress.Attendance
{
    public partial class AttendanceSheet
    {
        // Column names of the sheet rows that SaveWholeRow reads and writes (named after themselves).
        private const string COL_ADD = "COL_ADD";
        private const string COL_ADJUSTMENT_AMT = "COL_ADJUSTMENT_AMT";
        private const string COL_AND = "COL_AND";
        private const string COL_API = "COL_API";
        private const string COL_ARG = "COL_ARG";
        private const string COL_ATT_DEVICE_ID_1 = "COL_ATT_DEVICE_ID_1";
        private const string COL_ATT_DEVICE_ID_2 = "COL_ATT_DEVICE_ID_2";
        private const string COL_ATT_DEVICE_ID_3 = "COL_ATT_DEVICE_ID_3";
        private const string COL_ATT_TRANS_DOING = "COL_ATT_TRANS_DOING";
        private const string COL_ATT_TRANS_IN = "COL_ATT_TRANS_IN";
        private const string COL_ATT_TRANS_OT = "COL_ATT_TRANS_OT";
        private const string COL_ATT_TRANS_OUT = "COL_ATT_TRANS_OUT";
        private const string COL_ATT_TRANS_RESUME = "COL_ATT_TRANS_RESUME";
        private const string COL_BTN = "COL_BTN";
        private const string COL_CAMERA_IN = "COL_CAMERA_IN";
        private const string COL_CAMERA_OUT = "COL_CAMERA_OUT";
        private const string COL_CHECK1 = "COL_CHECK1";
        private const string COL_CHECK2 = "COL_CHECK2";
        private const string COL_CHECK_RECORD = "COL_CHECK_RECORD";
        private const string COL_DATE = "COL_DATE";
        private const string COL_DATE_IN_1 = "COL_DATE_IN_1";
        private const string COL_DATE_IN_2 = "COL_DATE_IN_2";
        private const string COL_DATE_OUT_1 = "COL_DATE_OUT_1";
        private const string COL_DATE_OUT_2 = "COL_DATE_OUT_2";
        /// <summary>
        /// Unlike its neighbours, this constant's value is "IsCalculate" rather than its own name,
        /// so any row lookup through COL_DAY_TYPE_STATUS reaches the IsCalculate column.
        /// </summary>
        private const string COL_DAY_TYPE_STATUS = "IsCalculate";
        private const string COL_EA = "COL_EA";
        private const string COL_EARLY_OUT = "COL_EARLY_OUT";
        private const string COL_EARN = "COL_EARN";
        private const string COL_EVT_ID_1 = "COL_EVT_ID_1";
        private const string COL_EVT_ID_2 = "COL_EVT_ID_2";
        private const string COL_EVT_ID_3 = "COL_EVT_ID_3";
        private const string COL_EXCU = "COL_EXCU";
        private const string COL_JOA_ID = "COL_JOA_ID";
        private const string COL_JOBS_FREE = "COL_JOBS_FREE";
        private const string COL_JOB_AUTOID = "COL_JOB_AUTOID";
        private const string COL_JOB_STATUS = "COL_JOB_STATUS";
        private const string COL_LATE = "COL_LATE";
        private const string COL_LATE1 = "COL_LATE1";
        private const string COL_LATE_HR = "COL_LATE_HR";
        private const string COL_MASS = "COL_MASS";
        private const string COL_MEAL_DED_HR = "COL_MEAL_DED_HR";
        private const string COL_NO = "COL_NO";
        private const string COL_NW1 = "COL_NW1";
        private const string COL_ODD_DAYS_TYPE = "COL_ODD_DAYS_TYPE";
        private const string COL_ORD_A = "COL_ORD_A";
        private const string COL_ORD_A_HRS = "COL_ORD_A_HRS";
        private const string COL_ORD_B = "COL_ORD_B";
        private const string COL_ORD_B_HRS = "COL_ORD_B_HRS";
        private const string COL_ORD_C = "COL_ORD_C";
        private const string COL_ORD_C_HRS = "COL_ORD_C_HRS";
        private const string COL_OTHER1 = "COL_OTHER1";
        private const string COL_OTHER2 = "COL_OTHER2";
        private const string COL_READER_ID_1 = "COL_READER_ID_1";
        private const string COL_READER_ID_2 = "COL_READER_ID_2";
        private const string COL_READER_ID_3 = "COL_READER_ID_3";
        private const string COL_REMAINING = "COL_REMAINING";
        private const string COL_REMARK_1 = "COL_REMARK_1";
        private const string COL_REMARK_2 = "COL_REMARK_2";
        private const string COL_REMARK_3 = "COL_REMARK_3";
        private const string COL_SCHEDULED_STATUS = "COL_SCHEDULED_STATUS";
        private const string COL_SHIFTA = "COL_SHIFTA";
        private const string COL_SHIFTB = "COL_SHIFTB";
        private const string COL_SHIFT_NO = "COL_SHIFT_NO";
        private const string COL_STAFF_ID_1 = "COL_STAFF_ID_1";
        private const string COL_STAFF_ID_2 = "COL_STAFF_ID_2";
        private const string COL_STATUS = "COL_STATUS";
        private const string COL_SUB_OT_HRS = "COL_SUB_OT_HRS";
        private const string COL_SUB_REGULAR_HRS = "COL_SUB_REGULAR_HRS";
        private const string COL_SVLev = "COL_SVLev";
        private const string COL_TIME_IN_1 = "COL_TIME_IN_1";
        private const string COL_TIME_IN_2 = "COL_TIME_IN_2";
        private const string COL_TIME_OUT_1 = "COL_TIME_OUT_1";
        private const string COL_TIME_OUT_2 = "COL_TIME_OUT_2";
        private const string COL_TOTAL = "COL_TOTAL";
        private const string COL_TOTAL_HR = "COL_TOTAL_HR";
        private const string FLAG_ADD = "FLAG_ADD";
        private const char SEPARATOR = ',';

        // Fields the pieces share.
        private int focusedRowHandle = -1;
        private string clockingFieldName = string.Empty;
        private DevExpress.Xpf.Grid.CellValueChangedEventArgs lastCellChange;
        private DataTable dtAttnSheet;
        /// <summary>
        /// These tables start with no columns; whoever first fills them has to define their schema
        /// before rows can be added.
        /// </summary>
        private DataTable changedRows = new DataTable();
        private DataTable importedLeaves = new DataTable();
        private DataRow newChangeRow;
        private Hashtable sheetParams;
        private Dictionary<string, string> dayTypeCaptions = new Dictionary<string, string>();
        private bool isEditing, suppressHandlers, clockingChanged, firstComboChangeIgnored, suppressCellChanges, isSettingShortMin;
        private bool showDailyTotals, showAutoCalcOT, showDiffOT, showBreakResume, showOTDone;
        private string dateSelectionTag = string.Empty, aglHmSPlkXU = string.Empty, jobQueryString = string.Empty;
        private string strQuery = string.Empty, remarkAuditTrail = string.Empty;
        /// <summary>
        /// leaveChanges has no initializer and stays null until something assigns it, while
        /// auditChanges and dtJobCost start as empty tables with no columns.
        /// </summary>
        private DataTable leaveChanges, auditChanges = new DataTable(), dtJobCost = new DataTable();
        /// <summary>
        /// The initializer calls a static method because a field initializer cannot use instance
        /// members, so every sheet starts with its own empty three-column queue.
        /// </summary>
        private DataTable attendanceData = NewAttendanceData();
        private DataRow selectedRow;
        private bool isFilterResetting, isEditState, isInitialized, firstChangeIgnored, isLoading, skipAuditCheck;
        private bool ExternalChange, isDontScan, m_isFreezeSheet, m_isRecalculateAll;
        /// <summary>
        /// DateTime.Now is read when the sheet object is constructed, so scanDate starts at that
        /// local time; dtTimeClick starts at DateTime.MinValue until assigned.
        /// </summary>
        private DateTime dtTimeClick, scanDate = DateTime.Now;

        // The rules the sheet is read with (AttendanceCore).
        private bool m_read_from_original, m_recalculate_all, m_autoAbsent, flat;
        private int m_absentMinHr, middleShiftBreak, LateInGracePeriod, EarlyOutGracePeriod;
        private string bgcolor_late = string.Empty;

        // Whether each of the four day types (work, rest, off, holiday) is calculated.
        private bool[] isCalculateDayType = new bool[4];

        // The job-cost view's filters: the day string's format, the users chosen and the day-type filters.
        private const string DateFormat = "yyyy-MM-dd";
        private object userSelection;
        private string strDayMatchQuery = "strDayMatchQuery", strDayNARostQuery = "strDayNARostQuery", strDayNAUserQuery = "strDayNAUserQuery",
            strDayNAQuery = "strDayNAQuery", strDayNASchQuery = "strDayNASchQuery", strDayAbsentQuery = "strDayAbsentQuery", strDayHolidayQuery = "strDayHolidayQuery";

        // The rows queued for saving: user, date and schedule of each edited row.
        private static DataTable NewAttendanceData()
        {
            // Each column is added by name alone, which gives it type string, so user id, date and
            // schedule are queued as text and readers must convert them back.
            DataTable dt = new DataTable();
            dt.Columns.Add("att_userid");
            dt.Columns.Add("att_cDate");
            dt.Columns.Add("att_iSche");
            return dt;
        }

        // Late minutes for an "in" type punch: counted only past the grace, as the full gap to the
        // scheduled time, written to the row's column in GetTotalShort form.
        private void fn_cal_in(DataRow[] dr, int sche, int total, int grace, string column, int leave, int hour)
        {
            // The late figure is thrown away here; this overload serves callers that only need the
            // cell written.
            decimal late = 0;
            fn_cal_in(dr, sche, total, grace, column, leave, hour, ref late);
        }

        /// <summary>
        /// Same rule, but late is also returned through ref, so a caller can reuse the figure
        /// without reading the cell back.
        /// </summary>
        private void fn_cal_in(DataRow[] dr, int sche, int total, int grace, string column, int leave, int hour, ref decimal late)
        {
            // The threshold includes the grace, but the value is the whole gap from the scheduled
            // time. Example: sche 480, grace 5, total 490 passes since 490 > 485, and
            // GetTotalShort(10) is stored, not 5. A total of 485 or less gives 0.
            // Convert.ToDecimal parses the string with the current culture, so a non-numeric
            // result throws FormatException.
            late = total > sche + grace ? Convert.ToDecimal(clsFuncs.GetTotalShort(total - sche)) : 0;
            // Only dr[0] is written, so dr must hold at least one row, or the index throws.
            dr[0][column] = late;
        }

        // Early minutes for an "out" type punch: counted only before the grace, as the full gap to
        // the scheduled time.
        private void fn_cal_done(DataRow[] dr, int sche, int total, int grace, string column, int leave, int hour)
        {
            // Mirror of the late rule, for leaving early. Example: sche 1020, grace 10, total 1000
            // passes because 1010 > 1000, and GetTotalShort(20) is written. A total of 1010 or
            // later gives 0. The 0 branch is widened to decimal, so the column always receives a
            // decimal.
            dr[0][column] = sche - grace > total ? Convert.ToDecimal(clsFuncs.GetTotalShort(sche - total)) : 0;
        }
    }
}

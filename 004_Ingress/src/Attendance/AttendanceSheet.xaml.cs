/*
 * Loads attendance sheet rows for a chosen period in a BackgroundWorker and shows them in a
 * DevExpress grid. ShowPanel and ShowPanelDateRange follow the same path: rebuild the user list
 * table, refresh the language, privilege buttons and combo boxes, then run a worker that fetches
 * remarks and the sheet table from AttendanceCore and copies style columns onto each row's in/out
 * remark. The completion handler runs on the UI thread: it tags unique leave rows, trims the sheet
 * at the limit row, then hands the table to generate_sheet or to GetJobCostData. The static
 * _remarkCollection, _leaveCollection and _scheCollection, and dtLeave, are written by the worker
 * and read later by the completion handler. The window stays disabled from construction until a
 * completion handler re-enables it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data.Common;
using System.Data;

using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Security.Principal;


namespace Ingress.Attendance
{
    public partial class AttendanceSheet : UserControl
    {
        private List<Remark> m_remarks;
        /// <summary>
        /// Static, so every instance of this control shares one list; the sheet call fills it by
        /// ref during each load.
        /// </summary>
        public static List<LeaveType> _leaveCollection;
        /// <summary>
        /// Shared schedule list that the sheet call fills by ref on every load.
        /// </summary>
        public static List<AppLib.model.Schedule> _scheCollection;
        /// <summary>
        /// Shared remark list loaded at the start of each worker run; the completion handler never
        /// reads it, but the decoration loops look up remark ids in it.
        /// </summary>
        public static List<Remark> _remarkCollection;

        /// <summary>
        /// Date period key for the current load; ShowPanel turns it into the cboDate index and
        /// compares it with SystemSettings.ModuleName to decide whether remarks are reloaded.
        /// </summary>
        string m_sDateSelection = string.Empty;
        /// <summary>
        /// Last language applied to the labels, so PopulateMultilingual reruns only when
        /// SystemSettings.LanguageCode has changed since the previous load.
        /// </summary>
        string m_languageCode = string.Empty;
        string m_userID = string.Empty;
        string m_shiftID = string.Empty;
        string m_deptID = string.Empty;
        string m_locationID = string.Empty;
        string m_timeZone = string.Empty;
        bool m_isMissPunch = false;
        bool m_isCheckingTime = true;
        bool m_isCheckingDecimal = false;
        bool m_isFreezeUI = false;
        /// <summary>
        /// Reset to false whenever a panel is shown with isFromOriginal false, and passed to the
        /// clsSQL sheet and job queries.
        /// </summary>
        bool m_isFromOriginal = false;
        bool m_isShortMin = false;
        bool m_isReloadUI = false;
        /// <summary>
        /// Custom range recorded by ShowPanelDateRange; ShowPanel uses its own locals instead.
        /// </summary>
        DateTime m_dTimeStart;
        DateTime m_dTimeEnd;

        public DataTable dtUser;
        /// <summary>
        /// Recreated with user_id, user_name and user_group columns at the start of every panel
        /// load.
        /// </summary>
        DataTable dtUserList;
        /// <summary>
        /// Remark table that is cleared and disposed at the start of each load.
        /// </summary>
        DataTable _dtallremaks = new DataTable();
        /// <summary>
        /// Leave rows that the sheet call fills by ref in the worker; the completion handler then
        /// adds an out_id column and fills it.
        /// </summary>
        DataTable dtLeave;
        DataRow dr;
        DataRowView drv;

        /// <summary>
        /// Child view that receives the loaded table when the sheet is not frozen or a full
        /// recalculation is requested, and always from ShowPanelDateRange.
        /// </summary>
        GenerateSheet generate_sheet;
        WinSelectDateRange win_dateSelection;
        winClocking win_clocking;
        winAttPhoto win_photo;
        winDownloadAtt win_download_att;
        winImportLeave win_import;
        winJobList win_job;

        int indLog_Sheet;
        int indLog_Clocking;

        public bool bAllUser = true;
        bool[] bEntry = { false, false, false, false };
        string m_dayTypeStrings = string.Empty;
        string m_sDateSelection_temp = string.Empty;
        bool bOriginal = false;
        bool bSummary = false;
        bool bClocking = false;
        bool bLeave = false;
        bool bJobCost = false;
        bool bMissPunch = false;

        DevExpress.Xpf.Grid.TableViewHitInfo downHitInfo;
        Dictionary<string, string> dMissPunch = new Dictionary<string, string>();

        /// <summary>
        /// Builds the control and disables the host window; it stays disabled until the completion
        /// handler of ShowPanel or ShowPanelDateRange re-enables it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AttendanceSheet() {
            InitializeComponent();

            // m_userID still holds its empty initial value here, so the user box starts blank with
            // no tooltip.
            txtUser.Text = m_userID;
            txtUser.ToolTip = null;

            MainWindow.DisableWindow(this, true);
        }

        /// <summary>
        /// Loads the sheet for a named date period. Synchronous setup runs on the calling thread,
        /// the data fetch and remark decoration run in a BackgroundWorker, and the completion
        /// handler filters the table and picks either generate_sheet or the job-cost grid path.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowPanel(string sDateSelection, bool isReloadUI, bool isFromOriginal)
        {
            m_sDateSelection = sDateSelection;

            // Rebuilt on every call, so user rows from a previous load are dropped.
            dtUserList = new DataTable();
            dtUserList.Columns.Add("user_id", typeof(string));
            dtUserList.Columns.Add("user_name", typeof(string));
            dtUserList.Columns.Add("user_group", typeof(int));

            // Both default to now, and the sheet call overwrites them by ref. The lambdas capture
            // these locals, so the completion handler sees the worker's values.
            DateTime dTimeStart = DateTime.Now;
            DateTime dTimeEnd = DateTime.Now;
            // Never changed in this method, so GetJobCostData is called from here with both flags
            // false and rewrites no time or hour text.
            bool isCheckingDecimal = false;
            bool isCheckingTime = false;
            bool isLimit = false;
            bool isFreezeUI = true;
            try
            {
                // The assignment stores the global short-minute flag in m_isShortMin and ticks the
                // checkbox with the same value.
                chkShortMin.IsChecked = (m_isShortMin = MainWindow.gShortMin_Visible);

                // UI language
                if (m_languageCode != SystemSettings.LanguageCode)
                {
                    PopulateMultilingual();
                    m_languageCode = SystemSettings.LanguageCode;
                }

                // enable/disable controls by privilege
                btnEdit.IsEnabled = UserPrivilege.Attendance.EditAttendance;
                btnGenerate.IsEnabled = UserPrivilege.Attendance.GenerateAttendance;
                btnDownload.IsEnabled = UserPrivilege.Attendance.DownloadTransactionLog;
                btnExport.IsEnabled = UserPrivilege.Attendance.ExportAttendance;

                if (!isFromOriginal)
                    m_isFromOriginal = false;

                // Applies access rules before the combo boxes are set and before data loads, so
                // the worker sees the current permission state.
                SetAccessAttendanceAndPermission(isFromOriginal);

                if (isReloadUI)
                    PopulateComboBox_Language();

                // Sets the date combo to match the requested period key; the key is also copied to
                // m_sDateSelection_temp.
                cboDate.SelectedIndex = GetSelectDate(m_sDateSelection);
                m_sDateSelection_temp = m_sDateSelection;

                cboDayType.SelectedIndex = DayTypeStringToInt(m_dayTypeStrings);

                // Columns auto-fit only on a primary screen wider than 1440 pixels: 1920 gives
                // true, 1366 gives false.
                tableView1.AutoWidth = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width > 1440);
                AddConfiguredAbsentInName();

                // Progress indicator stays up until the completion handler collapses it.
                marqueeProgressBarEdit1.Visibility = Visibility.Visible;

                // Releases the previous remark table and forces a garbage collection before the
                // new load allocates fresh tables.
                _dtallremaks.Clear();
                _dtallremaks.Dispose();
                GC.Collect();

                string sLimit = string.Empty;
                // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised on the thread
                // that started the worker, which here is the UI thread, so grid and button updates
                // belong in that handler.
                using (System.ComponentModel.BackgroundWorker Worker = new System.ComponentModel.BackgroundWorker())
                {
                    Worker.DoWork += (sender, e) =>
                    {
                        // Remarks load first. If none come back, e.Result is never set, so the
                        // completion handler gets null, skips all data work and only re-enables
                        // the UI.
                        _remarkCollection = Remarks_Get();
                        if (_remarkCollection != null && _remarkCollection.Count > 0)
                        {
                            // These AttendanceCore values are static and shared, so they are
                            // assigned right before the sheet call to carry this control's
                            // settings into it.
                            AttendanceCore.flatSelect = flat;
                            AttendanceCore.LateIn_Duration = MainWindow.gLateInOutDuration;
                            AttendanceCore.middleShiftBreakHour = middleShiftBreak;
                            AttendanceCore.LateInGracePeriod = LateInGracePeriod;
                            AttendanceCore.EarlyOutGracePeriod = EarlyOutGracePeriod;
                            int countProgress = 0;
                            // Returns the sheet table and also fills, by ref, leaves, dtLeave, the
                            // start/end range, isLimit, the limit string and schedules. The first
                            // callback may replace the remark list; the second adds progress steps
                            // into countProgress.
                            DataTable dtSheet = AttendanceCore.Sheet_Get_O1N_UPDATEDBY_SELROTRA_1(m_read_from_original, m_recalculate_all, UserPrivilege.Attendance.AccessData, m_autoAbsent, m_absentMinHr, m_sDateSelection, bgcolor_late, ref _leaveCollection, ref dtLeave, ref dTimeStart, ref dTimeEnd, ref isLimit, ref sLimit, ref _scheCollection, remarks => _remarkCollection = remarks, p => countProgress += p);

                            // For this one selection key the remark list is fetched again after
                            // the sheet call, replacing whatever the callback left.
                            if (m_sDateSelection.Equals(SystemSettings.ModuleName))
                            {
                                _remarkCollection = Remarks_Get();
                            }
                            // Decoration needs rows and remarks; otherwise the table goes back
                            // unchanged.
                            if (dtSheet.Rows.Count > 0 && _remarkCollection!=null && _remarkCollection.Count>0)
                            {
                                // _count and _currCount drive the percentage sent to the main
                                // window after each row.
                                int _count = dtSheet.Rows.Count, _currCount = 0;
                                // Both remark columns must exist; if either is missing, no row is
                                // decorated.
                                if (dtSheet.Columns.Contains("in_remark") && dtSheet.Columns.Contains("out_remark"))
                                {
                                    foreach (DataRow _datarow in dtSheet.Rows)
                                    {
                                        _currCount++;
                                        // in_remark holds a numeric remark id. Text that does not
                                        // parse as a number is left as it is, and its style
                                        // columns stay unset.
                                        long _remarkId = 0;
                                        string _inRemarkStr = _datarow["in_remark"].ToString();
                                        if (!String.IsNullOrEmpty(_inRemarkStr))
                                        {
                                            if (long.TryParse(_inRemarkStr, out _remarkId))
                                            {
                                                if (_remarkId > 0)
                                                {

                                                    // The id is matched against iRemark, and that
                                                    // remark's text, upper-cased and trimmed, becomes
                                                    // the style key. For example, id 12 whose text is "
                                                    // late " is looked up as "LATE".
                                                    _inRemarkStr = _remarkCollection.Where(c => c.iRemark == _remarkId).FirstOrDefault().sRemark.ToUpper().Trim();
                                                    _remarkStyle style = _remarkStyleGet(_inRemarkStr);
                                                    // A found style fills colour, sequence, the two
                                                    // preceding-data values and the abbreviation;
                                                    // without a style only the sequence is set.
                                                    if (style != null)
                                                    {
                                                        _datarow["in_remark_bgcolor"] = style._datacolorconverted;// bg color
                                                        _datarow["in_remark_sequence"] = style.sequence;// sequence
                                                        _datarow["in_remark_preceedby_Data_1"] = style.preceedbyData1.ToString();//preceedby data1
                                                        _datarow["in_remark_preceedby_Data_2"] = style.preceedbyData2.ToString();//preceedby data2
                                                        _datarow["in_remark_abbr"] = style.abbr.ToString();
                                                    }
                                                    else
                                                    {
                                                        // Remarks with no style fall back to sequence 99.
                                                        _datarow["in_remark_sequence"] = 99;
                                                    }
                                                }
                                                else
                                                {
                                                    // Ids of zero or less also get sequence 99 and no
                                                    // style columns.
                                                    _datarow["in_remark_sequence"] = 99;
                                                }
                                            }
                                        }
                                        // Same lookup for the out remark, written to the out_
                                        // columns, with its own id variable.
                                        string _outRemarkStr = _datarow["out_remark"].ToString();
                                        long _remarkId1 = 0;
                                        if (!String.IsNullOrEmpty(_outRemarkStr))
                                        {
                                            if (long.TryParse(_outRemarkStr, out _remarkId1))
                                            {
                                                if (_remarkId1 > 0)
                                                {

                                                    _outRemarkStr = _remarkCollection.Where(c => c.iRemark == _remarkId1).FirstOrDefault().sRemark.ToUpper().Trim();
                                                    _remarkStyle style = _remarkStyleGet(_outRemarkStr);
                                                    if (style != null)
                                                    {
                                                        _datarow["out_remark_bgcolor"] = style._datacolorconverted;
                                                        _datarow["out_remark_sequence"] = style.sequence;// sequence
                                                        _datarow["out_remark_preceedby_Data_1"] = style.preceedbyData1.ToString();//preceedby data1
                                                        _datarow["out_remark_preceedby_Data_2"] = style.preceedbyData2.ToString();//preceedby data2
                                                        _datarow["out_remark_abbr"] = style.abbr.ToString();
                                                    }
                                                    else
                                                    {
                                                        _datarow["out_remark_sequence"] = 99;
                                                    }
                                                }
                                                else
                                                {
                                                    _datarow["out_remark_sequence"] = 99;
                                                }
                                            }
                                        }
                                        // Integer percentage of rows done: with 50 rows, after the
                                        // 10th row 10*100/50 = 20.
                                        MainWindow.AppWindow.UI_Message(_currCount * 100 / _count);                                                                           
                                    }
                                }
                            }

                            // Result layout read by the completion handler: [0] success flag, [1]
                            // sheet table, [2] limit string.
                            e.Result = new object[] { true, dtSheet, sLimit };
                        }
                    };
                    // Runs on the UI thread after DoWork ends, whether or not data was loaded.
                    Worker.RunWorkerCompleted += (sender, e) =>
                    {
                        btnGenerate.IsEnabled = true;
                        // Null when the remark list was empty, because DoWork then sets no result.
                        object[] res = (object[])e.Result;
                        if (res != null && (bool)res[0]) // loaded data
                        {
                            // Column is added once and then reused on later loads.
                            if (!dtLeave.Columns.Contains("out_id"))
                                dtLeave.Columns.Add("out_id", typeof(int));
                            // A leave row gets out_id equal to its own index only when exactly one
                            // row shares its type, start, end and total minutes. Two identical
                            // rows at 0 and 1 each find two matches and keep no out_id; a unique
                            // row at 2 gets out_id 2.
                            for (int i = 0; i < dtLeave.Rows.Count; i++)
                            {
                                DataRow[] arr = dtLeave.Select(
                                     " leave_type_id=" + dtLeave.Rows[i]["leave_type_id"].ToString()
                                    + " AND leave_start='" + ((DateTime)dtLeave.Rows[i]["leave_start_o"]).ToString("yyyy-MM-dd hh:mm:ss") + "'"
                                    + " AND leave_end='" + ((DateTime)dtLeave.Rows[i]["leave_end_o"]).ToString("yyyy-MM-dd hh:mm:ss") + "'"
                                    + " AND total_min=" + dtLeave.Rows[i]["total_min"].ToString());
                                if (arr.Length == 1)
                                    dtLeave.Rows[i]["out_id"] = i;
                            }

                            DataTable dtSheet = (DataTable)res[1];
                            // The limit string is split on ';' into four parts, read as two
                            // user_id/date pairs.
                            string[] sLimits = ((string)res[2]).Split(';');

                            // isLimit is overwritten here with "table has rows", replacing the
                            // value the sheet call set by ref.
                            if (isLimit = dtSheet.Rows.Count > 0)
                            {
                                // Finds the rows matching either user/date pair from the limit
                                // string.
                                DataRow[] dr = dtSheet.Select(
                                      " (user_id = '" + sLimits[0] + "'"
                                    + "  AND date = '" + sLimits[1] + "')"
                                    + " OR (user_id = '" + sLimits[2] + "'"
                                    + "  AND date = '" + sLimits[3] + "')");
                                if (dr.Length > 0)
                                {
                                    // The matches are copied into a clone so the first match's
                                    // date can be read as the cut-off.
                                    DataTable dt = dtSheet.Clone();
                                    foreach (DataRow r in dr) dt.ImportRow(r);

                                    // Keeps only rows whose date, with dashes removed, compares as
                                    // a string greater than or equal to the first matched row's
                                    // date value. CopyToDataTable builds a new table.
                                    dtSheet = dtSheet.AsEnumerable().Where(r => r.Field<string>("date").Replace("-", string.Empty).CompareTo(dt.Rows[0]["date"].ToString()) >= 0).CopyToDataTable();
                                }
                            }

                            // Adds the weekday column used by the grid if the sheet does not
                            // already have one.
                            if (!dtSheet.Columns.Contains("dayofweek")) dtSheet.Columns.Add("dayofweek");
                            foreach (DataRow r in dtSheet.Rows)
                            {
                                // Dates must be exact yyyy-MM-dd text; anything else makes
                                // ParseExact throw.
                                DateTime thisday = DateTime.ParseExact(r["date"].ToString(), "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
                                // First three letters of the culture's day name, e.g. "Monday"
                                // becomes "Mon" under an English culture.
                                r["dayofweek"] = SystemSettings.CultureInfo.DateTimeFormat.GetDayName(thisday.DayOfWeek).Substring(0, 3);
                            }

                            // A sheet that is not frozen, or a full recalculation, goes to
                            // generate_sheet. Otherwise the grid is bound directly with job-cost
                            // details, and the database is queried again if the sheet came back
                            // empty.
                            if (!m_isFreezeSheet || m_isRecalculateAll)
                                generate_sheet.ShowPanel(m_sDateSelection, dtSheet, dTimeStart, dTimeEnd, isCheckingDecimal, isCheckingTime, isLimit);
                            else
                            {
                                if (dtSheet.Rows.Count == 0) dtSheet = AppLib.lib.clsSQL.Attn_Sheet_Get(m_isFromOriginal, dTimeStart, dTimeEnd, m_sDateSelection);
                                GetJobCostData(dtSheet, dTimeStart, dTimeEnd, isCheckingDecimal, isCheckingTime);
                                dtSheet.Dispose();
                            }
                            // Totals and column visibility are refreshed after either branch has
                            // bound its data.
                            Calculation_Total();
                            Generate_Display_Hide();
                        }

                        // enable UI
                        btnExport.IsEnabled = btnExport.IsEnabled && (gridControl1.VisibleRowCount > 0);
                        MainWindow.DisableWindow(this, false);
                        // Restores the application's idle timeout once loading has finished.
                        MainWindow.IdleTimeOut = gIdleTimeOut;
                        marqueeProgressBarEdit1.Visibility = Visibility.Collapsed;
                    };
                    // Returns at once; the rest of the load happens in the worker and its
                    // completion handler.
                    Worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Catches only errors raised during the synchronous setup above. An exception
                // inside DoWork is caught by the worker and passed to the completion handler
                // instead.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.ToString(), "ShowPanel", ex.ToString());
            }
        }

        /// <summary>
        /// Same load flow as ShowPanel, but for an explicit start/end range. It shows the range as
        /// text, forces the date combo to index 10, sends no progress, marks rows when all users
        /// are shown, and always hands the table to generate_sheet.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowPanelDateRange(string sDateSelection, DateTime dTimeStart, DateTime dTimeEnd, bool isReloadUI, bool isFromOriginal)
        {
            // The range is stored in fields, and the parameters themselves are passed by ref to
            // the sheet call, so the worker can change them.
            m_sDateSelection = sDateSelection;
            m_dTimeStart = dTimeStart;
            m_dTimeEnd = dTimeEnd;
            
            dtUserList = new DataTable();
            dtUserList.Columns.Add("user_id", typeof(string));
            dtUserList.Columns.Add("user_name", typeof(string));
            dtUserList.Columns.Add("user_group", typeof(int));

            // Never changed here, so generate_sheet always receives false for both checks from
            // this method.
            bool isCheckingDecimal = false;
            bool isCheckingTime = false;
            bool isLimit = false;
            try
            {
                chkShortMin.IsChecked = (m_isShortMin = MainWindow.gShortMin_Visible);

                // UI language
                if (m_languageCode != SystemSettings.LanguageCode)
                {
                    PopulateMultilingual();
                    m_languageCode = SystemSettings.LanguageCode;
                }

                // enable/disable controls by privilege
                btnEdit.IsEnabled = UserPrivilege.Attendance.EditAttendance;
                btnGenerate.IsEnabled = UserPrivilege.Attendance.GenerateAttendance;
                btnDownload.IsEnabled = UserPrivilege.Attendance.DownloadTransactionLog;
                btnExport.IsEnabled = UserPrivilege.Attendance.ExportAttendance;

                if (!isFromOriginal)
                    m_isFromOriginal = false;

                SetAccessAttendanceAndPermission(isFromOriginal);

                if (isReloadUI)
                    PopulateComboBox_Language();

                // Shows the range as "start - end" using the app's date formatting.
                tblSelectDate.Text = AppLib.Data.Function.Process_DateTime(dTimeStart, string.Empty, true, false) + " - " + AppLib.Data.Function.Process_DateTime(dTimeEnd, string.Empty, true, false);

                tableView1.AutoWidth = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width > 1440);
                AddConfiguredAbsentInName();

                // Fixed combo index for a custom range, used instead of GetSelectDate.
                cboDate.SelectedIndex = 10;
                m_sDateSelection_temp = m_sDateSelection;

                cboDayType.SelectedIndex = DayTypeStringToInt(m_dayTypeStrings);

                marqueeProgressBarEdit1.Visibility = Visibility.Visible;

                _dtallremaks.Clear();
                _dtallremaks.Dispose();

                // Read on the UI thread before the worker starts: true when the user box shows the
                // localized all-user label.
                bool isAllUser = (txtUser.Text == clsFuncs.PopulateMultilangual("wd_all_user"));
                string sLimit = string.Empty;
                // Worker behaves as in ShowPanel: DoWork on a pool thread, completion on the UI
                // thread, and no result when there are no remarks.
                using (System.ComponentModel.BackgroundWorker Worker = new System.ComponentModel.BackgroundWorker())
                {
                    Worker.DoWork += (sender, e) =>
                    {
                        _remarkCollection = Remarks_Get();
                        if (_remarkCollection != null && _remarkCollection.Count > 0)
                        {
                            // Same sheet call as ShowPanel, but without the progress callback and
                            // with no AttendanceCore settings assigned first.
                            DataTable dtSheet = AttendanceCore.Sheet_Get_O1N_UPDATEDBY_SELROTRA_1(m_read_from_original, m_recalculate_all, UserPrivilege.Attendance.AccessData, m_autoAbsent, m_absentMinHr, m_sDateSelection, bgcolor_late, ref _leaveCollection, ref dtLeave, ref dTimeStart, ref dTimeEnd, ref isLimit, ref sLimit, ref _scheCollection, remarks => _remarkCollection = remarks);

                            // Remark ids are turned into style columns exactly as in ShowPanel,
                            // with sequence 99 when no style applies or the id is zero or less.
                            if (dtSheet.Rows.Count > 0 && _remarkCollection!=null && _remarkCollection.Count>0)
                            {
                                if (dtSheet.Columns.Contains("in_remark") && dtSheet.Columns.Contains("out_remark"))
                                {
                                    foreach (DataRow _datarow in dtSheet.Rows)
	                                {
                                        long _remarkId=0;
                                        string _inRemarkStr = _datarow["in_remark"].ToString();
                                        if (!String.IsNullOrEmpty(_inRemarkStr))
                                        {
                                            if (long.TryParse(_inRemarkStr, out _remarkId))
                                            {
                                                if (_remarkId > 0)
                                                {

                                                    _inRemarkStr = _remarkCollection.Where(c => c.iRemark == _remarkId).FirstOrDefault().sRemark.ToUpper().Trim();
                                                    _remarkStyle style = _remarkStyleGet(_inRemarkStr);
                                                    if (style != null)
                                                    {
                                                        _datarow["in_remark_bgcolor"] = style._datacolorconverted;// bg color
                                                        _datarow["in_remark_sequence"] = style.sequence;// sequence
                                                        _datarow["in_remark_preceedby_Data_1"] = style.preceedbyData1.ToString();//preceedby data1
                                                        _datarow["in_remark_preceedby_Data_2"] = style.preceedbyData2.ToString();//preceedby data2
                                                        _datarow["in_remark_abbr"] = style.abbr.ToString();
                                                    }
                                                    else
                                                    {
                                                        _datarow["in_remark_sequence"] = 99;
                                                    }
                                                }
                                                else 
                                                {
                                                    _datarow["in_remark_sequence"] = 99;
                                                }
                                            }
                                        }
                                        string _outRemarkStr = _datarow["out_remark"].ToString();
                                        long _remarkId1 = 0;
                                        if (!String.IsNullOrEmpty(_outRemarkStr))
                                        {
                                            if (long.TryParse(_outRemarkStr, out _remarkId1))
                                            {
                                                if (_remarkId1 > 0)
                                                {

                                                    _outRemarkStr = _remarkCollection.Where(c => c.iRemark == _remarkId1).FirstOrDefault().sRemark.ToUpper().Trim();
                                                    _remarkStyle style = _remarkStyleGet(_outRemarkStr);
                                                    if (style != null)
                                                    {
                                                        _datarow["out_remark_bgcolor"] = style._datacolorconverted;
                                                        _datarow["out_remark_sequence"] = style.sequence;// sequence
                                                        _datarow["out_remark_preceedby_Data_1"] = style.preceedbyData1.ToString();//preceedby data1
                                                        _datarow["out_remark_preceedby_Data_2"] = style.preceedbyData2.ToString();//preceedby data2
                                                        _datarow["out_remark_abbr"] = style.abbr.ToString();
                                                    }
                                                    else
                                                    {
                                                        _datarow["out_remark_sequence"] = 99;
                                                    }
                                                }
                                                else
                                                {
                                                    _datarow["out_remark_sequence"] = 99;
                                                }
                                            }
                                        }
	                                }
                                }   
                            }
                            
                            

                            // Same three-part result as ShowPanel: success flag, table, limit
                            // string.
                            e.Result = new object[] { true, dtSheet, sLimit };
                        }
                    };
                    Worker.RunWorkerCompleted += (sender, e) =>
                    {
                        // Generate is turned back on when loading ends.
                        btnGenerate.IsEnabled = true;
                        object[] res = (object[])e.Result;
                        if (res != null && (bool)res[0]) // loaded data
                        {
                            // Leave rows get out_id with the same uniqueness rule as in ShowPanel.
                            if (!dtLeave.Columns.Contains("out_id"))
                                dtLeave.Columns.Add("out_id", typeof(int));
                            for (int i = 0; i < dtLeave.Rows.Count;i++ )
                            {
                                DataRow[] arr = dtLeave.Select(
                                     " leave_type_id=" + dtLeave.Rows[i]["leave_type_id"].ToString()
                                    + " AND leave_start='" + ((DateTime)dtLeave.Rows[i]["leave_start_o"]).ToString("yyyy-MM-dd hh:mm:ss") + "'"
                                    + " AND leave_end='" + ((DateTime)dtLeave.Rows[i]["leave_end_o"]).ToString("yyyy-MM-dd hh:mm:ss") + "'"
                                    + " AND total_min=" + dtLeave.Rows[i]["total_min"].ToString());
                                if (arr.Length == 1)
                                    dtLeave.Rows[i]["out_id"] = i;
                            }

                            DataTable dtSheet = (DataTable)res[1];
                            // Limit string again holds two user/date pairs separated by ';'.
                            string[] sLimits = ((string)res[2]).Split(';');

                            // Same trimming as ShowPanel: keep rows from the first matched limit
                            // row's date onward.
                            if (isLimit = dtSheet.Rows.Count > 0)
                            {
                                DataRow[] dr = dtSheet.Select(
                                      " (user_id = '" + sLimits[0] + "'"
                                    + "  AND date = '" + sLimits[1] + "')"
                                    + " OR (user_id = '" + sLimits[2] + "'"
                                    + "  AND date = '" + sLimits[3] + "')");
                                if (dr.Length > 0)
                                {
                                    DataTable dt = dtSheet.Clone();
                                    foreach (DataRow r in dr) dt.ImportRow(r);

                                    dtSheet = dtSheet.AsEnumerable().Where(r => r.Field<string>("date").Replace("-", string.Empty).CompareTo(dt.Rows[0]["date"].ToString()) >= 0).CopyToDataTable();
                                }
                            }

                            // A column added with a DefaultValue fills every existing row, so each
                            // row gets allRow = "Yes" when all users are shown.
                            if (isAllUser)
                            {
                                System.Data.DataColumn newColumn = new System.Data.DataColumn("allRow", typeof(System.String));
                                newColumn.DefaultValue = "Yes";
                                dtSheet.Columns.Add(newColumn);
                            }

                            // Always goes to generate_sheet here, with no frozen-sheet check, no
                            // weekday column and no totals pass.
                            generate_sheet.ShowPanel(m_sDateSelection, dtSheet, dTimeStart, dTimeEnd, isCheckingDecimal, isCheckingTime, isLimit);
                            Generate_Display_Hide();
                        }

                        // enable UI
                        btnExport.IsEnabled = btnExport.IsEnabled && (gridControl1.VisibleRowCount > 0);
                        MainWindow.DisableWindow(this, false);
                        MainWindow.IdleTimeOut = gIdleTimeOut;

                        marqueeProgressBarEdit1.Visibility = Visibility.Collapsed;
                    };
                    Worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged under the name "ShowPanel" as well.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.ToString(), "ShowPanel", ex.ToString());
            }
        }

        /// <summary>
        /// Attaches job-cost detail tables to the sheet and binds it to the grid. Only user_group 3
        /// rows with non-zero job hours get details. Job rows for the whole period are fetched
        /// once, then filtered per sheet row by date, user and an empty date_out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void GetJobCostData(DataTable dtSheet, DateTime dTimeStart, DateTime dTimeEnd, bool isCheckingDecimal, bool isCheckingTime)
        {
            // Clears the remembered row selection before the grid gets a new source.
            drv = null;
            // Adding a column whose name already exists throws, so a table can pass through here
            // only once.
            dtSheet.Columns.Add("dtJobCost", typeof(DataTable));

            try
            {
                // "00:00" is the zero job-hour text, so only rows with recorded job time are
                // selected.
                DataRow[] drs = dtSheet.Select(" TMP_Job_Hour_C <> '00:00' AND user_group = 3");
                if (drs.Length > 0)
                {
                    // One query covers the whole period; the per-row filters below run in memory.
                    using (DataTable dt = AppLib.lib.clsSQL.Attn_Sheet_Job_Get(m_isFromOriginal, dTimeStart, dTimeEnd, m_sDateSelection))
                    {
                        foreach (System.Data.DataRow d in drs)
                        {
                            // The sheet date is normalized to yyyy-MM-dd to match date_in, and
                            // only entries with an empty date_out are taken.
                            DataRow[] dr = dt.Select("(date_in = '" + AppLib.lib.clsCommon.ToDateTime(d["date"].ToString()).ToString("yyyy-MM-dd")
                                                + "' AND user_id = '" + d["user_id"].ToString()
                                                + "' AND date_out = '')");
                            using (DataTable _dt = dt.Clone())
                            {
                                foreach (DataRow _dr in dr)
                                {
                                    // Strips colons from in and out times, e.g. "08:30" becomes
                                    // "0830"; the edit also changes the matching row in dt.
                                    if (isCheckingTime)
                                    {
                                        _dr["in_t"] = _dr["in_t"].ToString().Replace(":", string.Empty);
                                        _dr["out_t"] = _dr["out_t"].ToString().Replace(":", string.Empty);
                                    }
                                    // Turns hour text into dotted form, e.g. "08:30" becomes
                                    // "08.30", in all three job-hour columns.
                                    if (isCheckingDecimal)
                                    {
                                        _dr["TMP_Job_Hour"] = _dr["TMP_Job_Hour"].ToString().Replace(":", ".");
                                        _dr["TMP_Job_Hour_C"] = _dr["TMP_Job_Hour_C"].ToString().Replace(":", ".");
                                        _dr["TMP_Job_Hour1"] = _dr["TMP_Job_Hour1"].ToString().Replace(":", ".");
                                    }

                                    // ImportRow copies the row into the detail table, so the
                                    // detail table does not depend on dt after the copy.
                                    _dt.ImportRow(_dr);
                                }
                                // Each qualifying sheet row holds its own detail table in the
                                // dtJobCost column for the master-detail view.
                                d["dtJobCost"] = _dt;
                            }
                        }
                    }
                }

                // The grid is bound even when no rows qualified for job details.
                gridControl1.ItemsSource = dtSheet;
                // Master-detail and the expand checkbox are shown only when at least one row
                // received job details.
                tableView1.AllowMasterDetail = (drs.Length > 0);
                chkExpand.Visibility = (drs.Length == 0) ? Visibility.Hidden : Visibility.Visible;
            }
            catch (Exception ex)
            {
                // If an exception occurs before the binding above, the grid keeps its previous
                // source.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.ToString(), "GetJobCostData", ex.ToString());
            }
        }
    }
}

/*
 * Shows one user's change records for a year's duty roster as a read-only grid, with a Close
 * button. The constructor stores the user identifiers, turns the year into a date range, sets the
 * captions and then loads the grid, so the range exists before the query runs. GetData reads the
 * roster rows for that range and the lookup tables, then joins each shift, day-type and leave-type
 * ID to its name. gridChanges_CustomColumnDisplayText patches blank leave-type cells after
 * loading.
 */
using AppLib.lib;
using AppLib.Data;
using DevExpress.Xpf.Grid;
using System;
using System.Data;
using System.Linq;
using System.Windows;

namespace Ingress.Attendance
{
    public partial class winUserDutyChangeList
    {
        /// <summary>
        /// These identifiers come from the constructor; sUserID picks the roster rows to query, and
        /// the employee ID and name only feed the group header.
        /// </summary>
        string sUserID = string.Empty;
        string sEmployeeID = string.Empty;
        string sUserName = string.Empty;
        int iYear = DateTime.Now.Year;

        /// <summary>
        /// dFrom and dTo bound the roster query; Get_CurrentYearStartEnd fills them and
        /// IsCurrentYear through ref arguments in the constructor.
        /// </summary>
        DateTime dFrom;
        DateTime dTo;
        bool IsCurrentYear;

        public winUserDutyChangeList(string userid, string employeeid, string username, int year)
        {
            InitializeComponent();
            PublicControl.SetWindowProperties(this);

            DataContext = MainWindow.objMainWindow;

            sUserID = userid;
            sEmployeeID = employeeid;
            sUserName = username;

            iYear = year;

            // This must run before GetData, since Planner_Get reads dFrom and dTo.
            clsFuncs.Get_CurrentYearStartEnd(iYear, ref dFrom, ref dTo, ref IsCurrentYear);

            txtLoding();

            GetData();

            // With IsCancel set, pressing Esc raises btnClose_Click, so it has the same effect as
            // clicking Close.
            btnClose.IsCancel = true;
        }

        private void txtLoding()
        {
            // In employee-ID mode a blank employee ID leaves only the name, avoiding a header that
            // starts with " - "; otherwise it reads like "E001 - Name".
            if (Function.SystemUserIDModeIsEmployeeID()) grpGrid.Header = ((string.IsNullOrWhiteSpace(sEmployeeID)) ? sUserName : (sEmployeeID + " - " + sUserName));
            else grpGrid.Header = (sUserID + " - " + sUserName);

            Title = clsFuncs.PopulateMultilangual("勤務表変更記録");

            grcDate.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("日時　　　　　"));
            grcBandSche.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("勤務予定"));
            grcSche1.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("勤務") + "1");
            grcSche2.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("勤務") + "2");
            grcSche3.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("勤務") + "3");
            grcDayType.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("日種別　"));
            grcLeaveType.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("休み種類　　　"));
            grcBandWages.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("賃金計算    "));
            grcWagesWork.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("所定出勤　　"));
            grcWagesOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("時間外　　　"));
            grcWagesDiffOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("勤務差分　　"));
            grcRemark.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("備考　　　　  　　　　　　　")); 

            btnClose.Content = clsFuncs.PopulateMultilangual("閉じる");
        }

        private void GetData()
        {
            // The column names here must match the FieldName of each grid column, including the
            // Japanese one for the timestamp.
            DataTable dt = new DataTable();
            dt.Columns.Add("SEQ_NO", typeof(int));
            dt.Columns.Add("日時", typeof(string));
            dt.Columns.Add("Sche1", typeof(string));
            dt.Columns.Add("Sche2", typeof(string));
            dt.Columns.Add("Sche3", typeof(string));
            dt.Columns.Add("DayType", typeof(string));
            dt.Columns.Add("LeaveType", typeof(string));
            dt.Columns.Add("Wages_Work", typeof(string));
            dt.Columns.Add("Wages_OT", typeof(string));
            dt.Columns.Add("Wages_DiffOT", typeof(string));
            dt.Columns.Add("Remark", typeof(string));

            try
            {
                // The using blocks dispose all four tables once the rows are copied, so only dt
                // outlives this block.
                using (var dtPlanner = clsSQL.Planner_Get(sUserID, dFrom, dTo))
                using (var dtSche = clsSQL.Sche_Get())
                using (var dtDayType = clsSQL.DayType_Get())
                using (var dtLeaveType = clsSQL.LeaveType_Get())
                {
                    for (int i = 0; i < dtPlanner.Rows.Count; i++)
                    {
                        // A database null comes back as DBNull, whose ToString is empty, so such
                        // IDs reach the blank checks below as empty strings.
                        string Sche1ID = (dtPlanner.Rows[i]["Sche1ID"] ?? string.Empty).ToString();
                        string Sche2ID = (dtPlanner.Rows[i]["Sche2ID"] ?? string.Empty).ToString();
                        string Sche3ID = (dtPlanner.Rows[i]["Sche3ID"] ?? string.Empty).ToString();
                        string DayTypeID = (dtPlanner.Rows[i]["DayTypeID"] ?? string.Empty).ToString();
                        string LeaveTypeID = (dtPlanner.Rows[i]["LeaveTypeID"] ?? string.Empty).ToString();

                        // Shift, day-type and shift cells read as "ID name", e.g. "12 Early". When
                        // no lookup row matches, FirstOrDefault gives null and the cell holds just
                        // "12 ".
                        string sSche1 = string.IsNullOrWhiteSpace(Sche1ID) ? "----" : Sche1ID + " " + dtSche.AsEnumerable().Where(x => x.Field<int>("Sche_ID") == clsCommon.ToInt(Sche1ID)).Select(x => x.Field<string>("Sche_Name")).FirstOrDefault();
                        string sSche2 = string.IsNullOrWhiteSpace(Sche2ID) ? "----" : Sche2ID + " " + dtSche.AsEnumerable().Where(x => x.Field<int>("Sche_ID") == clsCommon.ToInt(Sche2ID)).Select(x => x.Field<string>("Sche_Name")).FirstOrDefault();
                        string sSche3 = string.IsNullOrWhiteSpace(Sche3ID) ? "----" : Sche3ID + " " + dtSche.AsEnumerable().Where(x => x.Field<int>("Sche_ID") == clsCommon.ToInt(Sche3ID)).Select(x => x.Field<string>("Sche_Name")).FirstOrDefault();
                        string sDayType = string.IsNullOrWhiteSpace(DayTypeID) ? "----" : DayTypeID + " " + dtDayType.AsEnumerable().Where(x => x.Field<int>("DayTypeID") == clsCommon.ToInt(DayTypeID)).Select(x => x.Field<string>("Name")).FirstOrDefault();
                        // Unlike the other lookups, leave type shows only the name, and "-1"
                        // counts as no leave, the same as blank.
                        string sLeaveType = (string.IsNullOrWhiteSpace(LeaveTypeID) || LeaveTypeID == "-1") ? "----" : dtLeaveType.AsEnumerable().Where(x => x.Field<int>("LeaveType_ID") == clsCommon.ToInt(LeaveTypeID)).Select(x => x.Field<string>("LeaveType_Name")).FirstOrDefault();

                        string sTimeModify = (dtPlanner.Rows[i]["TimeModify"] ?? DateTime.Today).ToString();

                        string Wages_Work = dtPlanner.Rows[i]["Wages_Work"].ToString();
                        string Wages_OT = dtPlanner.Rows[i]["Wages_OT"].ToString();
                        string Wages_DiffOT = dtPlanner.Rows[i]["Wages_DiffOT"].ToString();
                        string sRemark = (dtPlanner.Rows[i]["UserRemark"] ?? string.Empty).ToString();



                        // The raw timestamp text is reformatted by
                        // clsCommon.ToDateFormatByCalendarType_NoDDD before display.
                        sTimeModify = clsCommon.ToDateFormatByCalendarType_NoDDD(sTimeModify);
                        // Only an exact "0" becomes "0.00"; any other value keeps the text it had
                        // in the roster row.
                        Wages_Work = Wages_Work == "0" ? "0.00" : Wages_Work;
                        Wages_OT = Wages_OT == "0" ? "0.00" : Wages_OT;
                        Wages_DiffOT = Wages_DiffOT == "0" ? "0.00" : Wages_DiffOT;
                        // A blank remark shows as a full-width dash, so empty cells stay visible
                        // in the grid.
                        sRemark = string.IsNullOrWhiteSpace(sRemark) ? "－" : sRemark;

                        var dr = dt.NewRow();
                        // SEQ_NO is one-based and follows the order Planner_Get returns, so the
                        // first change is 1.
                        dr["SEQ_NO"] = i + 1;
                        dr["日時"] = sTimeModify;
                        dr["Sche1"] = sSche1;
                        dr["Sche2"] = sSche2;
                        dr["Sche3"] = sSche3;
                        dr["DayType"] = sDayType;
                        dr["LeaveType"] = sLeaveType;
                        dr["Wages_Work"] = Wages_Work;
                        dr["Wages_OT"] = Wages_OT;
                        dr["Wages_DiffOT"] = Wages_DiffOT;
                        dr["Remark"] = sRemark;

                        dt.Rows.Add(dr);
                    }
                }

                // The grid gets its source only on success. If any query or row throws, the error
                // is logged with its message and the grid stays unfilled.
                gridChanges.ItemsSource = dt;
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "勤務表変更記録読込", "Error", ex.Message); }
        }

        private void gridChanges_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // This catches leave-type cells that end up empty, such as when a leave-type ID has no
            // matching name, and shows the same "----" as the no-leave case.
            if (e.Column.FieldName == "LeaveType" && string.IsNullOrWhiteSpace(e.DisplayText))
                e.DisplayText = "----";
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult false marks the window as cancelled, since it only displays records and
            // makes no changes.
            DialogResult = false;
            Close();
        }
    }
}

/*
 * Saves the schedule panel's edits and builds a list of function names for a set of codes.
 * UpdateScheduleGrid walks the grid's weekday rows and compares each one with the table it was
 * loaded from, writing back only the rows that differ. It then gathers the rounding, grace,
 * flexi-break and exclusion settings from the panel's controls and writes back only the changed
 * columns. After both steps it reloads the controls through SynGetAllControlValues.
 * GetFunctionNames turns an array of codes into a comma-separated list of names looked up in the
 * device function table.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

using AppLib.lib;

using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;


using AppLib.Data;

using AppLib;

using DevExpress.Xpf.Grid;

using System.Text;
using AppLib.IngressLib;

#endregion Using Directives

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlSchedule.xaml
    /// </summary>
    public partial class pnlSchedule : UserControl
    {
        #region Method

        #region Update

        /// <summary>
        /// dtbl and dtblSetting are the snapshots the panel was loaded from, and each edited value
        /// is compared with its stored counterpart. Weekday rows are saved first and settings
        /// second, and then the panel is refreshed with Mode whether or not the save succeeded.
        /// </summary>
        private void UpdateScheduleGrid(Callback Mode, DataTable dtbl, DataTable dtblSetting)
        {
            // These locals are declared once and shared by the weekday loop and the settings
            // section. sUpdate collects the change results for one grid row at a time.
            string sUpdate = string.Empty;
            string strFrom = string.Empty;
            string strTo = string.Empty;
            string strMinIn = string.Empty;
            string strMinBreak = string.Empty;
            string strMinResume = string.Empty;
            string strMinOut = string.Empty;
            string strMinOT = string.Empty;
            string strMinDone = string.Empty;
            string strRoundIn = string.Empty;
            string strRoundBreak = string.Empty;
            string strRoundResume = string.Empty;
            string strRoundOut = string.Empty;
            string strRoundOT = string.Empty;
            string strRoundDone = string.Empty;
            string strGraceIn = string.Empty;
            string strGraceBreak = string.Empty;
            string strGraceResume = string.Empty;
            string strGraceOut = string.Empty;
            string strGraceOT = string.Empty;
            string strGraceDone = string.Empty;
            string strFlexiBreak = string.Empty;
            string strFlexiOTBreak = string.Empty;
            string strExcludeBreak = string.Empty;
            string strExcludeOTBreak = string.Empty;



            try
            {
                // Only rows the grid currently shows are visited. Group header rows hold no cell
                // data, so they are skipped.
                for(int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);

                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        // WeekDayID is the key that the weekday update targets for this row.
                        Int32 WeekDayID = clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "ID"));
                        string sWeekDay = gridControl1.GetCellValue(rowHandle, "WeekDay").ToString();
                        // The cell's display text, passed through clsFuncs.ProcessDateTimeFormat,
                        // is both the value compared with the stored column and the value written
                        // back.
                        strMinIn = clsFuncs.ProcessDateTimeFormat(gridControl1.GetCellDisplayText(rowHandle, "MinIn").ToString(), true);
                        strMinBreak = clsFuncs.ProcessDateTimeFormat(gridControl1.GetCellDisplayText(rowHandle, "MinBreak").ToString(), true);
                        strMinResume = clsFuncs.ProcessDateTimeFormat(gridControl1.GetCellDisplayText(rowHandle, "MinResume").ToString(), true);
                        strMinOut = clsFuncs.ProcessDateTimeFormat(gridControl1.GetCellDisplayText(rowHandle, "MinOut").ToString(), true);
                        strMinOT = clsFuncs.ProcessDateTimeFormat(gridControl1.GetCellDisplayText(rowHandle, "MinOT").ToString(), true);
                        strMinDone = clsFuncs.ProcessDateTimeFormat(gridControl1.GetCellDisplayText(rowHandle, "MinDone").ToString(), true);

                        // This is reset for every row so that one row's changes cannot mark the
                        // next row as changed.
                        sUpdate = "";
                        // The grid is matched to dtbl by the row's index in the grid's source,
                        // which was read by the same query, so sorting, filtering or grouping the
                        // grid does not pair a grid row with the wrong stored row.
                        int iListIndex = gridControl1.GetListIndexByRowHandle(rowHandle);
                        // The weekday name uses the two-argument overload against the "Day"
                        // column. All results are concatenated, so a non-empty result from any one
                        // call marks the row as changed.
                        sUpdate += ChangedValues(sWeekDay, dtbl.Rows[iListIndex]["Day"].ToString());
                        sUpdate += ChangedValues(strMinIn, "MinIn", "MIN_IN", dtbl.Rows[iListIndex]["MIN_IN"].ToString());
                        sUpdate += ChangedValues(strMinBreak, "MinBreak", "MIN_BREAK", dtbl.Rows[iListIndex]["MIN_BREAK"].ToString());
                        sUpdate += ChangedValues(strMinResume, "MinResume", "MIN_RESUME", dtbl.Rows[iListIndex]["MIN_RESUME"].ToString());
                        sUpdate += ChangedValues(strMinOut, "MinOut", "MIN_OUT", dtbl.Rows[iListIndex]["MIN_OUT"].ToString());
                        sUpdate += ChangedValues(strMinOT, "MinOT", "MIN_OT", dtbl.Rows[iListIndex]["MIN_OT"].ToString());
                        sUpdate += ChangedValues(strMinDone, "MinDone", "MIN_DONE", dtbl.Rows[iListIndex]["MIN_DONE"].ToString());

                        // A changed row is written once with all seven columns, even if only one
                        // field differs. Rows that are unchanged cause no database call.
                        if (sUpdate != string.Empty)
                        {
                            string[] strWeekColumn = { "WEEK_DAY", "MIN_IN", "MIN_BREAK", "MIN_RESUME", "MIN_OUT", "MIN_OT", "MIN_DONE" };
                            string[] strWeekValue = { sWeekDay, strMinIn, strMinBreak, strMinResume, strMinOut, strMinOT, strMinDone };

                            // iScheduleID ties both this update and the settings update to the
                            // schedule currently open in the panel.
                            clsSQL.Schedule_Weekday_UpdateMultiRecord(iScheduleID.ToString(), WeekDayID.ToString(), strWeekColumn, strWeekValue);
                        }
                    }
                }

                sUpdate = "";

                // A blank rounding amount is stored as "0". For example, "  " trims to empty and
                // becomes "0", while " 15 " becomes "15".
                strRoundIn = string.IsNullOrEmpty(txtRoundIn.Text.Trim()) ? "0" : txtRoundIn.Text.Trim();
                strRoundBreak = string.IsNullOrEmpty(txtRoundBreak.Text.Trim()) ? "0" : txtRoundBreak.Text.Trim();
                strRoundResume = string.IsNullOrEmpty(txtRoundResume.Text.Trim()) ? "0" : txtRoundResume.Text.Trim();
                strRoundOut = string.IsNullOrEmpty(txtRoundOut.Text.Trim()) ? "0" : txtRoundOut.Text.Trim();
                strRoundOT = string.IsNullOrEmpty(txtRoundOT.Text.Trim()) ? "0" : txtRoundOT.Text.Trim();
                strRoundDone = string.IsNullOrEmpty(txtRoundDone.Text.Trim()) ? "0" : txtRoundDone.Text.Trim();

                // The unit combos are read from EditValue directly, with no default for an empty
                // selection.
                string RoundInUnit = cboRoundIn.EditValue.ToString();
                string RoundBreakUnit = cboRoundBreak.EditValue.ToString();
                string RoundResumeUnit = cboRoundResume.EditValue.ToString();
                string RoundOutUnit = cboRoundOut.EditValue.ToString();
                string RoundOTUnit = cboRoundOT.EditValue.ToString();
                string RoundDoneUnit = cboRoundDone.EditValue.ToString();

                strGraceIn = string.IsNullOrEmpty(txtGraceIn.Text.Trim()) ? "0" : txtGraceIn.Text.Trim();
                strGraceBreak = string.IsNullOrEmpty(txtGraceBreak.Text.Trim()) ? "0" : txtGraceBreak.Text.Trim();
                strGraceResume = string.IsNullOrEmpty(txtGraceResume.Text.Trim()) ? "0" : txtGraceResume.Text.Trim(); ;
                strGraceOut = string.IsNullOrEmpty(txtGraceOut.Text.Trim()) ? "0" : txtGraceOut.Text.Trim(); ;
                strGraceOT = string.IsNullOrEmpty(txtGraceOT.Text.Trim()) ? "0" : txtGraceOT.Text.Trim(); ;
                strGraceDone = string.IsNullOrEmpty(txtGraceDone.Text.Trim()) ? "0" : txtGraceDone.Text.Trim(); ;

                strFlexiBreak = string.IsNullOrEmpty(txtFlexiBreak.Text.Trim()) ? "0" : txtFlexiBreak.Text.Trim();
                strFlexiOTBreak = string.IsNullOrEmpty(txtFlexiOTBreak.Text.Trim()) ? "0" : txtFlexiOTBreak.Text.Trim();

                // IsChecked is a nullable bool, so comparing it with true maps both unchecked and
                // indeterminate to "0".
                strExcludeBreak = chkExcludeBreak.IsChecked == true ? "1" : "0";
                strExcludeOTBreak = chkExcludeOTBreak.IsChecked == true ? "1" : "0";

                // These two lists are kept index-aligned: each changed setting adds its column
                // name and its new value at the same position.
                List<string> strColumn = new List<string>();
                List<string> strValue = new List<string>();




                #region Settings

                // Only the first row of dtblSetting is read, so the settings are treated as a
                // single row per schedule. Each call compares the control's value with the stored
                // column and passes both lists so a change can be recorded.
                AddChangedValue(strRoundIn, "RoundIn", "ROUND_IN", dtblSetting.Rows[0]["ROUND_IN"].ToString(), strColumn, strValue);
                AddChangedValue(strRoundBreak, "RoundBreak", "ROUND_BREAK", dtblSetting.Rows[0]["ROUND_BREAK"].ToString(), strColumn, strValue);
                AddChangedValue(strRoundResume, "RoundResume", "ROUND_RESUME", dtblSetting.Rows[0]["ROUND_RESUME"].ToString(), strColumn, strValue);
                AddChangedValue(strRoundOut, "RoundOut", "ROUND_OUT", dtblSetting.Rows[0]["ROUND_OUT"].ToString(), strColumn, strValue);
                AddChangedValue(strRoundOT, "RoundOT", "ROUND_OT", dtblSetting.Rows[0]["ROUND_OT"].ToString(), strColumn, strValue);
                AddChangedValue(strRoundDone, "RoundDone", "ROUND_DONE", dtblSetting.Rows[0]["ROUND_DONE"].ToString(), strColumn, strValue);

                AddChangedValue(RoundInUnit, "RoundInUnit", "ROUND_IN_UNIT", dtblSetting.Rows[0]["ROUND_IN_UNIT"].ToString(), strColumn, strValue);
                AddChangedValue(RoundBreakUnit, "RoundBreakUnit", "ROUND_BREAK_UNIT", dtblSetting.Rows[0]["ROUND_BREAK_UNIT"].ToString(), strColumn, strValue);
                AddChangedValue(RoundResumeUnit, "RoundResumeUnit", "ROUND_RESUME_UNIT", dtblSetting.Rows[0]["ROUND_RESUME_UNIT"].ToString(), strColumn, strValue);
                AddChangedValue(RoundOutUnit, "RoundOutUnit", "ROUND_OUT_UNIT", dtblSetting.Rows[0]["ROUND_OUT_UNIT"].ToString(), strColumn, strValue);
                AddChangedValue(RoundOTUnit, "RoundOTUnit", "ROUND_OT_UNIT", dtblSetting.Rows[0]["ROUND_OT_UNIT"].ToString(), strColumn, strValue);
                AddChangedValue(RoundDoneUnit, "RoundDoneUnit", "ROUND_DONE_UNIT", dtblSetting.Rows[0]["ROUND_DONE_UNIT"].ToString(), strColumn, strValue);

                AddChangedValue(strGraceIn, "GraceIn", "IN_GRACE", dtblSetting.Rows[0]["IN_GRACE"].ToString(), strColumn, strValue);
                AddChangedValue(strGraceBreak, "GraceBreak", "BREAK_GRACE", dtblSetting.Rows[0]["BREAK_GRACE"].ToString(), strColumn, strValue);
                AddChangedValue(strGraceResume, "GraceResume", "RESUME_GRACE", dtblSetting.Rows[0]["RESUME_GRACE"].ToString(), strColumn, strValue);
                AddChangedValue(strGraceOut, "GraceOut", "OUT_GRACE", dtblSetting.Rows[0]["OUT_GRACE"].ToString(), strColumn, strValue);
                AddChangedValue(strGraceOT, "GraceOT", "OT_GRACE", dtblSetting.Rows[0]["OT_GRACE"].ToString(), strColumn, strValue);
                AddChangedValue(strGraceDone, "GraceDone", "DONE_GRACE", dtblSetting.Rows[0]["DONE_GRACE"].ToString(), strColumn, strValue);

                AddChangedValue(strFlexiBreak, "FlexiBreak", "FLEXI_BREAK", dtblSetting.Rows[0]["FLEXI_BREAK"].ToString(), strColumn, strValue);
                AddChangedValue(strFlexiOTBreak, "FlexiOTBreak", "OT_FLEXI_BREAK", dtblSetting.Rows[0]["OT_FLEXI_BREAK"].ToString(), strColumn, strValue);

                AddChangedValue(strExcludeBreak, "ExcludeBreak", "IS_EXCLUDED", dtblSetting.Rows[0]["IS_EXCLUDED"].ToString(), strColumn, strValue);
                AddChangedValue(strExcludeOTBreak, "ExcludeOTBreak", "IS_OT_EXCLUDED", dtblSetting.Rows[0]["IS_OT_EXCLUDED"].ToString(), strColumn, strValue);
                // Empty lists mean no setting changed, so no database call is made.
                if (strColumn.Count > 0)
                {
                    clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), strColumn, strValue);
                }

                #endregion Settings

            }
            catch (Exception x)
            {
                // The exception is logged and not rethrown. Weekday rows written before the
                // failure stay written, because each row is saved by its own call.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSchedule", "UpdateScheduleGrid", x.ToString());
            }

            // This runs after both a successful save and a logged failure, so the panel is
            // reloaded with Mode in either case.
            SynGetAllControlValues(Mode, 1);
        }
        #endregion Update

        /// <summary>
        /// Returns the names of the device functions whose CODE is in FnCode, as one
        /// comma-separated string. The lookup uses an in-memory filter, so a code listed twice
        /// still matches its table row only once.
        /// </summary>
        private String GetFunctionNames(String[] FnCode)
        {
            String sCode = "";

            foreach (String str in FnCode)
            {
                // Each code is trimmed and quoted. For example, {" A ", "B"} builds "'A','B',".
                sCode += "'" + str.Trim() + "',";
            }
            sCode = clsCommon.RemoveLastChar(sCode, 1);
            // The closing parenthesis completes the IN list that the Select filter opens. For the
            // example above, the filter becomes "CODE IN ('A','B')".
            sCode += ")";

            // The function table is fetched again on every call.
            DataTable dtblFn = AppLib.Data.Function.Device();

            StringBuilder strBuilder = new StringBuilder();

            // The matching rows come back in the table's order, not in FnCode's order.
            DataRow[] drFn = dtblFn.Select("CODE IN (" + sCode);

            foreach (DataRow dr in drFn)
            {
                // The name is read by column position 1, not by column name, so a change in the
                // table's column order changes what is returned.
                strBuilder.Append(dr[1]).Append(",");
            }

            string strFn = strBuilder.ToString();
            // Removing the last separator leaves a result such as "NameA,NameB".
            strFn = clsCommon.RemoveLastChar(strFn, 1);

            return strFn;
        }




        #endregion Method
    }
}

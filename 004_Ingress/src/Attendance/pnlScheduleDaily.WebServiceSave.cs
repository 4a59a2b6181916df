/*
 * Saves a daily schedule's edits in two passes. First, each visible, non-group grid row's six time
 * cells are read as display text and normalized by ProcessDateTimeFormat, and they are written to
 * that row's weekday record when the CheckValueAndAddToList results for the row are not empty.
 * Second, the rounding, grace, flexi-break and exclude-break controls are gathered into two lists
 * and written to the schedule settings in one call if any entry was collected. Both passes key
 * their writes on iScheduleID. Everything runs in one try block, so a failure in the row pass also
 * skips the settings pass, and the progress callback is signalled afterwards in every case.
 */
namespace Ingress.Attendance
{
    public partial class pnlScheduleDaily : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// dtData holds the stored per-row values, indexed by the grid's list index; dtSetting
        /// holds the stored settings, read only from its first row; webPulse is handed to
        /// updateProgress once the save ends.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void callWebServiceDailySaveData(SetValueDelegate webPulse, System.Data.DataTable dtData, System.Data.DataTable dtSetting)
        {

            // xmlStr is reused: in the row pass it gathers each row's change strings, and it is
            // reset before the settings pass, which collects into lists instead.
            string xmlStr = string.Empty;
            string strIn = string.Empty;
            string strBreak = string.Empty;
            string strResume = string.Empty;
            string strOut = string.Empty;
            string strOT = string.Empty;
            string strOTDone = string.Empty;
            string graceInDiff = string.Empty;
            string graceBreakDiff = string.Empty;
            string graceResumeDiff = string.Empty;
            string graceOutDiff = string.Empty;
            string graceOTDiff = string.Empty;
            string graceOTDoneDiff = string.Empty;
            string roundIn = string.Empty;
            string roundBreak = string.Empty;
            string roundResume = string.Empty;
            string roundOut = string.Empty;
            string roundOT = string.Empty;
            string roundOTDone = string.Empty;
            string flexiBreak = string.Empty;
            string flexiOTBreak = string.Empty;
            string excludeBreak = string.Empty;
            string excludeOTBreak = string.Empty;

            try
            {
                //Update Data
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    // Visible indexes include group header rows when the grid is grouped; those
                    // handles carry no data and are passed over by the next check.
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        // rowIndex is the position in the bound data source, not the on-screen
                        // order, so after sorting or grouping it still picks the matching dtData
                        // row, and it is also sent as the row key for the weekday update; dtData
                        // must line up with the grid's source list.
                        int rowIndex = gridControl1.GetListIndexByRowHandle(rowHandle);
                        // Columns 2 to 7 are read in the order In, Break, Resume, Out, OT, OT
                        // Done; the display text, not the raw cell value, is what gets formatted
                        // and saved.
                        strIn = AppLib.lib.clsFuncs.ProcessDateTimeFormat((gridControl1.GetCellDisplayText(rowHandle, gridControl1.Columns[2])).ToString(), true);
                        strBreak = AppLib.lib.clsFuncs.ProcessDateTimeFormat((gridControl1.GetCellDisplayText(rowHandle, gridControl1.Columns[3])).ToString(), true);
                        strResume = AppLib.lib.clsFuncs.ProcessDateTimeFormat((gridControl1.GetCellDisplayText(rowHandle, gridControl1.Columns[4])).ToString(), true);
                        strOut = AppLib.lib.clsFuncs.ProcessDateTimeFormat((gridControl1.GetCellDisplayText(rowHandle, gridControl1.Columns[5])).ToString(), true);
                        strOT = AppLib.lib.clsFuncs.ProcessDateTimeFormat((gridControl1.GetCellDisplayText(rowHandle, gridControl1.Columns[6])).ToString(), true);
                        strOTDone = AppLib.lib.clsFuncs.ProcessDateTimeFormat((gridControl1.GetCellDisplayText(rowHandle, gridControl1.Columns[7])).ToString(), true);
                        //Check if any changes
                        xmlStr = string.Empty;
                        // The six returned strings are concatenated and only a non-empty total
                        // counts as a change, so one differing field is enough to write the whole
                        // row.
                        xmlStr += CheckValueAndAddToList(strIn, "In", "GraceIn", dtData.Rows[rowIndex]["GraceIn"].ToString());
                        xmlStr += CheckValueAndAddToList(strBreak, "Break", "GraceBreak", dtData.Rows[rowIndex]["GraceBreak"].ToString());
                        xmlStr += CheckValueAndAddToList(strResume, "Resume", "GraceResume", dtData.Rows[rowIndex]["GraceResume"].ToString());
                        xmlStr += CheckValueAndAddToList(strOut, "Out", "GraceOut", dtData.Rows[rowIndex]["GraceOut"].ToString());
                        xmlStr += CheckValueAndAddToList(strOT, "OT", "GraceOT", dtData.Rows[rowIndex]["GraceOT"].ToString());
                        xmlStr += CheckValueAndAddToList(strOTDone, "OTDone", "GraceOTDone", dtData.Rows[rowIndex]["GraceOTDone"].ToString());
                        //Update If Any
                        if (xmlStr != string.Empty)
                        {
                            // All six times are sent, not only the changed ones; names and values
                            // pair by position, so both arrays must keep the same order and
                            // length.
                            string[] tagNameData = new string[] { "InTime", "BreakTime", "ResumeTime", "OutTime", "OTTime", "OT2Time" };
                            string[] tagValueData = new string[] { strIn, strBreak, strResume, strOut, strOT, strOTDone };
                            AppLib.lib.clsSQL.Schedule_Weekday_UpdateMultiRecord(iScheduleID.ToString(), rowIndex.ToString(), tagNameData, tagValueData);
                        }
                    }
                }

                xmlStr = string.Empty;
                // A blank or whitespace-only box becomes "0", e.g. " 15 " gives "15" and "   "
                // gives "0", so clearing a field is compared and saved as zero rather than
                // skipped.
                roundIn = (txtRoundIn.Text.Trim() == string.Empty) ? "0" : txtRoundIn.Text.Trim();
                roundBreak = (txtRoundBreak.Text.Trim() == string.Empty) ? "0" : txtRoundBreak.Text.Trim();
                roundResume = (txtRoundResume.Text.Trim() == string.Empty) ? "0" : txtRoundResume.Text.Trim();
                roundOut = (txtRoundOut.Text.Trim() == string.Empty) ? "0" : txtRoundOut.Text.Trim();
                roundOT = (txtRoundOT.Text.Trim() == string.Empty) ? "0" : txtRoundOT.Text.Trim();
                roundOTDone = (txtRoundDone.Text.Trim() == string.Empty) ? "0" : txtRoundDone.Text.Trim();

                // EditValue is converted directly; with no selection it is null, the call throws
                // NullReferenceException, and the catch ends the save before any settings are
                // written.
                string roundInTag = (cboRoundIn.EditValue).ToString();
                string roundBreakTag = (cboRoundBreak.EditValue).ToString();
                string roundResumeTag = (cboRoundResume.EditValue).ToString();
                string roundOutTag = (cboRoundOut.EditValue).ToString();
                string roundOTTag = (cboRoundOT.EditValue).ToString();
                string roundOTDoneTag = (cboRoundDone.EditValue).ToString();
                
                graceInDiff = (txtGraceIn.Text.Trim() == string.Empty) ? "0" : txtGraceIn.Text.Trim();
                graceBreakDiff = (txtGraceBreak.Text.Trim() == string.Empty) ? "0" : txtGraceBreak.Text.Trim();
                graceResumeDiff = (txtGraceResume.Text.Trim() == string.Empty) ? "0" : txtGraceResume.Text.Trim();
                graceOutDiff = (txtGraceOut.Text.Trim() == string.Empty) ? "0" : txtGraceOut.Text.Trim();
                graceOTDiff = (txtGraceOT.Text.Trim() == string.Empty) ? "0" : txtGraceOT.Text.Trim();
                graceOTDoneDiff = (txtGraceDone.Text.Trim() == string.Empty) ? "0" : txtGraceDone.Text.Trim();
                flexiBreak = (txtFlexiBreak.Text.Trim() == string.Empty) ? "0" : txtFlexiBreak.Text.Trim();
                flexiOTBreak = (txtFlexiOTBreak.Text.Trim() == string.Empty) ? "0" : txtFlexiOTBreak.Text.Trim();
                // IsChecked is a nullable bool, so comparing with true maps both unchecked and
                // indeterminate to "0".
                excludeBreak = (chkExcludeBreak.IsChecked == true) ? "1" : "0";
                excludeOTBreak = (chkExcludeOTBreak.IsChecked == true) ? "1" : "0";

                // Setting column names and values are collected here only through the
                // CheckValueAndAddToList overload that receives both lists, and both lists go to
                // the settings update together.
                System.Collections.Generic.List<string> xmlCol = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<string> xmlData = new System.Collections.Generic.List<string>();
                //Check round values
                CheckValueAndAddToList(roundIn, "InRoundValue", "InRoundValue", dtSetting.Rows[0]["InRoundValue"].ToString(), xmlCol, xmlData);
                // Each stored value comes from dtSetting.Rows[0]; an empty settings table throws
                // IndexOutOfRangeException, which abandons the settings pass after the row pass
                // has already written its records.
                CheckValueAndAddToList(roundBreak, "BreakRoundValue", "BreakRoundValue", dtSetting.Rows[0]["BreakRoundValue"].ToString(), xmlCol, xmlData);
                CheckValueAndAddToList(roundResume, "ResumeRoundValue", "ResumeRoundValue", dtSetting.Rows[0]["ResumeRoundValue"].ToString(), xmlCol, xmlData);
                CheckValueAndAddToList(roundOut, "OutRoundValue", "OutRoundValue", dtSetting.Rows[0]["OutRoundValue"].ToString(), xmlCol, xmlData);
                CheckValueAndAddToList(roundOT, "OTRoundValue", "OTRoundValue", dtSetting.Rows[0]["OTRoundValue"].ToString(), xmlCol, xmlData);
                CheckValueAndAddToList(roundOTDone, "OTDoneRoundValue", "OTDoneRoundValue", dtSetting.Rows[0]["OTDoneRoundValue"].ToString(), xmlCol, xmlData);
                //Check round by
                CheckValueAndAddToList(roundInTag, "InRoundBy", "InRoundBy", dtSetting.Rows[0]["InRoundBy"].ToString(), xmlCol, xmlData);
                CheckValueAndAddToList(roundBreakTag, "BreakRoundBy", "BreakRoundBy", dtSetting.Rows[0]["BreakRoundBy"].ToString(), xmlCol, xmlData);
                CheckValueAndAddToList(roundResumeTag, "ResumeRoundBy", "ResumeRoundBy", dtSetting.Rows[0]["ResumeRoundBy"].ToString(), xmlCol, xmlData);
                CheckValueAndAddToList(roundOutTag, "OutRoundBy", "OutRoundBy", dtSetting.Rows[0]["OutRoundBy"].ToString(), xmlCol, xmlData);
                CheckValueAndAddToList(roundOTTag, "OTRoundBy", "OTRoundBy", dtSetting.Rows[0]["OTRoundBy"].ToString(), xmlCol, xmlData);
                CheckValueAndAddToList(roundOTDoneTag, "OTDoneRoundBy", "OTDoneRoundBy", dtSetting.Rows[0]["OTDoneRoundBy"].ToString(), xmlCol, xmlData);
                //Check in grace
                CheckValueAndAddToList(graceInDiff, "GraceIn", "GraceIn", dtSetting.Rows[0]["GraceIn"].ToString(), xmlCol, xmlData);
                //Check break grace
                CheckValueAndAddToList(graceBreakDiff, "GraceBreak", "GraceBreak", dtSetting.Rows[0]["GraceBreak"].ToString(), xmlCol, xmlData);
                //Check resume grace
                CheckValueAndAddToList(graceResumeDiff, "GraceResume", "GraceResume", dtSetting.Rows[0]["GraceResume"].ToString(), xmlCol, xmlData);
                //Check out grace
                CheckValueAndAddToList(graceOutDiff, "GraceOut", "GraceOut", dtSetting.Rows[0]["GraceOut"].ToString(), xmlCol, xmlData);
                //Check OT grace
                CheckValueAndAddToList(graceOTDiff, "GraceOT", "GraceOT", dtSetting.Rows[0]["GraceOT"].ToString(), xmlCol, xmlData);
                //Check OT Done grace
                CheckValueAndAddToList(graceOTDoneDiff, "GraceOTDone", "GraceOTDone", dtSetting.Rows[0]["GraceOTDone"].ToString(), xmlCol, xmlData);
                //Check FlexiBreak
                CheckValueAndAddToList(flexiBreak, "FlexiBreak", "FlexiBreak", dtSetting.Rows[0]["FlexiBreak"].ToString(), xmlCol, xmlData);
                //Check FlexiOTBreak
                CheckValueAndAddToList(flexiOTBreak, "FlexiOTBreak", "FlexiOTBreak", dtSetting.Rows[0]["FlexiOTBreak"].ToString(), xmlCol, xmlData);
                //Exclude breaktime from total time work
                CheckValueAndAddToList(excludeBreak, "ExcludeBreak", "ExcludeBreak", dtSetting.Rows[0]["ExcludeBreak"].ToString(), xmlCol, xmlData);
                //Exclude OT breaktime from total time work
                CheckValueAndAddToList(excludeOTBreak, "ExcludeOTBreak", "ExcludeOTBreak", dtSetting.Rows[0]["ExcludeOTBreak"].ToString(), xmlCol, xmlData);
                //Update Setting details
                if (xmlCol.Count > 0)
                {
                    // Called only when something was added to xmlCol, so an unchanged panel makes
                    // no settings call, though weekday rows may still have been updated above.
                    AppLib.lib.clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), xmlCol, xmlData);
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from either pass is logged under the label "WSsaveData" and not
                // rethrown, so the caller sees no error, and writes made before the failure stay
                // in place.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlScheduleDaily", "WSsaveData", ex.ToString());
            }
            // Outside the try, so the progress callback receives 1 even when the save failed or
            // changed nothing.
            updateProgress(webPulse, 1);

        }


    }
}

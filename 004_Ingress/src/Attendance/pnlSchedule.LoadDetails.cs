#region All Usings

using System;
using System.Collections.Generic;
using System.Data;
using System.Media;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Ingress;
using Microsoft.CSharp.RuntimeBinder;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
#endregion

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlSchedule.xaml
    /// </summary>
    public partial class pnlSchedule : System.Windows.Controls.UserControl, IComponentConnector
    {
        private void LoadScheduleDetails()
        {
            try
            {
                // Watermarks are set before the database query, so each time box shows the format
                // hint even when the query returns no row or throws. Hour12 mode and every other
                // TimeFormat value each assign one literal NullText string to the same eight time
                // boxes that are later filled from the 12-hour or 24-hour columns.
                if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                {
                    this.txtDiffOT_Start.NullText = "FormLabel_WatermarkTextAMPM";
                    this.txtDiffOT_End.NullText = "FormLabel_WatermarkTextAMPM";
                    this.txtFirstRoundFrom.NullText = "FormLabel_WatermarkTextAMPM";
                    this.txtFirstRoundTo.NullText = "FormLabel_WatermarkTextAMPM";
                    this.txtLastRoundFrom.NullText = "FormLabel_WatermarkTextAMPM";
                    this.txtLastRoundTo.NullText = "FormLabel_WatermarkTextAMPM";
                    this.txtFirstRound.NullText = "FormLabel_WatermarkTextAMPM";
                    this.txtLastRound.NullText = "FormLabel_WatermarkTextAMPM";
                }
                else
                {
                    this.txtDiffOT_Start.NullText = "FormLabel_WatermarkText2400";
                    this.txtDiffOT_End.NullText = "FormLabel_WatermarkText2400";
                    this.txtFirstRoundFrom.NullText = "FormLabel_WatermarkText2400";
                    this.txtFirstRoundTo.NullText = "FormLabel_WatermarkText2400";
                    this.txtLastRoundFrom.NullText = "FormLabel_WatermarkText2400";
                    this.txtLastRoundTo.NullText = "FormLabel_WatermarkText2400";
                    this.txtFirstRound.NullText = "FormLabel_WatermarkText2400";
                    this.txtLastRound.NullText = "FormLabel_WatermarkText2400";
                }
                // Reads one schedule's settings by passing iScheduleID as text, and the using
                // block disposes the DataTable after the controls are filled. Only the first row
                // is read; any further rows are ignored.
                using (DataTable _result = clsSQL.Schedule_GetScheduleSettings(iScheduleID.ToString()))
                {
                    // With a null table or zero rows, nothing below runs, so every control keeps
                    // the value it had before this call; only the watermarks above have changed.
                    if (_result != null && _result.Rows.Count > 0)
                    {
                        // The same pattern is used for all the numeric boxes: the stored text is
                        // shown unless it is exactly "0", which shows as blank. A DBNull column
                        // converts to an empty string and also shows blank, but spellings such as
                        // "00" or "0.0" are displayed as they are.
                        this.txtRoundIn.Text = _result.Rows[0]["IN_Round"].ToString() == "0" ? string.Empty : _result.Rows[0]["IN_Round"].ToString();
                        this.txtRoundBreak.Text = _result.Rows[0]["BRK_Round"].ToString() == "0" ? string.Empty : _result.Rows[0]["BRK_Round"].ToString();
                        this.txtRoundResume.Text = _result.Rows[0]["SBRK_Round"].ToString() == "0" ? string.Empty : _result.Rows[0]["SBRK_Round"].ToString();
                        this.txtRoundOut.Text = _result.Rows[0]["OUT_Round"].ToString() == "0" ? string.Empty : _result.Rows[0]["OUT_Round"].ToString();
                        this.txtRoundOT.Text = _result.Rows[0]["OT_Round"].ToString() == "0" ? string.Empty : _result.Rows[0]["OT_Round"].ToString();
                        this.txtRoundDone.Text = _result.Rows[0]["EOD_Round"].ToString() == "0" ? string.Empty : _result.Rows[0]["EOD_Round"].ToString();

                        // Round-type selections get the raw column text with no check, so a DBNull
                        // column sets EditValue to an empty string rather than null.
                        this.cboRoundIn.EditValue = _result.Rows[0]["IN_RoundType"].ToString();
                        this.cboRoundBreak.EditValue = _result.Rows[0]["BRK_RoundType"].ToString();
                        this.cboRoundResume.EditValue = _result.Rows[0]["SBRK_RoundType"].ToString();
                        this.cboRoundOut.EditValue = _result.Rows[0]["OUT_RoundType"].ToString();
                        this.cboRoundOT.EditValue = _result.Rows[0]["OT_RoundType"].ToString();
                        this.cboRoundDone.EditValue = _result.Rows[0]["EOD_RoundType"].ToString();

                        this.txtGraceIn.Text = _result.Rows[0]["IN_Grace"].ToString() == "0" ? string.Empty : _result.Rows[0]["IN_Grace"].ToString();
                        this.txtGraceBreak.Text = _result.Rows[0]["BRK_Grace"].ToString() == "0" ? string.Empty : _result.Rows[0]["BRK_Grace"].ToString();
                        this.txtGraceResume.Text = _result.Rows[0]["SBRK_Grace"].ToString() == "0" ? string.Empty : _result.Rows[0]["SBRK_Grace"].ToString();
                        this.txtGraceOut.Text = _result.Rows[0]["OUT_Grace"].ToString() == "0" ? string.Empty : _result.Rows[0]["OUT_Grace"].ToString();
                        this.txtGraceOT.Text = _result.Rows[0]["OT_Grace"].ToString() == "0" ? string.Empty : _result.Rows[0]["OT_Grace"].ToString();
                        this.txtGraceDone.Text = _result.Rows[0]["EOD_Grace"].ToString() == "0" ? string.Empty : _result.Rows[0]["EOD_Grace"].ToString();

                        this.txtFlexiBreak.Text = _result.Rows[0]["FBrk_Mins"].ToString() == "0" ? string.Empty : _result.Rows[0]["FBrk_Mins"].ToString();
                        // The chained assignment stores the same text in the strFlexiOTBreak field
                        // and in txtFlexiOTBreak, so the field holds the loaded value even if the
                        // box is later edited. A stored "0" puts an empty string in both.
                        this.strFlexiOTBreak = this.txtFlexiOTBreak.Text = _result.Rows[0]["FOTBrk_Mins"].ToString() == "0" ? string.Empty : _result.Rows[0]["FOTBrk_Mins"].ToString();

                        // Flags are checked only when the column text is exactly "1"; any other
                        // value, including "0", DBNull or "True", sets IsChecked to false rather
                        // than leaving it null.
                        this.chkExcludeBreak.IsChecked = _result.Rows[0]["FBrk_ExclDayHrs"].ToString() == "1" ? true : false;
                        this.chkExcludeOTBreak.IsChecked = _result.Rows[0]["FOTBrk_ExclDayHrs"].ToString() == "1" ? true : false;

                        // This flag is kept only in the boolRequired field; no control is set from
                        // it here.
                        this.boolRequired = _result.Rows[0]["Required"].ToString() == "1" ? true : false;
                        // The six Req flags map one-to-one onto the six event check boxes, in the
                        // same In, Break, Resume, Out, OT, Done order used by the round and grace
                        // boxes above.
                        this.chkIn.IsChecked = _result.Rows[0]["IN_Req"].ToString() == "1" ? true : false;
                        this.chkBreak.IsChecked = _result.Rows[0]["BRK_Req"].ToString() == "1" ? true : false;
                        this.chkResume.IsChecked = _result.Rows[0]["SBRK_Req"].ToString() == "1" ? true : false;
                        this.chkOut.IsChecked = _result.Rows[0]["OUT_Req"].ToString() == "1" ? true : false;
                        this.chkOT.IsChecked = _result.Rows[0]["OT_Req"].ToString() == "1" ? true : false;
                        this.chkDone.IsChecked = _result.Rows[0]["EOD_Req"].ToString() == "1" ? true : false;

                        // The six Alert flags follow the same exact-"1" rule and the same event
                        // order.
                        this.chkIOIn.IsChecked = _result.Rows[0]["IN_Alert"].ToString() == "1" ? true : false;
                        this.chkIOBreak.IsChecked = _result.Rows[0]["BRK_Alert"].ToString() == "1" ? true : false;
                        this.chkIOResume.IsChecked = _result.Rows[0]["SBRK_Alert"].ToString() == "1" ? true : false;
                        this.chkIOOut.IsChecked = _result.Rows[0]["OUT_Alert"].ToString() == "1" ? true : false;
                        this.chkIOOT.IsChecked = _result.Rows[0]["OT_Alert"].ToString() == "1" ? true : false;
                        this.chkIODone.IsChecked = _result.Rows[0]["EOD_Alert"].ToString() == "1" ? true : false;

                        // Each device selector receives its stored device text and the constant 1;
                        // how that text is parsed is up to GetDevice.
                        this.cboDeviceIn.GetDevice(_result.Rows[0]["IN_Device"].ToString(), 1);
                        this.cboDeviceBreak.GetDevice(_result.Rows[0]["BRK_Device"].ToString(), 1);
                        this.cboDeviceResume.GetDevice(_result.Rows[0]["SBRK_Device"].ToString(), 1);
                        this.cboDeviceOut.GetDevice(_result.Rows[0]["OUT_Device"].ToString(), 1);
                        this.cboDeviceOT.GetDevice(_result.Rows[0]["OT_Device"].ToString(), 1);
                        this.cboDeviceDone.GetDevice(_result.Rows[0]["EOD_Device"].ToString(), 1);

                        // Runs after all six GetDevice calls so that, when a row flag is exactly
                        // "1", the selector's header check and the localized
                        // "FareEngine_SelectAll" caption are applied last and replace whatever
                        // text GetDevice left in the combo box; when the flag is anything else,
                        // the selector keeps the state GetDevice produced.
                        if (_result.Rows[0]["isIN_All"].ToString() == "1")
                        {
                            this.cboDeviceIn.SetHeaderChecked(true);
                            this.cboDeviceIn.cbo.Text = clsFuncs.PopulateMultilangual("FareEngine_SelectAll");
                        }
                        if (_result.Rows[0]["isOUT_All"].ToString() == "1")
                        {
                            this.cboDeviceBreak.SetHeaderChecked(true);
                            this.cboDeviceBreak.cbo.Text = clsFuncs.PopulateMultilangual("FareEngine_SelectAll");
                        }
                        if (_result.Rows[0]["isIN_All"].ToString() == "1")
                        {
                            this.cboDeviceResume.SetHeaderChecked(true);
                            this.cboDeviceResume.cbo.Text = clsFuncs.PopulateMultilangual("FareEngine_SelectAll");
                        }
                        if (_result.Rows[0]["isOUT_All"].ToString() == "1")
                        {
                            this.cboDeviceOut.SetHeaderChecked(true);
                            this.cboDeviceOut.cbo.Text = clsFuncs.PopulateMultilangual("FareEngine_SelectAll");
                        }
                        if (_result.Rows[0]["isOUT_All"].ToString() == "1")
                        {
                            this.cboDeviceOT.SetHeaderChecked(true);
                            this.cboDeviceOT.cbo.Text = clsFuncs.PopulateMultilangual("FareEngine_SelectAll");
                        }
                        if (_result.Rows[0]["isOUT_All"].ToString() == "1")
                        {
                            this.cboDeviceDone.SetHeaderChecked(true);
                            this.cboDeviceDone.cbo.Text = clsFuncs.PopulateMultilangual("FareEngine_SelectAll");
                        }

                        // Only the exact texts "OT" and "WORK" change the radio buttons and
                        // control states. OT selects rdbOT and disables the OT break, OT grace and
                        // done grace controls, while WORK reverses all six settings. Any other
                        // DayType, including an empty one, leaves both radio buttons and these
                        // enabled states as they were before the call.
                        if (_result.Rows[0]["DayType"].ToString() == "OT")
                        {
                            this.rdbOT.IsChecked = true;
                            this.rdbWork.IsChecked = false;
                            this.chkExcludeOTBreak.IsEnabled = false;
                            this.txtFlexiOTBreak.IsEnabled = false;
                            this.txtGraceOT.IsEnabled = false;
                            this.txtGraceDone.IsEnabled = false;
                        }
                        else if (_result.Rows[0]["DayType"].ToString() == "WORK")
                        {
                            this.rdbWork.IsChecked = true;
                            this.rdbOT.IsChecked = false;
                            this.chkExcludeOTBreak.IsEnabled = true;
                            this.txtFlexiOTBreak.IsEnabled = true;
                            this.txtGraceOT.IsEnabled = true;
                            this.txtGraceDone.IsEnabled = true;
                        }

                        string _lateInDeduct = string.Empty;
                        string _lateInExceed = string.Empty;
                        string _lateInHour = string.Empty;
                        string _leaveEarlyOut = string.Empty;
                        string _earlyOutExceed = string.Empty;
                        string _earlyOutHour = string.Empty;

                        // In Decimal hour format each of the six late-in and early-out values is
                        // first passed through ConvertHMToHH; in any other format the stored text
                        // is used unchanged. Converting into locals first lets the blank check
                        // below run on the text that will actually be displayed.
                        _lateInDeduct = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal
                            ? clsFuncs.ConvertHMToHH(_result.Rows[0]["LateIn_Deduct"].ToString())
                            : _result.Rows[0]["LateIn_Deduct"].ToString();
                        _lateInExceed = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal
                            ? clsFuncs.ConvertHMToHH(_result.Rows[0]["LateIn_Exceed"].ToString())
                            : _result.Rows[0]["LateIn_Exceed"].ToString();
                        _lateInHour = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal
                            ? clsFuncs.ConvertHMToHH(_result.Rows[0]["LateIn_Hrs"].ToString())
                            : _result.Rows[0]["LateIn_Hrs"].ToString();
                        _leaveEarlyOut = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal
                            ? clsFuncs.ConvertHMToHH(_result.Rows[0]["EarlyOut_Deduct"].ToString())
                            : _result.Rows[0]["EarlyOut_Deduct"].ToString();
                        _earlyOutExceed = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal
                            ? clsFuncs.ConvertHMToHH(_result.Rows[0]["EarlyOut_Exceed"].ToString())
                            : _result.Rows[0]["EarlyOut_Exceed"].ToString();
                        _earlyOutHour = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal
                            ? clsFuncs.ConvertHMToHH(_result.Rows[0]["EarlyOut_Hrs"].ToString())
                            : _result.Rows[0]["EarlyOut_Hrs"].ToString();

                        // A value is blanked only when the text to be displayed is exactly "0:0";
                        // "0", "00:00" or any decimal form of zero is shown as it is. The two
                        // leave combo boxes are set straight from their columns without
                        // conversion.
                        this.txtLateInDeduct.Text = _lateInDeduct == "0:0" ? string.Empty : _lateInDeduct;
                        this.txtLateInExceed.Text = _lateInExceed == "0:0" ? string.Empty : _lateInExceed;
                        this.txtLateInHour.Text = _lateInHour == "0:0" ? string.Empty : _lateInHour;
                        this.cboLeaveLateIn.EditValue = _result.Rows[0]["LateIn_Leave"].ToString();
                        this.txtEarlyOutDeduct.Text = _leaveEarlyOut == "0:0" ? string.Empty : _leaveEarlyOut;
                        this.txtEarlyOutExceed.Text = _earlyOutExceed == "0:0" ? string.Empty : _earlyOutExceed;
                        this.txtEarlyOutHour.Text = _earlyOutHour == "0:0" ? string.Empty : _earlyOutHour;
                        this.cboLeaveEarlyOut.EditValue = _result.Rows[0]["EarlyOut_Leave"].ToString();

                        // The Work, Overtime and Short round boxes use the same exact-"0" blanking
                        // as the event round boxes, and their types are assigned unchecked just
                        // below.
                        this.txtRoundWork.Text = _result.Rows[0]["Work_Round"].ToString() == "0" ? string.Empty : _result.Rows[0]["Work_Round"].ToString();
                        this.txtRoundOvertime.Text = _result.Rows[0]["OT_Round"].ToString() == "0" ? string.Empty : _result.Rows[0]["OT_Round"].ToString();
                        this.txtRoundShort.Text = _result.Rows[0]["Short_Round"].ToString() == "0" ? string.Empty : _result.Rows[0]["Short_Round"].ToString();

                        this.cboRoundWork.EditValue = _result.Rows[0]["Work_Type"].ToString();
                        this.cboRoundOvertime.EditValue = _result.Rows[0]["OT_Type"].ToString();
                        this.cboRoundShort.EditValue = _result.Rows[0]["Short_Type"].ToString();

                        // In Hour12 mode, each time box is filled by passing the separate 12-hour
                        // column through Convert2400ToAMPM; otherwise it reads the plain column
                        // directly. Neither path blanks a zero or empty value, so whatever text
                        // the chosen column holds is displayed.
                        this.txtFirstRoundFrom.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.Convert2400ToAMPM(_result.Rows[0]["LB_Start_12Hour"].ToString()) : _result.Rows[0]["LB_Start"].ToString();
                        this.txtFirstRoundTo.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.Convert2400ToAMPM(_result.Rows[0]["LB_End_12Hour"].ToString()) : _result.Rows[0]["LB_End"].ToString();
                        this.txtFirstRound.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.Convert2400ToAMPM(_result.Rows[0]["LB_Round_Round_12Hour"].ToString()) : _result.Rows[0]["LB_Round"].ToString();

                        // The SLB group repeats the LB pattern above: 12-hour columns are
                        // converted when TimeFormat is Hour12, and the plain columns are used
                        // otherwise.
                        this.txtLastRoundFrom.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.Convert2400ToAMPM(_result.Rows[0]["SLB_Start_12Hour"].ToString()) : _result.Rows[0]["SLB_Start"].ToString();
                        this.txtLastRoundTo.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.Convert2400ToAMPM(_result.Rows[0]["SLB_End_12Hour"].ToString()) : _result.Rows[0]["SLB_End"].ToString();
                        this.txtLastRound.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.Convert2400ToAMPM(_result.Rows[0]["SLB_Round_Round_12Hour"].ToString()) : _result.Rows[0]["SLB_Round"].ToString();

                        this.chkDeductLunchHalfDay.IsChecked = _result.Rows[0]["IncludeLunch_ND_Half"].ToString() == "1" ? true : false;
                        this.chkAutoAddBreak.IsChecked = _result.Rows[0]["Auto_Add_Break"].ToString() == "1" ? true : false;
                        this.chkDeductBreakAuto.IsChecked = _result.Rows[0]["Auto_Break_Deduct_Exceed"].ToString() == "1" ? true : false;
                        this.chkDeductBreak.IsChecked = _result.Rows[0]["Deduct_Break_If_Above_Hrs"].ToString() == "1" ? true : false;
                        this.chkIncludeBreak.IsChecked = _result.Rows[0]["Include_Break_If_Less_Hrs"].ToString() == "1" ? true : false;

                        // IsChecked is nullable, so only an explicit true counts; false and null
                        // both dim the dependent auto-deduct text and check box. Opacity only
                        // changes how they look: the controls stay enabled either way.
                        if (this.chkAutoAddBreak.IsChecked == true)
                        {
                            this.tblDeductBreakAuto.Opacity = this.chkDeductBreakAuto.Opacity = 1;
                        }
                        else
                        {
                            this.tblDeductBreakAuto.Opacity = this.chkDeductBreakAuto.Opacity = .5;
                        }

                        // Unlike the late-in values, these hour fields test the raw stored text
                        // for "0" before any conversion. A stored "0" therefore shows as blank,
                        // while a stored "0:0" is converted in Decimal mode or shown as it is.
                        this.txtNoofHours.Text = _result.Rows[0]["N_Hrs"].ToString() == "0" ? string.Empty : SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? clsFuncs.ConvertHMToHH(_result.Rows[0]["N_Hrs"].ToString()) : _result.Rows[0]["N_Hrs"].ToString();
                        this.txtOvertimeExceed.Text = _result.Rows[0]["OT_Exceed"].ToString() == "0" ? string.Empty : SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? clsFuncs.ConvertHMToHH(_result.Rows[0]["OT_Exceed"].ToString()) : _result.Rows[0]["OT_Exceed"].ToString();
                        // The minimum OT value is shown without hour-format conversion, so it
                        // always appears in its stored form.
                        this.txtMinOT.Text = _result.Rows[0]["OT_Min"].ToString() == "0" ? string.Empty : _result.Rows[0]["OT_Min"].ToString();

                        string _MaxOT = _result.Rows[0]["OT_Max"].ToString();
                        // Drops the last character of the stored OT_Max text before any
                        // conversion. An empty or null OT_Max is left as an empty string.
                        if (_MaxOT.Length > 0)
                            _MaxOT = _MaxOT.Remove(_MaxOT.Length - 1, 1);
                        // The zero check below runs after trimming and conversion. For example,
                        // "00" trims to "0" and shows as blank, while "2:30" trims to "2:3" before
                        // ConvertHMToHH receives it in Decimal mode.
                        if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                            _MaxOT = clsFuncs.ConvertHMToHH(_MaxOT);
                        this.txtMaxOT.Text = _MaxOT == "0" ? string.Empty : _MaxOT;

                        // The early-start and early-end overtime times follow the same 12-hour or
                        // 24-hour column choice as the break times above, again with no blanking.
                        this.txtDiffOT_Start.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.Convert2400ToAMPM(_result.Rows[0]["OT_Early_Start_12Hour"].ToString()) : _result.Rows[0]["OT_Early_Start"].ToString();
                        this.txtDiffOT_End.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? clsFuncs.Convert2400ToAMPM(_result.Rows[0]["OT_Early_End_12Hour"].ToString()) : _result.Rows[0]["OT_Early_End"].ToString();
                        this.chkInTime.IsChecked = _result.Rows[0]["Use_Scheduled_In_Hrs"].ToString() == "1" ? true : false;
                        // The early-time exceed value is blanked only on an exact "0" and is not
                        // hour-converted, unlike the added-OT values that follow.
                        this.txtEarlyTimeExceed.Text = _result.Rows[0]["OT_Early_Exceed"].ToString() == "0" ? string.Empty : _result.Rows[0]["OT_Early_Exceed"].ToString();
                        this.chkDeductShort.IsChecked = _result.Rows[0]["Deduct_Short_If_Exceed_Hrs"].ToString() == "1" ? true : false;
                        // The added-OT amount and its threshold test the raw text for "0" first,
                        // then convert to decimal hours only when HourFormat is Decimal.
                        this.txtAddOT.Text = _result.Rows[0]["OT_Add"].ToString() == "0" ? string.Empty : SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? clsFuncs.ConvertHMToHH(_result.Rows[0]["OT_Add"].ToString()) : _result.Rows[0]["OT_Add"].ToString();
                        this.txtAddOTExceed.Text = _result.Rows[0]["OT_Add_Exceed"].ToString() == "0" ? string.Empty : SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? clsFuncs.ConvertHMToHH(_result.Rows[0]["OT_Add_Exceed"].ToString()) : _result.Rows[0]["OT_Add_Exceed"].ToString();
                        // The six double-time flags are the last fields loaded; each is checked
                        // only on an exact "1".
                        this.chkDoubleTime.IsChecked = _result.Rows[0]["DT"].ToString() == "1" ? true : false;
                        this.chkDoubleTime_O.IsChecked = _result.Rows[0]["DT_Overtime"].ToString() == "1" ? true : false;
                        this.chkDoubleTime_H.IsChecked = _result.Rows[0]["DT_Holiday"].ToString() == "1" ? true : false;
                        this.chkDoubleIgnore.IsChecked = _result.Rows[0]["DT_Ignore"].ToString() == "1" ? true : false;
                        this.chkDoubleIgnore_O.IsChecked = _result.Rows[0]["DT_Ignore_Overtime"].ToString() == "1" ? true : false;
                        this.chkDoubleIgnore_H.IsChecked = _result.Rows[0]["DT_Ignore_Holiday"].ToString() == "1" ? true : false;
                    }
                }
            }
            catch (Exception Ex)
            {
                // Any exception, such as a missing column name or a conversion failure, stops
                // loading at that point and is only logged. Controls assigned before the failure
                // keep their new values and the rest keep their old ones, so the panel can show a
                // mix of loaded and earlier settings.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Local Method: LoadShift", "Error", Ex.ToString());
            }
        }
    }
}

/*
 * Writes the flexi schedule edited in this panel back to storage in two stages: first each weekday
 * row of the grid, then one batch of schedule-wide settings. For each non-group visible row, the
 * weekday name and six punch times are checked against the row at the same index in wdt, and the
 * row is written only when any of those CheckControl calls returns text. Rounding amounts,
 * rounding choices, device selections, flexi break minutes and the rounding flag are then passed
 * to CheckControl together with two lists. A single settings update runs only if those lists end
 * up holding entries. Both writes are keyed by the panel's iScheduleID, and the wait dialog is
 * closed through waitD on success and on failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;
using AppLib.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using AppLib.lib;


namespace Ingress.Attendance
{
    public partial class pnlScheduleFlexi : UserControl
    {
        /// <summary>
        /// Saves the weekday punch times, then the rounding, device and break settings for the
        /// schedule in iScheduleID; any exception is logged, the wait dialog is closed and the
        /// exception is passed on to the caller.
        /// </summary>
        private void UpdateRecord(SetValueDelegate waitD, DataTable wdt, DataTable dt)
        {
            // strDevice collects the CheckControl results for one grid row and is cleared before
            // each row, so one row's result never decides whether the next row is written.
            string strDevice = string.Empty;
            string rnd_tin = string.Empty, rnd_brkO = string.Empty, rnd_res = string.Empty, rnd_out = string.Empty, rnd_ot = string.Empty, rnd_done = string.Empty;
            string r_tin = string.Empty, r_brkO = string.Empty, r_res = string.Empty, r_out = string.Empty, r_ot = string.Empty, r_done = string.Empty;
            string dev_tin = string.Empty, dev_brkO = string.Empty, dev_res = string.Empty, dev_out = string.Empty, dev_ot = string.Empty, dev_done = string.Empty;
            string flexi_brk = string.Empty, flexi_otbrk = string.Empty;

            string d1 = string.Empty, d2 = string.Empty, d3 = string.Empty, d4 = string.Empty, d5 = string.Empty, d6 = string.Empty;

            #region
            try
            {
                // iCount indexes both the visible grid rows and wdt.Rows, so wdt must be in the
                // same order as the visible rows. Group rows are skipped, but the index still
                // advances past them.
                for (int iCount = 0; iCount < gridControl1.VisibleRowCount; iCount++)
                {
                    GridControl gridControl = gridControl1;
                    // Cell reads need a row handle, not a visible index, so each position is
                    // converted first.
                    int rowHandle = gridControl.GetRowHandleByVisibleIndex(iCount);
                    // Group rows carry no Day_No or time cells, so reading them would fail or give
                    // meaningless values.
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        // The weekday number is the key of the weekday update below; the Day text
                        // is only compared and stored.
                        int wdayNo = clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "Day_No"));
                        string wdayname = gridControl1.GetCellValue(rowHandle, "Day").ToString();
                        // The formatted display text is read rather than the raw cell value, then
                        // normalised by ProcessDateTimeFormat; d1 to d6 keep the In1, Out1, In2,
                        // Out2, In3, Out3 order.
                        d1 = clsFuncs.ProcessDateTimeFormat(gridControl1.GetCellDisplayText(rowHandle, "tb_T_In1").ToString(), true);
                        d2 = clsFuncs.ProcessDateTimeFormat(gridControl1.GetCellDisplayText(rowHandle, "tb_T_Out1").ToString(), true);
                        d3 = clsFuncs.ProcessDateTimeFormat(gridControl1.GetCellDisplayText(rowHandle, "tb_T_In2").ToString(), true);
                        d4 = clsFuncs.ProcessDateTimeFormat(gridControl1.GetCellDisplayText(rowHandle, "tb_T_Out2").ToString(), true);
                        d5 = clsFuncs.ProcessDateTimeFormat(gridControl1.GetCellDisplayText(rowHandle, "tb_T_In3").ToString(), true);
                        d6 = clsFuncs.ProcessDateTimeFormat(gridControl1.GetCellDisplayText(rowHandle, "tb_T_Out3").ToString(), true);
                        strDevice = string.Empty;
                        // The first call compares the weekday name with wdt's Weekday column. Each
                        // of the next six calls compares one time against its stored column in wdt
                        // and adds its result to the string.
                        strDevice = CheckControl(wdayname, wdt.Rows[iCount]["Weekday"].ToString());
                        strDevice += CheckControl(d1, "Tin1", "TB_T_In1", wdt.Rows[iCount]["TB_T_In1"].ToString());
                        strDevice += CheckControl(d2, "Tout1", "TB_T_Out1", wdt.Rows[iCount]["TB_T_Out1"].ToString());
                        strDevice += CheckControl(d3, "Tin2", "TB_T_In2", wdt.Rows[iCount]["TB_T_In2"].ToString());
                        strDevice += CheckControl(d4, "Tout2", "TB_T_Out2", wdt.Rows[iCount]["TB_T_Out2"].ToString());
                        strDevice += CheckControl(d5, "Tin3", "TB_T_In3", wdt.Rows[iCount]["TB_T_In3"].ToString());
                        strDevice += CheckControl(d6, "Tout3", "TB_T_Out3", wdt.Rows[iCount]["TB_T_Out3"].ToString());

                        // An empty string means none of the seven calls reported anything, so the
                        // row is left untouched.
                        if (strDevice != string.Empty)
                        {
                            // fields and values pair by position, so all seven values of the row
                            // are written together, not only the one that differed.
                            string[] fields = { "Schedule_Settings_Weekday_no", "Ts_Weekday_General_In_1", "Ts_Weekday_General_Off_1", "Ts_Weekday_General_In_2", "Ts_Weekday_General_Off_2", "Ts_Weekday_General_In_3", "Ts_Weekday_General_Off_3" };
                            string[] values = { wdayname, d1, d2, d3, d4, d5, d6 };
                            // The row is addressed by schedule id plus weekday number, so two
                            // visible rows with the same Day_No write to the same record.
                            clsSQL.Schedule_Weekday_UpdateMultiRecord(iScheduleID.ToString(), wdayNo.ToString(), fields, values);
                        }
                    }
                }

                strDevice = string.Empty;

                // A blank or whitespace-only amount is stored as "0"; for example "  " trims to
                // empty and becomes "0", while " 15 " becomes "15".
                rnd_tin = txtRoundIn.Text.Trim() == string.Empty ? "0" : txtRoundIn.Text.Trim();
                rnd_brkO = txtRoundBreak.Text.Trim() == string.Empty ? "0" : txtRoundBreak.Text.Trim();
                rnd_res = txtRoundResume.Text.Trim() == string.Empty ? "0" : txtRoundResume.Text.Trim();
                rnd_out = txtRoundOut.Text.Trim() == string.Empty ? "0" : txtRoundOut.Text.Trim();
                rnd_ot = txtRoundOT.Text.Trim() == string.Empty ? "0" : txtRoundOT.Text.Trim();
                rnd_done = txtRoundDone.Text.Trim() == string.Empty ? "0" : txtRoundDone.Text.Trim();
                // EditValue is converted with ToString, so a combo with no selection throws here
                // and the exception is handled by the catch below.
                r_tin = cboRoundIn.EditValue.ToString();
                r_brkO = cboRoundBreak.EditValue.ToString();
                r_res = cboRoundResume.EditValue.ToString();
                r_out = cboRoundOut.EditValue.ToString();
                r_ot = cboRoundOT.EditValue.ToString();
                r_done = cboRoundDone.EditValue.ToString();

                // The device table is fetched once and reused by all six name lookups below.
                DataTable dt_device = Function.Device();
                
                //clock in device
                dev_tin = cboDeviceIn.ReturnValue.ToString();
                // When the clock-in combo returns the localized text for key "0_0", "_ALL_" is
                // stored. Otherwise the value is split on commas and passed to GetDeviceNames.
                // Trim applies only to the whole string, so "3, 7" yields "3" and " 7".
                if (cboDeviceIn.ReturnValue.ToString() != clsFuncs.PopulateMultilangual("0_0"))
                {
                    string[] lstDevice = dev_tin.Trim().Split(',');
                    dev_tin = GetDeviceNames(lstDevice, dt_device);
                }
                else
                    dev_tin = "_ALL_";

                //break-out device
                dev_brkO = cboDeviceBreak.ReturnValue.ToString();
                // Same pattern for break-out, compared against the localized text for key "0_0A".
                if (cboDeviceBreak.ReturnValue.ToString() != clsFuncs.PopulateMultilangual("0_0A"))
                {
                    string[] lstDevice = dev_brkO.Trim().Split(',');
                    dev_brkO = GetDeviceNames(lstDevice, dt_device);
                }
                else
                    dev_brkO = "_ALL_";

                //resume device
                dev_res = cboDeviceResume.ReturnValue.ToString();
                // Same pattern for resume, compared against key "0_0B".
                if (cboDeviceResume.ReturnValue.ToString() != clsFuncs.PopulateMultilangual("0_0B"))
                {
                    string[] lstDevice = dev_res.Trim().Split(',');
                    dev_res = GetDeviceNames(lstDevice, dt_device);
                }
                else
                    dev_res = "_ALL_";

                //clock out device
                dev_out = cboDeviceOut.ReturnValue.ToString();
                // Same pattern for clock-out, compared against key "0_0C".
                if (cboDeviceOut.ReturnValue.ToString() != clsFuncs.PopulateMultilangual("0_0C"))
                {
                    string[] lstDevice = dev_out.Trim().Split(',');
                    dev_out = GetDeviceNames(lstDevice, dt_device);
                }
                else
                    dev_out = "_ALL_";

                //ot device
                dev_ot = cboDeviceOT.ReturnValue.ToString();
                // Same pattern for overtime, compared against key "0_0D".
                if (cboDeviceOT.ReturnValue.ToString() != clsFuncs.PopulateMultilangual("0_0D"))
                {
                    string[] lstDevice = dev_ot.Trim().Split(',');
                    dev_ot = GetDeviceNames(lstDevice, dt_device);
                }
                else
                    dev_ot = "_ALL_";

                //done device
                dev_done = cboDeviceDone.ReturnValue.ToString();
                // Same pattern for done, compared against key "0_0E".
                if (cboDeviceDone.ReturnValue.ToString() != clsFuncs.PopulateMultilangual("0_0E"))
                {
                    string[] lstDevice = dev_done.Trim().Split(',');
                    dev_done = GetDeviceNames(lstDevice, dt_device);
                }
                else
                    dev_done = "_ALL_";

                // IsChecked is a nullable bool, so an indeterminate (null) state counts as not
                // rounding.
                bool isRound = chkRounding.IsChecked == true ? true : false;
                // Blank break values are stored as "0", the same as the rounding amounts.
                flexi_brk = txtFlexiBreak.Text.Trim() == string.Empty ? "0" : txtFlexiBreak.Text.Trim();
                flexi_otbrk = txtFlexiOTBreak.Text.Trim() == string.Empty ? "0" : txtFlexiOTBreak.Text.Trim();


                // These two lists are filled only through the CheckControl calls below, and their
                // entries must stay aligned by position for the batch update.
                List<string> fields_sett = new List<string>();
                List<string> values_sett = new List<string>();

                // Every call passes dt.Rows[0]["ID"], so dt must hold at least one row or an
                // IndexOutOfRangeException ends the whole settings stage.
                CheckControl(rnd_tin, "tb_round_tin", "Tb_Round_TIn", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(rnd_brkO, "tb_round_tbreakout", "Tb_Round_TBreakOut", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(rnd_res, "tb_round_tresume", "Tb_Round_TResume", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(rnd_out, "tb_round_tout", "Tb_Round_TOut", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(rnd_ot, "tb_round_tot", "Tb_Round_TOT", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(rnd_done, "tb_round_tdone", "Tb_Round_TDone", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);

                CheckControl(r_tin, "tb_r_tin", "TB_R_TIn", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(r_brkO, "tb_r_tbreakout", "TB_R_TBreakOut", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(r_res, "tb_r_tresume", "TB_R_TResume", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(r_out, "tb_r_tout", "TB_R_TOut", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(r_ot, "tb_r_tot", "TB_R_TOT", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(r_done, "tb_r_done", "TB_R_Done", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                // The device entries pass an empty string as the second column name, unlike the
                // other settings.
                CheckControl(dev_tin, "dev_tin", "", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(dev_brkO, "dev_tbreakout", "", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(dev_res, "dev_tresume", "", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(dev_out, "dev_tout", "", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(dev_ot, "dev_tot", "", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(dev_done, "dev_tdone", "", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(flexi_brk, "flexi_break", "FlexiBreak", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                CheckControl(flexi_otbrk, "flexi_otbreak", "FlexiOTBreak", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);
                // The flag is sent as the text "1" or "0" so that it can travel in the same string
                // list as the other values.
                CheckControl(isRound ? "1" : "0", "is_round", "Is_Round", dt.Rows[0]["ID"].ToString(), fields_sett, values_sett);

                // When no entry was added, no settings write runs at all.
                if (fields_sett.Count > 0)
                {
                    // The update is keyed by iScheduleID, not by the ID read from dt.
                    clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), fields_sett, values_sett);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and passed on to the caller; weekday rows already written
                // stay written.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Update Flexi Schedule", "Failed to update the flexi schedule.", ex.ToString());
                // The dialog is closed with the same argument as on the success path, so it does
                // not stay open while the exception propagates.
                MyInvoke(waitD, 1);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            #endregion

            // Runs after success; the catch closes the dialog itself before rethrowing.
            MyInvoke(waitD, 1);
        }
    }
}

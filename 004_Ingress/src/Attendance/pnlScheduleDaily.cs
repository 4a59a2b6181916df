/*
 * Saves the daily schedule panel to the database in two stages. The first stage saves the per-row
 * time values shown in the grid, and the second saves the rotational settings taken from the check
 * boxes, device pickers and qualify-minute box. Each new value is passed to CheckValueAndAddToList
 * together with the value loaded earlier from dtAttLogData or dtSetting. The weekday update runs
 * only when those calls return a non-empty string, and the settings update runs only when they
 * have added entries to the name list. GetRotationalDevice turns a comma-separated device
 * selection into the comma-joined second column of the matching device rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Data;
using DevExpress.Xpf.Editors;

namespace Ingress.Attendance
{
    public partial class pnlScheduleDaily : UserControl
    {
        /// <summary>
        /// dtAttLogData must have a row for every visible index reached, and dtSetting must have at
        /// least one row, because Rows[0] is read for each setting. Otherwise an indexer throws,
        /// and the rest of the save, including the settings stage, is skipped.
        /// </summary>
        void UpdateRecord(SetValueDelegate _Mode, DataTable dtAttLogData, DataTable dtSetting)
        {
            // These working copies are reused across rows, and each one is overwritten before it
            // is used.
            string strWorking = string.Empty;
            string strBreak = string.Empty;
            string strResume = string.Empty;
            string strOut = string.Empty;
            string strOT = string.Empty;
            string strDone = string.Empty;
            string strIO = string.Empty;
            string strRotationalDevice = string.Empty;
            string strRotationalDevice_1 = string.Empty;
            string strRotationalDevice_2 = string.Empty;
            string strRotationalDevice_3 = string.Empty;
            string strRotationalDevice_4 = string.Empty;
            string strRotationalDevice_5 = string.Empty;
            string strRotationalMin = string.Empty;
            try
            {
                // Only visible rows are walked, so rows hidden by a filter or inside a collapsed
                // group are not visited.
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    // Group header rows carry no cell values and are skipped.
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        // Each cell's display text is normalised by ProcessDateTimeFormat, with
                        // its flag set to true, before it is compared and saved.
                        strWorking = AppLib.lib.clsFuncs.ProcessDateTimeFormat(gridControl2.GetCellDisplayText(rowHandle, "strWorking").ToString(), true);
                        strBreak = AppLib.lib.clsFuncs.ProcessDateTimeFormat(gridControl2.GetCellDisplayText(rowHandle, "strBreak").ToString(), true);
                        strResume = AppLib.lib.clsFuncs.ProcessDateTimeFormat(gridControl2.GetCellDisplayText(rowHandle, "strResume").ToString(), true);
                        strOut = AppLib.lib.clsFuncs.ProcessDateTimeFormat(gridControl2.GetCellDisplayText(rowHandle, "strOut").ToString(), true);
                        strOT = AppLib.lib.clsFuncs.ProcessDateTimeFormat(gridControl2.GetCellDisplayText(rowHandle, "strOT").ToString(), true);
                        strDone = AppLib.lib.clsFuncs.ProcessDateTimeFormat(gridControl2.GetCellDisplayText(rowHandle, "strDone").ToString(), true);

                        strIO = string.Empty;
                        // strIO is reset for each row and collects whatever each call returns. All
                        // six calls compare against the same strIO column of the dtAttLogData row
                        // at visible index i.
                        strIO += CheckValueAndAddToList(strWorking, "strWorking_IO", "strWorkingDevice_IO", dtAttLogData.Rows[i]["strIO"].ToString());
                        strIO += CheckValueAndAddToList(strBreak, "strBreak_IO", "strBreakDevice_IO", dtAttLogData.Rows[i]["strIO"].ToString());
                        strIO += CheckValueAndAddToList(strResume, "strResume_IO", "strResumeDevice_IO", dtAttLogData.Rows[i]["strIO"].ToString());
                        strIO += CheckValueAndAddToList(strOut, "strOut_IO", "strOutDevice_IO", dtAttLogData.Rows[i]["strIO"].ToString());
                        strIO += CheckValueAndAddToList(strOT, "strOT_IO", "strOTDevice_IO", dtAttLogData.Rows[i]["strIO"].ToString());
                        strIO += CheckValueAndAddToList(strDone, "strDone_IO", "strDoneDevice_IO", dtAttLogData.Rows[i]["strIO"].ToString());

                        // A non-empty result from any of the six calls saves all six values for
                        // the row, not only the ones that produced output.
                        if (strIO != string.Empty)
                        {
                            string[] strItem = { "strWorking_IO", "strBreak_IO", "strResume_IO", "strOut_IO", "strOT_IO", "strDone_IO" };
                            string[] strItemValue = { strWorking, strBreak, strResume, strOut, strOT, strDone };
                            // The names in strItem and the values in strItemValue are paired by
                            // position, so both arrays must keep the same order. Every row writes
                            // against the same iScheduleID.
                            AppLib.lib.clsSQL.Schedule_Weekday_UpdateMultiRecord(iScheduleID.ToString(), "list", strItem, strItemValue);
                        }
                    }
                }

                // In the second stage, each check box maps to "1" when checked and to "0" when
                // unchecked or indeterminate, since a null IsChecked is not equal to true.
                strIO = string.Empty;
                string strRotational = chkIn.IsChecked == true ? "1" : "0";
                string strRotational_IO = chkBreak.IsChecked == true ? "1" : "0";
                string strRotational_IO_1 = chkResume.IsChecked == true ? "1" : "0";
                string strRotational_IO_2 = chkOut.IsChecked == true ? "1" : "0";
                string strRotational_IO_3 = chkOT.IsChecked == true ? "1" : "0";
                string strRotational_IO_4 = chkDone.IsChecked == true ? "1" : "0";
                string strRotational_IO_5 = chkIOIn.IsChecked == true ? "1" : "0";
                string strRotational_IO_6 = chkIOBreak.IsChecked == true ? "1" : "0";
                string strRotational_IO_7 = chkIOResume.IsChecked == true ? "1" : "0";
                string strRotational_IO_8 = chkIOOut.IsChecked == true ? "1" : "0";
                string strRotational_IO_9 = chkIOOT.IsChecked == true ? "1" : "0";
                string strRotational_IO_10 = chkIODone.IsChecked == true ? "1" : "0";
                strRotationalDevice = cboDeviceIn.ReturnValue.ToString();
                // Choosing the localized all-devices entry is stored as an empty string. Any other
                // selection, for example "3, 7", is trimmed, split on commas and resolved by
                // GetRotationalDevice. The same pattern repeats for each device picker below.
                if (cboDeviceIn.ReturnValue.ToString() != AppLib.lib.clsFuncs.PopulateMultilangual("msgAllDevice"))
                {
                    string[] strDevice = strRotationalDevice.Trim().Split(',');
                    strRotationalDevice = GetRotationalDevice(strDevice);
                }
                else
                    strRotationalDevice = string.Empty;
                strRotationalDevice_1 = cboDeviceBreak.ReturnValue.ToString();
                if (cboDeviceBreak.ReturnValue.ToString() != AppLib.lib.clsFuncs.PopulateMultilangual("msgAllDevice"))
                {
                    string[] strDevice = strRotationalDevice_1.Trim().Split(',');
                    strRotationalDevice_1 = GetRotationalDevice(strDevice);
                }
                else
                    strRotationalDevice_1 = string.Empty;
                strRotationalDevice_2 = cboDeviceResume.ReturnValue.ToString();
                if (cboDeviceResume.ReturnValue.ToString() != AppLib.lib.clsFuncs.PopulateMultilangual("msgAllDevice"))
                {
                    string[] strDevice = strRotationalDevice_2.Trim().Split(',');
                    strRotationalDevice_2 = GetRotationalDevice(strDevice);
                }
                else
                    strRotationalDevice_2 = string.Empty;
                strRotationalDevice_3 = cboDeviceOut.ReturnValue.ToString();
                if (cboDeviceOut.ReturnValue.ToString() != AppLib.lib.clsFuncs.PopulateMultilangual("msgAllDevice"))
                {
                    string[] strDevice = strRotationalDevice_3.Trim().Split(',');
                    strRotationalDevice_3 = GetRotationalDevice(strDevice);
                }
                else
                    strRotationalDevice_3 = string.Empty;
                strRotationalDevice_4 = cboDeviceOT.ReturnValue.ToString();
                if (cboDeviceOT.ReturnValue.ToString() != AppLib.lib.clsFuncs.PopulateMultilangual("msgAllDevice"))
                {
                    string[] strDevice = strRotationalDevice_4.Trim().Split(',');
                    strRotationalDevice_4 = GetRotationalDevice(strDevice);
                }
                else
                    strRotationalDevice_4 = string.Empty;
                strRotationalDevice_5 = cboDeviceDone.ReturnValue.ToString();
                if (cboDeviceDone.ReturnValue.ToString() != AppLib.lib.clsFuncs.PopulateMultilangual("msgAllDevice"))
                {
                    string[] strDevice = strRotationalDevice_5.Trim().Split(',');
                    strRotationalDevice_5 = GetRotationalDevice(strDevice);
                }
                else
                    strRotationalDevice_5 = string.Empty;
                // A blank qualify-minute box is saved as "0". Any other text is kept as typed,
                // with no numeric check.
                strRotationalMin = (txtRotationalQualifyMin.Text.Trim() == string.Empty ? "0" : txtRotationalQualifyMin.Text.Trim());
                List<string> lst = new List<string>();
                List<string> lstVal = new List<string>();
                // Each call receives the new value, the setting name, a per-group value ("1" for
                // flags, "" for devices, "0" for minutes) and the stored value from the first
                // dtSetting row. Each call may append to lst and lstVal.
                CheckValueAndAddToList(strRotational, "Schedule_Rotational", "1", dtSetting.Rows[0]["Schedule_Rotational"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotational_IO, "Schedule_Rotational_IO", "1", dtSetting.Rows[0]["Schedule_Rotational_IO"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotational_IO_1, "Schedule_Rotational_IO_1", "1", dtSetting.Rows[0]["Schedule_Rotational_IO_1"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotational_IO_2, "Schedule_Rotational_IO_2", "1", dtSetting.Rows[0]["Schedule_Rotational_IO_2"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotational_IO_3, "Schedule_Rotational_IO_3", "1", dtSetting.Rows[0]["Schedule_Rotational_IO_3"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotational_IO_4, "Schedule_Rotational_IO_4", "1", dtSetting.Rows[0]["Schedule_Rotational_IO_4"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotational_IO_5, "Schedule_Rotational_IO_5", "1", dtSetting.Rows[0]["Schedule_Rotational_IO_5"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotational_IO_6, "Schedule_Rotational_IO_6", "1", dtSetting.Rows[0]["Schedule_Rotational_IO_6"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotational_IO_7, "Schedule_Rotational_IO_7", "1", dtSetting.Rows[0]["Schedule_Rotational_IO_7"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotational_IO_8, "Schedule_Rotational_IO_8", "1", dtSetting.Rows[0]["Schedule_Rotational_IO_8"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotational_IO_9, "Schedule_Rotational_IO_9", "1", dtSetting.Rows[0]["Schedule_Rotational_IO_9"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotational_IO_10, "Schedule_Rotational_IO_10", "1", dtSetting.Rows[0]["Schedule_Rotational_IO_10"].ToString(), lst, lstVal);

                CheckValueAndAddToList(strRotationalDevice, "Schedule_RotationalDevice", "", dtSetting.Rows[0]["Schedule_RotationalDevice"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotationalDevice_1, "Schedule_RotationalDevice_1", "", dtSetting.Rows[0]["Schedule_RotationalDevice_1"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotationalDevice_2, "Schedule_RotationalDevice_2", "", dtSetting.Rows[0]["Schedule_RotationalDevice_2"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotationalDevice_3, "Schedule_RotationalDevice_3", "", dtSetting.Rows[0]["Schedule_RotationalDevice_3"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotationalDevice_4, "Schedule_RotationalDevice_4", "", dtSetting.Rows[0]["Schedule_RotationalDevice_4"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotationalDevice_5, "Schedule_RotationalDevice_5", "", dtSetting.Rows[0]["Schedule_RotationalDevice_5"].ToString(), lst, lstVal);
                CheckValueAndAddToList(strRotationalMin, "Schedule_RotationalQualifyMin", "0", dtSetting.Rows[0]["Schedule_RotationalQualifyMin"].ToString(), lst, lstVal);

                // No settings update is issued when none of the calls added an entry.
                if (lst.Count > 0)
                {
                    // lst and lstVal are passed together as position-paired names and values for
                    // this schedule.
                    AppLib.lib.clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), lst, lstVal);
                }
            }
            catch (Exception err)
            {
                // Any exception in either stage, such as a missing column or row, is logged and
                // stops the remaining saves. Updates that already ran are not undone here.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlScheduleDaily", "UpdateRecord", err.ToString());
            }
            // This runs outside the try, so progress is reported even after a failure.
            updateProgress(_Mode, 2);
        }

        /// <summary>
        /// Returns the values in column index 1 of the device rows whose DeviceID is in strDevice,
        /// joined by commas. For {"3"," 7"} the filter becomes DeviceID IN ('-1','3','7'), and the
        /// output order follows the rows returned by Select, not the input order.
        /// </summary>
        string GetRotationalDevice(string[] strDevice)
        {
            // The list is seeded with '-1', so it is never empty even when no device is selected.
            // For example, {"A"} first becomes '-1','A',.
            string _strDevice = "'-1',";
            foreach (string _itm in strDevice)
            {
                // Each item is trimmed again, so spaces left after the comma split do not reach
                // the filter.
                _strDevice += "'" + _itm.Trim() + "',";
            }
            // Removes the trailing comma of the built list, then closes it with ")". The result is
            // appended to "DeviceID IN (" to form the Select filter.
            _strDevice = AppLib.lib.clsCommon.RemoveLastChar(_strDevice, 1);
            _strDevice += ")";
            // The full device table is loaded on each call, and this happens once for every picker
            // not set to all devices.
            DataTable dtDevice = AppLib.Data.Function.Device();
            StringBuilder strBuilder = new StringBuilder();
            // DataTable.Select filters the loaded rows in memory, so IDs that are not in the table
            // produce no row and are dropped from the result.
            DataRow[] drDevice = dtDevice.Select("DeviceID IN (" + _strDevice);
            foreach (DataRow _dr in drDevice)
            {
                // Column 1 is taken by position, so the column order of the device table decides
                // what is saved.
                strBuilder.Append(_dr[1]).Append(",");
            }
            string _value = strBuilder.ToString();
            // Drops the final comma left by the loop.
            _value = AppLib.lib.clsCommon.RemoveLastChar(_value, 1);
            return _value;
        }
    }
}

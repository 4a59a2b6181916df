/*
 * Saves schedule edits by comparing what is on screen against two baseline tables. First it walks
 * the weekday grid and checks each row's label and six time cells against the matching dtTemp row,
 * writing back any row that differs. Then it turns the flag check boxes and device selectors into
 * strings, compares them with the first dtSettings row, and sends only the changed settings in one
 * update. Both updates are keyed by iScheduleID. Any exception stops the save, is logged and
 * shown, and skips the closing SynGetAllControlValues call.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
using System.Reflection;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.UI;
using VideoOS.Platform.Data;
using VideoOS.Platform.SDK.UI;
using System.Windows.Forms.Integration;

using Ingress.Resources;
using AppLib.lib;
using System.ServiceModel;
using Newtonsoft.Json;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlSchedule.xaml
    /// </summary>
    public partial class pnlSchedule : UserControl
    {
        private void LoadSavedData(Callback mode, DataTable dtTemp, DataTable dtSettings)
        {

            // These locals are reused. In the grid loop, strLabel and strCol0 to strCol5 hold one
            // weekday row; after the loop they hold the OT flag and the six location IDs.
            string strCheckIn = string.Empty;
            string strCheckOut = string.Empty;
            string strBreakIn = string.Empty;
            string strBreakOut = string.Empty;
            string strDone = string.Empty;
            string strLabel = string.Empty;
            string strCol0 = string.Empty;
            string strCol1 = string.Empty;
            string strCol2 = string.Empty;
            string strCol3 = string.Empty;
            string strCol4 = string.Empty;
            string strCol5 = string.Empty;

            // strzLabel also does double duty: it first gathers change markers for a grid row, and
            // later holds the IO OT flag.
            string strzCheckIn = string.Empty;
            string strzCheckOut = string.Empty;
            string strzBreakIn = string.Empty;
            string strzBreakOut = string.Empty;
            string strzDone = string.Empty;
            string strzLabel = string.Empty;

            try
            {

                // The loop runs over visible rows, so rows hidden by filtering or collapsed groups
                // are neither compared nor saved.
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    // Group header rows carry no weekday data, so they are skipped. The loop index
                    // i still advances past them.
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        // RecordID identifies the weekday record that
                        // Schedule_Weekday_UpdateMultiRecord updates.
                        int iWeekday = clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "RecordID"));

                        strLabel = gridControl1.GetCellValue(rowHandle, "Label").ToString();
                        // The row handle from gridControl1 is also used to read gridControl2, so
                        // the two grids must hold their rows in the same order. Display text is
                        // read, not the raw value, and then normalised with ProcessDateTimeFormat
                        // so it can be compared with the stored text.
                        strCol0 = clsFuncs.ProcessDateTimeFormat(gridControl2.GetCellDisplayText(rowHandle, "Col0").ToString(), true);
                        strCol1 = clsFuncs.ProcessDateTimeFormat(gridControl2.GetCellDisplayText(rowHandle, "Col1").ToString(), true);
                        strCol2 = clsFuncs.ProcessDateTimeFormat(gridControl2.GetCellDisplayText(rowHandle, "Col2").ToString(), true);
                        strCol3 = clsFuncs.ProcessDateTimeFormat(gridControl2.GetCellDisplayText(rowHandle, "Col3").ToString(), true);
                        strCol4 = clsFuncs.ProcessDateTimeFormat(gridControl2.GetCellDisplayText(rowHandle, "Col4").ToString(), true);
                        strCol5 = clsFuncs.ProcessDateTimeFormat(gridControl2.GetCellDisplayText(rowHandle, "Col5").ToString(), true);


                        // Reset for each row so that markers from an earlier row cannot cause this
                        // row to be saved.
                        strzLabel = string.Empty;
                        // The baseline row is taken by the visible index i, not by the row handle.
                        // dtTemp must therefore have a row at every visible index, or the
                        // out-of-range error falls into the catch.
                        strzLabel += ChangedValues(strLabel, dtTemp.Rows[i]["Label"].ToString());

                        // The time columns use the four-argument ChangedValues overload, with the
                        // stored cell text as the last argument.
                        strzLabel += ChangedValues(strCol0, "", "", dtTemp.Rows[i]["Col0"].ToString());
                        strzLabel += ChangedValues(strCol1, "", "", dtTemp.Rows[i]["Col1"].ToString());
                        strzLabel += ChangedValues(strCol2, "", "", dtTemp.Rows[i]["Col2"].ToString());
                        strzLabel += ChangedValues(strCol3, "", "", dtTemp.Rows[i]["Col3"].ToString());
                        strzLabel += ChangedValues(strCol4, "", "", dtTemp.Rows[i]["Col4"].ToString());
                        strzLabel += ChangedValues(strCol5, "", "", dtTemp.Rows[i]["Col5"].ToString());


                        // The code treats any non-empty concatenation as a change. When that
                        // happens, all seven fields of the row are written, not only the ones that
                        // differ.
                        if (strzLabel != string.Empty)
                        {
                            string[] Field = { "Label", "Col0", "Col1", "Col2", "Col3", "Col4", "Col5", };
                            string[] Value = { strLabel, strCol0, strCol1, strCol2, strCol3, strCol4, strCol5, };
                            // Each changed row is written at once. If a later row or the settings
                            // step throws, the weekday rows already written stay saved.
                            clsSQL.Schedule_Weekday_UpdateMultiRecord(iScheduleID.ToString(), iWeekday.ToString(), Field, Value);
                        }
                    }
                }

                // IsChecked is a bool?, so an indeterminate (null) box compares unequal to true
                // and is stored as "false".
                strCheckIn = (chkIn.IsChecked == true) ? "true" : "false";
                strBreakOut = (chkBreak.IsChecked == true) ? "true" : "false";
                strBreakIn = (chkResume.IsChecked == true) ? "true" : "false";
                strCheckOut = (chkOut.IsChecked == true) ? "true" : "false";
                // The OT flag is placed in strLabel and later saved under the "OT" field.
                strLabel = (chkOT.IsChecked == true) ? "true" : "false";
                strDone = (chkDone.IsChecked == true) ? "true" : "false";

                // The IO check boxes follow the same pattern and feed the IO* settings fields.
                strzCheckIn = (chkIOIn.IsChecked == true) ? "true" : "false";
                strzBreakOut = (chkIOBreak.IsChecked == true) ? "true" : "false";
                strzBreakIn = (chkIOResume.IsChecked == true) ? "true" : "false";
                strzCheckOut = (chkIOOut.IsChecked == true) ? "true" : "false";
                strzLabel = (chkIOOT.IsChecked == true) ? "true" : "false";
                strzDone = (chkIODone.IsChecked == true) ? "true" : "false";

                // ReturnValue is read twice: once to keep as the raw selection, and once to test
                // against the localized "all entrances" text.
                strCol0 = cboDeviceIn.ReturnValue.ToString();
                // Choosing the localized "all entrances" entry stores an empty location. Any other
                // value is treated as a comma-separated list of selections.
                if (cboDeviceIn.ReturnValue.ToString() != clsFuncs.PopulateMultilangual("msgAllEntrance"))
                {
                    // Trim only strips the ends, so inner spaces survive. For example, " 3, 5 "
                    // becomes "3, 5" and then splits into "3" and " 5"; that array is handed to
                    // GetLocationID as it stands.
                    string[] sel = strCol0.Trim().Split(',');
                    strCol0 = GetLocationID(sel);
                }
                else strCol0 = string.Empty;

                strCol1 = cboDeviceBreak.ReturnValue.ToString();
                if (cboDeviceBreak.ReturnValue.ToString() != clsFuncs.PopulateMultilangual("msgAllEntrance"))
                {
                    string[] sel = strCol1.Trim().Split(',');
                    strCol1 = GetLocationID(sel);
                }
                else strCol1 = string.Empty;

                strCol2 = cboDeviceResume.ReturnValue.ToString();
                if (cboDeviceResume.ReturnValue.ToString() != clsFuncs.PopulateMultilangual("msgAllEntrance"))
                {
                    string[] sel = strCol2.Trim().Split(',');
                    strCol2 = GetLocationID(sel);
                }
                else strCol2 = string.Empty;

                strCol3 = cboDeviceOut.ReturnValue.ToString();
                if (cboDeviceOut.ReturnValue.ToString() != clsFuncs.PopulateMultilangual("msgAllEntrance"))
                {
                    string[] sel = strCol3.Trim().Split(',');
                    strCol3 = GetLocationID(sel);
                }
                else strCol3 = string.Empty;

                strCol4 = cboDeviceOT.ReturnValue.ToString();
                if (cboDeviceOT.ReturnValue.ToString() != clsFuncs.PopulateMultilangual("msgAllEntrance"))
                {
                    string[] sel = strCol4.Trim().Split(',');
                    strCol4 = GetLocationID(sel);
                }
                else strCol4 = string.Empty;

                strCol5 = cboDeviceDone.ReturnValue.ToString();
                if (cboDeviceDone.ReturnValue.ToString() != clsFuncs.PopulateMultilangual("msgAllEntrance"))
                {
                    string[] sel = strCol5.Trim().Split(',');
                    strCol5 = GetLocationID(sel);
                }
                else strCol5 = string.Empty;


                // These two lists grow in step: the value at each index belongs to the field name
                // at the same index.
                List<string> InsertField = new List<string>();
                List<string> InsertValue = new List<string>();

                // dtSettings must contain at least one row; with no rows, Rows[0] throws and the
                // catch below logs and shows it, so no setting gets saved.
                AddChangedValue(strCheckIn, "CheckIn", "zCheckIn", dtSettings.Rows[0]["CheckIn"].ToString(), InsertField, InsertValue);
                AddChangedValue(strBreakOut, "BreakOut", "zBreakOut", dtSettings.Rows[0]["BreakOut"].ToString(), InsertField, InsertValue);
                AddChangedValue(strBreakIn, "BreakIn", "zBreakIn", dtSettings.Rows[0]["BreakIn"].ToString(), InsertField, InsertValue);
                AddChangedValue(strCheckOut, "CheckOut", "zCheckOut", dtSettings.Rows[0]["CheckOut"].ToString(), InsertField, InsertValue);
                AddChangedValue(strLabel, "OT", "zOT", dtSettings.Rows[0]["OT"].ToString(), InsertField, InsertValue);
                AddChangedValue(strDone, "Done", "zDone", dtSettings.Rows[0]["Done"].ToString(), InsertField, InsertValue);

                // The IO flags are compared against their own IO* columns of the same settings
                // row.
                AddChangedValue(strzCheckIn, "IOCheckIn", "zIOCheckIn", dtSettings.Rows[0]["IOCheckIn"].ToString(), InsertField, InsertValue);
                AddChangedValue(strzBreakOut, "IOBreakOut", "zIOBreakOut", dtSettings.Rows[0]["IOBreakOut"].ToString(), InsertField, InsertValue);
                AddChangedValue(strzBreakIn, "IOBreakIn", "zIOBreakIn", dtSettings.Rows[0]["IOBreakIn"].ToString(), InsertField, InsertValue);
                AddChangedValue(strzCheckOut, "IOCheckOut", "zIOCheckOut", dtSettings.Rows[0]["IOCheckOut"].ToString(), InsertField, InsertValue);
                AddChangedValue(strzLabel, "IOOT", "zIOOT", dtSettings.Rows[0]["IOOT"].ToString(), InsertField, InsertValue);
                AddChangedValue(strzDone, "IODone", "zIODone", dtSettings.Rows[0]["IODone"].ToString(), InsertField, InsertValue);

                // The location settings pass an empty secondary field name, unlike the flag
                // settings, which pass a z-prefixed one.
                AddChangedValue(strCol0, "AttendInLocation", "", dtSettings.Rows[0]["AttendInLocation"].ToString(), InsertField, InsertValue);
                AddChangedValue(strCol1, "AttendBreakLocation", "", dtSettings.Rows[0]["AttendBreakLocation"].ToString(), InsertField, InsertValue);
                AddChangedValue(strCol2, "AttendResumeLocation", "", dtSettings.Rows[0]["AttendResumeLocation"].ToString(), InsertField, InsertValue);
                AddChangedValue(strCol3, "AttendOutLocation", "", dtSettings.Rows[0]["AttendOutLocation"].ToString(), InsertField, InsertValue);
                AddChangedValue(strCol4, "AttendOTLocation", "", dtSettings.Rows[0]["AttendOTLocation"].ToString(), InsertField, InsertValue);
                AddChangedValue(strCol5, "AttendDoneLocation", "", dtSettings.Rows[0]["AttendDoneLocation"].ToString(), InsertField, InsertValue);

                // If nothing changed, no settings update is sent at all.
                if (InsertField.Count > 0)
                {
                    clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), InsertField, InsertValue);
                }
            }
            catch (Exception ex)
            {
                // The log names "pnlSchedule.xaml.cs" as the source file, together with the
                // current method's name and the full exception text.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, MethodBase.GetCurrentMethod().Name, "pnlSchedule.xaml.cs", ex.ToString());
                System.Windows.MessageBox.Show(ex.Message);
                // Returning here skips SynGetAllControlValues, so after a failure the screen does
                // not move on.
                return;
            }

            // This runs only when no exception occurred, so the screen moves on to
            // step 2 with the given mode.
            SynGetAllControlValues(mode, 2);
        }
    }
}

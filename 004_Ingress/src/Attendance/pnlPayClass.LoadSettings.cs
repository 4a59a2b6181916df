/*
 * Loads a pay class's schedule settings and its staff list into the panel's editors and grid, and
 * keeps the grid's check column, header checkbox and delete button in step. Schedule values arrive
 * as strings and are reshaped to the system's 12- or 24-hour time format and hour-minute duration
 * format before display, with zero values shown as blank. Staff rows are copied into _dtPayClass,
 * which is bound to gridControl2. After rows change, the header checkbox is rebuilt and
 * CheckChange enables btnDelete1. btnEdit toggles the panel's edit state together with the global
 * IsEditState flag.
 */
using AppLib;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Ingress.Attendance;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    public partial class pnlPayClass : UserControl
    {
        /// <summary>
        /// Reads the first row returned for iScheduleID and spreads it over the schedule controls.
        /// If no row comes back, the masks are still set but every other control keeps its current
        /// value. Any exception is written to the error log rather than raised.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadScheduleSettings()
        {
            try
            {
                // Masks are set before any text is assigned below, so each time string goes into
                // an editor that already uses the matching 24-hour or AM/PM mask.
                if (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24)
                {
                    txtLastOut.Mask = "HH:mm";
                    txtFirstRoundFrom.Mask = "HH:mm";
                    txtFirstRoundTo.Mask = "HH:mm";
                    txtLastRoundFrom.Mask = "HH:mm";
                    txtLastRoundTo.Mask = "HH:mm";
                    txtFirstRound.Mask = "HH:mm";
                    txtLastRound.Mask = "HH:mm";
                }
                else
                {
                    txtLastOut.Mask = "HH:mm aa";
                    txtFirstRoundFrom.Mask = "HH:mm aa";
                    txtFirstRoundTo.Mask = "HH:mm aa";
                    txtLastRoundFrom.Mask = "HH:mm aa";
                    txtLastRoundTo.Mask = "HH:mm aa";
                    txtFirstRound.Mask = "HH:mm aa";
                    txtLastRound.Mask = "HH:mm aa";
                }
                // Only Rows[0] is read. Any further rows for the same schedule are ignored.
                using (var dt = clsSQL.Schedule_GetScheduleSettings(iScheduleID.ToString()))
                {
                    if (dt.Rows.Count > 0)
                    {
                        // The match is exact and case-sensitive, so any other stored text,
                        // including an empty value, leaves the box unchecked.
                        if (dt.Rows[0]["InOutMethod"].ToString() == "Just In And Out")
                            chkInOut.IsChecked = true;
                        else
                            chkInOut.IsChecked = false;

                        var MaxWorkHours = dt.Rows[0]["MaxWorkHours"].ToString();
                        var SeparationHours = dt.Rows[0]["SeparationHours"].ToString();

                        // Durations are converted through ConvertHMToHH only when the system shows
                        // hours as hour-minute. Otherwise the stored string is displayed as it is.
                        if (IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute)
                        {
                            MaxWorkHours = clsFuncs.ConvertHMToHH(MaxWorkHours);
                            SeparationHours = clsFuncs.ConvertHMToHH(SeparationHours);
                        }

                        // A zero duration is shown as an empty box. For example, a stored "00:00"
                        // becomes blank, while "08:30" is displayed unchanged.
                        txtMaxWorkHours.Text = MaxWorkHours == "00:00" ? string.Empty : MaxWorkHours;
                        txtSeparationHours.Text = SeparationHours == "00:00" ? string.Empty : SeparationHours;

                        var LastOutTime = dt.Rows[0]["LastOutTime"].ToString();
                        // Times are stored as 24-hour strings and go through Convert2400ToAMPM
                        // only under Hour12. Under Hour24 they are used as read.
                        if (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                            LastOutTime = clsFuncs.Convert2400ToAMPM(LastOutTime);
                        txtLastOut.Text = LastOutTime;

                        // Whole-number settings use "0" as their empty marker instead of "00:00".
                        txtDoublePunch.Text = dt.Rows[0]["DoublePunch"].ToString() == "0" ? string.Empty : dt.Rows[0]["DoublePunch"].ToString();

                        txtRoundWork.Text = dt.Rows[0]["RoundWork"].ToString() == "0" ? string.Empty : dt.Rows[0]["RoundWork"].ToString();
                        txtRoundOvertime.Text = dt.Rows[0]["RoundOvertime"].ToString() == "0" ? string.Empty : dt.Rows[0]["RoundOvertime"].ToString();

                        // The combo boxes receive the raw stored strings, so a stored value
                        // matches an item only if the text is identical.
                        cboRoundWork.EditValue = dt.Rows[0]["RoundWorkForm"].ToString();
                        cboRoundOvertime.EditValue = dt.Rows[0]["RoundOvertimeForm"].ToString();
                        cboRoundShort.EditValue = dt.Rows[0]["RoundShortType"].ToString();

                        string header = string.Empty;
                        string footer = string.Empty;
                        string LastHeader = string.Empty;
                        string LastFooter = string.Empty;
                        header = dt.Rows[0]["FirstHeader"].ToString();
                        footer = dt.Rows[0]["FirstFooter"].ToString();
                        LastHeader = dt.Rows[0]["LastHeader"].ToString();
                        LastFooter = dt.Rows[0]["LastFooter"].ToString();

                        // The first and last rounding windows get the same 12-hour conversion as
                        // LastOutTime, so their format matches the masks set at the top.
                        if (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                        {
                            header = clsFuncs.Convert2400ToAMPM(header);
                            footer = clsFuncs.Convert2400ToAMPM(footer);
                            LastHeader = clsFuncs.Convert2400ToAMPM(LastHeader);
                            LastFooter = clsFuncs.Convert2400ToAMPM(LastFooter);
                        }

                        txtFirstRoundFrom.Text = header;
                        txtFirstRoundTo.Text = footer;
                        txtLastRoundFrom.Text = LastHeader;
                        txtLastRoundTo.Text = LastFooter;

                        // The report header times are converted separately but follow the same
                        // rule as the rounding windows.
                        string FHeader = dt.Rows[0]["FirstReportHeader"].ToString();
                        string LHeader = dt.Rows[0]["LastReportHeader"].ToString();

                        if (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                        {
                            FHeader = clsFuncs.Convert2400ToAMPM(FHeader);
                            LHeader = clsFuncs.Convert2400ToAMPM(LHeader);
                        }

                        txtFirstRound.Text = FHeader;
                        txtLastRound.Text = LHeader;


                        // Flag columns count as set only when their text is exactly "1". Any other
                        // value clears the checkbox.
                        if (dt.Rows[0]["IgnoreBreak"].ToString() == "1")
                            chkIgnoreBreak.IsChecked = true;
                        else
                            chkIgnoreBreak.IsChecked = false;

                        // The AutoDeduction state is also passed to SetOvertimeStartPoint, so the
                        // related controls follow the loaded value and not only the checkbox.
                        if (dt.Rows[0]["AutoDeduction"].ToString() == "1")
                        {
                            chkAutoDeduction.IsChecked = true;
                            SetOvertimeStartPoint(true);
                        }
                        else
                        {
                            chkAutoDeduction.IsChecked = false;
                            SetOvertimeStartPoint(false);
                        }


                        // AutoAddition works the same way, passing its state to SetAutoAddTime.
                        if (dt.Rows[0]["AutoAddition"].ToString() == "1")
                        {
                            chkAutoAddition.IsChecked = true;
                            SetAutoAddTime(true);
                        }
                        else
                        {
                            chkAutoAddition.IsChecked = false;
                            SetAutoAddTime(false);
                        }

                        string DedOTHour = dt.Rows[0]["DeductBreakFromOT"].ToString();
                        string OTX = dt.Rows[0]["OvertimeExceed"].ToString();
                        string ADB = dt.Rows[0]["DeductBreakFromWork"].ToString();
                        string TOTX = dt.Rows[0]["TotalWorkExceed"].ToString();
                        string ADT = dt.Rows[0]["AutoAddTime"].ToString();
                        string WorkSurpassed = dt.Rows[0]["WorkSurpassed"].ToString();


                        // These six durations share one hour-minute conversion and the
                        // "00:00"-means-blank rule applied just below.
                        if (IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute)
                        {
                            DedOTHour = clsFuncs.ConvertHMToHH(DedOTHour);
                            OTX = clsFuncs.ConvertHMToHH(OTX);
                            ADB = clsFuncs.ConvertHMToHH(ADB);
                            TOTX = clsFuncs.ConvertHMToHH(TOTX);
                            ADT = clsFuncs.ConvertHMToHH(ADT);
                            WorkSurpassed = clsFuncs.ConvertHMToHH(WorkSurpassed);
                            
                        }

                        txtDeductBreakFromOT.Text = DedOTHour == "00:00" ? string.Empty : DedOTHour;
                        txtOvertimeExceed.Text = OTX == "00:00" ? string.Empty : OTX;
                        txtDeductBreakFromWork.Text = ADB == "00:00" ? string.Empty : ADB;
                        txtTotalWorkExceed.Text = TOTX == "00:00" ? string.Empty : TOTX;
                        txtAutoAddTime.Text = ADT == "00:00" ? string.Empty : ADT;
                        txtWorkSurpassed.Text = WorkSurpassed == "00:00" ? string.Empty : WorkSurpassed;
                        txtMinOT.Text = dt.Rows[0]["MinOT"].ToString() == "0" ? string.Empty : dt.Rows[0]["MinOT"].ToString();

                        string MaxOT = dt.Rows[0]["MaxOT"].ToString();

                        // MaxOT is read with one more character than the other durations, so the
                        // last character is dropped before conversion and the result is compared
                        // against "00:00:00" rather than "00:00". An empty MaxOT value is left as
                        // an empty string.
                        if (MaxOT.Length > 0)
                            MaxOT = MaxOT.Remove(MaxOT.Length - 1, 1);


                        // DiffOT and WorkExceed follow the usual "00:00" rule, unlike MaxOT.
                        string DiffOT = dt.Rows[0]["DifferentialOvertime"].ToString();
                        string WorkExceed = dt.Rows[0]["WorkExceeds"].ToString();

                        if (IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute)
                        {
                            MaxOT = clsFuncs.ConvertHMToHH(MaxOT);
                            DiffOT = clsFuncs.ConvertHMToHH(DiffOT);
                            WorkExceed = clsFuncs.ConvertHMToHH(WorkExceed);
                           
                        }

                        txtMaxOT.Text = MaxOT == "00:00:00" ? string.Empty : MaxOT;
                        txtDifferentialOvertime.Text = DiffOT == "00:00" ? string.Empty : DiffOT;
                        txtWorkExceeds.Text = WorkExceed == "00:00" ? string.Empty : WorkExceed;

                        // The six double-time flags use the same exact "1" test as the other
                        // checkboxes.
                        chkDoubleTime.IsChecked = dt.Rows[0]["DoubleTime"].ToString() == "1" ? true : false;
                        chkDoubleTime_O.IsChecked = dt.Rows[0]["DoubleTime_O"].ToString() == "1" ? true : false;
                        chkDoubleTime_H.IsChecked = dt.Rows[0]["DoubleTime_H"].ToString() == "1" ? true : false;
                        chkDoubleIgnore.IsChecked = dt.Rows[0]["DoubleIgnore"].ToString() == "1" ? true : false;
                        chkDoubleIgnore_O.IsChecked = dt.Rows[0]["DoubleIgnore_O"].ToString() == "1" ? true : false;
                        chkDoubleIgnore_H.IsChecked = dt.Rows[0]["DoubleIgnore_H"].ToString() == "1" ? true : false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged under the module name and the type name, and the panel keeps
                // whatever was filled in before the error.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName,
                        this.GetType().Name + ":" + GarbText.garb("Tw3/3]HeVixmo,oexoe7#/3]P6u]o9XXX") + ":", GarbText.garb("3]]9L72Je7PNo/Xyo7X9Pd/Xyo7X9P"), ex.ToString());
            }
        }
        /// <summary>
        /// Rebuilds the staff list for the current account. Each row starts unchecked, and
        /// iScheduleID is stamped on each row so that later saves know the owning class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPayClassUsers()
        {
            try
            {
                // Both tables are emptied first, so calling this again replaces the rows instead
                // of appending to them.
                _dtPayClass.Clear();

                dtCombobox.Clear();

                DataRow NewRow;
                

                // A null table or a table with no rows leaves _dtPayClass empty, and the grid is
                // still rebound below.
                using (var dt = AppLib.lib.clsSQL.PayClass_GetUser(iScheduleID.ToString()))
                {
                    if (dt != null)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            foreach (DataRow r in dt.Rows)
                            {
                                NewRow = _dtPayClass.NewRow();
                                // Every row starts with Col_0 false and "Payon" 0, whatever the
                                // source data says.
                                NewRow[Menu.User.Col_0] = false;
                                NewRow[Menu.User.Payb] = r["Name"].ToString();
                                NewRow[Menu.User.UserID] = r["PersonID"].ToString();
                                NewRow["AttCode"] = r["AttCode"].ToString();
                                NewRow["Assigned"] = r["Assigned"].ToString();
                                NewRow["HouseTag"] = r["HouseTag"].ToString();
                                NewRow[Menu.Employee.SubgroupName] = r["SubgroupName"].ToString();
                                // DepartmentID goes through clsCommon.ToInt, so the column holds
                                // an integer rather than the source object.
                                NewRow[Menu.User.Col_2] = clsCommon.ToInt(r["DepartmentID"]);

                                NewRow[Menu.Menu_Setting.rU81vkoGOg7] = iScheduleID;
                                NewRow["Payon"] = 0;
                                _dtPayClass.Rows.Add(NewRow);
                            }
                        }
                    }
                }

                // The grid is rebound to the refilled table, and any pending cell edit is
                // committed.
                gridControl2.ItemsSource = _dtPayClass;
                gridControl2.View.CommitEditing();

                // All rows were just added unchecked, so the header checkbox is reset to unchecked
                // to match.
                User_SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName,
                    this.GetType().Name + ":" + GarbText.garb("Tw3/3]HeVixmo,oexoe7#/9XPZ]7^$eyieoUAc4DF$oodCSx}]'3oSo7[9P[\"EuPLoU]Cne^$xce[}rhvisSc,S&tvi/okg_}tx34V]/[X72Je7PNo/X2~_o720}P"), nameof(LoadPayClassUsers), ex.ToString());
            }
        }
        /// <summary>
        /// Walks the visible rows. For each data row whose Col_0 is true, it counts the row and
        /// sets a second flag column on it to true. Then it sets the header checkbox from that
        /// count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void User_SetViewFlag()
        {
            int CountCheck = 0;
            try
            {
                // Group rows are skipped by IsGroupRowHandle, so only data rows are read or
                // written.
                for (int i = 0; i <= gridControl2.VisibleRowCount - 1; i++)
                {
                    int RowHandle = gridControl2.GetRowHandleByVisibleIndex(i);
                    if (!gridControl2.IsGroupRowHandle(RowHandle))
                    {
                        bool Flag = clsCommon.ToBoolean(gridControl2.GetCellValue(RowHandle, Menu.User.Col_0));
                        if (Flag)
                        {
                            CountCheck++;
                            gridControl2.SetCellValue(RowHandle, GarbText.garb("w2//w4U/"), true);
                            gridControl2.View.CommitEditing();
                        }
                    }
                }

                // The header shows checked only when the count equals VisibleRowCount and is not
                // zero. For example, 4 visible rows with 4 checked gives checked, 4 with 3 checked
                // gives unchecked, and an empty grid stays unchecked.
                if ((CountCheck == gridControl2.VisibleRowCount) && (CountCheck != 0))
                    User_SetViewHeaderChecked(true);
                else
                    User_SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName,
                    this.GetType().Name + ":" + GarbText.garb("Tw3/3]HeVixmo,oexoe7#R}o9R]WST3SovoS$U}]/oPc}oryeo,oexoe7#o+oYox['3SooYacrU7o}oe]:-~lw^c/7]9~ePS}Au6]~7L{coxo]eZ+~oYax~u_+N+u''9+#]Zdo~ac,oExoUX}o^Siow|]e/3Qu_oexuXSo[~2Je$}s2exzHeV~xmzoY\"eF&jdi~%donx}rS/iRR"), nameof(User_SetViewFlag), ex.ToString());
            }
        }
        /// <summary>
        /// Replaces the HeaderTemplate of the grid's first column with a checkbox template in the
        /// given state, wired to userViewHeaderCheck_Checked. Exceptions are logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void User_SetViewHeaderChecked(bool status)
        {
            try
            {
                gridControl2.Columns[0].HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateCheckHeaderTemplate(status, userViewHeaderCheck_Checked);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName,
                    this.GetType().Name + ":" + GarbText.garb("Tw3/3]HeVixmo,oexoe7#R}o9R]WST3SovoS$U}]/oPc}oryeo,oexoe7#axuXZ&~]Hod'/ox]]_u'96YoW]L72Je7PNo/Bo[exo5dede#d^xpoR$+"), nameof(User_SetViewHeaderChecked), ex.ToString());
            }
        }
        /// <summary>
        /// Writes Flag into the flag column of every visible data row, which the header checkbox
        /// can use to select or clear all rows at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void User_SetAllFlag(bool Flag)
        {
            // The updates are wrapped in BeginDataUpdate and EndDataUpdate. Because EndDataUpdate
            // sits in finally, the grid leaves update mode even if a SetCellValue call throws.
            gridControl2.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= gridControl2.VisibleRowCount - 1; i++)
                {
                    int RowHandle = gridControl2.GetRowHandleByVisibleIndex(i);
                    if (!gridControl2.IsGroupRowHandle(RowHandle))
                    {
                        gridControl2.SetCellValue(RowHandle, GarbText.garb("w2//w4U/"), Flag);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName,
                    this.GetType().Name + ":" + GarbText.garb("Tw3/3]HeVixmo,oexoe7#ZCuPeCou9S}oc3'?W,4:$/uU03}Qc:~exoJUoE~PcyN#Soo3P?"), nameof(User_SetAllFlag), ex.ToString());
            }
            finally
            {
                gridControl2.EndDataUpdate();

                // CheckChange runs after EndDataUpdate in every case, so btnDelete1 reflects the
                // new flags or whatever state remains after a failure.
                CheckChange();
            }
        }
        /// <summary>
        /// Counts the visible data rows whose flag column is true and enables btnDelete1 only when
        /// at least one is found. For example, 0 flagged rows disables it and 2 enable it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckChange()
        {
            int CountCheck = 0;
            // Any exception is swallowed without logging, and btnDelete1 keeps its previous
            // enabled state.
            try
            {
                for (int i = 0; i < gridControl2.VisibleRowCount; i++)
                {
                    int RowHandle = gridControl2.GetRowHandleByVisibleIndex(i);

                    if (!gridControl2.IsGroupRowHandle(RowHandle))
                    {
                        bool Flag = Convert.ToBoolean(gridControl2.GetCellValue(RowHandle, GarbText.garb("w2//w4U/")));
                        if (Flag)
                            CountCheck++;
                    }
                }

                btnDelete1.IsEnabled = CountCheck > 0 ? true : false;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Toggles the panel between edit and view mode, keeping _isEditMode and the global
        /// IsEditState flag equal to each other.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (_isEditMode)
            {
                // SetEditMode runs before the flags change, so during that call _isEditMode still
                // holds the previous mode.
                SetEditMode(false);
                _isEditMode = false;
                IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                SetEditMode(true);
                _isEditMode = true;
                IngressLib.SystemSettings.IsEditState = true;
            }
        }
    }
}

/*
 * Handles value changes from combo editors in the attendance grid, and decides when the grid's
 * cell context menu may open. When a shift is chosen, the row's clock times are read from the grid
 * and the schedule and roster are loaded. Work, overtime and short hours are then recalculated and
 * written into the matching dtAttnSheet row, but only into cells whose _check value is empty.
 * Roster settings may then start per-period overtime or weekly bonus handling. Most accepted edits
 * also set a per-field _check flag and add the row's userid/clocking_en/iSche key to changedRows.
 * The handlers rely on state set elsewhere in the class: isEditState, suppressCellChanges,
 * lastCellChange, focusedRowHandle, sheetParams and dtAttnSheet.
 */
namespace Ingress.Attendance
{
	using DevExpress.Xpf.Editors;
	using DevExpress.Xpf.Grid;
	using System;
	using System.Data;
	using System.Windows.Controls;
	using AppLib.core;
	using AppLib.lib;
	using AppLib.model;

	/// <summary>
	/// Interaction logic for AttendanceSheet.xaml
	/// </summary>
	public partial class AttendanceSheet : UserControl
	{
		/// <summary>
		/// Runs after a grid combo value changes. It does nothing during a server configuration
		/// change, while isEditState is false, while suppressCellChanges is true, or when there is no
		/// focused cell.
		/// </summary>
		private void DXGridCombo_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
		{
			// A server configuration change stops all edit processing before any grid or table
			// state is read.
			if (MainWindow.IsServerConfigurationChange())
				return;

			// Any exception in the steps below is logged in the catch block and not rethrown.
			try
			{
				if (isEditState == false) 
					return;

				if (isEditState == false && firstComboChangeIgnored == false)
				{
					firstComboChangeIgnored = true;
					return;
				}

				if (suppressCellChanges == true) 
					return;

				// lastCellChange gives the edited column and row. focusedRowHandle is used later
				// for the key columns, so a negative handle such as a group or new-item row stops
				// processing here.
				if (lastCellChange == null || focusedRowHandle < 0)
					return;

				if (lastCellChange.Column == null) 
					return;

				if (e.NewValue == e.OldValue)
					return;

				// A null field name becomes an empty string, so the name comparisons below do not
				// throw.
				string sFieldName = ((((lastCellChange.Column.FieldName ?? string.Empty).ToString()) as string));

				int rowHandle = lastCellChange.RowHandle;

				// masuk condition ini bila di sel shift dipilih "Workday" (absent) or "Offday" (absent) or "Holiday" (absent)
				if ((Convert.ToString(e.NewValue) == "Workday (absent)") || (Convert.ToString(e.NewValue) == "Offday (absent)") ||
					(Convert.ToString(e.NewValue) == "Holiday (absent)") || (Convert.ToString(e.NewValue) == "N/R"))
				{
					// The absent-type values and N/R are processed only when they were chosen in
					// the Absent column. The same value coming from any other column ends the
					// handler.
					if (sFieldName != "Absent")
					{
						return;
					}
				}

				if (sFieldName == "Shift name")
				{
					// If the chosen shift equals the text already shown in the Absent cell, the
					// change is ignored.
					if (gridControl1.GetCellDisplayText(rowHandle, "Absent") == Convert.ToString(e.NewValue))
					{
						return;
					}
				}

				string strEditValue = e.NewValue as string;

				// dtSource comes from sheetParams and is used by the Remark and 下班/公出 branches.
				// The shift recalculation works on dtAttnSheet instead.
				DataTable dtSource = sheetParams["Source"] as DataTable;


				//-- fields dalam row yang di edit
				if (sFieldName == "Shift name")
				{
					//-- get fields dalam row yang di edit
					var sAttIn = gridControl1.GetCellDisplayText(rowHandle, "Att. In");
					var sAttBreak = gridControl1.GetCellDisplayText(rowHandle, "Att. Break");
					var sAttResume = gridControl1.GetCellDisplayText(rowHandle, "Att. Resume");
					var sAttOut = gridControl1.GetCellDisplayText(rowHandle, "Att. Out");
					var sAttOT = gridControl1.GetCellDisplayText(rowHandle, "Att. Over Time");
					var sAttDone = gridControl1.GetCellDisplayText(rowHandle, "Att. Done");
					// The Shift name combo's new value is a schedule number. A non-numeric value
					// throws here and is logged.
					int iSche = Convert.ToInt32(e.NewValue);
					var dWorkDate = Convert.ToDateTime(gridControl1.GetCellValue(rowHandle, "Work Date"));
					var sClockingEN = ((gridControl1.GetCellValue(rowHandle, "EN")).ToString());
					var sUserID = ((gridControl1.GetCellValue(rowHandle, "US ID")).ToString());
					var sShiftNo = ((gridControl1.GetCellValue(rowHandle, "SH")).ToString());
					var sGR = ((gridControl1.GetCellValue(rowHandle, "GR")).ToString());
					var sLL = ((gridControl1.GetCellValue(rowHandle, "LL")).ToString());
					var sLeave = ((gridControl1.GetCellValue(rowHandle, "Leave")).ToString());


					//-- Update data table
					DataRow[] drShift = dtAttnSheet.Select("userid='" + sUserID + "' and clocking_en='" + sClockingEN + "' and iSche=" + sShiftNo + "");

					// The selected schedule's Destination decides the Absent cell: Present is
					// copied in, and any other value clears it. drShift is looked up by the row's
					// current SH, not by the new schedule.
					string d_Source = clsSQL.Schedule_Settings_GetSingleRecord(iSche.ToString(), "Destination");
					if (drShift.Length > 0)
					{
						if (d_Source == "Present")
							drShift[0]["Absent"] = d_Source;
						else
							drShift[0]["Absent"] = "";
					}

					// These objects are filled by the two calls below: the schedule and its
					// settings for the work date and new schedule, then the user's roster.
					ObjSche objS = new ObjSche();
					ObjScheSettings objSS = new ObjScheSettings();
					ObjRoster objR = new ObjRoster();

					//-- Get User Schedule From Server
					clsFuncs.SetObjectSchedule(objS, objSS, dWorkDate, iSche);

					//-- Get User Roster From Server
					AttendanceAlgorithm.GetCurrentRoster(objR, sUserID);

					// Each displayed time is normalised before GetTotalMinute turns it into a
					// minute total below.
					sAttIn = clsFuncs.ProcessDateTimeFormat(sAttIn, true);
					sAttBreak = clsFuncs.ProcessDateTimeFormat(sAttBreak, true);
					sAttResume = clsFuncs.ProcessDateTimeFormat(sAttResume, true);
					sAttOut = clsFuncs.ProcessDateTimeFormat(sAttOut, true);
					sAttOT = clsFuncs.ProcessDateTimeFormat(sAttOT, true);
					sAttDone = clsFuncs.ProcessDateTimeFormat(sAttDone, true);

					// objA gathers the row's times, their minute totals, the X counters and the
					// leave minutes that fn_cal and CalculateWorkOTShort read.
					ObjAttendance objA = new ObjAttendance();
					objA.cDate = dWorkDate;
					objA.userid = sUserID;
					objA.iSche = iSche;
					objA.shiftNo = sShiftNo;
					objA.att_in = sAttIn;
					objA.att_break = sAttBreak;
					objA.att_resume = sAttResume;
					objA.att_out = sAttOut;
					objA.att_ot = sAttOT;
					objA.att_done = sAttDone;
					objA.total_in = clsFuncs.GetTotalMinute(sAttIn);
					objA.total_break = clsFuncs.GetTotalMinute(sAttBreak);
					objA.total_resume = clsFuncs.GetTotalMinute(sAttResume);
					objA.total_out = clsFuncs.GetTotalMinute(sAttOut);
					objA.total_ot = clsFuncs.GetTotalMinute(sAttOT);
					objA.total_done = clsFuncs.GetTotalMinute(sAttDone);
					objA.in_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "In X"));
					objA.break_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "Break X"));
					objA.resume_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "Resume X"));
					objA.out_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "Out X"));
					objA.ot_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "OT X"));
					objA.done_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "Done X"));
					objA.leavehour = clsFuncs.GetTotalMinuteByHour(sLeave);

					fn_cal(drShift, objA, objS);

					//-- Calculate work hours and over time hours
					string[] sResult = clsFuncs.CalculateWorkOTShort(objA, objS, objSS, sGR, sLL);
					// The second result may hold two overtime amounts separated by '|'. For
					// example, "01:30|00:45" gives OT 1 = 01:30 and OT 2 = 00:45. A single value
					// fills OT 1 only, and OT 2 stays 00:00.
					string[] sOTParts = sResult[1].Split(new char[] { '|' });
					string sOT1 = "00:00";
					string sOT2 = "00:00";
					if (sOTParts.Length == 2)
					{
						sOT1 = sOTParts[0];
						sOT2 = sOTParts[1];
					}
					else
						sOT1 = sOTParts[0];

					// In decimal hour format, non-zero H:M values are converted with
					// ConvertHMToHH. 00:00 is left as it is so the zero tests below still match
					// it.
					if (AppLib.IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.Decimal)
					{
						sResult[0] = sResult[0] != "00:00" ? clsFuncs.ConvertHMToHH(sResult[0]) : sResult[0];
						sOT1 = sOT1 != "00:00" ? clsFuncs.ConvertHMToHH(sOT1) : sOT1;
						sOT2 = sOT2 != "00:00" ? clsFuncs.ConvertHMToHH(sOT2) : sOT2;
						sResult[2] = sResult[2] != "00:00" ? clsFuncs.ConvertHMToHH(sResult[2]) : sResult[2];
					}

					// A result is written only when the cell's _check value is empty, so a flagged
					// cell keeps its value. A written result resets the flag to 0, and 00:00 is
					// stored as an empty cell. The same rule repeats for OT 1, OT 2 and Short
					// Hours.
					if (gridControl1.GetCellValue(rowHandle, "Work Hours_check").ToString() == "")
					{
						if (sResult[0] != "00:00")
						{
							drShift[0]["Work Hours"] = sResult[0];
							drShift[0]["Work Hours_check"] = 0;
						}
						else
						{
							drShift[0]["Work Hours"] = "";
							drShift[0]["Work Hours_check"] = 0;
						}
					}

					if (gridControl1.GetCellValue(rowHandle, "OT 1_check").ToString() == "")
					{
						if (sOT1 != "00:00")
						{
							drShift[0]["OT 1"] = sOT1;
							drShift[0]["OT 1_check"] = 0;
						}
						else
						{
							drShift[0]["OT 1"] = "";
							drShift[0]["OT 1_check"] = 0;
						}
					}

					if (gridControl1.GetCellValue(rowHandle, "OT 2_check").ToString() == "")
					{
						if (sOT2 != "00:00")
						{
							drShift[0]["OT 2"] = sOT2;
							drShift[0]["OT 2_check"] = 0;
						}
						else
						{
							drShift[0]["OT 2"] = "";
							drShift[0]["OT 2_check"] = 0;
						}
					}

					if (gridControl1.GetCellValue(rowHandle, "Short Hours_check").ToString() == "")
					{
						if (sResult[2] != "00:00")
						{
							drShift[0]["Short Hours"] = sResult[2];
							drShift[0]["Short Hours_check"] = 0;
						}
						else
						{
							drShift[0]["Short Hours"] = "";
							drShift[0]["Short Hours_check"] = 0;
						}
					}

					// Extra period work runs only when the roster has both OT-after settings, or a
					// seventh-day OT setting.
					if ((objR.OT_Only_After_If != 0 && objR.OT_Only_After != 0) || objR.Seventh_Day_OT != 0)
					{
						DateTime dNext = default(DateTime);
						DateTime dLast = default(DateTime);
						DayOfWeek firstDayOfWeek = AppLib.IngressLib.SystemSettings.FirstDayOfWeek;
						DataTable dtGrid = gridControl1.ItemsSource as DataTable;

						if (objR.OT_Only_After_If != 0 && objR.OT_Only_After != 0)
						{
							// The payment period that contains the work date is found from the
							// payroll date and the roster's OT_Only_After_If selection. This
							// user's grid rows dated up to that period's last date are then passed
							// to SetBonusOTHour.
							AttendanceAlgorithm.GetNextAndLastPaymentDate(AppLib.IngressLib.SystemSettings.PayrollDate, dWorkDate, clsFuncs.ReturnCurrentSelectionDate(objR.OT_Only_After_If), firstDayOfWeek, ref dNext, ref dLast);
							string sFilter = "CDate<=#" + dLast.ToString("MM/dd/yyyy") + "# and userid='" + sUserID + "'";
							DataRow[] drPeriod = dtGrid.Select(sFilter);
							SetBonusOTHour(objR, dtGrid, drPeriod, dWorkDate, dNext, dLast, sUserID);
						}

						if (objR.Seventh_Day_OT != 0)
						{
							AttendanceAlgorithm.GetNextAndLastPaymentDate(AppLib.IngressLib.SystemSettings.PayrollDate, dWorkDate, AppLib.PaymentFrequency.Weekly, firstDayOfWeek, ref dNext, ref dLast);
							// The weekly bonus runs only when the work date is the last day of its
							// payroll week. The comparison is by calendar day, ignoring time.
							if (dWorkDate.ToString("yyyyMMdd") == dLast.ToString("yyyyMMdd"))
							{
								SetTravelBonus(dtGrid, dNext, dLast, sUserID);
							}
						}
					}
				}

				if (sFieldName == "Remark")
				{
					// The remark text is looked up by the chosen work code, and an empty selection
					// clears it. The row handle is mapped to a list index because sorting or
					// grouping makes the two differ.
					dtSource.Rows[gridControl1.GetListIndexByRowHandle(rowHandle)]["Remark"] =
							Convert.ToString(e.NewValue) != string.Empty ? AppLib.lib.clsSQL.Remark_GetSingleRecord_ByWorkCode(Convert.ToString(e.NewValue), "Remark") : string.Empty;
				}


				//-- to check Cell data is exist in data source
				string sID = (((gridControl1.GetCellValue(focusedRowHandle, "US ID"))).ToString());
				// The key columns are read from the focused row, while the edit itself used
				// lastCellChange's row.
				string sEN = (((gridControl1.GetCellValue(focusedRowHandle, "EN"))).ToString());
				string sSH = (((gridControl1.GetCellValue(focusedRowHandle, "SH"))).ToString());
				string sCheck = gridControl1.GetCellDisplayText(focusedRowHandle, "CHK").ToString();



				// CHK and 下班 skip this flagging. 下班 is flagged against dtSource further below.
				if (sFieldName != "CHK" && sFieldName != "下班")
				{
					DataRow[] cDRfound = this.dtAttnSheet.Select("userid='" + sID + "' and clocking_en='" + sEN + "' and iSche=" + sSH);
					if (cDRfound.Length > 0)
					{
						// update数据库二维表
						DataTable gridData__ = gridControl1.ItemsSource as DataTable;

						// When the grid's table and dtAttnSheet differ in row count, the
						// manual-edit flag is written to the grid row at rowHandle. Otherwise it
						// goes to the matching source row. A non-null value sets the flag to 1,
						// and null sets it to 0.
						if (gridData__.Rows.Count != this.dtAttnSheet.Rows.Count)
						{
							// The flag column name is the field name plus _check. For example, an
							// edit in Remark sets Remark_check.
							if (e.NewValue != null)
								gridData__.Rows[gridControl1.GetListIndexByRowHandle(rowHandle)][string.Concat(sFieldName, "_check")] = 1;
							else
								gridData__.Rows[gridControl1.GetListIndexByRowHandle(rowHandle)][string.Concat(sFieldName, "_check")] = 0;
						}
						else
						{
							if (e.NewValue != null)
								cDRfound[0][string.Concat(sFieldName, "_check")] = 1;
							else
								cDRfound[0][string.Concat(sFieldName, "_check")] = 0;
						}
					}
				}

				// Here dtSource is indexed by the row handle directly, not by list index.
				if (sFieldName == "下班" || sFieldName == "公出")
				{
					if (e.NewValue != null)
						dtSource.Rows[rowHandle][string.Concat(sFieldName, "_check")] = 1;
					else
						dtSource.Rows[rowHandle][string.Concat(sFieldName, "_check")] = 0;
				}

				// changedRows holds each edited userid/clocking_en/iSche key at most once, so a
				// key that is already listed is not added again.
				DataRow[] dtF = this.changedRows.Select("userid='" + sID + "' and clocking_en='" + sEN + "' and iSche=" + sSH);
				if (dtF.Length > 0)
					return;

				newChangeRow = this.changedRows.NewRow();
				newChangeRow["userid"] = sID;
				newChangeRow["clocking_en"] = sEN;
				newChangeRow["iSche"] = sSH;

				this.changedRows.Rows.Add(newChangeRow);
				// clockingChanged is cleared only after a new key is recorded. A key that is
				// already listed returns before reaching this line.
				clockingChanged = false;
			}
			catch (Exception ex)
			{
				// The error is logged under the module name, and the handler then ends quietly.
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "H-ywytsgM",
					"private void jMotSaIFE(object sender, CheckedEditValueChangedEventArgs e)", ex.ToString());
			}
		}

		/// <summary>
		/// Cancels the row-cell context menu unless three things hold: a valid row is focused, the
		/// last edited column is Shift name, Att. In, Att. Out, Att. Break, Att. Over Time or
		/// Remark, and the row's End Date is not empty. Menus of other types are left alone.
		/// </summary>
		private void TableView_ShowGridMenu(object a, DevExpress.Xpf.Grid.GridMenuEventArgs b)
		{
			if (b.MenuType == DevExpress.Xpf.Grid.GridMenuType.RowCell)
			{
				// If anything here throws, the exception is ignored and Handled stays unset, so
				// the menu opens as usual.
				try
				{
					if (focusedRowHandle >= 0 && lastCellChange != null)
					{

						if ((lastCellChange.Column.FieldName != "Shift name") && (lastCellChange.Column.FieldName != "Att. In") && (lastCellChange.Column.FieldName != "Att. Out") && (lastCellChange.Column.FieldName != "Att. Break") && (lastCellChange.Column.FieldName != "Att. Over Time") && (lastCellChange.Column.FieldName != "Remark"))
						{
							// Setting Handled stops the grid from showing its menu for this cell.
							b.Handled = true;
							return;
						}
						else
						{
							if ((((gridControl1.GetCellValue(focusedRowHandle, "End Date")).ToString()) == string.Empty))
							{
								b.Handled = true;
								return;
							}
						}
					}
					else
					{
						b.Handled = true;
						return;
					}
				}
				catch
				{;
				}
			}
		}
	}
}

/*
 * Handles edits to single day cells in a user's yearly roster grid, where the grid row is the
 * month index and each day column's header caption carries a day suffix after '_'. The mouse and
 * key handlers check the current day column and skip published days. They then open a schedule,
 * leave, wages or remark dialog seeded from the cell, and hook an OK handler that writes the
 * result into the sibling cell named by prefix plus that suffix. pnlUserRosterRTL_cellEditEnded
 * saves one day by layering team calendar, public planner and user pay class values before writing
 * planner records. ResetDefaultCalendar puts saved roster values back into the grid for planner
 * days and edited days. All of them share gridControl1, selectedRowHandle, the dialog fields and
 * the user and roster ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Grid;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
	/// <summary>
	/// Interaction logic for pnlUserRosterRTL
	/// </summary>
	public partial class pnlUserRosterRTL : UserControl
	{
		/// <summary>
		/// Saves one day's roster edit. Unlike the dialog handlers, which pass selectedRowHandle +
		/// 1, this method passes newRowIndex unchanged to Convert_ToActualDateTime. The Col*
		/// arguments name the team calendar columns to read for that day.
		/// </summary>
		private void pnlUserRosterRTL_cellEditEnded(int newRowIndex, int columnIndex, string tmp_ScheduleCode,
					string tmp_PayClass, string tmp_PayTypeID, string tmp_LTypeID, string tmp_LTypeCode,
					string ColSchedule, string ColPayClass, string ColLeaveType, string ColAbsenceLength, string ColPayType)
		{
			string tmp_ScheduleHCode = "";
			string tmp_LTypeName = string.Empty;
			string tmp_PC = string.Empty;
			string tmp_LUnits2 = string.Empty;
			string tmp_PTID = string.Empty;
			string tmp_PTName = string.Empty;
			string planner_ScheduleHCode = string.Empty;
			string planner_PayClassID = string.Empty;
			string planner_LTypeHCode = string.Empty;
			string planner_LTypeID = string.Empty;
			string planner_LTypeCode = string.Empty;
			// Three ints handed by ref to Planner_UpdateAttendanceSheet.
			int[] arrLM = new int[3];
			int curYear = 0;
			int curMonth = 0;
			int curDay = 0;
			try
			{
				DateTime tmp_date = AppLib.lib.clsFuncs.Convert_ToActualDateTime(_Year, newRowIndex, columnIndex);
				curYear = tmp_date.Year;
				curMonth = tmp_date.Month;
				curDay = tmp_date.Day;
				// Team calendar defaults come from the first row only. When the roster has no row
				// for that month, all five values stay empty.
				using (DataTable dt_TeamRos = clsSQL.Roster_Calendar_Get(_RID.ToString(), curYear, curMonth))
					if (dt_TeamRos.Rows.Count > 0)
					{
						tmp_ScheduleHCode = dt_TeamRos.Rows[0][ColSchedule].ToString();
						tmp_PC = dt_TeamRos.Rows[0][ColPayClass].ToString();
						tmp_LUnits2 = dt_TeamRos.Rows[0][ColLeaveType].ToString();
						tmp_PTID = dt_TeamRos.Rows[0][ColAbsenceLength].ToString();
						tmp_PTName = dt_TeamRos.Rows[0][ColPayType].ToString();
					}
				#region This Part is For Overriding With RosterPlanning
				// The public planner for the date overrides each team value only when its own
				// field is non-empty. The schedule is rebuilt as "code|hours", so ScheduleHCode
				// "5" with ScheduleHours "8" becomes "5|8".
				using (DataTable dt_UserPlanner = clsSQL.Planner_GetPublic(tmp_date))
					if (dt_UserPlanner.Rows.Count > 0)
					{
						#region Update From Public
						tmp_ScheduleHCode = dt_UserPlanner.Rows[0]["ScheduleHCode"].ToString() != "" ? dt_UserPlanner.Rows[0]["ScheduleHCode"].ToString() + "|" + dt_UserPlanner.Rows[0]["ScheduleHours"].ToString() : tmp_ScheduleHCode;
						tmp_PC = dt_UserPlanner.Rows[0]["PayClass"].ToString() != "" ? dt_UserPlanner.Rows[0]["PayClass"].ToString() : tmp_PC;
						tmp_LUnits2 = dt_UserPlanner.Rows[0]["LTypeHCode"].ToString() != "" ? dt_UserPlanner.Rows[0]["LTypeHCode"].ToString() : tmp_LUnits2;
						tmp_PTID = dt_UserPlanner.Rows[0]["LTypeCode"].ToString() != "" ? dt_UserPlanner.Rows[0]["LTypeCode"].ToString() : tmp_PTID;
						tmp_PTName = dt_UserPlanner.Rows[0]["PayTypeCode"].ToString() != "" ? dt_UserPlanner.Rows[0]["PayTypeCode"].ToString() : tmp_PTName;
						#endregion
					}
				// The setting is compared as the text "1". A pay class of "-1" from the user
				// record means none is set, so the earlier value is kept.
				if (IngressLib.SystemSettings.ShowPayClass == "1")
				{
					string tmpUserPayClassID = clsSQL.UserInfo_GetSingleRecord(_UserID, "PayClassID");
					tmp_PC = tmpUserPayClassID != "-1" ? tmpUserPayClassID : tmp_PC;
				}
				// Reads the user's own planner row for the date. When none exists and the table
				// itself is not null, a planner row is created first, so the multi-record update
				// further down has a row for this user and date.
				using (DataTable dt_SinglePlanner = clsSQL.Planner_Get(_UserID, tmp_date))
				{
					if (dt_SinglePlanner != null && dt_SinglePlanner.Rows.Count > 0)
					{
						planner_ScheduleHCode = dt_SinglePlanner.Rows[0]["ScheduleHCode"].ToString() + "|" +
											dt_SinglePlanner.Rows[0]["ScheduleHours"].ToString();
						planner_PayClassID = dt_SinglePlanner.Rows[0]["PayClassID"].ToString();
						planner_LTypeHCode = dt_SinglePlanner.Rows[0]["LTypeHCode"].ToString();
						planner_LTypeID = dt_SinglePlanner.Rows[0]["LTypeID"].ToString();
						planner_LTypeCode = dt_SinglePlanner.Rows[0]["LTypeCode"].ToString();
					}
					else
					{
						if (dt_SinglePlanner != null)
							clsSQL.Planner_Create(_UserID, tmp_date, _RID.ToString());
					}
				}
				#endregion
				// Empty incoming codes become "0". This lets the all-zero check below match them,
				// and gives the update call a value for each ref argument.
				tmp_ScheduleCode = string.IsNullOrEmpty(tmp_ScheduleCode) ? "0" : tmp_ScheduleCode;
				tmp_PayClass = string.IsNullOrEmpty(tmp_PayClass) ? "0" : tmp_PayClass;
				tmp_PayTypeID = string.IsNullOrEmpty(tmp_PayTypeID) ? "0" : tmp_PayTypeID;
				tmp_LTypeID = string.IsNullOrEmpty(tmp_LTypeID) ? "0" : tmp_LTypeID;
				tmp_LTypeCode = string.IsNullOrEmpty(tmp_LTypeCode) ? "0" : tmp_LTypeCode;
				// The ref arguments can come back changed. From here on, the returned values
				// decide what is written to the planner and whether the day is removed.
				clsSQL.Planner_UpdateAttendanceSheet(_RID.ToString(), _UserID, tmp_date, ref arrLM,
												 ref tmp_ScheduleCode, tmp_ScheduleHCode, ref tmp_PayClass, tmp_PC
												 , ref tmp_PayTypeID, tmp_LUnits2, ref tmp_LTypeID, tmp_PTID, ref tmp_LTypeCode, tmp_PTName);
				// The field names and values are parallel lists, so each Add to listFld must be
				// matched in order by an Add to listVal.
				List<string> listFld = new List<string>();
				List<object> listVal = new List<object>();
				listFld.Add("PayClassID");
				listFld.Add("PayTypeID");
				listFld.Add("LTypeID");
				listFld.Add("LTypeCode");
				listVal.Add(tmp_PayClass);
				// The literal text "NULL" is passed through as text. Any other value is converted
				// with clsCommon.ToInt before storing.
				if (tmp_PayTypeID == "NULL") listVal.Add(tmp_PayTypeID);
				else listVal.Add(clsCommon.ToInt(tmp_PayTypeID));
				if (tmp_LTypeID == "NULL") listVal.Add(tmp_LTypeID);
				else listVal.Add(clsCommon.ToInt(tmp_LTypeID));
				if (tmp_LTypeCode == "NULL") listVal.Add(tmp_LTypeCode);
				else listVal.Add(clsCommon.ToInt(tmp_LTypeCode));
				// A schedule code without '|' stores its single part as the shift interval with 0
				// hours, so "7" gives 7 and 0. A code such as "7|8" stores 7 and hours taken from
				// "8". When the hour format is HourMinute, those hours first pass through
				// ConvertHHTOHM.
				string[] tmpScheduleHCode = tmp_ScheduleCode.Split('|');
				if (tmpScheduleHCode.Length == 1)
				{
					listFld.Add("ShiftIntervalID");
					listVal.Add(clsCommon.ToInt((tmpScheduleHCode[0])));
					listFld.Add("ScheduleHours");
					listVal.Add(0d);
				}
				else
				{
					listFld.Add("ShiftIntervalID");
					listVal.Add(clsCommon.ToInt(tmpScheduleHCode[0]));
					listFld.Add("ScheduleHours");
					if (IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute)
						listVal.Add(clsCommon.ToDouble(clsFuncs.ConvertHHTOHM(tmpScheduleHCode[1])));
					else
						listVal.Add(clsCommon.ToDouble(tmpScheduleHCode[1]));
				}
				// Every field, pay class, pay type, leave type, leave code, shift interval and
				// hours, is written in one call for this user and date.
				clsSQL.Planner_UpdateMultiRecord(_UserID, tmp_date, listFld, listVal);
				// The day counts as cleared when the schedule is "0" or "0|0" and the pay class,
				// pay type, leave type and leave code are all "0". In that case the planner row
				// written just above is removed.
				if ((tmp_ScheduleCode == "0|0" || tmp_ScheduleCode == "0")
					&& (tmp_PayClass == "0" && tmp_PayTypeID == "0" && tmp_LTypeID == "0") && tmp_LTypeCode == "0")
				{
					clsSQL.Planner_Remove(_UserID, tmp_date);
				}
				// The attendance log records the day as yyyy-MM-dd together with _RecordTitle.
				clsFuncs.WriteClientAttendanceLog("Update Roster By One CLient", _RecordTitle, "Attendance - pnlUserRosterRTL",
					"", "", tmp_date.ToString("yyyy-MM-dd"));
			}
			catch
			{
			}
		}

		/// <summary>The schedule ticked in the schedule dialog goes into the selected day's cell.</summary>
		void ScheduleWin_OKButtonClicked(object sender, RoutedEventArgs e)
		{
			// Only the first ticked schedule is used. If none is ticked, the cell is left as it
			// was.
			foreach (AppLib.model.Schedule sche in _schedule._scheCollection)
				if (sche.bIsChecked)
				{
					gridControl1.SetCellValue(selectedRowHandle, gridControl1.CurrentColumn, sche.iSchedule);
					break;
				}
		}

		/// <summary>The leave type ticked in the leave dialog and its hours go into the day's CScheduleHCode cell ("id|hours"), as its opener reads it.</summary>
		void pnlUserRosterRTL_btnOKClicked(object sender, RoutedEventArgs e)
		{
			// Element 1 of the caption split is the day suffix. For example, a suffix "12" targets
			// "CScheduleHCode12" in the same row.
			string[] cSplit = gridControl1.CurrentColumn.HeaderCaption.ToString().Split('_');
			foreach (LeaveType leave in _leaveType._leaveCollection)
				if (leave.bLeave)
				{
					// The leave hours are taken from the dialog's text box as typed, with no
					// check.
					gridControl1.SetCellValue(selectedRowHandle, "CScheduleHCode" + cSplit[1], leave.iLeave.ToString() + "|" + _leaveType.txtLeaveHour.Text);
					break;
				}
		}

		/// <summary>The wages of the wages dialog go into the day's CPayClass cell ("wages|pay class|leave units|pay type"), as its opener reads it.</summary>
		void WagesWin_OKButtonClicked(object sender, RoutedEventArgs e)
		{
			// The day suffix comes from the current column's caption. The current column must
			// therefore still be the one that opened the dialog.
			string[] cSplit = gridControl1.CurrentColumn.HeaderCaption.ToString().Split('_');
			// These four parts are the layout pnlUserRosterRTL_DXKeyDown accepts first when it
			// splits the cell back apart.
			gridControl1.SetCellValue(selectedRowHandle, "CPayClass" + cSplit[1],
				_wages.lstrDayType + "|" + _wages.txtWork.Text + "|" + _wages.txtOT.Text + "|" + _wages.txtDiffOT.Text);
		}

		/// <summary>The remark of the remark dialog goes into the day's CPayTypeT cell, where its opener reads it.</summary>
		void pnlUserRosterRTL_btnOK2Clicked(object sender, RoutedEventArgs e)
		{
			// The remark text is stored verbatim in the day's CPayTypeT cell.
			string[] cSplit = gridControl1.CurrentColumn.HeaderCaption.ToString().Split('_');
			gridControl1.SetCellValue(selectedRowHandle, "CPayTypeT" + cSplit[1], _remark.txtRemark.Text);
		}

		/// <summary>
		/// Puts cValue into the day's schedule cell unless the day is published. A non-empty
		/// imported schedule value for the same day is cleared, so the new value is the only one
		/// left. The Begin and EndDataUpdate calls wrap the writes and the refresh.
		/// </summary>
		void DataReloader(DevExpress.Xpf.Grid.GridColumn selectedColumn, string cValue)
		{
			string selectedColumnNameString = selectedColumn.HeaderCaption.ToString();
			string[] cSplit = selectedColumnNameString.Split('_');
			if (Ingress.Helpers.UiHelpers.IsValidDayColumn(selectedColumn, selectedRowHandle, m_IsLeapYear))
			{
				// The published flag is compared as the text "True".
				string isPublished = gridControl1.GetCellValue(selectedRowHandle, "ispublished" + cSplit[1]).ToString();
				if (isPublished == "True") return;
				gridControl1.BeginDataUpdate();
				gridControl1.SetCellValue(selectedRowHandle, "CScheduleHCode" + cSplit[1], cValue);
				string cImportScheduleHCode = gridControl1.GetCellValue(selectedRowHandle, "ImprtScheduleHCode" + cSplit[1]) != null ? gridControl1.GetCellValue(selectedRowHandle, "ImprtScheduleHCode" + cSplit[1]).ToString() : string.Empty;
				if (cImportScheduleHCode != string.Empty)
					gridControl1.SetCellValue(selectedRowHandle, "ImprtScheduleHCode" + cSplit[1], null);
				gridControl1.RefreshData();
				gridControl1.EndDataUpdate();
			}
		}

		/// <summary>
		/// Opens the schedule dialog preselected with the current cell's shift id. An empty cell
		/// gives 0.
		/// </summary>
		void pnlUserRosterRTL_DXMouseLeftButtonDown()
		{
			int tmpCurrentShiftID = 0;
			GridColumn CurrentColumn = new GridColumn();
			try
			{
				CurrentColumn = gridControl1.CurrentColumn as GridColumn;
				if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(CurrentColumn, selectedRowHandle, m_IsLeapYear))
					return;
				string[] selectedColumnNameString = CurrentColumn.HeaderCaption.ToString().Split('_');
				if (gridControl1.GetCellValue(selectedRowHandle, "ispublished" + selectedColumnNameString[1]).ToString() == "True")
					return;
				// A non-empty cell value must convert with Convert.ToInt32. Otherwise the
				// exception path logs the error and no dialog opens.
				if (gridControl1.GetCellValue(selectedRowHandle, CurrentColumn).ToString() != "")
					tmpCurrentShiftID = Convert.ToInt32(gridControl1.GetCellValue(selectedRowHandle, CurrentColumn));
				// A _DutyType of 0 opens the dialog in "User" mode. Any other value uses "Team".
				if ((_DutyType == 0))
					_schedule = new winSchedule(tmpCurrentShiftID, selectedRowHandle, CurrentColumn, "User");
				else
					_schedule = new winSchedule(tmpCurrentShiftID, selectedRowHandle, CurrentColumn, "Team");

				// A new dialog is built on each click, so the OK handler is attached exactly once
				// to it.
				_schedule.btnOK.Click += new RoutedEventHandler(ScheduleWin_OKButtonClicked);
				_schedule.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "Attendance - pnlUserRosterRTL", "pnlUserRosterRTL_CellDoubleClicked", ex.ToString());
			}
		}

		/// <summary>
		/// Opens the leave dialog seeded from the day's schedule cell, which is read as "leave
		/// id|hours".
		/// </summary>
		void pnlUserRosterRTL_DXMouseRightButtonDown()
		{
			int tmpCurrentLeaveType = 0;
			GridColumn CurrentColumn = new GridColumn();
			string[] selectedColumnNameString;
			String tmpCurrentColumnSchedule = "";
			String tmpCurrentScheduleValue = "";
			String tmpCurrentHourType = "";
			try
			{
				CurrentColumn = gridControl1.CurrentColumn as GridColumn;
				if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(CurrentColumn, selectedRowHandle, m_IsLeapYear))
					return;
				selectedColumnNameString = CurrentColumn.HeaderCaption.ToString().Split('_');
				tmpCurrentColumnSchedule = "CScheduleHCode" + selectedColumnNameString[1];
				if (gridControl1.GetCellValue(selectedRowHandle, tmpCurrentColumnSchedule).ToString() != "")
					tmpCurrentScheduleValue = gridControl1.GetCellValue(selectedRowHandle, tmpCurrentColumnSchedule).ToString();
				// "3|4" gives leave type 3 and hours "4". An empty cell splits into one empty
				// part, so the hours stay empty.
				string[] tmp_Split = tmpCurrentScheduleValue.Split('|');
				tmpCurrentLeaveType = clsCommon.ToInt(tmp_Split[0]);
				tmpCurrentHourType = tmp_Split.Length > 1 ? tmp_Split[1] : string.Empty;
				_leaveType = new winLeaveType();
				// The final true argument is passed through to LoadUI unexplained.
				_leaveType.LoadUI(tmpCurrentLeaveType, selectedRowHandle, _Year, CurrentColumn, tmpCurrentHourType, true);
				_leaveType.btnOK.Click += new RoutedEventHandler(pnlUserRosterRTL_btnOKClicked);
				_leaveType.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "Attendance - pnlUserRosterRTL", "pnlUserRosterRTL_MouseRightButtonDown"
					, ex.ToString());
			}
		}

		/// <summary>
		/// Opens the wages dialog for the current day, seeded from its CWages and CPayClass cells
		/// and its date.
		/// </summary>
		void pnlUserRosterRTL_DXKeyDown()
		{
			GridColumn CurrentColumn = new GridColumn();
			string[] selectedColumnNameString;
			string CurrentColumnWagesField = string.Empty;
			string CurrentColumnPayClass = string.Empty;
			string CurrentColumnWages = string.Empty;
			string currentPayClass = "0";
			string currentLeaveUnits = "0";
			string currentPayType = "0";
			try
			{
				CurrentColumn = gridControl1.CurrentColumn as GridColumn;
				if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(CurrentColumn, selectedRowHandle, m_IsLeapYear))
					return;
				selectedColumnNameString = CurrentColumn.HeaderCaption.ToString().Split('_');
				CurrentColumnWagesField = "CWages" + selectedColumnNameString[1];
				CurrentColumnWages = gridControl1.GetCellValue(selectedRowHandle, CurrentColumnWagesField).ToString();
				CurrentColumnPayClass = "CPayClass" + selectedColumnNameString[1];
				// The CPayClass cell is split on '|'. Four parts give wages, pay class, leave
				// units and pay type in that order. Three parts give pay class, leave units and
				// pay type, and the wages come from the CWages cell. Any other count keeps the "0"
				// defaults.
				string[] wagesPayClassSplit = gridControl1.GetCellValue(selectedRowHandle, CurrentColumnPayClass).ToString().Split('|');
				// The row handle plus 1 is the month, and the caption suffix is the day.
				DateTime tmp_date = clsFuncs.Convert_ToActualDateTime(_Year, selectedRowHandle + 1, clsCommon.ToInt(selectedColumnNameString[1]));
				if (wagesPayClassSplit.Length == 4)
				{
					CurrentColumnWages = wagesPayClassSplit[0];
					currentPayClass = wagesPayClassSplit[1];
					currentLeaveUnits = wagesPayClassSplit[2];
					currentPayType = wagesPayClassSplit[3];
				}
				else if (wagesPayClassSplit.Length == 3)
				{
					currentPayClass = wagesPayClassSplit[0];
					currentLeaveUnits = wagesPayClassSplit[1];
					currentPayType = wagesPayClassSplit[2];
				}
				_wages = new winWages(currentPayClass, currentLeaveUnits, currentPayType, CurrentColumnWages, tmp_date);
				// Removing and then adding the handler keeps a single subscription on the dialog's
				// OK button.
				_wages.btnOK.Click -= new RoutedEventHandler(WagesWin_OKButtonClicked);
				_wages.btnOK.Click += new RoutedEventHandler(WagesWin_OKButtonClicked);
				_wages.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "Attendance - pnlUserRosterRTL", "wwpnlRosterRTL_wind_KeyDown", ex.ToString());
			}
		}

		/// <summary>
		/// Opens the remark dialog with the day's current remark and date.
		/// </summary>
		void pnlUserRosterRTL_DXMouseDoubleClick()
		{
			GridColumn CurrentColumn = new GridColumn();
			string[] selectedColumnNameString;
			String tmpCurrentColumnSchedule = "";
			String tmpCurrentColumnRemark = "";
			String tmpCurrentScheduleValue = "";
			try
			{
				CurrentColumn = gridControl1.CurrentColumn as GridColumn;
				if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(CurrentColumn, selectedRowHandle, m_IsLeapYear))
					return;
				selectedColumnNameString = CurrentColumn.HeaderCaption.ToString().Split('_');
				tmpCurrentColumnSchedule = "CScheduleHCode" + selectedColumnNameString[1];
				tmpCurrentScheduleValue = gridControl1.GetCellValue(selectedRowHandle, tmpCurrentColumnSchedule).ToString();
				tmpCurrentColumnRemark = "CPayTypeT" + selectedColumnNameString[1];
				// The remark cell must be non-null here. A null value throws, and the error is
				// logged instead of opening the dialog.
				string tmpCurrentRemark = gridControl1.GetCellValue(selectedRowHandle, tmpCurrentColumnRemark).ToString();

				DateTime Date1 = clsFuncs.Convert_ToActualDateTime(_Year, selectedRowHandle + 1, clsCommon.ToInt(selectedColumnNameString[1]));

				_remark = new winRemark();
				_remark.LoadUI(tmpCurrentRemark, Date1);
				// Removing the handler before adding it leaves exactly one subscription.
				_remark.btnOK.Click -= new RoutedEventHandler(pnlUserRosterRTL_btnOK2Clicked);
				_remark.btnOK.Click += new RoutedEventHandler(pnlUserRosterRTL_btnOK2Clicked);
				_remark.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "Attendance - pnlUserRosterRTL", "pnlDailyRosterRTL_CellDoubleClicked", ex.ToString());
			}
		}

		/// <summary>
		/// Restores saved values for every day that has a planner record between m_RosterDateStart
		/// and m_RosterDateEnd, then for every day listed in _dtEditedDays. Both sets pass through
		/// AssignCalender inside one Begin and EndDataUpdate pair. A day found in both sets is
		/// simply restored twice.
		/// </summary>
		public void ResetDefaultCalendar()
		{
			string Field1 = string.Empty;
			string Field2 = string.Empty;
			string Field3 = string.Empty;
			string Field4 = string.Empty;
			string Field5 = string.Empty;
			int row = 0;
			int curYear = 0;
			int curMonth = 0;
			int curColumn = 0;
			try
			{
				gridControl1.BeginDataUpdate();
				using (DataTable dt_Planner = clsSQL.Planner_Get(_UserID, m_RosterDateStart, m_RosterDateEnd))
				{
					foreach (DataRow dr1 in dt_Planner.Rows)
					{
						// A planner date in the third month on day 14 maps to row 2 and column 14,
						// which is the month-minus-one row layout used by the grid.
						DateTime dt = Convert.ToDateTime(dr1["PlannerDate"]);
						clsFuncs.DateTime_GetYearMonthDay(dt, ref curYear, ref curMonth, ref curColumn);
						row = curMonth - 1;
						AssignCalender(row, curColumn);
					}
				}
				// Edited days carry their own row and column indices, so no date conversion is
				// needed here.
				foreach (DataRow dr in _dtEditedDays.Rows)
				{
					row = Convert.ToInt32(dr["RefRowIndex"]);
					curColumn = Convert.ToInt32(dr["RefColumnIndex"]);
					AssignCalender(row, curColumn);
				}
				gridControl1.EndDataUpdate();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "Attendance - pnlRosterRTL"
					, "ResetDefaultCalendar", ex.ToString());
			}
		}

		/// <summary>
		/// Copies the five day fields from row Row of _dtSavedRoster into grid row Row. The saved
		/// table's rows therefore have to line up with the grid's row handles. Column 14, for
		/// example, addresses ShiftID14, CPayClass14, LTypeHCode14, PayTypeID14 and PayTypeC14.
		/// </summary>
		void AssignCalender(int Row, int Column)
		{
			string ShiftIDField = string.Empty;
			string PayClassField = string.Empty;
			string LeaveUnitField = string.Empty;
			string PayTypeIDField = string.Empty;
			string PayTypeField = string.Empty;
			try
			{
				ShiftIDField = "ShiftID" + Column.ToString();
				PayClassField = "CPayClass" + Column.ToString();
				LeaveUnitField = "LTypeHCode" + Column.ToString();
				PayTypeIDField = "PayTypeID" + Column.ToString();
				PayTypeField = "PayTypeC" + Column.ToString();
				// An empty saved value sets the cell to null rather than "" or 0. PayTypeID is the
				// only field written back as text. The other four fields go through
				// clsCommon.ToInt.
				if (_dtSavedRoster.Rows[Row][PayTypeIDField].ToString() == string.Empty)
					gridControl1.SetCellValue(Row, PayTypeIDField, null);
				else
					gridControl1.SetCellValue(Row, PayTypeIDField, _dtSavedRoster.Rows[Row][PayTypeIDField].ToString());

				if (_dtSavedRoster.Rows[Row][PayTypeField].ToString() == string.Empty)
					gridControl1.SetCellValue(Row, PayTypeField, null);
				else
					gridControl1.SetCellValue(Row, PayTypeField, clsCommon.ToInt(_dtSavedRoster.Rows[Row][PayTypeField].ToString()));

				if (_dtSavedRoster.Rows[Row][ShiftIDField].ToString() == string.Empty)
					gridControl1.SetCellValue(Row, ShiftIDField, null);
				else
					gridControl1.SetCellValue(Row, ShiftIDField, clsCommon.ToInt(_dtSavedRoster.Rows[Row][ShiftIDField].ToString()));

				if (_dtSavedRoster.Rows[Row][PayClassField].ToString() == string.Empty)
					gridControl1.SetCellValue(Row, PayClassField, null);
				else
					gridControl1.SetCellValue(Row, PayClassField, clsCommon.ToInt(_dtSavedRoster.Rows[Row][PayClassField].ToString()));

				if (_dtSavedRoster.Rows[Row][LeaveUnitField].ToString() == string.Empty)
					gridControl1.SetCellValue(Row, LeaveUnitField, null);
				else
					gridControl1.SetCellValue(Row, LeaveUnitField, clsCommon.ToInt(_dtSavedRoster.Rows[Row][LeaveUnitField].ToString()));
			}
			catch
			{
			}
		}
	}
}

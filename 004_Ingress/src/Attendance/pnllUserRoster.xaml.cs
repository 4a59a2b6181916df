/*
 * Lets a user edit a yearly roster grid, where each row is a month and each day has its own group
 * of columns, through four modal dialogs, and can put edited cells back to their saved values.
 * ExecuteAction points the grid's current column at the chosen day and calls one opener. Each
 * opener takes the day number from the column caption, reads that day's WorkDays_ or Schedule_
 * cell in the focused row, opens a dialog and hooks its OK button. The OK handler uses the same
 * dialog field and iCurrentRowHandle to write the result back into that row and day.
 * ResetDefaultCalendar copies cells from dtRosterOriginal into the grid for the planner's dates
 * and for the cells listed in dtChangedCells.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using AppLib;
using AppLib.lib;
using AppLib.IngressLib;

using System.Data;
using System.Globalization;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Mail;

using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace Ingress.Attendance
{
	/// <summary>
	/// Interaction logic for pnlUserRoster.xaml
	/// </summary>
	public partial class pnlUserRoster : UserControl
	{
		/// <summary>
		/// Opens the schedule dialog for the focused day cell, and winSchedule_btn_Click writes the
		/// ticked schedule back into that same cell. Nothing opens when the day's WorkDays_ cell
		/// holds "0". Any exception, including one from reading a null cell, is logged through
		/// WriteErrorLog and no dialog is shown.
		/// </summary>
		private void GridColumn_BestFitMode0()
		{
			int ID = 0;
			DevExpress.Xpf.Grid.GridColumn gridColumn = new DevExpress.Xpf.Grid.GridColumn();

			try
			{
				gridColumn = gridControl1.CurrentColumn as DevExpress.Xpf.Grid.GridColumn;

				// Returns early when the current cell is not a schedule cell, as decided by
				// UiHelpers.IsValidDayColumn for the focused row and column.
				if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(gridColumn, iCurrentRowHandle, bIsLeapYear))
					return;

				// The day number is the caption part after the first underscore, so a caption
				// ending in "_15" gives the cell name "WorkDays_15"; the other openers and OK
				// handlers split the caption the same way.
				string[] col_caption = gridColumn.HeaderCaption.ToString().Split('_');

				if (gridControl1.GetCellValue(iCurrentRowHandle, "WorkDays_" + col_caption[1]).ToString() == "0") //Work Days
				{
					return;
				}


				// An empty cell leaves ID at 0; otherwise the cell's current schedule id goes to
				// the dialog.
				if (gridControl1.GetCellValue(iCurrentRowHandle, gridColumn).ToString() != "") ID = Convert.ToInt32(gridControl1.GetCellValue(iCurrentRowHandle, gridColumn));

				// The last argument to winSchedule is "N" when iShownDutyType is 0, and "Y"
				// otherwise.
				if (iShownDutyType == 0)
					formSch = new winSchedule(ID, iCurrentRowHandle, gridColumn, "N");
				else
					formSch = new winSchedule(ID, iCurrentRowHandle, gridColumn, "Y");

				// The handler reads formSch and gridControl1.CurrentColumn when clicked, so both
				// must still point at this dialog and day; ShowDialog blocks until the dialog
				// closes.
				formSch.btnOK.Click += winSchedule_btn_Click;

				formSch.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlUserRoster", "GridColumn_BestFitMode0()", ex.ToString());
			}

		}

		/// <summary>
		/// Opens the leave type dialog for the focused day, seeded from that day's Schedule_ cell,
		/// whose "leave id|hours" layout matches what winLeaveType_btn_Click writes.
		/// </summary>
		private void GridColumn_MouseDoubleClickError()
		{
			int ID = 0;
			DevExpress.Xpf.Grid.GridColumn gridColumn = new DevExpress.Xpf.Grid.GridColumn();
			string[] col_caption;
			string DayID = String.Empty;
			string Remark = String.Empty;
			string Remark1 = String.Empty;

			try
			{
				gridColumn = gridControl1.CurrentColumn as DevExpress.Xpf.Grid.GridColumn;

				if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(gridColumn, iCurrentRowHandle, bIsLeapYear))
					return;

				col_caption = gridColumn.HeaderCaption.ToString().Split('_');

				DayID = "Schedule_" + col_caption[1];

				// An empty Schedule_ cell leaves Remark empty, which splits into one empty part,
				// so ID comes from ToInt of an empty string and Remark1 stays empty.
				if (gridControl1.GetCellValue(iCurrentRowHandle, DayID).ToString() != "")
					Remark = gridControl1.GetCellValue(iCurrentRowHandle, DayID).ToString();

				string[] Schedule = Remark.Split('|');

				// For a cell holding "5|4", ID becomes 5 and Remark1 becomes "4".
				ID = AppLib.lib.clsCommon.ToInt(Schedule[0]);

				Remark1 = Schedule.Length > 1 ? Schedule[1] : string.Empty;

				formLeaveType = new winLeaveType();
				formLeaveType.LoadUI(ID, iCurrentRowHandle, iShownYear, gridColumn, Remark1, true);
				formLeaveType.btnOK.Click += new RoutedEventHandler(winLeaveType_btn_Click);
				formLeaveType.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlUserRoster", "GridColumn_MouseDoubleClickError()", ex.ToString());
			}
		}

		/// <summary>
		/// Opens the wages dialog for the focused day, passing values split from its Schedule_ cell
		/// and the calendar date of that cell.
		/// </summary>
		private void GridColumn_MouseDoubleClick1()
		{
			DevExpress.Xpf.Grid.GridColumn gridColumn = new DevExpress.Xpf.Grid.GridColumn();
			string[] col_caption;
			string WorkDays = String.Empty;
			string ScheduleVariable = String.Empty;
			string Remark = String.Empty;
			string sca = String.Empty;
			string T90 = String.Empty;
			string strSchedule = string.Empty;

			try
			{

				gridColumn = gridControl1.CurrentColumn as DevExpress.Xpf.Grid.GridColumn;

				if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(gridColumn, iCurrentRowHandle, bIsLeapYear))
					return;

				col_caption = gridColumn.HeaderCaption.ToString().Split('_');

				WorkDays = "WorkDays_" + col_caption[1];

				// Remark starts as the WorkDays_ value and keeps it unless the Schedule_ cell has
				// four parts.
				Remark = gridControl1.GetCellValue(iCurrentRowHandle, WorkDays).ToString();

				ScheduleVariable = "Schedule_" + col_caption[1];

				string[] Schedule = gridControl1.GetCellValue(iCurrentRowHandle, ScheduleVariable).ToString().Split('|');

				// Rows stand for months, so the month is the row handle plus one: row 2 with
				// caption suffix 15 gives month 3, day 15 of iShownYear.
				DateTime WordingDate = clsFuncs.Convert_ToActualDateTime(iShownYear, iCurrentRowHandle + 1, AppLib.lib.clsCommon.ToInt(col_caption[1]));

				// Four parts is the layout winWages_btnOK_Click writes, "day type|work|OT|diff
				// OT". For "A|8|2|1", Remark is "A", sca "8", T90 "2" and strSchedule "1". Three
				// parts fill only sca, T90 and strSchedule, and any other count leaves all three
				// empty.
				if (Schedule.Length == 4)
				{
					Remark = Schedule[0];
					sca = Schedule[1];
					T90 = Schedule[2];
					strSchedule = Schedule[3];
				}

				else if (Schedule.Length == 3)
				{
					sca = Schedule[0];
					T90 = Schedule[1];
					strSchedule = Schedule[2];
				}

				formWages = new winWages(sca, T90, strSchedule, Remark, WordingDate);

				// Removing the handler before adding it keeps it attached only once to this
				// button.
				formWages.btnOK.Click -= new RoutedEventHandler(winWages_btnOK_Click);
				formWages.btnOK.Click += new RoutedEventHandler(winWages_btnOK_Click);

				formWages.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlUserRoster", "GridColumn_MouseDoubleClick1()", ex.ToString());
			}
		}

		/// <summary>
		/// Opens the remark dialog for the focused day, showing the text of its Schedule_ cell and
		/// the day's date; winRemark_btnOK_Click writes the edited text back into that cell.
		/// </summary>
		private void KeyBinding_MouseDoubleClick()
		{
			DevExpress.Xpf.Grid.GridColumn gridColumn = new DevExpress.Xpf.Grid.GridColumn();
			string[] col_caption;
			string WorkDays = String.Empty;
			string ScheculeID = String.Empty;
			string WorkDayValue = String.Empty;

			try
			{
				gridColumn = gridControl1.CurrentColumn as DevExpress.Xpf.Grid.GridColumn;

				if (!Ingress.Helpers.UiHelpers.IsValidDayColumn(gridColumn, iCurrentRowHandle, bIsLeapYear))
					return;

				col_caption = gridColumn.HeaderCaption.ToString().Split('_');

				WorkDays = "WorkDays_" + col_caption[1];

				WorkDayValue = gridControl1.GetCellValue(iCurrentRowHandle, WorkDays).ToString();

				ScheculeID = "Schedule_" + col_caption[1];

				string Remark = gridControl1.GetCellValue(iCurrentRowHandle, ScheculeID).ToString();

				// This uses the same date rule as the wages opener: the month is the row handle
				// plus one, and the day is the caption suffix.
				DateTime WordingDate = clsFuncs.Convert_ToActualDateTime(iShownYear, iCurrentRowHandle + 1, AppLib.lib.clsCommon.ToInt(col_caption[1]));

				formHoliday = new winRemark();
				formHoliday.LoadUI(Remark, WordingDate);
				formHoliday.btnOK.Click -= new RoutedEventHandler(winRemark_btnOK_Click);
				formHoliday.btnOK.Click += new RoutedEventHandler(winRemark_btnOK_Click);

				formHoliday.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlUserRoster", "KeyBinding_MouseDoubleClick()", ex.ToString());
			}
		}

		/// <summary>
		/// Reset Default Calendar
		/// </summary>
		public void ResetDefaultCalendar()
		{
			string ScheduleColumn = string.Empty;
			string TimeFromColumn = string.Empty;
			string TimeToColumn = string.Empty;
			string T90Column = string.Empty;
			string sType = string.Empty;

			int intEmployeeIDSchedule = 0;
			int intYear = 0;
			int intMonth = 0;
			int intDay = 0;

			try
			{
				// BeginDataUpdate holds back grid refreshes until EndDataUpdate, so the many
				// SetCellValue calls below are applied together.
				gridControl1.BeginDataUpdate();

				// Planner_Get returns the planner rows for sShownUserID between dPlannerStart and
				// dPlannerEnd, and each row's CurrentDate picks the cell to restore.
				using (DataTable dt = clsSQL.Planner_Get(sShownUserID, dPlannerStart, dPlannerEnd))
				{
					foreach (DataRow dr in dt.Rows)
					{
						DateTime SelDateFrom = Convert.ToDateTime(dr["CurrentDate"]);

						clsFuncs.DateTime_GetYearMonthDay(SelDateFrom, ref intYear, ref intMonth, ref intDay);

						// The row index is the month minus one, so a CurrentDate in March on day
						// 15 restores row 2, day 15.
						intEmployeeIDSchedule = (intMonth - 1);

						resetDefaultCalendarSub(intEmployeeIDSchedule, intDay);
					}
				}


				// A second pass restores cells listed in dtChangedCells by their EmployeeID and
				// DayID. This runs after the planner pass, so where both touch the same cell, the
				// later write stands.
				foreach (DataRow dr in dtChangedCells.Rows)
				{
					// EmployeeID is used directly as the grid row index handed to
					// resetDefaultCalendarSub.
					intEmployeeIDSchedule = Convert.ToInt32(dr["EmployeeID"]);
					intDay = Convert.ToInt32(dr["DayID"]);

					resetDefaultCalendarSub(intEmployeeIDSchedule, intDay);
				}

				gridControl1.EndDataUpdate();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlUserRoster", "ResetDefaultCalendar()", ex.ToString());
			}


		}

		/// <summary>
		/// Copies the seven fields of one day (T90_, sType_, Schedule_, TimeFrom_, TimeTo_, Remark_
		/// and Wages_) from row intEmployeeIDSchedule of dtRosterOriginal into the same grid row.
		/// The rows of that table must therefore line up with the grid's row handles.
		/// </summary>
		private void resetDefaultCalendarSub(int intEmployeeIDSchedule, int intDay)
		{

			string ScheduleColumn = string.Empty;
			string TimeFromColumn = string.Empty;
			string TimeToColumn = string.Empty;
			string T90Column = string.Empty;
			string sType = string.Empty;
			string Remark = string.Empty;
			string Wages = string.Empty;

			try
			{
				// For intDay 15 the names are Schedule_15, TimeFrom_15 and so on.
				ScheduleColumn = "Schedule_" + intDay.ToString();
				TimeFromColumn = "TimeFrom_" + intDay.ToString();
				TimeToColumn = "TimeTo_" + intDay.ToString();
				T90Column = "T90_" + intDay.ToString();
				sType = "sType_" + intDay.ToString();
				Remark = "Remark_" + intDay.ToString();
				Wages = "Wages_" + intDay.ToString();

				// Each branch reads the saved value for this day from dtRosterOriginal and writes it
				// into the same grid row. An empty saved value clears the cell to null. Any
				// exception, such as a row index past the end, is swallowed here, so one bad cell
				// leaves the rest of the reset for this row undone.
				if (dtRosterOriginal.Rows[intEmployeeIDSchedule][T90Column].ToString() == string.Empty)
					gridControl1.SetCellValue(intEmployeeIDSchedule, T90Column, null);
				else
					gridControl1.SetCellValue(intEmployeeIDSchedule, T90Column, dtRosterOriginal.Rows[intEmployeeIDSchedule][T90Column].ToString());

				// sType_, Schedule_, TimeFrom_ and TimeTo_ go back as integers through ToInt,
				// while T90_, Remark_ and Wages_ go back as text.
				if (dtRosterOriginal.Rows[intEmployeeIDSchedule][sType].ToString() == string.Empty)
					gridControl1.SetCellValue(intEmployeeIDSchedule, sType, null);
				else
					gridControl1.SetCellValue(intEmployeeIDSchedule, sType, AppLib.lib.clsCommon.ToInt(dtRosterOriginal.Rows[intEmployeeIDSchedule][sType].ToString()));

				if (dtRosterOriginal.Rows[intEmployeeIDSchedule][ScheduleColumn].ToString() == string.Empty)
					gridControl1.SetCellValue(intEmployeeIDSchedule, ScheduleColumn, null);
				else
					gridControl1.SetCellValue(intEmployeeIDSchedule, ScheduleColumn, AppLib.lib.clsCommon.ToInt(dtRosterOriginal.Rows[intEmployeeIDSchedule][ScheduleColumn].ToString()));

				if (dtRosterOriginal.Rows[intEmployeeIDSchedule][TimeFromColumn].ToString() == string.Empty)
					gridControl1.SetCellValue(intEmployeeIDSchedule, TimeFromColumn, null);
				else
					gridControl1.SetCellValue(intEmployeeIDSchedule, TimeFromColumn, AppLib.lib.clsCommon.ToInt(dtRosterOriginal.Rows[intEmployeeIDSchedule][TimeFromColumn].ToString()));

				if (dtRosterOriginal.Rows[intEmployeeIDSchedule][TimeToColumn].ToString() == string.Empty)
					gridControl1.SetCellValue(intEmployeeIDSchedule, TimeToColumn, null);
				else
					gridControl1.SetCellValue(intEmployeeIDSchedule, TimeToColumn, AppLib.lib.clsCommon.ToInt(dtRosterOriginal.Rows[intEmployeeIDSchedule][TimeToColumn].ToString()));

				// An empty remark is written as an empty string rather than null, unlike the other
				// fields.
				if (dtRosterOriginal.Rows[intEmployeeIDSchedule][Remark].ToString() == string.Empty)
					gridControl1.SetCellValue(intEmployeeIDSchedule, Remark, string.Empty);
				else
					gridControl1.SetCellValue(intEmployeeIDSchedule, Remark, dtRosterOriginal.Rows[intEmployeeIDSchedule][Remark].ToString());

				if (dtRosterOriginal.Rows[intEmployeeIDSchedule][Wages].ToString() == string.Empty)
					gridControl1.SetCellValue(intEmployeeIDSchedule, Wages, null);
				else
					gridControl1.SetCellValue(intEmployeeIDSchedule, Wages, dtRosterOriginal.Rows[intEmployeeIDSchedule][Wages].ToString());
			}
			catch
			{
			}

		}

		/// <summary>
		/// Runs a cell menu action on the given day column: the leave type, the weekend (holiday
		/// remark) or the wages dialog, and any other action opens the schedule dialog.
		/// </summary>
		private void ExecuteAction(DevExpress.Xpf.Grid.GridColumn column, string sAction)
		{
			// Each opener and OK handler reads gridControl1.CurrentColumn, so setting it first
			// makes them act on the chosen day and not on the column focused before.
			gridControl1.CurrentColumn = column;
			// Any other action name, including null, falls through to the schedule dialog.
			switch (sAction)
			{
				case "leavetype": GridColumn_MouseDoubleClickError(); break;
				case "weekend": KeyBinding_MouseDoubleClick(); break;
				case "wages": GridColumn_MouseDoubleClick1(); break;
				default: GridColumn_BestFitMode0(); break;
			}
		}

		/// <summary>The schedule ticked in the schedule dialog goes into the selected day's cell.</summary>
		private void winSchedule_btn_Click(object sender, RoutedEventArgs e)
		{
			// Only the first ticked schedule is used, and with none ticked the cell stays
			// unchanged. Unlike the other handlers, this one writes into the current column itself
			// and not into the Schedule_ column.
			foreach (AppLib.model.Schedule sche in formSch._scheCollection)
				if (sche.bIsChecked)
				{
					gridControl1.SetCellValue(iCurrentRowHandle, gridControl1.CurrentColumn, sche.iSchedule);
					break;
				}
		}

		/// <summary>The leave type ticked in the leave dialog and its hours go into the day's Schedule_ cell ("id|hours"), as the dialog's opener reads it.</summary>
		private void winLeaveType_btn_Click(object sender, RoutedEventArgs e)
		{
			string[] col_caption = gridControl1.CurrentColumn.HeaderCaption.ToString().Split('_');
			// Only the first ticked leave is written. The hours come from the dialog text as
			// typed, so "5|" is stored when the hours box is empty.
			foreach (LeaveType leave in formLeaveType._leaveCollection)
				if (leave.bLeave)
				{
					gridControl1.SetCellValue(iCurrentRowHandle, "Schedule_" + col_caption[1], leave.iLeave.ToString() + "|" + formLeaveType.txtLeaveHour.Text);
					break;
				}
		}

		/// <summary>The wages of the wages dialog go into the day's Schedule_ cell ("day type|work|OT|diff OT"), as the dialog's opener reads it.</summary>
		private void winWages_btnOK_Click(object sender, RoutedEventArgs e)
		{
			string[] col_caption = gridControl1.CurrentColumn.HeaderCaption.ToString().Split('_');
			// The four parts are joined in the order that the wages opener's four-part branch
			// splits them back.
			gridControl1.SetCellValue(iCurrentRowHandle, "Schedule_" + col_caption[1],
				formWages.lstrDayType + "|" + formWages.txtWork.Text + "|" + formWages.txtOT.Text + "|" + formWages.txtDiffOT.Text);
		}

		/// <summary>The remark of the remark dialog goes into the day's Schedule_ cell, which its opener shows in the dialog.</summary>
		private void winRemark_btnOK_Click(object sender, RoutedEventArgs e)
		{
			string[] col_caption = gridControl1.CurrentColumn.HeaderCaption.ToString().Split('_');
			// The remark text replaces the whole Schedule_ cell.
			gridControl1.SetCellValue(iCurrentRowHandle, "Schedule_" + col_caption[1], formHoliday.txtRemark.Text);
		}
	}
}

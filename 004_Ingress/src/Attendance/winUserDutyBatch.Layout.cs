/*
 * Builds a batch attendance window entirely in code and loads its user list in the background. The
 * window has a top row of selection-mode radio buttons, a department tree beside a user grid, and
 * a bottom panel where each attendance setting is switched on by its own check edit. A
 * BackgroundWorker fills dtUsers off the UI thread. Its completed handler binds the grid, restores
 * the selection mode and only then clears isLoading. The roster and designation handlers check
 * isLoading, so they ignore Checked events raised during startup; otherwise each shows a wait
 * cursor, changes the group caption and reloads the left-hand list.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

using AppLib.lib;
using AppLib.IngressLib;
using AppLib.Data;

using DevExpress.Xpf.Core;

namespace Ingress.Attendance
{
    public partial class winUserDutyBatch : DXWindow
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void rdRoster_Checked(object sender, RoutedEventArgs e)
		{
			// Skipped during the initial load, which clears the flag only after the user grid is
			// bound.
			if (isLoading)
				return;

			Cursor = Cursors.Wait;

			try
			{
        PrepareRosterSelection();
        // The caption text goes through clsFuncs.PopulateMultilangual rather than being shown as
        // written.
        grpDepartment.Header = clsFuncs.PopulateMultilangual("หน่วยงาน");
        LoadRosterList();
			}
			catch (System.Exception ex)
			{
				// Failures are only logged. The group header may already show the roster caption
				// while the list is empty or half built.
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Attendance Roster", "REVC0002", ex.Message);
			}

			// Reached even when loading fails, because every exception is caught above, so the
			// wait cursor is always reset.
			Cursor = Cursors.Arrow;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void rdDesignation_Checked(object sender, RoutedEventArgs e)
		{
			// The same startup guard as the roster handler, which stays active until
			// worker_RunWorkerCompleted clears the flag.
			if (isLoading)
				return;

			Cursor = Cursors.Wait;

			try
			{
        PrepareDesignationSelection();
        grpDepartment.Header = clsFuncs.PopulateMultilangual("รายการตำแหน่ง");
        LoadDesignationList();
			}
			catch (System.Exception ex)
			{
				// Only the message is kept, with a designation-specific context and code, and the
				// exception goes no further.
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Attendance Designation", "DSNC0002", ex.Message);
			}

			Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// The rows are added in order: the selection row and the settings row size to their
		/// content, and the middle row takes the remaining height. In that middle row the tree gets
		/// 250 units and the grid fills the rest. The Select column's cell template binds a
		/// CheckBox to the cell Value and sends clicks to chkSelect_Click.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void InitializeComponent()
		{
			System.Windows.FrameworkElementFactory comboTemplateFactory = new System.Windows.FrameworkElementFactory(typeof(DevExpress.Xpf.Editors.ComboBoxEdit));
			comboTemplateFactory.AddHandler(DevExpress.Xpf.Editors.BaseEdit.EditValueChangedEvent, new DevExpress.Xpf.Editors.EditValueChangedEventHandler(this.cboTemplate_EditValueChanged));
			this.Resources.Add("ComboBoxEditTemplate", new System.Windows.DataTemplate { VisualTree = comboTemplateFactory });

			System.Windows.Controls.Grid rootGrid = new System.Windows.Controls.Grid();
			this.fRowSelect = new System.Windows.Controls.RowDefinition { Height = System.Windows.GridLength.Auto };
			rootGrid.RowDefinitions.Add(this.fRowSelect);
			rootGrid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star) });
			this.rdfBottom = new System.Windows.Controls.RowDefinition { Height = System.Windows.GridLength.Auto };
			rootGrid.RowDefinitions.Add(this.rdfBottom);

			// Selection mode
			System.Windows.Controls.StackPanel pnlSelection = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new System.Windows.Thickness(5) };
			System.Windows.Controls.Grid.SetRow(pnlSelection, 0);

			this.lblUserSelection = new System.Windows.Controls.TextBlock { VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new System.Windows.Thickness(0, 0, 10, 0) };
			pnlSelection.Children.Add(this.lblUserSelection);

			this.ugRdSelection = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, VerticalAlignment = System.Windows.VerticalAlignment.Center };

			this.rdUser = new System.Windows.Controls.RadioButton { GroupName = "UserSelection", Margin = new System.Windows.Thickness(0, 0, 10, 0) };
			this.rdUser.Checked += new System.Windows.RoutedEventHandler(this.rdUser_Checked);
			this.ugRdSelection.Children.Add(this.rdUser);

			this.rdRoster = new System.Windows.Controls.RadioButton { GroupName = "UserSelection", Margin = new System.Windows.Thickness(0, 0, 10, 0) };
			this.rdRoster.Checked += new System.Windows.RoutedEventHandler(this.rdRoster_Checked);
			this.ugRdSelection.Children.Add(this.rdRoster);

			this.rdDesignation = new System.Windows.Controls.RadioButton { GroupName = "UserSelection", Margin = new System.Windows.Thickness(0, 0, 10, 0) };
			this.rdDesignation.Checked += new System.Windows.RoutedEventHandler(this.rdDesignation_Checked);
			this.ugRdSelection.Children.Add(this.rdDesignation);

			pnlSelection.Children.Add(this.ugRdSelection);

			this.chkSearch = new DevExpress.Xpf.Editors.CheckEdit { VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new System.Windows.Thickness(10, 0, 0, 0) };
			pnlSelection.Children.Add(this.chkSearch);

			rootGrid.Children.Add(pnlSelection);

			// Department tree and user grid
			System.Windows.Controls.Grid gridMain = new System.Windows.Controls.Grid();
			System.Windows.Controls.Grid.SetRow(gridMain, 1);
			gridMain.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = new System.Windows.GridLength(250) });
			gridMain.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star) });

			this.grpDepartment = new System.Windows.Controls.GroupBox { Margin = new System.Windows.Thickness(5) };
			System.Windows.Controls.Grid.SetColumn(this.grpDepartment, 0);
			this.DepartmentTreeView = new System.Windows.Controls.TreeView();
			this.DepartmentTreeView.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TVItemMemberCB_PreviewMouseDown);
			this.DepartmentTreeView.PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TVItem_PreviewMouseUp);
			this.grpDepartment.Content = this.DepartmentTreeView;
			gridMain.Children.Add(this.grpDepartment);

			this.gridControl1 = new DevExpress.Xpf.Grid.GridControl { View = new DevExpress.Xpf.Grid.TableView(), Margin = new System.Windows.Thickness(5) };
			System.Windows.Controls.Grid.SetColumn(this.gridControl1, 1);
			this.gridControl1.MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.gridControl1_MouseDown);
			this.gridControl1.KeyUp += new System.Windows.Input.KeyEventHandler(this.gridControl1_KeyUp);
			this.gridControl1.KeyDown += new System.Windows.Input.KeyEventHandler(this.gridControl1_KeyDown);
			this.gridControl1.CustomRowFilter += new DevExpress.Xpf.Grid.RowFilterEventHandler(this.gridControl1_RowFilter);
			this.gridControl1.CustomColumnDisplayText += new DevExpress.Xpf.Grid.CustomColumnDisplayTextEventHandler(this.gridControl1_CustomColumnDisplayText);
			this.gridControl1.CustomColumnSort += new DevExpress.Xpf.Grid.CustomColumnSortEventHandler(this.gridControl1_CustomColumnSort);

			System.Windows.FrameworkElementFactory chkSelectFactory = new System.Windows.FrameworkElementFactory(typeof(System.Windows.Controls.CheckBox));
			chkSelectFactory.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding("Value"));
			chkSelectFactory.SetValue(System.Windows.FrameworkElement.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center);
			chkSelectFactory.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new System.Windows.RoutedEventHandler(this.chkSelect_Click));

			this.Select = new DevExpress.Xpf.Grid.GridColumn { FieldName = "Select", CellTemplate = new System.Windows.DataTemplate { VisualTree = chkSelectFactory } };
			this.grcNo = new DevExpress.Xpf.Grid.GridColumn { FieldName = "No" };
			this.grcUserID = new DevExpress.Xpf.Grid.GridColumn { FieldName = "UserID" };
			this.grcEmployeeID = new DevExpress.Xpf.Grid.GridColumn { FieldName = "EmployeeID" };
			this.grcName = new DevExpress.Xpf.Grid.GridColumn { FieldName = "Name" };
			this.grcDepartment = new DevExpress.Xpf.Grid.GridColumn { FieldName = "Department" };
			this.grcIssueDate = new DevExpress.Xpf.Grid.GridColumn { FieldName = "IssueDate" };
			this.grcExpiryDate = new DevExpress.Xpf.Grid.GridColumn { FieldName = "ExpiryDate" };
			this.grcUserGroup = new DevExpress.Xpf.Grid.GridColumn { FieldName = "UserGroup" };
			this.grcDutyGroup = new DevExpress.Xpf.Grid.GridColumn { FieldName = "DutyGroup" };
			this.grcDesignation = new DevExpress.Xpf.Grid.GridColumn { FieldName = "Designation" };
			this.grcSearchMatch = new DevExpress.Xpf.Grid.GridColumn { FieldName = "SearchMatch" };

			this.gridControl1.Columns.Add(this.Select);
			this.gridControl1.Columns.Add(this.grcNo);
			this.gridControl1.Columns.Add(this.grcUserID);
			this.gridControl1.Columns.Add(this.grcEmployeeID);
			this.gridControl1.Columns.Add(this.grcName);
			this.gridControl1.Columns.Add(this.grcDepartment);
			this.gridControl1.Columns.Add(this.grcIssueDate);
			this.gridControl1.Columns.Add(this.grcExpiryDate);
			this.gridControl1.Columns.Add(this.grcUserGroup);
			this.gridControl1.Columns.Add(this.grcDutyGroup);
			this.gridControl1.Columns.Add(this.grcDesignation);
			this.gridControl1.Columns.Add(this.grcSearchMatch);
			gridMain.Children.Add(this.gridControl1);

			rootGrid.Children.Add(gridMain);

			// Attendance settings
			System.Windows.Controls.StackPanel pnlBottom = new System.Windows.Controls.StackPanel { Margin = new System.Windows.Thickness(5) };
			System.Windows.Controls.Grid.SetRow(pnlBottom, 2);

			System.Windows.Controls.StackPanel pnlDate = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new System.Windows.Thickness(0, 2, 0, 2) };
			this.tblAttendanceDate = new System.Windows.Controls.TextBlock { Width = 120, VerticalAlignment = System.Windows.VerticalAlignment.Center };
			this.datStart = new FarsiDateControl();
			this.datEnd = new FarsiDateControl();
			pnlDate.Children.Add(this.tblAttendanceDate);
			pnlDate.Children.Add(this.datStart);
			pnlDate.Children.Add(this.datEnd);
			pnlBottom.Children.Add(pnlDate);

			System.Windows.Controls.StackPanel pnlSchedule = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new System.Windows.Thickness(0, 2, 0, 2) };
			this.chkSche = new DevExpress.Xpf.Editors.CheckEdit { VerticalAlignment = System.Windows.VerticalAlignment.Center };
			this.chkSche.Checked += new System.Windows.RoutedEventHandler(this.rdbtn_Checked);
			this.chkSche.Unchecked += new System.Windows.RoutedEventHandler(this.rdbtn_UnChecked);
			this.tblAttendanceSchedule = new System.Windows.Controls.TextBlock { Width = 100, VerticalAlignment = System.Windows.VerticalAlignment.Center };
			this.cboAttendanceSchedule1 = new DevExpress.Xpf.Editors.ComboBoxEdit { Width = 150, Margin = new System.Windows.Thickness(0, 0, 5, 0) };
			this.cboAttendanceSchedule2 = new DevExpress.Xpf.Editors.ComboBoxEdit { Width = 150, Margin = new System.Windows.Thickness(0, 0, 5, 0) };
			this.cboAttendanceSchedule3 = new DevExpress.Xpf.Editors.ComboBoxEdit { Width = 150 };
			pnlSchedule.Children.Add(this.chkSche);
			pnlSchedule.Children.Add(this.tblAttendanceSchedule);
			pnlSchedule.Children.Add(this.cboAttendanceSchedule1);
			pnlSchedule.Children.Add(this.cboAttendanceSchedule2);
			pnlSchedule.Children.Add(this.cboAttendanceSchedule3);
			pnlBottom.Children.Add(pnlSchedule);

			System.Windows.Controls.StackPanel pnlDayType = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new System.Windows.Thickness(0, 2, 0, 2) };
			this.chkDayType = new DevExpress.Xpf.Editors.CheckEdit { VerticalAlignment = System.Windows.VerticalAlignment.Center };
			this.chkDayType.Checked += new System.Windows.RoutedEventHandler(this.rdbtn_Checked);
			this.chkDayType.Unchecked += new System.Windows.RoutedEventHandler(this.rdbtn_UnChecked);
			this.tblAttendanceDayType = new System.Windows.Controls.TextBlock { Width = 100, VerticalAlignment = System.Windows.VerticalAlignment.Center };
			this.cboAttendanceDaytype = new DevExpress.Xpf.Editors.ComboBoxEdit { Width = 150 };
			pnlDayType.Children.Add(this.chkDayType);
			pnlDayType.Children.Add(this.tblAttendanceDayType);
			pnlDayType.Children.Add(this.cboAttendanceDaytype);
			pnlBottom.Children.Add(pnlDayType);

			System.Windows.Controls.StackPanel pnlLeaveType = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new System.Windows.Thickness(0, 2, 0, 2) };
			this.chkLeaveType = new DevExpress.Xpf.Editors.CheckEdit { VerticalAlignment = System.Windows.VerticalAlignment.Center };
			this.chkLeaveType.Checked += new System.Windows.RoutedEventHandler(this.rdbtn_Checked);
			this.chkLeaveType.Unchecked += new System.Windows.RoutedEventHandler(this.rdbtn_UnChecked);
			this.tblAttendanceLeaveType = new System.Windows.Controls.TextBlock { Width = 100, VerticalAlignment = System.Windows.VerticalAlignment.Center };
			this.cboAttendanceLeaveType = new DevExpress.Xpf.Editors.ComboBoxEdit { Width = 150, Margin = new System.Windows.Thickness(0, 0, 5, 0) };
			this.cboAttendanceLeaveType.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(this.txtWork_EditValueChanged);
			this.txtAttendanceLeaveHour = new DevExpress.Xpf.Editors.TextEdit { Width = 60 };
			pnlLeaveType.Children.Add(this.chkLeaveType);
			pnlLeaveType.Children.Add(this.tblAttendanceLeaveType);
			pnlLeaveType.Children.Add(this.cboAttendanceLeaveType);
			pnlLeaveType.Children.Add(this.txtAttendanceLeaveHour);
			pnlBottom.Children.Add(pnlLeaveType);

			System.Windows.Controls.StackPanel pnlWages = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new System.Windows.Thickness(0, 2, 0, 2) };
			this.chkWages = new DevExpress.Xpf.Editors.CheckEdit { VerticalAlignment = System.Windows.VerticalAlignment.Center };
			this.chkWages.Checked += new System.Windows.RoutedEventHandler(this.rdbtn_Checked);
			this.chkWages.Unchecked += new System.Windows.RoutedEventHandler(this.rdbtn_UnChecked);
			this.tblAttendanceWages = new System.Windows.Controls.TextBlock { Width = 100, VerticalAlignment = System.Windows.VerticalAlignment.Center };
			this.tblWorkHour = new System.Windows.Controls.TextBlock { VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new System.Windows.Thickness(0, 0, 5, 0) };
			this.txtWork = new DevExpress.Xpf.Editors.SpinEdit { Width = 70, Margin = new System.Windows.Thickness(0, 0, 10, 0) };
			this.txtWork.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(this.txtOT_EditValueChanged);
			this.tblOTHour = new System.Windows.Controls.TextBlock { VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new System.Windows.Thickness(0, 0, 5, 0) };
			this.txtOT = new DevExpress.Xpf.Editors.SpinEdit { Width = 70, Margin = new System.Windows.Thickness(0, 0, 10, 0) };
			this.txtOT.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(this.txtOT_EditValueChanged);
			this.tblDiffOTHour = new System.Windows.Controls.TextBlock { VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new System.Windows.Thickness(0, 0, 5, 0) };
			this.txtDiffOT = new DevExpress.Xpf.Editors.SpinEdit { Width = 70, Margin = new System.Windows.Thickness(0, 0, 10, 0) };
			this.txtDiffOT.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(this.txtOT_EditValueChanged);
			this.btnReset = new System.Windows.Controls.Button { MinWidth = 70 };
			this.btnReset.Click += new System.Windows.RoutedEventHandler(this.btnReset_Click);
			pnlWages.Children.Add(this.chkWages);
			pnlWages.Children.Add(this.tblAttendanceWages);
			pnlWages.Children.Add(this.tblWorkHour);
			pnlWages.Children.Add(this.txtWork);
			pnlWages.Children.Add(this.tblOTHour);
			pnlWages.Children.Add(this.txtOT);
			pnlWages.Children.Add(this.tblDiffOTHour);
			pnlWages.Children.Add(this.txtDiffOT);
			pnlWages.Children.Add(this.btnReset);
			pnlBottom.Children.Add(pnlWages);

			System.Windows.Controls.StackPanel pnlRemark = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new System.Windows.Thickness(0, 2, 0, 2) };
			this.chkRemark = new DevExpress.Xpf.Editors.CheckEdit { VerticalAlignment = System.Windows.VerticalAlignment.Center };
			this.chkRemark.Checked += new System.Windows.RoutedEventHandler(this.rdbtn_Checked);
			this.chkRemark.Unchecked += new System.Windows.RoutedEventHandler(this.rdbtn_UnChecked);
			this.tblAttendanceRemark = new System.Windows.Controls.TextBlock { Width = 100, VerticalAlignment = System.Windows.VerticalAlignment.Center };
			this.txtRemark = new DevExpress.Xpf.Editors.TextEdit { Width = 460 };
			pnlRemark.Children.Add(this.chkRemark);
			pnlRemark.Children.Add(this.tblAttendanceRemark);
			pnlRemark.Children.Add(this.txtRemark);
			pnlBottom.Children.Add(pnlRemark);

			System.Windows.Controls.Grid gridActions = new System.Windows.Controls.Grid { Margin = new System.Windows.Thickness(0, 5, 0, 0) };
			gridActions.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star) });
			gridActions.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = System.Windows.GridLength.Auto });

			this.barProgress = new DevExpress.Xpf.Editors.ProgressBarEdit { Height = 20, Margin = new System.Windows.Thickness(0, 0, 10, 0) };
			System.Windows.Controls.Grid.SetColumn(this.barProgress, 0);
			gridActions.Children.Add(this.barProgress);

			System.Windows.Controls.StackPanel pnlButtons = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
			System.Windows.Controls.Grid.SetColumn(pnlButtons, 1);
			this.btnSetCont = new System.Windows.Controls.Button { MinWidth = 80, Margin = new System.Windows.Thickness(0, 0, 5, 0) };
			this.btnSetCont.Click += new System.Windows.RoutedEventHandler(this.btnSetCont_Click);
			this.btnSet = new System.Windows.Controls.Button { MinWidth = 80, Margin = new System.Windows.Thickness(0, 0, 5, 0) };
			this.btnSet.Click += new System.Windows.RoutedEventHandler(this.btnSave_Click);
			this.btnClose = new System.Windows.Controls.Button { MinWidth = 80 };
			this.btnClose.Click += new System.Windows.RoutedEventHandler(this.btnClose_Click);
			pnlButtons.Children.Add(this.btnSetCont);
			pnlButtons.Children.Add(this.btnSet);
			pnlButtons.Children.Add(this.btnClose);
			gridActions.Children.Add(pnlButtons);

			pnlBottom.Children.Add(gridActions);
			rootGrid.Children.Add(pnlBottom);

			this.Content = rootGrid;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on the BackgroundWorker thread, so it only fills dtUsers and never touches
			// controls. Binding waits until the completed handler runs on the UI thread.
			using (DataTable dTable = Function.Attendance_GetUsers(string.Empty, string.Empty))
			{
				foreach (DataRow row in dTable.Rows)
				{
					DataRow dRowTemp = dtUsers.NewRow();
					dRowTemp["No"] = clsCommon.ToInt(row["No"]);
					dRowTemp["UserID"] = row["UserID"].ToString();
					dRowTemp["EmployeeID"] = row["EmployeeID"].ToString();
					// The name is built from first and last name through Function.GetNameOrder, so
					// the source has no single name column.
					dRowTemp["Name"] = Function.GetNameOrder(row["FirstName"].ToString(), row["LastName"].ToString());
					dRowTemp["Department"] = row["Department"].ToString();
					// Issue and expiry dates are stored as ints by clsCommon.ToInt, not as date
					// values.
					dRowTemp["IssueDate"] = clsCommon.ToInt(row["IssueDate"]);
					dRowTemp["ExpiryDate"] = clsCommon.ToInt(row["ExpiryDate"]);
					dRowTemp["UserGroup"] = row["UserGroup"].ToString();
					dRowTemp["DutyGroup"] = row["DutyGroup"].ToString();
					dRowTemp["Designation"] = row["Designation"].ToString();
					dRowTemp["SearchMatch"] = false;
					// Every user starts with no progress and no search match, so a fresh load
					// never shows stale state.
					dRowTemp["PbValue"] = 0;
					dtUsers.Rows.Add(dRowTemp);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Runs on the UI thread only after worker_DoWork has returned, so dtUsers is fully
			// filled before it is bound.
			BindUserGrid();
			UpdateGridLayout();
			RestoreSelectionMode();
			// Cleared last. While it is still set, any Checked event raised by restoring the
			// selection mode is ignored by the radio handlers, so the roster or designation list
			// is not loaded twice during startup.
			isLoading = false;
		}


        /// <summary>
        /// All four value/display pairs read whichever column valueMember or displayMember names at
        /// call time. Changing those fields therefore changes what every getter returns, and a
        /// column name that does not exist throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private object GetValueMember1(DataRow row) => row[valueMember];

		[MethodImpl(MethodImplOptions.NoInlining)]
		private object GetDisplayMember1(DataRow row) => row[displayMember];

		[MethodImpl(MethodImplOptions.NoInlining)]
		private object GetValueMember2(DataRow row) => row[valueMember];

		[MethodImpl(MethodImplOptions.NoInlining)]
		private object GetDisplayMember2(DataRow row) => row[displayMember];

		[MethodImpl(MethodImplOptions.NoInlining)]
		private object GetValueMember3(DataRow row) => row[valueMember];

		[MethodImpl(MethodImplOptions.NoInlining)]
		private object GetDisplayMember3(DataRow row) => row[displayMember];

		[MethodImpl(MethodImplOptions.NoInlining)]
		private object GetValueMember4(DataRow row) => row[valueMember];

		[MethodImpl(MethodImplOptions.NoInlining)]
		private object GetDisplayMember4(DataRow row) => row[displayMember];

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetValueMemberInt1(DataRow row)
		{
			// Field<int> throws on DBNull or on a non-int column, so the value column must be a
			// non-null int.
			return row.Field<int>(valueMember);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetDisplayMemberString1(DataRow row)
		{
			// Field<string> returns null for DBNull, so an empty display cell gives null instead
			// of throwing.
			return row.Field<string>(displayMember);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetValueMemberInt2(DataRow row)
		{
			// Throws on DBNull or a non-int value column, the same as GetValueMemberInt1.
			return row.Field<int>(valueMember);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetDisplayMemberString2(DataRow row)
		{
			return row.Field<string>(displayMember);
		}
	}
}

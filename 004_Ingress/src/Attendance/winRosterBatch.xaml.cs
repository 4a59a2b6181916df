/*
 * Runs a batch roster editor. It applies one day type, leave type or set of schedules to every
 * selected user over a date range. The constructor fills the labels, then the schedule, day-type
 * and leave-type combos, then a user grid with a check column and a header check box. On Set or
 * Set & Continue, VerifyData checks the inputs and copies the checked grid rows into a table.
 * SaveData then walks each day from start to end and, for each user, sends one calendar update
 * built from the enabled choices, logging each change and driving a progress bar. The check boxes
 * beside the choices enable or disable the matching combos.
 */
using Ingress;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using System.Windows.Threading;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.model;
using System.Threading;
using TreeViewHelpers;


namespace Ingress.Attendance
{
  public partial class winRosterBatch : DevExpress.Xpf.Core.DXWindow
  {

    /// <summary>
    /// Shared item source for all three schedule combos. Entry 0 is a placeholder with id 0, which
    /// VerifyData and SaveData treat as "no schedule chosen".
    /// </summary>
    private List<AppLib.model.Schedule> lstSche;
    /// <summary>
    /// Name of the key currently held down in the grid. KeyDown sets it, KeyUp clears it, and a
    /// mouse press passes it to ControlInvoker.SelectGridRow.
    /// </summary>
    private string sKey;
    //
    // Constructor
    //
    public winRosterBatch()
    {
      // Set before the grid exists so a mouse press never passes a null key name.
      this.sKey = string.Empty;
      this.InitializeComponent();
      Ingress.Helpers.AppHelper.InitializeWindow(this);

      // Loading order matters: LoadUser ends by building the header check template on the grid's
      // first column, which InitializeComponent must already have created.
      base.DataContext = MainWindow.objMainWindow;
      LoadMultilangual();
      LoadSchedule();
      LoadUser();
    }

    //
    // Load multilangual info
    //
    private void LoadMultilangual()
    {
      // Title
      this.Title = clsFuncs.PopulateMultilangual("WIN-BATCH0001");
      // Column
      grcName.Header = clsFuncs.PopulateMultilangual("WIN-BATCH0003");
      // Each header and label text is looked up by key, so changing a key changes the visible
      // text.
      idColumn.Header = clsFuncs.PopulateMultilangual("WIN-BATCH0004");
      grcWorkSche.Header = clsFuncs.PopulateMultilangual("WIN-BATCH0005");
      // The shift column header joins two looked-up texts, which are also the log captions
      // SaveData uses for the second and third schedules.
      grcShift.Header = clsFuncs.PopulateMultilangual("WIN-BATCH0007") + " / " + clsFuncs.PopulateMultilangual("WIN-BATCH0008");
      grcTotalUser.Header = clsFuncs.PopulateMultilangual("WIN-BATCH0009");
      // Label
      tblAttendanceDate.Text = clsFuncs.PopulateMultilangual("WIN-BATCH0010");
      tblAttendanceSchedule.Text = clsFuncs.PopulateMultilangual("WIN-BATCH0011");
      tblAttendanceDayType.Text = clsFuncs.PopulateMultilangual("WIN-BATCH0012");
      tblAttendanceLeaveType.Text = clsFuncs.PopulateMultilangual("WIN-BATCH0013");
      // Button
      btnSet.Content = clsFuncs.PopulateMultilangual("WIN-BATCH0014");
      btnSetCont.Content = clsFuncs.PopulateMultilangual("WIN-BATCH0015");
      btnClose.Content = clsFuncs.PopulateMultilangual("WIN-BATCH0016");
    }

    //
    // Load schedule
    //
    private void LoadSchedule()
    {
      // Both date pickers start on today, so an untouched range covers a single day.
      datStart.DisplayDate_Today();
      datEnd.DisplayDate_Today();

      lstSche = new List<AppLib.model.Schedule>();

      // Placeholder row at index 0. Every "nothing selected" test in this window relies on it
      // staying first and keeping id 0.
      lstSche.Add(new AppLib.model.Schedule()
      {
        iSchedule = 0,
        sSchedule = clsFuncs.PopulateMultilangual("WIN-BATCH0017"),
        bIsChecked = false
      });

      using (DataTable dt = clsSQL.Sche_Get())
      {
        if (dt != null && dt.Rows.Count > 0)
        {
          foreach (DataRow row in dt.Rows)
          {
            // Display text is "id) name". For example, id 3 with schedule "Night" shows as "3)
            // Night", while ValueMember still yields the plain id 3.
            int idx = clsCommon.ToInt(row["iId"]);
            string schedule = idx.ToString() + ") " + row["sSchedule"].ToString();

            lstSche.Add(new AppLib.model.Schedule()
            {
              iSchedule = idx,
              sSchedule = schedule,
              bIsChecked = false
            });
          }
        }
      }

      // The three combos share one list, so all show the same choices. Each keeps its own
      // selection, read later as iSche1, iSche2 and iSche3.
      this.cboAttendanceSchedule1.ItemsSource = this.cboAttendanceSchedule2.ItemsSource = this.cboAttendanceSchedule3.ItemsSource = lstSche;
      this.cboAttendanceSchedule1.DisplayMember = this.cboAttendanceSchedule2.DisplayMember = this.cboAttendanceSchedule3.DisplayMember = "sSchedule";
      this.cboAttendanceSchedule1.ValueMember = this.cboAttendanceSchedule2.ValueMember = this.cboAttendanceSchedule3.ValueMember = "iSchedule";

      this.cboAttendanceSchedule1.SelectedIndex = 0;
      this.cboAttendanceSchedule2.SelectedIndex = 0;
      this.cboAttendanceSchedule3.SelectedIndex = 0;  

      // The order of these items must match the switch in SaveData: 0 blank, 1 workday, 2 restday,
      // 3 offday, 4 holiday.
      this.cboAttendanceDaytype.Items.Clear();
      this.cboAttendanceDaytype.Items.Add("");
      this.cboAttendanceDaytype.Items.Add(MainWindow.gContentWorkday);
      this.cboAttendanceDaytype.Items.Add(MainWindow.gContentRestday);
      this.cboAttendanceDaytype.Items.Add(MainWindow.gContentOffday);
      this.cboAttendanceDaytype.Items.Add(MainWindow.gContentHoliday);
      this.cboAttendanceDaytype.SelectedIndex = 0;

      this.cboAttendanceLeaveType.Items.Clear();
      // Items are cleared before binding because a combo cannot have both Items and ItemsSource
      // filled. Index 0 of this list is the "no leave" choice that VerifyData checks for.
      this.cboAttendanceLeaveType.ItemsSource = clsFuncs.List_GetAllLeaveType();
      this.cboAttendanceLeaveType.DisplayMember = "sLean";
      this.cboAttendanceLeaveType.ValueMember = "iLean";
      this.cboAttendanceLeaveType.SelectedIndex = 0;
    }

    //
    // Load user
    //
    private void LoadUser()
    {
      // The grid's own table adds an isSelect column for the per-row check box and a display text
      // for the roster type next to its numeric code.
      DataTable userTable = new DataTable();
      userTable.Columns.Add("isSelect", typeof(bool));
      userTable.Columns.Add("Id", typeof(int));
      userTable.Columns.Add("UserNo");
      userTable.Columns.Add("iMustRoster", typeof(int));
      userTable.Columns.Add("MustRoster");
      userTable.Columns.Add("Name");
      userTable.Columns.Add("TotalActiveCount");

      try
      {
        // Only users within the current role's department are returned, so the batch can touch
        // only those users.
        using (DataTable dt = clsSQL.Roster_Get(SystemSettings.UserRoleDepartment))
        {
          if (dt != null && dt.Rows.Count > 0)
          {
            foreach (DataRow row in dt.Rows)
            {
              DataRow newrow = userTable.NewRow();
              newrow["isSelect"] = false;
              newrow["Id"] = clsCommon.ToInt(row["Id"]);
              newrow["UserNo"] = row["UserNo"];
              newrow["iMustRoster"] = clsCommon.ToInt(row["iMustRoster"]);
              newrow["MustRoster"] = clsFuncs.ReturnStringRosterType(clsCommon.ToInt(row["iMustRoster"]));
              // The Name column holds the roster level. It is blanked for users whose iMustRoster
              // is 0, and SaveData adds schedule-off columns only for iMustRoster 1 with a
              // non-blank level.
              newrow["Name"] = clsCommon.ToInt(row["iMustRoster"]) == 0 ? "" : row["Name"];
              // One count query runs per user row, so load time grows with the number of users.
              newrow["TotalActiveCount"] = clsSQL.Roster_GetUserTotalCount(row["Id"].ToString());
              userTable.Rows.Add(newrow);
            }
          }
        }

        // Any exception above skips this binding and the header setup, with no message or log.
        gridControl1.ItemsSource = userTable;
        SetViewHeaderChecked(false);
      }
      catch
      {
      }
    }

    //
    // Set Gridview flag
    //
    protected void SetViewFlag()
    {
      // Counts checked data rows among the visible rows, then sets the header check box to match.
      int iSelCount = 0;

      try
      {
        for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
        {
          int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
          if (!gridControl1.IsGroupRowHandle(rowHandle))
          {
            bool bChecked = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "isSelect"));

            if (bChecked)
            {
              iSelCount++;

              // Writes the same true value back and commits, so an edit still open in the check
              // cell is pushed to the bound table before counting goes on.
              gridControl1.SetCellValue(rowHandle, "isSelect", true);
              gridControl1.View.CommitEditing();
            }
          }
        }

        // The header shows checked only when every visible row is checked and there is at least
        // one. For example, 5 of 5 checks it, while 4 of 5 or 0 of 0 clears it.
        if (iSelCount == gridControl1.VisibleRowCount && iSelCount != 0)
          SetViewHeaderChecked(true);
        else
          SetViewHeaderChecked(false);
      }
      catch (Exception ex)
      {
        clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SetViewFlag()", "Error", ex.ToString());
      }
    }

    //
    // Set Gridview Header checked
    //
    protected void SetViewHeaderChecked(bool status)
    {
      try
      {
        // The whole header template is rebuilt with the new state and the click handler. Each call
        // therefore replaces the previous header check box instead of toggling it.
        this.gridControl1.Columns[0].HeaderTemplate = ControlInvoker.CreateCheckHeaderTemplate(status, new MouseButtonEventHandler(this.HeaderClicked));
      }
      catch (Exception ex)
      {
        clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SetViewHeaderChecked()", "Error", ex.ToString());
      }
    }

    //
    // Set any Gridview Header to checked if user click on it.
    //
    private void HeaderClicked(object sender, MouseButtonEventArgs e)
    {
      try
      {
        CheckEdit cb = sender as CheckEdit;

        // The header's state at the time of the click decides the action. If it is checked, all
        // rows are cleared and deselected; otherwise all rows are checked and selected.
        if (cb.IsChecked == true)
        {
          SetViewCheckValue(false);
          gridControl1.UnselectAll();
        }
        else
        {
          SetViewCheckValue(true);
          gridControl1.SelectAll();
        }

        // Commits the bulk change so the bound table holds the new isSelect values before focus
        // returns to the grid.
        gridControl1.View.CommitEditing();
        gridControl1.Focus();
      }
      catch (Exception _ex)
      {
        clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "HeaderClicked()", "Error", _ex.ToString());
      }
    }

    //
    // Set Gridview Cell value
    //
    private void SetViewCheckValue(bool bValue)
    {
      // Batching the updates lets the grid refresh once at the end instead of once per row. The
      // finally block always ends the batch, even if setting a cell throws.
      this.gridControl1.BeginDataUpdate();
      try
      {
        // Only visible data rows are changed. Rows hidden by a filter and group rows keep their
        // values.
        for (int i = 0; i <= this.gridControl1.VisibleRowCount - 1; i++)
        {
          int rowHandle = this.gridControl1.GetRowHandleByVisibleIndex(i);
          if (!this.gridControl1.IsGroupRowHandle(rowHandle))
          {
            this.gridControl1.SetCellValue(rowHandle, "isSelect", bValue);
          }
        }
      }
      catch (Exception ex)
      {
        clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SetViewCheckValue()", "Error", ex.ToString());
      }
      finally
      {
        this.gridControl1.EndDataUpdate();
      }
    }

    //
    // Save data rules
    // 
    private bool VerifyData(ref DataTable dtRoster, ref DateTime dStart, ref DateTime dEnd)
    {
      // The checks run in a fixed order and stop at the first failure with its own message: at
      // least one choice is non-blank, start is not after end, at least one user is checked, and
      // at least one category box is ticked.
      if (this.cboAttendanceDaytype.SelectedIndex == 0 &&
        this.cboAttendanceLeaveType.SelectedIndex == 0 &&
        this.cboAttendanceSchedule1.SelectedIndex == 0 &&
        this.cboAttendanceSchedule2.SelectedIndex == 0 &&
        this.cboAttendanceSchedule3.SelectedIndex == 0)
      {
        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("WIN-BATCH0018"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        return false;
      }

      // The picked dates are written back through the ref parameters; the caller's initial values
      // only matter if validation fails first.
      dStart = datStart.DateTime;
      dEnd = datEnd.DateTime;

      if (dStart > dEnd)
      {
        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("WIN-BATCH0019"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        return false;
      }

      // Only visible, checked data rows are copied into dtRoster, so a user hidden by a grid
      // filter is left out even if checked.
      for (int i = 0; i <= this.gridControl1.VisibleRowCount - 1; i++)
      {
        int rowHandle = this.gridControl1.GetRowHandleByVisibleIndex(i);
        if (!this.gridControl1.IsGroupRowHandle(rowHandle))
        {
          bool bSel = Convert.ToBoolean(this.gridControl1.GetCellValue(rowHandle, "isSelect").ToString());
          if (bSel)
          {
            DataRow newrow = dtRoster.NewRow();
            newrow["Id"] = this.gridControl1.GetCellValue(rowHandle, "Id").ToString();
            newrow["UserNo"] = this.gridControl1.GetCellValue(rowHandle, "UserNo").ToString();
            newrow["iMustRoster"] = this.gridControl1.GetCellValue(rowHandle, "iMustRoster");
            newrow["Name"] = this.gridControl1.GetCellValue(rowHandle, "Name").ToString();
            dtRoster.Rows.Add(newrow);
          }
        }
      }

      if (dtRoster.Rows.Count == 0)
      {
        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("WIN-BATCH0020"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        return false;
      }

      // At least one of the schedule, day-type or leave-type boxes must be ticked. SaveData
      // applies only the ticked categories.
      if (this.chkSche.IsChecked == false &
        this.chkDayType.IsChecked == false &
        this.chkLeaveType.IsChecked == false)
      {
        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("WIN-BATCH0021"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        return false;
      }

      return true;
    }

    //
    // Save data
    //
    private bool SaveData(DataTable dtRoster, DateTime dStart, DateTime dEnd)
    {
      // Applies the validated choices to every user in dtRoster for each day in the range. It
      // returns false only if an exception is thrown; a single update that fails is skipped
      // without changing the result.
      string sDayType = string.Empty;
      string sContent = string.Empty;
      string sScheOff = string.Empty;
      int iLeave = 0;
      int iSche1 = 0;
      int iSche2 = 0;
      int iSche3 = 0;

      int iProgress = 0;
      bool bSche, bDayType, bLeaveType;

      try
      {
        // Ticked boxes and combo values are read once before the loop, so the controls being
        // disabled by ShowProgress does not affect them.
        bSche = (this.chkSche.IsChecked == true) ? true : false;
        bDayType = (this.chkDayType.IsChecked == true) ? true : false;
        bLeaveType = (this.chkLeaveType.IsChecked == true) ? true : false;

        switch (this.cboAttendanceDaytype.SelectedIndex)
        {
          case 0:
            sDayType = "";
            break;
          case 1:
            sDayType = MainWindow.gContentWorkday;
            break;
          case 2:
            sDayType = MainWindow.gContentRestday;
            break;
          case 3:
            sDayType = MainWindow.gContentOffday;
            break;
          case 4:
            sDayType = MainWindow.gContentHoliday;
            break;
          default:
            sDayType = "";
            break;
        }
        // Combo values are taken from ValueMember, so a schedule shown as "3) Night" yields 3. A
        // value of 0 means the choice was left blank.
        iLeave = clsCommon.ToInt(this.cboAttendanceLeaveType.EditValue.ToString());
        iSche1 = clsCommon.ToInt(this.cboAttendanceSchedule1.EditValue.ToString());
        iSche2 = clsCommon.ToInt(this.cboAttendanceSchedule2.EditValue.ToString());
        iSche3 = clsCommon.ToInt(this.cboAttendanceSchedule3.EditValue.ToString());

        ShowProgress(true);
        DependencyPropertySetter pr = null;
        // The bar's maximum is the span in days. For example, the 1st to the 3rd at the same time
        // of day gives 2.0, and iProgress is set to the day's index before each day is processed.
        this.barProgress.Maximum = (dEnd - dStart).TotalDays;
        SetProgressValue(pr, 0);

        foreach (DateTime day in clsFuncs.EachDay(dStart, dEnd))
        {
          SetProgressValue(pr, iProgress);
          // Lets the dispatcher paint the updated progress bar, since this loop runs on the UI
          // thread.
          DoEvents();

          // Each ticked category with a non-blank value adds a ", column='value'" fragment named
          // after the day of the month. For example, on day 5 with a workday and schedule 3 this
          // gives ", dt5='<workday text>', s5='3'".
          sContent = (bDayType == true) ? (sDayType != "") ? ", dt" + day.Day.ToString() + "='" + sDayType + "'" : string.Empty : string.Empty;
          sContent += (bLeaveType == true) ? (iLeave != 0) ? ", lt" + day.Day.ToString() + ",lg" + day.Day.ToString() + "='" + iLeave.ToString() + "'" : string.Empty : string.Empty;
          sContent += (bSche == true) ? (iSche1 != 0) ? ", s" + day.Day.ToString() + "='" + iSche1.ToString() + "'" : string.Empty : string.Empty;
          // Removes the leading ", " from the first fragment so the list starts with a column
          // name, for example "dt5='<workday text>', s5='3'".
          sContent = (sContent != string.Empty) ? sContent.Remove(0, 2) : sContent;

          // The day-wide fragment list is shared by all users, and per-user schedule-off columns
          // are added to it based on roster level.
          foreach (DataRow dr in dtRoster.Rows)
          {
            sScheOff = string.Empty;
            if (dr["iMustRoster"].ToString() == "1" && dr["Name"].ToString() != string.Empty)
            {
              if (dr["Name"].ToString() == "Level1")
              {
                sScheOff = (sContent != string.Empty) ? ", so" : string.Empty;
                // Level1 users take only the second schedule. Level2 users below also take the
                // third, both only when schedules are ticked and the value is non-zero.
                sScheOff += (bSche == true) ? (iSche2 != 0) ? ", so" + day.Day.ToString() + "='" + iSche2.ToString() + "'" : string.Empty : string.Empty;
              }
              else if (dr["Name"].ToString() == "Level2")
              {
                sScheOff = (sContent != string.Empty) ? ", so" : string.Empty;
                sScheOff += (bSche == true) ? (iSche2 != 0) ? ", so" + day.Day.ToString() + "='" + iSche2.ToString() + "'" : string.Empty : string.Empty;
                sScheOff += (bSche == true) ? (iSche3 != 0) ? ", so" + day.Day.ToString() + "='" + iSche3.ToString() + "'" : string.Empty : string.Empty;
              }
            }
            // A user is skipped for the day when neither the shared list nor their schedule-off
            // part has anything to write.
            if (sContent != string.Empty || sScheOff != string.Empty)
            {
              string sInfo = dr["UserNo"].ToString() + ", " + dr["Name"].ToString() + ", ";
              sScheOff = (sScheOff != string.Empty) ? sScheOff.Remove(0, 2) : sScheOff;

              // One update per user per day carries all changed columns together. The log entries
              // below are written only when it reports success.
              if (clsSQL.Roster_Calendar_UpdateMultiRecord(dr["Id"].ToString(), day, sContent + sScheOff))
              {
                // One audit entry is written per non-blank value, each with the user number and
                // level plus the caption of the field changed.
                if (sDayType != "")
                  clsFuncs.WriteClientAttendanceLog(clsFuncs.PopulateMultilangual("WIN-BATCH0010"),
                                                    sInfo,
                                                    clsFuncs.PopulateMultilangual("WIN-BATCH0012"),
                                                    "Update",
                                                    "",
                                                    sDayType);

                if (iLeave != 0)
                  clsFuncs.WriteClientAttendanceLog(clsFuncs.PopulateMultilangual("WIN-BATCH0010"),
                                                    sInfo,
                                                    clsFuncs.PopulateMultilangual("WIN-BATCH0013"),
                                                    "Update",
                                                    "",
                                                    iLeave.ToString());

                if (iSche1 != 0)
                  clsFuncs.WriteClientAttendanceLog(clsFuncs.PopulateMultilangual("WIN-BATCH0010"),
                                                    sInfo,
                                                    clsFuncs.PopulateMultilangual("WIN-BATCH0011"),
                                                    "Update",
                                                    "",
                                                    iSche1.ToString());

                if (iSche2 != 0)
                  clsFuncs.WriteClientAttendanceLog(clsFuncs.PopulateMultilangual("WIN-BATCH0010"),
                                                    sInfo,
                                                    clsFuncs.PopulateMultilangual("WIN-BATCH0007"),
                                                    "Update",
                                                    "",
                                                    iSche2.ToString());

                if (iSche3 != 0)
                  clsFuncs.WriteClientAttendanceLog(clsFuncs.PopulateMultilangual("WIN-BATCH0010"),
                                                    sInfo,
                                                    clsFuncs.PopulateMultilangual("WIN-BATCH0008"),
                                                    "Update",
                                                    "",
                                                    iSche3.ToString());
              }
            }
          }
          iProgress++;
        }

        // The progress bar is hidden and the inputs re-enabled on both the success and exception
        // paths.
        ShowProgress(false);

        return true;
      }
      catch
      {
        ShowProgress(false);
        return false;
      }
    }

    //
    // Clear data in control
    // 
    private void ClearData()
    {
      // Resets dates and combos to their defaults. The category check boxes and the user row
      // checks are left as they were.
      this.datStart.DisplayDate(DateTime.Now);
      this.datEnd.DisplayDate(DateTime.Now);
      this.cboAttendanceSchedule1.SelectedIndex = 0;
      this.cboAttendanceSchedule2.SelectedIndex = 0;
      this.cboAttendanceSchedule3.SelectedIndex = 0;
      this.cboAttendanceDaytype.SelectedIndex = 0;
      this.cboAttendanceLeaveType.SelectedIndex = 0;
    }

    //
    // Display progress bar while saving data
    // 
    private void ShowProgress(bool bStatus)
    {
      // The input controls are disabled while a save runs. The bar is hidden rather than
      // collapsed, so the layout does not shift.
      this.barProgress.Visibility = (bStatus == true) ? Visibility.Visible : Visibility.Hidden;
      this.gridControl1.IsEnabled = !bStatus;
      this.datStart.IsEnabled = !bStatus;
      this.datEnd.IsEnabled = !bStatus;
      this.cboAttendanceDaytype.IsEnabled = !bStatus;
      this.cboAttendanceLeaveType.IsEnabled = !bStatus;
      this.cboAttendanceSchedule1.IsEnabled = !bStatus;
      this.cboAttendanceSchedule2.IsEnabled = !bStatus;
      this.cboAttendanceSchedule3.IsEnabled = !bStatus;
    }

    /// <summary>
    /// Matches the signature of DependencyObject.SetValue so Dispatcher.Invoke can call it with a
    /// property and value array.
    /// </summary>
    delegate void DependencyPropertySetter(DependencyProperty dp, object value);

    //
    // Set progress bar value
    // 
    private void SetProgressValue(DependencyPropertySetter pr, int value)
    {
      try
      {
        pr = new DependencyPropertySetter(this.barProgress.SetValue);
        // Invoke runs synchronously on the window's dispatcher at Background priority. It returns
        // only after the bar's value is set.
        base.Dispatcher.Invoke(pr, DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)value });
      }
      catch (Exception ex)
      {
        clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SetProgressValue()", "Error", ex.ToString());
      }
    }

    //
    //  UI wait function
    // 
    private void DoEvents()
    {
      // Pushes a nested dispatcher frame and queues a Background-priority callback that ends it.
      // Work queued at higher priority, such as rendering and input, runs first, then control
      // returns to the save loop.
      DispatcherFrame frame = new DispatcherFrame();
      Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate (object arg)
      {
        DispatcherFrame f = arg as DispatcherFrame;
        f.Continue = false;
      }), frame);
      Dispatcher.PushFrame(frame);
    }

    /// <summary>
    /// Passes the held key name to the shared row-selection helper on each press, then recounts the
    /// checks to update the header box.
    /// </summary>
    private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
    {
      try
      {
        ControlInvoker.SelectGridRow(this.gridControl1, this.sKey);
        SetViewFlag();
      }
      catch (Exception ex)
      {
        clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "gridControl1_MouseDown()", "Error", ex.ToString());
      }
    }

    private void gridControl1_KeyDown(object sender, KeyEventArgs e)
    {
      this.sKey = e.Key.ToString();
    }

    private void gridControl1_KeyUp(object sender, KeyEventArgs e)
    {
      this.sKey = "";
    }

    /// <summary>
    /// Clicking a single row's check box also refreshes the header state.
    /// </summary>
    private void chkSelectSingleRecord_Click(object sender, RoutedEventArgs e)
    {
      SetViewFlag();
    }

    private void btnSet_Click(object sender, RoutedEventArgs e)
    {
      // Returns at once, before any validation, when MainWindow.IsServerConfigurationChange
      // returns true.
      if (MainWindow.IsServerConfigurationChange()) return;

      // Column names must match those VerifyData fills from the grid and those SaveData reads.
      DataTable dtRoster = new DataTable();
      dtRoster.Columns.Add("Id");
      dtRoster.Columns.Add("UserNo");
      dtRoster.Columns.Add("iMustRoster");
      dtRoster.Columns.Add("Name");
      DateTime dStart = DateTime.Now;
      DateTime dEnd = DateTime.Now;

      if (VerifyData(ref dtRoster, ref dStart, ref dEnd) == false) return;

      try
      {
        // Closes the window only when SaveData returns true. On false the window stays open with
        // its inputs re-enabled.
        if (SaveData(dtRoster, dStart, dEnd)) // save data
          this.Close();
      }
      catch (Exception ex)
      {
        clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnSet_Click()", "Error", ex.ToString());
      }
    }

    private void btnSetCont_Click(object sender, RoutedEventArgs e)
    {
      if (MainWindow.IsServerConfigurationChange()) return;

      DataTable dtRoster = new DataTable();
      dtRoster.Columns.Add("Id");
      dtRoster.Columns.Add("UserNo");
      dtRoster.Columns.Add("iMustRoster");
      dtRoster.Columns.Add("Name");
      DateTime dStart = DateTime.Now;
      DateTime dEnd = DateTime.Now;

      if (VerifyData(ref dtRoster, ref dStart, ref dEnd) == false) return;

      try
      {
        // Unlike Set, this keeps the window open and resets the inputs after a successful save.
        // The header box is unticked even after a failure, while the row checks stay as they were.
        if (SaveData(dtRoster, dStart, dEnd)) // save data
          ClearData();

        SetViewHeaderChecked(false);
      }
      catch (Exception ex)
      {
        clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnSetCont_Click()", "Error", ex.ToString());
      }
    }

    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
    }

    //
    // Check Schedule checkbox
    // 
    private void SCheck_CheckChange(object sender, RoutedEventArgs e)
    {
      try
      {
        CheckEdit chk = (CheckEdit)sender;

        // Matches on the check box's XAML name, so renaming a check box in markup silently stops
        // it from enabling its combos.
        switch (chk.Name)
        {
          case "chkSche":
            this.cboAttendanceSchedule1.IsEnabled = this.cboAttendanceSchedule2.IsEnabled = this.cboAttendanceSchedule3.IsEnabled = true;
            break;
          case "chkDayType":
            this.cboAttendanceDaytype.IsEnabled = true;
            break;
          case "chkLeaveType":
            this.cboAttendanceLeaveType.IsEnabled = true;
            break;
          default:
            break;
        }
      }
      catch { }
    }

    //
    // Uncheck Schedule checkbox
    // 
    private void SCheck_CheckUnchange(object sender, RoutedEventArgs e)
    {
      try
      {
        CheckEdit chk = (CheckEdit)sender;

        // Disabling a combo keeps its selection. SaveData ignores it through the unticked box, not
        // the combo's value.
        switch (chk.Name)
        {
          case "chkSche":
            this.cboAttendanceSchedule1.IsEnabled = this.cboAttendanceSchedule2.IsEnabled = this.cboAttendanceSchedule3.IsEnabled = false;
            break;
          case "chkDayType":
            this.cboAttendanceDaytype.IsEnabled = false;
            break;
          case "chkLeaveType":
            this.cboAttendanceLeaveType.IsEnabled = false;
            break;
          default:
            break;
        }
      }
      catch { }
    }
  }
}

/*
 * Renders the holiday calendar and runs the holiday panel's edit mode. DrawHolidayGroupIntoGrid
 * reads its inputs from gridCalendar.Tag and builds a table with one row per week, holding up to
 * three holiday names and ids per day. It then binds that table to gridCalendar. EnabledController
 * and ApplyChanged both flip isEditMode and SystemSettings.IsEditState together and pass the new
 * state to DoEditProcess, which rearranges buttons, columns and month navigation. ApplyChanged
 * first validates every visible list row and checks the total holiday count, then removes, inserts
 * and updates schedules in that order before refreshing the panel through ShowPanel(true).
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
using System.ServiceModel;

using AppLib;
using AppLib.model;
using AppLib.lib;
using AppLib.IngressLib;

using DevExpress.XtraEditors;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using DevExpress.Utils;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
   public partial class pnlHolidayList : UserControl
   {
      #region " Private Method "

      /// <summary>
      /// scale is divided by 7 to give a per-cell width, which is passed to clsFuncs.ReorderString
      /// for every holiday name. The int cast truncates, so a scale of 700 gives 100. If the Tag is
      /// not an object array, the method does nothing.
      /// </summary>
      private void DrawHolidayGroupIntoGrid(double scale)
      {
         if (gridCalendar.Tag is object[]) 
         {
            // The Tag must hold, in this order, the number of days, the holiday list, the first
            // date of the month and the zero-based weekday column of that date. A wrong type or a
            // short array throws, and the empty catch below then leaves the grid unchanged.
            object[] arrParameter = (object[])gridCalendar.Tag;
            DataTable dtbl = new DataTable();
            // Day1..Day7 hold the day number for each weekday column. Each HolidayN_NameK and
            // HolidayN_IdK pair holds the K-th holiday, from 1 to 3, that covers weekday N.
            dtbl.Columns.Add("Day1", typeof(System.String));
            dtbl.Columns.Add("Day2", typeof(System.String));
            dtbl.Columns.Add("Day3", typeof(System.String));
            dtbl.Columns.Add("Day4", typeof(System.String));
            dtbl.Columns.Add("Day5", typeof(System.String));
            dtbl.Columns.Add("Day6", typeof(System.String));
            dtbl.Columns.Add("Day7", typeof(System.String));
            dtbl.Columns.Add("Month", typeof(System.String));
            dtbl.Columns.Add("Year", typeof(System.String));
            dtbl.Columns.Add("Holiday1_Name1", typeof(System.String));
            dtbl.Columns.Add("Holiday1_Name2", typeof(System.String));
            dtbl.Columns.Add("Holiday1_Name3", typeof(System.String));
            dtbl.Columns.Add("Holiday2_Name1", typeof(System.String));
            dtbl.Columns.Add("Holiday2_Name2", typeof(System.String));
            dtbl.Columns.Add("Holiday2_Name3", typeof(System.String));
            dtbl.Columns.Add("Holiday3_Name1", typeof(System.String));
            dtbl.Columns.Add("Holiday3_Name2", typeof(System.String));
            dtbl.Columns.Add("Holiday3_Name3", typeof(System.String));
            dtbl.Columns.Add("Holiday4_Name1", typeof(System.String));
            dtbl.Columns.Add("Holiday4_Name2", typeof(System.String));
            dtbl.Columns.Add("Holiday4_Name3", typeof(System.String));
            dtbl.Columns.Add("Holiday5_Name1", typeof(System.String));
            dtbl.Columns.Add("Holiday5_Name2", typeof(System.String));
            dtbl.Columns.Add("Holiday5_Name3", typeof(System.String));
            dtbl.Columns.Add("Holiday6_Name1", typeof(System.String));
            dtbl.Columns.Add("Holiday6_Name2", typeof(System.String));
            dtbl.Columns.Add("Holiday6_Name3", typeof(System.String));
            dtbl.Columns.Add("Holiday7_Name1", typeof(System.String));
            dtbl.Columns.Add("Holiday7_Name2", typeof(System.String));
            dtbl.Columns.Add("Holiday7_Name3", typeof(System.String));
            dtbl.Columns.Add("Holiday1_Id1", typeof(System.String));
            dtbl.Columns.Add("Holiday1_Id2", typeof(System.String));
            dtbl.Columns.Add("Holiday1_Id3", typeof(System.String));
            dtbl.Columns.Add("Holiday2_Id1", typeof(System.String));
            dtbl.Columns.Add("Holiday2_Id2", typeof(System.String));
            dtbl.Columns.Add("Holiday2_Id3", typeof(System.String));
            dtbl.Columns.Add("Holiday3_Id1", typeof(System.String));
            dtbl.Columns.Add("Holiday3_Id2", typeof(System.String));
            dtbl.Columns.Add("Holiday3_Id3", typeof(System.String));
            dtbl.Columns.Add("Holiday4_Id1", typeof(System.String));
            dtbl.Columns.Add("Holiday4_Id2", typeof(System.String));
            dtbl.Columns.Add("Holiday4_Id3", typeof(System.String));
            dtbl.Columns.Add("Holiday5_Id1", typeof(System.String));
            dtbl.Columns.Add("Holiday5_Id2", typeof(System.String));
            dtbl.Columns.Add("Holiday5_Id3", typeof(System.String));
            dtbl.Columns.Add("Holiday6_Id1", typeof(System.String));
            dtbl.Columns.Add("Holiday6_Id2", typeof(System.String));
            dtbl.Columns.Add("Holiday6_Id3", typeof(System.String));
            dtbl.Columns.Add("Holiday7_Id1", typeof(System.String));
            dtbl.Columns.Add("Holiday7_Id2", typeof(System.String));
            dtbl.Columns.Add("Holiday7_Id3", typeof(System.String));

            DataRow eachRow = default(DataRow);
            DateTime dtmFirstDayOfMonth;
            DateTime dtmLastDayOfMonth;

            dtmFirstDayOfMonth = DateTime.MinValue;
            dtmLastDayOfMonth = DateTime.MinValue;

            try
            {
               int iTotalDays = (int)arrParameter[0];
               List<HolidayCalendar> lstHolidayCalendar = (List<HolidayCalendar>)arrParameter[1];
               dtmFirstDayOfMonth = (DateTime)arrParameter[2];
               int iCountDayOfWeek = (int)arrParameter[3];

               // This row receives any leading blank cells and the first days of the month. When
               // the offset is 0, the loop below replaces it before anything is stored in it.
               eachRow = dtbl.NewRow();

               // Cells before day 1 are blanked and marked "DISABLED" in their first name slot.
               // Example: an offset of 3 fills Day1..Day3 this way, and day 1 then goes into Day4.
               if (iCountDayOfWeek != 0)
               {
                  for (int b = 1; b <= iCountDayOfWeek; b++)
                  {
                     eachRow["Day" + b.ToString()] = "";
                     eachRow["Year"] = currentYear;
                     eachRow["Month"] = currentMonth;
                     eachRow["Holiday" + b.ToString() + "_Name1"] = "DISABLED";
                  }
               }

               for (int i = 1; i <= iTotalDays; i++)
               {
                  // A new row starts only when the column counter has wrapped to 0. Otherwise the
                  // partly filled current row keeps being used.
                  if(iCountDayOfWeek == 0)
                     eachRow = dtbl.NewRow();

                  // dtmDay is a field, not a local, and it is overwritten for each day of the
                  // month.
                  dtmDay = dtmFirstDayOfMonth.AddDays(i - 1);

                  // The counter runs from 0 to 6 and maps to Day1..Day7 by adding 1.
                  eachRow["Day" + (iCountDayOfWeek + 1).ToString()] = i.ToString();
                  eachRow["Year"] = currentYear;
                  eachRow["Month"] = currentMonth;

                  if (lstHolidayCalendar.Count > 0)
                  {
                     int iCount = 1;

                     foreach (HolidayCalendar objHolidayCalendar in lstHolidayCalendar)
                     {
                        // The range test includes both ends. Only the first three matching
                        // holidays, in list order, are stored, so a fourth overlapping holiday on
                        // the same date is dropped.
                        if (dtmDay >= objHolidayCalendar.StartDate && dtmDay <= objHolidayCalendar.EndDate)
                        {
                           eachRow["Holiday" + (iCountDayOfWeek + 1).ToString() + "_Id" + iCount.ToString()] = objHolidayCalendar.id.ToString();
                           eachRow["Holiday" + (iCountDayOfWeek + 1).ToString() + "_Name" + iCount.ToString()] = clsFuncs.ReorderString(objHolidayCalendar.holidayname, (int)(scale / 7));

                           iCount = iCount + 1;

                           if (iCount > 3)
                              break;
                        }
                     }
                  }

                  // Once Day7 is filled (counter 6), the row is added and the counter resets, so
                  // the next day opens a new row.
                  if (iCountDayOfWeek == 6)
                  {
                     dtbl.Rows.Add(eachRow);
                     iCountDayOfWeek = 0;
                  }
                  else
                  {
                     iCountDayOfWeek = iCountDayOfWeek + 1;
                  }
               }

               // The trailing cells after the last day are blanked, from Day7 down to counter+1.
               // Example: if the last day lands in Day2, the counter ends at 2 and Day3..Day7 are
               // marked "DISABLED".
               if (iCountDayOfWeek != 0)
               {
                  for (int b = 7; b > iCountDayOfWeek; b--)
                  {
                     eachRow["Day" + b.ToString()] = "";
                     eachRow["Year"] = currentYear;
                     eachRow["Month"] = currentMonth;
                     eachRow["Holiday" + b.ToString() + "_Name1"] = "DISABLED";
                  }
               }

               // Only a partial last week is added here. A month that ends on Day7 was already
               // added inside the loop.
               if (iCountDayOfWeek != 0)
                  dtbl.Rows.Add(eachRow);

               // Binding a new table replaces whatever the calendar showed before.
               gridCalendar.ItemsSource = dtbl;
            }
            catch { }
         }
      }

      #endregion

      #region " Public Method "

      /// <summary>
      /// Toggles between viewing and editing. DoEditProcess always receives the state being
      /// entered, so isEditMode ends up equal to the value it was given.
      /// </summary>
      public void EnabledController()
      {
         if (isEditMode)
         {
            DoEditProcess(false);
            isEditMode = false;
            SystemSettings.IsEditState = false;
         }
         else
         {
            DoEditProcess(true);
            isEditMode = true;
            SystemSettings.IsEditState = true;
         }
      }

      /// <summary>
      /// status true means entering edit mode. The view radio buttons are disabled while editing,
      /// so the view cannot change in the middle of an edit.
      /// </summary>
      private void DoEditProcess(bool status)
      {
         rdbCalendarView.IsEnabled = !status;
         rdbListView.IsEnabled = !status;

         if (status)
         {
            btnEdit.Visibility = Visibility.Hidden;
            btnApply.Visibility = Visibility.Visible;
            btnCancel.Visibility = Visibility.Visible;

            // In list view, every data column is hidden and then shown again, and the Select1
            // column becomes visible as well.
            if (rdbListView.IsChecked == true)
            {
               grcNo.Visible = false;
               grcDesc.Visible = false;
               grcStartMonth.Visible = false;
               grcStartDay.Visible = false;
               grcEndMonth.Visible = false;
               grcEndDay.Visible = false;
               grcEdit.Visible = false;

               Select1.Visible = true;
               grcEdit.Visible = true;
               grcEndDay.Visible = true;
               grcEndMonth.Visible = true;
               grcStartDay.Visible = true;
               grcStartMonth.Visible = true;
               grcDesc.Visible = true;
               grcNo.Visible = true;

               btnAdd.Visibility = Visibility.Visible;
               btnDelete.Visibility = Visibility.Visible;
               btnImport.Visibility = Visibility.Visible;
               btnImportFromFile.Visibility = Visibility.Visible;

               // The add button and both import buttons follow the AddHoliday privilege. btnDelete
               // is made visible, but its enabled state is not changed here.
               btnAdd.IsEnabled = UserPrivilege.Attendance.AddHoliday;
               btnImport.IsEnabled = UserPrivilege.Attendance.AddHoliday;
               btnImportFromFile.IsEnabled = UserPrivilege.Attendance.AddHoliday;

               // The description and date columns can be edited only when the user holds the
               // EditHoliday privilege.
               grcDesc.AllowEditing = UserPrivilege.Attendance.EditHoliday ? DefaultBoolean.True : DefaultBoolean.False;
               grcStartMonth.AllowEditing = UserPrivilege.Attendance.EditHoliday ? DefaultBoolean.True : DefaultBoolean.False;
               grcStartDay.AllowEditing = UserPrivilege.Attendance.EditHoliday ? DefaultBoolean.True : DefaultBoolean.False;
               grcEndMonth.AllowEditing = UserPrivilege.Attendance.EditHoliday ? DefaultBoolean.True : DefaultBoolean.False;
               grcEndDay.AllowEditing = UserPrivilege.Attendance.EditHoliday ? DefaultBoolean.True : DefaultBoolean.False;
            }
            else
            {
               // status is true in this branch, so in calendar view the year selector is disabled
               // during editing.
               cboYear.IsEnabled = !status;
            }
         }
         else
         {
            // Leaving edit mode hides and disables the list actions and makes every editable
            // column read-only again.
            btnEdit.Visibility = Visibility.Visible;
            btnApply.Visibility = Visibility.Hidden;
            btnCancel.Visibility = Visibility.Hidden;

            if (rdbListView.IsChecked == true)
            {
               Select1.Visible = false;

               btnAdd.Visibility = Visibility.Hidden;
               btnDelete.Visibility = Visibility.Hidden;
               btnImport.Visibility = Visibility.Hidden;
               btnImportFromFile.Visibility = Visibility.Hidden;

               btnAdd.IsEnabled = false;
               btnDelete.IsEnabled = false;
               btnImport.IsEnabled = false;
               btnImportFromFile.IsEnabled = false;

               grcDesc.AllowEditing = DefaultBoolean.False;
               grcStartMonth.AllowEditing = DefaultBoolean.False;
               grcStartDay.AllowEditing = DefaultBoolean.False;
               grcEndMonth.AllowEditing = DefaultBoolean.False;
               grcEndDay.AllowEditing = DefaultBoolean.False;
            }
            else
            {
               cboYear.IsEnabled = !status;
            }

            // Both arrows are re-enabled first, then one is capped. If today falls in year Y,
            // navigation stops at January of Y-1 and December of Y+2. The else-if allows only one
            // arrow to be disabled at a time.
            imgPreviousMonth.IsEnabled = true;
            imgNextMonth.IsEnabled = true;

            if (currentMonth == 12 && currentYear == DateTime.Now.AddYears(2).Year)
            {
               imgNextMonth.IsEnabled = false;
            }
            else if (currentMonth == 1 && currentYear == DateTime.Now.AddYears(-1).Year)
            {
               imgPreviousMonth.IsEnabled = false;
            }
         }
      }

      /// <summary>
      /// Commits the list-view edits. Every validation failure returns before anything is saved,
      /// and edit mode stays on.
      /// </summary>
      public void ApplyChanged()
      {
         string strDescription = string.Empty;
         DateTime dtStartDate = DateTime.MinValue;
         DateTime dtEndDate = DateTime.MinValue;
         int startMonth = 0;
         int startDay = 0;
         int endMonth = 0;
         int endDay = 0;
         int iYear = 0;
         int iCount;

         try
         {
            // All rows share the year chosen in cboYear, so each row's month and day are turned
            // into dates within that year.
            iYear = clsCommon.ToInt(cboYear.EditValue);

            // Only visible rows are checked, and group rows are skipped by handle. Rows hidden by
            // a filter are not validated here.
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
               int rh = gridControl1.GetRowHandleByVisibleIndex(i);

               if (!gridControl1.IsGroupRowHandle(rh))
               {
                  // The description is read as display text, while the month and day values are
                  // read as raw cell values converted with clsCommon.ToInt.
                  strDescription = gridControl1.GetCellDisplayText(rh, "Description").ToString();
                  startMonth = clsCommon.ToInt(gridControl1.GetCellValue(rh, "StartMonth"));
                  startDay = clsCommon.ToInt(gridControl1.GetCellValue(rh, "StartDay"));
                  endMonth = clsCommon.ToInt(gridControl1.GetCellValue(rh, "EndMonth"));
                  endDay = clsCommon.ToInt(gridControl1.GetCellValue(rh, "EndDay"));

                  dtStartDate = clsFuncs.Convert_ToActualDateTime(iYear, startMonth, startDay);
                  dtEndDate = clsFuncs.Convert_ToActualDateTime(iYear, endMonth, endDay);

                  // The first invalid row stops the whole apply with a message. Later rows are not
                  // checked.
                  if (strDescription == string.Empty)
                  {
                     MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The description field cannot be empty.") + Environment.NewLine + Environment.NewLine + clsFuncs.PopulateMultilangual("Please fill it and try agian."), SystemSettings.SoftwareName,
                                                   MessageBoxButton.OK, MessageBoxImage.Asterisk);

                     return;
                  }

                  // IsValidDate decides whether the range is acceptable. The message names the
                  // offending row by its description.
                  if (!IsValidDate(dtStartDate, dtEndDate))
                  {
                     MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The end date must be greater than the start date.") + ": " + strDescription, SystemSettings.SoftwareName,
                                                   MessageBoxButton.OK, MessageBoxImage.Asterisk);

                     return;
                  }
               }
            }

            // The count from CountTotalHolidayInList(false) is checked against a limit that
            // depends on the software type: 50 for IngressusProV2 and 24 otherwise. Exceeding the
            // limit aborts before any data changes.
            iCount = CountTotalHolidayInList(false);

            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.IngressusProV2)
            {
               if (iCount > 50)
               {
                  MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.SoftwareName, "{0}ers available on Basic License.").Replace("{0}", "50"), SystemSettings.SoftwareName,
                                                MessageBoxButton.OK, MessageBoxImage.Asterisk);

                  return;
               }
            }
            else
            {
               if (iCount > 24)
               {
                  MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.SoftwareName, "24 users available on Basic License."), SystemSettings.SoftwareName,
                                                MessageBoxButton.OK, MessageBoxImage.Asterisk);

                  return;
               }
            }

            // These buttons are hidden only after every check has passed.
            btnAdd.Visibility = Visibility.Hidden;
            btnDelete.Visibility = Visibility.Hidden;
            btnImport.Visibility = Visibility.Hidden;
            btnImportFromFile.Visibility = Visibility.Hidden;

            // Saving happens in three steps: existing holidays are removed first, then the grid's
            // holidays are inserted, and only then are schedules updated from them.
            RemoveHolidayFromHolidayGroup();
            InsertHolidayIntoHolidayGroup();
            UpdateScheduleFromHoliday();

            // This repeats the EnabledController toggle. Since apply happens while editing, this
            // normally leaves edit mode and restores read-only columns.
            if (isEditMode)
            {
               DoEditProcess(false);
               isEditMode = false;
               SystemSettings.IsEditState = false;
            }
            else
            {
               DoEditProcess(true);
               isEditMode = true;
               SystemSettings.IsEditState = true;
            }

            // currentYear takes the saved year before ShowPanel(true), so the refreshed panel
            // shows that year.
            currentYear = iYear;

            ShowPanel(true);

            // The alert control is shown only when the software type is not IngressusProV2.
            if (IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.IngressusProV2) 
               MainWindow.ShowAlertControl();
         }
         catch (Exception ex)
         {
            // Exceptions are only logged, under the file name given. This method does not roll
            // back a save step that has already run.
            clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ApplyChanged", "pnlHolidayList.xaml.cs", ex.ToString());
         }
      }

      #endregion
   }
}

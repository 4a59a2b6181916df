/*
 * Handles the holiday list panel's events. Delete rebuilds the grid from the unticked rows and
 * sends the ticked rows either to deleteHoliday or out of lssHoliday. Import opens
 * winImportHoliday and appends its ticked holidays whose names are new. A year change updates the
 * month arrows and reloads the data. A click while a key is held toggles Flag ticks. The handlers
 * share pnlHolidayList fields such as keptHolidays, lssHoliday, lastKey, currentMonth and
 * currentYear.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using System.Windows.Input;
using AppLib;
using AppLib.model;
using DevExpress.Xpf.Grid;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    public partial class pnlHolidayList : UserControl
    {
        #region Page Load, ComboBox Selection Changed
        /// <summary>
        /// Splits the visible rows by their Flag tick. Unticked rows are copied into a new
        /// keptHolidays table, which becomes the grid's source. Ticked rows that show a start month
        /// are queued in deleteHoliday by index. Ticked rows without one are dropped from
        /// lssHoliday.
        /// </summary>
        private void btnDelete_Click(object a, RoutedEventArgs b)
        {
            // Returns with nothing changed when MainWindow.IsServerConfigurationChange reports
            // true; the same guard opens btnImport_Click.
            if (MainWindow.IsServerConfigurationChange())
                return;

            // A fresh table is built each time, with the import table's columns plus Year;
            // DayStart is text, while the other date parts are integers.
            keptHolidays = new DataTable();
            keptHolidays.Columns.Add("Index", typeof(int));
            keptHolidays.Columns.Add("Calendar", typeof(int));
            keptHolidays.Columns.Add("MonthStart", typeof(int));
            keptHolidays.Columns.Add("DayStart", typeof(string));
            keptHolidays.Columns.Add("MonthEnd", typeof(int));
            keptHolidays.Columns.Add("DayEnd", typeof(int));
            keptHolidays.Columns.Add("Colors", typeof(int));
            keptHolidays.Columns.Add("Country", typeof(int));
            keptHolidays.Columns.Add("Name", typeof(string));
            keptHolidays.Columns.Add("Flag", typeof(bool));
            keptHolidays.Columns.Add("Year", typeof(int));
            try
            {
                //Check selected flag
                DataRow row;
                int year = clsCommon.ToInt(cboYear.EditValue);
                // Walks the visible positions and converts each to a row handle, since handles and
                // positions differ once the grid is sorted or grouped.
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    //variable for pointing row index
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    //Ensure that the row is not a group row           
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool flag = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "Flag"));
                        if (!flag)
                        {
                            row = keptHolidays.NewRow();
                            // Index, Calendar, MonthStart and DayStart come from display text and
                            // the rest from cell values. The Index text is the row handle plus one
                            // (see gridControl1_CustomColumnDisplayText), so a kept row takes that
                            // number rather than the stored one.
                            row["Index"] = gridControl1.GetCellDisplayText(rowHandle, "Index");
                            row["Calendar"] = gridControl1.GetCellDisplayText(rowHandle, "Calendar");
                            row["MonthStart"] = gridControl1.GetCellDisplayText(rowHandle, "MonthStart");
                            row["DayStart"] = gridControl1.GetCellDisplayText(rowHandle, "DayStart").ToString();
                            row["MonthEnd"] = gridControl1.GetCellValue(rowHandle, "MonthEnd");
                            row["DayEnd"] = gridControl1.GetCellValue(rowHandle, "DayEnd");
                            row["Colors"] = gridControl1.GetCellValue(rowHandle, "Colors");
                            row["Country"] = gridControl1.GetCellValue(rowHandle, "Country");
                            row["Name"] = gridControl1.GetCellValue(rowHandle, "Name");
                            row["Flag"] = false;
                            // Every kept row is stamped with the year selected in cboYear.
                            row["Year"] = year;

                            //add row
                            keptHolidays.Rows.Add(row);
                        }
                        else
                        {
                            // A ticked row whose start month display text is neither empty nor
                            // null goes into deleteHoliday under its displayed Index, which is the
                            // row handle plus one; deleteHoliday must already have an Index
                            // column.
                            if (gridControl1.GetCellDisplayText(rowHandle, "MonthStart") != "" && gridControl1.GetCellDisplayText(rowHandle, "MonthStart") != null)
                            {
                                row = deleteHoliday.NewRow();
                                row["Index"] = Convert.ToInt32(gridControl1.GetCellDisplayText(rowHandle, "Index"));
                                deleteHoliday.Rows.Add(row);
                            }
                            else
                            {
                                // Builds a new list of the holidays to keep, then replaces
                                // lssHoliday with it.
                                List<HolidaySchedule> removeData = new List<HolidaySchedule>();
                                for (int j = 0; j < lssHoliday.Count; j++)
                                {
                                    // Reads as: not (year, start month, start day and end month
                                    // all match) or end day differs. So an entry is dropped only
                                    // when all five match. With year Y, a row from 12/25 to 12/25
                                    // removes the entries with iYear Y, iMonthStart 12, iDayStart
                                    // 25, iMonthEnd 12 and iDayEnd 25.
                                    if (!(lssHoliday[j].iYear == year &&
                                         lssHoliday[j].iMonthStart == clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "MonthStart")) &&
                                         lssHoliday[j].iDayStart == clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "DayStart")) &&
                                         lssHoliday[j].iMonthEnd == clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "MonthEnd"))) ||
                                         !(lssHoliday[j].iDayEnd == clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "DayEnd"))))
                                    {
                                        removeData.Add(lssHoliday[j]);
                                    }
                                }

                                lssHoliday = removeData;
                            }
                        }
                    }
                }

                // When nothing is kept, the header tick is cleared.
                if (keptHolidays.Rows.Count == 0)
                    SetViewHeaderChecked(false);

                // The grid now shows only the unticked rows; SetThemeColor and UpdateButtonState
                // then run against this new source.
                gridControl1.ItemsSource = keptHolidays;
                SetThemeColor();
                UpdateButtonState();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WP_Holiday_Saveclicked", ex.Message, ex.ToString());
            }
        }

        /// <summary>
        /// Opens winImportHoliday on the grid's current table and year, with its Import button
        /// wired to ImportHoliday_Click, which runs while the dialog is open.
        /// </summary>
        private void btnImport_Click(object a, RoutedEventArgs b)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            // The wait cursor is reset after the dialog closes, and also after a logged failure,
            // since the catch does not rethrow.
            this.Cursor = Cursors.Wait;
            try
            {
                // as yields null when the grid's source is not a DataTable, and that null is
                // passed on to the window.
                DataTable DataSourceTable = gridControl1.ItemsSource as DataTable;
                int year = clsCommon.ToInt(cboYear.EditValue);
                _winImportHoliday = new winImportHoliday(DataSourceTable, year);
                // Removing the handler before adding it keeps exactly one ImportHoliday_Click
                // attached to the button.
                _winImportHoliday.btnImport.Click -= new RoutedEventHandler(ImportHoliday_Click);
                _winImportHoliday.btnImport.Click += new RoutedEventHandler(ImportHoliday_Click);
                // ShowDialog blocks until the window closes, which ImportHoliday_Click does after
                // a successful append.
                _winImportHoliday.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WP_Holiday_Importclicked", ex.Message, ex.ToString());
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Collects the ticked rows of the import window's grid into a table, then adds each one
        /// whose name is not already in the panel grid through SetDataRow.
        /// </summary>
        private void ImportHoliday_Click(object a, RoutedEventArgs b)
        {
            try
            {
                int countRow = 0;
                bool IsExist = false;
                bool rowFlag = false;
                string name = string.Empty;
                int month_start = 0;
                int day_start = 0;
                int month_end = 0;
                int day_end = 0;
                int color = 0;
                int country = 0;

                DataRow row;

                DataTable dtHolidayFromExcel = new DataTable();
                dtHolidayFromExcel = new DataTable();
                // This table has the same columns as keptHolidays, except Year.
                dtHolidayFromExcel.Columns.Add("Index", typeof(int));
                dtHolidayFromExcel.Columns.Add("Calendar", typeof(int));
                dtHolidayFromExcel.Columns.Add("MonthStart", typeof(int));
                dtHolidayFromExcel.Columns.Add("DayStart", typeof(string));
                dtHolidayFromExcel.Columns.Add("MonthEnd", typeof(int));
                dtHolidayFromExcel.Columns.Add("DayEnd", typeof(int));
                dtHolidayFromExcel.Columns.Add("Colors", typeof(int));
                dtHolidayFromExcel.Columns.Add("Country", typeof(int));
                dtHolidayFromExcel.Columns.Add("Name", typeof(string));
                dtHolidayFromExcel.Columns.Add("Flag", typeof(bool));

                countRow = gridControl1.VisibleRowCount;
                // When CheckTotalHolidayInImport fails, nothing is imported and the Content_5
                // message is shown, with one word swapped for the Hub software type.
                if (CheckTotalHolidayInImport())
                {
                    //append holiday list from progress
                    for (int i = 0; i < _winImportHoliday.grdHoliday.VisibleRowCount; i++)
                    {
                        //variable for pointing row index    
                        int rowHandle = _winImportHoliday.grdHoliday.GetRowHandleByVisibleIndex(i);       
                        //Ensure that the row is not a group row           
                        if (!_winImportHoliday.grdHoliday.IsGroupRowHandle(rowHandle))
                        {
                            bool data = clsCommon.ToBoolean(_winImportHoliday.grdHoliday.GetCellValue(rowHandle, "Flag"));
                            if (data)
                            {
                                IsExist = true;
                                row = dtHolidayFromExcel.NewRow();
                                // Imported rows are numbered 1, 2, 3 in the order they appear,
                                // whatever their source index.
                                row["Index"] = dtHolidayFromExcel.Rows.Count + 1;
                                row["Calendar"] = clsCommon.ToInt(_winImportHoliday.grdHoliday.GetCellValue(rowHandle, "Calendar"));
                                // MonthStart is always 0 for imported rows, so SetDataRow always
                                // gets 0 as the start month.
                                row["MonthStart"] = 0;
                                row["DayStart"] = _winImportHoliday.grdHoliday.GetCellValue(rowHandle, "DayStart").ToString();
                                row["MonthEnd"] = clsCommon.ToInt(_winImportHoliday.grdHoliday.GetCellValue(rowHandle, "MonthEnd"));
                                row["DayEnd"] = clsCommon.ToInt(_winImportHoliday.grdHoliday.GetCellValue(rowHandle, "DayEnd"));
                                row["Colors"] = clsCommon.ToInt(_winImportHoliday.grdHoliday.GetCellValue(rowHandle, "Colors"));
                                row["Country"] = clsCommon.ToInt(_winImportHoliday.grdHoliday.GetCellValue(rowHandle, "Country"));
                                row["Name"] = Convert.ToString(_winImportHoliday.grdHoliday.GetCellValue(rowHandle, "Name"));
                                row["Flag"] = clsCommon.ToBoolean(_winImportHoliday.grdHoliday.GetCellValue(rowHandle, "Flag"));
                                dtHolidayFromExcel.Rows.Add(row);
                            }
                        }
                    }

                    // IsExist is true only if at least one row was ticked; otherwise the
                    // ImportHolidayError message is shown and the import window stays open.
                    if (IsExist)
                    {
                        // The using block disposes the collected table once every row has been
                        // handled.
                        using (dtHolidayFromExcel)
                        {
                            //loop each holiday to append holiday list  
                            foreach (DataRow dr in dtHolidayFromExcel.Rows)
                            {
                                rowFlag = false;
                                name = dr["Name"].ToString();
                                month_start = clsCommon.ToInt(dr["MonthStart"]);
                                day_start = clsCommon.ToInt(dr["DayStart"]);
                                month_end = clsCommon.ToInt(dr["MonthEnd"]);
                                day_end = clsCommon.ToInt(dr["DayEnd"]);
                                color = clsCommon.ToInt(dr["Colors"]);
                                country = clsCommon.ToInt(dr["Country"]);

                                // Names are compared after ToUpper, so Holiday and HOLIDAY count
                                // as the same and that import row is skipped.
                                for (int index = 0; index < gridControl1.VisibleRowCount; index++)
                                {
                                    //check exist holiday name , if exist then ignore
                                    if (name.ToUpper() == gridControl1.GetCellValue(index, "Name").ToString().ToUpper())
                                    {
                                        rowFlag = true;
                                        break;
                                    }
                                }
                                if (!rowFlag)
                                    SetDataRow(name, month_start, day_start, month_end, day_end, color, country);
                            }
                        }

                        // The window closes only after a non-empty append; on the other paths it
                        // stays open for another try.
                        _winImportHoliday.Close();
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("ImportHolidayError"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else
                {
                    if (SystemSettings.SoftwareType == TypeOfSoftware.Hub)
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.SoftwareName, "Content_5").Replace("iEMSnap", "HUB"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    else
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.SoftwareName, "Content_5"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);

                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WP_Holiday_sqlupdatepersonnel", ex.Message, ex.ToString());
            }
        }
        #endregion

        #region Load & Paging
        private void cboYear_SelectedIndexChanged(object a, RoutedEventArgs b)
        {
            // The first call made while isYearLoaded is false only sets the flag and loads
            // nothing.
            if (!isYearLoaded)
            {
                isYearLoaded = true;
                return;
            }            
                                 
            // With skipYearUpdate set, the arrows and currentYear are left as they are, but the
            // data is still reloaded below.
            if(!skipYearUpdate)
            {
                imgPreviousMonth.IsEnabled = true;
                imgNextMonth.IsEnabled = true;

                // Both arrows are enabled first, and at most one is then disabled. If the current
                // year is Y, Next turns off at December of Y+2 and Previous at January of Y−1.
                if (currentMonth == 12 && clsCommon.ToInt(cboYear.EditValue) == DateTime.Now.AddYears(2).Year)
                    imgNextMonth.IsEnabled = false;
                else if (currentMonth == 1 && clsCommon.ToInt(cboYear.EditValue) == DateTime.Now.AddYears(-1).Year)
                    imgPreviousMonth.IsEnabled = false;

                currentYear = clsCommon.ToInt(cboYear.EditValue);
            }
                       
            Access_ShowData();
        }

        private void gridControl1_CustomColumnDisplayText(object a, CustomColumnDisplayTextEventArgs b)
        {
            // Shows the row handle plus one, whatever Index holds, so handle 0 shows 1; the delete
            // handler reads this text back as the index.
            if (b.Column.FieldName == "Index")
                b.DisplayText = (b.RowHandle + 1).ToString();
        }

        private void gridControl1_MouseUp(object a, MouseButtonEventArgs b)
        {
            // Outside edit mode, a click never changes ticks.
            if (!isEditMode)
                return;

            //check and uncheck function 
            try
            {
                // BeginDataUpdate is paired with EndDataUpdate in finally, so the grid is released
                // even when a step throws.
                gridControl1.BeginDataUpdate();

                // lastKey is non-empty only between a KeyDown and its KeyUp, so ticks change only
                // when a key is held during the click.
                if (lastKey != "")
                {
                    int rowHandle = gridControl1.View.FocusedRowHandle;
                    int count = 0;
                    bool flag = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("Flag"));
                    // Space or Return flips the focused row's Flag.
                    if (lastKey == "Space" || lastKey == "Return")
                    {
                        gridControl1.SetFocusedRowCellValue("Flag", !flag);
                    }
                    else if (lastKey == "LControl" || lastKey == "RControl")
                    {
                        // For LControl or RControl, every non-group row is unticked first and each
                        // selected row is then ticked, so exactly the selection ends up ticked.
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            //variable for pointing row index    
                            int rowHandleIndex = gridControl1.GetRowHandleByVisibleIndex(i);

                            //Ensure that the row is not a group row           
                            if (!gridControl1.IsGroupRowHandle(rowHandleIndex))
                            {
                                gridControl1.SetCellValue(rowHandleIndex, "Flag", false);
                            }
                        }

                        //Set Panel Flag
                        foreach (DataRowView row in gridControl1.SelectedItems)
                        {
                            row["Flag"] = true;
                            count += 1;
                        }
                    }

                    // SetViewFlag runs before SetThemeColor, once all Flag changes are made.
                    SetViewFlag();
                    SetThemeColor();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WP_Holiday_CheckandUncheck", ex.Message, ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }

        }

        private void gridControl1_KeyDown(object a, KeyEventArgs b)
        {
            // Stores the key's enum name as text, for gridControl1_MouseUp to compare.
            lastKey = b.Key.ToString();
        }

        private void gridControl1_KeyUp(object a, KeyEventArgs b)
        {
            // Clearing on any KeyUp ends the held-key state, even if another key is still down.
            lastKey = "";
        }
        #endregion
    }
}

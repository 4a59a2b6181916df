/*
 * Handles mouse and menu events for the roster grid of a WPF panel built on a DevExpress grid.
 * Double-clicking a row reads its handle as a month offset within the year in cboYear, then
 * restyles the 31 day-column headers: days past the month's end get a plain template, and days
 * that exist get a highlight template when they fall on a Sunday. Pressing and releasing the mouse
 * store the row handle under the pointer in the shared iSelectedHandle field. The release handler
 * and the three cell menu items act only while bSuspendInit is true, and they hand off to
 * SaveEditedRow or SaveSelectedRow2. Two more handlers show a 1-based row number column and apply
 * a custom sort to the two time display columns.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.lib;
using AppLib.Data;
using AppLib.IngressLib;
using DevExpress.Xpf.Grid;
using FarsiLibrary.FX.Utils;
using DevExpress.Xpf.Bars;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlRoster.xaml
    /// </summary>
    public partial class pnlRoster : UserControl
    {
        /// <summary>
        /// Row handle 0 stands for the first month of the selected year and handle 6 for the
        /// seventh. For each day from 1 to 31 the handler computes the date, decides whether that
        /// day exists in the month, and sets the header template of column grc1 to grc31. Every one
        /// of the 31 columns gets a template on each pass that finishes, so Sunday highlights left
        /// from the month shown before are always overwritten.
        /// </summary>
        private void gridControl1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            DateTime dtRow = DateTime.Now;
            DateTime dtCurYearStart = DateTime.Now;
            DateTime dtCurYearEnd = DateTime.Now;
            bool bIsKabise = false;
            // Set back to true at the start of each day and cleared only when that day lies past
            // the month's end. A cleared day skips the Sunday styling below.
            bool bFoundCell = false;

            try
            {
                // Kept in the iSelectedHandleMonth field rather than a local. DevExpress uses
                // negative handles for group rows and for points off any data row, and a negative
                // handle leaves every header unchanged.
                iSelectedHandleMonth= this.gridControl1.View.GetRowHandleByMouseEventArgs(e);
                if (iSelectedHandleMonth < 0)
                    return;

                int iCurYear = clsCommon.ToInt(this.cboYear.EditValue);
                // Fills the year's start and end dates and the bIsKabise flag through ref.
                // bIsKabise drives the day counts of the short months below.
                clsFuncs.Get_CurrentYearStartEnd(iCurYear, ref dtCurYearStart, ref dtCurYearEnd, ref bIsKabise);
                // Adds whole months of the active calendar to the year start. Each day's weekday is
                // then worked out from that base date, so the Sunday marks depend on this date
                // landing on the first day of the selected month.
                dtCurYearStart = clsFuncs.GetSystemCalendar().AddMonths(dtCurYearStart, iSelectedHandleMonth);

                // Always visits all 31 columns, whatever the month's length.
                for (int i = 1; i <= 31; i++)
                {
                    // Day 1 is the base date itself, and day 31 is 30 days later. For a short
                    // month that date rolls into the next month, which is why the last three days
                    // are checked below.
                    dtRow = dtCurYearStart.AddDays(i - 1);
                    bFoundCell = true;

                    // Only days 29 to 31 can lie past a month's end, so days 1 to 28 go straight
                    // to the Sunday check.
                    if (i == 29 || i == 30 || i == 31)
                    {
                        switch (CultureHelper.CalendarType)
                        {
                            case CalendarType.Persian:

                                // In Shamsi mode, month indexes 6 to 10 have no day
                                // 31. Only that column gets a plain header, and the Sunday styling
                                // for it is skipped.
                                if ((iSelectedHandleMonth == 6 || iSelectedHandleMonth == 7 || iSelectedHandleMonth == 8 || iSelectedHandleMonth == 9 || iSelectedHandleMonth == 10) && (i > 30))
                                {
                                    grc31.HeaderTemplate = FindResource("ftgT31") as DataTemplate;
                                    bFoundCell = false;
                                }
                                else if ((iSelectedHandleMonth == 11 && !bIsKabise) && (i > 29))
                                {
                                    // Persian index 11 in a year where bIsKabise is false: columns
                                    // 30 and 31 get plain headers, so the month shows 29 day
                                    // columns. Day 29 fails the i > 29 test and still gets the
                                    // Sunday check.
                                    grc30.HeaderTemplate = FindResource("ftgT30") as DataTemplate;
                                    grc31.HeaderTemplate = FindResource("ftgT31") as DataTemplate;
                                    bFoundCell = false;
                                }
                                else if (iSelectedHandleMonth == 11)
                                {
                                    // With bIsKabise true, index 11 keeps 30 day columns and only
                                    // column 31 goes plain.
                                    if (bIsKabise && (i > 30))
                                    {
                                        grc31.HeaderTemplate = FindResource("ftgT31") as DataTemplate;
                                        bFoundCell = false;
                                    }
                                    else if (!bIsKabise && (i > 29))
                                    {
                                        grc30.HeaderTemplate = FindResource("ftgT30") as DataTemplate;
                                        grc31.HeaderTemplate = FindResource("ftgT31") as DataTemplate;
                                        bFoundCell = false;
                                    }
                                }
                                break;

                            case CalendarType.Hijri:

                                // Hijri mode uses the same month limits as Persian mode, but with
                                // the "enT" plain templates. A non-leap index 11 is handled only
                                // in the nested branch below.
                                if ((iSelectedHandleMonth == 6 || iSelectedHandleMonth == 7 || iSelectedHandleMonth == 8 || iSelectedHandleMonth == 9 || iSelectedHandleMonth == 10) && (i > 30))
                                {
                                    grc31.HeaderTemplate = FindResource("enT31") as DataTemplate;
                                    bFoundCell = false;
                                }
                                else if (iSelectedHandleMonth == 11)
                                {
                                    if (bIsKabise && (i > 30))
                                    {
                                        grc31.HeaderTemplate = FindResource("enT31") as DataTemplate;
                                        bFoundCell = false;
                                    }
                                    else if (!bIsKabise && (i > 29))
                                    {
                                        grc30.HeaderTemplate = FindResource("enT30") as DataTemplate;
                                        grc31.HeaderTemplate = FindResource("enT31") as DataTemplate;
                                        bFoundCell = false;
                                    }
                                }
                                
                                break;

                            default:

                                // Any other calendar type: indexes 3, 5, 8 and 10 end after day
                                // 30. Every index except 1 that is not in this list keeps all 31
                                // columns.
                                if ((iSelectedHandleMonth == 3 || iSelectedHandleMonth == 5 || iSelectedHandleMonth == 8 || iSelectedHandleMonth == 10) && (i > 30))
                                {
                                    grc31.HeaderTemplate = FindResource("T31") as DataTemplate;
                                    bFoundCell = false;
                                }
                                else if (iSelectedHandleMonth == 1)
                                {
                                    // In a leap year index 1 keeps 29 day columns. Columns 30 and
                                    // 31 are set plain again on each of the last three passes, and
                                    // day 29 still reaches the Sunday check.
                                    if (bIsKabise)
                                    {
                                        grc30.HeaderTemplate = FindResource("T30") as DataTemplate;
                                        grc31.HeaderTemplate = FindResource("T31") as DataTemplate;
                                        bFoundCell = i > 29 ? false : true;
                                    }
                                    else if (i > 28)
                                    {
                                        // In a non-leap year index 1 ends at day 28, so columns 29
                                        // to 31 all get plain headers.
                                        grc29.HeaderTemplate = FindResource("T29") as DataTemplate;
                                        grc30.HeaderTemplate = FindResource("T30") as DataTemplate;
                                        grc31.HeaderTemplate = FindResource("T31") as DataTemplate;
                                        bFoundCell = false;
                                    }
                                }
                                break;
                        }
                    }

                    // DayOfWeek counts from Sunday as 0 whatever calendar is shown. For example,
                    // if day 1 is a Sunday, columns 1, 8, 15, 22 and 29 all get their Highlight
                    // templates, provided those days exist.
                    int iDay = Convert.ToInt32(dtRow.DayOfWeek);

                    if (bFoundCell)
                    {
                        // Maps the day number to its column. On a Sunday the column gets the
                        // fgT…Highlight template, and on any other day the plain ftgT… one.
                        switch (i)
                        {
                            case 1:
                                grc1.HeaderTemplate = iDay == 0 ? FindResource("fgT1Highlight") as DataTemplate : FindResource("ftgT1") as DataTemplate;
                                break;

                            case 2:
                                grc2.HeaderTemplate = iDay == 0 ? FindResource("fgT2Highlight") as DataTemplate : FindResource("ftgT2") as DataTemplate;
                                break;

                            case 3:
                                grc3.HeaderTemplate = iDay == 0 ? FindResource("fgT3Highlight") as DataTemplate : FindResource("ftgT3") as DataTemplate;
                                break;

                            case 4:
                                grc4.HeaderTemplate = iDay == 0 ? FindResource("fgT4Highlight") as DataTemplate : FindResource("ftgT4") as DataTemplate;
                                break;

                            case 5:
                                grc5.HeaderTemplate = iDay == 0 ? FindResource("fgT5Highlight") as DataTemplate : FindResource("ftgT5") as DataTemplate;
                                break;

                            case 6:
                                grc6.HeaderTemplate = iDay == 0 ? FindResource("fgT6Highlight") as DataTemplate : FindResource("ftgT6") as DataTemplate;
                                break;

                            case 7:
                                grc7.HeaderTemplate = iDay == 0 ? FindResource("fgT7Highlight") as DataTemplate : FindResource("ftgT7") as DataTemplate;
                                break;

                            case 8:
                                grc8.HeaderTemplate = iDay == 0 ? FindResource("fgT8Highlight") as DataTemplate : FindResource("ftgT8") as DataTemplate;
                                break;

                            case 9:
                                grc9.HeaderTemplate = iDay == 0 ? FindResource("fgT9Highlight") as DataTemplate : FindResource("ftgT9") as DataTemplate;
                                break;

                            case 10:
                                grc10.HeaderTemplate = iDay == 0 ? FindResource("fgT10Highlight") as DataTemplate : FindResource("ftgT10") as DataTemplate;
                                break;

                            case 11:
                                grc11.HeaderTemplate = iDay == 0 ? FindResource("fgT11Highlight") as DataTemplate : FindResource("ftgT11") as DataTemplate;
                                break;

                            case 12:
                                grc12.HeaderTemplate = iDay == 0 ? FindResource("fgT12Highlight") as DataTemplate : FindResource("ftgT12") as DataTemplate;
                                break;

                            case 13:
                                grc13.HeaderTemplate = iDay == 0 ? FindResource("fgT13Highlight") as DataTemplate : FindResource("ftgT13") as DataTemplate;
                                break;

                            case 14:
                                grc14.HeaderTemplate = iDay == 0 ? FindResource("fgT14Highlight") as DataTemplate : FindResource("ftgT14") as DataTemplate;
                                break;

                            case 15:
                                grc15.HeaderTemplate = iDay == 0 ? FindResource("fgT15Highlight") as DataTemplate : FindResource("ftgT15") as DataTemplate;
                                break;

                            case 16:
                                grc16.HeaderTemplate = iDay == 0 ? FindResource("fgT16Highlight") as DataTemplate : FindResource("ftgT16") as DataTemplate;
                                break;

                            case 17:
                                grc17.HeaderTemplate = iDay == 0 ? FindResource("fgT17Highlight") as DataTemplate : FindResource("ftgT17") as DataTemplate;
                                break;

                            case 18:
                                grc18.HeaderTemplate = iDay == 0 ? FindResource("fgT18Highlight") as DataTemplate : FindResource("ftgT18") as DataTemplate;
                                break;

                            case 19:
                                grc19.HeaderTemplate = iDay == 0 ? FindResource("fgT19Highlight") as DataTemplate : FindResource("ftgT19") as DataTemplate;
                                break;

                            case 20:
                                grc20.HeaderTemplate = iDay == 0 ? FindResource("fgT20Highlight") as DataTemplate : FindResource("ftgT20") as DataTemplate;
                                break;

                            case 21:
                                grc21.HeaderTemplate = iDay == 0 ? FindResource("fgT21Highlight") as DataTemplate : FindResource("ftgT21") as DataTemplate;
                                break;

                            case 22:
                                grc22.HeaderTemplate = iDay == 0 ? FindResource("fgT22Highlight") as DataTemplate : FindResource("ftgT22") as DataTemplate;
                                break;

                            case 23:
                                grc23.HeaderTemplate = iDay == 0 ? FindResource("fgT23Highlight") as DataTemplate : FindResource("ftgT23") as DataTemplate;
                                break;

                            case 24:
                                grc24.HeaderTemplate = iDay == 0 ? FindResource("fgT24Highlight") as DataTemplate : FindResource("ftgT24") as DataTemplate;
                                break;

                            case 25:
                                grc25.HeaderTemplate = iDay == 0 ? FindResource("fgT25Highlight") as DataTemplate : FindResource("ftgT25") as DataTemplate;
                                break;

                            case 26:
                                grc26.HeaderTemplate = iDay == 0 ? FindResource("fgT26Highlight") as DataTemplate : FindResource("ftgT26") as DataTemplate;
                                break;

                            case 27:
                                grc27.HeaderTemplate = iDay == 0 ? FindResource("fgT27Highlight") as DataTemplate : FindResource("ftgT27") as DataTemplate;
                                break;

                            case 28:
                                grc28.HeaderTemplate = iDay == 0 ? FindResource("fgT28Highlight") as DataTemplate : FindResource("ftgT28") as DataTemplate;
                                break;

                            case 29:
                                grc29.HeaderTemplate = iDay == 0 ? FindResource("fgT29Highlight") as DataTemplate : FindResource("ftgT29") as DataTemplate;
                                break;

                            case 30:
                                grc30.HeaderTemplate = iDay == 0 ? FindResource("fgT30Highlight") as DataTemplate : FindResource("ftgT30") as DataTemplate;
                                break;

                            case 31:
                                grc31.HeaderTemplate = iDay == 0 ? FindResource("fgT31Highlight") as DataTemplate : FindResource("ftgT31") as DataTemplate;
                                break;

                        }// switch
                    }// if
                }// for
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown. Columns handled before the failure keep
                // their new headers, and the remaining columns keep their old ones.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "gridControl1_MouseDoubleClick, Error=", ex.ToString());
            }

        }

        /// <summary>
        /// Release handler: it saves only after a real data row was clicked.
        /// </summary>
        private void gridControl1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Does nothing while bSuspendInit is false.
            if (!bSuspendInit) return;
            try
            {
                // Replaces the handle stored by the press handler, so iSelectedHandle is up to
                // date before SaveEditedRow runs.
                iSelectedHandle= this.gridControl1.View.GetRowHandleByMouseEventArgs(e);
                if (iSelectedHandle < 0)
                    return;

                // Reached only for a non-negative handle, so group rows and empty grid areas
                // trigger no save.
                SaveEditedRow();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "gridControl1MouseLeftButtonUp1, Error=", ex.ToString());
            }

        }

        /// <summary>
        /// Stores the handle on every press, even a negative one, with no bSuspendInit check and no
        /// exception handling.
        /// </summary>
        private void gridControl1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            {
                iSelectedHandle = this.gridControl1.View.GetRowHandleByMouseEventArgs(e);
            }
        }

        private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Computes the number from the row handle rather than from any stored value: handle 0
            // shows "1" and handle 4 shows "5".
            if (e.Column.FieldName == "colRowNumber")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void gridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "Time1Display" || e.Column.FieldName == "Time2Display")
            {
                // Setting Handled makes the grid use e.Result in place of its own comparison. Both
                // cell values are compared in their string form through clsSort.Compare, and all
                // other columns keep the default sort.
                e.Handled = true;
                e.Result = lib.clsSort.Compare(e.Value1.ToString(), e.Value2.ToString());
            }
        }

        /// <summary>
        /// Like the other two menu items, it reads which column the context menu opened on and
        /// passes it to SaveSelectedRow2 with its own string.
        /// </summary>
        private void menuSelectedRowGreen_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bSuspendInit) return;
            try
            {
                // The as-cast yields null when the menu was not opened on a cell. The next line
                // then throws NullReferenceException, which is logged, and nothing is saved.
                GridCellMenuInfo info = tableView1.GridMenu.MenuInfo as GridCellMenuInfo;
                GridColumn gcol = info.Column as GridColumn;

                this.SaveSelectedRow2(gcol, "Green");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "menuSelectedRowGreen_ItemClick, Error=", ex.ToString());
            }
        }

        private void menuSelectedRowWhite_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bSuspendInit) return;
            try
            {
                GridCellMenuInfo info = tableView1.GridMenu.MenuInfo as GridCellMenuInfo;
                GridColumn gcol = info.Column as GridColumn;

                // Identical to the Green item except for the string passed.
                this.SaveSelectedRow2(gcol, "White");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "menuSelectedRowWhite_ItemClick, Error=", ex.ToString());
            }
        }

        private void menuClearSelectedRow_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bSuspendInit) return;
            try
            {
                GridCellMenuInfo info = tableView1.GridMenu.MenuInfo as GridCellMenuInfo;
                GridColumn gcol = info.Column as GridColumn;

                // Passes an empty string in place of a colour name.
                this.SaveSelectedRow2(gcol, "");
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.Name, "menuClearSelectedRow_ItemClick, Error=", ex.ToString());
            }
        }
    }// class
}// namespace

/*
 * Lets the user pick holidays from a recent year and shows them in a checkbox grid for import. The
 * caller passes the holidays already in its panel and the current year; the year combo offers the
 * three years before it. GetData fetches the chosen year's holidays and pre-ticks those whose name
 * is already in the caller's table. Header checkbox clicks, key-plus-click row toggles and view
 * changes all write the grid's "Select" column, then SetViewFlag recounts the ticks to redraw the
 * header checkbox. Which key is held is shared state: KeyDown stores it and KeyUp clears it, and
 * mouse clicks read it in between.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Input;
using AppLib.Data;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.model;
using DevExpress.Xpf.Editors;

#endregion

namespace Ingress.Attendance
{
    /// <summary>
    ///     Interaction logic for winImportHoliday.xaml
    /// </summary>
    public partial class winImportHoliday
    {
        /// <summary>
        /// Name of the key held down over the grid, set on KeyDown and emptied on KeyUp;
        /// grdHoliday_MouseDown acts only while it is non-empty.
        /// </summary>
        private string _funcKeyHoliday;
        /// <summary>
        /// Year entries for cboYear; iValue is the bound value and sValue the displayed text.
        /// </summary>
        private List<CalendarHoliday> _years;
        /// <summary>
        /// The caller's holiday table, compared by its "HolidayID" column to decide which fetched
        /// rows start ticked.
        /// </summary>
        private DataTable dtResult;

        /// <summary>
        /// The year the caller treats as current; the combo offers only the three years before it.
        /// </summary>
        private int YY;

        /// <summary>
        /// The defaults set here are replaced by the arguments before FormLoad runs, so LoadYears
        /// sees the caller's year.
        /// </summary>
        public winImportHoliday(DataTable dtPnlHoliday, int currentYear)
        {
            _funcKeyHoliday = string.Empty;
            dtResult = new DataTable();
            YY = 0;
            InitializeComponent();
            UiHelper.Translate(this);
            DataContext = MainWindow.objMainWindow;
            // The caller's table itself is held, not a copy.
            dtResult = dtPnlHoliday;
            YY = currentYear;
            FormLoad();
        }

        /// <summary>
        /// Labels are translated before the years load; an exception in either step is swallowed
        /// and the window still opens.
        /// </summary>
        private void FormLoad()
        {
            try
            {
                InitialLanguage();
                LoadYears();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// With YY = 2024 the list is 2021, 2022, 2023, in that order.
        /// </summary>
        private void LoadYears()
        {
            try
            {
                _years = new List<CalendarHoliday>();
                _years.Add(new CalendarHoliday { iValue = YY - 3, sValue = (YY - 3).ToString() });
                _years.Add(new CalendarHoliday { iValue = YY - 2, sValue = (YY - 2).ToString() });
                _years.Add(new CalendarHoliday { iValue = YY - 1, sValue = (YY - 1).ToString() });

                cboYear.ItemsSource = _years;
                cboYear.DisplayMember = "sValue";
                cboYear.ValueMember = "iValue";
                // Index 2 is the last entry, so the combo defaults to the year just before YY.
                if (cboYear.SelectedItem == null) cboYear.SelectedIndex = 2;
            }
            catch (Exception)
            {
            }
        }

        #region "Functions"

        /// <summary>
        /// Each key is looked up through clsFuncs.PopulateMultilangual and applied to the window
        /// title, the grid column headers and both buttons.
        /// </summary>
        private void InitialLanguage()
        {
            Title = clsFuncs.PopulateMultilangual("WINIMPORTHOLIDAY");

            grcNo.Header = clsFuncs.PopulateMultilangual("GF_DATALIST_NO");
            grcDesc.Header = clsFuncs.PopulateMultilangual("WINMASTERHOLIDAY_DESCRIPTIONHOLIDAY");
            grcStartMonth.Header = clsFuncs.PopulateMultilangual("WINMASTERHOLIDAY_STARTMONTH");
            grcStartDay.Header = clsFuncs.PopulateMultilangual("WINMASTERHOLIDAY_STARTDAY");
            grcEndMonth.Header = clsFuncs.PopulateMultilangual("WINMASTERHOLIDAY_ENDMONTH");
            grcEndDay.Header = clsFuncs.PopulateMultilangual("WINMASTERHOLIDAY_ENDDAY");

            btnImport.Content = clsFuncs.PopulateMultilangual("GF_BTN_IMPORT_GENERAL");
            btnCancel.Content = clsFuncs.PopulateMultilangual("GF_BTN_CANCEL_GENERAL");
        }

        /// <summary>
        /// Rebuilds the grid source for the year in cboYear.EditValue and ticks rows already
        /// present in dtResult; failures are written to the error log and the grid keeps its
        /// previous source.
        /// </summary>
        private void GetData()
        {
            try
            {
                var vFlag = 0;
                DataRow row;
                var dtHoliday = new DataTable();
                dtHoliday.Columns.Add("No", typeof(int));
                dtHoliday.Columns.Add("FlagHoliday", typeof(int));
                dtHoliday.Columns.Add("IdHoliday", typeof(int));
                dtHoliday.Columns.Add("HolidayID", typeof(string));
                dtHoliday.Columns.Add("StartMonth", typeof(string));
                dtHoliday.Columns.Add("StartDay", typeof(string));
                dtHoliday.Columns.Add("EndMonth", typeof(string));
                dtHoliday.Columns.Add("EndDay", typeof(string));
                dtHoliday.Columns.Add("Select", typeof(bool));

                // The fetched table is only read here; its fields are copied into dtHoliday, which
                // becomes the grid source.
                using (var dtPnlCalendarHoliday =
                    Function.Attendance_GetHoliday(cboYear.EditValue.ToString()))
                {
                    foreach (DataRow dr in dtPnlCalendarHoliday.Rows)
                    {
                        row = dtHoliday.NewRow();
                        // Gives a 1-based running number, because the row is counted before it is
                        // added.
                        row["No"] = dtHoliday.Rows.Count + 1;
                        row["FlagHoliday"] = clsCommon.ToInt(dr["FlagHoliday"]);
                        row["IdHoliday"] = clsCommon.ToInt(dr["IdHoliday"]);
                        row["HolidayID"] = dr["CalendarHolidayName"].ToString();
                        // Month and day values are padded to two digits, so a month of 3 shows as
                        // "03".
                        row["StartMonth"] = clsCommon.ToInt(dr["StartMonth"]).ToString("00");
                        row["StartDay"] = clsCommon.ToInt(dr["StartDay"]).ToString("00");
                        row["EndMonth"] = clsCommon.ToInt(dr["EndMonth"]).ToString("00");
                        row["EndDay"] = clsCommon.ToInt(dr["EndDay"]).ToString("00");
                        row["Select"] = false;
                        dtHoliday.Rows.Add(row);
                    }
                }

                // An empty year shows a message and clears the grid rather than showing an empty
                // table.
                if (dtHoliday.Rows.Count == 0)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("GF_NO_RECORD_FOR_IMPORT"),
                        SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    grdHoliday.ItemsSource = null;
                    grdHoliday.RefreshData();
                }
                else
                {
                    using (var dtHoliday1 = dtHoliday)
                    {
                        // The name match ignores case, and the break stops the search after the
                        // first match, so each fetched row adds at most one to vFlag.
                        foreach (DataRow dr in dtHoliday1.Rows)
                            for (var i = 0; i < dtResult.Rows.Count; i++)
                                if (dtResult.Rows[i]["HolidayID"].ToString().ToUpper() ==
                                    dr["HolidayID"].ToString().ToUpper())
                                {
                                    dr["Select"] = true;
                                    vFlag++;
                                    break;
                                }

                        // The header box starts checked only when every fetched row matched; for 5
                        // rows with 4 matches it starts unchecked.
                        if (vFlag < dtHoliday.Rows.Count) SetViewHeaderChecked(false);
                        else SetViewHeaderChecked(true);

                        grdHoliday.ItemsSource = dtHoliday1;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ImportHoliday.xaml.cs => GetData",
                    "Debug", ex.ToString());
            }
        }

        /// <summary>
        ///     To specify the initial position of the window.
        /// </summary>
        private void SetLocation()
        {
            // Centres the window using the full primary screen width but the work-area height; an
            // 800-wide window on a 1920-wide screen gets Left = 960 - 400 = 560.
            try
            {
                var fullWidth = SystemParameters.PrimaryScreenWidth;
                var fullHeight = SystemParameters.WorkArea.Height;
                var width = Width;
                var height = Height;
                var left = fullWidth / 2 - width / 2;
                var top = fullHeight / 2 - height / 2;

                Left = left;
                Top = top;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ImportFacility.xaml.cs => SetLocation", @"Debug",
                    ex.ToString());
            }
        }

        #endregion

        #region "Eventcontrol"

        #region grdLocation

        /// <summary>
        /// Counts visible data rows whose "Select" is true, skipping group rows, and commits each
        /// ticked row with FlagHoliday set.
        /// </summary>
        protected void SetViewFlag()
        {
            var vCountFlagLCA = 0;

            try
            {
                for (var vRowHandle = 0; vRowHandle <= grdHoliday.VisibleRowCount - 1; vRowHandle++)
                {
                    var rhi = grdHoliday.GetRowHandleByVisibleIndex(vRowHandle);
                    if (grdHoliday.IsGroupRowHandle(rhi)) continue;
                    var chkStatus = clsCommon.ToBoolean(grdHoliday.GetCellValue(rhi, "Select"));
                    if (chkStatus)
                    {
                        vCountFlagLCA++;
                        grdHoliday.SetCellValue(rhi, "FlagHoliday", true);
                        grdHoliday.View.CommitEditing();
                    }
                }

                // The header box is checked only when the tick count equals VisibleRowCount and is
                // not zero, so an empty grid shows it unchecked.
                if (vCountFlagLCA == grdHoliday.VisibleRowCount && vCountFlagLCA != 0) SetViewHeaderChecked(true);
                else SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ImportHoliday.xaml.cs => SetViewRecordStatus",
                    "Debug", ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the header template of the first grid column with a checkbox in the given
        /// state, wired to HeaderCheckChanged.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                grdHoliday.Columns[0].HeaderTemplate = UiHelper.CreateCheckBoxHeaderTemplate(status,
                    HeaderCheckChanged);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ImportHoliday.xaml.cs => SetViewHeaderChecked",
                    @"Debug", ex.ToString());
            }
        }

        /// <summary>
        /// Reverses the selection based on the header box's IsChecked value when clicked: true
        /// clears every row and the grid selection, otherwise every row is ticked and selected.
        /// </summary>
        private void HeaderCheckChanged(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var ced = sender as CheckEdit;
                if (ced.IsChecked == true)
                {
                    setSelectAllGridViewNotCheck(false);
                    grdHoliday.UnselectAll();
                }
                else
                {
                    setSelectAllGridViewNotCheck(true);
                    grdHoliday.SelectAll();
                }

                grdHoliday.View.CommitEditing();
                grdHoliday.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,
                    "ImportHoliday.xaml.cs => HeaderCheckChanged", "Debug", ex.ToString());
            }
        }

        /// <summary>
        /// After any view change, the ticks are recounted so the header checkbox matches the rows.
        /// </summary>
        private void OnGridViewChanged(object sender, RoutedEventArgs e)
        {
            SetViewFlag();
            GetHeaderCheck();
        }

        #endregion

        #endregion

        #region "UI event"

        /// <summary>
        /// Changing the year reloads the grid, dropping any ticks made for the previous year.
        /// </summary>
        private void OnChange_Year(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                GetData();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ImportHoliday.xaml.cs => OnChange_Year",
                    "Debug", ex.ToString());
            }
        }

        /// <summary>
        /// A click changes ticks only while a key is held: Back or Space toggles the focused row,
        /// while F8 or Add makes the ticks match the grid's selected rows.
        /// </summary>
        private void grdHoliday_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_funcKeyHoliday != "")
                {
                    grdHoliday.BeginDataUpdate();
                    var vLastRow = grdHoliday.View.FocusedRowHandle;
                    var vSelCount = 0;

                    var vResult = clsCommon.ToBoolean(grdHoliday.GetFocusedRowCellValue("Select"));
                    // Toggles only the focused row, using the value read before the change.
                    if (_funcKeyHoliday == "Back" || _funcKeyHoliday == "Space")
                    {
                        grdHoliday.SetFocusedRowCellValue("Select", !vResult);
                    }
                    else if (_funcKeyHoliday == "F8" || _funcKeyHoliday == "Add")
                    {
                        // All visible data rows are cleared first so that only rows in
                        // SelectedItems end up ticked.
                        for (var vRowHandle = 0; vRowHandle < grdHoliday.VisibleRowCount; vRowHandle++)
                        {
                            var rhi = grdHoliday.GetRowHandleByVisibleIndex(vRowHandle);
                            if (!grdHoliday.IsGroupRowHandle(rhi))
                                grdHoliday.SetCellValue(rhi, "Select", false);
                        }

                        // Each selected item is a DataRowView, so writing to it updates the bound
                        // DataTable row directly.
                        foreach (DataRowView dr in grdHoliday.SelectedItems)
                        {
                            dr["Select"] = true;
                            vSelCount++;
                        }
                    }

                    grdHoliday.EndDataUpdate();
                }

                SetViewFlag();
                GetHeaderCheck();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ImportHoliday.xaml.cs => grdLocation_MouseDown",
                    "Debug", ex.ToString());
            }
            finally
            {
                // Ends the data update and commits edits even when an exception stops the update
                // above.
                grdHoliday.EndDataUpdate();
                grdHoliday.View.CommitEditing();
            }
        }

        /// <summary>
        /// Sets "Select" on every visible non-group row inside one data update, so the grid
        /// refreshes once at the end.
        /// </summary>
        private void setSelectAllGridViewNotCheck(bool status)
        {
            grdHoliday.BeginDataUpdate();
            try
            {
                for (var vRowHandle = 0; vRowHandle <= grdHoliday.VisibleRowCount - 1; vRowHandle++)
                {
                    var rhi = grdHoliday.GetRowHandleByVisibleIndex(vRowHandle);
                    if (grdHoliday.IsGroupRowHandle(rhi)) continue;
                    grdHoliday.SetCellValue(rhi, "Select", status);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,
                    "ImportHoliday.xaml.cs => setSelectAllGridViewNotCheck", "Debug", ex.ToString());
            }
            finally
            {
                grdHoliday.EndDataUpdate();
                GetHeaderCheck();
            }
        }

        /// <summary>
        /// Walks the visible non-group rows and counts those whose "Select" is true.
        /// </summary>
        private void GetHeaderCheck()
        {
            var oCount = 0;

            for (var vRowHandle = 0; vRowHandle < grdHoliday.VisibleRowCount; vRowHandle++)
            {
                var rhi = grdHoliday.GetRowHandleByVisibleIndex(vRowHandle);
                if (!grdHoliday.IsGroupRowHandle(rhi))
                {
                    var vPixed = Convert.ToBoolean(grdHoliday.GetCellValue(rhi, "Select"));
                    if (vPixed) oCount++;
                }
            }
        }

        /// <summary>
        /// The key name comes from Key.ToString(), which is why the checks use names such as
        /// "Space" and "F8".
        /// </summary>
        private void grdHoliday_KeyDown(object sender, KeyEventArgs e)
        {
            _funcKeyHoliday = e.Key.ToString();
        }

        private void grdHoliday_KeyUp(object sender, KeyEventArgs e)
        {
            // Emptying the key on release makes later plain clicks leave the ticks unchanged.
            _funcKeyHoliday = "";
        }

        private void Button_ClickOk(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ImportHoliday.xaml.cs => Button_ClickOk",
                    "Debug", ex.ToString());
            }
        }

        /// <summary>
        /// Closes without changing dtResult.
        /// </summary>
        private void Button_ClickCancel(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion
    }
}

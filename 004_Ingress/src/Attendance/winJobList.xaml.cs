/*
 * Shows one user's check-in/out transactions for a given date in a grid with a checkbox on each
 * row. The constructor turns an optional string of "DeviceID|IsManual" pairs into an in-memory
 * override table, sets the translated captions, and then loads the rows. LoadData sets each row's
 * checkbox from the last override pair that matches its device, or from the database IsManual
 * value when no pair matches. A header checkbox checks or clears every visible data row, and
 * SetViewFlag rebuilds its state after loading and on header clicks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

using AppLib.lib;
using AppLib.IngressLib;
using System.Windows.Input;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winJobList.xaml
    /// </summary>
    public partial class winJobList : DXWindow
    {
        #region Field Region

        /// <summary>
        /// The user id and date given to the constructor are passed to JobList_Get in LoadData.
        /// </summary>
        String _userid = string.Empty;
        DateTime _datetime = DateTime.Now;
        /// <summary>
        /// Holds the per-device overrides parsed from the query string; when the string is empty it
        /// keeps no columns and no rows, and LoadData tests its row count.
        /// </summary>
        DataTable dtQueryString = new DataTable();
        /// <summary>
        /// Scratch row shared by the constructor and LoadData; each use first assigns a fresh
        /// NewRow before filling it.
        /// </summary>
        DataRow dr;
        #endregion

        #region Constructor

        /// <summary>
        /// sQueryString holds comma-separated "DeviceID|IsManual" pairs followed by one trailing
        /// character; for example "5|1,7|0," becomes the rows (5,1) and (7,0).
        /// </summary>
        public winJobList(string userid, DateTime datetime, string sQueryString)
        {
            InitializeComponent();
            TreeViewHelpers.ControlInvoker.ApplyWindowSettings(this);
            _userid = userid;
            _datetime = datetime;

            if (sQueryString != string.Empty)
            {
                dtQueryString.Columns.Add("DeviceID", typeof(int));
                dtQueryString.Columns.Add("IsManual", typeof(int));
                // Drops the trailing character so that Split does not return an empty last entry,
                // which would fail at items[1].
                sQueryString = sQueryString.Remove(sQueryString.Length - 1);

                string[] rows = sQueryString.Split(',');
                foreach (string row in rows)
                {
                    // Each entry needs a '|' with a second part, or items[1] throws; the text
                    // parts are stored into int columns, so text that is not numeric makes the
                    // assignment throw.
                    string[] items = row.Split('|');
                    dr = dtQueryString.NewRow();
                    dr["DeviceID"] = items[0];
                    dr["IsManual"] = items[1];
                    dtQueryString.Rows.Add(dr);
                }
            }

            LoadMultiLingual();
            LoadData();
        }

        #endregion

        #region Method Region
        /// <summary>
        /// Each caption goes through PopulateMultilangual, and column headers are wrapped into
        /// templates by CreateString.
        /// </summary>
        private void LoadMultiLingual()
        {
            this.Title = clsFuncs.PopulateMultilangual("Check In Out Transaction List");
            grcWorkCode.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateString(clsFuncs.PopulateMultilangual("Work Code"));
            grcClocking.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateString(clsFuncs.PopulateMultilangual("Clocking"));
            grcDeviceName.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateString(clsFuncs.PopulateMultilangual("Device Name"));
            grcRemark.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateString(clsFuncs.PopulateMultilangual("Remark"));
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        /// <summary>
        /// Builds a new table, fills it from JobList_Get, binds it to the grid, and then sets the
        /// header checkbox through SetViewFlag; if any step throws, the error is only logged.
        /// </summary>
        private void LoadData()
        {
            DataTable dtNewsrc = new DataTable();
            dtNewsrc.Columns.Add("IsSelect", typeof(bool));
            dtNewsrc.Columns.Add("iDeviceID", typeof(int));
            dtNewsrc.Columns.Add("sCheckTime", typeof(string));
            dtNewsrc.Columns.Add("iClockingTime", typeof(int));
            dtNewsrc.Columns.Add("sCheckType", typeof(string));
            dtNewsrc.Columns.Add("sSerialNo", typeof(string));
            dtNewsrc.Columns.Add("sClocking", typeof(string));
            dtNewsrc.Columns.Add("iMachineNo", typeof(int));
            dtNewsrc.Columns.Add("sDeviceName", typeof(string));
            dtNewsrc.Columns.Add("sWorkCode", typeof(string));
            dtNewsrc.Columns.Add("sRemark", typeof(string));

            try
            {
                using (DataTable dt = clsSQL.JobList_Get(_userid, _datetime))
                {
                    // A null or empty result still binds a table that has columns but no rows.
                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        foreach (DataRow d in dt.Rows)
                        {
                            dr = dtNewsrc.NewRow();
                            // An override pair decides the checkbox when one matches the device,
                            // and the last matching pair wins; with pairs "5|1,5|0", device 5 is
                            // left unchecked. In every other case the database IsManual value
                            // decides, and only the value 1 means checked.
                            if (dtQueryString.Rows.Count > 0)
                            {
                                DataRow[] drArr = dtQueryString.Select("DeviceID='" + d["DeviceID"].ToString() + "'");
                                if (drArr.Length > 0)
                                {
                                    dr["IsSelect"] = (Convert.ToInt32(drArr[drArr.Length - 1]["IsManual"]) == 1 ? true : false);
                                    dr["iMachineNo"] = Convert.ToInt32(drArr[drArr.Length - 1]["DeviceID"]).ToString();
                                }
                                else
                                {
                                    dr["IsSelect"] = (Convert.ToInt32(d["IsManual"]) == 1 ? true : false);
                                    dr["iMachineNo"] = Convert.ToInt32(d["DeviceID"]).ToString();
                                }
                            }
                            else
                            {
                                dr["IsSelect"] = (Convert.ToInt32(d["IsManual"]) == 1 ? true : false);
                                dr["iMachineNo"] = Convert.ToInt32(d["DeviceID"]).ToString();
                            }
                            dr["iDeviceID"] = d["DeviceID"].ToString();
                            // Only the HH:mm time of day of CheckTime is passed to GetTotalMinute,
                            // so the date and seconds are dropped.
                            dr["iClockingTime"] = clsFuncs.GetTotalMinute(clsCommon.ToDateTime(d["CheckTime"].ToString()).ToString("HH:mm"));
                            dr["sCheckTime"] = d["CheckTime"].ToString();
                            dr["sCheckType"] = d["CheckType"].ToString();
                            dr["sSerialNo"] = d["SerialNo"].ToString();
                            dr["sClocking"] = d["Clocking"].ToString();
                            // Replaces the iMachineNo value set in the branches above with the
                            // row's MachineNo.
                            dr["iMachineNo"] = clsCommon.ToInt(d["MachineNo"]);
                            dr["sDeviceName"] = d["DeviceName"].ToString();
                            // A work code of "unknown" is shown as blank.
                            dr["sWorkCode"] = (d["WorkCode"].ToString() == "unknown" ? "" : d["WorkCode"].ToString());
                            dr["sRemark"] = clsFuncs.Process_DateTime(clsCommon.ToDateTime(d["CheckTime"].ToString()), d["Remark"].ToString(), false, true);
                            dtNewsrc.Rows.Add(dr);
                        }
                    }
                }

                gridControl1.ItemsSource = dtNewsrc;
                SetViewFlag();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "LoadData", "Error Load Data", ex.ToString());
            }
        }

        #region SelectAll Code
        /// <summary>
        /// set Header Check
        /// </summary>
        protected void SetViewFlag()
        {
            // Counts the visible data rows whose "Select" cell is true and writes IsSelect on
            // those rows.
            int flagCount = 0;
            try
            {
                for (int i = 0; i <= this.gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        Boolean isChecked = clsCommon.ToBoolean(this.gridControl1.GetCellValue(rowHandle, "Select"));

                        if (isChecked)
                        {
                            flagCount += 1;
                            gridControl1.SetCellValue(rowHandle, "IsSelect", true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }

                // The header is checked only when every visible row counted and there is at least
                // one; 3 of 3 checks it, 2 of 3 clears it, and an empty grid clears it.
                if (flagCount == this.gridControl1.VisibleRowCount && flagCount != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetViewFlag", "Error In Setting Flag", ex.ToString());
            }
        }

        /// <summary>
        /// for SelectAll
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                ((GridColumn)this.gridControl1.Columns[0]).HeaderTemplate =
                    TreeViewHelpers.ControlInvoker.CreateCheckEdit(status, new MouseButtonEventHandler(cbSelect_PreviewMouseLeftButtonDown));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetViewHeaderChecked", "Error In Header Checked", ex.ToString());
            }

        }

        /// <summary>
        /// Because this is a preview event, IsChecked still holds the state from before the click.
        /// A checked box means the user is clearing it, so all rows are unchecked and the grid
        /// selection is removed; otherwise all rows are checked and selected.
        /// </summary>
        private void cbSelect_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckEdit cb = sender as CheckEdit;
                if (cb.IsChecked == true)
                {
                    ViewCheckAll(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    ViewCheckAll(true);
                    gridControl1.SelectAll();
                }
                // Commits the pending cell edits and gives focus back to the grid after the bulk
                // change.
                gridControl1.View.CommitEditing();
                gridControl1.Focus();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "cbSelect_PreviewMouseLeftButtonDown", "Error In cbSelect_PreviewMouseLeftButtonDown", ex.ToString());
            }
        }

        private void ViewCheckAll(bool status)
        {
            // Batches the cell writes into one grid update; the finally block runs EndDataUpdate
            // even when a write throws, so the grid does not stay in update mode.
            this.gridControl1.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= this.gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    // Group rows have no data cells, so they are skipped.
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        this.gridControl1.SetCellValue(rowHandle, "Select", status);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ViewCheckAll", "Error In View All Check", ex.ToString());
            }
            finally { this.gridControl1.EndDataUpdate(); }
        }
        #endregion

        #region Button Region

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window without applying any selection.
            this.Close();
        }

        #endregion

        #region Other Event
        private void chkHeader_Click(object sender, RoutedEventArgs e)
        {
            // Recomputes the header checkbox after a header click.
            SetViewFlag();
        }
        #endregion

        #endregion
    }
}

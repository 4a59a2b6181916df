/*
 * Shows a grid of user synchronisation entries, lets the user tick rows one by one, with Ctrl or
 * Shift clicks, or through a header checkbox, and writes those ticks back when the window closes.
 * The constructor translates the labels and starts a background load of the grid. The Sync button
 * is enabled only for users with the synchronise privilege. The handlers share the header state
 * and a changed-rows flag, and SaveCheckState reads both to choose between one bulk acknowledge
 * call and a flag update per row. A key held over the grid is recorded by the key handlers, and
 * the mouse handler reads it to decide how a click changes the ticks.
 */
using System;
using System.Data;
using System.Windows;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wSyncDetail.xaml
    /// </summary>
    public partial class wSyncDetail : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Set to true only by the Sync button and exposed through OpenSync.
        /// </summary>
        private bool _OpenSync = false;
        /// <summary>
        /// Becomes true once the user changes any tick; SaveCheckState writes per-row flags only
        /// when it is true.
        /// </summary>
        private bool _IsUpdate = false;
        /// <summary>
        /// Mirrors the header checkbox, which is checked when every row is ticked.
        /// </summary>
        private bool _IsCheckedHeader = false;
        /// <summary>
        /// Name of the key currently held down in the grid, or empty when no key is held.
        /// </summary>
        private string _KeyDownState = "";
        public wSyncDetail()
        {
            try
            {
                InitializeComponent();
                DevHelper.ApplyTheme(this);

                this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Synchronize");
                // The wait cursor stays until the background load completes and sets it back to
                // the arrow.
                this.Cursor = Cursors.Wait;
                if (MainWindow.ahdcns != null)
                {
                    // Closes only the first open alert form, if there is one.
                    if (MainWindow.ahdcns.AlertFormList.Count > 0)
                        MainWindow.ahdcns.AlertFormList[0].Close();
                }

                PopulateMultilangual();
                LoadGridView();

                //Privilege for User Rights
                btnSync.IsEnabled = AppLib.IngressLib.UserPrivilege.DataSynchronize;

                // The ADMS option is shown only when all three ADMS settings are non-empty; Hidden
                // keeps its layout space.
                if (MainWindow.gAdmsDomainUrl != string.Empty && MainWindow.gAdmsUsername != string.Empty && MainWindow.gAdmsPassword != string.Empty)
                    chkAdms.Visibility = System.Windows.Visibility.Visible;
                else
                    chkAdms.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("", "wSyncDetail", "wSyncDetail", ex.Message);
            }
        }

        protected void PopulateMultilangual()
        {
            this.btnClose.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Close");
            this.btnSync.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Sync");
            this.tblSyncAWDMS.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Sync With");

            this.grcNo.HeaderTemplate = DevHelper.GridViewUserControl(AppLib.lib.clsLanguage.GridControl_No);
            this.grcUserID.HeaderTemplate = DevHelper.GridViewUserControl(AppLib.lib.clsFuncs.PopulateMultilangual("User"));
            this.grcRemark.HeaderTemplate = DevHelper.GridViewUserControl(AppLib.lib.clsFuncs.PopulateMultilangual("Remark"));
            this.grcCreatedTime.HeaderTemplate = DevHelper.GridViewUserControl(AppLib.lib.clsFuncs.PopulateMultilangual("Created Time"));

            this.lblAcknowledge.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Acknowledge");
        }

        protected void LoadGridView()
        {
            using (BackgroundWorker bworker = new BackgroundWorker())
            {
                bworker.DoWork += delegate(object s, DoWorkEventArgs ex)
                {
                    // Tries sources 1 to 6 in order and keeps the first one that has rows. For
                    // example, if 1 and 2 are empty and 3 has four rows, those rows are numbered
                    // "1" to "4" and sources 4 to 6 are never queried. If none has rows, Result
                    // stays null.
                    for (int i = 1; i <= 6; i++)
                    {
                        DataTable dt = AppLib.lib.clsFuncs.GetSyncDetailGrid(i);
                        if (dt != null)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                int no = 1;
                                foreach (DataRow dr in dt.Rows)
                                {
                                    dr["UserID"] = dr["UserID"].ToString();
                                    // Remarks are stored as keys and translated here for display.
                                    dr["Remark"] = AppLib.lib.clsFuncs.PopulateMultilangual(dr["Remark"].ToString());
                                    dr["No"] = no.ToString();
                                    no = no + 1;
                                }
                                ex.Result = dt;
                                // Stops the loop so that later sources cannot overwrite the table
                                // already chosen.
                                break;
                            }
                        }
                    }
                };
                bworker.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs ex)
                {
                    try
                    {
                        DataTable dt = ex.Result as DataTable;
                        if (dt != null)
                        {
                            // The header starts checked only when the table has rows and every one
                            // of them has Select1 set to 1.
                            DataRow[] drCheck = dt.Select("Select1=1");
                            if (drCheck != null && drCheck.Length == dt.Rows.Count && dt.Rows.Count != 0)
                                this.SetViewHeaderChecked(true);
                            else
                                this.SetViewHeaderChecked(false);

                            this.grdDetail.ItemsSource = dt;
                            this.grdDetail.View.CommitEditing();
                            this.grdDetail.Focus();
                        }
                        else
                            this.SetViewHeaderChecked(false);
                    }
                    catch { }
                    this.Cursor = Cursors.Arrow;
                };
                bworker.RunWorkerAsync();
            }
        }

        private void ViewCheckAll(bool status)
        {
            // Batches the cell changes so the grid refreshes once; EndDataUpdate sits in finally
            // so the grid leaves update mode even after an error.
            this.grdDetail.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= this.grdDetail.VisibleRowCount - 1; i++)
                {
                    int rowIndex = this.grdDetail.GetRowHandleByVisibleIndex(i);
                    // Group rows have no data cells, so they are skipped.
                    if (!grdDetail.IsGroupRowHandle(rowIndex))
                    {
                        this.grdDetail.SetCellValue(rowIndex, "Select1", status);
                        if (status)
                        {
                            // Flag always follows Select1 as "Select" or "UnSelect".
                            this.grdDetail.SetCellValue(rowIndex, "Flag", "Select");
                        }
                        else
                        {
                            this.grdDetail.SetCellValue(rowIndex, "Flag", "UnSelect");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("TerminalSyncronise", "TerminalSyncronise.xaml.cs", "ViewCheckAll", ex.Message);
            }
            finally
            {
                this.grdDetail.EndDataUpdate();
            }
        }

        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                // Rebuilds the header template with a checkbox in the given state, wired back to
                // HeaderCheckBox_Checked.
                this.grdDetail.Columns["Select1"].HeaderTemplate = DevHelper.HeaderCheckBox_CheckUncheck(status, HeaderCheckBox_Checked);
                this._IsCheckedHeader = status;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("","wSyncDetail.cs", "SetViewHeaderChecked", ex.Message);
            }
        }

        /// <summary>
        /// Runs on a mouse button event, so the editor's value is treated as the state before the
        /// click. A checked header clears every row and an unchecked one ticks every row. The
        /// grid's row selection is kept in step with the ticks.
        /// </summary>
        void HeaderCheckBox_Checked(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _IsUpdate = true;
                
                CheckEdit editor = sender as CheckEdit;

                // Checked or UnChecked
                if (editor.IsChecked == true)
                {
                    this._IsCheckedHeader = false;
                    this.ViewCheckAll(false);

                    this.grdDetail.UnselectAll();
                }
                else
                {
                    this._IsCheckedHeader = true;
                    this.ViewCheckAll(true);

                    this.grdDetail.SelectAll();
                }
                this.grdDetail.View.CommitEditing();
                this.grdDetail.Focus();

            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("","wSyncDetail.cs", "HeaderCheckBox_Checked", ex.Message);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing without syncing still saves the tick state.
            this._OpenSync = false;
            this.SaveCheckState();
            this.Close();
        }

        private void btnSync_Click(object sender, RoutedEventArgs e)
        {
            this._OpenSync = true;
            this.SaveCheckState();
            // The window closes first, and then the chosen follow-up dialog opens modally from
            // this handler.
            this.Close();

            // The ADMS dialog opens only when its option is ticked; otherwise the device settings
            // dialog opens.
            if (chkAdms.IsChecked == true)
            {
                wSyncAdms syncAdms = new wSyncAdms();
                syncAdms.ShowDialog();
            }
            else
            {
                wSyncDeviceSettings flashDevice = new wSyncDeviceSettings(false);
                flashDevice.ShowDialog();
            }
        }

        public bool OpenSync
        {
            get
            {
                return _OpenSync;
            }
        }

        /// <summary>
        /// Acts only while a key is held. Ctrl toggles the tick on the focused row. Shift clears
        /// every tick and then ticks each row in the grid's current selection. Any other key leaves
        /// the rows unchanged.
        /// </summary>
        private void GridControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_KeyDownState != "")
                {
                    this.grdDetail.BeginDataUpdate();
                    int isFocusedRow = this.grdDetail.View.FocusedRowHandle;

                    int yes = 0;
                    // Converts the cell value to a boolean through the shared helper, because the
                    // cell may hold something other than a bool.
                    Boolean IsChecked = AppLib.lib.clsCommon.ToBoolean(this.grdDetail.GetFocusedRowCellValue("Select1"));
                    #region CTRL
                    if (_KeyDownState == "LeftCtrl" || _KeyDownState == "RightCtrl")
                    {
                        _IsUpdate = true;
                        this.grdDetail.SetFocusedRowCellValue("Select1", !IsChecked);
                        if (IsChecked)
                            this.grdDetail.SetFocusedRowCellValue("Flag", "UnSelect");
                        else
                            this.grdDetail.SetFocusedRowCellValue("Flag", "Select");
                    }
                    #endregion
                    #region SHIFT
                    else if (_KeyDownState == "LeftShift" || _KeyDownState == "RightShift")
                    {
                        _IsUpdate = true;
                        for (int i = 0; i < this.grdDetail.VisibleRowCount; i++)
                        {
                            int rowIndex = this.grdDetail.GetRowHandleByVisibleIndex(i);
                            if (!grdDetail.IsGroupRowHandle(rowIndex))
                            {
                                // Every non-group row is cleared first, so after a Shift click
                                // only the selected range stays ticked.
                                this.grdDetail.SetCellValue(rowIndex, "Select1", false);
                                this.grdDetail.SetCellValue(rowIndex, "Flag", "UnSelect");
                            }
                        }

                        switch (_KeyDownState)
                        {
                            case "LeftShift":
                            case "RightShift":
                                foreach (DataRowView item in this.grdDetail.SelectedItems)
                                {
                                    // Writes to the underlying DataRow directly instead of going
                                    // through the grid's cell API.
                                    item.Row["Select1"] = true;
                                    item.Row["Flag"] = "Select";

                                    yes = yes + 1;
                                }
                                break;
                        }
                    }
                    #endregion
                    this.grdDetail.EndDataUpdate();
                    this.grdDetail.View.CommitEditing();

                    // Recomputes the header checkbox from the updated rows.
                    this.ChangeHeaderState();
                }
            }
            catch { }
        }

        private void grdDetail_KeyDown(object sender, KeyEventArgs e)
        {
            // Stores the key name, such as "LeftCtrl" or "RightShift", that the mouse handler
            // compares against.
            _KeyDownState = e.Key.ToString();
        }

        private void grdDetail_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing any key clears the state, even while another key is still held.
            _KeyDownState = "";
        }

        private void SaveCheckState()
        {
            try
            {
                // Writes only when the user changed ticks and holds the synchronise privilege. A
                // checked header replaces the per-row writes with one bulk acknowledge call.
                // Otherwise each visible data row writes its UserID and tick.
                if (this._IsUpdate == true && AppLib.IngressLib.UserPrivilege.DataSynchronize == true)
                {
                    if (_IsCheckedHeader == true)
                    {
                        AppLib.lib.clsFuncs.UpdateAllLogUserGroupSynchronizeAcknowledge();
                    }
                    else
                    {
                        for (int i = 0; i <= this.grdDetail.VisibleRowCount - 1; i++)
                        {
                            int rowIndex = this.grdDetail.GetRowHandleByVisibleIndex(i);
                            if (!grdDetail.IsGroupRowHandle(rowIndex))
                            {
                                // Reads the cell values through the grid, so only rows that are
                                // currently visible get written.
                                string userID = this.grdDetail.GetCellValue(rowIndex, "UserID").ToString();
                                Boolean isChecked = AppLib.lib.clsCommon.ToBoolean(this.grdDetail.GetCellValue(rowIndex, "Select1"));
                                AppLib.lib.clsFuncs.UpdateLogUserGroupSynchronizeFlag(userID, isChecked);
                            }
                        }
                    }
                }
                else
                {
                    // When nothing was changed, or the privilege is missing, a bulk acknowledge
                    // still runs, but only if the grid is empty and the header is checked.
                    if (this.grdDetail.VisibleRowCount == 0)
                    {
                        if (_IsCheckedHeader == true)
                        {
                            AppLib.lib.clsFuncs.UpdateAllLogUserGroupSynchronizeAcknowledge();
                        }
                    }
                }
            }
            catch { }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // A row checkbox change recomputes the header state.
            this.ChangeHeaderState();
        }

        protected void ChangeHeaderState()
        {
            try
            {
                var dt = this.grdDetail.ItemsSource as DataTable;
                if (dt != null)
                {
                    // Any row checkbox change counts as an edit that SaveCheckState must write
                    // back.
                    _IsUpdate = true;
                    DataRow[] drCheck = dt.Select("Select1=1");
                    // The header is checked when the count of ticked rows equals the row count.
                    // For example, 3 of 3 gives checked and 2 of 3 gives unchecked. An empty table
                    // gives 0 == 0, which is checked.
                    this.SetViewHeaderChecked(drCheck.Length == dt.Rows.Count);
                }
                this.grdDetail.View.CommitEditing();
            }
            catch { }
        }
    }
}

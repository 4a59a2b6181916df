/*
 * Shows one user's stored fingerprint templates in a checkbox grid and deletes the checked ones. A
 * caller first runs PopulateGrid, which stores the user ID and template version in fields that the
 * later delete reads. The check column is kept in step with a header checkbox that can check or
 * clear every row, and with arrow-key and space-bar handling during mouse clicks. The remove
 * button confirms with the user, sends the checked template IDs as one comma-separated list to the
 * database layer, logs the change and closes the window.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace Ingress.User {
    /// <summary>
    /// Interaction logic for WinRemoveTemplate.xaml
    /// </summary>
    public partial class winRemoveTemplate : DXWindow {
        #region Property
        /// <summary>
        /// Set by PopulateGrid and read by removeUserFP, so the delete acts on the user whose
        /// templates were last loaded.
        /// </summary>
        private string _UserID = string.Empty;
        /// <summary>
        /// Version string from PopulateGrid: "FP1" selects the non-admin template set and the
        /// "FingerPrint" log label, and any other value selects the admin set and "FingerPrint2".
        /// </summary>
        private string _FPVer = string.Empty;
        /// <summary>
        /// Name of the key currently held down over the grid, or empty once it is released;
        /// GridControl_MouseDown reads it to choose a selection behaviour.
        /// </summary>
        private string _keyGrid = string.Empty;
        #endregion

        #region Constructory
        /// <summary>
        /// InitializeComponent must run first, because the language steps below set text on
        /// controls that it creates.
        /// </summary>
        public winRemoveTemplate() {

            InitializeComponent();
            Ingress.Access.WindowLanguage.Apply(this);
            InitialFormLanguage();
        }

        /// <summary>
        /// Replaces the window title, three column headers and both button captions with the text
        /// found for each key in the multilingual lookup.
        /// </summary>
        private void InitialFormLanguage() {
            this.Title = clsFuncs.PopulateMultilangual("MNU_USER_REMOVE_FINGER_PRINT_TEMPLATE");
            grcNo.Header = clsFuncs.PopulateMultilangual("UR200.GRC1_HEADER");
            grcTemplatefp.Header = clsFuncs.PopulateMultilangual("UR200.GRC2_HEADER");
            grcCreateDatefp.Header = clsFuncs.PopulateMultilangual("UR200.GRC3_HEADER");
            this.btnRemove.Content = clsFuncs.PopulateMultilangual("BTN_REMOVE_TEMPLATE");
            this.btnCancel.Content = clsFuncs.PopulateMultilangual("BTN_CANCEL");
        }
        #endregion

        #region "Public Functions"

        /// <summary>
        /// Populate Finger Print data to Grid 
        /// </summary>
        public void PopulateGrid(string sFPVer, string sUserID) {
            // Stored before the query so that a later removal uses these values even if loading
            // fails below.
            _UserID = sUserID;
            _FPVer = sFPVer;
            bool IsFPAdmin = false;

            // Local table bound to the grid: CNT holds the database template ID, Check holds the
            // row's checkbox, and the other columns hold display text and the finger ID.
            DataTable dtb = new DataTable();
            dtb.Columns.Add("CNT", typeof(int));
            dtb.Columns.Add("Check", typeof(bool));
            dtb.Columns.Add("grcNo", typeof(string));
            dtb.Columns.Add("grcTemplatefp", typeof(string));
            dtb.Columns.Add("grcFingeridfp", typeof(int));

            try {
                // Any version other than exactly "FP1" reads the admin template set.
                IsFPAdmin = sFPVer == "FP1" ? false : true;
                using (DataTable dbFingerPrint = clsSQL.User_GetFPTemplateDisplay(sUserID, IsFPAdmin)) {
                    foreach (DataRow row in dbFingerPrint.Rows) {
                        DataRow dtr = dtb.NewRow();
                        dtr["CNT"] = row["FP_ID"];
                        dtr["Check"] = false;
                        // Row count is taken before this row is added, so the first row gets the
                        // label text followed by " 1 ", the second " 2 ", and so on.
                        dtr["grcNo"] = clsFuncs.PopulateMultilangual("UR200.GRC1_CELL") + " " + (dtb.Rows.Count + 1).ToString() + " "; //หมายเลข
                        dtr["grcTemplatefp"] = row["FP_Template"].ToString();
                        dtr["grcFingeridfp"] = clsCommon.ToInt(row["FP_Finger_ID"].ToString());
                        dtb.Rows.Add(dtr);
                    }
                }
                // If the query or a row conversion throws, control skips to the catch, the grid
                // keeps its previous source, and only an error log entry remains.
                gridControl1.ItemsSource = dtb;
                gridControl1.View.CommitEditing();
                gridControl1.Focus();
                // Each load starts with every row unchecked, so the header checkbox is reset to
                // unchecked to match.
                this.SetViewHeaderChecked(false);
            }
            catch (Exception ex) {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WinRemoveTemplate.xaml.cs - PopulateGrid()", "Error when Populate Finger Print Data to Grid.", ex.ToString());
            }
        }
        #endregion

        #region "Private Functions"

        /// <summary>
        /// Writes the same value into the Check cell of every visible data row and skips group
        /// rows.
        /// </summary>
        private void setCheck(bool check) {
            // Grid updates are held until EndDataUpdate in finally, which runs even after a logged
            // error so the grid is never left suspended.
            gridControl1.BeginDataUpdate();
            try {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++) {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle)) {
                        gridControl1.SetCellValue(rowHandle, "Check", check);
                    }
                }
            }
            catch (Exception ex) {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WinRemoveTemplate.xaml.cs - setCheck()", "Error when SetCheck Field.", ex.ToString());
            }
            finally {
                gridControl1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Returns true as soon as one visible data row is checked; an empty grid or a grid with no
        /// checks gives false.
        /// </summary>
        private bool checkSelectedRow() {
            for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++) {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                if (!gridControl1.IsGroupRowHandle(rowHandle)) {

                    bool check = System.Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "Check"));
                    if (check) return true;
                }
            }
            return false;
        }

        private void removeUserFP() {
            string sBefore = string.Empty;
            string nRemove = string.Empty;
            bool IsFPAdmin = false;
            try {
                // Label written to the client user log after a successful delete.
                sBefore = _FPVer == "FP1" ? "FingerPrint" : "FingerPrint2";
                IsFPAdmin = (_FPVer == "FP1" ? false : true);

                using (DataTable DTbSelected = getDataSelected()) {
                    foreach (DataRow row in DTbSelected.Rows)
                        nRemove += (row["CNT"].ToString() + ", ");
                    // With no checked rows the string stays empty and no delete or log call is
                    // made.
                    if (nRemove != string.Empty) {
                        // Cuts the trailing ", " so "5, 9, " becomes "5, 9".
                        nRemove = nRemove.Remove(nRemove.Length - 2, 2);
                        if (clsSQL.User_RemoveFPTemplate(_UserID, IsFPAdmin, nRemove)) {
                            clsFuncs.WriteClientUserLog("2", _UserID, sBefore, "0", "", "");
                            // The success message is shown only when the delete call reports success.
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MSG_REMOVE_TEMPLATE_SUCCESS"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }
            }
            catch (Exception ex) {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WinRemoveTemplate.xaml.cs - removeUserFP()", "Error when try to remove Finger Print Template.", ex.ToString());
            }
        }

        /// <summary>
        /// Collects the CNT value of each checked visible row into a one-column table; on an
        /// exception it logs the error and returns null instead of a partial table.
        /// </summary>
        private DataTable getDataSelected() {
            DataTable dtbSelect = new DataTable();
            dtbSelect.Columns.Add("CNT", typeof(int));

            try {
                DataRow indRow;
                for (int i = 0; i < gridControl1.VisibleRowCount; i++) {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle)) {
                        bool boolSelect = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "Check"));
                        if (boolSelect) {
                            indRow = dtbSelect.NewRow();
                            // The ID is read as the cell's display text and converted back to int
                            // when stored in the int column.
                            indRow["CNT"] = gridControl1.GetCellDisplayText(rowHandle, "CNT").ToString();
                            dtbSelect.Rows.Add(indRow);
                        }
                    }
                }
            }
            catch (Exception ex) {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WinRemoveTemplate.xaml.cs - getDataSelected()", "Error when try to get data selected.", ex.ToString());
                return null;
            }
            return dtbSelect;
        }

        /// <summary>
        /// Counts checked visible rows and sets the header checkbox to match: checked only when
        /// every visible row is checked and at least one row exists.
        /// </summary>
        protected void SetViewFlag() {
            int row_selected = 0;
            try {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++) {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle)) {
                        bool boolSelect = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "Check"));
                        if (boolSelect) {
                            row_selected = row_selected + 1;
                            gridControl1.SetCellValue(rowHandle, "Check", true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }
                // For example, 3 visible rows with 3 checked gives a checked header, 3 visible
                // with 2 checked gives unchecked, and an empty grid gives unchecked because of the
                // non-zero test.
                if ((row_selected == gridControl1.VisibleRowCount) && (row_selected != 0)) SetViewHeaderChecked(true);
                else SetViewHeaderChecked(false);
            }
            catch (Exception ex) {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WinRemoveTemplate.xaml.cs - SetViewFlag()", "Error when SetViewFlag.", ex.ToString());
            }
        }

        /// <summary>
        /// The header template of the first column is rebuilt with the requested state and
        /// OnHeaderCheckChanged as its mouse handler, rather than toggling an existing checkbox.
        /// </summary>
        protected void SetViewHeaderChecked(bool status) {
            try {
                gridControl1.Columns[0].HeaderTemplate = Ingress.Defines.CreateCheckEditTemplate(status, OnHeaderCheckChanged);
            }
            catch (Exception ex) {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WinRemoveTemplate.xaml.cs - SetViewHeaderChecked()", "Error when SetViewHeaderChecked.", ex.ToString());
            }
        }

        /// <summary>
        /// A header that reads checked is taken as a request to clear all rows and the grid
        /// selection; otherwise every row is checked and selected.
        /// </summary>
        private void OnHeaderCheckChanged(object sender, MouseButtonEventArgs e) {
            try {
                CheckEdit check = sender as CheckEdit;
                if (check.IsChecked == true) {
                    setCheck(false);
                    gridControl1.UnselectAll();
                }
                else {
                    setCheck(true);
                    gridControl1.SelectAll();
                }
                // Commits the new Check values and returns focus to the grid so keyboard selection
                // keeps working.
                gridControl1.View.CommitEditing();
                gridControl1.Focus();
            }
            catch (Exception ex) {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WinRemoveTemplate.xaml.cs - OnHeaderCheckChanged()", "Error when OnHeaderCheckChanged.", ex.ToString());
            }
        }

        /// <summary>
        /// Cells of the "colNo" field show the row handle plus one, so handle 0 shows "1".
        /// </summary>
        private void GridView_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e) {
            if (e.Column.FieldName == "colNo") e.DisplayText = (e.RowHandle + 1).ToString();
        }
        #endregion

        #region "Events"

        /// <summary>
        /// GridControl create selected multiple rows.
        /// </summary>
        private void GridControl_MouseDown(object sender, MouseButtonEventArgs e) {
            try {
                gridControl1.BeginDataUpdate();
                // Keyboard handling applies only while a key is held, because KeyDown stores its
                // name and KeyUp clears it.
                if (_keyGrid != "") {
                    int rowIndex = gridControl1.View.FocusedRowHandle; //------ Support Multiple Rows Selection -----------------------------
                    int row_selected = 0;
                    bool lastCellEditValue = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("Check"));
                    // Space, or the ImeProcessed key an input method may report in its place,
                    // flips the focused row's checkbox.
                    if (_keyGrid == "Space" || _keyGrid == "ImeProcessed") { //------------ When Space bar is pressed ------------------------
                        gridControl1.SetFocusedRowCellValue("Check", !lastCellEditValue);
                    }
                    else if (_keyGrid == "Up" || _keyGrid == "Down") {
                        // For Up or Down, every check is cleared first and then only the grid's
                        // selected rows are checked, so the checks match a keyboard-extended
                        // selection.
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++) {
                            int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            if (!gridControl1.IsGroupRowHandle(rowHandle)) {
                                gridControl1.SetCellValue(rowHandle, "Check", false);
                            }
                        }
                        foreach (DataRowView drv in gridControl1.SelectedItems) {
                            drv["Check"] = true;
                            row_selected = row_selected + 1;
                        }
                    }
                }
                // Runs for every mouse down, with or without a held key, so the header checkbox
                // always reflects the current checks.
                SetViewFlag();
            }
            catch (Exception ex) {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WinRemoveTemplate.xaml.cs - GridControl_MouseDown()", "Error when create multiple rows selecting.", ex.ToString());
            }
            finally {
                // Ends the held update and commits edits even after a logged error.
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }

        private void gridControl1_KeyDown(object sender, KeyEventArgs e) {
            _keyGrid = e.Key.ToString();
        }

        private void gridControl1_KeyUp(object sender, KeyEventArgs e) {
            _keyGrid = "";
        }

        private void OnCheckChanged(object sender, RoutedEventArgs e) {
            this.SetViewFlag();
        }

        //Remove Finger Print function
        private void btnRemove_Click(object sender, RoutedEventArgs e) {
            // Does nothing when MainWindow reports a server configuration change.
            if (MainWindow.IsServerConfigurationChange()) return;

            try {
                // With nothing checked the user is told to choose a template and the window stays
                // open.
                if (!checkSelectedRow()) {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MSG_CHOOSE_TEMPLATE_TO_REMOVE"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MSG_ARE_U_SURE_TO_REMOVE_TEMPLATE"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
                    removeUserFP();
                }
                // Closes whether the user answered Yes or No, so a declined removal also dismisses
                // the window.
                this.Close();
            }
            catch (Exception ex) {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "WinRemoveTemplate.xaml.cs - btnRemove_Click()", "Error when click Remove button", ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Closes without touching the database.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }
        #endregion
    }
}

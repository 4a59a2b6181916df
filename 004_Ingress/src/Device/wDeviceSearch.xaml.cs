/*
 * Runs a device search dialog: the user fills in up to four criteria, and BtnSearch_Click passes
 * them to SearchDevice, which calls AppLib.Data.Function.Device_Search and branches on how many
 * rows come back. No rows collapses the window and shows a message. One row goes straight to
 * LocateNode. Several rows go to BindData, which fills the grid and enlarges the window, and a
 * double-click on a row then calls LocateNode. LocateNode walks the tree in
 * MainWindow.selected_treeview, writes the match into the static MainWindow.selectedNode and
 * SelectedMachineID, and closes this window. SetLayout sets the height and then calls SetPosition,
 * so the window is re-centred on every resize.
 */
#pragma warning disable 1591

namespace Ingress.Device
{
    using System;
    using System.Data;
    using System.Windows;

    /// <summary>
    /// wDeviceSearch.xaml 的交互逻辑
    /// </summary>
    public partial class wDeviceSearch : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="wDeviceSearch"/> class.
        /// </summary>
        public wDeviceSearch()
        {
            // Do not load your code at design time.
            if (AppLib.lib.clsAppCore.DesignMode()) { }
            else
            {
                // InitializeComponent must come before LoadUI, because LoadUI writes to the named
                // controls that it creates; at design time neither runs.
                InitializeComponent();
                LoadUI();
            }
        }

        #region メソッド

        /// <summary>
        /// UI表示
        /// </summary>
        public void LoadUI()
        {
            // The window starts collapsed, and the result area only opens once BindData has
            // several rows to show.
            SetMlText();
            SetLayout(false);
            // IsDefault makes the Enter key trigger the search button.
            this.btnSearch.IsDefault = true;
        }

        /// <summary>
        /// Set the multi-language text.
        /// </summary>
        private void SetMlText()
        {
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("装置検索");

            var sHeader = AppLib.lib.clsFuncs.PopulateMultilangual("_装置の条件を入力して、検索ください。");
            // The last character of the translated header is dropped, so a 20-character string
            // keeps its first 19.
            this.gpbSearch.Header = sHeader.Remove(sHeader.Length - 1);

            this.tblDeviceID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("装置ID");
            this.tblDeviceName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("装置名称");
            this.tblModel.Text = AppLib.lib.clsFuncs.PopulateMultilangual("モデル");
            this.tblSerialNo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("シリアル番号");
            // In WPF, an underscore in button content marks the next letter as the access key, if
            // the translated text keeps it.
            this.btnSearch.Content = AppLib.lib.clsFuncs.PopulateMultilangual("検索（_F)");
            this.btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("キャンセル（_C)");
            // These grid column headers match, by field name, the columns that BindData builds.
            this.grcNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual("No");
            this.grcDeviceID.Header = AppLib.lib.clsFuncs.PopulateMultilangual("装置ID");
            this.grcDeviceName.Header = AppLib.lib.clsFuncs.PopulateMultilangual("装置名称");
            this.grcSerialNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual("シリアル番号");
            this.grcModel.Header = AppLib.lib.clsFuncs.PopulateMultilangual("モデル");
        }

        /// <summary>
        /// Device Search
        /// </summary>
        /// <param name="Machine">装置ID</param>
        /// <param name="DeviceName">装置名称</param>
        /// <param name="Model">モデル</param>
        /// <param name="SerialNo">シリアル番号</param>
        private void SearchDevice(string Machine, string DeviceName, string SerialNo, string Model)
        {
            try
            {
                // The using block disposes the query result after branching; BindData copies the
                // rows into its own table, so the grid never holds the disposed one.
                using (DataTable dt = AppLib.Data.Function.Device_Search(Machine, DeviceName, SerialNo, Model))
                {
                    if (dt.Rows.Count == 0)
                    {
                        SetLayout(false);
                        ShowMessage(AppLib.lib.clsFuncs.PopulateMultilangual("該当データがありません。"));
                    }
                    else if (dt.Rows.Count == 1)
                    {
                        // Exactly one match skips the grid; LocateNode selects the tree node and
                        // closes the window.
                        LocateNode(dt.Rows[0]["MachineID"].ToString());
                    }
                    else
                    {
                        BindData(dt);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged under WK002, and the user sees no message.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "WK002", "Function name={0}\r\n{1}", ex.ToString());
            }
        }

        /// <summary>
        /// Set layout
        /// </summary>
        /// <param name="expERow2Heigth">Set expansion information display. If true, expand.</param>
        private void SetLayout(bool expERow2Heigth)
        {
            try
            {
                // Expanded is 540 px tall with a 285 px result row; collapsed is 240 px with a 1
                // px row that keeps the grid effectively hidden.
                if (expERow2Heigth)
                {
                    this.Height = 540;
                    // SetPosition reads this.Height, so it runs after the new height is assigned
                    // to centre on the new size.
                    SetPosition();
                    this.gRowResult.Height = new GridLength(285, GridUnitType.Pixel);
                }
                else
                {
                    this.Height = 240;
                    SetPosition();
                    this.gRowResult.Height = new GridLength(1, GridUnitType.Pixel);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "WK003", "Function name={0}\r\n{1}", ex.ToString());
            }
        }

        /// <summary>
        /// Set the location of a window.
        /// </summary>
        private void SetPosition()
        {
            // The width comes from the whole primary screen and the height from the work area. For
            // example, with a 1920 px screen and a 600 px window, Left is 660; with a 1040 px work
            // area and a 540 px window, Top is 250.
            double dWindowWidth = SystemParameters.PrimaryScreenWidth;
            double dWindowHeight = SystemParameters.WorkArea.Height;
            double dWidth = this.Width;
            double dHeight = this.Height;

            this.Left = dWindowWidth / 2 - dWidth / 2;
            this.Top = dWindowHeight / 2 - dHeight / 2;
        }

        /// <summary>
        /// Set to grid_Result.
        /// </summary>
        /// <param name="dt">DataTable</param>
        private void BindData(DataTable dt)
        {
            // The display table holds only the five bound columns, and every source value except
            // "No" is turned into a string.
            DataTable dtDisplay = new DataTable();
            dtDisplay.Columns.Add("No", typeof(int));
            dtDisplay.Columns.Add("MachineID", typeof(string));
            dtDisplay.Columns.Add("DeviceName", typeof(string));
            dtDisplay.Columns.Add("SerialNo", typeof(string));
            dtDisplay.Columns.Add("Model", typeof(string));
            try
            {
                DataRow drNew;
                foreach (DataRow r in dt.Rows)
                {
                    drNew = dtDisplay.NewRow();
                    // The stored "No" comes from the source "count" column, but
                    // gridControl1_CustomColumnDisplayText replaces what is shown with the row
                    // position.
                    drNew["No"] = r["count"];
                    drNew["MachineID"] = r[AppLib.Data.FieldName.DevMachine.MachineID].ToString();
                    drNew["DeviceName"] = r[AppLib.Data.FieldName.DevMachine.DeviceName].ToString();
                    drNew["SerialNo"] = r[AppLib.Data.FieldName.DevMachine.SerialNo].ToString();
                    drNew["Model"] = r[AppLib.Data.FieldName.DevMachine.Model].ToString();
                    dtDisplay.Rows.Add(drNew);
                }
                this.gridControl1.ItemsSource = dtDisplay;
                // The message shows the number of source rows before the translated suffix, and
                // the result area opens only after binding succeeds.
                tblResult.Text = dt.Rows.Count.ToString() + " " + AppLib.lib.clsFuncs.PopulateMultilangual("の装置を検索しました。");
                SetLayout(true);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "WK004", "Function name={0}\r\n{1}", ex.ToString());
            }
        }

        /// <summary>
        /// Display Message
        /// </summary>
        /// <param name="sMessage">Message</param>
        private void ShowMessage(string sMessage)
        {
            MainWindow.ShowMessageBox(sMessage, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Set IsEnabled property
        /// </summary>
        /// <param name="bFlag">bFlag</param>
        private void SetIsEnabled(bool bFlag)
        {
            // The Cancel button is not included, so it stays enabled while the search runs.
            this.txtMachine.IsEnabled = bFlag;
            this.txtDeviceName.IsEnabled = bFlag;
            this.txtSerialNo.IsEnabled = bFlag;
            this.txtModel.IsEnabled = bFlag;
            this.btnSearch.IsEnabled = bFlag;
        }

        /// <summary>
        /// Locate node
        /// </summary>
        private void LocateNode(string sMachineID)
        {
            // The window closes after the search whether a node was found, none matched, or an
            // exception was logged.
            this.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                // The search starts from the first item of the main window's tree; a failed cast
                // or an empty tree ends up in the catch.
                var parentNode = (System.Windows.Controls.TreeViewItem)MainWindow.selected_treeview.Items[0];
                LocateNode(sMachineID, parentNode);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "WK006", "Function name={0}\r\n{1}", ex.ToString());
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
            this.Close();
        }

        /// <summary>
        /// Locate node
        /// </summary>
        private void LocateNode(string sMachineID, System.Windows.Controls.TreeViewItem parentNode)
        {
            try
            {
                // This is a depth-first search. The return after a match leaves only the current
                // call, and the enclosing calls go on through their remaining items.
                var childrenNodes = parentNode.Items;
                foreach (System.Windows.Controls.TreeViewItem node in childrenNodes)
                {
                    // Tag is read as an object array. Index 3 equal to the device type marks a device
                    // leaf and index 0 holds its machine ID. Any other value is treated as a folder and
                    // searched recursively. A Tag that is not an array with at least four entries
                    // throws, and the catch below ends the search of that branch.
                    if (((object[])node.Tag)[3].ToString().Equals(clsMapping.NodeType_Device))
                    {
                        if (((object[])node.Tag)[0].ToString().Equals(sMachineID))
                        {
                            MainWindow.selectedNode = node;
                            // The shared main-window state is updated before the node is selected,
                            // focused and scrolled into view.
                            MainWindow.SelectedMachineID = AppLib.lib.clsCommon.ToInt(sMachineID);
                            node.IsSelected = true;
                            node.Focus();
                            node.BringIntoView();
                            return;
                        }
                    }
                    else
                    {
                        LocateNode(sMachineID, node);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "WK007", "Function name={0}\r\n{1}", ex.ToString());
            }
        }

        #endregion メソッド

        #region xamlのイベント
        /// <summary>
        /// Search button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens while MainWindow.IsServerConfigurationChange() returns true.
            if (MainWindow.IsServerConfigurationChange()) return;

            string sMachine = string.Empty;
            string sDeviceName = string.Empty;
            string sSerialNo = string.Empty;
            string sModel = string.Empty;

            try
            {
                // The inputs are trimmed, so a field holding only spaces counts as empty in the
                // check below.
                sMachine = this.txtMachine.Text.Trim();
                sDeviceName = this.txtDeviceName.Text.Trim();
                sSerialNo = this.txtSerialNo.Text.Trim();
                sModel = this.txtModel.Text.Trim();

                // At least one criterion must be filled in; the early return comes before the
                // inputs are disabled, so nothing needs restoring.
                if (string.IsNullOrEmpty(sMachine) && string.IsNullOrEmpty(sDeviceName) && string.IsNullOrEmpty(sSerialNo) && string.IsNullOrEmpty(sModel))
                {
                    ShowMessage(AppLib.lib.clsFuncs.PopulateMultilangual("最低１つの条件を指定してください。"));
                    return;
                }
                this.Cursor = System.Windows.Input.Cursors.Wait;
                // The inputs stay disabled for the whole synchronous search and are turned back on
                // below, even after a logged exception.
                SetIsEnabled(false);

                SearchDevice(sMachine, sDeviceName, sSerialNo, sModel);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "WK005", "Function name={0}\r\n{1}", ex.ToString());
            }

            SetIsEnabled(true);
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Display line number.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridControl1_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // RowHandle counts from zero, so the first row shows 1, numbering the rows as they
            // appear in the grid.
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// Double-click the grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridControl1_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            // A negative handle means the pointer is not on a data row, so double-clicks elsewhere
            // in the grid are ignored.
            int rowHandle = this.gridControl1.View.GetRowHandleByMouseEventArgs(e);
            if (rowHandle < 0) return;

            string sMachineID = string.Empty;
            try
            {
                // The machine ID is read from the focused row's "MachineID" cell, and LocateNode
                // then closes the window.
                sMachineID = this.gridControl1.GetFocusedRowCellValue("MachineID").ToString();
                LocateNode(sMachineID);
            }
            catch (Exception ex)
            {
                // Failures here are logged under WK008, and the dialog stays open.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "WK008", "Function name={0}\r\n{1}", ex.ToString());
            }
        }
        #endregion xamlのイベント
    }
}

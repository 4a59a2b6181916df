/*
 * Shows a device picker dialog that loads a device table shaped by the constructor flags, adds a
 * boolean IsChecked column to it, and pre-checks the devices named in a comma-separated serial or
 * IP string. ListDevices holds the selection as keys: the serial number, or the IP address when
 * the serial is blank. It is shared by every way of checking rows: the row checkbox, the header
 * checkbox, key-plus-click gestures and searches. Each search binds the grid to a filtered copy of
 * DeviceTable, so ListDevices, not the grid, is the lasting selection. On OK the keys and device
 * names are joined into comma-separated strings and exposed through the read-only properties.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

#endregion

namespace Ingress.reports.popup
{
    /// <summary>
    /// Interaction logic for wDevice.xaml
    /// </summary>
    public partial class wDevice
    {
        #region "Field Declaration"

        /// <summary>
        /// Selected device keys with no duplicates when added through ListAddItem. OK reads this
        /// list, so it must stay in step with the IsChecked cells.
        /// </summary>
        private readonly List<string> ListDevices;

        /// <summary>
        /// Full unfiltered device table from the data layer. Search results are copies of it, so
        /// checking a row in a search result does not change this table's rows.
        /// </summary>
        private DataTable DeviceTable;

        /// <summary>
        /// Name of the key currently held in the search box or grid, or empty when none is held.
        /// grdDevice_MouseDown reads it to pick a gesture.
        /// </summary>
        private string Key;

        private string strDeviceName;
        private string strSerialNo;

        private bool SelectedAll;
        private bool bMustSelectOne;
        private bool bHideDeviceNullSerialNo;
        private bool bHideDeviceController;
        private bool bShowOnlyUserRoleDoorGroup;
        private bool bHideAWDMSDevice;

        /// <summary>
        /// Number of rows loaded at start. OK compares it with the selection count to decide
        /// whether to report the selection as "Select All".
        /// </summary>
        private int FilterCount;

        #endregion

        #region "Constructor"

        /// <summary>
        /// Defaults are assigned before InitializeComponent, then the arguments are stored so
        /// LoadDefault can use them. After loading, SelectedAll and strSerialNo are reset, so the
        /// properties report only what OK sets. A cancelled dialog leaves DevSerialNo empty and
        /// AllSelected false.
        /// </summary>
        public wDevice(string serialno, bool selected, bool MustSelectOne, bool HideDeviceNullSerialNo, bool HideDeviceController = false, bool ShowOnlyUserRoleDoorGroup = false, bool HideAWDMSDevice = false)
        {
            try
            {
                ListDevices = new List<string>();

                DeviceTable = new DataTable();
                Key = string.Empty;
                strSerialNo = string.Empty;
                strDeviceName = string.Empty;
                SelectedAll = false;
                bMustSelectOne = false;
                bHideDeviceNullSerialNo = false;
                FilterCount = 0;
                bHideDeviceController = false;
                bShowOnlyUserRoleDoorGroup = false;
                bHideAWDMSDevice = false;

                InitializeComponent();

                strSerialNo = serialno;
                SelectedAll = selected;
                bMustSelectOne = MustSelectOne;
                bHideDeviceNullSerialNo = HideDeviceNullSerialNo;
                bHideDeviceController = HideDeviceController;
                bShowOnlyUserRoleDoorGroup = ShowOnlyUserRoleDoorGroup;
                bHideAWDMSDevice = HideAWDMSDevice;

                PopulatedMultilangual();
                LoadDefault();

                SelectedAll = false;
                strSerialNo = string.Empty;

                WindowHelper.InitializeWindow(this);
            }
            catch { }
        }

        /// <summary>
        /// Grid columns are set by index: column 0 is the checkbox column, and columns 1 to 5 are
        /// name, serial, IP, port and type.
        /// </summary>
        protected void PopulatedMultilangual()
        {
            try
            {
                btnOK.Content = clsLanguage.Label_OK;
                btnCancel.Content = clsLanguage.Label_Cancel;

                Title = clsFuncs.PopulateMultilangual("Select Device");

                string sIp = clsFuncs.PopulateMultilangual("Ip Address");

                string sSerial = clsFuncs.PopulateMultilangual("Serial No.");

                string sDeviceName = clsFuncs.PopulateMultilangual("Device Name");

                grdDevice.Columns[1].Header = sDeviceName;

                grdDevice.Columns[2].Header = sSerial;

                grdDevice.Columns[3].Header = sIp;

                grdDevice.Columns[4].Header = clsFuncs.PopulateMultilangual("Port");

                grdDevice.Columns[5].Header = clsFuncs.PopulateMultilangual("Device Type");

                lblSearch.Text = clsFuncs.PopulateMultilangual("Search By");

                btnSearch.Content = clsFuncs.PopulateMultilangual("Search");

                // The same localized strings become the search options, so the combo's indexes 0,
                // 1 and 2 match the column mapping in SearchDevice.
                LoadDropdownList(sIp, sSerial, sDeviceName);

            }
            catch { }
        }

        protected void LoadDropdownList(string sIp, string sSerial, string sDeviceName)
        {
            try
            {
                cboOption.Items.Clear();
                cboOption.Items.Add(sDeviceName);
                cboOption.Items.Add(sSerial);
                cboOption.Items.Add(sIp);
                cboOption.SelectedItem = sDeviceName;
                cboOption.Text = sDeviceName;
            }
            catch { }
        }

        /// <summary>
        /// The data source is called with the four hide/show flags. IsChecked defaults to false, so
        /// only AutoCheckSelectedDevice decides the starting checks.
        /// </summary>
        protected void LoadDefault()
        {
            try
            {
                DeviceTable = AppLib.Data.Function.GetDeviceFilterWindow(bHideDeviceNullSerialNo, bHideDeviceController, bShowOnlyUserRoleDoorGroup, bHideAWDMSDevice);
                DeviceTable.Columns.Add(new DataColumn("IsChecked") { DataType = typeof(bool), DefaultValue = false });

                AutoCheckSelectedDevice();

                FilterCount = DeviceTable.Rows.Count;
                grdDevice.ItemsSource = DeviceTable;
                grdDevice.RefreshData();
            }
            catch { }
        }

        /// <summary>
        /// When everything was pre-selected, every row is checked through SetControlCheckStatus,
        /// which also fills ListDevices. Otherwise each trimmed token of strSerialNo is recorded in
        /// ListDevices, whether or not a row matches it.
        /// </summary>
        protected void AutoCheckSelectedDevice()
        {
            try
            {
                if (SelectedAll)
                {
                    SetControlCheckStatus(DeviceTable, true);
                    SetHeaderChecked(SelectedAll);
                }
                else
                {
                    string[] sList = strSerialNo.Split(',');

                    foreach (string str in sList)
                    {
                        string sData = str.TrimStart().TrimEnd();

                        ListDevices.Add(sData);

                        foreach (DataRow drrow in DeviceTable.Rows)
                        {
                            string sName = sData.Contains('.') ? drrow["IP Address"].ToString() : drrow["Serial No."].ToString();

                            if (sName == sData)
                            {
                                drrow["IsChecked"] = true;
                                break;
                            }
                        }

                    }

                    SetHeaderChecked(false);
                }
            }
            catch { }
        }

        /// <summary>
        /// Checks or unchecks rows and keeps ListDevices in step with them. With an empty search
        /// box, checking rebuilds the list from every row of dt, and unchecking clears the list and
        /// every DeviceTable row. With search text, only the rows of dt (the filtered copy) are
        /// added to or removed from the list, so selections outside the filter are kept.
        /// </summary>
        protected void SetControlCheckStatus(DataTable dt, bool status)
        {
            try
            {
                Cursor = Cursors.Wait;

                if (txtSearch.Text.Trim() == string.Empty)
                {
                    ListDevices.Clear();

                    if (status)
                    {
                        foreach (DataRow drRow in dt.Rows)
                        {
                            drRow["IsChecked"] = true;

                            // The key is the serial number, with a fallback to the IP address when
                            // the serial is blank. The same rule is used wherever a key is built
                            // from a row.
                            string serial = string.IsNullOrWhiteSpace(drRow["Serial No."].ToString()) ? drRow["IP Address"].ToString() : drRow["Serial No."].ToString();

                            ListAddItem(serial);
                        }
                    }
                    else
                    {
                        foreach (DataRow drRow in DeviceTable.Rows)
                        {
                            drRow["IsChecked"] = false;
                        }
                    }
                }
                else
                {
                    if (status)
                    {
                        foreach (DataRow drRow in dt.Rows)
                        {
                            drRow["IsChecked"] = true;

                            string serial = string.IsNullOrWhiteSpace(drRow["Serial No."].ToString()) ? drRow["IP Address"].ToString() : drRow["Serial No."].ToString();

                            ListAddItem(serial);
                        }
                    }
                    else
                    {
                        foreach (DataRow drRow in dt.Rows)
                        {
                            drRow["IsChecked"] = false;

                            string serial = string.IsNullOrWhiteSpace(drRow["Serial No."].ToString()) ? drRow["IP Address"].ToString() : drRow["Serial No."].ToString();

                            ListRemoveItem(serial);
                        }
                    }
                }

                grdDevice.ItemsSource = dt;
                grdDevice.RefreshData();
                grdDevice.View.CommitEditing();
                grdDevice.Focus();
            }
            catch { }
            // This runs outside the try, so the wait cursor is cleared even when an exception is
            // swallowed.
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Replaces the header template with a fresh checkbox in the given state. Its click is
        /// wired back to GridHeaderChecked_Checked.
        /// </summary>
        protected void SetHeaderChecked(bool status)
        {
            grdDevice.Columns[0].HeaderTemplate = WindowHelper.CheckBoxHeader(status, GridHeaderChecked_Checked);
        }

        private void GridHeaderChecked_Checked(object sender, MouseButtonEventArgs e)
        {
            CheckEdit edit = sender as CheckEdit;

            // Applies the inverse of the header checkbox's current value to every row of whichever
            // table is bound now, which is either the full table or a search result.
            SetControlCheckStatus(grdDevice.ItemsSource as DataTable, !edit.IsChecked.Value);
        }

        /// <summary>
        /// A checked row with a key adds that key and recomputes the header. An unchecked row, or a
        /// null key, removes the key and clears the header.
        /// </summary>
        private void GridChecked_Checked(bool status, string serial)
        {
            if (status && serial != null)
            {
                ListAddItem(serial);
                ChangeGridHeaderState();
            }
            else
            {
                ListDevices.Remove(serial);
                SetHeaderChecked(false);
            }
        }

        /// <summary>
        /// A linear scan keeps the list free of duplicates, so a key reached by several paths is
        /// counted once in OK.
        /// </summary>
        protected void ListAddItem(string str)
        {
            try
            {
                bool bFind = false;

                foreach (string dStr in ListDevices)
                {
                    if (dStr == str)
                    {
                        bFind = true;
                        break;
                    }
                }

                if (!bFind)
                {
                    ListDevices.Add(str);
                }
            }
            catch { }
        }

        /// <summary>
        /// Removes only the first occurrence of the key. A key that is not in the list leaves it
        /// unchanged.
        /// </summary>
        protected void ListRemoveItem(string str)
        {
            try
            {
                ListDevices.Remove(str);
            }
            catch { }
        }

        /// <summary>
        /// Returns early on blank search text, so clearing the box does not rebind the grid to the
        /// full table.
        /// </summary>
        protected void SearchDevice()
        {
            try
            {
                if (txtSearch.Text.Trim() == string.Empty) { return; }

                Cursor = Cursors.Wait;

                string sOptionSearch = "Device Name";

                // Index 1 searches by serial and index 2 by IP. Index 0, or no selection (-1),
                // searches by device name.
                switch (cboOption.SelectedIndex)
                {
                    case 1:
                        sOptionSearch = "Serial No.";
                        break;
                    case 2:
                        sOptionSearch = "IP Address";
                        break;
                    default:
                        sOptionSearch = "Device Name";
                        break;
                }

                DataView dataView = new DataView(DeviceTable);

                // Single quotes are doubled for the filter literal, and the % wildcards make this
                // a "contains" match. For example, O'Neil becomes [Device Name] LIKE '%O''Neil%'.
                dataView.RowFilter = "[" + sOptionSearch + "] LIKE '%" + txtSearch.Text.Trim().Replace("'", "''") + "%'";

                // ToTable returns a new table, so check marks set on these rows stay on the copy.
                // CheckSelectedItem restores them from ListDevices.
                DataTable dtTable = dataView.ToTable();

                CheckSelectedItem(dtTable);

                grdDevice.ItemsSource = dtTable;
                grdDevice.RefreshData();

                grdDevice.View.CommitEditing();

                DataRow[] UnCheckItem = dtTable.Select("IsChecked = 0");

                SetHeaderChecked(UnCheckItem.Length == dtTable.Rows.Count && dtTable.Rows.Count != 0);

            }
            catch { }
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Marks the first row whose serial equals each listed key. Matching uses the serial column
        /// only.
        /// </summary>
        protected void CheckSelectedItem(DataTable dt)
        {
            try
            {
                foreach (string sName in ListDevices)
                {

                    foreach (DataRow drrow in dt.Rows)
                    {
                        if (drrow["Serial No."].ToString() == sName)
                        {
                            drrow["IsChecked"] = true;
                            break;
                        }
                    }

                }
            }
            catch { }
        }

        /// <summary>
        /// Recomputes the header checkbox from the table currently bound to the grid, then commits
        /// any pending cell edit.
        /// </summary>
        protected void ChangeGridHeaderState()
        {
            try
            {
                DataTable dt = grdDevice.ItemsSource as DataTable;

                DataRow[] nCheckItem = dt.Select("IsChecked = 0");

                SetHeaderChecked(nCheckItem.Length == dt.Rows.Count && dt.Rows.Count != 0);

                grdDevice.View.CommitEditing();
                grdDevice.Focus();
            }
            catch { }
        }

        #endregion

        #region "Event Handler"

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With MustSelectOne set, an empty selection shows a warning and keeps the dialog
                // open.
                if (bMustSelectOne && ListDevices.Count == 0)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this),
                        clsFuncs.PopulateMultilangual("Please select at least one device to continue."),
                        SystemSettings.SoftwareName, MessageBoxButton.OK,
                        MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None);
                    return;
                }

                // When the selection count equals the number of rows loaded at start, both outputs
                // become the localized "Select All" text and AllSelected is true.
                if (FilterCount == ListDevices.Count)
                {
                    SelectedAll = true;
                    strDeviceName = strSerialNo = clsFuncs.PopulateMultilangual("Select All");
                }
                else
                {
                    SelectedAll = false;
                    strSerialNo = string.Empty;

                    foreach (string serial in ListDevices)
                    {
                        strSerialNo += serial + ",";

                        // The lookup column follows the same dot rule as AutoCheckSelectedDevice.
                        // A key with no matching row still appears in the serial string but adds
                        // no name.
                        string sField = serial.Contains('.') ? "[IP Address]" : "[Serial No.]";

                        DataRow[] drrow = DeviceTable.Select(sField + " = '" + serial.Replace("'", "''") + "'");

                        if (drrow.Length > 0)
                        {
                            strDeviceName += drrow[0]["Device Name"].ToString() + ",";
                        }
                    }

                    // Removes the final separator added by the loop.
                    strSerialNo = clsCommon.RemoveLastChar(strSerialNo, 1);
                    strDeviceName = clsCommon.RemoveLastChar(strDeviceName, 1);
                }

                DialogResult = true;
            }
            catch
            {
                // Any exception during assembly closes the dialog as cancelled.
                DialogResult = false;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            SearchDevice();
            grdDevice.Focus();
        }

        /// <summary>
        /// Runs the search on every edit, so the grid filters while the user types. A blank box is
        /// ignored by SearchDevice.
        /// </summary>
        private void txtSearch_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            SearchDevice();
        }

        #endregion

        #region "Key Handling"

        /// <summary>
        /// The key name is held until KeyUp clears it, so a mouse click made while the key is down
        /// can read it.
        /// </summary>
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            Key = e.Key.ToString();
        }

        private void txtSearch_KeyUp(object sender, KeyEventArgs e)
        {
            Key = string.Empty;
        }

        private void grdDevice_KeyDown(object sender, KeyEventArgs e)
        {
            Key = e.Key.ToString();
        }

        private void grdDevice_KeyUp(object sender, KeyEventArgs e)
        {
            Key = string.Empty;
        }

        /// <summary>
        /// Click gestures act only while a key is held. Enter or Space toggles the focused row. A
        /// or CapsLock unchecks every visible non-group row and then checks only the highlighted
        /// rows. In both cases ListDevices is updated to match.
        /// </summary>
        private void grdDevice_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (Key != string.Empty)
                {
                    // Batches the cell changes into one grid update. The finally block ensures
                    // EndDataUpdate runs even if a cell access throws.
                    grdDevice.BeginDataUpdate();
                    try
                    {

                    bool isChecked = grdDevice.GetFocusedRowCellValue("IsChecked").ToBoolean();
                    if (Key == "Enter" || Key == "Space")
                    {
                        // Single Check on Individual Row
                        grdDevice.SetFocusedRowCellValue("IsChecked", !isChecked);

                        string ssText = string.IsNullOrWhiteSpace(grdDevice.GetFocusedRowCellValue("Serial No.").ToString()) ? grdDevice.GetFocusedRowCellValue("IP Address").ToString() : grdDevice.GetFocusedRowCellValue("Serial No.").ToString();

                        // isChecked is the value before the toggle, so false means the row has
                        // just been checked and its key is added.
                        if (!isChecked)
                        {
                            ListAddItem(ssText);
                        }
                        else
                        {
                            ListRemoveItem(ssText);
                        }
                    }
                    else if (Key == "A" || Key == "CapsLock")
                    {
                        // Clear all without Selected Row
                        for (int i = 0; i < grdDevice.VisibleRowCount; i++)
                        {
                            int listSourceRowIndex = grdDevice.GetRowHandleByVisibleIndex(i);
                            // Group rows have no data cells, so they are skipped.
                            if (!grdDevice.IsGroupRowHandle(listSourceRowIndex))
                            {
                                grdDevice.SetCellValue(listSourceRowIndex, "IsChecked", false);

                                string ssText = string.IsNullOrWhiteSpace(grdDevice.GetCellValue(listSourceRowIndex, "Serial No.").ToString()) ? grdDevice.GetCellValue(listSourceRowIndex, "IP Address").ToString() : grdDevice.GetCellValue(listSourceRowIndex, "Serial No.").ToString();

                                ListRemoveItem(ssText);
                            }
                        }

                        // Select All highlighted Row Only
                        foreach (DataRowView drow in grdDevice.SelectedItems)
                        {
                            drow["IsChecked"] = true;

                            string ssText = string.IsNullOrWhiteSpace(drow["Serial No."].ToString()) ? drow["IP Address"].ToString() : drow["Serial No."].ToString();

                            ListAddItem(ssText);
                        }
                    }

                    }
                    finally
                    {
                        grdDevice.EndDataUpdate();
                    }

                    grdDevice.View.CommitEditing();
                    grdDevice.Focus();
                    
                    // Refreshes the header checkbox after the gesture has changed the checks.
                    ChangeGridHeaderState();
                }
            }
            catch { }
            
        }

        #endregion

        #region "Property"

        /// <summary>
        /// Comma-separated selected keys, or the localized "Select All" text. It is set only by OK.
        /// </summary>
        public string DevSerialNo
            => strSerialNo;

        /// <summary>
        /// Comma-separated device names for the selected keys, or the localized "Select All" text.
        /// </summary>
        public string DevName
            => strDeviceName;

        public bool AllSelected
            => SelectedAll;

        #endregion

        /// <summary>
        /// Reads the focused row's key and its IsChecked value after the click, then forwards them
        /// so ListDevices and the header follow the row checkbox.
        /// </summary>
        private void grdChkSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string serial = string.IsNullOrWhiteSpace(grdDevice.GetFocusedRowCellValue("Serial No.").ToString()) ? grdDevice.GetFocusedRowCellValue("IP Address").ToString() : grdDevice.GetFocusedRowCellValue("Serial No.").ToString();
                var isChecked = (bool)grdDevice.GetFocusedRowCellValue("IsChecked").ToBoolean();
                GridChecked_Checked(isChecked, serial);
                grdDevice.View.CommitEditing();
            }
            catch { }
        }
    }
}

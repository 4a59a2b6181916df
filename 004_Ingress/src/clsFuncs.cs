/*
 * Static helpers for a WPF screen that sort DataTable rows, filter and read a checkbox tree of
 * devices, mark rows in a DevExpress grid, probe the registry and map status brushes to icons. The
 * tree methods expect each TreeViewItem's Tag to be an object[] holding an id at index 0, display
 * text at 1 and a kind label at 3, and a StackPanel header holding a CheckBox named "cbxChecked".
 * The search methods walk the tree and call CheckZone or CheckArea on each item with a match flag
 * and the search text. The device readers join the checked ids into one comma-separated string for
 * clsSQL.Device_Get and map each returned row to a DeviceInfo. Most methods swallow exceptions, so
 * a malformed item ends the walk and returns whatever was gathered so far.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using AppLib.lib;
using AppLib.model;
using Ingress.lib;

namespace Ingress.Utilities
{
    partial class clsFuncs
    {
        #region -- DataRow --
        /// <summary>
        /// Returns a new table, always named "tmp", holding copies of the rows in result sorted
        /// ascending by column sSortBy with AlphanumComparator. The rows in dt are not changed.
        /// sSortBy must hold strings, because Field&lt;string&gt; throws InvalidCastException on
        /// other types.
        /// </summary>
        public static DataTable OrderByAlphanumeric(DataTable dt, DataRow[] result, string sSortBy)
        {
            // Clone copies the columns and constraints but no rows, so ImportRow below gets a
            // matching schema.
            DataTable dtTemp = dt.Clone();
            dtTemp.TableName = "tmp";
            // CopyToDataTable throws InvalidOperationException on an empty sequence, so an empty
            // result returns the empty clone here instead.
            if (result.Length == 0)
                return dtTemp;
            else
            {
                // ImportRow copies values and row state, so the source rows stay in dt.
                foreach (DataRow drow in result)
                    dtTemp.ImportRow(drow);

                var view = new DataView();
                view.Table = dtTemp;

                var comparer = new AlphanumComparator<string>();
                DataTable dt_ascending = view.Table.AsEnumerable().OrderBy(r => r.Field<string>(sSortBy), comparer).CopyToDataTable();

                // CopyToDataTable creates a table with a default name, so the name is set again to
                // match the empty branch.
                dt_ascending.TableName = "tmp";

                // The DataView only wraps the table; the caller gets dt_ascending itself.
                view.Table = dt_ascending;

                return view.Table;
            }
        }
        #endregion

        #region -- TreeView --
        /// <summary>
        /// Sets IsEnabled, not IsChecked, on every CheckBox in the header of each direct child of
        /// trAdapter; deeper levels are left alone. There is no try block here, so a child whose
        /// header is not a StackPanel makes stk null and the loop throws.
        /// </summary>
        public static void CheckAdapters(TreeViewItem trAdapter, bool isChecked)
        {
            foreach (TreeViewItem trItem in trAdapter.Items)
            {
                StackPanel stk = trItem.Header as StackPanel;
                foreach (object comp in stk.Children)
                {
                    if (comp is CheckBox)
                    {
                        CheckBox chb = comp as CheckBox;
                        chb.IsEnabled = isChecked;
                    }
                }
            }
        }

        /// <summary>
        /// Filters a two-level tree (top items, then their children) by case-insensitive text and
        /// lets CheckZone mark each child as matching or not. A child whose own checkbox is already
        /// checked stays marked, whatever the text. A child with a matching descendant is marked
        /// and expanded even if its own text does not match.
        /// </summary>
        public static void SearchAdapters(TreeView trAdaptership, string itemToSearch)
        {
            try
            {
                foreach (TreeViewItem trZone in trAdaptership.Items)
                {
                    foreach (TreeViewItem trArea in trZone.Items)
                    {
                        // Runs before the child's own test, so descendants are processed even when
                        // the child itself matches or is checked.
                        bool isAreaParent = SearchAreas(trArea, itemToSearch);
                        // Both sides are upper-cased to ignore case: "Main Gate" becomes "MAIN
                        // GATE", which contains "GATE". An empty search text matches every item,
                        // since Contains("") is true.
                        if (((object[])trArea.Tag)[1].ToString().ToUpper().Contains(itemToSearch.ToUpper()))
                        {
                            CheckZone(trArea, true, itemToSearch);
                        }
                        else
                        {
                            StackPanel stk = trArea.Header as StackPanel;
                            // FindLogicalNode returns null when no element carries that name, and
                            // the cast throws if the named element is not a CheckBox.
                            CheckBox chb = (CheckBox)LogicalTreeHelper.FindLogicalNode(stk, "cbxChecked");
                            if (chb != null && chb.IsChecked == true)
                            {
                                CheckZone(trArea, true, "");
                                // continue skips the expand step below, so a checked child is not
                                // expanded even if a descendant matched.
                                continue;
                            }
                            else
                                CheckZone(trArea, false, itemToSearch);
                        }
                        // This comes last so that it overrides the false mark set just above when
                        // the child's own text missed but a descendant hit.
                        if (isAreaParent)
                        {
                            CheckZone(trArea, true, "");
                            trArea.IsExpanded = true;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Applies the same text test recursively below trArea and returns true only when a direct
        /// child's own text matched. Deeper matches expand their own parent but do not set the
        /// return value. On an exception it returns whatever was found before the failure.
        /// </summary>
        public static bool SearchAreas(TreeViewItem trArea, string itemToSearch)
        {
            bool isAreaChild = false;
            try
            {
                foreach (TreeViewItem trItem in trArea.Items)
                {
                    if (((object[])trItem.Tag)[1].ToString().ToUpper().Contains(itemToSearch.ToUpper()))
                    {
                        CheckZone(trItem, true, itemToSearch);
                        isAreaChild = true;
                    }
                    else
                    {
                        StackPanel stk = trItem.Header as StackPanel;
                        CheckBox chb = (CheckBox)LogicalTreeHelper.FindLogicalNode(stk, "cbxChecked");
                        if (chb != null && chb.IsChecked == true)
                        {
                            CheckZone(trItem, true, "");
                            // Skips the recursion below, so the subtree of a checked item is not
                            // searched.
                            continue;
                        }
                        else
                            CheckZone(trItem, false, itemToSearch);
                    }

                    // Depth-first: each child's subtree is searched after the child's own test,
                    // and a hit there re-marks the child as matching and expands it.
                    bool isChildTag = SearchAreas(trItem, itemToSearch);
                    if (isChildTag)
                    {
                        CheckZone(trItem, true, "");
                        trItem.IsExpanded = true;
                    }
                }
                // SearchAdapters repeats this marking for its own children, so trArea can get
                // CheckZone(true, "") twice.
                if (isAreaChild)
                {
                    CheckZone(trArea, true, "");
                    trArea.IsExpanded = true;
                }
            }
            catch { }
            return isAreaChild;
        }

        /// <summary>
        /// Like SearchAdapters, but it uses CheckArea and first handles items whose kind label at
        /// Tag[3] is "Zone" or "گروه": their children are tested, and any child match marks and
        /// expands the item. Items of other kinds, and grouping items with no matching child, are
        /// then tested on their own text.
        /// </summary>
        public static void SearchZones(TreeView trAdaptership, string itemToSearch)
        {
            try
            {
                foreach (TreeViewItem trAdapter in trAdaptership.Items)
                {
                    foreach (TreeViewItem trZone in trAdapter.Items)
                    {
                        // Only these two literal labels select the child walk; any other label
                        // goes straight to the item's own text test.
                        if (((object[])trZone.Tag)[3].ToString() == "Zone" || ((object[])trZone.Tag)[3].ToString() == "گروه")
                        {
                            bool isZoneParent = false;
                            foreach (TreeViewItem trArea in trZone.Items)
                            {
                                if (((object[])trArea.Tag)[1].ToString().ToUpper().Contains(itemToSearch.ToUpper()))
                                {
                                    CheckArea(trArea, true, itemToSearch);
                                    isZoneParent = true;
                                }
                                else
                                {
                                    StackPanel stk = trArea.Header as StackPanel;
                                    CheckBox chb = (CheckBox)LogicalTreeHelper.FindLogicalNode(stk, "cbxChecked");
                                    if (chb != null && chb.IsChecked == true)
                                    {
                                        CheckArea(trArea, true, "");
                                        continue;
                                    }
                                    else
                                        CheckArea(trArea, false, itemToSearch);
                                }
                            }
                            if (isZoneParent)
                            {
                                CheckArea(trZone, true, "");
                                trZone.IsExpanded = true;
                                // Skips the item's own text test, so an item expanded for a
                                // matching child is not marked false afterwards.
                                continue;
                            }
                        }
                        // Grouping items with no matching child and items of all other kinds end
                        // up here.
                        if (((object[])trZone.Tag)[1].ToString().ToUpper().Contains(itemToSearch.ToUpper()))
                            CheckArea(trZone, true, itemToSearch);
                        else
                        {
                            StackPanel stk = trZone.Header as StackPanel;
                            CheckBox chb = (CheckBox)LogicalTreeHelper.FindLogicalNode(stk, "cbxChecked");
                            if (chb != null && chb.IsChecked == true)
                            {
                                CheckArea(trZone, true, "");
                                continue;
                            }
                            else
                                CheckArea(trZone, false, itemToSearch);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Collects the ids of checked devices under the first top-level item and loads their
        /// records. A child labelled exactly "Zone" contributes its checked children, and its own
        /// checkbox is not read. Any other child contributes itself when checked. isIdentityDevice
        /// is only ever set to true here, so the caller's starting value is kept when the second
        /// top-level box is unchecked.
        /// </summary>
        public static List<DeviceInfo> GetDevicesDataByItems(TreeView trAdaptership, ref bool isIdentityDevice)
        {
            List<DeviceInfo> lstDeviceInfo = new List<DeviceInfo>();

            string devices = string.Empty;
            try
            {
                // An empty tree throws here, and the catch below returns the empty list.
                TreeViewItem trZones = (TreeViewItem)trAdaptership.Items[0];
                foreach (TreeViewItem trZone in trZones.Items)
                {
                    CheckBox chbZone = (CheckBox)GetCheckBoxItem(trZone);
                    string st = ((object[])trZone.Tag)[3].ToString();
                    switch (st)
                    {
                        case "Zone":
                            {
                                foreach (TreeViewItem trArea in trZone.Items)
                                {
                                    CheckBox chbArea = (CheckBox)GetCheckBoxItem(trArea);
                                    if (chbArea.IsChecked == true)
                                        devices += ((object[])trArea.Tag)[0].ToString() + ", ";
                                }
                            }
                            break;
                        default:
                            {
                                if (chbZone.IsChecked == true)
                                    devices += ((object[])trZone.Tag)[0].ToString() + ", ";
                            }
                            break;
                    }
                }

                if (devices.Length > 0)
                {
                    // Cuts the trailing ", ": "3, 7, " becomes "3, 7". The length check above
                    // ensures at least one id and separator are present.
                    devices = devices.Remove(devices.Length - 2, 2);

                    using (DataTable dt = clsSQL.Device_Get(devices))
                        if (dt.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                DataRow row = dt.Rows[i];
                                DeviceInfo d = new DeviceInfo();
                                d.DeviceID = clsCommon.ToInt(row["DEVICE_ID"]);
                                d.DeviceName = row["DEVICE_NAME"].ToString();
                                d.ControllerFlag = row["CONTROLLER_FLAG"].ToString();
                                d.CommunicationMode = clsCommon.ToInt(row["COMMUNICATION_MODE"]);
                                // A non-empty DOMAIN takes priority over IP_ADDRESS as the address
                                // used for the device.
                                d.IPAddress = row["DOMAIN"].ToString() != string.Empty ? row["DOMAIN"].ToString() : row["IP_ADDRESS"].ToString();
                                d.URL = row["URL"].ToString();
                                d.Port = clsCommon.ToInt(row["PORT"]);
                                d.CommKey = row["COMM_KEY"].ToString();
                                d.MachineNo = clsCommon.ToInt(row["MACHINE_NO"]);
                                d.ComPort = AppLib.lib.clsFuncs.GetDeviceComPortBySerialPort(row["SERIAL_PORT"].ToString()).ToString();
                                d.Baudrate = clsCommon.ToInt(row["BAUDRATE"]);
                                d.SerialNo = row["SERIAL_NO"].ToString();
                                d.Model = row["MODEL"].ToString();
                                d.Firmware = row["FIRMWARE"].ToString();
                                lstDeviceInfo.Add(d);
                            }
                        }
                }

                // The second top-level item, when present, carries a single checkbox whose state
                // is reported through the ref flag.
                if (trAdaptership.Items.Count > 1)
                {
                    CheckBox chbIdentity = (CheckBox)GetCheckBoxItem(trAdaptership.Items[1] as TreeViewItem);
                    if (chbIdentity.IsChecked == true)
                    {
                        isIdentityDevice = true;
                    }
                }
            }
            catch { }

            return lstDeviceInfo;
        }

        /// <summary>
        /// Works like GetDevicesDataByItems, but it appends the ids to the caller's devices string
        /// instead of a local one, so the trimmed list is handed back. It also sets isNetDevice
        /// when any loaded device uses communication mode 10. Neither ref value is reset first: ids
        /// are added after any existing text, and isNetDevice is only ever set to true. There is no
        /// second top-level item check.
        /// </summary>
        public static List<DeviceInfo> GetDevicesIDByItems(TreeView trAdaptership, ref string devices, ref bool isNetDevice)
        {
            List<DeviceInfo> lstDeviceInfo = new List<DeviceInfo>();
            try
            {
                TreeViewItem trZones = (TreeViewItem)trAdaptership.Items[0];
                foreach (TreeViewItem trZone in trZones.Items)
                {
                    CheckBox chbZone = (CheckBox)GetCheckBoxItem(trZone);
                    string st = ((object[])trZone.Tag)[3].ToString();
                    switch (st)
                    {
                        case "Zone":
                            {
                                foreach (TreeViewItem trArea in trZone.Items)
                                {
                                    CheckBox chbArea = (CheckBox)GetCheckBoxItem(trArea);
                                    if (chbArea.IsChecked == true)
                                        devices += ((object[])trArea.Tag)[0].ToString() + ", ";
                                }
                            }
                            break;
                        default:
                            {
                                if (chbZone.IsChecked == true)
                                    devices += ((object[])trZone.Tag)[0].ToString() + ", ";
                            }
                            break;
                    }
                }

                if (devices.Length > 0)
                {
                    // The same two-character trim as in GetDevicesDataByItems, applied to the
                    // caller's string.
                    devices = devices.Remove(devices.Length - 2, 2);

                    using (DataTable dt = clsSQL.Device_Get(devices))
                        if (dt.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                DataRow row = dt.Rows[i];
                                DeviceInfo d = new DeviceInfo();
                                d.DeviceID = clsCommon.ToInt(row["DEVICE_ID"]);
                                d.DeviceName = row["DEVICE_NAME"].ToString();
                                d.ControllerFlag = row["CONTROLLER_FLAG"].ToString();
                                d.CommunicationMode = clsCommon.ToInt(row["COMMUNICATION_MODE"]);
                                d.IPAddress = row["DOMAIN"].ToString() != string.Empty ? row["DOMAIN"].ToString() : row["IP_ADDRESS"].ToString();
                                d.URL = row["URL"].ToString();
                                d.Port = clsCommon.ToInt(row["PORT"]);
                                d.CommKey = row["COMM_KEY"].ToString();
                                d.MachineNo = clsCommon.ToInt(row["MACHINE_NO"]);
                                d.ComPort = AppLib.lib.clsFuncs.GetDeviceComPortBySerialPort(row["SERIAL_PORT"].ToString()).ToString();
                                d.Baudrate = clsCommon.ToInt(row["BAUDRATE"]);
                                d.SerialNo = row["SERIAL_NO"].ToString();
                                d.Model = row["MODEL"].ToString();
                                d.Firmware = row["FIRMWARE"].ToString();
                                lstDeviceInfo.Add(d);
                                // One device with this mode is enough, and later devices cannot
                                // clear the flag.
                                if (d.CommunicationMode == 10)
                                    isNetDevice = true;
                            }
                        }
                }
            }
            catch { }
            return lstDeviceInfo;
        }

        #endregion

        #region -- GRID --
        /// <summary>
        /// Changes the CHECKED column between BeginDataUpdate and EndDataUpdate. "ToggleFocused" or
        /// "Toggle" flips the focused row. "CheckSelected" or "Selected" clears every visible data
        /// row and then checks the selected ones. An empty or unrecognised action does nothing.
        /// </summary>
        public static void CheckGridRows(GridControl grid, string action)
        {
            try
            {
                grid.BeginDataUpdate();
                if (action != "")
                {
                    // Read before branching; the toggle branch uses it, and ToBoolean turns the
                    // stored cell value into a bool.
                    bool isChecked = clsCommon.ToBoolean(grid.GetFocusedRowCellValue("CHECKED"));
                    if (action == "ToggleFocused" || action == "Toggle")
                    {
                        grid.SetFocusedRowCellValue("CHECKED", !isChecked);
                    }
                    else if (action == "CheckSelected" || action == "Selected")
                    {
                        // Visible indexes include group rows, so their handles are filtered out
                        // before CHECKED is written.
                        for (int i = 0; i < grid.VisibleRowCount; i++)
                        {
                            int rowHandle = grid.GetRowHandleByVisibleIndex(i);
                            if (!grid.IsGroupRowHandle(rowHandle))
                                grid.SetCellValue(rowHandle, "CHECKED", false);
                        }
                        // Selected items are cast to DataRowView, so the grid must be bound to a
                        // DataTable or DataView. Otherwise the cast throws and the rows cleared
                        // above stay unchecked.
                        foreach (DataRowView row in grid.SelectedItems)
                        {
                            row["CHECKED"] = true;
                        }
                    }
                }
            }
            catch { }
            // Placed after the catch so that it always balances BeginDataUpdate, even when an
            // action throws.
            grid.EndDataUpdate();
            grid.View.CommitEditing();
        }

        /// <summary>
        /// Builds a table with one column per property that TypeDescriptor reports for T and one
        /// row per item. Nullable types are unwrapped, because DataColumn rejects
        /// Nullable&lt;T&gt;: an int? Age property becomes an int column. A null value is stored as
        /// DBNull. An empty list gives a table with columns and no rows.
        /// </summary>
        public static DataTable ConvertToDataTable<T>(IList<T> data)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable();
            foreach (PropertyDescriptor prop in properties)
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);

            foreach (T item in data)
            {
                DataRow row = table.NewRow();
                foreach (PropertyDescriptor prop in properties)
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }
        #endregion

        #region -- Registry --
        /// <summary>
        /// Reports true only when Excel's App Paths key exists under HKLM. The first test reads the
        /// CurVer default value, such as "Excel.Application.16", splits it on '.' and takes the
        /// last part, and 16 is greater than 12. When that fails, the registered path to excel.exe
        /// is checked instead.
        /// </summary>
        public static bool IsOfficeInstalled()
        {
            try
            {
                RegistryKey appPathKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\excel.exe");
                RegistryKey versionKey = Registry.ClassesRoot.OpenSubKey(@"Excel.Application\CurVer");
                if (appPathKey != null)
                {
                    if (versionKey != null)
                    {
                        string[] parts = versionKey.GetValue(null).ToString().Split('.');
                        if (clsCommon.ToInt(parts[parts.Length - 1]) > 12)
                            return true;
                    }
                    string path = appPathKey.GetValue(null).ToString();
                    // Each pair must match in case: "Office" with "EXCEL", or "office" with
                    // "excel". A mixed pair such as "Office" with "excel" fails.
                    if ((path.Contains("Office") && path.Contains("EXCEL")) || (path.Contains("office") && path.Contains("excel")))
                        return true;
                    return false;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Checks only whether the settings key can be opened under HKLM; no values are read. An
        /// access error counts as absent.
        /// </summary>
        public static bool IsRegistryKeyPresent()
        {
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Ingress\Settings");
                if (key != null)
                    return true;
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region -- Images --
        /// <summary>
        /// Compares by reference with the shared Brushes instances, which return the same object on
        /// every call. A new SolidColorBrush of the same colour therefore falls through to
        /// default.png, and null gives none.png.
        /// </summary>
        public static BitmapImage GetImageByBrush(SolidColorBrush brush)
        {
            BitmapImage image;
            if (brush == null)
                image = new BitmapImage(new Uri("/Images/Status/none.png", UriKind.Relative));
            else if (brush == Brushes.DarkGray)
                image = new BitmapImage(new Uri("/Images/Status/dark_gray.png", UriKind.Relative));
            else if (brush == Brushes.Violet)
                image = new BitmapImage(new Uri("/Images/Status/violet.png", UriKind.Relative));
            else if (brush == Brushes.Aqua)
                image = new BitmapImage(new Uri("/Images/Status/aqua.png", UriKind.Relative));
            else if (brush == Brushes.Blue)
                image = new BitmapImage(new Uri("/Images/Status/blue.png", UriKind.Relative));
            else if (brush == Brushes.LightGreen)
                image = new BitmapImage(new Uri("/Images/Status/light_green.png", UriKind.Relative));
            else if (brush == Brushes.Green)
                image = new BitmapImage(new Uri("/Images/Status/green.png", UriKind.Relative));
            else if (brush == Brushes.Yellow)
                image = new BitmapImage(new Uri("/Images/Status/yellow.png", UriKind.Relative));
            else if (brush == Brushes.Orange)
                image = new BitmapImage(new Uri("/Images/Status/orange.png", UriKind.Relative));
            else if (brush == Brushes.Red)
                image = new BitmapImage(new Uri("/Images/Status/red.png", UriKind.Relative));
            else
                image = new BitmapImage(new Uri("/Images/Status/default.png", UriKind.Relative));
            // A new BitmapImage is created on every call; nothing is cached.
            return image;
        }
        #endregion
    }
}

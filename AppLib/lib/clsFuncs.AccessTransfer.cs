using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        // The device trees of the access transfer windows: the first top item holds a check box
        // item per device (its Tag the device ID); a second top item, when a window adds one,
        // stands for the online service (ADMS).

        /// <summary>Lays a window out in the reading direction of the chosen language.</summary>
        public static void InitWindow(Window window)
        {
            window.FlowDirection = IsRightToLeftLanguage() ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        /// <summary>Fills the tree with the devices to send to: one top item holding an item per enabled device.</summary>
        public static void ImportCheckboxTreeStyle(TreeView tree)
        {
            tree.Items.Clear();
            TreeViewItem root = Controller_CreateTreeViewItem(PopulateMultilangual("Device"), null, true, false);
            root.Tag = 0;
            using (DataTable dtDevice = clsSQL.Device_GetTransferList())
            {
                foreach (DataRow dr in dtDevice.Rows)
                {
                    TreeViewItem item = Controller_CreateTreeViewItem(dr["DeviceName"].ToString(), null, false, false);
                    item.Tag = clsCommon.ToInt(dr["DeviceID"]);
                    root.Items.Add(item);
                }
            }
            tree.Items.Add(root);
        }

        /// <summary>Fills the tree with the devices to send to (as ImportCheckboxTreeStyle), every item collapsed.</summary>
        public static void Device_FixTreeExpandIssue(TreeView tree)
        {
            ImportCheckboxTreeStyle(tree);
            foreach (object objItem in tree.Items)
                Tree_Collapse(objItem as TreeViewItem);
        }

        /// <summary>The devices whose boxes are checked; isADMS tells whether the online service's item is checked.</summary>
        public static List<DeviceInfo> Tree_GetDevices(TreeView tree, ref bool isADMS)
        {
            List<DeviceInfo> lstDevice = new List<DeviceInfo>();
            if (tree.Items.Count > 0)
                AddCheckedDevices(tree.Items[0] as TreeViewItem, lstDevice);
            isADMS = tree.Items.Count > 1 && Tree_GetCheckbox(tree.Items[1] as TreeViewItem)?.IsChecked == true;
            return lstDevice;
        }

        /// <summary>The devices whose boxes are checked; isADMS tells whether the online service's item is checked.</summary>
        public static List<DeviceInfo> Device_GetSelected(TreeView tree, out bool isADMS)
        {
            isADMS = false;
            return Tree_GetDevices(tree, ref isADMS);
        }

        private static void AddCheckedDevices(TreeViewItem item, List<DeviceInfo> lstDevice)
        {
            if (item == null)
                return;
            foreach (object objChild in item.Items)
            {
                TreeViewItem child = objChild as TreeViewItem;
                if (child?.Tag is int iDeviceID && iDeviceID > 0 && Tree_GetCheckbox(child)?.IsChecked == true)
                    lstDevice.Add(GetDeviceInfo(iDeviceID));
                AddCheckedDevices(child, lstDevice);
            }
        }

        /// <summary>Shows the items (below the top items) whose text holds the search text, any case; all of them for an empty text.</summary>
        public static void Tree_Search(TreeView tree, string sText)
        {
            foreach (object objItem in tree.Items)
                SearchItems(objItem as TreeViewItem, (sText ?? string.Empty).Trim());
        }

        /// <summary>Shows the items (below the top items) whose text holds the search text, any case; all of them for an empty text.</summary>
        public static void Device_SearchTreeViewItemContent(TreeView tree, string sText)
        {
            Tree_Search(tree, sText);
        }

        private static void SearchItems(TreeViewItem item, string sText)
        {
            if (item == null)
                return;
            foreach (object objChild in item.Items)
            {
                TreeViewItem child = objChild as TreeViewItem;
                if (child == null)
                    continue;
                bool isMatch = sText.Length == 0 || GetItemText(child).IndexOf(sText, StringComparison.OrdinalIgnoreCase) >= 0;
                child.Visibility = isMatch ? Visibility.Visible : Visibility.Collapsed;
                SearchItems(child, sText);
            }
        }

        /// <summary>Writes the number of items after the item's text ("Time Zone (3)"); the tooltip tells the number with the text given.</summary>
        public static void Tree_CountChildren(TreeViewItem item, int iCount, string sText)
        {
            SetItemText(item, GetBaseText(item) + " (" + iCount + ")");
            item.ToolTip = iCount + sText;
        }

        /// <summary>Writes how many of the item's items are checked after its text ("Time Zone (2/3)").</summary>
        public static void Tree_CountCheckedChild_InsertToHeader(TreeViewItem item)
        {
            int iChecked = 0;
            foreach (object objChild in item.Items)
            {
                if (Tree_GetCheckbox(objChild as TreeViewItem)?.IsChecked == true)
                    iChecked++;
            }
            SetItemText(item, GetBaseText(item) + " (" + iChecked + "/" + item.Items.Count + ")");
        }

        private static TextBlock GetItemTextBlock(TreeViewItem item)
        {
            if (item.Header is Panel panel)
            {
                foreach (UIElement child in panel.Children)
                {
                    if (child is TextBlock text)
                        return text;
                }
            }
            return null;
        }

        private static string GetItemText(TreeViewItem item)
        {
            return GetItemTextBlock(item)?.Text ?? item.Header?.ToString() ?? string.Empty;
        }

        /// <summary>The item's text as it was made, before any count was written after it.</summary>
        private static string GetBaseText(TreeViewItem item)
        {
            TextBlock text = GetItemTextBlock(item);
            if (text == null)
                return item.Header?.ToString() ?? string.Empty;
            if (text.Tag == null)
                text.Tag = text.Text;
            return text.Tag.ToString();
        }

        private static void SetItemText(TreeViewItem item, string sText)
        {
            TextBlock text = GetItemTextBlock(item);
            if (text != null)
                text.Text = sText;
            else
                item.Header = sText;
        }

        /// <summary>
        /// The holidays as the terminals take them: a row per day of each holiday (day, month,
        /// year), not repeated yearly (loop 0), type 0, with the holiday's time zone and its number
        /// on the terminal (ID, from 1).
        /// </summary>
        public static DataTable Holiday_GetGlobalization()
        {
            DataTable dtResult = new DataTable();
            foreach (string sColumn in new[] { clsConst.HolidayColumn_Day, clsConst.HolidayColumn_Month, clsConst.HolidayColumn_Year, clsConst.HolidayColumn_Loop, clsConst.HolidayColumn_Type, clsConst.HolidayColumn_TimeZone })
                dtResult.Columns.Add(sColumn, typeof(int));
            dtResult.Columns.Add(ClientCmd_Field.ID, typeof(int));
            using (DataTable dtHoliday = clsCommon.SQLDataTable("SELECT StartDate, EndDate, TimeZoneID FROM holiday ORDER BY StartDate"))
            {
                foreach (DataRow dr in dtHoliday.Rows)
                {
                    DateTime dtEnd = Convert.ToDateTime(dr["EndDate"]).Date;
                    for (DateTime dtDay = Convert.ToDateTime(dr["StartDate"]).Date; dtDay <= dtEnd; dtDay = dtDay.AddDays(1))
                        dtResult.Rows.Add(dtDay.Day, dtDay.Month, dtDay.Year, 0, 0, clsCommon.ToInt(dr["TimeZoneID"]), dtResult.Rows.Count + 1);
                }
            }
            return dtResult;
        }

        /// <summary>
        /// The holidays (rows as Holiday_GetGlobalization gives them) as the door controllers'
        /// holiday table: a line a day, "Holiday=yyyyMMdd", "HolidayType=" and "Loop=" joined by
        /// tabs, the lines by CR LF; empty for no rows.
        /// </summary>
        public static string Controller_GetHolidayFromDataTable(DataTable dtHoliday)
        {
            List<string> lstLine = new List<string>();
            foreach (DataRow dr in dtHoliday.Rows)
            {
                string sDate = clsCommon.ToInt(dr[clsConst.HolidayColumn_Year]).ToString("0000") + clsCommon.ToInt(dr[clsConst.HolidayColumn_Month]).ToString("00") + clsCommon.ToInt(dr[clsConst.HolidayColumn_Day]).ToString("00");
                lstLine.Add("Holiday=" + sDate + "\tHolidayType=" + clsCommon.ToInt(dr[clsConst.HolidayColumn_Type]) + "\tLoop=" + clsCommon.ToInt(dr[clsConst.HolidayColumn_Loop]));
            }
            return string.Join("\r\n", lstLine);
        }
    }
}

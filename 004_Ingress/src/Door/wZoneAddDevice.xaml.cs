/*
 * Shows a dialog where the user ticks devices to add to the zone selected in MainWindow. The
 * constructor reads the zone type, builds a tree with one root and a checkbox child per device,
 * then pre-ticks devices already in the zone. For zone types other than "1", it also pre-ticks the
 * devices returned by GetDeviceNotInZoneByZoneType. Ticking a box re-selects its tree item, and
 * the Selected handler adds the item to _lstSelectedItem or removes it. On OK, each queued device
 * that passes IsDeviceAllowAddIntoZone is added to the zone, appended to MainWindow.tvDeviceInZone
 * and written to the audit trail.
 */
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using Ingress.Device;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Door
{
    public partial class wZoneAddDevice : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Tree items whose checkboxes are ticked, which StoreDeviceIntoZone walks on OK.
        /// ListAddItem keeps at most one entry per device ID.
        /// </summary>
        private List<TreeViewItem> _lstSelectedItem;
        /// <summary>
        /// Zone type ID as a string, compared with "1", "3" and "5" below. It stays empty if the
        /// lookup in the constructor fails.
        /// </summary>
        private string _zoneTypeID;

        public wZoneAddDevice()
        {
            _lstSelectedItem = new List<TreeViewItem>();
            _zoneTypeID = string.Empty;
            try
            {
                InitializeComponent();
                // Must run before LoadDefaultDeviceUnderZone, which branches on _zoneTypeID.
                // Exceptions here are swallowed, so a failure leaves a partly built window.
                _zoneTypeID = AppLib.lib.clsFuncs.GetZoneTypeIDByZoneID(MainWindow.selectedNodeID.ToString());

                PopulateMultilangual();
                GenerateTreeView();
                // Runs after GenerateTreeView because it reads treeView.Items[0] and matches
                // against the device children built there.
                LoadDefaultDeviceUnderZone();

                TreeViewHelpers.ControlInvoker.ApplyWindowTheme(this);
            }
            catch (Exception ex) { }
        }

        protected void PopulateMultilangual()
        {
            Title = AppLib.lib.clsFuncs.PopulateMultilangual("Add Device");

            btnOK.Content = AppLib.lib.clsLanguage.Label_OK;
            lblDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Please select device to add.");
            btnCancel.Content = AppLib.lib.clsLanguage.Label_Cancel;
        }

        protected void GenerateTreeView()
        {
            try
            {
                treeView.Items.Clear();
                TreeViewItem tvItem = new TreeViewItem();
                tvItem.Header = TreeViewHelpers.ControlInvoker.BasicSetCheckBoxControl("DeviceName", AppLib.lib.clsFuncs.PopulateMultilangual("Device Information"), false, false, null);
                // The root's ID "-1" makes ListAddItem ignore it, so the header node is never
                // queued for adding.
                tvItem.Tag = new object[] { "-1", "-", null, "-1" };
                tvItem.ItemContainerStyle = FindResource("TVItemContainerStyleTransparant") as Style;

                treeView.ItemContainerStyle = FindResource("TVItemContainerStyleNormal") as Style;
                treeView.Items.Add(tvItem);

                AddJsonDevice(tvItem);
                tvItem.IsExpanded = true;
                tvItem.IsSelected = true;
            }
            catch (Exception ex)
            {

                AppLib.lib.clsFuncs.WriteErrorLog("wZoneAddDevice", "GenerateTreeView", "Exception Occured", ex.Message);
            }
        }
        private void AddJsonDevice(TreeViewItem treeroot)
        {
            // Each returned row becomes one enabled checkbox child of the root.
            using (DataTable dt = AppLib.lib.clsFuncs.GetAllTreeViewDeviceInfo_Ingressus())
            {
                foreach (DataRow row in dt.Rows)
                {
                    TreeViewItem tv = new TreeViewItem();
                    // The enabled checkbox is wired to chk_Click, which turns a tick into a tree
                    // selection.
                    tv.Header = TreeViewHelpers.ControlInvoker.BasicSetCheckBoxControl("chk", row["DeviceName"].ToString(), true, true, new RoutedEventHandler(chk_Click));
                    // Tag layout is [0] DeviceID, [1] DeviceName, [2] HardwareVersion, [3] "-1",
                    // [4] a resource string. Index 0 is matched when pre-ticking and
                    // de-duplicating, and index 1 becomes the name shown after adding.
                    tv.Tag = new object[] { row["DeviceID"].ToString(), row["DeviceName"].ToString(), row["HardwareVersion"].ToString(), "-1", StringResources.StringResources.GetString2(851404) };
                    tv.ItemContainerStyle = FindResource("ChkTVItemContainerStyleNormal") as Style;

                    treeroot.Items.Add(tv);

                }
            }
        }
        protected void LoadDefaultDeviceUnderZone()
        {
            try
            {
                using (DataTable dt = AppLib.lib.clsFuncs.GetAllDeviceUnderZone(MainWindow.selectedNodeID.ToString()))
                {
                    // Ticks every child whose Tag ID equals the row's first column, the ID of a
                    // device already in this zone. There is no break, so every child with that ID
                    // is ticked.
                    for (int i = 0; i <= dt.Rows.Count - 1; i++)
                    {
                        TreeViewItem rootItem = (TreeViewItem)treeView.Items[0];
                        foreach (TreeViewItem item in rootItem.Items)
                        {
                            if (((object[])item.Tag)[0].ToString() == dt.Rows[i][0].ToString())
                            {
                                TreeViewHelpers.ControlInvoker.SetCheckBoxStatus(item, true);
                            }
                        }
                    }
                }

                // For zone types other than "1", the devices from GetDeviceNotInZoneByZoneType are
                // ticked too; the inner loop stops at the first match.
                if (_zoneTypeID != "1")
                {
                    using (DataTable dt = AppLib.lib.clsFuncs.GetDeviceNotInZoneByZoneType(_zoneTypeID, MainWindow.selectedNodeID.ToString()))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            TreeViewItem rootItem = (TreeViewItem)treeView.Items[0];
                            foreach (TreeViewItem item in rootItem.Items)
                            {
                                if (((object[])item.Tag)[0].ToString() == row["DeviceID"].ToString())
                                {
                                    TreeViewHelpers.ControlInvoker.SetCheckBoxStatus(item, true);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            StoreDeviceInfo();
        }

        public void StoreDeviceInfo()
        {
            // When this check returns true, nothing is stored and the dialog stays open.
            if (MainWindow.IsServerConfigurationChange()) { return; }
            try
            {
                // With nothing queued, a warning is shown and the dialog stays open.
                if (_lstSelectedItem.Count == 0)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(851472)), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                }
                else
                {
                    StoreDeviceIntoZone();
                    // DialogResult is set only after StoreDeviceIntoZone returns. If it throws,
                    // the error is logged and the dialog stays open, although earlier devices in
                    // the loop may already have been added.
                    this.DialogResult = true;
                    this.Close();
                }

            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("StoreDeviceInfo", "btnOK_Click", "Exception Occured", ex.Message);
            }

        }
        protected void StoreDeviceIntoZone()
        {
            foreach (TreeViewItem item in _lstSelectedItem)
            {
                // The ID is converted with ToInt; a value of 0 is skipped on the next line.
                int DeviceID = AppLib.lib.clsCommon.ToInt(((object[])item.Tag)[0].ToString());
                string DeviceName = ((object[])item.Tag)[1].ToString();

                if (DeviceID == 0) { continue; }

                // A device refused for this zone and zone type is skipped silently, with no
                // message to the user.
                if (!AppLib.lib.clsFuncs.IsDeviceAllowAddIntoZone(MainWindow.selectedNodeID.ToString(), _zoneTypeID, DeviceID.ToString())) { continue; }

                // The tree and the audit trail change only when AddDeviceToZone reports success,
                // so a failed add leaves tvDeviceInZone unchanged.
                if (AppLib.lib.clsFuncs.AddDeviceToZone(MainWindow.selectedNodeID.ToString(), DeviceID.ToString()))
                {
                    TreeViewItem childItem = new TreeViewItem();
                    childItem.Header = TreeViewHelpers.ControlInvoker.BasicSetCheckBoxControl("Big16", DeviceName, false, false);
                    // The context menu depends on zone type and the matching remove privilege.
                    // Types other than "1", "3" and "5" get no context menu.
                    if (_zoneTypeID == "1") //Anti-Passback
                    {
                        if (AppLib.IngressLib.UserPrivilege.Device.Zone.Antipassback_RemoveDevice)
                            childItem.ContextMenu = Ingress.Device.DeviceManagement.cmsDevice_Remove;
                        else
                            childItem.ContextMenu = Ingress.Device.DeviceManagement.cmsDevice_DisableRemove;

                    }
                    else if (_zoneTypeID == "5") //Fire-Alarm
                    {
                        if (AppLib.IngressLib.UserPrivilege.Device.Zone.FireAlarm_RemoveDevice)
                            childItem.ContextMenu = Ingress.Device.DeviceManagement.cmsDevice_Remove;
                        else
                            childItem.ContextMenu = Ingress.Device.DeviceManagement.cmsDevice_DisableRemove;
                    }
                    else if (_zoneTypeID == "3") //Interlocking
                    {
                        if (AppLib.IngressLib.UserPrivilege.Device.Zone.Interlocking_RemoveDevice)
                            childItem.ContextMenu = Ingress.Device.DeviceManagement.cmsDevice_Remove;
                        else
                            childItem.ContextMenu = Ingress.Device.DeviceManagement.cmsDevice_DisableRemove;
                    }

                    // Tag layout for a child of tvDeviceInZone: ID, name, "-", "-", "Device".
                    childItem.Tag = new object[] { DeviceID.ToString(), DeviceName, "-", "-", "Device" };
                    childItem.IsExpanded = true;
                    childItem.ItemContainerStyle = FindResource("TVItemContainerStyleNormal") as Style;

                    MainWindow.tvDeviceInZone.Items.Add(childItem);
                    // The zone type is looked up again by zone ID for the audit mapping. The zone
                    // name comes from index 1 of the selected node's Tag, and the action is
                    // ClientLog_Action value 2.
                    WriteAuditTrail(AppLib.lib.clsFuncs.GetZoneTypeByZoneID(MainWindow.selectedNodeID.ToString()), MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "Device", DeviceID.ToString(), DeviceName, "", "", "", ((AppLib.lib.clsConst.ClientLog_Action)2).ToString());
                }
            }
            // Expands the zone's device list so newly added children are visible.
            MainWindow.tvDeviceInZone.IsExpanded = true;
        }

        /// <summary>
        /// Runs whenever a tree item becomes selected, which chk_Click forces on each tick. It
        /// syncs the list with the checkbox: checked adds, unchecked removes. Exceptions are
        /// swallowed, and the cursor is reset afterwards.
        /// </summary>
        private void treeView_Selected(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            try
            {

                TreeViewItem item = e.OriginalSource as TreeViewItem;
                // Items whose checkbox is disabled, such as the root, never change the list.
                if (TreeViewHelpers.ControlInvoker.IsCheckBoxEnabled(item))
                {
                    if (TreeViewHelpers.ControlInvoker.IsCheckBoxChecked(item))
                    {
                        ListAddItem(item);
                    }
                    else
                    {
                        //remove item
                        _lstSelectedItem.Remove(item);
                    }
                }
            }
            catch { }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Adds an item unless its Tag ID is "-1" or an item with the same ID is already queued.
        /// For example, a second item with ID "7" is ignored while the first is in the list.
        /// </summary>
        protected void ListAddItem(TreeViewItem item)
        {
            string type = ((object[])item.Tag)[0].ToString();
            if (type != "-1")
            {
                foreach (TreeViewItem li in _lstSelectedItem)
                {
                    if (type == ((object[])li.Tag)[0].ToString())
                    {
                        return;  //Don't add , to prevent duplication
                    }
                }

                _lstSelectedItem.Add(item);  //Add
            }
        }

        /// <summary>
        /// A right click selects the item under the pointer, which raises treeView_Selected.
        /// Marking the event handled stops further handling of the press.
        /// </summary>
        private void treeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            // The click source is usually an element inside the item, so the handler walks up to
            // its TreeViewItem; null means no item was hit.
            TreeViewItem item = TreeViewHelpers.ControlInvoker.GetParentTreeViewItem(e.OriginalSource as DependencyObject);
            if (item != null)
            {
                item.Focus();
                item.IsSelected = true;
                e.Handled = true;
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Runs when a device checkbox is clicked, routing the new tick state through
        /// treeView_Selected.
        /// </summary>
        protected void chk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Wait;
                TreeViewItem item = TreeViewHelpers.ControlInvoker.GetParentTreeViewItem(sender as DependencyObject);
                if (item != null)
                {
                    item.Focus();
                    // Clearing and then setting IsSelected makes the Selected event fire even if
                    // the item is already selected. Without this, re-ticking the current item
                    // would not update _lstSelectedItem.
                    item.IsSelected = false;
                    item.IsSelected = true;

                    e.Handled = true;
                }
                this.Cursor = Cursors.Arrow;
            }
            catch { }
        }

        /// <summary>
        /// Maps zone type "1" to "6" to its Client_DtlID name. Any other value leaves the ID empty,
        /// and the audit row is still written.
        /// </summary>
        protected void WriteAuditTrail(string zoneType, string id, string name, string child_Target, string child_TargetID, string child_TargetName,
                                   string field, string fromData, string toData, string remark)
        {
            string clientDtlID_Func = "";
            switch (zoneType)
            {
                case "1":
                    clientDtlID_Func = AppLib.lib.clsConst.Client_DtlID.WorkingZone_Antipassback.ToString();
                    break;
                case "2":
                    clientDtlID_Func = AppLib.lib.clsConst.Client_DtlID.WorkingZone_Elevator.ToString();
                    break;
                case "3":
                    clientDtlID_Func = AppLib.lib.clsConst.Client_DtlID.WorkingZone_Interlocking.ToString();
                    break;
                case "4":
                    clientDtlID_Func = AppLib.lib.clsConst.Client_DtlID.WorkingZone_MantrapDoor.ToString();
                    break;
                case "5":
                    clientDtlID_Func = AppLib.lib.clsConst.Client_DtlID.WorkingZone_FireAlarm.ToString();
                    break;
                case "6":
                    clientDtlID_Func = AppLib.lib.clsConst.Client_DtlID.WorkingZone_PartitionArea.ToString();
                    break;
            }
            AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.ClientDtl.ToString(), clientDtlID_Func, id, name, child_Target, child_TargetID, child_TargetName, field, fromData, toData, remark);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so no device is added.
            this.Close();
        }

    }
}

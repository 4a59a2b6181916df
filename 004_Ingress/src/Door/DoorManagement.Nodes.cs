/*
 * Builds and edits the nodes of the door-management tree view. The loaders create TreeViewItems
 * for devices, readers, cameras and permanent door-open time zones. Each node carries an object[]
 * Tag whose [0] id, [1] name and [3] kind later code reads back, plus a context menu chosen by
 * kind. SetCurrentItemInEditMode works on MainWindow.selectedNode. Called with true, it swaps the
 * name label for an editable TextBox. Called with false, it checks the typed text and hands it to
 * one of the Rename methods, which write to the database, refresh Tag[1] and add an audit entry.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;

using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Door
{
    public partial class DoorManagement : UserControl, IComponentConnector
    {
        /// <summary>
        /// Adds one device node under parentnode. Its icon and context menu depend on deviceType,
        /// which is also stored at Tag[4] so later code can tell the kind apart.
        /// </summary>
        protected void LoadDeviceNode(TreeViewItem parentnode, Style treeStyle, string iddevice, string deviceType, string deviceName)
        {
            TreeViewItem node = new TreeViewItem();
            // Tag layout for device nodes is id, name, "-1", the device kind, then the device type; index
            // 4 is what distinguishes the FPC, Keylock and other branches later.
            node.Tag = new object[] { iddevice, deviceName, "-1", Glo.RowType.DOORDEVICE, deviceType };
            node.ItemContainerStyle = treeStyle;
            // Only the exact strings "FPC" and "Keylock" get dedicated icons and menus. Any other
            // value, including null, falls through to the generic slave icon and cmsDevice.
            if (deviceType == "FPC")
            {
                node.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader("hd_Controller.png", deviceName);
                node.ContextMenu = cmsControllerDevice;
            }
            else if (deviceType == "Keylock")
            {
                node.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader("RFM_Keylock.png", deviceName);
                node.ContextMenu = cmsKeylock;
            }
            else
            {
                node.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader("hd_slave.png", deviceName);
                node.ContextMenu = cmsDevice;
            }
            parentnode.Items.Add(node);
        }

        /// <summary>
        /// Adds a reader node. Its Tag has the same five-slot layout as a device node, with
        /// "Reader" fixed at [4], so rename code can recognise it from the Tag alone.
        /// </summary>
        protected void LoadSlaveNode(TreeViewItem parentnode, Style treeStyle, string idSlave, string slaveName, bool isControllerSlave)
        {
            TreeViewItem node = new TreeViewItem();
            node.Tag = new object[] { idSlave, slaveName, "-1", Glo.RowType.DOORDEVICE, "Reader" };
            node.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader("device_tag.png", slaveName);
            node.ItemContainerStyle = treeStyle;

            // Readers under a controller share the controller's context menu; all other readers
            // get the slave-reader menu.
            if (isControllerSlave)
                node.ContextMenu = cmsControllerDevice;
            else
                node.ContextMenu = cmsDeviceSlave;

            parentnode.Items.Add(node);
        }

        /// <summary>
        /// Adds one node under parentNode for each enabled camera row of dtCamera that belongs to
        /// doorID. If nothing matches, no node is added.
        /// </summary>
        protected void LoadCamera(DataTable dtCamera, TreeViewItem parentNode, Style treeStyle, string doorID)
        {
            // doorID is pasted into the DataTable filter as a bare literal. The expression only
            // parses when doorID is text that the filter syntax accepts as a value for Door_ID;
            // otherwise Select throws.
            DataRow[] objects = dtCamera.Select("Door_ID = " + doorID + " AND Enabled = 1");

            foreach (DataRow row in objects)
            {
                TreeViewItem node = new TreeViewItem();
                // Camera tags keep Server_indx at [4] in place of a device type, and use CAMERA as
                // the kind at [3].
                node.Tag = new object[] { row["Cam_ID"].ToString(), row["Cam_Name"].ToString(), "-1", Glo.RowType.CAMERA, row["Server_indx"].ToString() };
                node.ItemContainerStyle = treeStyle;
                // The visible label comes from Cam_Note, not Cam_Name, while Tag[1] keeps
                // Cam_Name.
                node.Header = TreeViewHelpers.ControlInvoker.BasicSetCheckBoxControl("cctv_concept_black", row["Cam_Note"].ToString(), false, false);
                node.ContextMenu = cmsCCTV;
                parentNode.Items.Add(node);
            }
        }

        #region Timezone TreeNode
        /// <summary>
        /// Creates the root node for time zones, fills it with one child per time-zone row, and
        /// adds it to treeView already expanded.
        /// </summary>
        protected void LoadTreeView_TimezoneNode(Style treeStyle)
        {
            TreeViewItem node = new TreeViewItem();
            node.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader("access_timezone.png", Jfb1mpZyvUT);
            // The root's id is "-1", so SetCurrentItemInEditMode skips it and the group itself
            // cannot be renamed. This tag has only four slots, so nothing may read [4] from it.
            node.Tag = new object[] { "-1", Jfb1mpZyvUT, null, "TimezoneGroup" };
            node.ContextMenu = cmsTimezoneGroup;
            node.ItemContainerStyle = treeStyle;

            // The children must be loaded before the tooltip line below, because the tooltip
            // counts node.Items.
            LoadTimezoneNode(node, treeStyle);

            // With three loaded time zones, for example, the tooltip reads "3 " followed by the
            // translated text for "time_zone(s)".
            node.ToolTip = node.Items.Count + " " + AppLib.lib.clsFuncs.PopulateMultilangual("time_zone(s)");

            treeView.Items.Add(node);
            node.IsExpanded = true;
        }

        /// <summary>
        /// Reads every permanent door-open time zone and adds one child per row. Rows whose
        /// TimezoneType is "Holiday" become holiday nodes; every other value becomes a door-cycle
        /// node.
        /// </summary>
        protected void LoadTimezoneNode(TreeViewItem parentNode, Style treeStyle)
        {
            // The using block disposes the DataTable once the nodes are built. Each node copies
            // what it needs into strings, so nothing keeps pointing at the table.
            using (DataTable dt = clsFuncs.GetAllPermenantDoorOpenTimezone_TreeView())
            {
                foreach (DataRow r in dt.Rows)
                {
                    if (r["TimezoneType"].ToString() == "Holiday")
                    {
                        TreeViewItem node = new TreeViewItem();
                        node.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader("calendar_exclude_weekend.png", r["DoorOpenTimezoneName"].ToString());
                        // Timezone tags hold id, name, "", then the holiday or time-zone kind (a holiday's rename also reads [4]).
                        node.Tag = new object[] { r["PermenantDoorOpenTimezone_ID"].ToString(), r["DoorOpenTimezoneName"].ToString(), "", Glo.RowType.TIMEZONEHOLIDAY, "" };
                        node.ContextMenu = cmsHolidayTimezone;
                        node.ItemContainerStyle = treeStyle;
                        parentNode.Items.Add(node);
                    }
                    else
                    {
                        TreeViewItem node = new TreeViewItem();
                        node.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader("access_timezone.png", r["DoorOpenTimezoneName"].ToString());
                        // Door-cycle tags have four slots only. Any code that reads [4] must not
                        // receive these nodes.
                        node.Tag = new object[] { r["PermenantDoorOpenTimezone_ID"].ToString(), r["DoorOpenTimezoneName"].ToString(), "", Glo.RowType.DOORCYCLE };
                        node.ContextMenu = cmsTimezone;
                        node.ItemContainerStyle = treeStyle;
                        parentNode.Items.Add(node);
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// Turns inline rename on or off for MainWindow.selectedNode. The header must be a
        /// StackPanel holding a TextBox named "textBlockEdit" and a TextBlock named
        /// "txtBlockName1". If either is missing, the null access is caught below and reported as
        /// an unexpected error.
        /// </summary>
        protected void SetCurrentItemInEditMode(bool EditMode, bool isShowDetails)
        {
            try
            {
                // Nodes whose id is "-1", such as the time-zone group root, are never edited.
                // Neither are nodes whose header is not a StackPanel.
                if (MainWindow.selectedNode != null && MainWindow.selectedNode != null && MainWindow.selectedNode.Header is StackPanel)
                    if (((object[])MainWindow.selectedNode.Tag)[0].ToString() != "-1")
                    {
                        // For device-kind nodes, editing continues only when Tag[4] is "Device";
                        // any other value there returns at once.
                        if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.TreeNodeType_Device)
                            if (((object[])MainWindow.selectedNode.Tag)[4].ToString() != "Device")
                                return;

                        if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.TreeNodeType_Root)
                            return;

                        // Door and door-group renames also depend on the user's privileges. Other
                        // kinds pass straight through to the editor.
                        if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.TreeNodeType_Door)
                        {
                            if (!UserPrivilege.Door.EditDoorSetting) return;
                        }
                        else if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.TreeNodeType_DoorGroup)
                        {
                            if (!UserPrivilege.Door.EditDoorGroup) return;
                        }

                        // FindLogicalNode searches the header's logical children by the x:Name
                        // values listed above.
                        StackPanel stack = (StackPanel)MainWindow.selectedNode.Header;
                        TextBox txt = (TextBox)LogicalTreeHelper.FindLogicalNode(stack, "textBlockEdit");
                        TextBlock txtblockName = (TextBlock)LogicalTreeHelper.FindLogicalNode(stack, "txtBlockName1");

                        // The TextBox only takes mouse input while editing; outside edit mode it
                        // sits in the header but ignores clicks.
                        txt.IsHitTestVisible = EditMode;
                        txt.VerticalAlignment = VerticalAlignment.Center;
                        // Stored before either branch runs, so the field already holds the new
                        // state even if a later step throws.
                        isInEditMode = EditMode;

                        if (EditMode)
                        {
                            txtblockName.Visibility = Visibility.Collapsed;
                            txt.Visibility = Visibility.Visible;
                            txt.BorderThickness = new Thickness(1);
                            txt.Margin = new Thickness(5, -0.5, 5, 0);

                            // MaxLength only limits typing. The text loaded just below is cut at
                            // the first '[' but not shortened.
                            txt.MaxLength = 50;
                            // Drops everything from the first '[' onward. For example, "Front Door
                            // [3]" becomes "Front Door", and text with no '[' is kept whole apart
                            // from trimming.
                            string[] str = txt.Text.Split('[');
                            txt.Text = str[0].Trim();
                            txt.SelectAll();

                            // Focus is queued at Input priority, so it runs after the current
                            // event handling finishes instead of being taken back by it.
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(delegate ()
                            {
                                txt.Focus();
                            }));

                            // Removing before adding keeps a single LostFocus subscription even if
                            // edit mode is entered several times. This works because delegates for
                            // the same target and method compare equal.
                            txt.LostFocus -= new RoutedEventHandler(OnEditorLostFocus);
                            txt.LostFocus += new RoutedEventHandler(OnEditorLostFocus);
                        }
                        else
                        {
                            // Leaving edit mode restores the label, detaches the lost-focus
                            // handler, and then checks and saves the typed name.
                            txtblockName.Visibility = Visibility.Visible;
                            txt.Visibility = Visibility.Collapsed;
                            txt.LostFocus -= new RoutedEventHandler(OnEditorLostFocus);

                            // Fetched before any rename so every failure path below can put the
                            // previous name back. If the lookup throws, this is "".
                            string originalName = GetRenameNodeOriginalName();

                            if (txt.Text.Trim().Length > 0)
                            {
                                // When this helper returns true, the new name is applied. When it
                                // returns false, the name is treated as a duplicate and rejected,
                                // except for readers.
                                if (TreeViewHelpers.ControlInvoker.IsDuplicate_IsTreeView(MainWindow.selectedNode, txt.Text.Trim()))
                                {
                                    string newName = txt.Text.Trim();
                                    string deviceTypeTemp = ((object[])MainWindow.selectedNode.Tag)[3].ToString();
                                    // Chooses the database update by the node kind at Tag[3]. Time
                                    // zones and holidays share one update method, and kinds not
                                    // listed change only the visible label.
                                    switch (deviceTypeTemp)
                                    {
                                        case clsConst.TreeNodeType_DoorGroup:
                                            RenameDoorGroupNode(newName, originalName);
                                            break;
                                        case clsConst.TreeNodeType_Door:
                                            RenameDoorNode(newName, originalName);
                                            break;
                                        case clsConst.TreeNodeType_Device:
                                            RenameSlaveNode(newName, originalName);
                                            break;
                                        case clsConst.TreeNodeType_Timezone:
                                            RenameDoorTimezoneNode(newName, originalName);
                                            break;
                                        case clsConst.TreeNodeType_Holidays:
                                            RenameDoorTimezoneNode(newName, originalName);
                                            break;
                                    }

                                    // Holiday headers are also rebuilt through
                                    // SetHeader_InfoByCondition, which takes the holiday's Tag[4]
                                    // value along with the new name.
                                    if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.TreeNodeType_Holidays)
                                    {
                                        txtblockName.Text = txt.Text.Trim();
                                        TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, ((object[])MainWindow.selectedNode.Tag)[4].ToString(), txt.Text.Trim(), false);
                                    }

                                    else
                                        txtblockName.Text = txt.Text.Trim();

                                    // The details pane is refreshed only when the caller asks, so
                                    // it shows the renamed node.
                                    if (isShowDetails)
                                        DisplayTreeNodeDetails();
                                }
                                else
                                {
                                    // Readers are the one kind renamed even when the duplicate
                                    // check fails. Their new name is saved and shown anyway.
                                    if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.TreeNodeType_Device)
                                    {
                                        if (((object[])MainWindow.selectedNode.Tag)[4].ToString() == "Reader")
                                        {
                                            RenameSlaveNode(txt.Text.Trim(), originalName);
                                            txtblockName.Text = txt.Text.Trim();
                                            if (isShowDetails)
                                                DisplayTreeNodeDetails();
                                        }
                                        else
                                        {
                                            // Any other device kind is rejected: the warning is
                                            // shown and both the editor and the label go back to
                                            // the stored name.
                                            MainWindow.ShowMessageBox(clsLanguage.TreeNode_DuplicateName, MessageBoxImage.Warning);
                                            txt.Text = originalName;
                                            txtblockName.Text = originalName;
                                        }
                                    }
                                    else
                                    {
                                        // For every non-device kind, a rejected name restores the
                                        // original text in the editor and in the label, and in the
                                        // full header for holidays.
                                        MainWindow.ShowMessageBox(clsLanguage.TreeNode_DuplicateName, MessageBoxImage.Warning);
                                        txt.Text = originalName;
                                        if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.TreeNodeType_Holidays)
                                        {
                                            txtblockName.Text = originalName;
                                            TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, ((object[])MainWindow.selectedNode.Tag)[4].ToString(), originalName, false);
                                        }
                                        else
                                            txtblockName.Text = originalName;
                                    }
                                }
                            }
                            else if (txt.Text.Trim().Length < 1)
                            {
                                // An all-blank name is never saved. The node keeps its earlier
                                // name.
                                MainWindow.ShowMessageBox(clsLanguage.TreeNode_BlankName, MessageBoxImage.Warning);
                                txt.Text = originalName;
                                if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.TreeNodeType_Holidays)
                                {
                                    txtblockName.Text = originalName;
                                    TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, ((object[])MainWindow.selectedNode.Tag)[4].ToString(), originalName, false);
                                }
                                else
                                    txtblockName.Text = originalName;
                            }
                            else
                            {
                                MainWindow.ShowMessageBox(clsLanguage.TreeNode_InvalidName, MessageBoxImage.Warning);
                                txt.Text = originalName;
                                if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.TreeNodeType_Holidays)
                                {
                                    txtblockName.Text = originalName;
                                    TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, ((object[])MainWindow.selectedNode.Tag)[4].ToString(), originalName, false);
                                }
                                else
                                    txtblockName.Text = originalName;
                            }

                            // Puts back the borderless, flush look used outside edit mode.
                            txt.BorderThickness = new Thickness(0);
                            txt.Margin = new Thickness(5, 0, 5, 0);
                            // Returns keyboard focus to the tree node so that arrow-key navigation
                            // carries on from the edited item.
                            MainWindow.selectedNode.Focus();
                        }
                    }
            }
            catch (Exception ex)
            {
                // Every failure in either mode ends here: it is logged and a generic error box is
                // shown, and any rename already written is not undone.
                clsFuncs.WriteErrorLog("Ingress [Exception] DoorManagement.xaml.cs", "void SetCurrentItemInEditMode(bool EditMode)", "", ex.Message);
                MainWindow.ShowMessageBox("Operation cancelled because of unexpected error! Logs have been recorded!.", MessageBoxImage.Error);
            }
        }





        /// <summary>
        /// Saves a new door-group name for the selected node. It does nothing when the name is
        /// unchanged. Exceptions are only logged, and the caller updates the visible label
        /// regardless.
        /// </summary>
        protected void RenameDoorGroupNode(string newnode, string oldName)
        {
            try
            {
                if (newnode != oldName)
                {
                    string id = ((object[])MainWindow.selectedNode.Tag)[0].ToString();
                    // Tag[1] is refreshed only after the database accepts the change, so the tag
                    // and the stored name stay in step.
                    if (clsFuncs.UpdateDoorGroupNameByID(id, newnode))
                    {
                        ((object[])MainWindow.selectedNode.Tag)[1] = newnode;

                        // The audit entry records the old and new names under the current system
                        // user.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DoorGroup.ToString(), "rename Door group", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), newnode, "oldnode: ", oldName, newnode, "newnode: ");
                    }
                }
            }
            catch (Exception e) 
            { 
                clsFuncs.WriteErrorLog("Ingress [Exception] DoorManagement.xaml.cs", "void RenameDoorGroupNode(string newnode, string oldName)", "", e.Message); 
            }
        }

        /// <summary>
        /// Same flow as the door-group rename, but it updates the door record and logs the action
        /// as "rename Door".
        /// </summary>
        protected void RenameDoorNode(string newnode, string oldName)
        {
            try
            {
                if (newnode != oldName)
                {
                    string id = ((object[])MainWindow.selectedNode.Tag)[0].ToString();
                    if (clsFuncs.UpdateDoorNameByID(id, newnode))
                    {
                        ((object[])MainWindow.selectedNode.Tag)[1] = newnode;

                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DoorGroup.ToString(), "rename Door", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), newnode, "oldnode: ", oldName, newnode, "newnode: ");
                    }
                }
            }
            catch (Exception e) 
            { 
                clsFuncs.WriteErrorLog("Ingress [Exception] DoorManagement.xaml.cs", "void RenameDoorNode(string newnode, string oldName)", "", e.Message); 
            }
        }
    

        /// <summary>
        /// Saves a reader's new name by its id. Unlike the other renames, it leaves Tag[1] as it
        /// was.
        /// </summary>
        protected void RenameSlaveNode(string newnode, string oldName)
        {
            try
            {
                if (newnode != oldName)
                {
                    string tag = ((object[])MainWindow.selectedNode.Tag)[0].ToString();
                    // The audit entry is keyed to the parent device's id and name, so it is
                    // written only when the reader sits directly under a TreeViewItem.
                    if (clsFuncs.UpdateSlaveReaderNameByID(tag, newnode))
                    {
                        TreeViewItem deviceNode = MainWindow.selectedNode.Parent as TreeViewItem;
                        if (deviceNode != null)
                        {
                            clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.DoorGroup.ToString(), "rename reader", ((object[])deviceNode.Tag)[0].ToString(), ((object[])deviceNode.Tag)[1].ToString(), "Reader_ID: ", tag, newnode, "oldnode: ", oldName, newnode, "newnode: ");
                        }
                    }
                }
            }
            catch (Exception e) 
            { 
                clsFuncs.WriteErrorLog("Ingress [Exception] DoorManagement.xaml.cs", "void RenameSlaveNode(string newnode, string oldName)", "", e.Message); 
            }
        }

        /// <summary>
        /// Handles both holiday and door-cycle nodes, since both keep the time-zone id at Tag[0].
        /// </summary>
        protected void RenameDoorTimezoneNode(string newnode, string oldName)
        {
            try
            {
                if (newnode != oldName)
                {
                    string id = ((object[])MainWindow.selectedNode.Tag)[0].ToString();
                    if (clsFuncs.UpdatePermenantDoorOpenTimezoneName(id, newnode))
                    {
                        ((object[])MainWindow.selectedNode.Tag)[1] = newnode;
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DoorGroup.ToString(), "rename Door Open Timezone", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), newnode, "oldnode: ", oldName, newnode, "newnode: ");
                    }
                }
            }
            catch (Exception e) 
            { 
                clsFuncs.WriteErrorLog("Ingress [Exception] DoorManagement.xaml.cs", "void RenameDoorTimezoneNode(string newnode, string oldName)", "", e.Message);
            }
        }

        /// <summary>
        /// Looks up the stored name of the selected node by its id and kind. Any failure, including
        /// a missing selection or a short tag, returns "" and does not throw.
        /// </summary>
        protected string GetRenameNodeOriginalName()
        {
            try
            {
                return clsFuncs.GetTreeNodeOriginalName(((object[])MainWindow.selectedNode.Tag)[0].ToString()
                    , ((object[])MainWindow.selectedNode.Tag)[3].ToString());
            }
            catch { return "";}
        }
    }
}

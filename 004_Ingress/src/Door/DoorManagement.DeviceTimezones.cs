/*
 * Handles the tree-view commands of the door management control that attach devices to a door,
 * detach them, and add or delete regular and holiday door timezones. Each public command first
 * checks the kind string at index 3 of the selected node's Tag array, returns if the main window
 * reports a pending server configuration change or an edit in progress, and then ends any open
 * tree item edit. The commands share MainWindow.selectedNode and MainWindow.selectedNodeID:
 * removals read them and, on success, drop the node with RemoveSelectedNode, while additions
 * insert a database row, append a child item and move both to the new item. Database work, audit
 * trail entries and localized messages all go through clsFuncs, and each deletion asks for
 * confirmation first.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Door
{
    public partial class DoorManagement : UserControl
    {
        #region Door Device

        #region Functions

        /// <summary>
        /// Opens the device picker for the selected door node. It does nothing unless the node's
        /// kind is "door", nothing is being edited, and a real node is selected.
        /// </summary>
        public void BindAddNewDevice()
        {
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != "door")
                return;

            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState())
                return;

            // An id of 0 or -1 means no real node is selected, so the dialog is not opened.
            if (MainWindow.selectedNodeID == 0 || MainWindow.selectedNodeID == -1) //default control none selected
                return;

            EndTreeViewItemEdit();

            try
            {
                DeviceTree node = new DeviceTree();
                // ShowDialog is modal, so the tree is redrawn only after the picker closes. Any
                // exception from the dialog or the redraw is ignored and leaves the tree as it
                // was.
                node.ShowDialog();

                ShowTreeNodeItem();

            }
            catch
            { }
        }

        /// <summary>
        /// Detaches the selected device node from its parent door. A slave reader is removed by
        /// name. A master device is removed by id, after checks for an active alarm and for
        /// access-group links. The door's full access and entry device settings and its access
        /// level are then cleaned up around the removed device.
        /// </summary>
        public void RemoveDeviceFromDoor()
        {
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != Glo.RowType.DOORDEVICE)
                return;

            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState())
                return;

            EndTreeViewItemEdit();

            try
            {
                // The device node must sit directly under its door node. If the parent is not a
                // TreeViewItem the cast throws, and the catch below shows the generic failure
                // message.
                System.Windows.Controls.TreeViewItem tvsItem = (System.Windows.Controls.TreeViewItem)MainWindow.selectedNode.Parent;
                string strDoorId = ((object[])tvsItem.Tag)[0].ToString();
                string strDoorName = ((object[])tvsItem.Tag)[1].ToString();

                if (MainWindow.ShowMessageBox(clsCommon.ShowStringMessage_AddItemName(clsFuncs.PopulateMultilangual("Confirm to delete device"), ((object[])MainWindow.selectedNode.Tag)[1].ToString()), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    int iControlId = 0;
                    bool blnIsDelete = false;
                    string strAction = string.Empty;

                    // The master device count is read before removal. It drives both the
                    // access-group warning and the later decision to drop the door's access level.
                    int iCount = clsFuncs.CountTotalMasterDeviceUnderDoor(strDoorId);

                    // Index 4 of the Tag holds the device type, and "Reader" marks a slave reader.
                    // Index 0 holds the id and index 1 the name.
                    if (((object[])MainWindow.selectedNode.Tag)[4].ToString() == "Reader")
                    {
                        // A slave reader's id is negated, so a reader with Tag id "12" is matched
                        // as -12 against the door's full access and entry device columns below.
                        // This branch leaves iCount unchanged because slave readers are not master
                        // devices.
                        iControlId = clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()) * -1;
                        blnIsDelete = clsFuncs.RemoveSlaveReader(strDoorId, ((object[])MainWindow.selectedNode.Tag)[1].ToString());
                        strAction = "Delete slave reader";
                    }
                    else
                    {
                        iControlId = MainWindow.selectedNodeID;
                        // A device with an active alarm cannot be removed. The method returns
                        // before any data changes, and no audit entry is written.
                        if (clsFuncs.IsDeviceOnAlarm(iControlId))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Current device is on alarm\nPlease dismiss it first before deleting the device"), MessageBoxImage.Exclamation);
                            return;
                        }

                        // Removing the last master device needs a second confirmation when the
                        // door is used in an access group. Answering Yes falls through to the
                        // removal, and No leaves everything unchanged.
                        if (iCount == 1)//only 1 remaining monfit device
                        {
                            if (clsFuncs.IsDoorUsedInAccessGroup(strDoorId))
                            {
                                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Door is linked in access group\nRemove this device will also delete the door from those access group\nContinue to proceed?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                {
                                    //delete it                        
                                }
                                else
                                    return;
                            }
                        }
                        blnIsDelete = clsFuncs.RemoveDeviceFromDoor(strDoorId, MainWindow.selectedNodeID.ToString());
                        // iCount is lowered only when the database removal succeeds. For example,
                        // a door with one master device goes from 1 to 0, which triggers
                        // RemoveDoorAccessLevel below.
                        if (blnIsDelete)
                            iCount = iCount - 1;
                        strAction = "Delete device";
                    }

                    if (blnIsDelete)
                    {
                        // The audit entry records the door as the parent and the removed device's
                        // Tag id and name as the child.
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.ReaderManagement.ToString(), "", strDoorId, strDoorName, strAction, ((object[])MainWindow.selectedNode.Tag)[0].ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "");

                        using (DataTable dtDoor = clsFuncs.GetDoorFullAccessAndEntryDevice(strDoorId))
                        {
                            if (null != dtDoor)
                            {
                                if (dtDoor.Rows.Count > 0)
                                {
                                    // Column 0 holds the full access device; "0" means none is
                                    // set. It is cleared only when it equals the removed id.
                                    if (dtDoor.Rows[0][0].ToString() != "0" && clsCommon.ToInt(dtDoor.Rows[0][0].ToString()) == iControlId)
                                    {
                                        if (clsFuncs.RemoveFullAccessDeviceFromDoor(strDoorId))
                                        {
                                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ReaderManagement.ToString(), "", strDoorId, strDoorName, "Remove full access device", ((object[])MainWindow.selectedNode.Tag)[1].ToString(), string.Empty, "");
                                        }
                                    }

                                    // Column 1 holds the entry device. It is cleared when its
                                    // value equals the removed id, which is the negated id for a
                                    // slave reader.
                                    if (clsCommon.ToInt(dtDoor.Rows[0][1].ToString()) == iControlId)
                                    {
                                        if (clsFuncs.RemoveEntryDeviceFromDoor(strDoorId))
                                        {
                                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ReaderManagement.ToString(), "", strDoorId, strDoorName, "Remove entry device", ((object[])MainWindow.selectedNode.Tag)[1].ToString(), string.Empty, "");
                                        }
                                    }
                                }
                            }
                        }
                        // The access level is dropped once no master device is left. After a slave
                        // reader removal this happens only if the door already had none.
                        if(iCount <=0)
                            clsFuncs.RemoveDoorAccessLevel(strDoorId);

                        // tvsItem was captured before the selected node is removed, so the parent
                        // door node can still be given the cmsDoor menu here.
                        tvsItem.ContextMenu = cmsDoor;
                        RemoveSelectedNode();
                     
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Door device removed successfully"), MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Failed to delete the door device"), MessageBoxImage.Asterisk);
                    }
                }
            }
            catch
            {
                // Any exception in the lookups, removals or dialogs ends here. A removal already
                // done in the database is not rolled back.
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Unable to delete the device"), MessageBoxImage.Hand);
            }
        }

        #endregion

        #endregion

        #region Timezone

        #region Functions

        /// <summary>
        /// Creates a regular door timezone under the selected "door" node. It inserts the row, adds
        /// a matching tree item, selects it and opens it for editing.
        /// </summary>
        public void AddDoorTimeZone()
        {
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != "door")
                return;

            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState())
                return;

            EndTreeViewItemEdit();

            try
            {
                string tName = GetAddNewTimezoneName();
                // The second argument is 0 for regular timezones and 1 for holiday ones, as the
                // two add methods pass. The returned row id becomes the new node's Tag id.
                long iDoorOpenId = clsFuncs.InsertNewDoorTimezone(tName, 0);
                TreeViewItem item = new TreeViewItem();
                // The Tag layout matches the other tree nodes: id, name, one spare slot, and the kind.
                // The kind string is what RemoveDoorTimezone checks.
                item.Tag = new object[] { iDoorOpenId.ToString(), tName, "", "doorTimezone" };
                item.ContextMenu = cmsTimezone;
                item.Header = clsFuncs.PopulateMultilangual("Current timezone", tName);
                item.ItemContainerStyle = FindResource("BlueSilverBorder") as System.Windows.Style;

                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ReaderManagement.ToString(), "", iDoorOpenId.ToString(), tName, "", "", "", "");

                // The new item must join the tree before it is selected. selectedNode and
                // selectedNodeID are then switched to it, so ShowTreeNodeItem and the edit mode
                // act on the new timezone rather than on the door.
                MainWindow.selectedNode.Items.Add(item);
                MainWindow.selectedNode.IsExpanded = true;
                // The long id is narrowed through its string form because selectedNodeID is an
                // int.
                MainWindow.selectedNodeID = clsCommon.ToInt(iDoorOpenId.ToString());
                MainWindow.selectedNode = item;
                MainWindow.selectedNode.IsSelected = true;

                ShowTreeNodeItem();
                SetCurrentItemInEditMode(true, false);
                ReloadTreeView_AfterStoreDetails();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Ingress.Actuator", "Timezone", "AddAntiPassbackDeviceGroup", ex.Message);
                MainWindow.ShowMessageBox("Unable to add new timezone", MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Builds a timezone name that does not clash with the names of the selected node's
        /// children or with the names from GetAllPermenantDoorOpenName. It starts from s0s1mVZOveo
        /// and appends a running "(n)" suffix while a clash remains.
        /// </summary>
        protected string GetAddNewTimezoneName()
        {
            try
            {
                int iRunning = 1;
                string strTzCaption = string.Empty;
                string strTzCaptionOriginal = string.Empty;

                ArrayList itemCollection = new ArrayList();

                strTzCaption = s0s1mVZOveo;
                strTzCaptionOriginal = s0s1mVZOveo;

                //take broad range use count of tree node of reader
                foreach (System.Windows.Controls.TreeViewItem tvi in MainWindow.selectedNode.Items)
                {
                    // Child names are trimmed before comparing. Names from the table are compared
                    // as they are. Both comparisons are exact and case sensitive.
                    string strDeviceName = ((object[])tvi.Tag)[1].ToString().Trim();
                    itemCollection.Add(strDeviceName);

                    if (strDeviceName.Equals(strTzCaption))
                    {
                        strTzCaption = strTzCaptionOriginal + "(" + iRunning.ToString() + ")";
                        iRunning++;
                    }
                }

                using (DataTable dtDeviceList = clsFuncs.GetAllPermenantDoorOpenName())
                {
                    for (int i = 0; i <= dtDeviceList.Rows.Count - 1; i++)
                        itemCollection.Add(dtDeviceList.Rows[i][0].ToString());

                    bool isExisted = true;
                    // The first pass alone depends on child order: children "X(1)" then "X" leave
                    // "X(1)". Repeating full passes until one finds no match catches that case,
                    // which gives "X(2)" here, and also covers the names from the table. The loop
                    // ends because iRunning only grows and the collection is finite.
                    while (isExisted)
                    {
                        isExisted = false;
                        foreach (string strDevName in itemCollection)
                        {
                            if (strTzCaption.Equals(strDevName))
                            {
                                strTzCaption = strTzCaptionOriginal + "(" + iRunning.ToString() + ")";
                                iRunning++;
                                isExisted = true;
                            }
                        }
                    }
                    return strTzCaption;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Ingress.Actuator", "DoorManagement", "GetAddNewTimezoneName", ex.Message);
                // On any error the bare base caption is returned without a suffix, so it may match
                // an existing name.
                return s0s1mVZOveo;
            }
        }

        /// <summary>
        /// Deletes the selected regular door timezone after confirmation. A timezone still used by
        /// an area or group is refused.
        /// </summary>
        public void RemoveDoorTimezone()
        {
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != "doorTimezone")
                return;

            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState())
                return;

            EndTreeViewItemEdit();

            try
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Are you sure you want to delete door timezone") + "\n\n" + ((object[])MainWindow.selectedNode.Tag)[1].ToString() + "?", SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // The in-use check runs after the user confirms. If the timezone is in use,
                    // the method returns before the tree reload below.
                    if (clsFuncs.IsDoorOpenTimezoneInUsed(MainWindow.selectedNodeID.ToString()))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Timezone is used by area or group"), MessageBoxImage.Warning);
                        return;
                    }

                    // The row is removed by the selected node id, and the name is passed with it.
                    // The tree node is dropped only when the database reports success.
                    if (clsFuncs.RemoveDoorOpenTimezone(MainWindow.selectedNodeID, ((object[])MainWindow.selectedNode.Tag)[1].ToString()))
                    {
                        RemoveSelectedNode();
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Door timezone deleted successfully"), MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Failed to delete door timezone"), MessageBoxImage.Asterisk);
                    }
                }
                else
                {
                    return;
                }

                // The tree is reloaded after both success and failure, but not when the user
                // answers No or the timezone is in use.
                ReloadTreeView_AfterStoreDetails();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Failed to delete door timezone"), MessageBoxImage.Warning);
                clsFuncs.WriteErrorLog("Ingress.Actuator", "DataMinUpdate", "RemoveDeviceGroup", ex.Message);
                // After logging, the catch shows the warning and then a second OK-only dialog.
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Are you sure want to delete the door timezone?"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        #endregion
        #endregion

        #region Door Open Holiday Timezone

        #region Functions

        /// <summary>
        /// Adds a holiday door timezone. It works like AddDoorTimeZone, but the selected node must
        /// have the kind "doorHolidayTimezone". The new child gets that same kind, so it also
        /// passes this guard and the one in RemoveDoorTimezone_Holiday.
        /// </summary>
        public void AddDoorTimeZone_Holiday()
        {
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != "doorHolidayTimezone")
                return;

            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState())
                return;

            EndTreeViewItemEdit();

            try
            {
                string tName = GetAddNewTimezoneName_Holiday();
                // Flag 1 stores the row as a holiday timezone.
                long iDoorOpenId = clsFuncs.InsertNewDoorTimezone(tName, 1);
                TreeViewItem item = new TreeViewItem();
                item.Tag = new object[] { iDoorOpenId.ToString(), tName, "", "doorHolidayTimezone" };
                item.ContextMenu = cmsHolidayTimezone;
                // The header uses the holiday caption. The context menu is cmsHolidayTimezone, so
                // deletion from this node goes to the holiday remove method.
                item.Header = clsFuncs.PopulateMultilangual("Current holiday timezone", tName);
                item.ItemContainerStyle = FindResource("BlueSilverBorder") as System.Windows.Style;

                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ReaderManagement.ToString(), "", iDoorOpenId.ToString(), tName, "", "", "", "");

                MainWindow.selectedNode.Items.Add(item);
                MainWindow.selectedNode.IsExpanded = true;
                MainWindow.selectedNodeID = clsCommon.ToInt(iDoorOpenId.ToString());
                MainWindow.selectedNode = item;
                MainWindow.selectedNode.IsSelected = true;

                ShowTreeNodeItem();
                SetCurrentItemInEditMode(true, false);
                ReloadTreeView_AfterStoreDetails();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Ingress.Actuator", "Timezone", "AddAntiPassbackDeviceGroup", ex.Message);
                MainWindow.ShowMessageBox("Unable to add new timezone", MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Uses the same naming passes as GetAddNewTimezoneName, but starts from Cik1mUSDkYG. It
        /// compares against the children of the selected holiday node and against the same table of
        /// names.
        /// </summary>
        protected string GetAddNewTimezoneName_Holiday()
        {
            try
            {
                int iRunning = 1;
                string strTzCaption = string.Empty;
                string strTzCaptionOriginal = string.Empty;

                ArrayList itemCollection = new ArrayList();

                strTzCaption = Cik1mUSDkYG;
                strTzCaptionOriginal = Cik1mUSDkYG;

                //take broad range use count of tree node of reader
                foreach (System.Windows.Controls.TreeViewItem tvi in MainWindow.selectedNode.Items)
                {
                    string strDeviceName = ((object[])tvi.Tag)[1].ToString().Trim();
                    itemCollection.Add(strDeviceName);

                    if (strDeviceName.Equals(strTzCaption))
                    {
                        strTzCaption = strTzCaptionOriginal + "(" + iRunning.ToString() + ")";
                        iRunning++;
                    }
                }

                // The extra names come from the same GetAllPermenantDoorOpenName table as for
                // regular timezones, so a holiday name also avoids the names listed there.
                using (DataTable dtDeviceList = clsFuncs.GetAllPermenantDoorOpenName())
                {
                    for (int i = 0; i <= dtDeviceList.Rows.Count - 1; i++)
                        itemCollection.Add(dtDeviceList.Rows[i][0].ToString());

                    bool isExisted = true;
                    while (isExisted)
                    {
                        isExisted = false;
                        foreach (string strDevName in itemCollection)
                        {
                            if (strTzCaption.Equals(strDevName))
                            {
                                strTzCaption = strTzCaptionOriginal + "(" + iRunning.ToString() + ")";
                                iRunning++;
                                isExisted = true;
                            }
                        }
                    }
                    return strTzCaption;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Ingress.Actuator", "DoorManagement", "GetAddNewTimezoneName", ex.Message);
                // If an error occurs, the unnumbered Cik1mUSDkYG caption is returned.
                return Cik1mUSDkYG;
            }
        }

        /// <summary>
        /// Deletes the selected holiday timezone. It follows the same confirm, in-use check, remove
        /// and reload steps as RemoveDoorTimezone, with holiday wording.
        /// </summary>
        public void RemoveDoorTimezone_Holiday()
        {
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != "doorHolidayTimezone")
                return;

            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState())
                return;

            EndTreeViewItemEdit();

            try
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Are you sure you want to delete door holiday timezone") + "\n\n" + ((object[])MainWindow.selectedNode.Tag)[1].ToString() + "?", SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // The in-use check uses the same IsDoorOpenTimezoneInUsed call as regular
                    // timezones, keyed only by the node id.
                    if (clsFuncs.IsDoorOpenTimezoneInUsed(MainWindow.selectedNodeID.ToString()))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Holiday timezone is used by area or group"), MessageBoxImage.Warning);
                        return;
                    }

                    if (clsFuncs.RemoveDoorOpenTimezone(MainWindow.selectedNodeID, ((object[])MainWindow.selectedNode.Tag)[1].ToString()))
                    {
                        RemoveSelectedNode();
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Door holiday timezone deleted successfully"), MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Failed to delete door holiday timezone"), MessageBoxImage.Asterisk);
                    }
                }
                else
                {
                    return;
                }

                // As for regular timezones, the reload is skipped when the user cancels or the
                // timezone is in use.
                ReloadTreeView_AfterStoreDetails();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Failed to delete door holiday timezone"), MessageBoxImage.Warning);
                clsFuncs.WriteErrorLog("Ingress.Actuator", "DataMinUpdate", "RemoveDeviceGroup", ex.Message);
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Are you sure want to delete the door holiday timezone?"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        #endregion

        #endregion
    }
}

/*
 * Handles the door tree in the door management control: finishing an inline rename, linking and
 * unlinking cameras, moving doors and door groups by drag and drop, scrolling during a drag, and
 * selecting nodes. The methods share MainWindow.selectedNode and selectedNodeID with the rest of
 * the program, plus this control's isInEditMode, canDragNode and dragStartPoint fields. Each
 * node's Tag is an object[] read by index: [0] id, [1] name, [2] parent id, [3] node type, and [4]
 * a second value compared with node-type constants and "0". A drag starts when the mouse goes
 * down, begins once the pointer moves past a threshold, and ends in OnNodeDrop, which saves the
 * new parent before moving the node on screen. The selection handlers offer to save pending panel
 * edits before switching nodes.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using System.Data;
using AppLib;
using AppLib.lib;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Door
{
    public partial class DoorManagement : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Commits or cancels the inline rename of the selected node and restores the editor's
        /// read-only look. Nodes with id "0" and Server nodes are left unchanged. A CCTV node whose
        /// Tag[4] is not Rtree_Door is also left unchanged, and in all three cases the editor stays
        /// as it is. Any exception is written to the error log and a generic error box is shown, so
        /// callers never see it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void EndTreeViewItemEdit()
        {
            try
            {
                if (MainWindow.selectedNode != null)
                {
                    if (MainWindow.selectedNode.Header is StackPanel)
                    {
                        // Nodes whose id is "0" are never renamed or reset here.
                        if (((object[])MainWindow.selectedNode.Tag)[0].ToString() != "0")
                        {
                            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.Rtree_CCTV &&
                                ((object[])MainWindow.selectedNode.Tag)[4].ToString() != clsConst.Rtree_Door)    // for Camera only
                            {
                                return;
                            }

                            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.Rtree_Server)   // not allow for Server type
                            {
                                return;
                            }

                            StackPanel nodePanel = (StackPanel)MainWindow.selectedNode.Header;

                            // The editable TextBox named "textBlockEdit" inside the header
                            // StackPanel holds the typed name; it is found by name, so the header
                            // template must keep that name.
                            TextBox LblChangedNodeName = (TextBox)LogicalTreeHelper.FindLogicalNode(nodePanel, "textBlockEdit");
                            // Turning off hit testing stops the box from taking clicks once
                            // editing ends, and clearing isInEditMode lets dragging and selection
                            // work again.
                            LblChangedNodeName.IsHitTestVisible = false;
                            LblChangedNodeName.VerticalAlignment = VerticalAlignment.Center;
                            isInEditMode = false;

                            // These camera and slave unit nodes only get their look and focus
                            // restored here; their names are not saved.
                            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.Rtree_CCTV &&
                                ((object[])MainWindow.selectedNode.Tag)[4].ToString() != "0")
                            {
                                // A zero border and 5-unit side margins are the resting look of
                                // the label; every path that leaves edit mode here restores this
                                // same look.
                                LblChangedNodeName.BorderThickness = new Thickness(0, 0, 0, 0);
                                LblChangedNodeName.Margin = new Thickness(5, 0, 5, 0);

                                MainWindow.selectedNode.Focus();

                                return;
                            }

                            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.Rtree_SlaveUnit)
                            {
                                LblChangedNodeName.BorderThickness = new Thickness(0, 0, 0, 0);
                                LblChangedNodeName.Margin = new Thickness(5, 0, 5, 0);
                                MainWindow.selectedNode.Focus();
                                return;
                            }

                            // The name before editing is fetched so it can be put back when the
                            // new name is rejected.
                            string strOriginalText = GetRenameNodeOriginalName();

                            // Whitespace only counts as empty: "   " trims to length 0 and goes to
                            // the invalid-name branch, which restores the original text.
                            if (LblChangedNodeName.Text.Trim().Length > 0)
                            {
                                // The duplicate check is given the trimmed name with special
                                // characters escaped by AddSlashToSpecialChar, while the rename
                                // methods below get the plain trimmed name.
                                if (!(TreeNodeExist(MainWindow.selectedNode, clsCommon.AddSlashToSpecialChar(LblChangedNodeName.Text.Trim()))))
                                {
                                    string sNodeName = LblChangedNodeName.Text.Trim();

                                    // Picks the rename routine by node type in Tag[3]; both door
                                    // timezone constants go to the same method, and any other type
                                    // saves nothing but still gets its look restored below.
                                    switch (((object[])MainWindow.selectedNode.Tag)[3].ToString())
                                    {
                                        case clsConst.Rtree_DoorGroup:
                                            RenameDoorGroupNode(sNodeName, strOriginalText);
                                            break;
                                        case clsConst.Rtree_Door:
                                            RenameDoorNode(sNodeName, strOriginalText);
                                            break;
                                        case clsConst.Rtree_SlaveUnit:
                                            RenameSlaveNode(sNodeName, strOriginalText);
                                            break;
                                        case clsConst.Rtree_DoorTimezone:
                                            RenameDoorTimezoneNode(sNodeName, strOriginalText);
                                            break;
                                        case clsConst.Rtree_DoorTimezone_2:
                                            RenameDoorTimezoneNode(sNodeName, strOriginalText);
                                            break;
                                    }
                                }
                                else
                                {
                                    // When the name already exists, only a CCTV node whose Tag[4]
                                    // equals Rtree_SlaveUnit is still renamed; every other type
                                    // gets the duplicate warning and its original text back.
                                    if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsConst.Rtree_CCTV &&
                                        ((object[])MainWindow.selectedNode.Tag)[4].ToString() == clsConst.Rtree_SlaveUnit)
                                    {
                                        RenameSlaveNode(LblChangedNodeName.Text.Trim(), strOriginalText);
                                    }
                                    else
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.TreeNode_DuplicateName, System.Windows.MessageBoxImage.Exclamation);
                                        LblChangedNodeName.Text = strOriginalText;
                                    }
                                }
                            }
                            else
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.TreeNode_InvalidName, System.Windows.MessageBoxImage.Exclamation);
                                LblChangedNodeName.Text = strOriginalText;
                            }

                            // Reached after a save, a rejected name or an unmatched type, so the
                            // editor is always reset and focus goes back to the tree item.
                            LblChangedNodeName.BorderThickness = new Thickness(0, 0, 0, 0);
                            LblChangedNodeName.Margin = new Thickness(5, 0, 5, 0);
                            MainWindow.selectedNode.Focus();

                        }                   
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("DoorManagement", "EndTreeViewItemEdit", ex.Source, ex.Message);
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Variable_UnexpectedErrorMsg, System.Windows.MessageBoxImage.Error);
            }            
        }

        /// <summary>
        /// Opens the camera assignment dialog for the selected door and refreshes the panel after
        /// it closes. Nothing happens unless the selected node is a door, no server configuration
        /// change or edit state is pending, and selectedNodeID is neither 0 nor -1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BindAddNewCCTV()
        {
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != clsConst.Rtree_Door)
                return;

            if (MainWindow.IsServerConfigurationChange() ||
                MainWindow.IsInEditState())
                return;

            if (MainWindow.selectedNodeID == 0 || MainWindow.selectedNodeID == -1)
                return;


            // Any open rename is closed before the modal dialog opens, so the editor does not stay
            // active behind it.
            EndTreeViewItemEdit();
            try
            {

                wCamera wAssignCamera = new wCamera();
                // ShowDialog blocks until the dialog closes; ShowTreeNodeItem then reloads the
                // detail panel so a newly linked camera is shown.
                wAssignCamera.ShowDialog();

                ShowTreeNodeItem();

            }
            catch
            {
                // Any failure while opening or refreshing is shown as a warning about linking the
                // camera to the door.
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(DoorLib.sMsg_ErrorLinkingCCTVToDoor), System.Windows.MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Unlinks the selected camera node from its parent door after asking the user, then writes
        /// an audit record and removes the node from the tree. The selected node must be a CCTV
        /// node whose parent is a TreeViewItem for the door.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RemoveCCTVFromDoor()
        {
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != clsConst.Rtree_CCTV)
                return;

            if (MainWindow.IsServerConfigurationChange() ||
                MainWindow.IsInEditState())
                return;


            EndTreeViewItemEdit();

            try
            {
                // The parent item is the door; its id and name are read now because
                // RemoveSelectedNode later makes the door the selected node.
                TreeViewItem CamNode = (TreeViewItem)MainWindow.selectedNode.Parent;
                string sDoorID = ((object[])CamNode.Tag)[0].ToString();
                string sDoorName = ((object[])CamNode.Tag)[1].ToString();
                string sNodeType = ((object[])CamNode.Tag)[4].ToString();

                // The confirmation text gets the camera's name from Tag[1] of the selected node;
                // choosing No returns with no change.
                var result = MainWindow.ShowMessageBox(AppLib.lib.clsCommon.ReplaceStringMessage_AddConfirmNodeName(AppLib.lib.clsFuncs.PopulateMultilangual(DoorLib.sMsg_ConfirmRemoveCameraFromDoor), ((object[])MainWindow.selectedNode.Tag)[1].ToString()), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {

                    this.Cursor = Cursors.Wait;
                    // The database link is removed by the selected node's id; on failure the tree
                    // is left as it is and an information box reports it.
                    if (AppLib.lib.clsFuncs.RemoveDoorCamera(MainWindow.selectedNodeID))
                    {
                        // The audit record must be written before RemoveSelectedNode, because it
                        // reads the camera's id and name from MainWindow.selectedNode, which then
                        // becomes the door.
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Door.ToString(), AppLib.lib.clsConst.Licence_Action_Delete, sDoorID, sDoorName, "Camera", ((object[])MainWindow.selectedNode.Tag)[0].ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Remove Camera from Door");

                        RemoveSelectedNode();

                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(DoorLib.sMsg_CameraRemoveFromDoor), System.Windows.MessageBoxImage.Information);
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(DoorLib.sMsg_CameraRemoveFromDoorFailed), System.Windows.MessageBoxImage.Information);
                    }

                }
                else
                    return;

            }
            catch
            {
                // Any exception puts the cursor back and shows a stop message, so the wait cursor
                // set above never stays on.
                this.Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(DoorLib.sMsg_ErrorRemoveCameraFromDoor), System.Windows.MessageBoxImage.Stop);
            }
        }

        /// <summary>
        /// Removes the selected node from its parent, makes the parent the selected node, refreshes
        /// the detail panel and reloads the tree. The selected node's parent must be a
        /// TreeViewItem; a node placed directly under the TreeView would fail the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RemoveSelectedNode()
        {
            TreeViewItem parent = (TreeViewItem)MainWindow.selectedNode.Parent;
            parent.Items.Remove(MainWindow.selectedNode);
            MainWindow.selectedNode = parent;
            // The new selectedNodeID comes from the parent's Tag[0], converted with
            // clsCommon.ToInt, so the id and the node stay in step.
            MainWindow.selectedNodeID = AppLib.lib.clsCommon.ToInt(((object[])parent.Tag)[0].ToString());
            parent.IsSelected = true;

            ShowTreeNodeItem();

            ReloadTreeView_AfterStoreDetails();
        }

        /// <summary>
        /// Passes disposal on to the camera panel when one exists; with no panel it does nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DisposeObject()
        {
            if (cameraPanel != null)
            {
                cameraPanel.DisposeObject();
            }
        }

        /// <summary>
        /// Releases the camera panel's live view objects first and then its playback objects; with
        /// no panel it does nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DisposeEpiObject()
        {
            if (cameraPanel != null)
            {
                cameraPanel.DisposeEpiObject_Live();
                cameraPanel.DisposeEpiObject_Playback();
            }
        }

        /// <summary>
        /// Leaves edit mode when the rename box loses focus, passing true as the second argument,
        /// whereas the selection handlers pass false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnEditorLostFocus(object sender, RoutedEventArgs e)
        {
            if (isInEditMode)
                SetCurrentItemInEditMode(false, true);
        }

        /// <summary>
        /// Records where a left press happened, in treeView coordinates, as the start point that
        /// StartNodeDrag measures movement from.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TreeViewItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                dragStartPoint = e.GetPosition((IInputElement)treeView);
            }
        }

        /// <summary>
        /// Starts a move drag of the selected door or door group once the left button is held and
        /// the pointer has moved far enough. Nothing starts while a rename is open or when the user
        /// lacks the EditDoorSetting privilege. Exceptions are swallowed, so a failed check just
        /// means no drag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StartNodeDrag(object sender, MouseEventArgs e)
        {
            try
            {
                if (isInEditMode)
                    return;

                if (!(IngressLib.UserPrivilege.Door.EditDoorSetting))
                    return;

                string sSelectedNodeType;

                sSelectedNodeType = ((object[])MainWindow.selectedNode.Tag)[3].ToString();
                // A drag starts only when the selected node is a door group or door.
                if (sSelectedNodeType != clsConst.Rtree_DoorGroup &&
                    sSelectedNodeType != clsConst.Rtree_Door)
                {
                    return;
                }

                // Presses on the vertical scrollbar are excluded, so dragging the scroll thumb
                // does not start a node move.
                if (e.LeftButton == MouseButtonState.Pressed && !clsCommon.IsVerticalScrollBar(sender, e.GetPosition(sender as IInputElement)))
                {
                    // Measured in treeView coordinates, the same space as dragStartPoint. Example:
                    // start (100, 50), current (105, 62): X moved 5, Y moved 12, and 12 > 10
                    // starts the drag; a move of (8, 9) does not.
                    Point currentPosition = e.GetPosition((IInputElement)treeView);

                    if ((Math.Abs(currentPosition.X - dragStartPoint.X) > 10.0) ||
                        (Math.Abs(currentPosition.Y - dragStartPoint.Y) > 10.0))
                    {
                        // The pointer must be over a node header, and canDragNode must still be
                        // true, meaning the press began on an item and has not been released.
                        if (MainWindow.selectedNode != null && clsCommon.IsHeaderItem(sender, e.GetPosition(sender as IInputElement)))
                        {
                            if (canDragNode == true)
                            {
                                // DoDragDrop passes the selected TreeViewItem itself as the data
                                // and returns only when the drag ends, so OnNodeDrop runs inside
                                // this call.
                                DragDrop.DoDragDrop((DependencyObject)treeView, MainWindow.selectedNode, DragDropEffects.Move);
                            }

                        }

                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves a dragged door or door group under the door group it is dropped on. The new parent
        /// is saved in the database first; the tree item is moved and quick access buttons are
        /// rebuilt only if that save succeeds. Errors are written to the error log with no message
        /// box.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnNodeDrop(object sender, DragEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                if (!(IngressLib.UserPrivilege.Door.EditDoorSetting))
                    return;

                // The dragged item comes out of the drag data as a TreeViewItem, and the target is
                // the nearest TreeViewItem above the drop source; if either is missing, nothing
                // happens.
                TreeViewItem droppedItemTobeMove = (TreeViewItem)e.Data.GetData(typeof(TreeViewItem));
                TreeViewItem mainItem = AppLib.lib.clsFuncs.FindAnchestor<TreeViewItem>((DependencyObject)e.Source);
                if (droppedItemTobeMove == null || mainItem == null)
                    return;

                string sSelectedNodeType, PreviousNodeType;
                sSelectedNodeType = ((object[])droppedItemTobeMove.Tag)[3].ToString();
                PreviousNodeType = ((object[])mainItem.Tag)[3].ToString();
                // Types are checked again on drop: server, slave unit and door timezone nodes are
                // never moved, and doors, cameras and servers are never targets.
                if (sSelectedNodeType == clsConst.Rtree_Server ||
                    sSelectedNodeType == clsConst.Rtree_SlaveUnit ||
                    sSelectedNodeType == clsConst.Rtree_DoorTimezone ||
                    PreviousNodeType == clsConst.Rtree_Door ||
                    PreviousNodeType == clsConst.Rtree_CCTV ||
                    PreviousNodeType == clsConst.Rtree_Server)
                {
                    return;
                }




                // Dropping onto the item's current parent or onto itself does nothing, and neither
                // does dragging a node whose id is "0".
                if (mainItem != droppedItemTobeMove.Parent &&
                    !object.Equals(mainItem, droppedItemTobeMove))
                {
                    if (((object[])droppedItemTobeMove.Tag)[0].ToString() != "0")
                    {
                        // Only a door group can take the dropped item; any other target type is
                        // ignored silently.
                        if (((object[])mainItem.Tag)[3].ToString() == clsConst.Rtree_DoorGroup)
                        {
                            // A true result lets the move go ahead; false shows the message that a
                            // door group cannot be moved into itself or into one of its children.
                            if (BelongToSelfOrAnyChildren(mainItem, droppedItemTobeMove))
                            {
                                if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Confirm Move Record") + ". Move : [ " + ((object[])droppedItemTobeMove.Tag)[1].ToString() + " ]", IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                {

                                    // A false result shows the duplicate-name warning and cancels
                                    // the move after the user has already confirmed it.
                                    if (IsSwwitchToNotParentCheck(mainItem, droppedItemTobeMove))
                                    {
                                        TreeViewItem oldParent = droppedItemTobeMove.Parent as TreeViewItem;
                                        bool bParentSaved = false;

                                        if (((object[])droppedItemTobeMove.Tag)[3].ToString() == clsConst.Rtree_DoorGroup)
                                        {

                                            // Tag[0] of the target door group becomes the new
                                            // parent id for the dragged group.
                                            string SwitchTo = ((object[])mainItem.Tag)[0].ToString() == "0" ? "0" : ((object[])mainItem.Tag)[0].ToString();


                                            if (clsFuncs.UpdateDoorGroupParentByID(((object[])droppedItemTobeMove.Tag)[0].ToString(), SwitchTo))
                                            {
                                                ((object[])droppedItemTobeMove.Tag)[2] = ((object[])mainItem.Tag)[0].ToString();
                                                bParentSaved = true;


                                                // Role links are moved from the old parent group to
                                                // the new one for the moved group and every node
                                                // below it.
                                                UpdateRolesRecursively(droppedItemTobeMove, ((object[])oldParent.Tag)[0].ToString(), ((object[])mainItem.Tag)[0].ToString());



                                                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Door.ToString(), clsConst.Licence_Action_Update, ((object[])droppedItemTobeMove.Tag)[0].ToString(), ((object[])droppedItemTobeMove.Tag)[1].ToString(), "Parent Door Group", ((object[])oldParent.Tag)[1].ToString(), ((object[])mainItem.Tag)[1].ToString(), "Parent Door Group update");

                                            }
                                        }
                                        else if (((object[])droppedItemTobeMove.Tag)[3].ToString() == clsConst.Rtree_Door)
                                        {
                                            // A door is moved by changing its door group id; the
                                            // audit record logs the old and new parent names.
                                            if (clsFuncs.UpdateDoorDoorGroupByID(((object[])droppedItemTobeMove.Tag)[0].ToString(), ((object[])mainItem.Tag)[0].ToString()))
                                            {
                                                ((object[])droppedItemTobeMove.Tag)[2] = ((object[])mainItem.Tag)[0].ToString();
                                                bParentSaved = true;

                                                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Door.ToString(), clsConst.Licence_Action_Update, ((object[])droppedItemTobeMove.Tag)[0].ToString(), ((object[])droppedItemTobeMove.Tag)[1].ToString(), "Parent Door Group", ((object[])oldParent.Tag)[1].ToString(), ((object[])mainItem.Tag)[1].ToString(), "Parent Door Group update");

                                            }
                                        }


                                        // If neither save succeeded, the tree is left as it is so
                                        // the screen never shows a move that was not stored.
                                        if (!bParentSaved)
                                            return;
                                        TreeViewItem tvi = droppedItemTobeMove;
                                        TreeViewItem parent = (TreeViewItem)droppedItemTobeMove.Parent;
                                        // The item is detached from its old parent before being
                                        // added to the target, since a WPF item can only have one
                                        // logical parent.
                                        parent.Items.Remove(droppedItemTobeMove);

                                        mainItem.Items.Add(tvi);
                                        // The target and the moved item are expanded and the moved
                                        // item is selected, so the result of the move is visible.
                                        mainItem.IsExpanded = true;
                                        tvi.IsExpanded = true;

                                        tvi.IsSelected = true;

                                        // Quick access buttons are rebuilt for the old parent
                                        // (third argument false) and the new parent (true); the
                                        // fourth argument is true only when a door group moved.
                                        if (((object[])droppedItemTobeMove.Tag)[3].ToString() == clsConst.Rtree_DoorGroup)
                                        {
                                            BuildQuickAccessButtonForAllChildrenNode(parent, droppedItemTobeMove, false, true);
                                            BuildQuickAccessButtonForAllChildrenNode(mainItem, droppedItemTobeMove, true, true);
                                        }
                                        else if (((object[])droppedItemTobeMove.Tag)[3].ToString() == clsConst.Rtree_Door)
                                        {
                                            BuildQuickAccessButtonForAllChildrenNode(parent, droppedItemTobeMove, false, false);
                                            BuildQuickAccessButtonForAllChildrenNode(mainItem, droppedItemTobeMove, true, false);
                                        }
                                    }
                                    else
                                    {
                                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.TreeNode_DuplicateName,IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Cannot move : Door Group to itself or any of its child node"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                return;
                            }
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("DoorManagement", "TreeViewItem_Drop", ex.Source, ex.Message);
            }
        }

        /// <summary>
        /// Finds the first visual descendant of type childItem by depth-first search: each child is
        /// tested, then its own subtree is searched before the next sibling. It returns null when
        /// no descendant matches, including when obj has no children.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject

        {

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {

                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)

                    return (childItem)child;

                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Releasing the button ends drag eligibility, so a move without a press does not start a
        /// drag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnItemMouseUp(object sender, MouseButtonEventArgs e)
        {
            canDragNode = false;

        }

        /// <summary>
        /// A press on an item makes it eligible to be dragged until the button is released.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            canDragNode = true;
        }

        /// <summary>
        /// Scrolls the tree while something is dragged near its top or bottom edge. Senders that
        /// are not FrameworkElements, or that have no ScrollViewer inside, are ignored, and any
        /// exception is swallowed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AutoScrollOnDragOver(object sender, DragEventArgs e)
        {
            try
            {
                FrameworkElement scrollableElement = sender as FrameworkElement;

                if (scrollableElement == null) return;

                ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(scrollableElement);

                if (scrollViewer == null) return;


                // Example with ActualHeight 400: a pointer at Y 30 (< 60) scrolls up 20 units, Y
                // 350 (> 340) scrolls down 20, and anywhere from 60 to 340 leaves it still. Each
                // DragOver event scrolls once more, so holding the pointer near an edge keeps
                // scrolling.
                double tolerance = 60;

                double vertialPos = e.GetPosition(scrollableElement).Y;

                double offset = 20;


                if (vertialPos < tolerance) // Top of visible list? 
                {

                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - offset); //Scroll up. 

                }
                else if (vertialPos > scrollableElement.ActualHeight - tolerance) //Bottom of visible list? 
                {

                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + offset); //Scroll down.     

                }
            }
            catch
            {
                // doing nothing
            }
        }

        /// <summary>
        /// Moves role links from oldGroupID to newGroupID for a node and then, recursively, for
        /// every node below it. Each node's link to the old group is removed before the one to the
        /// new group is added. Both ids are passed unchanged at every level, so the whole subtree
        /// is tied to the new parent group.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateRolesRecursively(TreeViewItem tvi, string oldGroupID, string newGroupID)
        {

            clsFuncs.Remove_UserRoles_DoorGroup(((object[])tvi.Tag)[0].ToString(), oldGroupID);
            clsFuncs.Update_UserRoles_DoorGroup(((object[])tvi.Tag)[0].ToString(), newGroupID);

            foreach (TreeViewItem item in tvi.Items)
            {
                UpdateRolesRecursively(item, oldGroupID, newGroupID);
            }


        }

        /// <summary>
        /// Selects the item under a press when it differs from the current selection. If a rename
        /// is open, it is closed first. If panel edits are pending, the user is asked to save.
        /// Choosing Yes with a failed save cancels the new selection; choosing No drops the edits
        /// and continues. The finally block puts the cursor back on every path.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectNodeOnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;
            this.Cursor = Cursors.Wait;

            try
            {
                TreeViewItem item = AppLib.lib.clsFuncs.FindAnchestor<TreeViewItem>(e.OriginalSource as DependencyObject);
                if (item == null) return;

                if (item != MainWindow.selectedNode)
                {
                    if (isInEditMode)
                        SetCurrentItemInEditMode(false, false);

                    // The cursor is set back to an arrow while the question is open and to the
                    // wait cursor again only when saving.
                    if (AppLib.IngressLib.SystemSettings.IsEditState)
                    {
                        this.Cursor = Cursors.Arrow;
                        if (MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_ConfirmSaveDataModified, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            this.Cursor = Cursors.Wait;

                            if (!(StorePanelDetails()))
                            {
                                item.IsSelected = false;
                                // Marking the event handled stops the tree's own selection from
                                // going ahead after a failed save.
                                e.Handled = true;
                                return;
                            }
                        }
                    }

                    // The edit flag is cleared whether the edits were saved or dropped, so the
                    // next node starts clean.
                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                    MainWindow.selectedNode = item;
                    // selectedNodeID is always set together with selectedNode from Tag[0], and the
                    // detail panel is then reloaded for that node.
                    MainWindow.selectedNodeID = AppLib.lib.clsCommon.ToInt(((object[])item.Tag)[0].ToString());

                    MainWindow.selectedNode.IsSelected = true;
                    MainWindow.selectedNode.Focus();

                    ShowTreeNodeItem();
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("DoorManagement", "TreeViewItem_PreviewMouseLeftButtonDown", ex.Source, ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Selects the item under the pointer on release with the same save prompt as on press, but
        /// runs even when the item is already selected. A rename is closed only when selectedNodeID
        /// is not 0. The event is always marked handled after a selection, and the cursor is put
        /// back manually because there is no finally block.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectNodeOnMouseUp(object sender, MouseButtonEventArgs e)
        {

            this.Cursor = Cursors.Wait;

            TreeViewItem item = AppLib.lib.clsFuncs.FindAnchestor<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (item != null)
            {
                if (MainWindow.selectedNodeID != 0)
                    if (isInEditMode)
                        SetCurrentItemInEditMode(false, false);

                if (AppLib.IngressLib.SystemSettings.IsEditState)
                {
                    this.Cursor = Cursors.Arrow;
                    if (MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_ConfirmSaveDataModified, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        this.Cursor = Cursors.Wait;

                        // A failed save cancels this selection and returns early, so the cursor is
                        // reset here before returning.
                        if (!(StorePanelDetails()))
                        {
                            item.IsSelected = false;
                            e.Handled = true;
                            this.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                }

                AppLib.IngressLib.SystemSettings.IsEditState = false;
                MainWindow.selectedNode = item;
                MainWindow.selectedNodeID = AppLib.lib.clsCommon.ToInt(((object[])item.Tag)[0].ToString());
                // Focus and the selection flag are set before ShowTreeNodeItem, so the panel loads
                // for the node the tree shows as selected.
                item.Focus();
                MainWindow.selectedNode.IsSelected = true;

                ShowTreeNodeItem();


                e.Handled = true;

            }

            this.Cursor = Cursors.Arrow;
        }
    }
}

/*
 * Adds and removes doors and door groups in the door tree, always acting on the shared
 * MainWindow.selectedNode and MainWindow.selectedNodeID. Removing a group collects every door
 * beneath it into the shared dataTable, refuses if any door's status matches a fixed value, asks
 * about doors used in access groups, then deletes the group and walks its subtree depth-first with
 * RecursivelyRemoveChildGroup. Adding a door derives a unique name, inserts it, hangs a new tree
 * item under the selected node and moves the selection to it. Removing one door runs the same two
 * checks before ConfirmRemoveDoor deletes it and audits its devices and slave readers.
 */
#pragma warning disable 1591

using System.Collections;
using System.Data;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for DoorManagement.xaml
    /// </summary>
    public partial class DoorManagement : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        //delete Door group
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RemoveDoorGroup()
        {
            // Each tree node's Tag is an object array laid out as in BindAddNewDoor: [0] code, [1]
            // display name, [2] parent id, [3] a kind marker, [4] a further fixed value. This
            // entry point goes on only when the marker equals one fixed value.
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(790846))
            {
                return;
            }
            // Like the other public entry points, nothing is done while
            // IsServerConfigurationChange or IsInEditState returns true.
            if (Ingress.MainWindow.IsServerConfigurationChange() || Ingress.MainWindow.IsInEditState())
            {
                return;
            }
            // Selection ids 0 and -1 are refused here, so neither value ever reaches the delete
            // and audit calls below.
            if (Ingress.MainWindow.selectedNodeID == 0 || Ingress.MainWindow.selectedNodeID == -1)
            {
                return;
            }

            EndTreeViewItemEdit();

            try
            {
                // The confirmation text is the localized template with the selected node's display
                // name (Tag[1]) inserted. No is passed as the default result, so only an explicit
                // Yes goes on.
                string msg = AppLib.lib.clsCommon.ReplaceStringMessage_AddConfirmNodeName(AppLib.lib.clsFuncs.PopulateMultilangual
                    (Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(790870)), ((object[])Ingress.MainWindow.selectedNode.Tag)[1].ToString());
                if (Ingress.MainWindow.ShowMessageBox(msg, AppLib.IngressLib.SystemSettings.SoftwareName, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No) ==
                    System.Windows.MessageBoxResult.Yes)
                {
                    // Every exit path below sets the cursor back to Arrow before it shows its
                    // message box.
                    this.Cursor = System.Windows.Input.Cursors.Wait;

                    // The id is copied once here, but both checks and the recursive removal read
                    // MainWindow.selectedNodeID directly, so the selection must not change until the
                    // removal has finished.
                    int iddoorgroup = Ingress.MainWindow.selectedNodeID;

                    //check door on alarm
                    if (this.RecursivelyCheckDoorIsOnAlarm(iddoorgroup.ToString()))
                    {
                        this.Cursor = System.Windows.Input.Cursors.Arrow;

                        Ingress.MainWindow.ShowMessageBox
                            (AppLib.lib.clsFuncs.PopulateMultilangual
                                (Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(790926)), System.Windows.MessageBoxImage.Exclamation);
                        return;
                    }

                    //check door in access group
                    if (this.RecursivelyCheckDoorIsUsedInAccessGroup_ConfirmDelete(iddoorgroup.ToString()))
                    {
                        // The group row is deleted first. Roles, the audit, the subtree removal
                        // and the tree update follow only if that call reports success.
                        if (AppLib.lib.clsFuncs.DeleteDoorGroupByID(iddoorgroup.ToString()))
                        {
                            AppLib.lib.clsFuncs.Remove_UserRoles_DoorGroup(iddoorgroup.ToString());

                            // This is written while selectedNode is still the removed group, so
                            // Tag[1] gives that group's name.
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DOORGROUP.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(790978),
                                 iddoorgroup.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791000));

                            // RemoveSelectedNode runs after this call because the recursion still
                            // reads MainWindow.selectedNode and selectedNodeID for its audit rows.
                            this.RecursivelyRemoveChildGroup(iddoorgroup.ToString());

                            //remove selected node
                            RemoveSelectedNode();

                            this.Cursor = System.Windows.Input.Cursors.Arrow;
                            Ingress.MainWindow.ShowMessageBox
                                (AppLib.lib.clsFuncs.PopulateMultilangual
                                    (Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791018)), System.Windows.MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            // The delete call failed, so no roles, audits or child rows have been
                            // touched. Only a message is shown.
                            this.Cursor = System.Windows.Input.Cursors.Arrow;

                            Ingress.MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual
                                (Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791066)), System.Windows.MessageBoxImage.Asterisk);
                        }
                    }
                    else
                    {
                        // The access-group check returned false: the user declined a door, or the
                        // check threw. Nothing has been deleted.
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                        Ingress.MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual
                               (Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791108)), System.Windows.MessageBoxImage.Asterisk);

                        return;
                    }
                }
                else
                {
                    // The user answered No. SetCurrentItemInEditMode(false, true) is called and no
                    // data is changed.
                    SetCurrentItemInEditMode(false, true);
                    return;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from the flow above ends here. The cursor is reset, the error is
                // logged with three fixed strings and the exception message, and a localized error
                // box is shown.
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                AppLib.lib.clsFuncs.WriteErrorLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791150), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791164),
                    Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791228), ex.Message);
                Ingress.MainWindow.ShowMessageBox
                              (AppLib.lib.clsFuncs.PopulateMultilangual
                              (Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791276)), System.Windows.MessageBoxImage.Hand);
            }
        }

        //recursively check childgroup and remove logic
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RecursivelyRemoveChildGroup(string parentid)
        {
            // This clears one group level in two passes, first the doors directly in parentid,
            // then its child groups. Each child is fully handled by recursion before the next
            // sibling. Trace for A holding B, which holds C: remove(A) handles A's doors, removes
            // B's roles and audits B, then calls remove(B). That handles B's doors, audits C and
            // calls remove(C). Then RemoveAllDoorUnderDoorGroup runs for C, then B, then A. There
            // is no visited check, so the group data must contain no cycles.
            using (System.Data.DataTable dt = AppLib.lib.clsFuncs.GetAllDoorByDoorGroup(parentid, true))
            {
                for (int x = 0; x <= dt.Rows.Count - 1; x++)
                {
                    // Column 0 of each row is the door code. Column 1 is used below as the door
                    // name.
                    string code = dt.Rows[x][0].ToString();

                    // A named column compared with a fixed value decides each door's fate. A match
                    // deletes the door along with its links and audits. Any other value keeps the
                    // door and only updates its group.
                    if (dt.Rows[x][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791318)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791338))
                    {
                        // Audit rows name the top group being removed (MainWindow.selectedNodeID), not
                        // parentid, so audits from deep levels still point at the group the user
                        // chose.
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.DOORGROUP.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791344),
                                Ingress.MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791366),
                                dt.Rows[x][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791380)].ToString(), dt.Rows[x][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791396)].ToString(), "", "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791408));

                        // These device audits use the door itself as the parent (code and column 1
                        // name), not the top group. The device columns are read by name.
                        using (DataTable dt2 = AppLib.lib.clsFuncs.GetAllDeviceUnderDoor_TreeView(code))
                        {
                            foreach (DataRow rd in dt2.Rows)
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.DOORGROUP.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791426), code, dt.Rows[x][1].ToString(),
                                    Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791440), rd[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791456)].ToString(), rd[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791476)].ToString(), "", "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791500));
                            }
                        }

                        // Slave readers are audited the same way, but their id and name come from
                        // columns 0 and 1 by position.
                        using (DataTable dt2 = AppLib.lib.clsFuncs.GetAllSlaveReaderUnderDoor(code))
                        {
                            foreach (DataRow rd in dt2.Rows)
                            {
                                AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.DOORGROUP.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791518), code, dt.Rows[x][1].ToString(),
                                    Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791532), rd[0].ToString(), rd[1].ToString(), "", "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791558));
                            }
                        }
                        // This is called only after both audit loops, so those loops query the
                        // door's devices and readers before it is deleted.
                        AppLib.lib.clsFuncs.DeleteAllDoorByDoorID_AccessGroupDoor_DoorDevice(code);
                    }
                    else
                    {
                        // A door that does not match survives. Its door-group value is set to a
                        // fixed string instead of being deleted.
                        AppLib.lib.clsFuncs.UpdateDoorDoorGroupByID(code, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791576));
                    }
                }
            }

            // Child groups are read only after all of this level's doors have been processed.
            using (System.Data.DataTable dt = AppLib.lib.clsFuncs.GetAllDoorGroupInDoorGroup(parentid))
            {
                for (int x = 0; x <= dt.Rows.Count - 1; x++)
                {
                    // Each child group loses its user-role links before its audit row is written
                    // and before its own subtree is removed.
                    AppLib.lib.clsFuncs.Remove_UserRoles_DoorGroup(dt.Rows[x][0].ToString());

                    AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.DOORGROUP.ToString(),
                        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791582), Ingress.MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791604), dt.Rows[x][0].ToString(), dt.Rows[x][1].ToString(), "", "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791626));
                    this.RecursivelyRemoveChildGroup(dt.Rows[x][0].ToString());
                }
            }
            // This runs last at each level, after every child subtree has returned, so the deepest
            // group is cleared first.
            AppLib.lib.clsFuncs.RemoveAllDoorUnderDoorGroup(parentid, true);
        }

        //recursively check childgroup is door or not in alarm
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected bool RecursivelyCheckDoorIsOnAlarm(string doorGroup)
        {
            // The two columns added below are what AddDoorToDataTableAllDoor fills by position, so
            // they must exist before any rows are added.
            try
            {
                // dataTable is shared with the access-group check. Clearing rows and columns
                // first keeps one check's doors from leaking into the other.
                this.dataTable.Clear();
                this.dataTable.Columns.Clear();
                this.dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791644));
                this.dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791660));

                // The collection starts from MainWindow.selectedNodeID, not from doorGroup.
                // Descendant groups' doors are added first, then the selected group's own doors.
                this.RecursivelyGetDoorByGroup(Ingress.MainWindow.selectedNodeID);
                this.AddDoorToDataTableAllDoor(Ingress.MainWindow.selectedNodeID.ToString());

                // An empty table skips the loop and returns false, so a group with no doors is
                // never treated as alarming.
                if (this.dataTable.Rows.Count > 0)
                {
                    for (int x = 0; x <= this.dataTable.Rows.Count - 1; x++)
                    {
                        //check door on alarm
                        if (AppLib.lib.clsFuncs.GetDoorStatusByDoorID(this.dataTable.Rows[x][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791672)].ToString()) == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791688))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
                //nothing
            }
            // Any exception also falls through to this false, the same result as finding no
            // matching door.
            return false;
        }

        //recursively check childgroup is door or not is used in access group
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected bool RecursivelyCheckDoorIsUsedInAccessGroup_ConfirmDelete(string doorGroup)
        {
            // The table is rebuilt from scratch exactly as in the alarm check, with the same
            // two-column layout and the same selected-node walk.
            try
            {
                this.dataTable.Clear();
                this.dataTable.Columns.Clear();
                this.dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791712));
                this.dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791728));

                this.RecursivelyGetDoorByGroup(Ingress.MainWindow.selectedNodeID);
                this.AddDoorToDataTableAllDoor(Ingress.MainWindow.selectedNodeID.ToString());

                // When no doors are found, the else branch returns true at once, so an empty group
                // is deleted without further prompts.
                if (this.dataTable.Rows.Count > 0)
                {
                    // The prompt is the localized template with the group name inserted, a fixed
                    // separator, and a second localized text.
                    string msg = AppLib.lib.clsCommon.ReplaceStringMessage_AddConfirmNodeName(AppLib.lib.clsFuncs.PopulateMultilangual
                    (Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791740)), ((object[])MainWindow.selectedNode.Tag)[1].ToString())
                        + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791834) + AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791842));
                    Ingress.wInteractionBox dlg = new Ingress.wInteractionBox(msg,
                        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791896), AppLib.IngressLib.SystemSettings.SoftwareName);
                    // A true dialog result skips all per-door access-group checks and allows the
                    // deletion. A false or null result goes to the per-door loop.
                    if (dlg.ShowDialog() == true)
                    {
                        return true; //ignore check about access group.
                    }
                    else
                    {
                        bool isDone = true;

                        // Doors are checked in table order, descendants first. Each door used in
                        // an access group needs its own Yes, and the first No stops the loop with
                        // false.
                        for (int x = 0; x <= this.dataTable.Rows.Count - 1; x++)
                        {
                            //check door on access gorup
                            if (AppLib.lib.clsFuncs.IsDoorUsedInAccessGroup(this.dataTable.Rows[x][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791928)].ToString()))
                            {
                                // The text joins fixed pieces, the door's name column and a
                                // localized message, then passes them through
                                // ReplaceStringMessageSlash. No is the default result.
                                if (Ingress.MainWindow.ShowMessageBox(AppLib.lib.clsCommon.ReplaceStringMessageSlash(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791944) + this.dataTable.Rows[x][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791950)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791962) + AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(791970))), AppLib.IngressLib.SystemSettings.SoftwareName, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No) ==  System.Windows.MessageBoxResult.Yes)
                                {
                                    isDone = true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                isDone = true;
                            }
                        }
                        // isDone stays true unless a door is declined, which returns false above.
                        return isDone;
                    }
                }
                else
                {
                    //null
                    return true;
                }
            }
            catch
            {
                // An exception returns false, which makes RemoveDoorGroup show its not-removed
                // message and delete nothing.
                return false;
            }
        }

        //recursively get all door
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RecursivelyGetDoorByGroup(int parentid)
        {
            // This walks child groups depth-first. For each child it first recurses into that
            // child's children, then appends the child's own doors. For A holding B, which holds
            // C, a call on A appends C's doors and then B's. The caller adds A's doors last.
            try
            {
                using (System.Data.DataTable dt = AppLib.lib.clsFuncs.GetAllDoorGroupInDoorGroup(parentid.ToString()))
                {
                    for (int x = 0; x <= dt.Rows.Count - 1; x++)
                    {
                        string code = dt.Rows[x][0].ToString();
                        // Each child code is converted with clsCommon.ToInt because this method
                        // takes an int while the queries take strings.
                        RecursivelyGetDoorByGroup(AppLib.lib.clsCommon.ToInt(code));
                        this.AddDoorToDataTableAllDoor(code);
                    }
                }
            }
            catch
            {
                //nothing
            }
        }

        /// <summary>
        /// Each door row's columns 0 and 1 are copied as a two-element string array. This matches
        /// the two columns both checks create before calling here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void AddDoorToDataTableAllDoor(string iddoor)
        {
            // Despite the parameter name, this takes a door group id. It appends, never clears, so
            // callers must reset dataTable first.
            using (DataTable alldoor = AppLib.lib.clsFuncs.GetAllDoorByDoorGroup(iddoor, true))
            {
                for (int i = 0; i <= alldoor.Rows.Count - 1; i++)
                {
                    var item = new[]
					{
						alldoor.Rows[i][0].ToString(),
						alldoor.Rows[i][1].ToString()
					};
                    this.dataTable.Rows.Add(item);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BindAddNewDoor()
        {
            // Only a node whose Tag[3] equals this fixed marker can receive a new door. The
            // edit-state and configuration guards then apply as in the other entry points.
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792058))
            {
                return;
            }
            if (Ingress.MainWindow.IsServerConfigurationChange() || Ingress.MainWindow.IsInEditState())
            {
                return;
            }

            EndTreeViewItemEdit();

            try
            {
                // The name is worked out before the insert, against the current children of
                // selectedNode and the doors stored under selectedNodeID.
                string newDoorName = GetAddNewDoorName();

                // InsertNewDoor returns the new door's code. Its parent is the currently selected
                // node's id, and a fixed value is passed as the third argument.
                long newdoorcode = AppLib.lib.clsFuncs.InsertNewDoor(newDoorName, Ingress.MainWindow.selectedNodeID, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792082));

                System.Windows.Controls.TreeViewItem newitem = new System.Windows.Controls.TreeViewItem();
                // The new Tag follows the shared layout: [0] code, [1] name, [2] parent id, then
                // two fixed values at [3] and [4].
                newitem.Tag = new object[] { newdoorcode.ToString(), newDoorName, Ingress.MainWindow.selectedNodeID.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792088), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792100) };
                newitem.ContextMenu = cmsDoor;
                newitem.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792106), newDoorName);
                // FindResource throws if the key is not found. That exception lands in the catch
                // below, and the item has not yet been added to the tree.
                newitem.ItemContainerStyle = this.FindResource(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792196)) as System.Windows.Style;

                // Written while selectedNode is still the parent, so the audit records the parent's
                // id and name with the new door as its child.
                AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.DOORGROUP.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792214),
                    ((object[])Ingress.MainWindow.selectedNode.Tag)[0].ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                    Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792236), newdoorcode.ToString(), newDoorName, "", "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792250));

                // The item is added to the still-selected parent, and the parent is expanded so
                // the new child shows.
                MainWindow.selectedNode.Items.Add(newitem);
                MainWindow.selectedNode.IsExpanded = true;

                // The selection switches to the new node only after it has been added to the
                // parent. Before this, selectedNode still refers to the parent.
                Ingress.MainWindow.selectedNode = newitem;
                // selectedNodeID is set from the same newdoorcode that fills Tag[0], so later
                // calls can use either one to reach this door.
                Ingress.MainWindow.selectedNodeID = AppLib.lib.clsCommon.ToInt(newdoorcode.ToString());
                Ingress.MainWindow.selectedNode.IsSelected = true;

                // The new item is shown and then put into edit mode through
                // SetCurrentItemInEditMode(true, false).
                ShowTreeNodeItem();
                SetCurrentItemInEditMode(true, false);

                // The root item's count is refreshed from a full GetAllDoor(true) query, not by
                // adding one to the old count.
                TreeViewHelpers.ControlInvoker.SetNodeCount((System.Windows.Controls.TreeViewItem)treeView.Items[0], AppLib.lib.clsFuncs.GetAllDoor(true).Rows.Count, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792260));
                // newitem is passed twice because selectedNode already refers to it at this point.
                BuildQuickAccessButtonForAllChildrenNode(newitem, Ingress.MainWindow.selectedNode, true, true);
            }
            catch (System.Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792270), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792284),
                    Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792362), ex.Message);

                // Unlike the other handlers, this message is a fixed string not passed through
                // PopulateMultilangual. The cursor is not changed anywhere in this method.
                Ingress.MainWindow.ShowMessageBox(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792420), System.Windows.MessageBoxImage.Hand);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected string GetAddNewDoorName()
        {
            // Builds a name unique among the selected node's children and the doors under
            // selectedNodeID. Each clash replaces the candidate with base + prefix + x + suffix, and x
            // keeps growing. Example: with the base and the base's "1" form both taken, the tree
            // pass gives the "1" form, the list pass finds that taken and gives the "2" form, and
            // a clean pass ends the loop.
            try
            {
                int x = 1;
                // this.Mrd1mRpv0mM is the base name. Both newdoorname and olddoorname start from
                // it, and each renamed candidate is built from olddoorname, never stacked on an
                // earlier candidate.
                string newdoorname = this.Mrd1mRpv0mM;

                string olddoorname = this.Mrd1mRpv0mM;

                ArrayList listdoorname = new ArrayList();

                // The tree pass compares each child's trimmed Tag[1] and renames on a match, but
                // it does not recheck earlier children against the new candidate. The loop below
                // catches those cases, because every child name was also added to the list.
                foreach (System.Windows.Controls.TreeViewItem ptv in MainWindow.selectedNode.Items)
                {
                    string nodetext = ((object[])ptv.Tag)[1].ToString().Trim();
                    listdoorname.Add(nodetext);
                    if (nodetext.Equals(newdoorname))
                    {
                        newdoorname = olddoorname + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792468) + x.ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792474);
                        x++;
                    }
                }

                // Stored door names are read by a named column and added without trimming, so they
                // match only on exact text.
                using (System.Data.DataTable dt = AppLib.lib.clsFuncs.GetAllDoorByDoorGroup(MainWindow.selectedNodeID.ToString(), true))
                {
                    for (int i = 0; i <= dt.Rows.Count - 1; i++)
                        listdoorname.Add(dt.Rows[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792480)].ToString());

                    bool ischangename = true;

                    // The loop rescans the whole list after any change, so it ends only when a
                    // full pass finds no clash. Since x only grows, each candidate is new, and the
                    // loop stops once x is past every suffix in use.
                    while (ischangename)
                    {
                        ischangename = false;

                        foreach (string dname in listdoorname)
                        {
                            if (newdoorname.Equals(dname))
                            {
                                newdoorname = olddoorname + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792492) + x.ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792498);
                                x++;
                                ischangename = true;
                            }
                        }
                    }
                    return newdoorname;
                }
            }
            catch (System.Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792504), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792518),
                   Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792594), ex.Message);
                // On any exception the error is logged and the base name is returned unchanged.
                return this.Mrd1mRpv0mM;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RemoveDoor()
        {
            // Only a node whose Tag[3] equals this door marker can be removed here. The usual
            // configuration and edit-state guards follow.
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792652))
            {
                return;
            }
            if (Ingress.MainWindow.IsServerConfigurationChange() || Ingress.MainWindow.IsInEditState())
            {
                return;
            }

            EndTreeViewItemEdit();

            try
            {
                // The confirmation inserts the door name (Tag[1]) via
                // ShowStringMessage_AddItemName. Unlike the other prompts, no default result is
                // passed.
                if (Ingress.MainWindow.ShowMessageBox(AppLib.lib.clsCommon.ShowStringMessage_AddItemName(AppLib.lib.clsFuncs.PopulateMultilangual
                    (Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792664)), ((object[])Ingress.MainWindow.selectedNode.Tag)[1].ToString()), AppLib.IngressLib.SystemSettings.SoftwareName, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) ==  System.Windows.MessageBoxResult.Yes)
                {
                    //check open or not
                    if (AppLib.lib.clsFuncs.GetDoorStatusByDoorID(Ingress.MainWindow.selectedNodeID.ToString()) == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792710))
                    {
                        Ingress.MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual
                                (Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792734)), System.Windows.MessageBoxImage.Exclamation);

                        return;
                    }

                    //check door in access group
                    if (AppLib.lib.clsFuncs.IsDoorUsedInAccessGroup(Ingress.MainWindow.selectedNodeID.ToString()))
                    {
                        if (Ingress.MainWindow.ShowMessageBox(AppLib.lib.clsCommon.ReplaceStringMessageSlash
                            (AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792776))), AppLib.IngressLib.SystemSettings.SoftwareName, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No) == System.Windows.MessageBoxResult.Yes)
                        {
                            this.ConfirmRemoveDoor();
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        this.ConfirmRemoveDoor();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are only logged. No message is shown and the cursor is not touched in
                // this method.
                AppLib.lib.clsFuncs.WriteErrorLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792854), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792868),
                    Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792936), ex.Message);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void ConfirmRemoveDoor()
        {
            // Every value used below comes from selectedNode and selectedNodeID, so the selection
            // must be the door being removed until RemoveSelectedNode runs.
            this.Cursor = System.Windows.Input.Cursors.Wait;

            // RemoveDoorByID runs first. The audits, the link deletion and the tree update happen
            // only when it reports success.
            if (AppLib.lib.clsFuncs.RemoveDoorByID(Ingress.MainWindow.selectedNodeID.ToString()))
            {
                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DOORGROUP.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792982),
                    ((object[])Ingress.MainWindow.selectedNode.Tag)[0].ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792996));

                // Device rows are audited by column position 0 and 1, with the door's Tag[0] and
                // Tag[1] as the parent.
                using (DataTable dt = AppLib.lib.clsFuncs.GetAllDeviceUnderDoor_TreeView(Ingress.MainWindow.selectedNodeID.ToString()))
                {
                    foreach (DataRow rd in dt.Rows)
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.DOORGROUP.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(793014),
                            ((object[])MainWindow.selectedNode.Tag)[0].ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(793028),
                            rd[0].ToString(), rd[1].ToString(), "", "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(793044));
                    }
                }

                using (DataTable dt = AppLib.lib.clsFuncs.GetAllSlaveReaderUnderDoor(Ingress.MainWindow.selectedNodeID.ToString()))
                {
                    foreach (DataRow rd in dt.Rows)
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.DOORGROUP.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(793062),
                            ((object[])MainWindow.selectedNode.Tag)[0].ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(793076), rd[0].ToString(), rd[1].ToString(), "", "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(793102));
                    }
                }

                // Here the door is identified by Tag[0], while the other calls use selectedNodeID.
                // For nodes built by BindAddNewDoor, both come from the same newdoorcode.
                AppLib.lib.clsFuncs.DeleteAllDoorByDoorID_AccessGroupDoor_DoorDevice(((object[])MainWindow.selectedNode.Tag)[0].ToString());

                //remove selected node
                RemoveSelectedNode();

                // The root count is recomputed from a full GetAllDoor(true) query after the node
                // has left the tree.
                TreeViewHelpers.ControlInvoker.SetNodeCount((System.Windows.Controls.TreeViewItem)treeView.Items[0], AppLib.lib.clsFuncs.GetAllDoor(true).Rows.Count, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(793120));
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                Ingress.MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(793130)), System.Windows.MessageBoxImage.Asterisk);
            }
            else
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                // When RemoveDoorByID fails, nothing else is changed and only this localized
                // message is shown.
                Ingress.MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(793168)), System.Windows.MessageBoxImage.Asterisk);
            }
        }
    }
}
#pragma warning restore 1591

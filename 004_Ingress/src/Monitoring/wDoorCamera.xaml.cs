/*
 * Shows a dialog for picking one camera from a tree of door groups, doors and their cameras. The
 * constructor takes a camera id and parks it in camera.name, then builds the tree. Top-level door
 * groups go under a root door node, with subgroups found through a parent/child relation on the
 * group table. Doors are placed by their parentgroup, and cameras are hung under doors by the
 * door's ioaddress. Camera checkboxes act as a single choice: each click unticks the previous node
 * and copies the clicked node's Tag into camera. OK closes with DialogResult true, and the caller
 * reads the choice from Camera.
 */
#pragma warning disable 1591

namespace Ingress.Monitoring
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using DevExpress.Xpf.Core;
    using AppLib;
    using AppLib.lib;
    using AppLib.IngressLib;
    using AppLib.model;

    public partial class wDoorCamera : DXWindow
    {
        /// <summary>
        /// The result returned through Camera; during construction its name field holds the
        /// incoming id that LoadCamera matches rows against.
        /// </summary>
        Camera camera;
        /// <summary>
        /// The camera node currently ticked, or null when nothing is ticked; chk_Click unticks it
        /// before handling a new click.
        /// </summary>
        TreeViewItem selectedItem;
        public Camera Camera => camera;
        public wDoorCamera(string camera)
        {
            // camera must exist before GenerateTreeView, because LoadCamera reads and fills it
            // while the tree is built.
            this.camera = new Camera();
            this.selectedItem = null;
            InitializeComponent();
            // If no camera row matches, every field stays blank except name, which keeps the value
            // passed in.
            this.camera.name = camera;
            this.camera.id = string.Empty;
            this.camera.cameratype = string.Empty;
            this.camera.camid = string.Empty;
            this.camera.videourl = string.Empty;
            this.camera.snapshoturl = string.Empty;
            this.camera.cameralogin = string.Empty;
            this.camera.camerapassword = string.Empty;
            // Must follow InitializeComponent, which creates treeView, and must follow the name
            // assignment, which supplies the id used to pre-tick a camera.
            GenerateTreeView();
            PopulatedMultilangual();
            WPFUIUtility.BringOwnerWindowToFront(this);
        }

        /// <summary>
        /// Looks up the localized text for each key and sets the window title and both button
        /// captions.
        /// </summary>
        protected void PopulatedMultilangual()
        {
            string multilangual_value = "";

            multilangual_value = "mnu_CameraSelection";
            Title = clsFuncs.PopulateMultilangual(multilangual_value);

            multilangual_value = "mnu_Cancel";
            btnCancel.Content = clsFuncs.PopulateMultilangual(multilangual_value);

            multilangual_value = "mnu_OK";
            btnOK.Content = clsFuncs.PopulateMultilangual(multilangual_value);
        }

        protected void GenerateTreeView()
        {
            try
            {
                // This style is passed down as ItemContainerStyle to every group, door and camera
                // node built below the root.
                Style childTreeStyle = FindResource("CheckboxTreeViewItem") as Style;

                //Clear all items to ensure no duplicates
                treeView.Items.Clear();

                #region ROOT

                //Root first
                TreeViewItem rootTreeNode = new TreeViewItem();
                // Group and door Tags use four slots: id, name, description, and a blank fourth
                // slot; the root has a blank id and a null description.
                string multilangual_value = "mnu_DOOR";
                rootTreeNode.Header = WPFUIUtility.CreateTreeViewItemHeader("door.ico", clsFuncs.PopulateMultilangual(multilangual_value), false, false);
                rootTreeNode.Tag = new object[] { "", "", null, "" };
                rootTreeNode.ItemContainerStyle = FindResource("CustomTreeViewItem") as Style;

                // Both tables are disposed once the tree is built; nodes keep only the strings
                // copied into their Tags.
                using (System.Data.DataTable dtDoor = clsFuncs.GetAllDoor(true))
                {
                    using (System.Data.DataTable dtCamera = clsFuncs.GetAllCamera())
                    {
                        // Groups are added first, then doors with parentgroup "0" are added
                        // directly under the root, so ungrouped doors appear after all groups.
                        LoadDefaultCreateDoorGroupNode(dtDoor, dtCamera, rootTreeNode, childTreeStyle);
                        LoadDefaultCreateDoorNode(dtDoor, dtCamera, rootTreeNode, childTreeStyle, "0");
                    }
                }
                rootTreeNode.IsExpanded = true;

                treeView.ItemContainerStyle = FindResource("ChildTreeViewItem") as Style;
                treeView.Items.Add(rootTreeNode);                    
                #endregion
            }
            catch (Exception ex)
            {
                // On any error the exception is logged, and the tree is left as far as it got,
                // possibly empty.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "GenerateTreeView", "wDoorCamera.xaml.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Adds only top-level groups, those with a null parentid; deeper levels come from
        /// RecursivelyPopulate through the ParentChild relation.
        /// </summary>
        protected void LoadDefaultCreateDoorGroupNode(System.Data.DataTable dtDoor, System.Data.DataTable dtCamera, TreeViewItem parentNode, Style treeStyle)
        {

            using (System.Data.DataTable dTableTree = clsFuncs.GetAllDoorGroup(false))
            {
                using (System.Data.DataSet ds = new System.Data.DataSet())
                {
                    // The relation below can only be defined once the table belongs to a DataSet.
                    ds.Tables.Add(dTableTree);
                    // Relations.Add creates constraints by default, so a duplicate id or a
                    // parentid with no matching id throws here; GenerateTreeView's catch then logs
                    // it.
                    ds.Relations.Add("ParentChild", ds.Tables[0].Columns["id"], ds.Tables[0].Columns["parentid"]);

                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        if (row.IsNull("parentid")) //if its a root node, create a treeview item.
                        {
                            // Example: permission "1" with role setting "Access_Door_Group" takes
                            // this branch and shows the whole subtree unfiltered. Permission "0"
                            // falls to the else branch and is filtered per group. Permission "2"
                            // with any other role setting is skipped entirely.
                            if (row["permission"].ToString() != "0" && SystemSettings.UserRoleDoorGroup == "Access_Door_Group")
                            {
                                TreeViewItem tNode = new TreeViewItem();
                                tNode.Header = WPFUIUtility.CreateTreeViewItemHeader("group.ico", row["name"].ToString(), false, false);
                                tNode.Tag = new object[] { row["id"].ToString(), row["name"].ToString(), row["description"].ToString(), string.Empty };
                                tNode.IsExpanded = true;
                                tNode.ItemContainerStyle = treeStyle;
                                parentNode.Items.Add(tNode);

                                //call recursive function here to generate tree nodes recursively
                                RecursivelyPopulate(dtDoor, dtCamera, row, tNode, treeStyle);
                            }
                            else if (row["permission"].ToString() != "2")
                            {
                                // The door-group role table is fetched once for each root group
                                // that reaches this branch and is disposed after that subtree is
                                // built.
                                using (System.Data.DataTable doorGroupTable = clsFuncs.GetTable_DoorGroup())
                                {
                                    // The group is shown only if some row has permission
                                    // 'Access_Door_Group' and a role_id equal to this group's id;
                                    // otherwise the group and everything beneath it are left out.
                                    System.Data.DataRow[] userRole = doorGroupTable.Select("permission = 'Access_Door_Group' AND role_id IN ('" + row["id"]?.ToString() + "')");
                                    if (userRole.Length > 0)
                                    {
                                        TreeViewItem tNode = new TreeViewItem();
                                        tNode.Header = WPFUIUtility.CreateTreeViewItemHeader("group.ico", row["name"].ToString(), false, false);
                                        tNode.Tag = new object[] { row["id"].ToString(), row["name"].ToString(), row["description"].ToString(), string.Empty };
                                        tNode.IsExpanded = true;
                                        tNode.ItemContainerStyle = treeStyle;
                                        parentNode.Items.Add(tNode);

                                        //call recursive function here to generate tree nodes recursively
                                        
                                        RecursivelyPopulate(doorGroupTable, dtDoor, dtCamera, row, tNode, treeStyle);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds depth-first: each child group is added and fully expanded before the next, and
        /// this group's doors are appended after its subgroups. Recursion stops at groups with no
        /// child rows.
        /// </summary>
        protected void RecursivelyPopulate(System.Data.DataTable dtDoor, System.Data.DataTable dtCamera, System.Data.DataRow dbRow, TreeViewItem node, Style treeStyle)
        {
            foreach (System.Data.DataRow childRow in dbRow.GetChildRows("ParentChild"))
            {
                TreeViewItem childNode = new TreeViewItem();
                childNode.Header = WPFUIUtility.CreateTreeViewItemHeader("group.ico", childRow["name"].ToString(), false, false);
                childNode.Tag = new object[] { childRow["id"].ToString(), childRow["name"].ToString(), childRow["description"].ToString(), string.Empty };
                childNode.IsExpanded = true;
                childNode.ItemContainerStyle = treeStyle;
                node.Items.Add(childNode);

                RecursivelyPopulate(dtDoor, dtCamera, childRow, childNode, treeStyle);
            }

            // Attaches doors whose parentgroup equals this group's id.
            LoadDefaultCreateDoorNode(dtDoor, dtCamera, node, treeStyle, dbRow["id"].ToString());
        }

        //Same as above, limited to door groups the user role may access
        protected void RecursivelyPopulate(System.Data.DataTable dTableDoorGroup, System.Data.DataTable dtDoor, System.Data.DataTable dtCamera, System.Data.DataRow dbRow, TreeViewItem node, Style treeStyle)
        {
            // Each child group must pass the same role check as its parent. A child that fails
            // hides its whole subtree, even descendants that would pass on their own.
            foreach (System.Data.DataRow childRow in dbRow.GetChildRows("ParentChild"))
            {
                System.Data.DataRow[] userRole = dTableDoorGroup.Select("permission = 'Access_Door_Group' AND role_id IN ('" + childRow["id"]?.ToString() + "')");
                if (userRole.Length > 0)
                {
                    TreeViewItem childNode = new TreeViewItem();
                    childNode.Header = WPFUIUtility.CreateTreeViewItemHeader("group.ico", childRow["name"].ToString(), false, false);
                    childNode.Tag = new object[] { childRow["id"].ToString(), childRow["name"].ToString(), childRow["description"].ToString(), string.Empty };
                    childNode.IsExpanded = true;
                    childNode.ItemContainerStyle = treeStyle;
                    node.Items.Add(childNode);

                    RecursivelyPopulate(dTableDoorGroup, dtDoor, dtCamera, childRow, childNode, treeStyle);
                }
            }

            LoadDefaultCreateDoorNode(dtDoor, dtCamera, node, treeStyle, dbRow["id"].ToString());
        }

        /// <summary>
        /// Selects the doors whose parentgroup matches, with "0" used for root-level doors, and
        /// builds one node per door with its cameras beneath it.
        /// </summary>
        protected void LoadDefaultCreateDoorNode(System.Data.DataTable dtDoor, System.Data.DataTable dtCamera, TreeViewItem parentNode, Style treeStyle, string parentGroup)
        {
            System.Data.DataRow[] REdrarr = dtDoor.Select("parentgroup = '" + parentGroup.ToString() + "'");

            foreach (System.Data.DataRow drr in REdrarr)
            {
                TreeViewItem node = new TreeViewItem();
                // The icon follows waccess: "1" gives door.ico, "2" gives timezone_door.ico, and
                // any other value, including an empty one, gives alone_door.ico.
                switch (drr["waccess"].ToString())
                {
                    case "1":
                        node.Header = WPFUIUtility.CreateTreeViewItemHeader("door.ico", drr["name"].ToString(), false, false);
                        break;

                    case "2":
                        node.Header = WPFUIUtility.CreateTreeViewItemHeader("timezone_door.ico", drr["name"].ToString(), false, false);
                        break;

                    default:
                        node.Header = WPFUIUtility.CreateTreeViewItemHeader("alone_door.ico", drr["name"].ToString(), false, false);
                        break;
                }

                node.Tag = new object[] { drr["id"].ToString(), drr["name"].ToString(), drr["description"].ToString(), string.Empty };
                node.IsExpanded = true;
                node.ItemContainerStyle = treeStyle;
                // Cameras are matched on the door's ioaddress, not its id, and are attached before
                // the door node is added to its parent.
                LoadCamera(dtCamera, node, treeStyle, drr["ioaddress"].ToString());
                parentNode.Items.Add(node);
            }
        }
        /// <summary>
        /// doorID receives the door's ioaddress, compared against each camera row's doorid.
        /// </summary>
        protected void LoadCamera(System.Data.DataTable dtCamera, TreeViewItem parentNode, Style treeStyle, string doorID)
        {
            System.Data.DataRow[] REdrarr = dtCamera.Select("doorid = '" + doorID + "'");
            foreach (System.Data.DataRow drr in REdrarr)
            {
                TreeViewItem node = new TreeViewItem();
                // Camera nodes are the only nodes built with a checkbox handler, chk_Click, so
                // only cameras can be selected.
                node.Header = WPFUIUtility.CreateOnvifCameraTreeViewItemHeader("onvif_camera.ico", drr["name"].ToString(), true, true, chk_Click);
                // Ten-slot Tag: 0 id, 1 name, 2 and 3 blank, 4 cameratype, 5 camid, 6 videourl, 7
                // snapshoturl, 8 cameralogin, 9 camerapassword. chk_Click reads these positions,
                // so the order must stay in step with it.
                node.Tag = new object[] {
                    drr["id"].ToString(),
                    drr["name"].ToString(),
                    string.Empty,
                    string.Empty,
                    drr["cameratype"].ToString(),
                    drr["camid"].ToString(),
                    drr["videourl"].ToString(),
                    drr["snapshoturl"].ToString(),
                    drr["cameralogin"].ToString(),
                    drr["camerapassword"].ToString(),
                };
                node.IsExpanded = true;
                node.ItemContainerStyle = treeStyle;
                parentNode.Items.Add(node);

                // The constructor stores the incoming camera value in camera.name, and it is
                // matched here against the row id. A match pre-ticks this camera and makes it the
                // current selection and fills the returned camera from the row, so the initial
                // choice is shown checked.
                if (drr["id"].ToString().Equals(this.camera.name))
                {
                    this.camera.id = drr["id"].ToString();
                    this.camera.name = drr["name"].ToString();
                    this.camera.cameratype = drr["cameratype"].ToString();
                    this.camera.camid = drr["camid"].ToString();
                    this.camera.videourl = drr["videourl"].ToString();
                    this.camera.snapshoturl = drr["snapshoturl"].ToString();
                    this.camera.cameralogin = drr["cameralogin"].ToString();
                    this.camera.camerapassword = drr["camerapassword"].ToString();
                    // After a match camera.name holds the row's display name, so later rows are
                    // compared against that name rather than the original id.
                    this.selectedItem = node;
                    WPFUIUtility.SetCheckBoxIsChecked(node, true);
                }
            }
        }

        /// <summary>
        /// Keeps at most one camera selected. Example: tick A, then tick B: A is unticked and
        /// camera is filled from B's Tag. Untick B: every field is blanked and selectedItem becomes
        /// null.
        /// </summary>
        protected void chk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Walks up the visual tree from the clicked checkbox to find the camera node that
                // owns it.
                TreeViewItem treeNode = WPFUIUtility.VisualUpwardSearch((DependencyObject)sender);
                if (treeNode != null)
                {
                    treeNode.Focus();
                    // Marking the event handled stops it from routing further up the tree.
                    e.Handled = true;

                    CheckBox cb = (System.Windows.Controls.CheckBox)sender;
                    if (cb != null)
                    {
                        // The previous selection is unticked before the clicked box's new state is
                        // read, so ticking a new camera never leaves two boxes checked.
                        WPFUIUtility.SetCheckBoxIsChecked(this.selectedItem, false);
                        if (cb.IsChecked == true)
                        {
                            // Positions match the Tag layout built in LoadCamera.
                            this.camera.id = ((object[])treeNode.Tag)[0].ToString();
                            this.camera.name = ((object[])treeNode.Tag)[1].ToString();
                            this.camera.cameratype = ((object[])treeNode.Tag)[4].ToString();
                            this.camera.camid = ((object[])treeNode.Tag)[5].ToString();
                            this.camera.videourl = ((object[])treeNode.Tag)[6].ToString();
                            this.camera.snapshoturl = ((object[])treeNode.Tag)[7].ToString();
                            this.camera.cameralogin = ((object[])treeNode.Tag)[8].ToString();
                            this.camera.camerapassword = ((object[])treeNode.Tag)[9].ToString();
                            this.selectedItem = treeNode;
                        }
                        else
                        {
                            this.camera.id = string.Empty;
                            this.camera.name = string.Empty;
                            this.camera.cameratype = string.Empty;
                            this.camera.camid = string.Empty;
                            this.camera.videourl = string.Empty;
                            this.camera.snapshoturl = string.Empty;
                            this.camera.cameralogin = string.Empty;
                            this.camera.camerapassword = string.Empty;
                            this.selectedItem = null;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Moves focus to the node under the pointer on right-click and marks the event handled, so
        /// it is not routed further.
        /// </summary>
        private void PreviewMouseRightButtonDown_TreeViewItem(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem treeNode = WPFUIUtility.VisualUpwardSearch(e.OriginalSource as DependencyObject);
            if (treeNode != null)
            {
                treeNode.Focus();
                e.Handled = true;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // When IsServerConfigurationChange returns true, the dialog stays open and no result
            // is set.
            if (MainWindow.IsServerConfigurationChange()) { return; }
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Only id is blanked; the other fields keep whatever the last selection or pre-tick
            // put in them.
            this.camera.id = string.Empty;
            DialogResult = false;
            Close();
        }
    }
}
#pragma warning restore 1591

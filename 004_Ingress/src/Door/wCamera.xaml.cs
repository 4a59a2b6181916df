/*
 * Lets the user pick one camera from a Milestone or an EpiCamera source and attach it to the door
 * currently selected in MainWindow. The constructor disables the controls and starts a
 * BackgroundWorker that logs in to both sources, then fetches and sorts the EpiCamera list. When
 * the worker completes, GenerateTreeView fills the tree and the controls are enabled again. Each
 * radio button click rebuilds the tree, and left clicks keep at most one camera node checked,
 * tracked in lastSelectedTreeViewItem. OK rechecks the database, inserts the camera, writes an
 * audit entry and adds a child node under MainWindow.selectedNode.
 */
using AppLib.lib;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for wCamera.xaml
    /// </summary>
    public partial class wCamera : DXWindow
    {
        /// <summary>
        /// EpiCamera cameras, fetched once by the background worker and reordered by SortedEpiList.
        /// The field stays null if nothing was loaded, and GenerateTreeView, InsertCamera and
        /// GetCameraInfo each check for that.
        /// </summary>
        private List<EpicCameraInfo> epiCamInfoList = null;
        /// <summary>
        /// Localized warning shown by AddDeviceToDoor when OK is pressed with no camera checked. It
        /// is filled in by PopulatedMultilangual.
        /// </summary>
        private string errorMsg = "";
        /// <summary>
        /// Localized warning shown when the checked camera turns out to be already added to a door.
        /// </summary>
        private string errorMsgExist = string.Empty;
        /// <summary>
        /// The single camera node currently checked, or null. It is reset whenever the tree is
        /// rebuilt, because the old nodes are discarded.
        /// </summary>
        private TreeViewItem lastSelectedTreeViewItem = null;

        public wCamera()
        {
            InitializeComponent();
            AppLib.lib.clsFuncs.GetLogStatus(this);
            Title = AppLib.lib.clsFuncs.PopulateMultilangual(Constants.TIG_STRING__779928.ToString());
            PopulatedMultilangual();

            // Controls stay disabled until the worker has loaded the camera lists, so nothing can
            // be picked or confirmed before the tree exists.
            EnableControl(false);

            using (BackgroundWorker refreshWorker = new BackgroundWorker())
            {
                refreshWorker.DoWork += new DoWorkEventHandler(refreshWorker_DoWork);
                refreshWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(refreshWorker_RunWorkerCompleted);
                // The login and fetch work runs off the UI thread. The completed handler runs back
                // on the UI thread, where the tree is built.
                refreshWorker.RunWorkerAsync();
            }
        }

        #region "All Functions'n Events"

        /// <summary>
        /// Turns the source radio buttons, the tree, both buttons and the label on or off together.
        /// </summary>
        protected void EnableControl(bool isenabled)
        {
            rbEpiCamera.IsEnabled = isenabled;
            rbMilestone.IsEnabled = isenabled;
            treeView.IsEnabled = isenabled;
            btnCancel.IsEnabled = isenabled;
            btnOK.IsEnabled = isenabled;
            lblCameraType.IsEnabled = isenabled;
        }

        /// <summary>
        /// Loads the localized texts. The two error messages are kept in fields for later use by
        /// AddDeviceToDoor.
        /// </summary>
        protected void PopulatedMultilangual()
        {
            errorMsg = AppLib.lib.clsFuncs.PopulateMultilangual(Constants.TIG_STRING__779948.ToString());
            errorMsgExist = AppLib.lib.clsFuncs.PopulateMultilangual(Constants.TIG_STRING__779992.ToString());
            btnCancel.Content = clsLanguage.Label_Cancel;
            btnOK.Content = clsLanguage.Label_OK;
            lblCameraType.Text = AppLib.lib.clsFuncs.PopulateMultilangual(Constants.TIG_STRING__780040.ToString());
        }

        /// <summary>
        /// Display all cameras from the camera type selected.
        /// </summary>
        protected void GenerateTreeView()
        {
            try
            {
                // The wait cursor covers the Milestone fetch, which runs on the UI thread on every
                // rebuild.
                this.Cursor = Cursors.Wait;

                // Clearing the tree drops its nodes, so the remembered checked node must be
                // cleared as well. Otherwise OK would act on a node that is no longer shown.
                lastSelectedTreeViewItem = null;
                treeView.Items.Clear();

                var root = new TreeViewItem();

                //Adding camera type node
                root.Header = IO.CreateGridNode(Constants.TIG_STRING__780066.ToString(), AppLib.lib.clsFuncs.PopulateMultilangual(Constants.TIG_STRING__780160.ToString()), false, false);
                root.Tag = new object[4] { Constants.TIG_STRING__780178.ToString(), Constants.TIG_STRING__780184.ToString(), null, Constants.TIG_STRING__780200.ToString() }; //camid(0), name(1), null, type(2)
                root.ItemContainerStyle = base.FindResource(Constants.TIG_STRING__780236.ToString()) as Style;
                treeView.ItemContainerStyle = base.FindResource(Constants.TIG_STRING__780254.ToString()) as Style;
                treeView.Items.Add(root);

                // The Milestone list is fetched again on every rebuild, while the EpiCamera list
                // comes from the cached field.
                if (rbMilestone.IsChecked == true)
                {
                    // if type of camera is milestone
                    // retrieve camera list from milestone
                    var list = Milestone.GetCameraList();

                    if (list != null)
                    {
                        foreach (var t in list)
                        {
                            // Milestone entries supply only a name: slot 0 of the tag gets a fixed
                            // value, and the entry itself serves as both the node name and the key
                            // passed to IsCameraAdded. Cameras already added are built with
                            // isEnabled false.
                            LoadCameraNode(root, Constants.TIG_STRING__780272.ToString(), t, Constants.TIG_STRING__780278.ToString(), !(clsFuncs.IsCameraAdded(true, t)));
                        }
                    }
                }
                else
                {
                    // retrieve all camera list from epicamera if it is not null
                    if (epiCamInfoList != null)
                    {
                        foreach (var i in epiCamInfoList)
                        {
                            // EpiCamera nodes keep the camid as their id. The order follows
                            // SortedEpiList, so cameras not yet added come first.
                            LoadCameraNode(root, i.camid, i.name, Constants.TIG_STRING__780284.ToString(), !(clsFuncs.IsCameraAdded(false, i.camid)));
                        }
                    }
                }

                root.IsExpanded = true;
                root.IsSelected = true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Constants.TIG_STRING__780290.ToString(), Constants.TIG_STRING__780304.ToString(), Constants.TIG_STRING__780356.ToString(), ex.Message);
            }

            // This sits after the catch so the cursor is reset even when building the tree throws.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Generate each node (item) from treeview control
        /// </summary>
        protected void LoadCameraNode(TreeViewItem parentNode, string id, string name, string type, bool isEnabled)
        {
            // Each camera node's tag has six slots: id, name, two fixed values, the source type,
            // and the enabled flag converted by ConvertBoolToInt and turned into a string.
            var subnode = new TreeViewItem();
            //Adding camera item node
            var isEnabledInt = clsCommon.ConvertBoolToInt(isEnabled).ToString();
            Console.WriteLine(Constants.TIG_STRING__780424.ToString() + isEnabledInt);
            subnode.Header = IO.CreateGridNode(Constants.TIG_STRING__780450.ToString(), name, true, isEnabled, false);
            subnode.Tag = new object[6] { id, name, Constants.TIG_STRING__780544.ToString(), Constants.TIG_STRING__780550.ToString(), type, isEnabledInt };

            subnode.ItemContainerStyle = base.FindResource(Constants.TIG_STRING__780576.ToString()) as Style;
            parentNode.Items.Add(subnode);
        }

        /// <summary>
        /// Put uncheck item to top
        /// </summary>
        protected void SortedEpiList()
        {
            // Stable partition: the list is walked once, cameras not yet added go into one list
            // and added ones into another, and the two are concatenated. Example: [A added, B, C
            // added, D] becomes [B, D, A, C], with the original order kept within each group.
            var unAdded = new List<EpicCameraInfo>();
            var added = new List<EpicCameraInfo>();

            for (int i = 0; i < epiCamInfoList.Count; i++)
            {
                if (!clsFuncs.IsCameraAdded(false, epiCamInfoList[i].camid))
                {
                    unAdded.Add(epiCamInfoList[i]);
                }
                else
                {
                    added.Add(epiCamInfoList[i]);
                }
            }

            var allCameras = unAdded.Concat(added);
            // Replaces the field with a new list. This runs on the worker thread, before the
            // completed handler reads the field.
            epiCamInfoList = allCameras.ToList();
        }

        #region "Events"

        private void treeView_Selected(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Detect when right click item from treeview item
        /// </summary>
        private void treeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right click only moves focus to the node under the pointer. Marking the event
            // handled stops it from reaching further handlers.
            TreeViewItem item = IO.TreeViewItemFromVisualTreeHelper(e.OriginalSource as DependencyObject);

            if (item != null)
            {
                item.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Detect when left click on the item from treeview control
        /// </summary>
        private void treeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = IO.TreeViewItemFromVisualTreeHelper(e.OriginalSource as DependencyObject);

            if (item != null)
            {
                // Toggle example: with nothing checked, clicking A checks A. Clicking A again
                // unchecks it and clears the field. Clicking B while A is checked unchecks A and
                // checks B, so at most one camera is checked at a time.
                if (IsValidCamera(item))
                {
                    if (item == lastSelectedTreeViewItem)
                    {
                        if (IO.IsNodeChecked(lastSelectedTreeViewItem))
                        {
                            IO.CheckNode(item, false);
                            lastSelectedTreeViewItem = null;
                        }
                        else
                        {
                            IO.CheckNode(item, true);
                            lastSelectedTreeViewItem = item;
                        }
                    }
                    else
                    {
                        IO.CheckNode(lastSelectedTreeViewItem, false);
                        IO.CheckNode(item, true);
                        lastSelectedTreeViewItem = item;
                    }
                }
            }
        }

        /// <summary>
        /// Check the selected item from treeview control
        /// </summary>
        protected bool IsValidCamera(TreeViewItem item)
        {
            // Returns false when the fourth tag slot equals the fixed value tested here; otherwise
            // the answer comes from IO.TreeViewLastValidChild. The root (four slots) and camera
            // nodes (six slots) both have index 3. A null item yields true, but the click handler
            // passes only non-null items.
            if (item != null)
            {
                if (((object[])item.Tag)[3].ToString() == Constants.TIG_STRING__780594.ToString()) return false;
                return IO.TreeViewLastValidChild(item);
            }

            return true;
        }

        /// <summary>
        /// Insert new camera when pressed button Ok
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // When MainWindow reports a server configuration change, OK does nothing and the
            // window stays open.
            if (MainWindow.IsServerConfigurationChange())
                return;

            // Any exception from the insert path is logged and not rethrown, and the window stays
            // open.
            try
            {
                AddDeviceToDoor();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Constants.TIG_STRING__780630.ToString(), Constants.TIG_STRING__780644.ToString(), Constants.TIG_STRING__780678.ToString(), ex.Message);
            }
        }

        /// <summary>
        /// Uncheck on the selected item
        /// </summary>
        protected void DisableTreeNode(TreeViewItem item)
        {
            // Unchecks the node and forgets it, so a second OK press reports that nothing is
            // selected.
            if (item != null)
            {
                IO.CheckNode(item, false);
                lastSelectedTreeViewItem = null;
            }
        }

        /// <summary>
        /// Add new camera to the tree
        /// </summary>
        protected void AddDeviceToDoor()
        {
            if (lastSelectedTreeViewItem != null)
            {
                //check whether camera already added into ac
                if (IsCameraAdded())
                {
                    DisableTreeNode(lastSelectedTreeViewItem);
                    MainWindow.ShowMessageBox(Window.GetWindow(this), errorMsgExist,
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    // The type string is chosen by testing rbEpiCamera, while the other methods
                    // branch on rbMilestone.
                    string cameraType = (rbEpiCamera.IsChecked == true ?
                        Constants.TIG_STRING__780742.ToString() : Constants.TIG_STRING__780736.ToString());
                    // An id of 0 means nothing was inserted, including when the EpiCamera entry
                    // cannot be found.
                    var insertid = InsertCamera();

                    if (insertid != 0)
                    {
                        // The audit entry links the door (first two slots of
                        // MainWindow.selectedNode's tag) to the new id and the camera name.
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tabAcsDoor.ToString(),
                            Constants.TIG_STRING__780748.ToString(), ((object[])MainWindow.selectedNode.Tag)[0].ToString(),
                            ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            Constants.TIG_STRING__780762.ToString(),
                            insertid.ToString(), ((object[])lastSelectedTreeViewItem.Tag)[1].ToString(), "", "", "", Constants.TIG_STRING__780780.ToString());

                        var node = new TreeViewItem();
                        //camid(0), name(1), doorIndex - ori from set as id(2), category, type(4)
                        node.Tag = new object[5] { insertid.ToString(), ((object[])lastSelectedTreeViewItem.Tag)[1].ToString(),
                            Constants.TIG_STRING__780790.ToString(),
                            Constants.TIG_STRING__780796.ToString() ,
                            cameraType };
                        node.ContextMenu = DoorManagement.cmsCCTV;
                        node.Header = IO.CreateGridNode(Constants.TIG_STRING__780822.ToString(), ((object[])lastSelectedTreeViewItem.Tag)[1].ToString(), false, false);
                        node.ItemContainerStyle = base.FindResource(Constants.TIG_STRING__780916.ToString()) as Style;
                        // The new node is added under the door node and then becomes MainWindow's
                        // selected node, with SelectedDoorId set to the inserted id.
                        MainWindow.selectedNode.Items.Add(node);
                        MainWindow.selectedNode.IsExpanded = true;
                        MainWindow.selectedNode = node;
                        MainWindow.SelectedDoorId = clsCommon.ToInt(insertid.ToString());

                        node.IsSelected = true;
                    }
                    else
                    {
                        string message = clsFuncs.PopulateMultilangual(Constants.TIG_STRING__780934.ToString());
                        MainWindow.ShowMessageBox(Window.GetWindow(this), message,
                            AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }

                    // Closes after an insert attempt whether it succeeded or not. Only the
                    // already-added case keeps the window open.
                    this.Close();
                }
            }
            else
            {
                // Reached when no camera is checked.
                MainWindow.ShowMessageBox(Window.GetWindow(this), errorMsg,
                AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Check the camera from check to datbase either added in the door or not
        /// </summary>
        protected bool IsCameraAdded()
        {
            string deviceId = string.Empty;
            // Milestone nodes hold a fixed value in slot 0, so their name in slot 1 is the key.
            // EpiCamera nodes are keyed by the camid in slot 0, matching the keys used in
            // GenerateTreeView.
            if (rbMilestone.IsChecked == true)
            {
                deviceId = ((object[])lastSelectedTreeViewItem.Tag)[1].ToString(); // camid
            }
            else
            {
                deviceId = ((object[])lastSelectedTreeViewItem.Tag)[0].ToString(); // itemid
            }

            return clsFuncs.IsCameraAdded(rbMilestone.IsChecked == true, deviceId);
        }

        /// <summary>
        /// Insert camera to database
        /// </summary>
        protected long InsertCamera()
        {
            //camid(0), name(1), doorIndex (2), category(3), type(4)
            string doorIndex = string.Empty;

            // The name is escaped with AddSlashToSpecialChar, but only the Milestone insert uses
            // it. The EpiCamera insert passes fields from the cached list entry instead.
            string deviceName = clsCommon.AddSlashToSpecialChar(((object[])lastSelectedTreeViewItem.Tag)[1].ToString());

            if (rbMilestone.IsChecked == true)
            {
                // The Milestone insert needs only the name and the current door id.
                return clsFuncs.InsertCamera_Milestone(deviceName, MainWindow.SelectedDoorId.ToString());
            }
            else
            {
                // Returns 0 when the list was not loaded or the camid is not found, which
                // AddDeviceToDoor treats as a failed insert.
                if (epiCamInfoList == null) return 0;

                var epiCam = GetCameraInfo(((object[])lastSelectedTreeViewItem.Tag)[0].ToString());

                if (epiCam == null) return 0;

                return clsFuncs.InsertCamera_EpiCamera(epiCam.name, epiCam.desc, MainWindow.SelectedDoorId.ToString(), epiCam.camid, epiCam.videourl,
                    epiCam.snapshoturl, epiCam.cameralogin, epiCam.camerapassword);
            }
        }

        /// <summary>
        /// Get camera info on specific camera id
        /// </summary>
        protected EpicCameraInfo GetCameraInfo(string id)
        {
            // Linear scan by camid: with duplicate ids the first match wins. Returns null when the
            // list is missing or no entry matches.
            if (epiCamInfoList == null) return null;

            foreach (var t in epiCamInfoList)
            {
                if (t.camid == id) return t;
            }

            return null;
        }

        /// <summary>
        /// On Close
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Action when change radio mildstone
        /// </summary>
        private void rbMilestone_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilding the tree also drops any checked camera.
            GenerateTreeView();
        }

        /// <summary>
        /// Action when checked radio epicamera
        /// </summary>
        private void rbEpiCamera_Click(object sender, RoutedEventArgs e)
        {
            // Same rebuild as for Milestone. GenerateTreeView reads the cached list, which is not
            // fetched again here.
            GenerateTreeView();
        }

        #region "Background Worker"

        /// <summary>
        /// Runs on the worker thread: initialise and log in to Milestone, log in to EpiCamera, then
        /// fetch and sort the EpiCamera list. The Milestone camera list is not fetched here but on
        /// each tree build.
        /// </summary>
        void refreshWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Milestone.Init();
            Milestone.LoginServer();

            EpiCamera.Login();

            epiCamInfoList = EpiCamera.GetCameraList();

            SortedEpiList();
        }

        /// <summary>
        /// Runs on the UI thread after DoWork, builds the tree for the current radio choice and
        /// enables the controls.
        /// </summary>
        private void refreshWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            GenerateTreeView();
            EnableControl(true);
            this.Cursor = Cursors.Arrow;
        }

        #endregion

        #endregion

        #endregion
    }
}

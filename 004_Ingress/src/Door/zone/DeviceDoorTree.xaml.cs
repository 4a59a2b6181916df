/*
 * Shows a dialog where the user ticks doors grouped under their controllers, and hands the ticked
 * doors back to the caller. The constructor builds a three-level tree: a select-all root, one node
 * per controller and one node per door. It then pre-ticks the doors whose id appears in the table
 * it was given. Each door checkbox click adds or removes that door's tree item in _Item. The OK
 * handler turns those items into device id, door id and door name triples read from the node Tags,
 * which callers read through ListDoorInfo after the dialog closes.
 */
using AppLib.IngressLib;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Door.zone
{
    /// <summary>
    /// Interaction logic for DeviceDoorTree.xaml
    /// </summary>
    public partial class DeviceDoorTree : DXWindow
    {
        /// <summary>
        /// Each entry keeps three values (device id, door id, door name)
        /// </summary>
        private List<string[]> _DoorInfo = new List<string[]>();

        /// <summary>
        /// Door tree items whose checkbox is ticked, kept free of duplicates by CheckItemAdded;
        /// btnOK_Click reads their Tags to fill _DoorInfo.
        /// </summary>
        private List<TreeViewItem> _Item = new List<TreeViewItem>();

        /// <summary>
        /// When true, pressing OK with nothing ticked shows a warning instead of closing the
        /// dialog.
        /// </summary>
        private bool MustSelectOneItem = true;

        #region Construction

        /// <summary>
        /// Passing a null table leaves every door unticked.
        /// </summary>
        public DeviceDoorTree(DataTable dtData, bool MustSelectOne = true)
        {
            try
            {
                // GenerateTreeView must run before LoadDefaultCheckBoxCheckedStatus, which reads
                // treeView.Items[0]. Any exception silently skips the remaining steps, and
                // MustSelectOneItem then keeps its default of true.
                InitializeComponent();
                GenerateTreeView();
                PopulatedMultilangual();
                LoadDefaultCheckBoxCheckedStatus(dtData);
                MustSelectOneItem = MustSelectOne;
                TreeViewHelpers.ControlInvoker.RtlModify(this);
            }
            catch { }
        }
        #endregion Construction

        #region User Methods

        protected void PopulatedMultilangual()
        {
            try
            {
                btnCancel.Content = AppLib.lib.clsLanguage.Label_Cancel;
                btnOK.Content = AppLib.lib.clsLanguage.Label_OK;

                Title = AppLib.lib.clsFuncs.PopulateMultilangual("SelectDoorsText");
            }
            catch { }
        }

        /// <summary>
        /// Add Parent Nodes (Controller) and Childs Nodes (Door)
        /// </summary>
        protected void GenerateTreeView()
        {
            try
            {
                // Clearing first means a second call rebuilds the tree instead of appending a
                // second root.
                treeView.Items.Clear();

                TreeViewItem ParentNode = new TreeViewItem();
                ParentNode.Header = TreeViewHelpers.ControlInvoker.BasicSetCheckBoxControl("_NameSmall_", AppLib.lib.clsFuncs.PopulateMultilangual("SelectAllText"), false, false);
                // Tag layouts differ by level: the root holds {"0","0","select_all",""},
                // controllers hold {id, device id, "select_controller",""} and doors hold {id,
                // name, "_Door_","__"}. btnOK_Click relies on index 3 being "__" only for doors.
                ParentNode.Tag = new object[] { "0", "0", "select_all", "" };
                ParentNode.ItemContainerStyle = FindResource("TreeViewItemStyle_1") as Style;
                ParentNode.IsExpanded = true;
                ParentNode.Focusable = false;


                using (DataTable dtData = AppLib.lib.clsFuncs.GetAllIngressus())
                {
                    foreach (DataRow DR in dtData.Rows)
                    {
                        TreeViewItem ChildNode = new TreeViewItem();

                        ChildNode.Header = TreeViewHelpers.ControlInvoker.BasicSetCheckBoxControl("_NameSmall_", DR["_Name_"].ToString(), false, false);
                        // Index 1 holds the device id, which btnOK_Click uses as the first value
                        // of each returned triple.
                        ChildNode.Tag = new object[] { DR["_ID_"].ToString(), DR["_DeviceID_"].ToString(), "select_controller", "" };
                        ChildNode.IsExpanded = true;
                        ChildNode.Focusable = false;
                        ChildNode.ItemContainerStyle = FindResource("TreeViewItemStyle_2") as Style;
                        // Doors are looked up by the controller's device id, not by its row id.
                        PopulateChildDoors(ChildNode, DR["_DeviceID_"].ToString());
                        ParentNode.Items.Add(ChildNode);
                    }
                }

                treeView.ItemContainerStyle = FindResource("ContactTreeViewItemStyle") as Style;

                // The root is attached only after every controller has been built, so an exception
                // in the loop leaves the tree empty.
                treeView.Items.Add(ParentNode);
            }
            catch (Exception Ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("_Confirm_", "_a472e51b-91fa-45e8-993b-90570e8c2a65_", "_d3c75933-fd0f-4e24-ba91-47aa157de4b7_", Ex.Message);
            }
        }

        /// <summary>
        /// Populate All Doors From DataBase
        /// </summary>
        private void PopulateChildDoors(TreeViewItem parentNode, string deviceId)
        {
            using (DataTable dtData = AppLib.lib.clsFuncs.GetAllDoorByDeviceID(deviceId))
            {
                foreach (DataRow DR in dtData.Rows)
                {
                    TreeViewItem ChildNode = new TreeViewItem();
                    // Only the door checkboxes are given chk_Click here, so only doors enter _Item
                    // through clicks.
                    ChildNode.Header = TreeViewHelpers.ControlInvoker.BasicSetCheckBoxControl("_NameNormal_", DR["_Name_"].ToString(), true, true, new RoutedEventHandler(chk_Click));
                    // Raw column values are stored and converted with ToString only when read.
                    ChildNode.Tag = new object[] { DR["_ID_"], DR["_Name_"], "_Door_", "__" };
                    ChildNode.ItemContainerStyle = FindResource("TreeViewItemStyle_3") as Style;
                    parentNode.Items.Add(ChildNode);
                }
            }
        }

        /// <summary>
        /// Check All selected items and add to List
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void chk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sender is the checkbox inside the header, so the door's TreeViewItem is
                // looked up from it.
                TreeViewItem Item = TreeViewHelpers.ControlInvoker.FindParentControl<TreeViewItem>((DependencyObject)sender);

                if (Item != null)
                {
                    Item.Focus();
                    // Marking the click handled stops it routing on to the enclosing items.
                    e.Handled = true;

                    CheckBox cb = sender as CheckBox;

                    if (cb.IsChecked == true)
                    {
                        if (!CheckItemAdded(Item))
                            _Item.Add(Item);
                    }
                    else
                    {
                        // Removing an item that is not in the list leaves the list unchanged.
                        _Item.Remove(Item);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Compares by reference, so the same TreeViewItem object is never added twice.
        /// </summary>
        protected bool CheckItemAdded(TreeViewItem item)
        {
            foreach (TreeViewItem x in _Item)
            {
                if (x == item)
                    return true;
            }
            return false;
        }

        protected void LoadDefaultCheckBoxCheckedStatus(DataTable dtData)
        {
            try
            {
                if (dtData != null)
                {
                    // The single root is the select-all node; its children are controllers, and
                    // their children are doors.
                    TreeViewItem MasterDevice = treeView.Items[0] as TreeViewItem;

                    foreach (TreeViewItem Controller in MasterDevice.Items)
                    {
                        foreach (TreeViewItem Door in Controller.Items)
                        {
                            string x1 = ((object[])Door.Tag)[0].ToString();
                            StackPanel sp = Door.Header as StackPanel;

                            // Expects each door header to be a StackPanel with a logical child
                            // named CB; a mismatch throws, and the catch stops pre-ticking the
                            // remaining doors.
                            CheckBox cb = (CheckBox)LogicalTreeHelper.FindLogicalNode(sp, "CB");
                            // A row whose column 1 holds 7 ticks the door whose Tag[0] is 7.
                            cb.IsChecked = CheckItemsIsSelected(dtData, x1);

                            if (cb.IsChecked == true)
                            {
                                // Setting IsChecked in code raises no Click event, so the door
                                // must be added to _Item here directly.
                                if (!CheckItemAdded(Door))
                                    _Item.Add(Door);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Linear scan that compares as strings. A row whose door ID (column 1) is 7 matches a door
        /// id of "7". A missing column lands in the catch and gives false.
        /// </summary>
        protected bool CheckItemsIsSelected(DataTable dtData, string idDoor)
        {
            try
            {
                foreach (DataRow DR in dtData.Rows)
                {
                    if (DR[1].ToString() == idDoor)
                        return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }


        private void btnOK_Click(object sender, System.EventArgs e)
        {

            // When MainWindow.IsServerConfigurationChange reports true, the dialog stays open and
            // nothing is collected.
            if (MainWindow.IsServerConfigurationChange())
            { return; }

            try
            {
                if (_Item.Count > 0)
                {
                    foreach (TreeViewItem Door in _Item)
                    {
                        // Index 3 is "__" only on door Tags, which filters out any other node.
                        if (((object[])Door.Tag)[3].ToString().Equals("__"))
                        {
                            TreeViewItem Controller = Door.Parent as TreeViewItem;
                            // For a door with Tag {12, "Gate A", ...} under a controller whose
                            // Tag[1] is "D3", the triple added is {"D3", "12", "Gate A"}.
                            string x1 = ((object[])Controller.Tag)[1].ToString();
                            string x2 = ((object[])Door.Tag)[0].ToString();
                            string x3 = ((object[])Door.Tag)[1].ToString();
                            string[] x = new string[] { x1, x2, x3 };

                            _DoorInfo.Add(x);
                        }
                    }
                    DialogResult = true;
                    Close();
                }
                else
                {
                    if (MustSelectOneItem)
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("_mustChoseAdoorORUwillNotSee_"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                    }
                    else
                    {
                        // With selection optional, OK with nothing ticked closes with a true
                        // result and an empty list.
                        _DoorInfo.Clear();
                        DialogResult = true;
                        Close();
                    }
                }
            }
            catch (Exception Ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("_fj9vcENIqdyjiH-m6eIqog__", "_7a6ecf23-328d-4a79-be35-c64a30b7aa3f_", "_Happen_", Ex.Message);
            }
        }

        /// <summary>
        /// Returns the _DoorInfo list itself, which only the OK handler fills.
        /// </summary>
        public List<string[]> ListDoorInfo
        {
            get { return _DoorInfo; }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Clearing guarantees the caller reads an empty list after Cancel.
            _DoorInfo.Clear();
            DialogResult = false;
            Close();
        }

        private void treeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // OriginalSource is the innermost element under the pointer, so this finds and focuses
            // the item that was right-clicked, then stops the event.
            TreeViewItem TVI = TreeViewHelpers.ControlInvoker.FindParentControl<TreeViewItem>(e.OriginalSource as DependencyObject);

            if (TVI != null)
            {
                TVI.Focus();
                e.Handled = true;
            }
        }

        #endregion User Methods
    }
}

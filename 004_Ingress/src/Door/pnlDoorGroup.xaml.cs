/*
 * Shows the doors of the door group selected in MainWindow as rows in a DevExpress grid, and on
 * double-click moves the door tree to the clicked door. LoadUI stores the door panel, rebuilds the
 * column headers when the language has changed, and rebuilds the table. The table holds either
 * every door, or the selected group's own doors followed by the doors of its subgroups, found
 * recursively. Each row gets a running number from seq, a device summary and sensor text.
 * Double-clicking a data row searches MainWindow's tree by door id, selects that node and puts the
 * door panel in the dock, so LoadUI must have run first to set that panel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlDoorGroup.xaml
    /// </summary>
    public partial class pnlDoorGroup : UserControl
    {
        /// <summary>
        /// Detail panel shown after a double-click; it is null until LoadUI supplies it, so
        /// SearchSelectedRowTreeNode needs LoadUI to have run.
        /// </summary>
        pnlDoor pnlDoor;
        /// <summary>
        /// Table bound to the grid; each LoadGridViewDoor call replaces it with a new instance, and
        /// GetAllDoor and AddDoorDataTable fill it.
        /// </summary>
        DataTable dtDoorGroup;
        /// <summary>
        /// Language code the headers were last built for, so PopulateMultilangual runs only when
        /// that code changes.
        /// </summary>
        string LanguageCode;

        /// <summary>
        /// Running row number written to strNo. It is reset on each load and shared by every fill
        /// method, so numbering carries across groups: three doors in a group and two in its
        /// subgroup are numbered 1 to 5.
        /// </summary>
        int seq = 0;

        public pnlDoorGroup()
        {
            this.pnlDoor = null;
            dtDoorGroup = null;
            LanguageCode = "";

            seq = 0;

            InitializeComponent();
        }

        public void LoadUI(pnlDoor pnl)
        {
            // The cached code is updated after the rebuild, so later calls with the same language
            // skip it.
            if (LanguageCode != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                LanguageCode = SystemSettings.LanguageCode;
            }

            // Stored before the grid loads so the double-click handler can show this panel.
            this.pnlDoor = pnl;
            LoadGridViewDoor();
        }

        protected void PopulateMultilangual()
        {
            // Headers are set by index, so the grid needs at least eight columns in this order;
            // the first two use the label text directly, the rest pass through
            // clsFuncs.PopulateMultilangual.
            this.grdDoor.Columns[0].Header = AppLib.lib.clsLanguage.GridControl_No;
            this.grdDoor.Columns[1].Header = AppLib.lib.clsLanguage.GridControl_Id;
            this.grdDoor.Columns[2].Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Label_Name);
            this.grdDoor.Columns[3].Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Label_Device);
            this.grdDoor.Columns[4].Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Label_LockOpenDuration);
            this.grdDoor.Columns[5].Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Label_DoorStatusDelay);
            this.grdDoor.Columns[6].Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Label_VerifyMode);
            this.grdDoor.Columns[7].Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Label_DoorSensor);
        }

        protected void LoadGridViewDoor()
        {
            try
            {
                // The group id comes from MainWindow's shared selection; -1 and 0 list every door,
                // and any other value lists that group and its subgroups.
                int groupid = MainWindow.nowSelectedDoorGroupID;
                dtDoorGroup = new DataTable();
                dtDoorGroup.Columns.Clear();
                // Only strNo is typed int; the columns added by name alone hold strings. Column
                // order matches the eight-value arrays the fill methods add.
                dtDoorGroup.Columns.Add("strNo", typeof(int));
                dtDoorGroup.Columns.Add("idDoor");
                dtDoorGroup.Columns.Add("strName");
                dtDoorGroup.Columns.Add("strDevice");
                dtDoorGroup.Columns.Add("strLockOpenDuration");
                dtDoorGroup.Columns.Add("strDoorStatusDelay");
                dtDoorGroup.Columns.Add("strVerifyMode");
                dtDoorGroup.Columns.Add("strDoorSensor");
                seq = 0;

                using (DataTable dtDoor = AppLib.lib.clsFuncs.GetGridViewDoor(true))
                {
                    using (DataTable dtDevice = AppLib.lib.clsFuncs.GetAllDoorDevice())
                    {
                        if (groupid == -1 || groupid == 0)
                        {
                            GetAllDoor(dtDoor, dtDevice);
                        }
                        else
                        {
                            // This local is the group hierarchy table and hides the field inside
                            // this block; the field stays the grid's table and is the one bound
                            // below.
                            using (DataTable dtDoorGroup = AppLib.lib.clsFuncs.GetAllDoorGroup(true))
                            {
                                // The selected group's own doors come first, then its descendants
                                // depth-first: for group 1 with child 2, whose child is 3, rows
                                // list the doors of 1, then 3, then 2.
                                AddDoorDataTable(dtDoor, dtDevice, groupid.ToString());
                                GetAllDoorByGroup(dtDoorGroup, dtDoor, dtDevice, groupid);
                            }
                        }

                        // Reached only if nothing above throws into the catch below; otherwise the
                        // grid keeps its previous source. GetAllDoor and GetAllDoorByGroup catch
                        // their own exceptions, so a partly filled table still gets bound.
                        this.grdDoor.ItemsSource = dtDoorGroup;

                        this.grdDoor.RefreshData();
                    }
                }

            }
            catch (Exception ex)
            {
                // The error is only logged; no message reaches the user.
                AppLib.lib.clsFuncs.WriteErrorLog("Door.pnlDoorGroup.cs", "LoadGridViewDoor()", "Exception occurs", ex.Message);
            }
        }

        protected void GetAllDoor(DataTable dtDoor, DataTable dtDevice)
        {
            try
            {
                // One array is reused for every door; all eight slots are assigned again before
                // each row is added.
                string[] strValues = new string[8];
                foreach (DataRow drDoor in dtDoor.Rows)
                {
                    seq = seq + 1;
                    strValues[0] = seq.ToString();
                    strValues[1] = drDoor["id"].ToString();
                    strValues[2] = drDoor["name"].ToString();
                    strValues[3] = GetGridColoumnDoorDetails(dtDevice, drDoor["device"].ToString());
                    strValues[4] = drDoor["LockOpenDurationID"].ToString();
                    strValues[5] = drDoor["DoorStatusDelayID"].ToString();

                    // Rows whose DoorModel is DoorGroup show that literal in the lock, verify and
                    // sensor columns instead of door settings, while the status delay id is kept.
                    if (drDoor["DoorModel"].ToString() == "DoorGroup")
                    {
                        strValues[4] = "DoorGroup";
                        strValues[6] = "DoorGroup";
                        strValues[7] = "DoorGroup";
                    }
                    else
                    {
                        strValues[4] = drDoor["strLockOpenDuration"].ToString();
                        strValues[6] = GetVerifyMode(drDoor["verifymode"].ToString());
                        strValues[7] = GetDoorSensorType(drDoor["sensorType"].ToString(), drDoor["controllerDoorNo"].ToString());
                    }
                    dtDoorGroup.Rows.Add(strValues);
                }

            }
            catch (Exception ex)
            {
                // Error
                AppLib.lib.clsFuncs.WriteErrorLog("Door.pnlDoorGroup.cs", "GetAllDoor()", "Exception occurs", ex.Message);
            }
        }

        protected void GetAllDoorByGroup(DataTable dtDoorGroup, DataTable dtDoor, DataTable dtDevice, int parentid)
        {
            try
            {
                // Child groups are the rows whose FKIdDoorGroup equals the parent id; the id is
                // placed in the filter expression unquoted.
                DataRow[] selRows = dtDoorGroup.Select("FKIdDoorGroup=" + parentid.ToString());
                foreach (DataRow drDoorGroup in selRows)
                {
                    string myid = drDoorGroup["id"].ToString();
                    // A child's subgroups are listed before the child's own doors. The recursion
                    // stops only at groups that have no children.
                    GetAllDoorByGroup(dtDoorGroup, dtDoor, dtDevice, clsCommon.ToInt(myid));
                    AddDoorDataTable(dtDoor, dtDevice, myid);
                }
            }
            catch (Exception ex)
            {
                // Error
                AppLib.lib.clsFuncs.WriteErrorLog("Door.pnlDoorGroup.cs", "GetAllDoorByGroup()", "Exception occurs", ex.Message);
            }
        }

        /// <summary>
        /// Adds one row per door whose FKIdDoorGroup equals doorgroup, which must be numeric text
        /// for the filter to parse. With no catch of its own, its exceptions go to whichever caller
        /// is running it.
        /// </summary>
        protected void AddDoorDataTable(DataTable dtDoor, DataTable dtDevice, string doorgroup)
        {
            string[] strValues = new string[8];
            DataRow[] selRows = dtDoor.Select("FKIdDoorGroup=" + doorgroup);
            foreach (DataRow drDoor in selRows)
            {
                seq = seq + 1;
                strValues[0] = seq.ToString();
                strValues[1] = drDoor["id"].ToString();
                strValues[2] = drDoor["name"].ToString();
                strValues[3] = GetGridColoumnDoorDetails(dtDevice, drDoor["device"].ToString());

                strValues[5] = drDoor["DoorStatusDelayID"].ToString();

                if (drDoor["DoorModel"].ToString() == "DoorGroup")
                {
                    strValues[4] = "DoorGroup";
                    strValues[6] = "DoorGroup";
                    strValues[7] = "DoorGroup";
                }
                else
                {
                    strValues[4] = drDoor["strLockOpenDuration"].ToString();
                    strValues[6] = GetVerifyMode(drDoor["verifymode"].ToString());
                    strValues[7] = GetDoorSensorType(drDoor["sensorType"].ToString(), drDoor["controllerDoorNo"].ToString());
                }
                dtDoorGroup.Rows.Add(strValues);
            }
        }

        protected string GetGridColoumnDoorDetails(DataTable dtDevice, string idDoor)
        {
            string strdevice = "";
            // The value passed in is the door's device column, matched against FKIdDoor, and only
            // rows with FKIdAccessEvent 28 count.
            DataRow[] selRows = dtDevice.Select("FKIdDoor=" + idDoor + " and FKIdAccessEvent=28");
            foreach (DataRow drDevice in selRows)
            {
                // Two matches A/1 and B/2 build "{A, 1} , {B, 2} , " before
                // clsCommon.RemoveLastChar is applied; no match passes an empty string.
                strdevice = strdevice + "{" + drDevice["modelname"].ToString() + ", " + drDevice["code"].ToString() + "} , ";
            }
            return clsCommon.RemoveLastChar(strdevice, 1);
        }

        protected string GetDoorSensorType(string DoorSensorType, string controllerDoorNo)
        {
            // Any code other than N, O or C, including an empty one, falls back to
            // DoorSensor_None. Both branches apply the same mapping whatever controllerDoorNo is.
            string retval = AppLib.lib.clsLanguage.DoorSensor_None;

            if (clsCommon.ToInt(controllerDoorNo) > 0)
            {
                switch (DoorSensorType)
                {
                    case "N": retval = AppLib.lib.clsLanguage.DoorSensor_None; break;
                    case "O": retval = AppLib.lib.clsLanguage.DoorSensor_NormalOpen; break;
                    case "C": retval = AppLib.lib.clsLanguage.DoorSensor_NormalClose; break;
                }
            }
            else
            {
                switch (DoorSensorType)
                {
                    case "N": retval = AppLib.lib.clsLanguage.DoorSensor_None; break;
                    case "O": retval = AppLib.lib.clsLanguage.DoorSensor_NormalOpen; break;
                    case "C": retval = AppLib.lib.clsLanguage.DoorSensor_NormalClose; break;
                }
            }
            return retval;
        }

        protected string GetVerifyMode(string verifyMode)
        {
            return "";
        }

        /// <summary>
        /// Walks the tree recursively. Tag[3] equal to "door" marks a node whose Tag[0] is compared
        /// with the door id. A match selects and shows that node, then swaps the dock content to
        /// the door detail panel. return leaves only the current level of the recursion.
        /// </summary>
        protected void SearchSelectedRowTreeNode(TreeViewItem parent, string iddoor)
        {
            // Every item's Tag must be an object[] with at least four elements, or the cast or the
            // index throws.
            foreach (TreeViewItem item in parent.Items)
            {
                if (((object[])item.Tag)[3].ToString().Equals("door"))
                {
                    if (((object[])item.Tag)[0].ToString().Equals(iddoor))
                    {
                        MainWindow.selectedNode = item;

                        // The door id, not a group id, is stored in nowSelectedDoorGroupID, which
                        // LoadGridViewDoor reads as the group to list.
                        MainWindow.nowSelectedDoorGroupID = clsCommon.ToInt(iddoor);
                        MainWindow.selectedNode.IsSelected = true;
                        MainWindow.selectedNode.Focus();
                        MainWindow.selectedNode.BringIntoView();

                        // The tree state is updated before the door panel's LoadUI runs, and the
                        // panel goes into the dock only after that call.
                        MainWindow.ShowTreeNodeBarItem();
                        this.pnlDoor.LoadUI();
                        MainWindow.dckDoor.Content = this.pnlDoor;
                        return;
                    }
                    else
                    {
                        SearchSelectedRowTreeNode(item, iddoor);
                    }
                }
                else
                {
                    SearchSelectedRowTreeNode(item, iddoor);
                }
            }
        }

        private void grdDoor_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // When this check is true, the handler returns before the cursor changes.
            if (MainWindow.IsServerConfigurationChange())
                return;

            this.Cursor = Cursors.Wait;
            // A click outside any row gives InvalidRowHandle, and group rows are skipped, so only
            // data rows start a search.
            var rowHandle = grdDoor.View.GetRowHandleByMouseEventArgs(e);
            if (rowHandle != DevExpress.Xpf.Grid.GridControl.InvalidRowHandle)
            {
                if (!grdDoor.IsGroupRowHandle(rowHandle))
                {
                    // The search covers the children of the first tree item, so that root node
                    // itself is never compared; the id comes from the row's idDoor cell.
                    SearchSelectedRowTreeNode((TreeViewItem)MainWindow.trvDoor.Items[0], ((object)grdDoor.GetCellValue(rowHandle, "idDoor")).ToString());
                }
            }
            // Restores the cursor on every path past the configuration check that completes
            // without an exception.
            this.Cursor = Cursors.Arrow;
        }
    }
}

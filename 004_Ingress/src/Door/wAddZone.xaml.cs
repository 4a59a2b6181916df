/*
 * A DevExpress dialog for adding a named zone under one zone-type branch of the main window's
 * device tree. On construction it fills the type combo, keeping only the types the user may add,
 * and localizes its labels. Save finds the tree branch for the chosen type and checks that the
 * name is non-empty and not already used within that type. It then inserts the zone and adds a
 * node under that branch. Finally it selects the node through MainWindow's static selectedNode and
 * iZoneID, writes an audit entry and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress.Device;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for wAddZone.xaml
    /// </summary>
    public partial class wAddZone : DevExpress.Xpf.Core.DXWindow
    {
        public wAddZone()
        {
            try
            {
                InitializeComponent();
                // The combo is filled before the labels are localized; an exception at any step
                // skips the steps after it, but the window is still created.
                LoadDropdownlistZone();
                PopulateMultilangual();
                TreeViewHelpers.ControlInvoker.Apply(this);
            }
            catch { }
        }

        protected void PopulateMultilangual()
        {
            this.Title = clsFuncs.PopulateMultilangual("Add Zone");
            btnSave.Content = clsFuncs.PopulateMultilangual("Save");
            btnCancel.Content = clsLanguage.Label_Cancel;
            lblName.Text = clsLanguage.Label_Name;
            lblType.Text = clsFuncs.PopulateMultilangual("Type");
        }
        protected void LoadDropdownlistZone()
        {
            try
            {
                // Column 0 of each zone type row is the internal name used as the combo value, and
                // column 1 is the text shown after localization.
                List<ZoneTypeObj> zoneTypes = new List<ZoneTypeObj>();
                cboType.Items.Clear();
                using (DataTable tblZoneType = clsFuncs.GetAllZoneTypeName())
                {
                    for (int i = 0; i <= tblZoneType.Rows.Count - 1; i++)
                    {
                        // Only these four types depend on a privilege flag; a row whose name
                        // matches none of them is always listed.
                        if (tblZoneType.Rows[i][0].ToString() == "Antipassback" && !UserPrivilege.Device.Zone.Antipassback_Add) continue;
                        else if (tblZoneType.Rows[i][0].ToString() == "Interlocking" && !UserPrivilege.Device.Zone.Interlocking_Add) continue;
                        else if (tblZoneType.Rows[i][0].ToString() == "Fire Alarm" && !UserPrivilege.Device.Zone.FireAlarm_Add) continue;
                        else if (tblZoneType.Rows[i][0].ToString() == "First Card Unlock" && !UserPrivilege.Device.Zone.FirstCardUnlock_Add) continue;
                        zoneTypes.Add(new ZoneTypeObj { name = tblZoneType.Rows[i][0].ToString(), display = clsFuncs.PopulateMultilangual(tblZoneType.Rows[i][1].ToString()) });
                    }
                    // With ValueMember set to name, cboType.EditValue yields the internal type
                    // name that btnSave_Click reads.
                    cboType.ItemsSource = zoneTypes;
                    cboType.DisplayMember = "display";
                    cboType.ValueMember = "name";
                    cboType.SelectedIndex = 0;
                }
            }
            catch { }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // When this check returns true, the save stops and the dialog stays open unchanged.
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }
            string zoneTypeName = Convert.ToString(cboType.EditValue);

            // The branch is resolved before the name is validated, so an unknown type closes the
            // dialog with DialogResult false even when a valid name was typed.
            TreeViewItem tviZoneParent = GetZoneTreeViewParentByZoneType(clsFuncs.GetZoneTypeIDByZoneTypeName(zoneTypeName));
            if (tviZoneParent == null)
            {
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Invalid Zone Type"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
                this.DialogResult = false;
                this.Close();
                return;
            }

            // The name is trimmed at every use, so "  Lobby  " is validated, stored and shown as
            // "Lobby".
            if ((txtName.Text.Trim() != ""))
            {
                string zoneTypeID = clsFuncs.GetZoneTypeIDByZoneTypeName(zoneTypeName);
                // The lookup is scoped to the type ID, so the same name may exist under another
                // zone type; an empty string or "0" means no existing zone has this name.
                string ext_zone = clsFuncs.GetZoneIDByZoneName(txtName.Text.Trim(), zoneTypeID).ToString();
                if ((ext_zone == "" || ext_zone == "0"))
                {
                    this.Cursor = Cursors.Wait;
                    // The returned value is used as the new zone's ID; zero is treated as a failed
                    // insert.
                    long res_add = clsFuncs.InsertNewZone(txtName.Text.Trim(), zoneTypeID);

                    if (res_add != 0)
                    {
                        TreeViewItem newZone = new TreeViewItem();
                        // Tag layout must match what GetZoneTreeViewParentByZoneType reads:
                        // element 4 is the zone type ID, element 0 the new zone ID.
                        newZone.Tag = new object[] { res_add.ToString(), txtName.Text.Trim(), AppLib.lib.clsConst.TREE_NODE_TYPE_ZONE, AppLib.lib.clsConst.TREE_NODE_TYPE_ZONE, zoneTypeID };
                        // The node key joins MainWindow.Node.Zone and the type name with a comma,
                        // for example "<Node.Zone>,Fire Alarm".
                        newZone.Header = MainWindow.AddTreeNode(MainWindow.Node.Zone + "," + zoneTypeName, txtName.Text.Trim());
                        newZone.ContextMenu = DeviceManagement.GetZoneContextMenu(zoneTypeID);
                        tviZoneParent.Items.Add(newZone);
                        tviZoneParent.IsExpanded = true;

                        // The static selection is set before IsSelected, so the main window sees
                        // the new zone and its ID as current.
                        MainWindow.selectedNode = newZone;
                        MainWindow.iZoneID = clsCommon.ToInt(res_add.ToString());
                        MainWindow.selectedNode.IsSelected = true;

                        // The field, old value and new value are left empty because a creation has
                        // no previous data.
                        WriteAuditTrail(zoneTypeName, res_add.ToString(), txtName.Text.Trim(), "", "", "", "New Zone added");
                        this.DialogResult = true;
                    }
                    else
                    {
                        this.DialogResult = false;
                        MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Save Fail"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
                    }
                    // The cursor is restored and the dialog closed after both a successful and a
                    // failed insert. A duplicate or empty name instead leaves the dialog open for
                    // correction.
                    this.Cursor = Cursors.Arrow;
                    this.Close();
                }
                else
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsLanguage.TreeNode_DuplicateName, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                }
            }
            else
            {
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsLanguage.TreeNode_InvalidName, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Returns null when no branch matches. It also returns null when the tree lacks the
        /// expected shape, such as fewer than two root children or a Tag that is not an object
        /// array with at least five elements.
        /// </summary>
        protected TreeViewItem GetZoneTreeViewParentByZoneType(string zoneType)
        {
            try
            {
                // The zone-type branches are taken from the second child of the tree root; each
                // branch's Tag is an object[] whose element 4 holds the zone type ID, matching
                // the value stored on new zone nodes.
                TreeViewItem tviParent = (TreeViewItem)MainWindow.tviRoot.Items[1];

                // The first branch whose type ID equals the argument is returned.
                foreach (TreeViewItem tvi in tviParent.Items)
                {                    
                    string currentZoneType = ((object[])tvi.Tag)[4].ToString();
                    if (currentZoneType == zoneType)
                        return tvi;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Maps a zone type name to its client-log table name. For a name that matches no case,
        /// tableName stays empty and the entry is still written under the Zone table.
        /// </summary>
        protected void WriteAuditTrail(string zoneType, string id, string name, string field, string fromData, string toData, string remark)
        {
            string tableName = "";
            switch (zoneType)
            {
                case "Antipassback": tableName = clsConst.ClientLog_TableName.Antipassback.ToString(); break;
                case "Interlocking": tableName = clsConst.ClientLog_TableName.Interlocking.ToString(); break;
                case "Fire Alarm": tableName = clsConst.ClientLog_TableName.FireAlarm.ToString(); break;
                case "First Card Unlock": tableName = clsConst.ClientLog_TableName.FirstCardUnlock.ToString(); break;
                case "Rght Group Unlock": tableName = clsConst.ClientLog_TableName.RghtGroupUnlock.ToString(); break;
                case "Turnstile Lift": tableName = clsConst.ClientLog_TableName.TurnstileLift.ToString(); break;
            }
            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Zone.ToString(), tableName, id, name, field, fromData, toData, remark);
        }
    }

    /// <summary>
    /// Combo item pairing an internal zone type name (the bound value) with its localized display
    /// text.
    /// </summary>
    public class ZoneTypeObj
    {
        public string name { get; set; }
        public string display { get; set; }
    }
}

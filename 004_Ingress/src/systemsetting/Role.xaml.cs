/*
 * Edits one user role: its name, description, department and door group scope, a roles type picked
 * with three radio buttons, and a tree of module checkboxes. The constructor sets privilege flags
 * and empty scope tables, then LoadDefault builds the tree from the module details and, for an
 * existing role, reads the stored role and module rows back onto the controls. ShowRadioSelection,
 * IsModuleSelected, SelectDeselectAllChildItem, DisableModule and SetModuleViewItemState keep
 * parent and child checkboxes and the OK button consistent as the user clicks. The department and
 * door group pickers are separate windows whose OK handlers refill the scope tables and text
 * boxes. btnOK_Click calls UpdateUserRolesDetails, which inserts or updates the role and its
 * module rows and writes audit trail entries, comparing against the sOld* snapshots so that only
 * changed fields are written.
 */
using AppLib;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Core;
using Ingress.Attendance;
using Ingress.reports.popup;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using TreeViewHelpers;
using IngressLib = AppLib.IngressLib;

namespace Ingress.systemsetting
{
    public partial class wSystem_Role1 : DXWindow
    {
        /// <summary>
        /// roleid is the ID of the role to edit; an empty string opens the window for a new role,
        /// because LoadDefault and UpdateUserRolesDetails both branch on "". Any exception during
        /// setup is swallowed by the empty catch, so a failure leaves a partly built window instead
        /// of stopping it from opening.
        /// </summary>
        public wSystem_Role1(string roleid)
        {
            try
            {
                // InitializeComponent must run first, because every statement below touches named
                // controls such as treeView and the radio buttons.
                InitializeComponent();
                sRoleID = roleid;

                // Both flags come from the user's UserRoles privilege. bCheckBoxEnabled must be
                // set before LoadDefault runs, because CreateMasterNode and CreateSubNode pass it
                // to each checkbox as they create it, and later changes do not reach checkboxes
                // that already exist.
                bCanSave = IngressLib.UserPrivilege.SystemSettings.UserRoles;
                bCheckBoxEnabled = IngressLib.UserPrivilege.SystemSettings.UserRoles;

                // Role ID "1" is locked. Its checkboxes are created disabled and the scope and
                // type controls are switched off, while bCanSave keeps the privilege value.
                // LoadDefault also checks every module for this role, whatever its stored type.
                if (sRoleID == "1")
                {
                    bCheckBoxEnabled = false;
                    treeView.IsTabStop = false;

                    btnDepartment.IsEnabled = false;
                    btnDoor.IsEnabled = false;
                    rbCustomize.IsEnabled = false;
                    rbFull.IsEnabled = false;
                    rbView.IsEnabled = false;
                }

                Title = clsFuncs.PopulateMultilangual("Roles");
                ControlInvoker.ThemeRefresh(this);

                // Each scope table has a single string column. LoadDefault adds one row per stored
                // ID, the picker OK handlers replace the table, and GetDepartmentIDs and
                // GetDoorGroupIDs read the rows back when the role is saved.
                dtDepartment = new DataTable();
                dtDepartment.Columns.Add("departmentid", typeof(string));

                dtDoorGroup = new DataTable();
                dtDoorGroup.Columns.Add("doorgroupid", typeof(string));

                // PopulatedMultilangual must run before LoadDefault, because it sets sAll and
                // sModuleName, which LoadDefault writes into the text boxes and compares against.
                PopulatedMultilangual();
                LoadDefault();

                // For the time attendance software type, the door group row is hidden by
                // collapsing its grid row to zero height and hiding its controls. The door group
                // IDs are still loaded and saved.
                if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.IngressTimeAttendance)
                {
                    grdDoor.Height = new GridLength(0, GridUnitType.Pixel);
                    tblDoor.Visibility = Visibility.Collapsed;
                    txtDoor.Visibility = Visibility.Collapsed;
                    btnDoor.Visibility = Visibility.Collapsed;
                }

                // This block runs after LoadDefault, which called ShowRadioSelection, so the
                // button states it sets here override the ones ShowRadioSelection chose for a user
                // without the privilege.
                if (!IngressLib.UserPrivilege.SystemSettings.UserRoles)
                {
                    bCheckBoxEnabled = false;
                    treeView.IsTabStop = false;
                    btnDepartment.IsEnabled = false;
                    rbCustomize.IsEnabled = false;
                    rbFull.IsEnabled = false;
                    rbView.IsEnabled = false;
                }
            }
            catch { }
        }

        #region +++++ Objects Properties & Variables ++++++++
        /// <summary>
        /// dtDepartment holds the department IDs chosen for the role, one row each. The picker OK
        /// handler replaces it with a new table, so code must not keep a reference to an older
        /// instance.
        /// </summary>
        DataTable dtDepartment;
        DataTable dtDoorGroup;
        /// <summary>
        /// dtRoleModules holds the stored module rows of an existing role. LoadDefault fills it and
        /// queries it by ModuleID with Value=1. It stays null for a new role.
        /// </summary>
        DataTable dtRoleModules;
        /// <summary>
        /// Scratch rows reused while LoadDefault turns the stored comma lists into table rows.
        /// </summary>
        DataRow drDepartment;
        DataRow drDoorGroup;

        /// <summary>
        /// bCanSave also chooses the caption of the cancel button and limits btnOK in
        /// IsModuleSelected, so the OK button can only be enabled when this is true.
        /// </summary>
        bool bCanSave = false; // IsEnabled Save Button
        bool bCheckBoxEnabled = false; // Enable chk CheckBox

        /// <summary>
        /// sRoleID is "" for a new role until InsertSystemUserRoles returns an ID. After that it
        /// holds the new ID, which the audit entries and module inserts use.
        /// </summary>
        string sRoleID = String.Empty;
        /// <summary>
        /// The sOld* fields are snapshots taken in LoadDefault. UpdateUserRolesDetails compares the
        /// current controls against them so that only changed fields are written and audited, and
        /// their text is used as the "from" value in each audit entry.
        /// </summary>
        string sOldName = String.Empty;
        string sOldRemark = String.Empty;
        /// <summary>
        /// sRolesType holds the text of the stored roles type column. LoadDefault compares it with
        /// "Read Only" and "Full Right", and UpdateUserRolesDetails compares it with the numeric
        /// type it is about to save.
        /// </summary>
        string sRolesType = String.Empty;
        /// <summary>
        /// sDepartmentIDs and sDoorGroupIDs hold the comma-separated ID lists exactly as stored.
        /// The value "-1" is shown as sAll, and GetDepartmentIDs and GetDoorGroupIDs produce "-1"
        /// when the text box shows sAll, so "-1" means All in both directions.
        /// </summary>
        string sDepartmentIDs = String.Empty;
        string sOldDepartment = String.Empty;
        string sDoorGroupIDs = String.Empty;
        string sOldDoorGroup = String.Empty;
        /// <summary>
        /// sModuleName is the localised module label passed to every audit trail call made from
        /// this window.
        /// </summary>
        string sModuleName = String.Empty;
        /// <summary>
        /// sAll is the localised "All" text. It is both shown to the user and used as a marker,
        /// because the scope text boxes are compared against it to decide whether the scope is
        /// unrestricted.
        /// </summary>
        string sAll = String.Empty;
        /// <summary>
        /// Filled while the tree is built. Sub nodes are keyed by ModuleID through Add, which
        /// throws ArgumentException if a ModuleID appears twice. In this class LoadDefault is only
        /// called from the constructor, so the dictionary is filled only once.
        /// </summary>
        readonly Dictionary<string, CheckBox> dictModuleCheckBoxes = new Dictionary<string, CheckBox>();

        #region +++++ Instances +++++
        /// <summary>
        /// The picker windows are kept in fields so that their OK handlers can read the picker
        /// trees and close the right window.
        /// </summary>
        WinSelectDepartment winSelectDepartment;
        wDoorGroup winDoorGroup;
        #endregion
        #endregion

        #region +++++ _Method Populated Multilangual Controls 16252 ++++++++
        /// <summary>
        /// Looks up the localised text for every label and caption. It also sets the sModuleName
        /// and sAll fields that later methods depend on, so it must run before LoadDefault. The
        /// empty catch skips any remaining labels if one lookup throws.
        /// </summary>
        protected void PopulatedMultilangual()
        {
            try
            {
                sModuleName = clsFuncs.PopulateMultilangual("Role No or Module");
                sAll = clsFuncs.PopulateMultilangual("All");

                tblName.Text = clsFuncs.PopulateMultilangual("Name:");
                tblRemark.Text = clsFuncs.PopulateMultilangual("Description:");
                tblDepartment.Text = clsFuncs.PopulateMultilangual($"{AppLib.lib.clsLanguage.Department}:");
                tblDoor.Text = clsFuncs.PopulateMultilangual("Door Group:");
                tblView.Text = clsFuncs.PopulateMultilangual("Read Only");
                tblFull.Text = clsFuncs.PopulateMultilangual("Full Right");
                tblCustomize.Text = clsFuncs.PopulateMultilangual("Customized");

                chkExpandCollapse.Content = clsFuncs.PopulateMultilangual("Expand All");
                btnOK.Content = clsFuncs.PopulateMultilangual("OK");
                // Users who cannot save see "Cancel" on the cancel button, and users who can save
                // see "Close".
                if (!bCanSave)
                    btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
                else
                    btnCancel.Content = clsFuncs.PopulateMultilangual("Close");
            }
            catch { }
        }
        #endregion

        #region +++++ _Method Load Default : Display To Tree View 16252 ++++++++
        /// <summary>
        /// Resets every field and control to the defaults for a new role and rebuilds the module
        /// tree. When sRoleID is not empty, it then overlays the stored name, description, scope,
        /// type and module checks. The last two calls work out the derived states: parent checks,
        /// the OK button, and which checkboxes can be clicked.
        /// </summary>
        protected void LoadDefault()
        {
            txtName.Text = "";
            txtRemark.Text = "";
            sOldName = "";
            sOldRemark = "";
            // The chained assignment sets both the visible text and its snapshot, so a new role
            // starts with All departments and All door groups, which GetDepartmentIDs and
            // GetDoorGroupIDs turn into "-1".
            txtDepartment.Text = sOldDepartment = sAll;
            txtDoor.Text = sOldDoorGroup = sAll;
            sDoorGroupIDs = "";
            sDepartmentIDs = "";
            sRolesType = "Read Only";
            rbView.IsChecked = true;
            rbFull.IsChecked = false;
            rbCustomize.IsChecked = false;

            // FindResource throws if the key is missing. The same style is applied to the tree and
            // to each node's item container.
            Style style = FindResource("CheckBoxStyle1") as Style;
            treeView.Items.Clear();
            treeView.ItemContainerStyle = style;


            // The module details table is searched with Select on the ModuleID, ModuleRelatedID,
            // IsEnabled, IsVisibleStandardVersion and ModuleName columns. It is disposed after the
            // tree is built, and the nodes keep only strings copied from its rows. If it has no
            // rows, the tree stays empty.
            using (DataTable dtDefault = clsFuncs.GetSystemUserRoleModuleDetails())
            {
                if (dtDefault.Rows.Count > 0)
                {
                    // Each master ID is paired with the ModuleRelatedID whose rows become its
                    // children; for example, master "169" gets every row whose ModuleRelatedID is
                    // 171. The masters appear in the tree in the order of these calls.
                    TreeViewItem masterNode1 = CreateMasterNode("169", "Dashboard", style);
                    CreateSubNode(dtDefault, masterNode1, style, "171");

                    TreeViewItem masterNode2 = CreateMasterNode("13", "Attendance", style);
                    CreateSubNode(dtDefault, masterNode2, style, "44");

                    // Some masters exist only for the Ingress software type, and Server
                    // Administration is left out for the MDB database type. Code that later looks
                    // up masters by ID has to allow for them being absent.
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Ingress)
                    {
                        TreeViewItem masterNode3 = CreateMasterNode("1", "Database", style);
                        CreateSubNode(dtDefault, masterNode3, style, "36");
                    }

                    TreeViewItem masterNode4 = CreateMasterNode("15", "Device", style);
                    CreateSubNode(dtDefault, masterNode4, style, "38");
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Ingress)
                    {
                        TreeViewItem masterNode5 = CreateMasterNode("16", "E-Mail", style);
                        CreateSubNode(dtDefault, masterNode5, style, "45");
                    }

                    TreeViewItem masterNode6 = CreateMasterNode("14", "Leave Balances", style);
                    CreateSubNode(dtDefault, masterNode6, style, "46");
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Ingress)
                    {
                        TreeViewItem masterNode7 = CreateMasterNode("17", "Multilingual", style);
                        CreateSubNode(dtDefault, masterNode7, style, "50");
                    }

                    TreeViewItem masterNode8 = CreateMasterNode("19", "My Account", style);
                    CreateSubNode(dtDefault, masterNode8, style, "51");

                    TreeViewItem masterNode9 = CreateMasterNode("20", "Personnel", style);
                    CreateSubNode(dtDefault, masterNode9, style, "53");

                    TreeViewItem masterNode10 = CreateMasterNode("21", "Reports", style);
                    CreateSubNode(dtDefault, masterNode10, style, "54");

                    TreeViewItem masterNode11 = CreateMasterNode("23", "Roles", style);
                    CreateSubNode(dtDefault, masterNode11, style, "56");

                    if (!(IngressLib.SystemSettings.Database == DatabaseType.MDB))
                    {
                        TreeViewItem masterNode12 = CreateMasterNode("24", "Server Administration", style);
                        CreateSubNode(dtDefault, masterNode12, style, "598");
                    }

                    // These masters have no children. Passing the table lets CreateMasterNode read
                    // IsEnabled from the row whose ModuleID matches. The returned nodes are not
                    // needed here, because CreateMasterNode has already added them to the tree.
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Ingress)
                        CreateMasterNode("40", "Shift Plan", style, dtDefault);
                    CreateMasterNode("25", "Software Settings", style, dtDefault);
                    CreateMasterNode("29", "SMS", style, dtDefault);
                    CreateMasterNode("30", "Users", style, dtDefault);
                    CreateMasterNode("35", "Visitor", style, dtDefault);
                }
            }

            // Existing role: the stored values replace the defaults set above.
            if (sRoleID != "")
            {
                // The columns are read by position: 0 name, 1 description, 2 department IDs, 3
                // door group IDs, 4 roles type. The result must keep that column order. If no row
                // comes back, the defaults stay in place.
                using (DataTable dtOption = clsFuncs.GetSystemUserRoles(sRoleID))
                {
                    if (dtOption.Rows.Count > 0)
                    {
                        txtName.Text = dtOption.Rows[0][0].ToString();
                        txtRemark.Text = dtOption.Rows[0][1].ToString();

                        sOldName = dtOption.Rows[0][0].ToString();
                        sOldRemark = dtOption.Rows[0][1].ToString();

                        sDepartmentIDs = dtOption.Rows[0][2].ToString();
                        sDoorGroupIDs = dtOption.Rows[0][3].ToString();

                        sRolesType = dtOption.Rows[0][4].ToString();
                        // Any stored type other than the two exact texts selects Customized.
                        if (sRolesType == "Read Only")
                        {
                            rbView.IsChecked = true;
                            rbFull.IsChecked = false;
                            rbCustomize.IsChecked = false;
                        }
                        else if (sRolesType == "Full Right")
                        {
                            rbView.IsChecked = false;
                            rbFull.IsChecked = true;
                            rbCustomize.IsChecked = false;
                        }
                        else
                        {
                            rbView.IsChecked = false;
                            rbFull.IsChecked = false;
                            rbCustomize.IsChecked = true;
                        }
                    }
                }

                // A stored list such as "3,7" becomes two rows in dtDepartment, and the text shows
                // the two department names joined by ", ". "-1" shows sAll and "" shows an empty
                // box. The IDs are not trimmed, so a space after a comma stays part of the next
                // ID.
                if (sDepartmentIDs != "-1" && sDepartmentIDs != "")
                {
                    var depts = string.Empty;
                    var arr = sDepartmentIDs.Split(',');

                    foreach (var id in arr)
                    {
                        drDepartment = dtDepartment.NewRow();
                        drDepartment["departmentid"] = id;
                        dtDepartment.Rows.Add(drDepartment);

                        depts += clsFuncs.GetDepartmentNameByID(id) + ", ";
                    }

                    // Split always returns at least one element, so depts ends in ", " at this
                    // point, and Remove(Length - 2) cuts off that final separator. The empty check
                    // only guards the case where nothing was appended.
                    depts = depts != string.Empty ? depts.Remove(depts.Length - 2) : depts;
                    sOldDepartment = depts;
                    txtDepartment.Text = depts;
                }
                else if (sDepartmentIDs != "")
                {
                    txtDepartment.Text = sAll;
                    sOldDepartment = txtDepartment.Text;
                }
                else
                {
                    txtDepartment.Text = "";
                    sOldDepartment = "";
                }

                // Door groups follow the same rules as departments: "-1" shows sAll, "" shows an
                // empty box, and any other list is split into rows and names.
                if (sDoorGroupIDs != "-1" && sDoorGroupIDs != "")
                {
                    var doors = string.Empty;
                    var arr = sDoorGroupIDs.Split(',');

                    foreach (var id in arr)
                    {
                        drDoorGroup = dtDoorGroup.NewRow();
                        drDoorGroup["doorgroupid"] = id;
                        dtDoorGroup.Rows.Add(drDoorGroup);

                        doors += clsFuncs.GetDoorGroupNameByID(id) + ", ";
                    }

                    doors = doors != string.Empty ? doors.Remove(doors.Length - 2) : doors;
                    sOldDoorGroup = doors;
                    txtDoor.Text = doors;
                }
                else if (sDoorGroupIDs != "")
                {
                    txtDoor.Text = sAll;
                    sOldDoorGroup = sAll;
                }
                else
                {
                    txtDoor.Text = "";
                    sOldDoorGroup = "";
                }

                // The role's stored module rows. The loop below finds checked modules by selecting
                // rows with a matching ModuleID and Value=1.
                dtRoleModules = clsFuncs.GetSystemUserRoleGroupModuleDetailsByRolesID(sRoleID);

                // A master with no children stands for a single module. For a Customized role it
                // is checked when the row for GetSubModuleID(MasterID) has Value 1; for example,
                // master "15" looks up ModuleID=171. A master that GetSubModuleID maps to 0 is
                // searched as ModuleID=0.
                foreach (TreeViewItem tvitem in treeView.Items)
                {
                    object[] node = tvitem.Tag as object[];
                    string MasterID = node[0].ToString();

                    if (!tvitem.HasItems)
                    {
                        // Read Only clears masters without children, and Full Right, or role "1",
                        // checks them, without reading any stored module rows.
                        if (sRolesType == "Read Only")
                        {
                            Ingress.Classes.TreeViewControlHelper.SetChecked(tvitem, false);
                        }
                        else if (sRolesType == "Full Right" || sRoleID == "1")
                        {
                            Ingress.Classes.TreeViewControlHelper.SetChecked(tvitem, true);
                        }
                        else
                        {
                            DataRow[] drOption = dtRoleModules.Select("ModuleID=" + GetSubModuleID(MasterID).ToString() + " and Value=1");

                            if (drOption.Length != 0 && drOption[0]["Value"].ToString() == "1")
                            {
                                Ingress.Classes.TreeViewControlHelper.SetChecked(tvitem, true);
                            }
                        }
                    }
                    else
                    {
                        // For a master with children, AllChildItemSelected counts the matching
                        // children so the master can be checked only when every child matched.
                        // HasSubItemSelected records whether any matching child has a module name
                        // other than "Disabled", which decides whether the first child is locked.
                        int AllChildItemSelected = 0;
                        bool HasSubItemSelected = false;

                        foreach (TreeViewItem tvchilditem in tvitem.Items)
                        {
                            object[] childnode = tvchilditem.Tag as object[];
                            string SubMasterID = childnode[0].ToString();

                            // childnode[1] is the module name that CreateSubNode stored. For Read
                            // Only, the first child whose name is exactly "Enabled" is checked and
                            // the scan of this master stops. Every other child is skipped without
                            // being changed.
                            if (sRolesType == "Read Only")
                            {
                                if (childnode[1].ToString() == "Enabled") { Ingress.Classes.TreeViewControlHelper.SetChecked(tvchilditem, true); break; }
                                continue;
                            }

                            // For Full Right, or role "1", every child is checked. For Customized,
                            // each child is checked when a stored row with its own ModuleID has
                            // Value 1.
                            if (sRolesType == "Full Right" || sRoleID == "1")
                            {
                                Ingress.Classes.TreeViewControlHelper.SetChecked(tvchilditem, true);
                            }
                            else
                            {
                                DataRow[] drOption = dtRoleModules.Select("ModuleID=" + SubMasterID + " and Value=1");

                                if (drOption.Length != 0 && drOption[0]["Value"].ToString() == "1")
                                {
                                    AllChildItemSelected += 1;
                                    Ingress.Classes.TreeViewControlHelper.SetChecked(tvchilditem, true);

                                    if (childnode[1].ToString() != "Disabled")
                                    {
                                        HasSubItemSelected = true;
                                    }
                                }
                            }
                        }


                        // The master's own check is set after its children. Read Only clears it
                        // and Full Right checks it. Customized checks it only when the count
                        // equals the number of children; for example, 3 of 3 checks the master,
                        // while 2 of 3 leaves it for IsModuleSelected to show as partly checked.
                        if (sRolesType == "Read Only")
                        {
                            Ingress.Classes.TreeViewControlHelper.SetChecked(tvitem, false);
                        }
                        else if (sRolesType == "Full Right" || sRoleID == "1")
                        {
                            Ingress.Classes.TreeViewControlHelper.SetChecked(tvitem, true);
                        }
                        else
                        {
                            if (AllChildItemSelected == tvitem.Items.Count)
                            {
                                Ingress.Classes.TreeViewControlHelper.SetChecked(tvitem, true);
                            }

                            if (HasSubItemSelected)
                            {
                                SetModuleViewItemState(tvitem, true);
                            }
                        }
                    }
                }
            }
            else
            {
                // A new role has no stored checks, so ShowRadioSelection(true) applies the default
                // Read Only pattern to the checkboxes.
                ShowRadioSelection(true);
            }

            // IsModuleSelected sets each master's state from its children and enables or disables
            // btnOK. ShowRadioSelection(false) then sets which checkboxes can be clicked and which
            // scope buttons are enabled, without changing any check.
            IsModuleSelected();
            ShowRadioSelection(false);
        }

        /// <summary>
        /// Adds a top-level node whose header is a checkbox that calls chk_Click. The Tag layout is
        /// {ID, name, "Master", IsEnabled}; other methods read element 0 as the ID and element 2 to
        /// tell masters from sub nodes. The node is returned so that the caller can add children to
        /// it.
        /// </summary>
        protected TreeViewItem CreateMasterNode(string sID, string sName, Style style, DataTable dtData = null)
        {
            string IsEnabled = "True";

            if (dtData != null)
            {
                // The filter is built by concatenation, so sID is used as a numeric literal in the
                // DataTable expression.
                DataRow[] drModule = dtData.Select("ModuleID=" + sID);

                if (drModule.Length != 0)
                {
                    // IsEnabled stays "True" when no table is passed or no row matches.
                    IsEnabled = drModule[0]["IsEnabled"].ToString();
                }
            }

            TreeViewItem node = new TreeViewItem
            {
                Header = ControlInvoker.CreateCheckBox(clsFuncs.PopulateMultilangual(sName), bCheckBoxEnabled, chk_Click),
                Tag = new object[] { sID, sName, "Master", IsEnabled },
                ItemContainerStyle = style
            };
            treeView.Items.Add(node);

            // The checkbox is registered in dictModuleCheckBoxes unless IsEnabled is "False". The
            // key is the IsEnabled text.
            if (IsEnabled != "False")
            {
                CheckBox chk = Ingress.Classes.TreeViewControlHelper.GetCheckBox(node);
                chk.Tag = IsEnabled;
                // The indexer assignment overwrites any earlier entry with the same key, so
                // masters that share an IsEnabled text replace each other instead of throwing, as
                // Add would.
                dictModuleCheckBoxes[IsEnabled] = chk;
            }

            return (node);
        }

        /// <summary>
        /// Adds a child node for each row whose ModuleRelatedID equals sID, normally only rows
        /// where IsVisibleStandardVersion is true. For sID "171" with the MDB database type, the
        /// visibility filter is dropped and ModuleIDs 4, 22 and 106 are skipped instead. The Tag
        /// layout is {ModuleID, ModuleName, "Sub", sID}. ModuleID "21" is added to the tree but not
        /// to dictModuleCheckBoxes.
        /// </summary>
        protected void CreateSubNode(DataTable dtData, TreeViewItem parent, Style style, string sID)
        {
            DataRow[] drModule;

            if (sID == "171")
            {
                if (IngressLib.SystemSettings.Database == DatabaseType.MDB)
                {
                    DataRow[] drModuleSubItem = dtData.Select("ModuleRelatedID=" + sID);

                    foreach (DataRow drSub in drModuleSubItem)
                    {
                        string ModuleID = drSub["ModuleID"].ToString();

                        if (ModuleID == "4" || ModuleID == "22" || ModuleID == "106")
                        {
                            continue;
                        }

                        string ModuleName = drSub["ModuleName"].ToString();

                        TreeViewItem node = new TreeViewItem
                        {
                            Header = ControlInvoker.CreateCheckBox(clsFuncs.PopulateMultilangual(ModuleName), bCheckBoxEnabled, chk_Click),
                            Tag = new object[] { ModuleID, ModuleName, "Sub", sID },
                            ItemContainerStyle = style
                        };
                        parent.Items.Add(node);

                        if (ModuleID != "21")
                        {
                            CheckBox chk = Ingress.Classes.TreeViewControlHelper.GetCheckBox(node);
                            chk.Tag = ModuleID;
                            dictModuleCheckBoxes.Add(ModuleID, chk);
                        }
                    }
                    // Returning here keeps the general loop below from adding the same children a
                    // second time.
                    return;
                }
            }

            drModule = dtData.Select("ModuleRelatedID=" + sID + " and IsVisibleStandardVersion=true");

            foreach (DataRow dr in drModule)
            {
                string ModuleID = dr["ModuleID"].ToString();
                string ModuleName = dr["ModuleName"].ToString();

                TreeViewItem node = new TreeViewItem
                {
                    Header = ControlInvoker.CreateCheckBox(clsFuncs.PopulateMultilangual(ModuleName), bCheckBoxEnabled, chk_Click),
                    Tag = new object[] { ModuleID, ModuleName, "Sub", sID },
                    ItemContainerStyle = style
                };
                parent.Items.Add(node);

                if (ModuleID != "21")
                {
                    CheckBox chk = Ingress.Classes.TreeViewControlHelper.GetCheckBox(node);
                    chk.Tag = ModuleID;
                    dictModuleCheckBoxes.Add(ModuleID, chk);
                }
            }
        }
        #endregion

        #region +++++_Method Update User Roles Details 16252++++++++
        /// <summary>
        /// Returns false at the first failed role write and true otherwise. Writes are made one at
        /// a time and are not undone, so a false result can follow changes that were already saved.
        /// A new role is inserted and then given module rows; an existing role gets only its
        /// changed fields written, and then its module rows are rebuilt. Each successful write is
        /// followed by an audit trail entry.
        /// </summary>
        protected bool UpdateUserRolesDetails()
        {
            int intRolesType = 0;
            // The type saved is 0 when Read Only is selected or no radio button is checked, 1 for
            // Full Right and 2 for Customized.
            if (rbFull.IsChecked == true) intRolesType = 1; else if (rbCustomize.IsChecked == true) intRolesType = 2;

            if (sRoleID == "")
            {
                // The insert returns the new role ID, and 0 means it failed, which makes the
                // method return false. The ID is copied into sRoleID before the audit entries, so
                // they and any later saves refer to the new role.
                var intID = clsFuncs.InsertSystemUserRoles(txtName.Text, txtRemark.Text,
                            GetDepartmentIDs(dtDepartment),
                            GetDoorGroupIDs(dtDoorGroup), intRolesType);
                if (intID != 0)
                {
                    sRoleID = intID.ToString();
                    // Each audit call passes the table name, an action label, the current system
                    // user ID, element 1 of MainWindow.selectedNode's Tag, sModuleName, the role
                    // ID and name, then field, old and new values and a summary text. The cast
                    // requires selectedNode to be set and its Tag to be an object array.
                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tbl_System_Users_Roles.ToString(),
                        $@"[Roles - Insert New Roles ID - {sRoleID}]", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        sModuleName, sRoleID, txtName.Text.Trim(), "", "", "",
                        $@"New Roles ID : {sRoleID}, Name : {txtName.Text.Trim()}, Description : '-'");

                    // For a new role, the description is audited only when it is not blank, while
                    // the type is always audited.
                    if (txtRemark.Text.Trim() != "")
                    {
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tbl_System_Users_Roles.ToString(),
                                $@"[Roles - Update Roles Description]", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                sModuleName, sRoleID, txtName.Text.Trim(), "-", "", txtRemark.Text.Trim(),
                                $@"Roles ID : {sRoleID}, Name : {txtName.Text.Trim()}, Description From : '-' To : {txtRemark.Text.Trim()}");
                    }

                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tbl_System_Users_Roles.ToString(),
                            $@"[Roles - Update Roles Type]", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            sModuleName, sRoleID, txtName.Text.Trim(), "-", "", GetRolesType(intRolesType.ToString()),
                            $@"Roles ID : {sRoleID}, Name : {txtName.Text.Trim()}, Type From : '-' To : {GetRolesType(intRolesType.ToString())}");


                }
                else { return false; }

                // Only Customized roles store module rows. For Read Only and Full Right,
                // LoadDefault rebuilds the checks from the type alone.
                if (intRolesType == 2)
                {
                    ItemCollection tvitems = treeView.Items;

                    foreach (TreeViewItem tvitem in tvitems)
                    {
                        object[] node = tvitem.Tag as object[];
                        string MasterID = node[0].ToString();
                        string MasterName = node[1].ToString();

                        int selectedstatus = 0;

                        // A master with no children is stored under GetSubModuleID(MasterID), not
                        // its own ID, which matches the lookup in LoadDefault; for example, master
                        // "13" is stored as module 170.
                        if (!tvitem.HasItems)
                        {
                            string ModuleID = GetSubModuleID(MasterID).ToString();

                            // Only checked nodes get a row, with the value 1, so an unchecked
                            // module simply has no row. A failed module insert does not make the
                            // save fail; only its audit entry is skipped.
                            selectedstatus = GetBooleanStatus(ControlInvoker.GetChecked(tvitem));

                            if (selectedstatus == 1)
                            {
                                if (clsFuncs.InsertSystemUserRolesModulesDetails(intID, ModuleID, 1))
                                {
                                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tbl_System_Users_Roles.ToString(),
                                        $@"[Roles - Update User Roles Details ]", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                        sModuleName, sRoleID, txtName.Text.Trim(), MasterName, "", sModuleName,
                                        $@"Move to New Roles : {sRoleID}, Roles Name : {txtName.Text.Trim()}, Module : {MasterName}");
                                }
                            }
                        }
                        else
                        {
                            ItemCollection childtvitems = tvitem.Items;

                            foreach (TreeViewItem childtvitem in childtvitems)
                            {
                                object[] childnode = childtvitem.Tag as object[];
                                string SubModuleID = childnode[0].ToString();
                                // MasterName is reused here to hold the child's own name for the
                                // audit text.
                                MasterName = childnode[1].ToString();

                                selectedstatus = GetBooleanStatus(ControlInvoker.GetChecked(childtvitem));

                                if (selectedstatus == 1)
                                {
                                    if (clsFuncs.InsertSystemUserRolesModulesDetails(intID, SubModuleID, selectedstatus))
                                    {
                                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tbl_System_Users_Roles.ToString(),
                                            $@"[Roles - Update User Roles Details ]", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                            sModuleName, sRoleID, txtName.Text.Trim(), MasterName, "", sModuleName,
                                            $@"Move to New Roles : {sRoleID}, Roles Name : {txtName.Text.Trim()}, Module : {MasterName}");
                                    }
                                }
                            }
                        }

                        // For the MDB database type, DoEvents lets the dispatcher process queued
                        // work after each master, so the window keeps responding during a long run
                        // of writes.
                        if (IngressLib.SystemSettings.Database == DatabaseType.MDB)
                        {
                            DoEvents();
                        }
                    }
                }
            }
            else
            {
                // The name and description are each written and audited only when the trimmed text
                // differs from the loaded snapshot. A failed write returns false before any later
                // field is touched.
                if (sOldName != txtName.Text.Trim())
                {
                    if (clsFuncs.UpdateSystemUserRolesDetails(sRoleID, "Name", txtName.Text))
                    {
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tbl_System_Users_Roles.ToString(),
                            $@"[Roles - Update Roles Name]", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            sModuleName, sRoleID, sOldName, "Name", sOldName, txtName.Text.Trim(),
                            $@"Roles ID : {sRoleID}, Name From : {sOldName} To : {txtName.Text.Trim()}");
                    }
                    else { return false; }
                }

                if (sOldRemark != txtRemark.Text.Trim())
                {
                    if (clsFuncs.UpdateSystemUserRolesDetails(sRoleID, "Remark", txtRemark.Text))
                    {
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tbl_System_Users_Roles.ToString(),
                                $@"[Roles - Update Roles Description]", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                sModuleName, sRoleID, sOldName, "Description", sOldRemark, txtRemark.Text.Trim(),
                                $@"Roles ID : {sRoleID}, Description From : {sOldRemark} To : {txtRemark.Text.Trim()}");
                    }
                    else { return false; }
                }

                // For role "47", only the name and description can change. Its scope, type and
                // module rows are left as stored.
                if (sRoleID != "47")
                {
                    // The current selection is rebuilt in its stored form and compared with the
                    // loaded list, so a scope that has not changed causes no write and no audit
                    // entry.
                    string sNewDepartmentIDs = GetDepartmentIDs(dtDepartment);
                    if (sDepartmentIDs != sNewDepartmentIDs)
                    {
                        if (clsFuncs.UpdateSystemUserRolesDetails(sRoleID, "Department", sNewDepartmentIDs))
                        {
                            clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tbl_System_Users_Roles.ToString(),
                                $@"[Roles - Update Roles {AppLib.lib.clsLanguage.Department}]", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                sModuleName, sRoleID, sOldName, AppLib.lib.clsLanguage.Department, sOldDepartment, txtDepartment.Text.Trim(),
                                $@"Roles ID : {sRoleID}, {AppLib.lib.clsLanguage.Department} From : {sOldDepartment} To : {txtDepartment.Text.Trim()}");
                        }
                        else { return false; }
                    }

                    string sNewDoorGroupIDs = GetDoorGroupIDs(dtDoorGroup);
                    if (sDoorGroupIDs != sNewDoorGroupIDs)
                    {
                        if (clsFuncs.UpdateSystemUserRolesDetails(sRoleID, "DoorGroup", sNewDoorGroupIDs))
                        {
                            clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tbl_System_Users_Roles.ToString(),
                                $@"[Roles - Update Roles Door Group]", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                sModuleName, sRoleID, sOldName, "Door Group", sOldDoorGroup, txtDoor.Text.Trim(),
                                $@"Roles ID : {sRoleID}, Door Group From : {sOldDoorGroup} To : {txtDoor.Text.Trim()}");
                        }
                        else { return false; }
                    }

                    // The type is always written, and the result of that write is not checked. The
                    // audit entry is written only when the new numeric text differs from the
                    // loaded sRolesType text.
                    clsFuncs.UpdateSystemUserRolesDetails(sRoleID, "RolesType", intRolesType.ToString());
                    if (intRolesType.ToString() != sRolesType)
                    {
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tbl_System_Users_Roles.ToString(),
                            $@"[Roles - Update Roles Type]", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            sModuleName, sRoleID, txtName.Text.Trim(), "", GetRolesType(sRolesType), GetRolesType(intRolesType.ToString()),
                            $@"Roles ID : {sRoleID}, Name : {txtName.Text.Trim()}, Type From : {GetRolesType(sRolesType)} To : {GetRolesType(intRolesType.ToString())}");
                    }

                    // Every module row of the role is deleted and then only the checked nodes of a
                    // Customized role are inserted again, so saving as Read Only or Full Right
                    // leaves the role with no module rows.
                    clsFuncs.RemoveSystemUserRolesModulesDetails(sRoleID);

                    if (intRolesType == 2)
                    {
                        foreach (TreeViewItem tvitem in treeView.Items)
                        {
                            object[] node = tvitem.Tag as object[];
                            string MasterID = node[0].ToString();
                            string MasterName = node[1].ToString();

                            int selectedstatus = 0;

                            if (!tvitem.HasItems)
                            {
                                string ModuleID = GetSubModuleID(MasterID).ToString();

                                selectedstatus = GetBooleanStatus(ControlInvoker.GetChecked(tvitem));

                                if (selectedstatus == 1 && clsFuncs.InsertSystemUserRolesModulesDetails(sRoleID, ModuleID, selectedstatus))
                                {
                                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tbl_System_Users_Roles.ToString(),
                                        $@"[Roles - Update Roles Modules Action]", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                        sModuleName, sRoleID, txtName.Text.Trim(), MasterName, "", sModuleName,
                                        $@"Roles ID : {sRoleID}, Roles Name : {txtName.Text.Trim()}, Module Name : {MasterName}");
                                }
                            }
                            else
                            {
                                ItemCollection childtvitems = tvitem.Items;

                                foreach (TreeViewItem childtvitem in childtvitems)
                                {
                                    object[] childnode = childtvitem.Tag as object[];
                                    string SubModuleID = childnode[0].ToString();
                                    MasterName = childnode[1].ToString();

                                    selectedstatus = GetBooleanStatus(ControlInvoker.GetChecked(childtvitem));

                                    if (selectedstatus == 1 && clsFuncs.InsertSystemUserRolesModulesDetails(sRoleID, SubModuleID, selectedstatus))
                                    {
                                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tbl_System_Users_Roles.ToString(),
                                            $@"[Roles - Update Roles Modules Action]", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                            sModuleName, sRoleID, txtName.Text.Trim(), MasterName, "", sModuleName,
                                            $@"Roles ID : {sRoleID}, Roles Name : {txtName.Text.Trim()}, Module Name : {MasterName}");
                                    }
                                }
                            }

                            if (IngressLib.SystemSettings.Database == DatabaseType.MDB)
                            {
                                DoEvents();
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Turns a checkbox state into the 1 or 0 used as the stored module value.
        /// </summary>
        protected int GetBooleanStatus(bool status) => status ? 1 : 0;

        /// <summary>
        /// Gives the localised type name used only in audit text: "1" gives Read Only, "2" gives
        /// Full Right, and any other value, including "0", gives Customized.
        /// </summary>
        protected string GetRolesType(string sRolesType)
        {
            if (sRolesType == "1")
            {
                return clsFuncs.PopulateMultilangual("Read Only");
            }
            else if (sRolesType == "2")
            {
                return clsFuncs.PopulateMultilangual("Full Right");
            }
            else
            {
                return clsFuncs.PopulateMultilangual("Customized");
            }
        }

        /// <summary>
        /// Returns the IDs in dtDepartment joined with commas when the table has rows and the text
        /// box does not show All; for example, rows "3" and "7" give "3,7". It returns "-1" when
        /// the text shows All, even if the table still has rows. It returns "" when the table is
        /// empty and the text is not All.
        /// </summary>
        private string GetDepartmentIDs(DataTable dt)
        {
            string result = string.Empty;

            if (dt.Rows.Count > 0 && txtDepartment.Text != clsFuncs.PopulateMultilangual("All"))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    result += dt.Rows[i]["departmentid"].ToString() + ",";
                }

                // Removes the trailing comma that the loop always appends after the last ID.
                result = result.Remove(result.Length - 1);
            }
            else if (txtDepartment.Text == clsFuncs.PopulateMultilangual("All"))
            {
                result = "-1";
            }

            return (result);
        }

        /// <summary>
        /// Builds the door group list by the same rules as departments, but compares against sAll
        /// instead of looking up the All text again.
        /// </summary>
        private string GetDoorGroupIDs(DataTable dt)
        {
            string result = string.Empty;

            if (dt.Rows.Count > 0 && txtDoor.Text != sAll)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    result += dt.Rows[i]["doorgroupid"].ToString() + ",";
                }

                result = result.Remove(result.Length - 1);
            }
            else if (txtDoor.Text == sAll)
            {
                result = "-1";
            }

            return (result);
        }

        /// <summary>
        /// Walks a picker tree depth first. Each node whose Tag element 3 is "Dept" and whose
        /// checkbox is checked adds its Tag element 0 to dt. Children are visited whether or not
        /// the parent matched, so checked departments at any depth are collected. Each Tag must be
        /// an object array with at least four elements, or the cast or index throws.
        /// </summary>
        private void CollectDepartments(TreeViewItem tvItem, DataTable dt)
        {
            if (((object[])tvItem.Tag)[3].ToString() == "Dept")
            {
                DataRow dr;
                CheckBox chk = ControlInvoker.GetItemCheckBox(tvItem);
                if (chk.IsChecked == true)
                {
                    dr = dt.NewRow();
                    dr["departmentid"] = ((object[])tvItem.Tag)[0].ToString();
                    dt.Rows.Add(dr);
                }
            }

            foreach (TreeViewItem childtvItem in tvItem.Items)
            {
                CollectDepartments(childtvItem, dt);
            }
        }

        /// <summary>
        /// Same walk as CollectDepartments, matching nodes whose Tag element 3 is "Door" and
        /// writing to the doorgroupid column.
        /// </summary>
        private void CollectDoorGroups(TreeViewItem tvItem, DataTable dt)
        {
            if (((object[])tvItem.Tag)[3].ToString() == "Door")
            {
                DataRow dr;
                CheckBox chk = ControlInvoker.GetItemCheckBox(tvItem);
                if (chk.IsChecked == true)
                {
                    dr = dt.NewRow();
                    dr["doorgroupid"] = ((object[])tvItem.Tag)[0].ToString();
                    dt.Rows.Add(dr);
                }
            }

            foreach (TreeViewItem childtvItem in tvItem.Items)
            {
                CollectDoorGroups(childtvItem, dt);
            }
        }
        #endregion

        #region +++++_Method EventHandler Selected State Changed 16252++++++++
        /// <summary>
        /// Maps a master that has no children to the module ID its check is stored under: 1 gives
        /// 169, 13 gives 170, 15 gives 171 and 16 gives 172. 14 and every other ID give 0. The text
        /// is converted with clsCommon.ToInt before the switch.
        /// </summary>
        protected int GetSubModuleID(string sMasterID)
        {
            int intReturn = 0;
            var ModuleId = clsCommon.ToInt(sMasterID);

            switch (ModuleId)
            {
                case 1:
                    intReturn = 169;
                    break;
                case 13:
                    intReturn = 170;
                    break;
                case 15:
                    intReturn = 171;
                    break;
                case 16:
                    intReturn = 172;
                    break;
                case 14:
                    break;
            }

            return intReturn;
        }

        /// <summary>
        /// Applies the selected roles type to the tree and the scope buttons. With bSetValue true,
        /// after a radio click or for a new role, it also resets the checks; with false, after
        /// loading, it changes only whether controls can be clicked. Read Only and Full Right make
        /// every checkbox ignore clicks, and Customized hands over to DisableModule.
        /// </summary>
        protected void ShowRadioSelection(bool bSetValue)
        {
            if (rbView.IsChecked == true)
            {
                btnDepartment.IsEnabled = true;
                btnDoor.IsEnabled = true;

                ItemCollection tvitems = treeView.Items;

                foreach (TreeViewItem tvitem in tvitems)
                {
                    CheckBox chk = Ingress.Classes.TreeViewControlHelper.GetCheckBox(tvitem);

                    chk.IsHitTestVisible = false;
                    // For Read Only with bSetValue, every master is cleared and enabled, and
                    // below, only the children whose name is exactly "Enabled" are checked.
                    if (bSetValue)
                    {
                        chk.IsChecked = false;
                        chk.IsEnabled = true;
                    }
                    object[] node = tvitem.Tag as object[];
                    string MasterID = node[0].ToString();

                    if (!tvitem.HasItems)
                    {
                        continue;
                    }


                    ItemCollection childtvitems = tvitem.Items;

                    foreach (TreeViewItem childtvitem in childtvitems)
                    {
                        CheckBox childchk = Ingress.Classes.TreeViewControlHelper.GetCheckBox(childtvitem);

                        childchk.IsHitTestVisible = false;
                        if (bSetValue)
                        {
                            object[] childnode = childtvitem.Tag as object[];
                            string SubMasterID = childnode[1].ToString();

                            if (SubMasterID == "Enabled")
                            {
                                childchk.IsChecked = true;
                                childchk.IsEnabled = true;
                            }
                            else
                            {
                                childchk.IsChecked = false;
                                childchk.IsEnabled = true;
                            }
                        }
                    }
                }
            }
            else if (rbFull.IsChecked == true)
            {
                // Full Right forces both scopes to sAll and disables the pickers. dtDepartment and
                // dtDoorGroup keep their rows, but GetDepartmentIDs and GetDoorGroupIDs return
                // "-1" because the text now shows All.
                btnDepartment.IsEnabled = false;
                btnDoor.IsEnabled = false;
                txtDepartment.Text = sAll;
                txtDoor.Text = sAll;

                ItemCollection tvitems = treeView.Items;

                foreach (TreeViewItem tvitem in tvitems)
                {
                    CheckBox chk = Ingress.Classes.TreeViewControlHelper.GetCheckBox(tvitem);

                    chk.IsHitTestVisible = false;
                    if (bSetValue)
                    {
                        chk.IsChecked = true;
                        chk.IsEnabled = true;
                    }
                    object[] node = tvitem.Tag as object[];
                    string MasterID = node[0].ToString();

                    if (!tvitem.HasItems)
                    {
                        continue;
                    }


                    ItemCollection childtvitems = tvitem.Items;

                    foreach (TreeViewItem childtvitem in childtvitems)
                    {
                        CheckBox childchk = Ingress.Classes.TreeViewControlHelper.GetCheckBox(childtvitem);

                        childchk.IsHitTestVisible = false;
                        if (bSetValue)
                        {
                            childchk.IsChecked = true;
                            childchk.IsEnabled = true;
                        }
                    }
                }
            }
            else
            {
                // Customized re-enables the pickers, and DisableModule decides which checkboxes
                // can be used under the current scope.
                btnDepartment.IsEnabled = true;
                btnDoor.IsEnabled = true;

                DisableModule();
            }
        }

        /// <summary>
        /// Called from chk_Click only when Customized is selected. Checking a master checks all its
        /// children and locks the first one. Checking a sub node checks its parent once every
        /// sibling is checked, and locks the first sibling unless the clicked node is named
        /// "Disabled". Unchecking reverses these steps. IsModuleSelected then recomputes the master
        /// states and the OK button.
        /// </summary>
        protected void SelectDeselectAllChildItem(TreeViewItem node, CheckBox chk)
        {
            if (chk.IsChecked == true)
            {
                if (((object[])node.Tag)[2].ToString() == "Master")
                {
                    foreach (TreeViewItem childtvitem in node.Items)
                    {
                        Ingress.Classes.TreeViewControlHelper.SetChecked(childtvitem, true);
                    }
                    SetModuleViewItemState(node, true);
                }
                else
                {
                    int checkedmodule = 0;

                    // For a sub node, Parent is the master TreeViewItem, because CreateSubNode
                    // adds children directly to parent.Items.
                    TreeViewItem parent = node.Parent as TreeViewItem;

                    foreach (TreeViewItem childtvitem in parent.Items)
                    {
                        if (ControlInvoker.GetChecked(childtvitem)) { checkedmodule += 1; }
                    }

                    // For example, with three children all checked, the master becomes checked.
                    // With two of three checked, the master is left as it was here, and
                    // IsModuleSelected then marks it as partly checked.
                    if (checkedmodule == parent.Items.Count)
                    {
                        Ingress.Classes.TreeViewControlHelper.SetChecked(parent, true);
                    }

                    if (((object[])node.Tag)[1].ToString() != "Disabled")
                    {
                        SetModuleViewItemState(parent, true);
                    }
                }
            }
            else
            {
                if (((object[])node.Tag)[2].ToString() == "Master")
                {
                    foreach (TreeViewItem childtvitem in node.Items)
                    {
                        Ingress.Classes.TreeViewControlHelper.SetChecked(childtvitem, false);
                    }
                    SetModuleViewItemState(node, false);
                }
                else
                {
                    // Unchecking any sub node clears the master. The first child is unlocked only
                    // when no other checked sibling remains, not counting a sibling named
                    // "Enabled".
                    TreeViewItem parent = node.Parent as TreeViewItem;

                    Ingress.Classes.TreeViewControlHelper.SetChecked(parent, false);

                    bool hasitem = false;

                    foreach (TreeViewItem childtvitem in parent.Items)
                    {
                        bool isChecked = ControlInvoker.GetChecked(childtvitem);

                        if (((object[])childtvitem.Tag)[1].ToString() == "Enabled") { continue; }

                        if (isChecked)
                        {
                            hasitem = true;
                            break;
                        }
                    }

                    if (!hasitem)
                    {
                        SetModuleViewItemState(parent, false);
                    }
                }
            }

            IsModuleSelected();
        }

        /// <summary>
        /// Walks the masters, remembers the checkboxes of masters 1, 13, 15 and 16, and locks the
        /// first child of each checked master that has children. It records whether masters 3, 4, 7
        /// and 8 are checked and sets each unchecked master's state from its children. It then
        /// enables or clears the remembered checkboxes and enables btnOK only when some module is
        /// checked and bCanSave is true. Any exception ends the method early through the empty
        /// catch.
        /// </summary>
        protected void IsModuleSelected()
        {
            try
            {
                CheckBox chkDatabase = null;
                CheckBox chkAttendance = null;
                CheckBox chkDevice = null;
                CheckBox chkEMail = null;

                bool bModule = false;

                // bAllChildChecked is declared outside the loop, so once an unchecked child is
                // found under any unchecked master, it stays false for every master that follows.
                bool bAllChildChecked = true;
                bool bMaster3Checked = false;
                bool bMaster7Checked = false;
                bool bMaster4Checked = false;
                bool bMaster8Checked = false;

                ItemCollection tvitems = treeView.Items;

                foreach (TreeViewItem tvitem in tvitems)
                {
                    object[] node = tvitem.Tag as object[];
                    int masterid = clsCommon.ToInt(node[0].ToString());

                    switch (masterid)
                    {
                        case 1:
                            chkDatabase = Ingress.Classes.TreeViewControlHelper.GetCheckBox(tvitem);
                            break;
                        case 13:
                            chkAttendance = Ingress.Classes.TreeViewControlHelper.GetCheckBox(tvitem);
                            break;
                        case 15:
                            chkDevice = Ingress.Classes.TreeViewControlHelper.GetCheckBox(tvitem);
                            break;
                        case 16:
                            chkEMail = Ingress.Classes.TreeViewControlHelper.GetCheckBox(tvitem);
                            break;
                        case 14:
                            break;
                    }

                    if (ControlInvoker.GetChecked(tvitem))
                    {
                        bModule = true;

                        if (tvitem.HasItems)
                        {
                            SetModuleViewItemState(tvitem, true);
                        }

                        switch (masterid)
                        {
                            case 3:
                                bMaster3Checked = true;
                                break;
                            case 4:
                                bMaster4Checked = true;
                                break;
                            case 7:
                                bMaster7Checked = true;
                                break;
                            case 8:
                                bMaster8Checked = true;
                                break;
                        }
                    }
                    else
                    {
                        // For a master that is not checked, bCheckSubItem means a checked child
                        // whose name is not "Disabled" was found, and noChildChecked means only
                        // such "Disabled" children were checked.
                        bool bCheckSubItem = false;
                        bool noChildChecked = false;

                        ItemCollection childtvitems = tvitem.Items;

                        foreach (TreeViewItem childtvitem in childtvitems)
                        {
                            if (ControlInvoker.GetChecked(childtvitem))
                            {
                                bModule = true;

                                if (((object[])childtvitem.Tag)[1].ToString() != "Disabled")
                                {
                                    bCheckSubItem = true;
                                }
                                else
                                {
                                    noChildChecked = true;
                                }
                            }
                            else
                            {
                                bAllChildChecked = false;
                            }
                        }

                        if (bCheckSubItem)
                        {
                            SetModuleViewItemState(tvitem, true);
                            if (!bAllChildChecked)
                            {
                                // Passes null (default(bool?)), the same value DisableModule
                                // assigns directly to a partly selected master.
                                Ingress.Classes.TreeViewControlHelper.SetChecked(tvitem, default(bool?));
                            }
                        }
                        else
                        {
                            if (noChildChecked)
                            {
                                Ingress.Classes.TreeViewControlHelper.SetChecked(tvitem, default(bool?));
                            }
                            else
                            {
                                Ingress.Classes.TreeViewControlHelper.SetChecked(tvitem, false);
                            }
                        }
                    }
                }

                if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Ingress)
                {
                    // Masters 1, 13, 15 and 16 stay usable only when masters 3, 7, 4 and 8 are all
                    // checked and the role is not "47". Even then, 15 and 16 are cleared and
                    // disabled unless bAllChildChecked is still true. In every other case, all
                    // four are cleared and disabled.
                    if (bMaster3Checked && bMaster7Checked && bMaster4Checked && bMaster8Checked)
                    {
                        if (sRoleID != "47")
                        {
                            chkDatabase.IsEnabled = true;
                            chkAttendance.IsEnabled = true;
                            chkDevice.IsEnabled = true;
                            chkEMail.IsEnabled = true;

                            if (bAllChildChecked)
                            {
                                chkDevice.IsEnabled = true;
                                chkEMail.IsEnabled = true;
                            }
                            else
                            {
                                chkEMail.IsChecked = false;
                                chkDevice.IsChecked = false;
                                chkDevice.IsEnabled = false;
                                chkEMail.IsEnabled = false;
                            }
                        }
                    }
                    else
                    {
                        chkEMail.IsChecked = false;
                        chkDevice.IsChecked = false;
                        chkDatabase.IsChecked = false;
                        chkAttendance.IsChecked = false;
                        chkDevice.IsEnabled = false;
                        chkEMail.IsEnabled = false;
                        chkDatabase.IsEnabled = false;
                        chkAttendance.IsEnabled = false;
                    }

                    EnableSelectedModuleCheckedBox();

                    // The OK button is enabled only when at least one master or child is checked
                    // and the user has the save privilege.
                    btnOK.IsEnabled = bModule ? bCanSave : false;
                }
                else
                {
                    // For other software types, only masters 3 and 7 must be checked, and the
                    // master 1 checkbox is not touched.
                    if (bMaster3Checked && bMaster7Checked)
                    {
                        if (sRoleID != "47")
                        {
                            chkAttendance.IsEnabled = true;
                            chkDevice.IsEnabled = true;
                            chkEMail.IsEnabled = true;

                            if (bAllChildChecked)
                            {
                                chkDevice.IsEnabled = true;
                                chkEMail.IsEnabled = true;
                            }
                            else
                            {
                                chkEMail.IsChecked = false;
                                chkDevice.IsChecked = false;
                                chkDevice.IsEnabled = false;
                                chkEMail.IsEnabled = false;
                            }
                        }
                    }
                    else
                    {
                        chkEMail.IsChecked = false;
                        chkDevice.IsChecked = false;
                        chkAttendance.IsChecked = false;
                        chkDevice.IsEnabled = false;
                        chkEMail.IsEnabled = false;
                        chkAttendance.IsEnabled = false;
                    }

                    EnableSelectedModuleCheckedBox();

                    btnOK.IsEnabled = bModule ? bCanSave : false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Acts only on a master's first child, and only when that child's module name is exactly
        /// "Enabled". With isDisable true, the child is checked and locked against clicks. With
        /// false, it is unlocked and its check is left unchanged. A master without children is
        /// ignored.
        /// </summary>
        protected void SetModuleViewItemState(TreeViewItem parent, bool isDisable)
        {
            var tvitem = parent.HasItems ? parent.Items[0] as TreeViewItem : null;
            if (tvitem == null) { return; }
            if (((object[])tvitem.Tag)[1].ToString() != "Enabled") { return; }
            var chkview = Ingress.Classes.TreeViewControlHelper.GetCheckBox(tvitem);
            if (isDisable)
            {
                chkview.IsChecked = true;
                chkview.IsEnabled = false;
                chkview.IsHitTestVisible = false;
            }
            else
            {
                chkview.IsEnabled = true;
                chkview.IsHitTestVisible = true;
            }
        }
        #endregion

        #region +++++_Method Disable Module ++++++++
        /// <summary>
        /// Does nothing unless Customized is selected. When either scope text is not sAll, masters
        /// without children are cleared and disabled. Master 8 is disabled, and its children other
        /// than one named "Enabled" are cleared and disabled. The other masters and children are
        /// made clickable. When both scopes are All, every master and every child except "Enabled"
        /// ones is enabled and made clickable.
        /// </summary>
        protected void DisableModule()
        {
            if (rbCustomize.IsChecked == true)
            {
                bool hasValue = false;
                if (txtDepartment.Text != sAll ||
                    txtDoor.Text != sAll) hasValue = true;

                if (hasValue)
                {
                    ItemCollection tvitems = treeView.Items;
                    foreach (TreeViewItem tvitem in tvitems)
                    {
                        if (!tvitem.HasItems)
                        {
                            CheckBox chk = Ingress.Classes.TreeViewControlHelper.GetCheckBox(tvitem);
                            chk.IsChecked = false;
                            chk.IsEnabled = false;
                            continue;
                        }


                        object[] node = tvitem.Tag as object[];
                        int masterid = clsCommon.ToInt(node[0].ToString());

                        if (masterid == 8)
                        {
                            CheckBox chkmaster = Ingress.Classes.TreeViewControlHelper.GetCheckBox(tvitem);
                            chkmaster.IsEnabled = false;
                            chkmaster.IsHitTestVisible = true;

                            bool hasChk = false;

                            foreach (TreeViewItem childtvitem in tvitem.Items)
                            {
                                CheckBox chk = Ingress.Classes.TreeViewControlHelper.GetCheckBox(childtvitem);
                                chk.IsHitTestVisible = true;

                                if (((object[])childtvitem.Tag)[1].ToString() != "Enabled")
                                {
                                    chk.IsEnabled = false;
                                    chk.IsChecked = false;
                                    continue;
                                }

                                // hasChk is overwritten on each child that reaches this line, so
                                // the master's partly checked state depends only on the last such
                                // child.
                                hasChk = chk.IsChecked == true;
                                chk.IsEnabled = true;
                            }

                            if (hasChk)
                            {
                                chkmaster.IsChecked = null;
                            }
                            else
                            {
                                chkmaster.IsChecked = false;
                            }

                        }
                        else
                        {
                            CheckBox chkmaster = Ingress.Classes.TreeViewControlHelper.GetCheckBox(tvitem);
                            chkmaster.IsHitTestVisible = true;

                            foreach (TreeViewItem childtvitem in tvitem.Items)
                            {
                                CheckBox chk = Ingress.Classes.TreeViewControlHelper.GetCheckBox(childtvitem);
                                chk.IsHitTestVisible = true;
                            }
                        }
                    }
                }
                else
                {
                    ItemCollection tvitems = treeView.Items;
                    foreach (TreeViewItem tvitem in tvitems)
                    {
                        CheckBox chkmaster = Ingress.Classes.TreeViewControlHelper.GetCheckBox(tvitem);
                        chkmaster.IsEnabled = true;
                        chkmaster.IsHitTestVisible = true;

                        foreach (TreeViewItem childtvitem in tvitem.Items)
                        {
                            CheckBox chk = Ingress.Classes.TreeViewControlHelper.GetCheckBox(childtvitem);
                            chk.IsHitTestVisible = true;

                            if (((object[])childtvitem.Tag)[1].ToString() == "Enabled")
                            {
                                continue;
                            }
                            chk.IsEnabled = true;
                        }
                    }
                }
            }

            EnableSelectedModuleCheckedBox();
        }

        protected void EnableSelectedModuleCheckedBox()
        {
        }
        #endregion

        #region +++++_Method Do Events ++++++++
        /// <summary>
        /// Runs an empty action synchronously at Background priority, so the call returns only
        /// after the dispatcher has handled queued work of higher priority, such as input and
        /// rendering.
        /// </summary>
        protected void DoEvents()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
        }
        #endregion

        #region +++++_Method Link Button Click Events 16252++++++++
        /// <summary>
        /// A new picker is created on each click, and its OK button is wired to this window's
        /// handler before it opens. GenerateTreeView receives the current IDs and whether the scope
        /// currently shows All. Show opens the picker without blocking this window.
        /// </summary>
        private void btnDepartment_Click(object sender, RoutedEventArgs e)
        {
            winSelectDepartment = new WinSelectDepartment();
            winSelectDepartment.btnOK.Click += new RoutedEventHandler(SelectDepartmentOK_Click);
            winSelectDepartment.GenerateTreeView(dtDepartment, txtDepartment.Text == sAll);
            winSelectDepartment.Show();
        }

        /// <summary>
        /// Rebuilds dtDepartment from the picker's checked nodes, updates txtDepartment, and closes
        /// the picker only when the result is not empty. The new table is created first, so the
        /// picker's checks replace the earlier selection instead of adding to it.
        /// </summary>
        private void SelectDepartmentOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dtDepartment = new DataTable();
                dtDepartment.Columns.Add("departmentid", typeof(string));

                if (MainWindow.IsServerConfigurationChange()) return;

                // The picker tree is expected to have one root at index 0. Only the root's
                // children are walked recursively, and the root's own ID is added separately
                // below.
                TreeViewItem mainTreeView = (TreeViewItem)winSelectDepartment.DepartmentTreeView.Items[0];

                foreach (TreeViewItem childtvitem in mainTreeView.Items)
                {
                    CollectDepartments(childtvitem, dtDepartment);
                }

                CheckBox chkMaster = ControlInvoker.GetItemCheckBox(mainTreeView);
                if (chkMaster.IsChecked == true)
                {
                    DataRow dr = dtDepartment.NewRow();
                    dr["departmentid"] = ((object[])mainTreeView.Tag)[0].ToString();
                    dtDepartment.Rows.Add(dr);
                }

                // The scope counts as All only when the root is checked and every department is
                // checked. For example, 5 departments plus the root give 6 rows, and 6 - 1 equals
                // 5, so the text shows All. Otherwise the names are joined with ", ", and the last
                // row is found by reference.
                int intTotalDepartment = clsFuncs.GetTotalDepartmentCount();
                if (intTotalDepartment == (dtDepartment.Rows.Count - 1) && chkMaster.IsChecked == true)
                    txtDepartment.Text = clsFuncs.PopulateMultilangual("All");
                else
                {
                    string selecteditem = string.Empty;

                    foreach (DataRow dr in dtDepartment.Rows)
                    {
                        selecteditem += clsFuncs.GetDepartmentNameByID(dr["departmentid"].ToString());
                        if (dr != dtDepartment.Rows[dtDepartment.Rows.Count - 1])
                        {
                            selecteditem += ", ";
                        }
                    }

                    // When nothing is selected, the text box keeps its previous text, so the
                    // warning below appears only when that text was already empty.
                    if (!string.IsNullOrEmpty(selecteditem))
                        txtDepartment.Text = selecteditem;
                }

                if (txtDepartment.Text == string.Empty)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Invalid department setting."), IngressLib.SystemSettings.SoftwareName,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // After a valid selection, the picker closes and DisableModule applies the
                // Customized scope rules to the new scope.
                winSelectDepartment.Close();

                DisableModule();
            }
            catch { }
        }

        /// <summary>
        /// Works like btnDepartment_Click, but opens the door group picker with the current door
        /// group IDs.
        /// </summary>
        private void btnDoor_Click(object sender, RoutedEventArgs e)
        {
            winDoorGroup = new wDoorGroup();
            winDoorGroup.btnOK.Click += new RoutedEventHandler(DoorGroupOK_Click);
            winDoorGroup.GenerateTreeView(dtDoorGroup, txtDoor.Text == sAll);
            winDoorGroup.Show();
        }

        /// <summary>
        /// Follows the same steps as SelectDepartmentOK_Click. The picker's tree is reached through
        /// its DepartmentTreeView member, and the total used to detect All comes from the picker's
        /// TotalDoorGroup instead of a database count.
        /// </summary>
        private void DoorGroupOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dtDoorGroup = new DataTable();
                dtDoorGroup.Columns.Add("doorgroupid", typeof(string));

                if (MainWindow.IsServerConfigurationChange()) return;

                TreeViewItem mainTreeView = (TreeViewItem)winDoorGroup.DepartmentTreeView.Items[0];

                foreach (TreeViewItem childtvitem in mainTreeView.Items)
                {
                    CollectDoorGroups(childtvitem, dtDoorGroup);
                }

                CheckBox chkMaster = ControlInvoker.GetItemCheckBox(mainTreeView);
                if (chkMaster.IsChecked == true)
                {
                    DataRow dr = dtDoorGroup.NewRow();
                    dr["doorgroupid"] = ((object[])mainTreeView.Tag)[0].ToString();
                    dtDoorGroup.Rows.Add(dr);
                }

                int intTotalDoorGroup = winDoorGroup.TotalDoorGroup;
                if (intTotalDoorGroup == (dtDoorGroup.Rows.Count - 1) && chkMaster.IsChecked == true)
                    txtDoor.Text = sAll;
                else
                {
                    string selecteditem = string.Empty;

                    foreach (DataRow dr in dtDoorGroup.Rows)
                    {
                        selecteditem += clsFuncs.GetDoorGroupNameByID(dr["doorgroupid"].ToString());
                        if (dr != dtDoorGroup.Rows[dtDoorGroup.Rows.Count - 1])
                        {
                            selecteditem += ", ";
                        }
                    }

                    if (!string.IsNullOrEmpty(selecteditem))
                        txtDoor.Text = selecteditem;
                }

                if (txtDoor.Text == string.Empty)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Invalid door group setting."), IngressLib.SystemSettings.SoftwareName,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                winDoorGroup.Close();

                DisableModule();
            }
            catch { }
        }

        /// <summary>
        /// A radio click first resets the checks to the new type's pattern and then recomputes the
        /// master states and the OK button.
        /// </summary>
        private void rbRolesType_Click(object sender, RoutedEventArgs e)
        {
            ShowRadioSelection(true);
            IsModuleSelected();
        }
        #endregion

        #region +++++_Method Tree View Right Click 16252++++++++
        /// <summary>
        /// Right-clicking focuses the tree item under the pointer and marks the event handled, so
        /// no further handling of the right-click runs.
        /// </summary>
        private void treeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = ControlInvoker.VisualUpwardSearch(e.OriginalSource as DependencyObject);

            if (item != null)
            {
                item.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Every module checkbox calls this handler. It finds the tree item that holds the clicked
        /// checkbox and spreads the change to parents or children only when Customized is selected.
        /// In the other modes the checkboxes ignore clicks anyway.
        /// </summary>
        protected void chk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem item = Ingress.Defines.FindTreeViewItem((DependencyObject)sender);

                if (item != null)
                {
                    item.Focus();
                    e.Handled = true;

                    if (rbCustomize.IsChecked == true)
                    {
                        SelectDeselectAllChildItem(item, sender as CheckBox);
                    }
                }
            }
            catch { }
        }
        #endregion

        #region +++++_Method Tree View Expand / Collapse 16252++++++++
        /// <summary>
        /// Only the top-level nodes are expanded or collapsed, because the module tree is at most
        /// two levels deep.
        /// </summary>
        private void chkExpandCollapse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (chkExpandCollapse.IsChecked == true)
                {
                    foreach (TreeViewItem masterNode in treeView.Items)
                    {
                        masterNode.IsExpanded = true;
                    }
                }
                else
                {
                    foreach (TreeViewItem masterNode in treeView.Items)
                    {
                        masterNode.IsExpanded = false;
                    }
                }
            }
            catch { }
        }
        #endregion

        #region +++++_Method Save Update 16252++++++++
        /// <summary>
        /// The server configuration check and the blank-name check run before anything is written.
        /// Only a true result from UpdateUserRolesDetails sets DialogResult to true and closes the
        /// window. A false result or any exception restores the cursor and shows the same message
        /// while the window stays open.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                if (txtName.Text.Trim() == "")
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Please enter name."), IngressLib.SystemSettings.SoftwareName,
                                                MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                    return;
                }

                Cursor = Cursors.Wait;
                if (UpdateUserRolesDetails())
                {
                    Cursor = Cursors.Arrow;
                    DialogResult = true;
                    Close();
                }
                else
                {
                    Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Unable to update roles details."), IngressLib.SystemSettings.SoftwareName,
                                                MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                }
            }
            catch
            {
                Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Unable to update roles details."), IngressLib.SystemSettings.SoftwareName,
                                            MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
            }
        }
        #endregion

        #region +++++_Method Cancel To Close Form 16252++++++++
        /// <summary>
        /// Closes without saving and reports false to the caller. Changes made in the picker
        /// windows exist only in this window's fields, so they are discarded too.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        #endregion
    }
}

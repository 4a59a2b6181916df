/*
 * Hosts the system-settings screen: a tree of setting categories and, for the selected node, a
 * settings panel shown in MainWindow.layoutPanel_Inner under a localized caption. LoadUI refetches
 * the captions when the language changes and rebuilds the tree. It then either selects the general
 * setting node or only refreshes the caption. Each node's Tag holds its setting ID as a string at
 * index 0. Selection handlers parse it into the shared MainWindow.selectedNodeID, which
 * StorePanelDetailsInfo, DisplayTreeNodeDetails and DisplayTreeNodeCaption all switch on. Leaving
 * a node while SystemSettings.IsEditState is set prompts to save the old panel before the ID
 * moves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.lib;
using AppLib.IngressLib;
using System.Data.SqlClient;
using System.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using static AppLib.lib.clsCommon;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using AppLib;
using DevExpress.Xpf.Editors;

namespace Ingress.systemsetting
{
    public partial class SystemManagement : UserControl
    {
        /// <summary>
        /// Panel instances are cached per category and stay null until that category is first
        /// shown; StorePanelDetailsInfo checks for null, so a panel that was never opened is
        /// skipped rather than stored.
        /// </summary>
        pnlDatabase uciDatabase = null;
        pnlSettingsVer2 uciSetting = null;
        pnlCustomFieldsManagement uciCustomField = null;
        pnlCompany uciCompany = null;
        pnlSystemUser uciUser = null;
        pnlSystemUser_Roles uciUserRole = null;
        pnlEvents_Alarm uciEventAlarm = null;
        pnlEvents_Sound uciEventSound = null;
        pnlEvents_Email uciEventEmail = null;
        pnlActivity uciActivity = null;
        pnlMilestone uciMilestone = null;
        pnlEpiCamera uciEpiCamera = null;
        pnlVisitorRole uciVisitorRole = null;
        pnlLicenseInfo uciLicense = null;
        pnlWdmsSetting uciWdms = null;
        pnlTASetting uciTASetting = null;
        pnlVMSSetting uciVMS = null;

        #region temp Language
        /// <summary>
        /// systemSettings holds the language code these strings were last loaded for; LoadUI
        /// compares it with SystemSettings.LanguageCode to decide whether to refetch them. The str
        /// fields serve both as tree headers and as the panel caption, so they must be filled
        /// before GenerateTreeView runs.
        /// </summary>
        string systemSettings = "", strAdvanced = string.Empty, strDatabase = string.Empty, strSetting = string.Empty, strCompany = string.Empty, strCustomFields = string.Empty;
        string strUsers = string.Empty, strRoles = string.Empty, strSecurity = string.Empty, strNotification = string.Empty, strAlaram = string.Empty, strSound = string.Empty;
        string strEmail = string.Empty, strActivity = string.Empty, strEpicamere = string.Empty, strMilestone = string.Empty, strThirdParty = string.Empty;
        string strVMS = string.Empty, strWdm = string.Empty;
        string strVisitor = string.Empty, strVisiterType = string.Empty, strLicense = string.Empty;
        string strRoleAccessVisitor = string.Empty;
        string strTASetting = string.Empty;

        #endregion

        /// <summary>
        /// Owning window, handed on only to pnlSettingsVer2 when the general setting panel is
        /// built.
        /// </summary>
        MainWindow win = null;

        #region Variable Detail Opend
        /// <summary>
        /// When one of these flags is true, DisplayTreeNodeDetails builds a new instance of that
        /// panel instead of reusing the cached one. LoadUI sets all of them together when the
        /// language code changes. The shown code never clears them, so from then on each visit to a
        /// category builds a fresh panel.
        /// </summary>
        private bool isOpenPanel_Database = false;
        private bool isOpenPanel_Setting = false;
        private bool isOpenPanel_Company = false;
        private bool isOpenPanel_UserRole = false;
        private bool isOpenPanel_User = false;
        private bool isOpenPanel_EventAlarm = false;
        private bool isOpenPanel_EventSound = false;
        private bool isOpenPanel_EventEmail = false;

        private bool isOpenPanel_CustomField = false;

        private bool isOpenPanel_Milestone = false;
        private bool isOpenPanel_EPI = false;

        private bool isOpenPanel_Licence = false;
        private bool isOpenPanel_WDMS = false;

        // Activity
        private bool isOpenPanel_Activity = false;
        private bool isOpenPanel_TASetting = false;

        // VMS
        private bool isOpenPanel_VMS = false;

        #endregion

        /// <summary>
        /// The window is kept in win for later use; the tree itself is not built until LoadUI is
        /// called.
        /// </summary>
        public SystemManagement(MainWindow win)
        {
            InitializeComponent();
            this.win = win;
        }

        public void LoadUI(bool isShowDetails)
        {
            try
            {
                // Only a change of language code refetches the strings and flags every panel for
                // rebuild; a repeat call with the same language goes straight to rebuilding the
                // tree.
                if (this.systemSettings != SystemSettings.LanguageCode)
                {
                    PopulatedMultilangual();
                    // Stored only after the strings are fetched, so if PopulatedMultilangual
                    // throws, the old code stays and the next LoadUI tries again.
                    this.systemSettings = SystemSettings.LanguageCode;
                    isOpenPanel_Database = true;
                    isOpenPanel_Setting = true;
                    isOpenPanel_Company = true;
                    isOpenPanel_UserRole = true;
                    isOpenPanel_User = true;
                    isOpenPanel_EventAlarm = true;
                    isOpenPanel_EventSound = true;
                    isOpenPanel_EventEmail = true;
                    isOpenPanel_CustomField = true;
                    isOpenPanel_Milestone = true;
                    isOpenPanel_EPI = true;
                    isOpenPanel_Licence = true;
                    isOpenPanel_WDMS = true;
                    isOpenPanel_Activity = true;
                    isOpenPanel_TASetting = true;
                    isOpenPanel_VMS = true;
                }
                // The tree is rebuilt on every call, which discards the previous items and the
                // selection they held.
                GenerateTreeView();
                // With isShowDetails, ShowPanelDetails marks the general setting node selected.
                // Otherwise only the caption for the already stored selectedNodeID is refreshed,
                // leaving the hosted panel as it was.
                if (isShowDetails) ShowPanelDetails(SettingController.DefaultSystemSetting.GeneralSetting);
                else DisplayTreeNodeCaption();

            }
            catch { }
        }

        /// <summary>
        /// Fills every caption string from clsFuncs.PopulateMultilangual by key. The Epicamera and
        /// Milestone captions are fixed text and do not change with the language.
        /// </summary>
        protected void PopulatedMultilangual()
        {
            strAdvanced = clsFuncs.PopulateMultilangual("_Advanced");
            strDatabase = clsFuncs.PopulateMultilangual("_EMS Database");
            strSetting = clsFuncs.PopulateMultilangual("_General Setting");
            strCompany = clsFuncs.PopulateMultilangual("_Company");
            strCustomFields = clsFuncs.PopulateMultilangual("_Custom Fields Management");
            strUsers = clsFuncs.PopulateMultilangual("_User");
            strRoles = clsFuncs.PopulateMultilangual("_User Role");
            strSecurity = clsFuncs.PopulateMultilangual("_Security");
            strNotification = clsFuncs.PopulateMultilangual("_Event");
            strAlaram = clsFuncs.PopulateMultilangual("_Alarm");
            strSound = clsFuncs.PopulateMultilangual("_Sound");
            strEmail = clsFuncs.PopulateMultilangual("_Email");
            strActivity = clsFuncs.PopulateMultilangual("_Activity");
            strEpicamere = "Epicamera";
            strMilestone = "Milestone";
            strThirdParty = clsFuncs.PopulateMultilangual("_Third Party");
            strVMS = clsFuncs.PopulateMultilangual("VMS");
            strWdm = clsFuncs.PopulateMultilangual("WDM");
            strVisitor = clsFuncs.PopulateMultilangual("_Visitor");
            strVisiterType = clsFuncs.PopulateMultilangual("_Visit Type");
            strLicense = clsFuncs.PopulateMultilangual("_License");
            strRoleAccessVisitor = clsFuncs.PopulateMultilangual("Role Acess Visitor");
            // The TA setting caption comes from the generic "_Setting" key rather than a key of
            // its own.
            strTASetting = clsFuncs.PopulateMultilangual("_Setting");
        }

        /// <summary>
        /// Rebuilds the whole tree under one root with ID "0". The security, event, third party and
        /// visitor groups carry the literal IDs 5, 8, 13 and 16, which ShowPanelDetails uses to
        /// know which top-level items to search into. The settings inside them use
        /// SettingController.DefaultSystemSetting IDs.
        /// </summary>
        protected void GenerateTreeView()
        {
            try
            {
                // Clearing first keeps repeated LoadUI calls from stacking duplicate roots.
                treeView.Items.Clear();

                TreeViewItem pnlAdvanced = new TreeViewItem();
                pnlAdvanced.Header = UIHelper.GetTreeHeader("i0-general", strAdvanced);
                // The root is built by hand but uses the same four-slot Tag layout as
                // generateTreeItem.
                pnlAdvanced.Tag = new object[] { "0", strAdvanced, "", "i0-general" };
                generateTreeChild(pnlAdvanced, SettingController.DefaultSystemSetting.DatabaseSetting, strDatabase, "i17-database");
                generateTreeChild(pnlAdvanced, SettingController.DefaultSystemSetting.GeneralSetting, strSetting, "i8-adv-setting");
                generateTreeChild(pnlAdvanced, SettingController.DefaultSystemSetting.CustomFieldsManagement, strCustomFields, "i16-cust-field");
                generateTreeChild(pnlAdvanced, SettingController.DefaultSystemSetting.CompanyInfo, strCompany, "i14-company-setting");
                // generateTreeItem returns the group unattached, so its children are added first
                // and the group is then appended to the root.
                TreeViewItem pnlSecurity = generateTreeItem(5, strSecurity, "i6-security");
                generateTreeChild(pnlSecurity, SettingController.DefaultSystemSetting.SystemUser, strUsers, "i9-user");
                generateTreeChild(pnlSecurity, SettingController.DefaultSystemSetting.SystemUser_Roles, strRoles, "i9-user-group");
                pnlAdvanced.Items.Add(pnlSecurity);
                TreeViewItem pnlEventChild = generateTreeItem(8, strNotification, "i18-notification");
                generateTreeChild(pnlEventChild, SettingController.DefaultSystemSetting.EventSetting_Alarm, strAlaram, "i11-alarm-setting");
                generateTreeChild(pnlEventChild, SettingController.DefaultSystemSetting.EventSetting_Sound, strSound, "i12-sound-setting");
                generateTreeChild(pnlEventChild, SettingController.DefaultSystemSetting.EventSetting_Email, strEmail, "i7-email-setting");
                generateTreeChild(pnlEventChild, SettingController.DefaultSystemSetting.Activity, strActivity, "i10-activity-setting");
                pnlAdvanced.Items.Add(pnlEventChild);
                TreeViewItem pnlthird = generateTreeItem(13, strThirdParty, "i5-link");
                generateTreeChild(pnlthird, SettingController.DefaultSystemSetting.Milestone, strMilestone, "");
                generateTreeChild(pnlthird, SettingController.DefaultSystemSetting.Epicamera, strEpicamere, "");
                pnlAdvanced.Items.Add(pnlthird);

                // The visitor group, with its role, visit type and license children, is added only
                // when the database type is not MDB, so on MDB those IDs cannot be reached from
                // this tree.
                if (SystemSettings.Database != DatabaseType.MDB)
                {
                    TreeViewItem pnlSpecial = generateTreeItem(16, strVisitor, "i13-special");
                    generateTreeChild(pnlSpecial, SettingController.DefaultSystemSetting.VisitorRole, strRoleAccessVisitor, "");
                    generateTreeChild(pnlSpecial, SettingController.DefaultSystemSetting.VisitorType, strVisiterType, "");
                    generateTreeChild(pnlSpecial, SettingController.DefaultSystemSetting.LicenseInfo, strLicense, "i1-license");
                    pnlAdvanced.Items.Add(pnlSpecial);
                }

                // WDM, TA setting and VMS are leaf items placed straight under the root with
                // literal IDs 20, 22 and 23. Selecting one passes that number to the switches, so
                // it reaches a panel only if it equals the matching DefaultSystemSetting constant.
                TreeViewItem pnlWdms = generateTreeItem(20, strWdm, "f20-wdms-setting");
                pnlAdvanced.Items.Add(pnlWdms);

                TreeViewItem pnlTA = generateTreeItem(22, strTASetting, "");
                pnlAdvanced.Items.Add(pnlTA);

                TreeViewItem pnlVAS = generateTreeItem(23, strVMS, "i26-VMSSetting_24x24");
                pnlAdvanced.Items.Add(pnlVAS);

                treeView.Items.Add(pnlAdvanced);
                // The built tree is published on MainWindow so code there reaches the same
                // control.
                MainWindow.treeView = this.treeView;
            }
            catch (Exception ex)
            {
                // A failure part way leaves a partly built tree in place; the error is logged and
                // not rethrown.
                clsFuncs.WriteErrorLog("SystemManagement", "GenerateTreeView", "", ex.ToString());
            }
        }

        /// <summary>
        /// Builds an unattached node whose Tag is { ID as string, caption, empty string, image key
        /// }. The caller adds it where it belongs and may hang children under it first.
        /// </summary>
        private TreeViewItem generateTreeItem(int settingID, string strcaption, string resourceImage)
        {
            TreeViewItem pnlItem = new TreeViewItem();
  
            pnlItem.Header = UIHelper.GetTreeHeader(resourceImage, strcaption);
            pnlItem.Tag = new object[] { settingID.ToString(), strcaption, "", resourceImage };
            return pnlItem;
        }

        /// <summary>
        /// Same Tag layout as generateTreeItem, but the new node is appended to treeParent at once,
        /// so children appear in call order.
        /// </summary>
        private void generateTreeChild(TreeViewItem treeParent, int settingID, string strcaption, string resourceImage)
        {
            TreeViewItem itemchild = new TreeViewItem();
            itemchild.Header = UIHelper.GetTreeHeader(resourceImage, strcaption);
            itemchild.Tag = new object[] { settingID.ToString(), strcaption, "", resourceImage };
            treeParent.Items.Add(itemchild);
        }

        #region Menu Actions

        /// <summary>
        /// A right-click selects the node under the pointer before any context menu opens. The
        /// current setting ID is stored after the selection, so TreeViewItem_Selected still sees
        /// the ID change and asks to save the panel being left.
        /// </summary>
        private void treeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            // The click usually lands on an element inside the item's header, so the visual tree
            // is walked upward to find the enclosing TreeViewItem. A click on empty space gives
            // null and changes nothing.
            TreeViewItem item = clsFuncs.VisualUpwardSearch(e.OriginalSource as DependencyObject);
            if (item != null)
            {
                item.Focus();
                item.IsSelected = true;
                MainWindow.selectedNode = item;
                // Tag slot 0 holds the ID as a string and is parsed back to int, the same way
                // TreeViewItem_Selected reads it.
                MainWindow.selectedNodeID = clsCommon.ToInt((item.Tag as object[])[0].ToString());
                // Marking the event handled stops the right-button press from going on to the
                // tree's own handling.
                e.Handled = true;
            }
            this.Cursor = Cursors.Arrow;
        }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            // While MainWindow reports a server configuration change, selections are ignored
            // outright. selectedNodeID, the edit state and the hosted panel are all left as they
            // were.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                this.Cursor = Cursors.Wait;
                TreeViewItem tItem = new TreeViewItem();
                // Selected bubbles up through parent items, so OriginalSource is used to get the
                // item actually selected rather than sender. If it is not a TreeViewItem, the Tag
                // read below throws, and the exception is logged in the catch.
                tItem = e.OriginalSource as TreeViewItem;
                int intNewID = clsCommon.ToInt((tItem.Tag as object[])[0].ToString());

                // Reselecting the node already recorded skips the save prompt and the edit-state
                // reset, but it still reloads the panel below.
                if (intNewID != MainWindow.selectedNodeID)
                {
                    if (SystemSettings.IsEditState )
                    {
                        this.Cursor = Cursors.Arrow;
                        // The cursor goes back to the arrow while the dialog is up and returns to
                        // wait only if the user chooses to save.
                        if (MainWindow.ShowMessageBox(clsLanguage.Msg_ConfirmSaveDataModified, SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            this.Cursor = Cursors.Wait;
                            // selectedNodeID still holds the node being left, because it is
                            // updated only after this block, so the store call writes the old
                            // panel. Moving those assignments above this point would store the
                            // wrong panel.
                            StorePanelDetailsInfo();
                        }
                        else
                        {
                            // On No, only the custom fields and activity panels have
                            // EnabledController called. Other panels keep whatever they show, and
                            // their unsaved edits are not stored.
                            if (MainWindow.selectedNodeID == SettingController.DefaultSystemSetting.CustomFieldsManagement)
                            {
                                uciCustomField.EnabledController();
                            }
                            if (MainWindow.selectedNodeID == SettingController.DefaultSystemSetting.Activity)
                            {
                                uciActivity.EnabledController();
                            }
                        }
                    }
                    // Cleared whenever the ID changes, whether the user saved, declined or was
                    // never editing.
                    SystemSettings.IsEditState = false; 
                }

                // The new node becomes the shared selection only now, after any save of the old
                // one; IsSelected and Focus are then reasserted on the stored node.
                MainWindow.selectedNode = tItem;
                MainWindow.selectedNodeID = intNewID;
                MainWindow.selectedNode.IsSelected = true;
                MainWindow.selectedNode.Focus();

                if (MainWindow.selectedNode != null)
                {
                    // Toolbar items are refreshed before the panel is loaded and captioned.
                    MainWindow.ShowTreeNodeBarItem_SystemSettings();
                    DisplayTreeNodeDetails();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("SystemManagement", "TreeViewItem_Selected", "", ex.ToString());
            }
            // Runs after the catch too, so the cursor is restored even on failure; the early
            // return above never changed it.
            this.Cursor = Cursors.Arrow;

        }

        /// <summary>
        /// Calls the store method of the panel for the current selectedNodeID, so callers must
        /// invoke it before selectedNodeID moves to a new node. IDs with no case here, such as
        /// SystemUser, VisitorRole, LicenseInfo, WDMS or VMSSetting, store nothing.
        /// </summary>
        protected void StorePanelDetailsInfo()
        {
            try
            {
                switch (MainWindow.selectedNodeID)
                {
                    case SettingController.DefaultSystemSetting.DatabaseSetting:
                        if (uciDatabase != null) uciDatabase.StoreDBInfo();
                        break;
                    case SettingController.DefaultSystemSetting.GeneralSetting:
                        if (uciSetting != null) uciSetting.StoreSettingInfo();
                        break;
                    case SettingController.DefaultSystemSetting.CompanyInfo:
                        if (uciCompany != null) uciCompany.StoreSettingInfo();
                        break;
                    case SettingController.DefaultSystemSetting.EventSetting_Alarm:
                        if (uciEventAlarm != null) uciEventAlarm.StoreAlarmInfo();
                        break;
                    case SettingController.DefaultSystemSetting.EventSetting_Sound:
                        if (uciEventSound != null) uciEventSound.StoreSound();
                        break;
                    case SettingController.DefaultSystemSetting.EventSetting_Email:
                        if (uciEventEmail != null) uciEventEmail.StoreEmailInfo();
                        break;
                    case SettingController.DefaultSystemSetting.CustomFieldsManagement:
                        if (uciCustomField != null)
                        {
                            // The custom field grid is bound to a DataTable, and the whole table
                            // is handed to ApplyChanged.
                            System.Data.DataTable dt = (uciCustomField.gridControl1.ItemsSource as DataTable);
                            uciCustomField.ApplyChanged(dt);
                        }
                        break;
                    case SettingController.DefaultSystemSetting.Milestone:
                        if (uciMilestone != null) uciMilestone.StoreMilestoneInfo();
                        break;
                    case SettingController.DefaultSystemSetting.Epicamera:
                        // The Epicamera panel is stored through its StoreMilestoneInfo method.
                        if (uciEpiCamera != null) uciEpiCamera.StoreMilestoneInfo();
                        break;
                    case SettingController.DefaultSystemSetting.Activity:
                        if (uciActivity != null) uciActivity.ApplyChange();
                        break;
                    // The ActivitySetting ID is served by the TA setting panel, both here and in
                    // DisplayTreeNodeDetails.
                    case SettingController.DefaultSystemSetting.ActivitySetting:
                        if (uciTASetting != null) uciTASetting.StoreInfo();
                        break;
                }
               
            }
            catch (Exception ex)
            {
                // A failed store is only logged; TreeViewItem_Selected still clears the edit state
                // and moves on.
                clsFuncs.WriteErrorLog("SystemManagement", "StorePanelDetailsInfo", "", ex.ToString());
            }
        }

        /// <summary>
        /// For the current ID, reuses the cached panel unless it is null or its rebuild flag is
        /// set, calls LoadUI on it every time, and places it in MainWindow.layoutPanel_Inner.
        /// Example: opening Company twice with no language change reuses one pnlCompany and only
        /// reloads it. After a language change, each visit constructs a new one.
        /// </summary>
        protected void DisplayTreeNodeDetails()
        {
            try
            {
                switch (MainWindow.selectedNodeID)
                {
                    case SettingController.DefaultSystemSetting.DatabaseSetting:
                        if (uciDatabase == null || isOpenPanel_Database) uciDatabase = new pnlDatabase();
                        uciDatabase.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciDatabase;
                        break;
                    case SettingController.DefaultSystemSetting.GeneralSetting:
                        if (uciSetting == null || isOpenPanel_Setting) uciSetting = new pnlSettingsVer2(win);
                        uciSetting.LoadUI(); 
                        MainWindow.layoutPanel_Inner.Content = uciSetting;
                        break;
                    case SettingController.DefaultSystemSetting.CompanyInfo:
                        if (uciCompany == null || isOpenPanel_Company) uciCompany = new pnlCompany();
                        uciCompany.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciCompany;
                        break;
                    case SettingController.DefaultSystemSetting.SystemUser_Roles:
                        if (uciUserRole == null || isOpenPanel_UserRole) uciUserRole = new pnlSystemUser_Roles();
                        uciUserRole.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciUserRole;
                        break;
                    case SettingController.DefaultSystemSetting.SystemUser:
                        if (uciUser == null || isOpenPanel_User) uciUser = new pnlSystemUser();
                        uciUser.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciUser;
                        break;
                    case SettingController.DefaultSystemSetting.EventSetting_Alarm:
                        if (uciEventAlarm == null || isOpenPanel_EventAlarm) uciEventAlarm = new pnlEvents_Alarm();
                        uciEventAlarm.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciEventAlarm;
                        break;
                    case SettingController.DefaultSystemSetting.EventSetting_Sound:
                        if (uciEventSound == null || isOpenPanel_EventSound) uciEventSound = new pnlEvents_Sound();
                        uciEventSound.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciEventSound;
                        break;
                    case SettingController.DefaultSystemSetting.EventSetting_Email:
                        if (uciEventEmail == null || isOpenPanel_EventEmail) uciEventEmail = new pnlEvents_Email();
                        uciEventEmail.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciEventEmail;
                        break;
                    case SettingController.DefaultSystemSetting.CustomFieldsManagement:
                        if (uciCustomField == null || isOpenPanel_CustomField) uciCustomField = new pnlCustomFieldsManagement();
                        uciCustomField.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciCustomField;
                        break;
                    case SettingController.DefaultSystemSetting.Milestone:
                        if (uciMilestone == null || isOpenPanel_Milestone) uciMilestone = new pnlMilestone();
                        uciMilestone.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciMilestone;
                        break;
                    case SettingController.DefaultSystemSetting.Epicamera:
                        if (uciEpiCamera == null || isOpenPanel_EPI) uciEpiCamera = new pnlEpiCamera();
                        uciEpiCamera.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciEpiCamera;
                        break;
                    // Visitor role and visit type share one field and one panel class, differing
                    // only in the mode passed to the constructor. A new instance is built on every
                    // visit, and no LoadUI call is made here.
                    case SettingController.DefaultSystemSetting.VisitorRole:
                        uciVisitorRole = new pnlVisitorRole(VisitorRole.MenuRole_General);
                        MainWindow.layoutPanel_Inner.Content = uciVisitorRole;
                        break;
                    case SettingController.DefaultSystemSetting.VisitorType:
                        uciVisitorRole = new pnlVisitorRole(VisitorRole.MenuRole_VisitorType);
                        MainWindow.layoutPanel_Inner.Content = uciVisitorRole;
                        break;
                    case SettingController.DefaultSystemSetting.LicenseInfo:
                        if (uciLicense == null || isOpenPanel_Licence) uciLicense = new pnlLicenseInfo();
                        uciLicense.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciLicense;
                        break;
                    case SettingController.DefaultSystemSetting.WDMS:
                        if (uciWdms == null || isOpenPanel_WDMS) uciWdms = new pnlWdmsSetting();
                        uciWdms.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciWdms;
                        break;
                    case SettingController.DefaultSystemSetting.Activity:
                        if (uciActivity == null || isOpenPanel_Activity) uciActivity = new pnlActivity();
                        uciActivity.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciActivity;
                        break;
                    case SettingController.DefaultSystemSetting.ActivitySetting:
                        if (uciTASetting == null || isOpenPanel_TASetting) uciTASetting = new pnlTASetting();
                        uciTASetting.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciTASetting;
                        break;
                    case SettingController.DefaultSystemSetting.VMSSetting:
                        if (uciVMS == null || isOpenPanel_VMS) uciVMS = new pnlVMSSetting();
                        uciVMS.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = uciVMS;
                        break;
                }
                // Both switches cover the same IDs, so an ID matching no case leaves the hosted
                // panel and its caption unchanged.
                DisplayTreeNodeCaption();
            }
            catch (Exception ex)
            {
                // Errors from panel construction or LoadUI are logged. The previously hosted panel
                // stays in place unless Content had already been replaced.
                clsFuncs.WriteErrorLog("SystemManagement", "DisplayTreeNodeDetails", "", ex.ToString());
            }
        }

        /// <summary>
        /// Maps the current ID to its localized caption string, so it shows stale text if
        /// PopulatedMultilangual has not run for the current language. Errors are swallowed.
        /// </summary>
        protected void DisplayTreeNodeCaption()
        {
            try
            {
                switch (MainWindow.selectedNodeID)
                {
                    case SettingController.DefaultSystemSetting.DatabaseSetting:
                        MainWindow.layoutPanel_Inner.Caption = strDatabase;
                        break;
                    case SettingController.DefaultSystemSetting.GeneralSetting:
                        MainWindow.layoutPanel_Inner.Caption = strSetting;
                        break;
                    case SettingController.DefaultSystemSetting.CompanyInfo:
                        MainWindow.layoutPanel_Inner.Caption = strCompany;
                        break;
                    case SettingController.DefaultSystemSetting.SystemUser_Roles:
                        MainWindow.layoutPanel_Inner.Caption = strRoles;
                        break;
                    case SettingController.DefaultSystemSetting.SystemUser:
                        MainWindow.layoutPanel_Inner.Caption = strUsers;
                        break;
                    case SettingController.DefaultSystemSetting.EventSetting_Alarm:
                        MainWindow.layoutPanel_Inner.Caption = strAlaram;
                        break;
                    case SettingController.DefaultSystemSetting.EventSetting_Sound:
                        MainWindow.layoutPanel_Inner.Caption = strSound;
                        break;
                    case SettingController.DefaultSystemSetting.EventSetting_Email:
                        MainWindow.layoutPanel_Inner.Caption = strEmail;
                        break;
                    case SettingController.DefaultSystemSetting.CustomFieldsManagement:
                        MainWindow.layoutPanel_Inner.Caption = strCustomFields;
                        break;
                    case SettingController.DefaultSystemSetting.Milestone:
                        MainWindow.layoutPanel_Inner.Caption = strMilestone;
                        break;
                    case SettingController.DefaultSystemSetting.Epicamera:
                        MainWindow.layoutPanel_Inner.Caption = strEpicamere;
                        break;
                    case SettingController.DefaultSystemSetting.VisitorRole:
                        MainWindow.layoutPanel_Inner.Caption = strRoleAccessVisitor;
                        break;
                    case SettingController.DefaultSystemSetting.VisitorType:
                        MainWindow.layoutPanel_Inner.Caption = strVisiterType;
                        break;
                    case SettingController.DefaultSystemSetting.LicenseInfo:
                        MainWindow.layoutPanel_Inner.Caption = strLicense;
                        break;
                    case SettingController.DefaultSystemSetting.WDMS:
                        MainWindow.layoutPanel_Inner.Caption = strWdm;
                        break;
                    case SettingController.DefaultSystemSetting.Activity:
                        MainWindow.layoutPanel_Inner.Caption = strActivity;
                        break;
                    case SettingController.DefaultSystemSetting.ActivitySetting:
                        MainWindow.layoutPanel_Inner.Caption = strTASetting;
                        break;
                    case SettingController.DefaultSystemSetting.VMSSetting:
                        MainWindow.layoutPanel_Inner.Caption = strVMS;
                        break;
                }
            }
            catch { }
        }

        #endregion


        /// <summary>
        /// Selects the tree node whose Tag ID equals systemsettingid by setting IsSelected; loading
        /// the panel is left to the selection handling. It searches the root's direct children and
        /// one level under the four group nodes, and it expects the tree from GenerateTreeView at
        /// item 0.
        /// </summary>
        public void ShowPanelDetails(int systemsettingid)
        {
            try
            {
                // If the tree is empty this throws, the exception is swallowed below, and nothing
                // is selected.
                TreeViewItem mainItem = (TreeViewItem)this.treeView.Items[0];
                foreach (TreeViewItem subItem in mainItem.Items)
                {
                    string subMenuChild = (subItem.Tag as object[])[0].ToString();
                    // Tags "5", "8", "13" and "16" mark the group nodes, whose children are
                    // searched instead of comparing the group itself. Because these branches come
                    // first, a group node is never selected through this method.
                    if (subMenuChild == "5")
                    {
                        foreach (TreeViewItem emailItem in subItem.Items)
                        {
                            // IDs are compared as strings, matching the string form stored in the
                            // Tag. The break here exits only the inner loop, so the outer loop
                            // keeps checking the remaining top-level items.
                            if (((emailItem.Tag as object[])[0]).ToString().Equals(systemsettingid.ToString()))
                            {
                                emailItem.IsSelected = true;
                                break;
                            }
                        }
                    }
                    else if (subMenuChild == "8")
                    {
                        // Example: ShowPanelDetails(EventSetting_Email) passes the root-level
                        // settings and the security group, reaches Tag "8" on the event group, and
                        // selects the email child inside it.
                        foreach (TreeViewItem emailItem in subItem.Items)
                        {
                            if (((emailItem.Tag as object[])[0]).ToString().Equals(systemsettingid.ToString()))
                            {
                                emailItem.IsSelected = true;
                                break;
                            }
                        }
                    }
                    else if (subMenuChild == "13")
                    {
                        foreach (TreeViewItem emailItem in subItem.Items)
                        {
                            if (((emailItem.Tag as object[])[0]).ToString().Equals(systemsettingid.ToString()))
                            {
                                emailItem.IsSelected = true;
                                break;
                            }
                        }
                    }
                    else if (subMenuChild == "16")
                    {
                        foreach (TreeViewItem emailItem in subItem.Items)
                        {
                            if (((emailItem.Tag as object[])[0]).ToString().Equals(systemsettingid.ToString()))
                            {
                                emailItem.IsSelected = true;
                                break;
                            }
                        }
                    }
                    else if (subMenuChild.Equals(systemsettingid.ToString()))
                    {
                        subItem.IsSelected = true;
                        break;
                    }
                  
                }

            }
            catch { }
        }

    }
}

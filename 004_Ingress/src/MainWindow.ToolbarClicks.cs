/*
 * Handles the main window's ribbon toolbar clicks. Each click either calls a door, monitoring,
 * device, user or access management object, or opens a modal dialog. The user-facing handlers
 * first return early when IsServerConfigurationChange or IsInEditState reports true, and most then
 * call objUserManagement.CancelEditName. The add and cloud-delete paths record
 * clsSQL.User_GetTotalCount in UserTotalCount before showing a dialog. Closed or button handlers
 * on those dialogs compare that baseline with a fresh count and, when it changed, replace
 * Tool.Content with a newly built UserManagement panel. Failures are written with
 * clsFuncs.WriteErrorLog, though a few handlers swallow exceptions silently.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Docking;
using DevExpress.XtraCharts;

using DevExpress.Xpf.Charts;
using Ingress.User;
using DevExpress.Xpf.Core;
using System.Windows.Resources;
using DevExpress.Xpf.Grid;
using AppLib.lib;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using VideoOS.Platform;
using DevExpress.Xpf.Bars;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Printing.Native;


namespace Ingress
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DXRibbonWindow
    {
        private void DoorManagementCreator_IngressToolbarUnlinkDeviceFromDoor(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // The door, monitoring, zone and multicard handlers call their manager directly, with
            // no server-change or edit-state guard and no try/catch except in the add-zone
            // handler.
            objDoorManagement.RemoveDeviceFromDoor();
        }

        private void DoorManagementCreator_IngressToolbarLinkCCTVToDoor(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            objDoorManagement.BindAddNewCCTV();
        }

        private void DoorManagementCreator_IngressToolbarUnlinkCCTVFromDoor(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            objDoorManagement.RemoveCCTVFromDoor();
        }

        private void DoorManagementCreator_IngressToolbarAddDoorTimezone(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // The null-conditional call makes the click do nothing while DoorModule is null. The
            // objDoorManagement calls above have no such check.
            DoorModule?.AddDoorTimeZone();
        }

        private void DoorManagementCreator_IngressToolbarRemoveDoorTimezone(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            DoorModule?.RemoveDoorTimezone();
        }

        private void DoorManagementCreator_IngressToolbarAddDoorHolidayTimezone(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            DoorModule?.AddDoorTimeZone_Holiday();
        }

        private void DoorManagementCreator_IngressToolbarRemoveDoorHolidayTimezone(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            DoorModule?.RemoveDoorTimezone_Holiday();
        }

        private void monitoringManagementCreator_IngressToolbarImportVisualMap(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Both visual map handlers only forward to objMonitorManagement; the status bar is not
            // refreshed here.
            objMonitorManagement.BindAddNewVisualMap();
        }

        private void monitoringManagementCreator_IngressToolbarRemoveVisualMap(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            objMonitorManagement.RemoveVisualMap();
        }

        private void DeviceManagementCreator_IngressToolbarAddZone(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Every exception is swallowed, so an unexpected Tag shape on selectedNode or a
            // failure inside the zone calls leaves the click with no visible effect.
            try
            {
                // When bSelectedDeviceDoorIndex is 0, element 4 of the selected node's object[]
                // Tag decides the call: "Unknown" picks ZoneAddZoneByZoneType and any other value
                // picks ZoneAddZone. Any nonzero index always uses ZoneAddZoneByZoneType. The Tag
                // must be an object[] with at least five entries.
                if (bSelectedDeviceDoorIndex == 0)
                {
                    //Add Zone
                    if (((object[])selectedNode.Tag)[4].ToString() == "Unknown")
                    {
                        objDeviceManagement.ZoneAddZoneByZoneType();
                    }
                    else
                    {
                        objDeviceManagement.ZoneAddZone();
                    }
                }
                else
                {
                    objDeviceManagement.ZoneAddZoneByZoneType();
                }
            }
            catch
            {
            }
        }

        private void DeviceManagementCreator_IngressToolbarRemoveZone(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            objDeviceManagement.RemoveZone();
        }

        private void DeviceManagementCreator_IngressToolbarAddDeviceToZone(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            objDeviceManagement.ZoneAddDevice();
        }

        private void DeviceManagementCreator_IngressToolbarUnlinkZoneFromDevice(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            objDeviceManagement.ZoneDeleteDevice();
        }

        private void DeviceManagementCreator_IngressToolbarAddMulticardUserGroup(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // The four multicard handlers forward one-to-one to objDeviceManagement with no guard
            // or error logging.
            objDeviceManagement.AddMulticardUserGroup();
        }
        private void DeviceManagementCreator_IngressToolbarRemoveMulticardUserGroup(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            objDeviceManagement.RemoveMulticardUserGroup();
        }
        private void DeviceManagementCreator_IngressToolbarAddMulticardCombinationGroup(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            objDeviceManagement.AddMulticardCombinationGroup();
        }
        private void DeviceManagementCreator_IngressToolbarRemoveMulticardCombinationGroup(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            objDeviceManagement.RemoveMulticardCombinationGroup();
        }

        private void IngressToolbarAddDepartment(object sender, ItemClickEventArgs e)
        {
            // When either guard reports true, the click is dropped here before any work or
            // logging.
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                objUserManagement.AddNewDepartment();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "IngressToolbarAddDepartment", ex.ToString());
            }
        }

        private void IngressToolbarRemoveDepartment(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                objUserManagement.RemoveDepartment();
                // The status bar is refreshed after a department removal but not after
                // AddNewDepartment above.
                UpdateStatusBarItemDetails();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "IngressToolbarRemoveDepartment", ex.ToString());
            }
        }

        private void IngressToolbarCreateFingerprintTemplate(object sender, ItemClickEventArgs e)
        {
            // Runs the winAddNew flow in AddUserByExcel, whose Add and Cancel buttons drive the
            // panel rebuild.
            AddUserByExcel();
        }
        private void IngressToolbarReRegisterFingerprintTemplate(object sender, ItemClickEventArgs e)
        {
            // The "modify" and "new" strings reach winAddUser.LoadUI unchanged. Only "R" would
            // select the winAddRead window instead.
            AddUserByMAnual("modify");
        }
        private void IngressToolbarReRegisterFingerprintTemplateFromMenu(object sender, ItemClickEventArgs e)
        {
            AddUserByMAnual("new");
        }
        private void IngressToolbarAddUserByManual1(object sender, ItemClickEventArgs e)
        {
            // The four manual-add handlers are identical. Each passes an empty mode string, which
            // takes the winAddUser branch.
            AddUserByMAnual("");
        }
        private void IngressToolbarAddUserByManual2(object sender, ItemClickEventArgs e)
        {
            AddUserByMAnual("");
        }
        private void IngressToolbarAddUserByManual3(object sender, ItemClickEventArgs e)
        {
            AddUserByMAnual("");
        }
        private void IngressToolbarAddUserByManual4(object sender, ItemClickEventArgs e)
        {
            AddUserByMAnual("");
        }
        private void IngressToolbarCloudDeleteUser(object sender, ItemClickEventArgs e)
        {
            // Cloud deletion records a count baseline and rebuilds the panel on close. Local
            // deletion below does neither.
            CloudDeleteUser();
        }
        private void IngressToolbarLocalDeleteUser(object sender, ItemClickEventArgs e)
        {
            LocalDeleteUser();
        }
        private void IngressToolbarCloudSynchronizeUser(object sender, ItemClickEventArgs e)
        {
            CloudSynchronizeUser();
        }
        private void IngressToolbarCloudSynchronizeUserRO(object sender, ItemClickEventArgs e)
        {
            CloudSynchronizeUserRO();
        }
        private void IngressToolbarExportUserOption1(object sender, ItemClickEventArgs e)
        {
            // Both export options pass an empty command string, so they open the same export
            // dialog in the same mode.
            ExportUser("");
        }
        private void IngressToolbarExportUserOption2(object sender, ItemClickEventArgs e)
        {
            ExportUser("");
        }
        private void OpenNewUserSearchWindow(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                // The search window is modal. Nothing in the main window is refreshed after it
                // closes.
                Ingress.User.winSearchUser winSearchUser = new winSearchUser();

                winSearchUser.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "OpenNewUserSearchWindow", ex.ToString());
            }
        }
        private void EditNodeName(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                // The pending name edit is cancelled before SelectedUserSchedulerTreeNode runs, so
                // the selection handling starts without an open edit.
                objUserManagement.CancelEditName();
                objUserManagement.SelectedUserSchedulerTreeNode();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "EditNodeName", ex.ToString());
            }
        }
        private void IngressMultipleChange(object sender, ItemClickEventArgs e)
        {
            // Unlike its siblings, this handler skips the server-change and edit-state guards and
            // swallows any exception without logging.
            try
            {
                winMultipleChange winMultipleChange = new winMultipleChange();

                // Apply is wired to winMultipleChange_btnApply_Click, which runs on each Apply
                // click while the dialog is open. It rebuilds the user panel in "Multiple" mode
                // unless bBatchUpdateUserCancel is true.
                winMultipleChange.btnApply.Click += new RoutedEventHandler(winMultipleChange_btnApply_Click);


                winMultipleChange.ShowDialog();
            }
            catch
            {

            }



        }
        #region "User User"


        private void AddUserByExcel()
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                objUserManagement.CancelEditName();

                // This count is the baseline that winNew_btnAdd_Click compares against. For
                // example, a baseline of 120 followed by one added user gives 121, and the panel
                // is rebuilt.
                UserTotalCount = clsSQL.User_GetTotalCount();

                // The window is built from the currently selected tree node. winAddNewUser is kept in a
                // field because the cancel handler reads its added-user count.
                winAddNewUser = new winAddNew(selectedNode);
                // Both handlers run on clicks inside the modal dialog, before ShowDialog returns.
                // This lets the panel be replaced while the dialog is still up.
                winAddNewUser.btnAdd.Click += new RoutedEventHandler(winNew_btnAdd_Click);
                winAddNewUser.btnCancel.Click += new RoutedEventHandler(winNew_btnCancel_Click);
                // LoadUI runs after the handlers are attached and before the dialog is shown.
                winAddNewUser.LoadUI();
                winAddNewUser.ShowDialog();

                // The status bar is refreshed once the dialog closes, whether or not any users
                // were added.
                UpdateStatusBarItemDetails();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "AddUserByExcel", ex.ToString());
            }
        }

        private void AddUserByMAnual(string priv)
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                objUserManagement.CancelEditName();
                UserTotalCount = clsSQL.User_GetTotalCount();

                // Only the exact string "R" opens winAddRead. The toolbar's "", "new" and "modify"
                // all go to winAddUser, with priv passed to LoadUI.
                if (priv == "R")
                {
                    winAddRead winAddRead = new winAddRead();
                    winAddRead.Closed += new EventHandler(winAddRead_Closed);
                    winAddRead.LoadUI(priv);
                    winAddRead.ShowDialog();
                }
                else
                {
                    // The winAddUser instance is kept in the winBatchAddUser field, while
                    // winAddRead stays local to its branch.
                    winBatchAddUser = new winAddUser();
                    // Both windows share winAddRead_Closed, which reads the UserTotalCount
                    // baseline taken just above.
                    winBatchAddUser.Closed += new EventHandler(winAddRead_Closed);
                    winBatchAddUser.LoadUI(priv);
                    winBatchAddUser.ShowDialog();
                }

                UpdateStatusBarItemDetails();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "AddUserByMAnual", ex.ToString());
            }
        }


        private void winAddRead_Closed(object sender, EventArgs e)
        {
            // The panel is rebuilt when the count differs from the baseline, or when
            // Function.User_GetLastUpdate_ByTime returns true for a cutoff five minutes before
            // now. The second check matters when the count does not move: 120 users before and 120
            // after a modify give no count difference, so only that call can trigger the rebuild.
            if (UserTotalCount != clsSQL.User_GetTotalCount() || Function.User_GetLastUpdate_ByTime(DateTime.Now.AddMinutes(-5)) == true)
            {
                // The panel is rebuilt rather than refreshed, and it reopens on the department
                // of the selected node (selectedNodeID).
                Ingress.User.UserManagement User = new Ingress.User.UserManagement();
                // The new panel opens on the department of selectedNodeID, and it replaces
                // whatever Tool held before.
                User.StoreDepartmentDetailsCallPanel(selectedNodeID.ToString());
                this.Tool.Content = User;
            }
        }

        private void winNew_btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The decision rests on the count alone, so an Add click that leaves the total
            // unchanged keeps the existing panel.
            if (UserTotalCount != clsSQL.User_GetTotalCount())
            {
                Ingress.User.UserManagement User = new Ingress.User.UserManagement();
                User.StoreDepartmentDetailsCallPanel(selectedNodeID.ToString());
                this.Tool.Content = User;
            }
        }

        private void winNew_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The decision uses the dialog's iTotalAddedUser instead of the database count, so any
            // nonzero value rebuilds the panel. winAddNewUser is assigned in AddUserByExcel before
            // this handler is attached.
            if (winAddNewUser.iTotalAddedUser != 0)
            {
                Ingress.User.UserManagement User = new Ingress.User.UserManagement();
                User.StoreDepartmentDetailsCallPanel(selectedNodeID.ToString());
                this.Tool.Content = User;
            }
        }

        private void CloudDeleteUser()
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try

            {
                objUserManagement.CancelEditName();
                UserTotalCount = clsSQL.User_GetTotalCount();

                // Element 3 of the node's Tag selects the case. "Department" and "User" open the
                // same DeleteFromDevice window. Any other node type opens nothing but still
                // refreshes the status bar.
                if (((object[])selectedNode.Tag)[3].ToString() == "Department")
                {
                    DeleteFromDevice deleteFromDevice = new DeleteFromDevice();
                    deleteFromDevice.Closed += new EventHandler(winDelete_Closed);
                    deleteFromDevice.ShowDialog();
                }
                else if (((object[])selectedNode.Tag)[3].ToString() == "User")
                {
                    DeleteFromDevice deleteFromDevice = new DeleteFromDevice();
                    deleteFromDevice.Closed += new EventHandler(winDelete_Closed);
                    deleteFromDevice.ShowDialog();
                }

                UpdateStatusBarItemDetails();
            }
            catch (Exception ex)
            {
                // The error is logged under the name "DeleteUser", which LocalDeleteUser also
                // uses.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "DeleteUser", ex.ToString());
            }
        }
        private void LocalDeleteUser()
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                objUserManagement.CancelEditName();
                // No count baseline is taken and no Closed handler is attached, so the user panel
                // is not rebuilt after this dialog. Only the status bar is refreshed.
                DeleteFromDevice2 deleteFromDevice = new DeleteFromDevice2();
                deleteFromDevice.ShowDialog();

                UpdateStatusBarItemDetails();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "DeleteUser", ex.ToString());
            }
        }

        private void winDelete_Closed(object sender, EventArgs e)
        {
            // When bBatchUpdateUserCancel is true, the panel is left as it is, whatever happened
            // to the count.
            if (bBatchUpdateUserCancel == true)
                return;

            // A changed count rebuilds the panel through StoreUserDetailsCallPanel in "Single"
            // mode. The add paths use StoreDepartmentDetailsCallPanel instead.
            if (UserTotalCount != clsSQL.User_GetTotalCount())
            {
                Ingress.User.UserManagement User = new Ingress.User.UserManagement();
                User.StoreUserDetailsCallPanel(selectedNodeID.ToString(), "Single");
                this.Tool.Content = User;
            }
        }

        private void winMultipleChange_btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Apply does no count comparison, so every Apply click that is not cancelled builds a
            // new "Multiple" panel.
            if (bBatchUpdateUserCancel == true)
                return;



            Ingress.User.UserManagement User = new Ingress.User.UserManagement();
            User.StoreUserDetailsCallPanel(selectedNodeID.ToString(), "Multiple");
            this.Tool.Content = User;
        }


        private void ExportUser(string cmd)
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                objUserManagement.CancelEditName();
                winExportUser winExportUser = new winExportUser();
                // The command string is handed to LoadUI before the dialog opens. Both toolbar
                // options pass an empty string.
                winExportUser.LoadUI(cmd);
                winExportUser.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "ExportUser", ex.ToString());
            }
        }

        private void CloudSynchronizeUser()
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                objUserManagement.CancelEditName();
                // After the upload dialog closes, neither the panel nor the status bar is
                // refreshed.
                winUploadUser winUploadUser = new winUploadUser();
                winUploadUser.LoadUI();
                winUploadUser.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "SynchronizeUser", ex.ToString());
            }
        }
        private void CloudSynchronizeUserRO()
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                objUserManagement.CancelEditName();
                // The same flow as CloudSynchronizeUser, but with the winUploadCloudUser window.
                winUploadCloudUser winUploadUser = new winUploadCloudUser();
                winUploadUser.LoadUI();
                winUploadUser.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "SynchronizeUserRO", ex.ToString());
            }
        }
        #endregion


        private void EmployeeManagementCreator_IngressToolbarAddNewEmployee(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                // The relative path is passed to the winOFIS constructor.
                string sURL = "/ofis/hr/employee/employee/employeeManagement";

                string nodeType = ((object[])selectedNode.Tag)[3].ToString();
                // showUser is static, so it must be set before the window is constructed, and it
                // stays set for later winOFIS instances. It is false only when the selected node's
                // type (Tag element 3) is "UnknownDevice".
                Ingress.User.winOFIS.showUser = nodeType != "UnknownDevice"; // Unknown Device

                Ingress.User.winOFIS callOFIS = new Ingress.User.winOFIS(sURL);
                // bIsNotConnected is a static flag read right after construction. When it is true,
                // the window is closed without being shown and the method returns.
                if (Ingress.User.winOFIS.bIsNotConnected == false)
                {
                    // Follow-up runs only on a true dialog result. An "UnknownDevice" node calls
                    // newDepartment.ShowPanel, and any other node calls newUser.LoadFP.
                    if (callOFIS.ShowDialog() == true)
                    {
                        if (nodeType == "UnknownDevice")
                        {
                            objUserManagement.newDepartment.ShowPanel();
                        }
                        else
                        {
                            objUserManagement.newUser.LoadFP();
                        }
                    }
                }
                else
                {
                    callOFIS.Close();
                    return;
                }
            }
            catch (Exception ex)
            {
                // The error is logged under the name "EditMember", which the verify handler below
                // also uses.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "EditMember", ex.ToString());
            }
        }

        private void EmployeeManagementCreator_IngressToolbarVerifyMember(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                string sURL = "/ofis/du/duattendemployee/verifyOFIS";

                // As in the add-employee handler, the static showUser flag must be set before the
                // constructor runs.
                Ingress.User.winOFISVerify.showUser = ((object[])selectedNode.Tag)[3].ToString() != "UnknownDevice"; // Unknown Device

                Ingress.User.winOFISVerify callOFIS = new Ingress.User.winOFISVerify(sURL);

                // The dialog result is ignored, and nothing in the main window is refreshed
                // afterwards.
                if (Ingress.User.winOFISVerify.bIsNotConnected == false)
                    callOFIS.ShowDialog();
                else
                {
                    callOFIS.Close();
                    return;
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "EditMember", ex.ToString());
            }
        }

        private void StatisticsTotalUser(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                // The chart window is modal and needs no node selection.
                wTotalUserChart wTotalUserChart = new wTotalUserChart();
                wTotalUserChart.ShowDialog();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "Statistics", ex.ToString());
            }
        }
        private void IngressToolbarAddAccessToDevice(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange() == true)
                return;
            if (IsInEditState() == true)
                return;

            try
            {
                // The guards run first. Errors are logged under the name
                // "CallAccessManagementUCForAddDeviceToUser".
                objAccessManagement.AddNewAccess();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow XAML", "CallAccessManagementUCForAddDeviceToUser", ex.ToString());
            }
        }
    }
}
